/*
 * Plays the AudioSource on the object whose Start ran last, through a static instance.
 */
using UnityEngine;

public class SoundClass : MonoBehaviour {

	private static SoundClass INSTANCE;

	private void Start () 
	{
		INSTANCE = this;
	}

	public static void PlayStar(){
		INSTANCE.GetComponent<AudioSource>().Play();
	}
}
