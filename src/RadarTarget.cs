/*
 * Holds the radar's target and finish points; showMeta chooses the finish.
 */
using UnityEngine;

public class RadarTarget : MonoBehaviour {

	public Transform target_point;
	public Transform meta_point;
	public bool showMeta;

	public void ShowTargetPoint(){
		showMeta = false;
	}

	public void ShowMetaPoint(){
		showMeta = true;
	}
}
