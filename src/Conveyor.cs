/*
 * Spawns three cargo items and waits until the truck's front and back markers stay close to the
 * conveyor's markers for delayTarget physics steps. Then it pushes the cargo along, blocks the
 * truck and switches to the conveyor camera. ConveyorCheckpoint reports each cargo arrival to
 * CargoDetect, and once all three arrive, the truck is unlocked. The static Reset puts the cargo
 * back onto the truck.
 */
using UnityEngine;

public class Conveyor : MonoBehaviour 
{
	
	public GameObject truckFrontCheckPoint;
	public GameObject truckBackCheckPoint;
	public GameObject frontCheckPoint;
	public GameObject backCheckPoint;
	
	private int delay;
	public int delayTarget = 20;
	
	private float speed;
	
	public bool test;
	public bool isActive;
	
	public Car truck;
	public GameObject truckTop;

	public GameObject cargoPrefab;
	
	/// <summary>
	/// Has five slots, but only the first count (3) are filled and used.
	/// </summary>
	private GameObject[] cargoObjects = new GameObject[5];
	private int count = 3;

	private HUD_Dump hud;
	
	private static Conveyor INSTANCE;
	
	private int detectCount;

	private void Start () 
	{
		INSTANCE = this;
		
		hud = gameObject.GetComponent<HUD_Dump>();
		hud.visible = false;
		
		truckTop = GameObject.Find("Truck/Truck/truck_top");
		
		// Must run before ResetCargo, which reads cargoObjects[0..2].
		CreateCargo();

		if(isActive){
			ResetCargo();
		}
	}

	private void Update () 
	{
	}
	
	private void CreateCargo(){
		for(int i  = 0; i < count; i++){
			GameObject obj = Instantiate(cargoPrefab) as GameObject;
			obj.name = "Cargo";
			
			obj.transform.parent = transform.parent;
			// Placed in the parent's local space at x = 0, 2, 4 and height 3.25, then detached
			// into world space.
			obj.transform.localPosition = new Vector3(i * 2,  3.25f, 0 );
			obj.transform.parent = null;
			
			obj.AddComponent<Cargo>();
			cargoObjects[i] = obj;
		}
	}
	
	private void FixedUpdate () {
	
		// Once active, the conveyor skips detection, and speed keeps its last value.
		if(isActive)return;
		if(!truckFrontCheckPoint || !truckBackCheckPoint || !frontCheckPoint || !backCheckPoint)return;
		
		float _frontTest = Vector3.Distance(truckFrontCheckPoint.transform.position, frontCheckPoint.transform.position);
		float _backTest = Vector3.Distance(truckBackCheckPoint.transform.position, backCheckPoint.transform.position);
		
		test = false;
		speed = 0;
		// Both marker pairs must be within 0.8 units. With delayTarget 20, this triggers on the
		// 20th consecutive step.
		if(_frontTest < 0.8f && _backTest < 0.8f){
			delay++;
			if(delay < delayTarget)return;

			test = true;
			speed =  200;
			
			RunCargo();
			isActive = true;
			truck.BlockCar();
			
			LevelCore.ActiveConveyorCamera();
		}
		else{
			delay = 0;
		}
	}
	
	private void OnCollisionStay(Collision collision){
		if(collision.gameObject.name != "Cargo")return;
		
		// Sets velocity directly. For example, 200 × a 0.02 s step gives 4 units/s along the
		// conveyor's forward axis. The value is 0 before activation.
		float force = speed * Time.deltaTime;
		Rigidbody body = collision.gameObject.rigidbody;
		body.velocity = force * transform.forward;
		
	}
	
	private void RunCargo(){
		
		for(int i  = 0; i < count; i++){
			GameObject cargo = cargoObjects[i];
			
			float _force = speed * Time.deltaTime;
			Rigidbody _body = cargo.rigidbody;
			_body.velocity = _force * transform.forward;
		}
	}
	
	public void  CargoDetect(){
		detectCount++;
		// Uses equality, so the unlock happens once, when the third arrival is reported.
		if(detectCount == count){
			hud.visible = true;
			truck.UnlockCar();
			LevelCore.ActiveTruckCamera();
		}
	}
	
	public static void Reset(){
		if(INSTANCE){
			// Resets only after the conveyor has run or started active.
			if(!INSTANCE.isActive)return;
		
			INSTANCE.ResetCargo();
		}
	}
	
	public void ResetCargo () 
    { 
		GameObject _cargo = cargoObjects[0];
		
		//stop physics before reset
		_cargo.rigidbody.velocity = Vector3.zero;
		_cargo.rigidbody.angularVelocity = Vector3.zero;
		
		// Each item is posed in the truck top's parent space and then detached.
		_cargo.transform.parent = truckTop.transform.parent;
		_cargo.transform.localPosition = new Vector3(-0.283478f, 0.4395876f, -0.01264419f);
		_cargo.transform.localEulerAngles = new Vector3(318.8863f, 147.5097f, 322.003f); 
		_cargo.transform.parent = null;
		
		_cargo = cargoObjects[1];
		
		//stop physics before reset
		_cargo.rigidbody.velocity = Vector3.zero;
		_cargo.rigidbody.angularVelocity = Vector3.zero;
		
		_cargo.transform.parent = truckTop.transform.parent;
		_cargo.transform.localPosition = new Vector3(0.2126064f, 0.3193999f, -0.02504677f);
		_cargo.transform.localEulerAngles = new Vector3(349.958f, 166.2262f, 116.7246f);
		_cargo.transform.parent = null;
		
		_cargo = cargoObjects[2];
		
		//stop physics before reset
		_cargo.rigidbody.velocity = Vector3.zero;
		_cargo.rigidbody.angularVelocity = Vector3.zero;
		
		_cargo.transform.parent = truckTop.transform.parent;
		_cargo.transform.localPosition = new Vector3(0.08277943f, 0.42336673f, -0.4989455f);
		_cargo.transform.localEulerAngles = new Vector3(283.9005f, 142.9592f, 173.0439f);
		_cargo.transform.parent = null;
    } 
}
