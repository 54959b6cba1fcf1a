/*
 * Freezes the truck by making its Rigidbody kinematic, and releases it again.
 */
using UnityEngine;

public class Car : MonoBehaviour {

	public void BlockCar(){
		rigidbody.isKinematic = true;
	}

	public void UnlockCar(){
		rigidbody.isKinematic = false;
	}
}
