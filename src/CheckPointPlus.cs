/*
 * Spins a tube and counts physics steps while the car stays within 3 units. After delayTarget
 * steps it enables health, advances the compass and destroys itself, showing progress on the HUD
 * bar meanwhile.
 */
using UnityEngine;
using System.Collections;

public class CheckPointPlus : MonoBehaviour {
	
	private const float speed = 90;
	private float delay;
	
	public GameObject constObject;
	public Compass compass;
	public GameObject car;
	public GameObject tube;
	public float delayTarget = 20;
	public float distance;

	private void Start () 
	{
		StartCoroutine(Init());

	}
	
	private IEnumerator Init(){
		// Waits 0.1 s, then moves constObject up to its grandparent.
		yield return new WaitForSeconds(0.1f);
		if(constObject){
			constObject.transform.parent = constObject.transform.parent.parent;
		}
	}

	private void FixedUpdate () {
		// In FixedUpdate, Time.deltaTime is the fixed step, so this turns 90 degrees per second,
		// even while paused.
		tube.transform.Rotate(0, speed * Time.deltaTime, 0);
		
		if(!car) return;
		if(LevelCore.PAUSE) return;
		
		distance = Vector3.Distance(transform.position,  car.transform.position);
		if(distance < 3){
			// Counts steps, not seconds. With delayTarget 20, the bar shows 0.5 at delay 10, and
			// completion happens on the 21st step.
			delay++;
			if(delay > delayTarget){
				LevelCore.HEALTH_ACTIVE = true;
				HUD_HealthBar.Active();
				compass.SetNextWeyPoint();
				Destroy(gameObject);
				Destroy(this);
				
				HUD_CheckPointBar.Hide();				
			}
			else{
				HUD_CheckPointBar.SetValue(delay / delayTarget);
				HUD_CheckPointBar.Show();
			}
		}
		else{
			HUD_CheckPointBar.Hide();
			// Leaving the radius restarts the count from zero.
			delay = 0;
		}
	}
	
	private void AddExtraFeature(){
	}
}
