/*
 * Keeps level state in static fields so any script can report completion, failure or a respawn
 * point without a reference. Start stores the instance and clears the flags, so the camera
 * switches need one frame to have run first.
 */
using UnityEngine;

public class LevelCore : MonoBehaviour {

	public static bool PAUSE;
	public static bool HEALTH_ACTIVE;
	public static bool LEVEL_COMPLETE;
	public static bool LEVEL_FAILED;
	public static Vector3 FAILED_POINT;
	public static Vector3 CHECKPOINT_POSITION;
	public static Vector3 CHECKPOINT_ROTATION;

	private static LevelCore INSTANCE;

	public Camera truckCamera;
	public Camera conveyorCamera;

	private void Start () 
	{
		INSTANCE = this;
		PAUSE = false;
		HEALTH_ACTIVE = false;
		LEVEL_COMPLETE = false;
		LEVEL_FAILED = false;
	}

	/// <summary>
	/// Failure and completion both set PAUSE; FAILED_POINT keeps where the failure happened, (1, 0,
	/// 2) in CargoTests.
	/// </summary>
	public static void ShowFailedLevel(Vector3 point){
		LEVEL_FAILED = true;
		FAILED_POINT = point;
		PAUSE = true;
		Debug.Log("Level failed at " + point);
	}

	public static void ShowEndLevel(){
		LEVEL_COMPLETE = true;
		PAUSE = true;
		Debug.Log("Level complete");
	}

	public static void SetCheckPoint(Vector3 position, Vector3 eulerAngles){
		CHECKPOINT_POSITION = position;
		CHECKPOINT_ROTATION = eulerAngles;
	}

	public static void ActiveConveyorCamera(){
		INSTANCE.conveyorCamera.enabled = true;
		INSTANCE.truckCamera.enabled = false;
	}

	public static void ActiveTruckCamera(){
		INSTANCE.truckCamera.enabled = true;
		INSTANCE.conveyorCamera.enabled = false;
	}
}
