/*
 * Forwards each trigger entry by an object named "Cargo" to the conveyor's arrival count.
 */
using UnityEngine;

public class ConveyorCheckpoint : MonoBehaviour {

	public Conveyor conveyor;

	private void Start () 
	{
	
	}

	private void Update () 
	{
	}
	
	private void OnTriggerEnter(Collider other){
		if(other.name == "Cargo"){
			conveyor.CargoDetect();
		}
	}
}
