/*
 * Hides its own renderer, and when "Mesh_001" enters its trigger, reports its position and
 * rotation to LevelCore as the checkpoint.
 */
using UnityEngine;

public class CheckPoint : MonoBehaviour {

	private void Start () 
	{	
		Renderer renderer = GetComponent<Renderer>();
		renderer.enabled = false;
	}

	private void Update () 
	{
	}
	
	private void OnTriggerEnter(Collider other){
		if(other.gameObject.name == "Mesh_001"){
			LevelCore.SetCheckPoint(gameObject.transform.position, gameObject.transform.eulerAngles);
		}
	}
}
