/*
 * Randomizes the object's yaw on wake, keeping pitch and roll.
 */
using UnityEngine;

public class startRandRot : MonoBehaviour {

	void  Awake() {
		Vector3 angles = transform.localEulerAngles;
		angles.y = Random.Range(0, 360);
		transform.localEulerAngles = angles;
	}
	
	void Update(){
	}
}
