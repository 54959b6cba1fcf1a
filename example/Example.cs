// The start: plays one level on the Unity stand-in, doing the host's part and no more: it builds the level's
// scene, steps the frames and drives the truck into each checkpoint that the Compass spawns.
using System;
using UnityEngine;

public static class Example {

	/// <summary>
	/// Creates a named object, hangs it under parent unless parent is null, and returns the new
	/// component of type T.
	/// </summary>
	private static T Add<T> (string name, GameObject parent) where T : Component, new() {
		GameObject obj = new GameObject(name);
		if(parent) obj.transform.parent = parent.transform;
		return obj.AddComponent<T>();
	}

	/// <summary>
	/// Stands in for physics: moves the truck onto the checkpoint, sends OnTriggerEnter with the
	/// truck's collider, then runs one frame so the scripts react.
	/// </summary>
	private static void Drive (Rigidbody truck, Component checkpoint) {
		truck.transform.position = checkpoint.transform.position;
		// The truck has no collider of its own, so the search reaches the BoxCollider on its child
		// Mesh_001.
		checkpoint.gameObject.SendMessage("OnTriggerEnter", truck.gameObject.GetComponentInChildren<Collider>());
		Host.Step(1);
	}

	public static void Main () {
		LevelCore core = Add<LevelCore>("LevelCore", null);
		core.truckCamera = Add<Camera>("TruckCamera", null);
		core.conveyorCamera = Add<Camera>("ConveyorCamera", null);
		Add<SoundClass>("Sound", null).gameObject.AddComponent<AudioSource>();
		Rigidbody truck = Add<Rigidbody>("Truck", null);
		truck.gameObject.AddComponent<Car>();
		// Waypoint only reacts to a collider on an object named Mesh_001.
		Add<BoxCollider>("Mesh_001", truck.gameObject);
		Compass compass = Add<Compass>("Player", truck.gameObject);
		compass.cam = Add<Camera>("Camera", truck.gameObject);
		compass.radar = compass.gameObject.AddComponent<RadarTarget>();
		compass.checkpoint_prefab = new GameObject("Checkpoint");
		compass.meta_prefab = new GameObject("Finish");
		// the truck drives the circuit backwards (inverted), from its last waypoint
		WaypointCircuit circuit = Add<WaypointCircuit>("Circuit", new GameObject("Route"));
		foreach(Vector3 point in new Vector3[] { new Vector3(0, 0, 120), new Vector3(40, 2, 80), new Vector3(40, 0, 40), Vector3.zero }){
			Add<Renderer>("Waypoint", circuit.gameObject).transform.position = point;
		}
		compass.waypointArray = new GameObject[] { circuit.transform.parent.gameObject };
		compass.waypointArray[0].SetActive(false);
		Renderer respawn = Add<Renderer>("CheckPoint", null);
		respawn.gameObject.AddComponent<CheckPoint>();
		respawn.transform.position = new Vector3(40, 1, 60);

		// The first frame runs Start on each script, LevelCore's among them, before the truck's
		// start pose is printed.
		Host.Step(1);
		Console.WriteLine("Truck starts at " + truck.transform.position + " facing " + truck.transform.eulerAngles.y.ToString("F0") + " degrees");
		for(int taken = 0; !LevelCore.LEVEL_COMPLETE; taken++){
			// Takes whichever clone is present and prefers an ordinary checkpoint; if neither
			// exists, Find gives null and the next line throws.
			GameObject checkpoint = GameObject.Find("Checkpoint(Clone)") ?? GameObject.Find("Finish(Clone)");
			Drive(truck, checkpoint.transform);
			Console.WriteLine(checkpoint.name + " taken at " + truck.transform.position);
			// Only after the first checkpoint does the truck also pass the respawn marker, and
			// only once.
			if(taken == 0){
				Drive(truck, respawn);
				Console.WriteLine("Respawn point stored at " + LevelCore.CHECKPOINT_POSITION + ", its marker hidden: " + !respawn.enabled);
			}
		}
	}
}
