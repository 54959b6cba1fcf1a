/*
 * Checks the trigger checkpoints: the super checkpoint's timed hold near its tube, the hidden
 * respawn checkpoint and the detector's trigger box.
 */
using UnityEngine;
using Xunit;

public class TriggerTests : Scene {

	[Fact]
	public void SuperCheckpointCountsWhileTheCarWaitsUnpausedThenMovesOn () {
		Medical(3, 1);
		Host.Step(1);
		GameObject tube = GameObject.Find("Super(Clone)/Tube");
		// 2.9 m from the tube counts as near; 3.9 m, used below, does not.
		Vector3 near = tube.transform.position + new Vector3(0, 0, 2.9f);
		truck.transform.position = near;
		// While paused, 30 frames near the tube must not start the bar.
		LevelCore.PAUSE = true;
		Host.Step(30);
		Assert.False(HUD_CheckPointBar.VISIBLE);
		LevelCore.PAUSE = false;
		Host.Step(15);
		truck.transform.position = near + new Vector3(0, 0, 1);
		Host.Step(1);
		Assert.False(HUD_CheckPointBar.VISIBLE);
		truck.transform.position = near;
		Host.Step(10);
		Assert.Equal(100.8, tube.transform.localEulerAngles.y, 1); // 90 degrees a second, for 56 steps
		Assert.True(HUD_CheckPointBar.VISIBLE);
		// The 15 unpaused frames before stepping away are lost: 10 frames back near give half the
		// bar, and 11 more finish it.
		Assert.Equal(0.5f, HUD_CheckPointBar.VALUE);
		Host.Step(11);
		Assert.False(tube);
		Assert.True(LevelCore.HEALTH_ACTIVE && HUD_HealthBar.VISIBLE);
		Assert.False(HUD_CheckPointBar.VISIBLE);
		Assert.NotNull(GameObject.Find("Meta(Clone)"));
	}

	[Fact]
	public void RespawnCheckpointIsHiddenAndStoresWhereTheTruckPassed () {
		GameObject respawn = new GameObject("CheckPoint");
		respawn.AddComponent<Renderer>();
		respawn.AddComponent<CheckPoint>();
		respawn.transform.position = new Vector3(5, 1, 7);
		respawn.transform.localEulerAngles = new Vector3(0, 90, 0);
		Host.Step(1);
		Assert.False(respawn.GetComponent<Renderer>().enabled);
		respawn.SendMessage("OnTriggerEnter", body);
		// Rotation is stored as Euler angles, so the yaw of 90 set above reads back unchanged.
		Near(new Vector3(5, 1, 7), LevelCore.CHECKPOINT_POSITION);
		Near(new Vector3(0, 90, 0), LevelCore.CHECKPOINT_ROTATION);
	}

	[Fact]
	public void DetectorAddsATriggerBoxAtStart () {
		GameObject detector = new GameObject("Detector");
		detector.AddComponent<Detector>();
		Host.Step(1);
		Assert.True(detector.GetComponent<BoxCollider>().isTrigger);
	}
}
