/*
 * Acts as a one-shot tutorial checkpoint. When the player first enters this trigger, it matches
 * the object's name and writes the matching stage value into the parent tutorial's guide field,
 * then deactivates itself. Whole numbers open a tutorial panel. Negative values either close the
 * current panel or, for objective0, show the stealth hint.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class objectiveCollider : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void OnTriggerEnter(Collider other){
		if (other.tag == "Player") {
			if (transform.gameObject.activeSelf == true) {
				if (transform.gameObject.name == "objective0_coll") {
					GetComponentInParent<tutorial> ().guide = -0.5F;
				}
				if (transform.gameObject.name == "objective1_coll") {
					GetComponentInParent<tutorial> ().guide = 1F;
				}
				if (transform.gameObject.name == "objective2_coll") {
					GetComponentInParent<tutorial> ().guide = 2F;
				}
				if (transform.gameObject.name == "objective2.5_coll") {
					GetComponentInParent<tutorial> ().guide = -2.5F;
				}
				if (transform.gameObject.name == "objective3_coll") {
					GetComponentInParent<tutorial> ().guide = 3F;
				}
				if (transform.gameObject.name == "objective4_coll") {
					GetComponentInParent<tutorial> ().guide = 4F;
				}
				if (transform.gameObject.name == "objective4.5_coll") {
					GetComponentInParent<tutorial> ().guide = -4.5F;
				}
				if (transform.gameObject.name == "objective5_coll") {
					GetComponentInParent<tutorial> ().guide = 5F;
				}
			}
			// The object is deactivated after the first player contact, so each checkpoint fires
			// only once.
			transform.gameObject.SetActive (false);
		}
	}
}
