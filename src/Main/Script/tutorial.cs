/*
 * Steps through the tutorial by using the float guide as a state. objectiveCollider writes the
 * start of each stage. Update then shows that stage's panel text and moves guide to a waiting
 * value, and finally hides the panel once a condition on the guide NPCs is met or a closing value
 * arrives. The objective text fades out over the first few seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class tutorial : MonoBehaviour {

	public GameObject canvas;
	public GameObject objective;
	public float fadeT;
	public Transform[] obCollider;
	public float guide;
	public GameObject[] guideNPC;
	public GameObject tutoPanel;
	// Use this for initialization
	void Start () {
		canvas = GameObject.Find ("Canvas");
		objective = canvas.transform.Find("[Objective]").gameObject;
		tutoPanel = canvas.transform.Find("[Tutorial]").gameObject;
		// Comparing floats with == works here because each stage value is always assigned from the
		// same literal that is tested below.
		guide = -0.2f;
		fadeT = 4f;
	}

	// Update is called once per frame
	void Update () {
		// The alpha follows fadeT from 4 down to -1. UI colour alpha above 1 shows as fully
		// opaque, so the text holds for about 3 seconds and then fades over the next second.
		if (fadeT > -1f && fadeT <= 4f) {
			fadeT -= Time.deltaTime;
			objective.GetComponent<Text> ().color = new Color (objective.GetComponent<Text> ().color.r, objective.GetComponent<Text> ().color.g, objective.GetComponent<Text> ().color.b, fadeT);
		}

		// The movement text is written again every frame until objective0 moves the guide on.
		if (guide == -0.2f) {
			tutoPanel.GetComponentInChildren<Text> ().text = "BASIC MOVEMENT:\n\n" + " WASD move. Use mouse to look around. Holding ALT while walking will free the camera look.\n" + " W + SHIFT run. Running waste your Stamina.";
		}

		if (guide == -0.5f) {
			tutoPanel.GetComponentInChildren<Text> ().text = "STEALTH KILL:\n\n" + " You can backstab your enemies. Get close to your enemy's back, then looking at it, armed, press LMB.\n" +
			"Press R to draw your sword and R again to sheath it.";
			// Setting the guide to 0 makes the wait check below run in the same frame.
			guide = 0;
		}
		if (guide == 0) {
			// guideNPC needs NPC components at indices 0 and 1 and Archer components at indices 2
			// and 3.
			if (guideNPC [0].GetComponent<NPC> ().seeEnemy == true || guideNPC [0].GetComponent<NPC> ().animator.GetCurrentAnimatorStateInfo (0).IsName ("Skeleton|SP-backstab_victim")) {
				tutoPanel.GetComponentInChildren<Text> ().text = string.Empty;
				tutoPanel.SetActive (false);
				// Values such as -1, -1.5, 2.5, 2.8, -3.5, 4.5 and 4.8 match no branch, so the
				// tutorial idles there until the next checkpoint sets a new stage.
				guide = -1f;
			}
		}
		if (guide == 1) {
			tutoPanel.SetActive (true);
			tutoPanel.GetComponentInChildren<Text> ().text = "MELEE COMBAT:\n\n" + " With your sword in hands, press LMB to do a slash attack. 2x LMB will combo slash + reverse slash. Every " +
			"attack drains your Stamina.\n" + " LMB + ALT will do a uppercut slash. 2x LMB + ALT will combo a uppercut + overhead. This attack is more " +
			"powerful, but a little slower and less accuracy, and waste more Stamina.\n" + " MMB will do a stab attack, your fastest attack, but less accuracy.\n " +
				" RMB will block.";
			guide = 1.5f;
		}
		if (guide == 1.5f) {
			if (guideNPC [1].GetComponent<NPC> ().HP <= 0) {
				tutoPanel.GetComponentInChildren<Text> ().text = string.Empty;
				tutoPanel.SetActive (false);
				guide = -1.5f;
			}
		}
		if (guide == 2) {
			tutoPanel.SetActive (true);
			tutoPanel.GetComponentInChildren<Text> ().text = " Press CTRL to crouch.\n" + "\nWatch out for the archers.";
			guide = 2.5f;
		}
		if (guide == -2.5f) {
			tutoPanel.GetComponentInChildren<Text> ().text = string.Empty;
			tutoPanel.SetActive (false);
			guide = 2.8f;
		}
		if (guide == 3) {
			tutoPanel.SetActive (true);
			tutoPanel.GetComponentInChildren<Text> ().text = "ARCHERY:\n" + " To use your bow, you need to unarm yourself, then press 2. When you press R again, i'll be using the bow. " +
			"To switch back to the sword, press 1 unarmed, then draw [R].\n" + " Hold LMB to aim, release to shoot. RMB while aiming cancel.";
			guide = 3.5f;
		}
		if (guide == 3.5f) {
			// The archery stage ends only when both guide archers have no HP left.
			if (guideNPC [2].GetComponent<Archer> ().HP <= 0 && guideNPC [3].GetComponent<Archer> ().HP <= 0) {
				tutoPanel.GetComponentInChildren<Text> ().text = string.Empty;
				tutoPanel.SetActive (false);
				guide = -3.5f;
			}
		}
		if (guide == 4) {
			tutoPanel.SetActive (true);
			tutoPanel.GetComponentInChildren<Text> ().text = " Press SPACE to jump.\n" + "\nPunisher ahead. Good luck.";
			guide = 4.5f;
		}
		if (guide == -4.5f) {
			tutoPanel.GetComponentInChildren<Text> ().text = string.Empty;
			tutoPanel.SetActive (false);
			guide = 4.8f;
		}

		if (guide == 5) {
			// Stage 5 loads the scene at build index 1.
			SceneManager.LoadScene (1);
		}
	}
}
