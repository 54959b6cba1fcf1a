/*
 * Plays built routes through the Compass, checking where the truck starts, which checkpoint
 * appears next, what the radar points at and when the level completes. Scene.Route places waypoint
 * i at x = 10·i, so a four-point route driven inverted gives 30, 20, 10, 0.
 */
using UnityEngine;
using Xunit;

public class RouteTests : Scene {

	[Fact]
	public void TruckDrivesTheRouteThroughEachCheckpointToTheEnd () {
		Level(Route(4));
		Host.Step(1);
		// inverted: from the circuit's last waypoint (x 30) back to its first
		Near(new Vector3(30, 0, 0), truck.transform.position);
		Near(new Vector3(-1, 0, 0), truck.transform.forward);
		Assert.False(compass.activeWaypoint[1].GetComponent<Renderer>().enabled);
		Assert.Same(compass.activeWaypoint[1], compass.radar.target_point);
		Assert.Same(compass.activeWaypoint[3], compass.radar.meta_point);
		Assert.False(star.isPlaying);
		// Enter returns each checkpoint's position, so the next ones must appear at 20 and 10
		// before the finish at 0, and the star sound must start at the first.
		Near(new Vector3(20, 0, 0), Enter("Checkpoint(Clone)"));
		Assert.True(star.isPlaying);
		Near(new Vector3(10, 0, 0), Enter("Checkpoint(Clone)"));
		Assert.True(compass.radar.showMeta);
		Assert.False(LevelCore.LEVEL_COMPLETE);
		Near(Vector3.zero, Enter("Meta(Clone)"));
		Assert.True(LevelCore.LEVEL_COMPLETE);
	}

	[Fact]
	public void RotationOffTakesTheYawOfTheFirstWaypoint () {
		Level(Route(3));
		compass.autoRotation = false;
		compass.waypointArray[0].GetComponentInChildren<WaypointCircuit>().Waypoints[2].localEulerAngles = new Vector3(0, 45, 0);
		Host.Step(1);
		Assert.Equal(45, truck.transform.eulerAngles.y, 2);
	}

	[Fact]
	public void LevelIdOverridesTheChosenLevel () {
		Level(Route(3), Route(5));
		Settings.ACTIVE_LEVEL = 1;
		compass.levelId = 1;
		Host.Step(1);
		// 20 is the last waypoint of the three-point route at index 0; the five-point route at
		// index 1 ends at 40.
		Near(new Vector3(20, 0, 0), truck.transform.position);
	}

	[Fact]
	public void TimeTrialRunsEveryOtherWaypointOfRoutesTwoToTwentyTwo () {
		GameObject[] routes = new GameObject[23];
		for(int i = 2; i < 23; i++) routes[i] = Route(i < 22 ? 7 : 9); // 20 routes give 4 points, the last 5
		Level(routes);
		GameSettings.TIME_TRIAL = true;
		Host.Step(1);
		// That is 20 × 4 + 5.
		Assert.Equal(85, compass.activeWaypoint.Length);
		Near(new Vector3(20, 0, 0), compass.activeWaypoint[1].position);
		Near(new Vector3(-1, 0, 0), GameObject.Find("Super(Clone)").transform.forward);
		// 42 passes, ids 1 to 83, each taking a Super and then the Meta that follows.
		for(int id = 1; id < 84; id += 2){
			TakeSuper();
			Enter("Meta(Clone)");
		}
		Assert.True(LevelCore.LEVEL_COMPLETE);
		Assert.Equal(85 * 30, LevelClock.TIME);
	}

	[Fact]
	public void MedicalCarShowsTentAndMedicopterAndItsSuperCheckpoint () {
		Medical(4, 2);
		Host.Step(1);
		Assert.True(compass.medicalTentPosition[0].gameObject.activeSelf && compass.medicopterPosition[0].gameObject.activeSelf);
		Enter("Checkpoint(Clone)");
		// superId 2 in the route 30, 20, 10, 0 puts the Super at 10.
		Near(new Vector3(10, 0, 0), TakeSuper());
		Enter("Meta(Clone)");
		Assert.True(LevelCore.LEVEL_COMPLETE);
	}

	[Fact]
	public void AllSuperCheckpointsPointTheRadarAtEach () {
		Medical(4, 0);
		compass.allSuperCheckpoints = true;
		Host.Step(1);
		TakeSuper();
		Assert.Same(compass.activeWaypoint[2], compass.radar.target_point);
	}

	[Fact]
	public void TaxiTakesASuperCheckpointWithoutAStar () {
		Medical(3, 1);
		// The Taxi game name must still spawn the Meta, but without playing the star.
		GameSettings.GAME_NAME = "4x4Taxi";
		Host.Step(1);
		TakeSuper();
		Assert.NotNull(GameObject.Find("Meta(Clone)"));
		Assert.False(star.isPlaying);
	}
}
