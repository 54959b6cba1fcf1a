/*
 * Adds a trigger BoxCollider at start and logs the name of every object entering it.
 */
using UnityEngine;

public class Detector : MonoBehaviour {
	
	private BoxCollider collider;

	private void Start () 
	{
		collider = gameObject.AddComponent<BoxCollider>();
		collider.isTrigger = true;
	}

	private void Update () 
	{
	}
	
	private void OnTriggerEnter(Collider other){
		Debug.Log("collision " + other.gameObject.name);
	}
}
