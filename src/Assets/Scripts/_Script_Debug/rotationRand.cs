using UnityEngine;

public class startRandRot : MonoBehaviour {

	void  Awake() {
		int r = Random.Range(0, 360); 
		Vector3 v1 = transform.localEulerAngles;
		v1.y = r;
		transform.localEulerAngles = v1;
	}
	
	void Update(){
	}
}
