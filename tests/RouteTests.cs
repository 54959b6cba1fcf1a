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
		Near(new Vector3(20, 0, 0), Enter("Checkpoint(Clone)"));
		Assert.True(star.isPlaying);
		Near(new Vector3(10, 0, 0), Enter("Checkpoint(Clone)"));
		Assert.True(compass.radar.showMeta);
		Assert.False(LevelCore.LEVEL_COMPLETE);
		Near(Vector3.zero, Enter("Meta(Clone)"));
		Assert.True(LevelCore.LEVEL_COMPLETE);
	}
}
