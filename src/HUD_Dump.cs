/*
 * Only a visibility flag, which the conveyor test checks while cargo loads.
 */
using UnityEngine;

public class HUD_Dump : MonoBehaviour {

	public bool visible;
}
