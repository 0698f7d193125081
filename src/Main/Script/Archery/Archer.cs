/*
 * Runs an enemy archer that watches for the player, turns toward them and fires arrows in a
 * repeating aim-and-shoot cycle through the animator, while keeping its health and stamina bars up
 * to date. Each frame Update refreshes the bars and stamina timers. It then checks whether the
 * player is in range and inside the frontal cone, and if so turns the archer, moves the aim target
 * onto the player and calls calculateRange and then action1. The arrow methods create, drop or
 * launch the single arrow held in arrowGO. Launching hands the arrow's flight to arrowArcher.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.AI;

public class Archer : MonoBehaviour {
	public NavMeshAgent agent;
	public Animator animator;
	public Rigidbody rb;
	public float HP, maxHP;
	public Scrollbar HPbar;
	public Scrollbar HPbarRecovery;
	public float Stamina, maxStamina;
	public float staminaDelay;
	public bool staminaFlag;
	public float sprintDelay;
	public bool sprintFlag;
	public Scrollbar StaminaBar;
	public Scrollbar StaminaBarRecovery;
	public string activeAtk;
	public float moveSpeed;
	public GameObject playerGO;
	public Vector3 playerDist;
	public Quaternion lookPoint;
	public float angleDist;
	public bool seeEnemy;
	public Quaternion slerpRot;
	public GameObject arrowPF;
	public GameObject arrowGO;
	public Transform arrowPosi;
	public Vector3 arrowRot;
	public bool aiming;
	public bool shootFlag;
	public float handW, headW;
	public Transform aimPoint;
	public Transform targetPoint;
	public float rangeDist;
	public float multiplier;

	public bool spAtkFlag;
	public float spAtkDelay;
	// Use this for initialization
	void Start () {
		animator = GetComponent<Animator> ();
		rb = GetComponent<Rigidbody> ();
		agent = GetComponent<NavMeshAgent> ();
		// Rotation is set by hand in Update with a Slerp toward the player, so the agent must not
		// rotate the body as well.
		agent.updateRotation = false;
		animator.SetInteger ("weapType", 1);
		animator.SetFloat ("aimMulti", 1.5f);
		HP = 115f;
		maxHP = 115f;
		// These transform.Find paths and the tagged player root must exist, or the lookups below
		// throw when the object starts.
		HPbar = transform.Find ("Canvas 3D/HP bar").GetComponent<Scrollbar> ();
		HPbarRecovery = transform.Find ("Canvas 3D/HP bar/HP bar_recovery").GetComponent<Scrollbar> ();
		Stamina = 60f;
		maxStamina = 60f;
		StaminaBar = transform.Find ("Canvas 3D/Stamina bar").GetComponent<Scrollbar> ();
		StaminaBarRecovery = transform.Find ("Canvas 3D/Stamina bar/Stamina bar_recovery").GetComponent<Scrollbar> ();
		playerGO = GameObject.FindGameObjectWithTag ("Player/PlayerRoot");
		aimPoint = transform.Find ("(aimPoint)/[aimRange]");
		targetPoint = playerGO.transform.Find ("Skeleton/Main/[archer_point]");

		// arrowPosi is not assigned here, so it must be set on the component. Its starting local
		// rotation is stored so that action1 can restore it before each new aim.
		arrowRot = arrowPosi.localEulerAngles;

		// Starting true lets the first call to action1 begin an aim.
		shootFlag = true;
	}

	void OnAnimatorIK(){
		// Once the bow aim state on layer 1 is at least half played, the head look weight eases
		// toward 1 at a rate of 3 per second. Otherwise it eases back to 0, so the look-at blends
		// in and out smoothly.
		if (animator.GetCurrentAnimatorStateInfo(1).IsName("Skeleton|bow aim") && animator.GetCurrentAnimatorStateInfo(1).normalizedTime >= 0.5f) {
			headW = Mathf.Lerp (headW, 1, 3 * Time.deltaTime);
			animator.SetLookAtPosition (aimPoint.position);
			animator.SetLookAtWeight (headW, headW, headW, headW);
		} else {
			headW = Mathf.Lerp (headW, 0f, 3 * Time.deltaTime);
			animator.SetLookAtWeight (headW, headW, headW, headW);
		}
	}

	// Update is called once per frame
	void Update () {
		HPbar.size = HP / maxHP;
		// The recovery bar trails the real value through a Lerp, so a sudden loss shows as a
		// shrinking strip.
		HPbarRecovery.size = Mathf.Lerp (HPbarRecovery.size, HP / maxHP, Time.deltaTime);
		StaminaBar.size = Stamina / maxStamina;
		StaminaBarRecovery.size = Mathf.Lerp (StaminaBarRecovery.size, Stamina / maxStamina, Time.deltaTime);

		// Stamina refills at 10 per second while staminaFlag is clear. lessStamina sets the flag,
		// and it only clears after 1.5 seconds spent outside the sprint state.
		if (staminaFlag == false) { Stamina += 10 * Time.deltaTime; }
		if (staminaFlag == true) {
			if (animator.GetCurrentAnimatorStateInfo (0).IsName ("Skeleton|sprint")) {
				staminaDelay = 0f;
			} else {
				staminaDelay += Time.deltaTime;
				if (staminaDelay > 1.5f) {
					staminaDelay = 0f;
					staminaFlag = false;
				}
			}
		}
		if (sprintFlag == true) {
			sprintDelay += Time.deltaTime;
			if (sprintDelay > 3f) {
				sprintDelay = 0f;
				sprintFlag = false;
			}
		}
		if (Stamina>maxStamina) {
			Stamina = maxStamina;
		}
		if (Stamina < 0f) {
			Stamina = 0f;
			// Running out of stamina sets sprintFlag, which clears itself after 3 seconds.
			sprintFlag = true;
		}

		// BackstabTry starts spAtkDelay at -5, so this branch fades out the upper-body layer and
		// blocks aiming for 5 seconds before it clears the special attack.
		if (spAtkFlag == true) {
			animator.SetLayerWeight (1, Mathf.Lerp (animator.GetLayerWeight (1), 0f, 5f * Time.deltaTime));
			spAtkDelay += Time.deltaTime;
			if (spAtkDelay >= 0f) {
				animator.SetBool ("specialAtk", false);
				spAtkFlag = false;
				spAtkDelay = 0f;
			}
		}
		
		playerDist = playerGO.transform.position - transform.position;
		// The player counts as in range only inside a 60-unit square on x and z around the archer,
		// and only while alive. Leaving that square or dying resets seeEnemy.
		if (playerDist.x < 60 && playerDist.x > -60 && playerDist.z < 60 && playerDist.z > -60 && playerGO.GetComponent<Player> ().HP > 0) {
			lookPoint = Quaternion.LookRotation (playerDist);

			//ballestero tem leque de 180° de visão frontal...
			angleDist = transform.eulerAngles.y - lookPoint.eulerAngles.y;
			if (angleDist > 360) {
				angleDist -= 360;
			}
			if (angleDist < 0) {
				angleDist += 360;
			}
			// A difference of 0–90 or 270–360 degrees puts the player inside a 180° frontal cone.
			// Once seeEnemy is set, it stays true until the range check above fails.
			if ((angleDist >= 0 && angleDist <= 90) || (angleDist <= 360 && angleDist >= 270)) {
				seeEnemy = true;
			}
		} else {
			seeEnemy = false;
		}
		if (seeEnemy == true && spAtkFlag == false) {
			animator.SetBool ("Melee", true);
			animator.SetLayerWeight (1, Mathf.Lerp (animator.GetLayerWeight (1), 1, 5f * Time.deltaTime));
			slerpRot = Quaternion.Slerp (transform.rotation, lookPoint, 5 * Time.deltaTime);
			slerpRot = Quaternion.Euler (0, slerpRot.eulerAngles.y, 0);
			transform.rotation = slerpRot;

			// The parent of aimPoint follows the player's archer point. calculateRange then raises
			// aimPoint locally to allow for the arrow's drop.
			aimPoint.parent.position = targetPoint.position;

			calculateRange ();
			action1 ();
		}

		// After death this component disables itself, so Update stops running.
		if (HP <= 0) {
			transform.Find ("Canvas 3D").gameObject.SetActive(false);
			animator.SetLayerWeight (1, 0);
			animator.SetTrigger ("death");
			agent.enabled = false;
			enabled = false;
		}
	}

	public virtual void lessStamina(string Value){
		staminaFlag = true;
		switch (Value)
		{
		case "jump":
			Stamina -= 15f;
			break;
		}
	}

	public virtual void damageOn(){
	}

	public virtual void damageOff(){        
	}

	public virtual void comboReset(){
	}

	public virtual void BackstabTry(){
		if (seeEnemy == false) {
			GameObject.FindGameObjectWithTag ("Player/PlayerRoot").GetComponent<combatSystem> ().targetReceived = transform;
			GameObject.FindGameObjectWithTag ("Player/PlayerRoot").GetComponent<combatSystem> ().targetPosition = transform.Find ("Skeleton/(SP-moves position)/[backstab posi]").position;
			animator.SetTrigger ("SP-backstab_victim");
			animator.SetBool ("specialAtk", true);
			// The negative delay is counted up to zero in Update, which keeps the victim state for
			// 5 seconds.
			spAtkDelay = -5f;
			spAtkFlag = true;
		}
	}

	public virtual void specialAtkDamage(){
		// Any hit from a special attack brings HP to exactly zero.
		HP -= HP;
	}

	public virtual void surpriseHit(){
		seeEnemy = true;
	}

	public virtual void calculateRange(){
		rangeDist = Vector3.Distance (playerGO.transform.position, transform.position);
		// The aim height is the distance times a multiplier taken from a band. For example, a
		// distance of 42 falls in the 45 band, so 42 × 0.29 = 12.18, or 11.43 if the player is
		// crouching. Above 60 no band matches, and the previous multiplier is kept.
		if (rangeDist <= 25) {
			multiplier = 0.15f;
		} else if (rangeDist <= 30) {
			multiplier = 0.20f;
		} else if (rangeDist <= 35) {
			multiplier = 0.225f;
		} else if (rangeDist <= 40) {
			multiplier = 0.25f;
		} else if (rangeDist <= 45) {
			multiplier = 0.29f;
		} else if (rangeDist <= 50) {
			multiplier = 0.32f;
		} else if (rangeDist <= 55) {
			multiplier = 0.36f;
		} else if (rangeDist <= 57.5f) {
			multiplier = 0.38f;
		} else if (rangeDist <= 60) {
			multiplier = 0.42f;
		}
		// If the player is within 6 units on both x and z, the arrow is aimed flat with no raise.
		if (playerDist.x > 6 || playerDist.x < -6 || playerDist.z > 6 || playerDist.z < -6) {
			if (playerGO.GetComponent<Player> ().animator.GetBool ("Crouch") == false) {
				aimPoint.localPosition = new Vector3 (aimPoint.localPosition.x, rangeDist * multiplier, aimPoint.localPosition.z);
			} else {
				aimPoint.localPosition = new Vector3 (aimPoint.localPosition.x, (rangeDist * multiplier) - 0.75f, aimPoint.localPosition.z);
			}
		} else {
			aimPoint.localPosition = new Vector3 (aimPoint.localPosition.x, 0, aimPoint.localPosition.z);
		}
	}

	public virtual void action1(){
		// The shot cycle is a small state machine. It requests the aim and clears shootFlag, then
		// drops the request once the bow aim state is playing. After one full play of that state
		// it yaws the arrow toward the player, triggers the shot and sets shootFlag again.
		if (shootFlag == true && !animator.GetCurrentAnimatorStateInfo (1).IsName ("Skeleton|bow aim")) {
			arrowPosi.localEulerAngles = arrowRot;
			animator.SetBool ("aim", true);
			shootFlag = false;
		}
		if (shootFlag == false && animator.GetCurrentAnimatorStateInfo (1).IsName ("Skeleton|bow aim")) {
			animator.SetBool ("aim", false);
		}
		if (shootFlag == false && animator.GetCurrentAnimatorStateInfo (1).IsName ("Skeleton|bow aim")) {
			if (animator.GetCurrentAnimatorStateInfo (1).normalizedTime >= 1) {
				arrowPosi.rotation = Quaternion.Euler (arrowPosi.eulerAngles.x, lookPoint.eulerAngles.y, 0);

				animator.SetTrigger ("aimShoot");
				activeAtk = "aimShoot";
				shootFlag = true;
				aiming = false;
			}
		}
	}

	public virtual void bowAim(){
			aiming = true;
	}

	public virtual void getArrow(){
		arrowGO = Instantiate (arrowPF, arrowPosi.position, arrowPosi.rotation);
		arrowGO.transform.parent = arrowPosi;
	}

	public virtual void destroyArrow(){
		Destroy (arrowGO);
		arrowGO = null;
	}

	public virtual void releaseArrow(){
		// The null check stops a second release, because arrowGO is cleared once the arrow has
		// been launched.
		if (arrowGO) {
			arrowGO.transform.parent = null;
			// The arrow's script, collider and free constraints are turned on only now, so before
			// release it stays fixed to the hand, and after release it flies with a 3000 impulse
			// along its forward axis.
			arrowGO.GetComponent<arrowArcher> ().enabled = true;
			arrowGO.GetComponentInChildren<Collider> ().enabled = true;
			arrowGO.GetComponent<Rigidbody> ().interpolation = RigidbodyInterpolation.Interpolate;
			arrowGO.GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.None;
			arrowGO.GetComponent<Rigidbody> ().AddForce (3000 * arrowGO.transform.forward);
			arrowGO = null;
		}
	}
}
