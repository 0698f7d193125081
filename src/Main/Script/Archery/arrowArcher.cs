/*
 * Controls a fired arrow. It turns the arrow's nose to follow its velocity, and pins it in place
 * when it lands on scenery or the floor or enters a tagged trigger. Rigidbody constraints set to
 * FreezeAll mark the arrow as stuck, and every check below skips a stuck arrow. The arrow is
 * destroyed 60 seconds after Start runs.
 */
using UnityEngine;


public class arrowArcher : MonoBehaviour {

	public Rigidbody rb;
	public RaycastHit hit;
	public Vector3 hitDir;
	// Use this for initialization
	void Start () {
		rb = GetComponent<Rigidbody> ();
		Destroy (gameObject, 60);
	}

	// Update is called once per frame
	void Update () {
		if (rb.constraints != RigidbodyConstraints.FreezeAll) {
			// While the arrow is still flying, its forward axis eases toward the velocity
			// direction, so it follows its arc.
			transform.forward = Vector3.Slerp (transform.forward, rb.velocity.normalized, 3 * Time.deltaTime);
		}
	}

	void FixedUpdate(){
		// These probes run only while the arrow is level or falling. They cast 0.25 units straight
		// ahead and 0.1 units along the forward-down diagonal.
		if (rb.velocity.y <= 0 && rb.constraints != RigidbodyConstraints.FreezeAll) {
			hitDir = Vector3.Normalize (transform.forward + -transform.up);
			if ((Physics.Raycast (transform.position, transform.forward, out hit, 0.25f) && hit.transform.tag == "Scenario/Scenario") ||
				(Physics.Raycast (transform.position, transform.forward, out hit, 0.25f) && hit.transform.tag == "Scenario/Floor") ||
				(Physics.Raycast (transform.position, hitDir, out hit, 0.1f) && hit.transform.tag == "Scenario/Scenario") ||
				(Physics.Raycast (transform.position, hitDir, out hit, 0.1f) && hit.transform.tag == "Scenario/Floor")) {
				GetComponentInChildren<Collider> ().enabled = false;
				GetComponent<Rigidbody> ().interpolation = RigidbodyInterpolation.None;
				GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.FreezeAll;
			}
		}
	}

	void OnTriggerEnter(Collider other){
		if (GetComponent<Rigidbody> ().constraints != RigidbodyConstraints.FreezeAll) {
			if (other.transform.tag == "Scenario/Scenario" || other.transform.tag == "Scenario/Floor" || other.transform.tag == "Scenario/Wall") {
				GetComponentInChildren<Collider> ().enabled = false;
				GetComponent<Rigidbody> ().interpolation = RigidbodyInterpolation.None;
				GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.FreezeAll;
			}
			if (other.tag == "Player") {
				GetComponentInChildren<Collider> ().enabled = false;
				GetComponent<Rigidbody> ().interpolation = RigidbodyInterpolation.None;
				GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.FreezeAll;
				// When the arrow hits the player, it is parented to them so it stays stuck and
				// moves with them.
				transform.parent = other.transform;
			}
		}
	}
}
