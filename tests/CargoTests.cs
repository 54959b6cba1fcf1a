/*
 * Checks the cargo's collision handling and the conveyor's loading cycle on the shared Scene.
 * Physics is stood in for by sending OnCollisionEnter and OnTriggerEnter messages and by placing
 * the truck directly. Waits are counted in frames of 0.02 s each.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

public class CargoTests : Scene {

	/// <summary>
	/// Fakes a collision with a new object of the given name whose only contact is at (1, 0, 2),
	/// the point a failure should record.
	/// </summary>
	private static void Hit (Cargo cargo, string name) {
		ContactPoint[] contacts = { new ContactPoint { point = new Vector3(1, 0, 2) } };
		cargo.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = new GameObject(name), contacts = contacts });
	}

	[Fact]
	public void CargoFailsTheLevelWhereItHitsWhatIsNotOnItsListAndKeepsItsVelocitiesWhilePaused () {
		Cargo cargo = new GameObject("Crate").AddComponent<Cargo>();
		cargo.gameObject.AddComponent<Rigidbody>();
		Host.Step(1);
		Hit(cargo, "Crate");
		cargo.Deactive();
		Hit(cargo, "Ground");
		Assert.False(LevelCore.LEVEL_FAILED);
		cargo.rigidbody.velocity = new Vector3(1, 2, 3);
		cargo.rigidbody.angularVelocity = new Vector3(0, 1, 0);
		cargo.Pause();
		Near(Vector3.zero, cargo.rigidbody.velocity);
		cargo.Resume();
		Near(new Vector3(1, 2, 3), cargo.rigidbody.velocity);
		Near(new Vector3(0, 1, 0), cargo.rigidbody.angularVelocity);
		Hit(cargo, "Ground");
		Assert.True(LevelCore.LEVEL_FAILED);
		Near(new Vector3(1, 0, 2), LevelCore.FAILED_POINT);
	}

	// The truck with its Car and Truck/Truck/truck_top drives into the bay of a conveyor turned to x.
	[Fact]
	public void TruckInTheBayIsLoadedFromTheConveyor () {
		Child(Child(truck, "Truck"), "truck_top");
		Conveyor conveyor = new GameObject("Conveyor").AddComponent<Conveyor>();
		HUD_Dump hud = conveyor.gameObject.AddComponent<HUD_Dump>();
		hud.visible = true;
		// Yaw 90 turns forward from (0, 0, 1) to (1, 0, 0), the direction of the cargo velocity
		// (4, 0, 0) checked below.
		conveyor.transform.localEulerAngles = new Vector3(0, 90, 0);
		conveyor.truck = truck.AddComponent<Car>();
		conveyor.cargoPrefab = new GameObject("CargoPrefab");
		conveyor.cargoPrefab.AddComponent<Rigidbody>();
		conveyor.cargoPrefab.AddComponent<BoxCollider>();
		conveyor.truckFrontCheckPoint = conveyor.truckBackCheckPoint = truck;
		conveyor.frontCheckPoint = conveyor.backCheckPoint = new GameObject("Bay");
		conveyor.frontCheckPoint.transform.position = new Vector3(10, 0, 0);
		Host.Step(1);
		GameObject[] cargo = (GameObject[])typeof(Conveyor).GetField("cargoObjects", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(conveyor);
		Assert.False(hud.visible);

		// One metre from the bay nothing happens in 30 frames; exactly at the bay the truck stays
		// free for 19 frames and is blocked on the 20th, after 0.4 s.
		truck.transform.position = new Vector3(10, 0, 1);
		Host.Step(30);
		Assert.False(truck.rigidbody.isKinematic);
		truck.transform.position = new Vector3(10, 0, 0);
		Host.Step(19);
		Assert.False(truck.rigidbody.isKinematic);
		Host.Step(1);
		Assert.True(truck.rigidbody.isKinematic);
		Assert.True(conveyorCamera.enabled && !truckCamera.enabled);

		ConveyorCheckpoint dump = new GameObject("Dump").AddComponent<ConveyorCheckpoint>();
		dump.conveyor = conveyor;
		for(int i = 0; i < 3; i++){
			Near(new Vector3(4, 0, 0), cargo[i].rigidbody.velocity);
			dump.gameObject.SendMessage("OnTriggerEnter", cargo[i].GetComponent<Collider>());
		}
		Assert.True(hud.visible);
		Assert.False(truck.rigidbody.isKinematic);
		Assert.True(truckCamera.enabled && !conveyorCamera.enabled);

		Conveyor.Reset();
		for(int i = 0; i < 3; i++) Assert.True(Vector3.Distance(truck.transform.position, cargo[i].transform.position) < 1);
	}
}
