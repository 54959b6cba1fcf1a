/*
 * Picks a waypoint circuit for the level, or gathers one from many circuits in time trial. It
 * places the parent at the first waypoint and then spawns checkpoints one at a time. Each call to
 * SetNextWeyPoint advances an index and spawns the next prefab, choosing a normal, super or finish
 * prefab by mode. Once the index passes the last waypoint, the level ends. The radar is pointed at
 * the second and last waypoints.
 */
using UnityEngine;

public class Compass : MonoBehaviour {

	public string name;
	public bool autoRotation = true;
	public bool allSuperCheckpoints;

	public bool inverted = true;
	
	public Camera cam;
	
	public int levelId = -1;

	public Transform[] activeWaypoint;
	public GameObject[] waypointArray;
	public GameObject waypoints;
	public GameObject checkpoint_prefab;
	public GameObject meta_prefab;
	public GameObject dust_storm_prefab;
	public GameObject[] super_checkpoint_prefab;
	
	public RadarTarget radar;
	private WaypointCircuit circuit;
	private bool activeWaypointIsSuper;
	private int activeWeypointId;
	
	public Transform[] medicalSuperPointPosition;
	public int[] medicalSuperPointId;
	public Transform[] medicalTentPosition;
	public Transform[] medicopterPosition;
	
	public Transform[] allFreeWaypoint;

	private void Start () 
	{			
		if(GameSettings.TIME_TRIAL)
		{
			InitFree();
			return;
		}

		// An active level of -1 falls back to circuit 0.
		if(Settings.GetActiveLevel()  == -1){
			waypoints = waypointArray[0];
		}
		else{
			waypoints = waypointArray[Settings.GetActiveLevel()];
		}
		
		// An inspector levelId of n ≥ 1 overrides the choice with waypointArray[n-1]. For example,
		// 3 selects index 2. The default -1 becomes -2 and overrides nothing.
		levelId--; //nerovnet test level na id 0
		
		if(levelId > -1 && levelId < waypointArray.Length){
			waypoints = waypointArray[levelId];
		}

		waypoints.SetActive(true);
		circuit	= waypoints.GetComponentInChildren<WaypointCircuit>();
		activeWaypoint = circuit.Waypoints;

		if(inverted)
		{
			int length = activeWaypoint.Length;
			Transform[] result = new Transform[length];
			for(int i = 0; i  < length; i++)
			{
				// Reverses the order: [A,B,C] becomes [C,B,A], so the circuit's last point becomes
				// the start.
				result[i] = activeWaypoint[length  - 1 - i];
			}
			
			activeWaypoint = result;
		}
	
		// Index 0 is the start spot. SetNextWeyPoint moves the index from 0 to 1, so the first
		// spawned checkpoint is index 1.
		SetStartPosition();
		
		HideCheckpoints();
		SetNextWeyPoint();
		
		if(GameSettings.MEDICAL_CAR) AddMedicalTent();
		if(GameSettings.MEDICAL_CAR) AddMedicopter();
		
		SetRadarPoints();
	}
	
	private void SetRadarPoints(){
		// Needs at least two waypoints.
		radar.target_point = activeWaypoint[1];
		radar.meta_point = activeWaypoint[activeWaypoint.Length - 1];
	}
	
	private void SetStartPosition(){
		Transform par = transform.parent;
		par.position = activeWaypoint[0].position;
		
		if(autoRotation){
			// Faces the parent toward the first checkpoint, using the camera's up vector.
			par.LookAt(activeWaypoint[1], cam.transform.up);
		}
		else{
			par.localEulerAngles = new Vector3(0, activeWaypoint[0].localEulerAngles.y, 0);
		}
	}
	
	private void HideCheckpoints(){
		int length = activeWaypoint.Length;
		// Starts at 1, leaving the start waypoint's renderer untouched.
		for(int i  = 1; i < length; i++){
			Renderer renderer = activeWaypoint[i].GetComponent<Renderer>();
			if(renderer){
				renderer.enabled = false;
			}
		}
	}
	
	private void Update () 
	{
	}
	
	public void SetNextWeyPoint () {
   
		Debug.Log("SetNextWeyPoint " + activeWeypointId + "   " + (activeWaypoint.Length - 1));
		
		// Time trial adds 30 seconds on every call, including the first call from InitFree.
		if(GameSettings.TIME_TRIAL)LevelClock.AddExtraTime(30);
		
		activeWeypointId++;
		if(activeWeypointId > activeWaypoint.Length - 1){
			LevelCore.ShowEndLevel();
			return;
		}
		
		// The star sound plays only from index 2 on, when a checkpoint was actually reached. It is
		// skipped in 4x4Taxi after a super point.
		if(activeWeypointId > 1){
			if(GameSettings.getGameName() == "4x4Taxi" && activeWaypointIsSuper){
				
			}
			else{
				SoundClass.PlayStar();
			}			
		}
		// Only normal and finish prefabs get a Waypoint component linked back to this compass.
		GameObject obj;
		if(activeWeypointId == activeWaypoint.Length - 1){
			//GameEnd
			obj = Instantiate(meta_prefab, activeWaypoint[activeWeypointId].position, activeWaypoint[activeWeypointId].rotation) as GameObject;
			Waypoint waypointObject = obj.AddComponent<Waypoint>();
			waypointObject.compass = this;
			
			radar.ShowMetaPoint();	
			
		}
		else if(GameSettings.TIME_TRIAL){
			//CheckPointSuper TIME TRIAL
			
			if(activeWeypointId % 2 == 1){
				obj = Instantiate(super_checkpoint_prefab[0], activeWaypoint[activeWeypointId].position, activeWaypoint[activeWeypointId].rotation) as GameObject;
				obj.SetActive(true);
				obj.transform.LookAt(activeWaypoint[activeWeypointId - 1], cam.transform.up);
			}
			else{
				obj = Instantiate(meta_prefab, activeWaypoint[activeWeypointId].position, activeWaypoint[activeWeypointId].rotation) as GameObject;
				Waypoint waypointObject = obj.AddComponent<Waypoint>();
				waypointObject.compass = this;
			}
			
		}
		else if(GameSettings.MEDICAL_CAR){
			//CheckPointSuper
			int _activeLevelId = Settings.GetActiveLevel();
			// An active level of -1 is clamped so the per-level arrays are indexed at 0.
			if(_activeLevelId < 0) _activeLevelId = 0;			
						
			// super checkpoints jsou jinde
			if(medicalSuperPointId[_activeLevelId]  == activeWeypointId || allSuperCheckpoints){
				
				// With allSuperCheckpoints, every point uses prefab 0 and the radar is retargeted
				// to it. Otherwise, each level uses its own prefab.
				if(allSuperCheckpoints){
					obj = Instantiate(super_checkpoint_prefab[0], activeWaypoint[activeWeypointId].position, activeWaypoint[activeWeypointId].rotation) as GameObject;
					radar.target_point = activeWaypoint[activeWeypointId];
					radar.ShowTargetPoint();
				}
				else{
					obj = Instantiate(super_checkpoint_prefab[_activeLevelId], activeWaypoint[activeWeypointId].position, activeWaypoint[activeWeypointId].rotation) as GameObject;
				}
				obj.SetActive(true);
				if(autoRotation){
					obj.transform.LookAt(activeWaypoint[activeWeypointId - 1], cam.transform.up);
				}
				
				activeWaypointIsSuper = true;
			}
			else{

				obj = Instantiate(checkpoint_prefab, activeWaypoint[activeWeypointId].position, activeWaypoint[activeWeypointId].rotation) as GameObject;
				Waypoint waypointObject = obj.AddComponent<Waypoint>();
				waypointObject.compass = this;
			
				activeWaypointIsSuper = false;
			}
		}
		else{
			obj = Instantiate(checkpoint_prefab, activeWaypoint[activeWeypointId].position, activeWaypoint[activeWeypointId].rotation) as GameObject;
			Waypoint waypointObject = obj.AddComponent<Waypoint>();
			waypointObject.compass = this;
			
			activeWaypointIsSuper = false;
		}
	}
	
	private void AddMedicalTent(){
		
		Transform _tent = null;
		// Levels above 0 use their own entry if one is set. Level 0 and -1 both use entry 0.
		if(Settings.GetActiveLevel() > 0){
			if(medicalTentPosition[Settings.GetActiveLevel()]){
				_tent = medicalTentPosition[Settings.GetActiveLevel()];
			}
		}
		else{
			_tent = medicalTentPosition[0];
		}
		
		if(_tent){
			_tent.gameObject.SetActive(true);
		}
	}
	
	private void AddMedicopter(){
		Transform _point = null;
		if(Settings.GetActiveLevel() > 0){
			_point = medicopterPosition[Settings.GetActiveLevel()];
		}
		else{
			_point = medicopterPosition[0];
		}
		
		if(_point){
			_point.gameObject.SetActive(true);
		}
	}
	
	private void AddDustStorm(){
		if(!dust_storm_prefab){
			return;
		}
		
		int max = activeWaypoint.Length - 1;
		// Random.Range with int arguments excludes max, so the final waypoint is never picked. For
		// example, Length 5 gives 0 to 3.
		int r = Random.Range(0, max);
		
		Instantiate(dust_storm_prefab, activeWaypoint[r].position, activeWaypoint[r].rotation);
	}
	
	private void InitFree(){
		// The gathered points fill this array from index 0; it has 85 slots.
		allFreeWaypoint = new Transform[85];
		
		int j = 0;
	 
		// Reads circuits at indices 2 through 22 and keeps each even-indexed point. A circuit of 7
		// points contributes 4.
		for(int i  = 2; i < 23; i++){
			waypoints = waypointArray[i];
			waypoints.SetActive(true);
			
			WaypointCircuit _circuit 	= waypoints.GetComponentInChildren<WaypointCircuit>();
			Transform[] _waypoints = _circuit.Waypoints;
			
			int length = _waypoints.Length;
			for(int k = 0; k < length; k++){
				if(k%2 == 0){
					allFreeWaypoint[j] = _waypoints[k];
					j++;
				}
			}
			
			// Only the transforms are kept, so each circuit is hidden again after it is read.
			waypoints.SetActive(false);
		}

		activeWaypoint = allFreeWaypoint;
		
		SetStartPosition();
		HideCheckpoints();
		SetNextWeyPoint();		
	}
	
	private void CreateLineRenderer(){
		int length = activeWaypoint.Length;
		// n waypoints produce n-1 segments, each drawn by a LineRenderer on a new cube.
		for(int i  = 0; i < length - 1; i++){
			
			GameObject lineMain = GameObject.CreatePrimitive(PrimitiveType.Cube);
			LineRenderer line = lineMain.AddComponent<LineRenderer>();
			
			line.SetPosition(0, activeWaypoint[i].position);
			line.SetPosition(1, activeWaypoint[i + 1].position);
		}
	}
}
