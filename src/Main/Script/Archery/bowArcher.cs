using UnityEngine;

public class bowArcher : MonoBehaviour {

	public Archer archerScript;
	public Animator animator;
	// Use this for initialization
	void Start () {
		// The bow mirrors the parent archer's aiming flag onto its own animator every frame.
		archerScript = GetComponentInParent<Archer> ();
		animator = GetComponent<Animator> ();
		// Bow animation rate; the archer sets its own aimMulti to the same 1.5.
		animator.SetFloat ("multiplier", 1.5f);
	}
	
	// Update is called once per frame
	void Update () {
		if (archerScript.aiming == true) {
			animator.SetBool ("aim", true);
		} else {
			animator.SetBool ("aim", false);
			archerScript.aiming = false;
		}
	}
}
