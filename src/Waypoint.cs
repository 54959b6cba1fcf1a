/*
 * When the truck body Mesh_001 enters it, advances the compass and removes itself.
 */
using UnityEngine;

public class Waypoint : MonoBehaviour {

	public Compass compass;

	private void OnTriggerEnter(Collider other){
		if(other.gameObject.name == "Mesh_001"){
			compass.SetNextWeyPoint();
			Destroy(gameObject);
		}
	}
}
