// Stand-in for the Standard Assets' WaypointCircuit: its waypoints are its children, in order.
using UnityEngine;

public class WaypointCircuit : MonoBehaviour {

	public Transform[] Waypoints {
		get { return transform.children.ToArray(); }
	}
}
