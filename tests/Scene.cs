/*
 * Gives each test a fresh scene with LevelCore, its two cameras and a truck, plus helpers that
 * build routes and the player's Compass and take checkpoints. The constructor clears the Host
 * scene so no objects survive from an earlier test, and Dispose puts back the statics that tests
 * change. Because the Host scene and these statics are shared by the whole process, tests run one
 * at a time.
 */
using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A level's scene: LevelCore with its two cameras and the truck with its body Mesh_001.
public class Scene : IDisposable {

	protected GameObject truck;
	protected Collider body;
	protected Camera truckCamera;
	protected Camera conveyorCamera;
	protected Compass compass;
	protected AudioSource star;

	public Scene () {
		Host.NewScene();
		LevelCore core = new GameObject("LevelCore").AddComponent<LevelCore>();
		core.truckCamera = truckCamera = new GameObject("TruckCamera").AddComponent<Camera>();
		core.conveyorCamera = conveyorCamera = new GameObject("ConveyorCamera").AddComponent<Camera>();
		// Only the truck camera starts enabled, as after LevelCore.ActiveTruckCamera.
		conveyorCamera.enabled = false;
		truck = new GameObject("Truck");
		truck.AddComponent<Rigidbody>();
		body = Child(truck, "Mesh_001").AddComponent<BoxCollider>();
	}

	public void Dispose () {
		// LEVEL_COMPLETE and LEVEL_FAILED are not reset here; LevelCore.Start clears them on the
		// next test's first frame.
		GameSettings.TIME_TRIAL = GameSettings.MEDICAL_CAR = false;
		GameSettings.GAME_NAME = "4x4Truck";
		Settings.ACTIVE_LEVEL = -1;
		LevelClock.TIME = 0;
		LevelCore.PAUSE = HUD_CheckPointBar.VISIBLE = HUD_HealthBar.VISIBLE = false;
	}

	protected static GameObject Child (GameObject parent, string name) {
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		return child;
	}

	// The player's Compass and prefabs; the level starts at the next frame.
	protected void Level (params GameObject[] routes) {
		star = new GameObject("Sound").AddComponent<AudioSource>();
		star.gameObject.AddComponent<SoundClass>();
		compass = Child(truck, "Player").AddComponent<Compass>();
		compass.cam = Child(truck, "Camera").AddComponent<Camera>();
		compass.radar = compass.gameObject.AddComponent<RadarTarget>();
		compass.checkpoint_prefab = new GameObject("Checkpoint");
		compass.meta_prefab = new GameObject("Meta");
		// Super stays inactive, so Host.Step never runs its script; compass and car lie outside
		// it, so its copies keep them, while each copy gets its own Tube.
		CheckPointPlus plus = new GameObject("Super").AddComponent<CheckPointPlus>();
		plus.compass = compass;
		plus.car = truck;
		plus.tube = Child(plus.gameObject, "Tube");
		plus.gameObject.SetActive(false);
		compass.super_checkpoint_prefab = new GameObject[] { plus.gameObject };
		compass.waypointArray = routes;
	}

	protected void Medical (int length, int superId) {
		Level(Route(length));
		GameSettings.MEDICAL_CAR = true;
		compass.medicalSuperPointId = new int[] { superId };
		compass.medicalTentPosition = new Transform[] { new GameObject("Tent").transform };
		compass.medicopterPosition = new Transform[] { new GameObject("Medicopter").transform };
		compass.medicalTentPosition[0].gameObject.SetActive(false);
		compass.medicopterPosition[0].gameObject.SetActive(false);
	}

	// An inactive route: waypoints with markers 10 m apart along x.
	protected static GameObject Route (int length) {
		GameObject route = new GameObject("Route");
		GameObject circuit = Child(route, "Circuit");
		circuit.AddComponent<WaypointCircuit>();
		for(int i = 0; i < length; i++){
			Child(circuit, "Waypoint").AddComponent<Renderer>().transform.position = new Vector3(i * 10, 0, 0);
		}
		route.SetActive(false);
		return route;
	}

	/// <summary>
	/// Find returns the first active match; the position is read after the message and is still
	/// readable if the handler destroyed the object.
	/// </summary>
	protected Vector3 Enter (string checkpoint) {
		GameObject obj = GameObject.Find(checkpoint);
		obj.SendMessage("OnTriggerEnter", body);
		return obj.transform.position;
	}

	protected Vector3 TakeSuper () {
		truck.transform.position = GameObject.Find("Super(Clone)").transform.position;
		// 21 frames, 0.42 s, the time TriggerTests shows a Super needs once the truck is near.
		Host.Step(21);
		return truck.transform.position;
	}

	/// <summary>
	/// The tolerance applies to the whole distance: 0.01 m.
	/// </summary>
	protected static void Near (Vector3 expected, Vector3 actual) {
		Assert.True(Vector3.Distance(expected, actual) < 0.01f, expected + " is not " + actual);
	}
}
