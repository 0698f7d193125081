/*
 * Handles the player's melee and bow combat on the object that holds Player, Inventory and
 * Animator, using Animator parameters ("Melee", "weapType", "aim", "block") as state shared with
 * cam. When not stunned, each Update runs backstab handling, draw/sheath and layer-weight
 * blending, then sword or bow input chosen by weapType (0 sword, 1 bow). The stun state is worked
 * out every frame from cam.stunDownT and spAtkFlag, and while stunned, aiming, attacks, blocking
 * and pending triggers are cleared. The remaining public methods change hitboxes, stamina, HP or
 * Inventory flags when they are called.
 */
using UnityEngine;

[System.Serializable]
public class combatSystem : MonoBehaviour {
	public Player playerScript;
	public Inventory invScript;
	public cam camScript;
	public Animator animator;
	public GameObject weapon;
	public GameObject staticWeapon;
	public GameObject bow;
	public GameObject staticBow;
	public Collider hitbox;
	/// <summary>
	/// A negative value works as a block lockout that swordCombat counts up toward 0.
	/// </summary>
	public float blockDelay;
	public Collider blockHitbox;
	public Transform jumpPoint;
	public RaycastHit rayHit;
	
	public bool combatFlag;
	
	/// <summary>
	/// The last attack trigger that was set, kept so it can be reset if a stun interrupts it.
	/// </summary>
	public string activeAtk;
	public float layerWeight;
	
	/// <summary>
	/// Slot 0 is the one-second draw/sheath cooldown. Slot 1 is the attack, combo and bow cooldown,
	/// shared by sword and bow.
	/// </summary>
	public bool [] delayFlag;
	public float [] delay;
	/// <summary>
	/// 0 means no attack; 1, 2 and 3 tell which sword attack's combo window is open.
	/// </summary>
	public int atk;
	public bool stun;
	public bool shotReleased;
	
	public bool spAtkFlag;
	public float spAtkDelay;
	public Quaternion lookTarget;
	public Vector3 targetPosition;
	/// <summary>
	/// The backstab target; specialMoves starts the backstab only when it is set.
	/// </summary>
	public Transform targetReceived;
	
	public bool evade;
	public bool backstab;
	
	public  void    Start () {
		playerScript = GetComponent<Player>();
		invScript = GetComponent<Inventory>();
		camScript   = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<cam>();
		animator = GetComponent<Animator>();
		
		delayFlag       = new bool[2];
		delay           = new float[2];
		
		// The ray used for the backstab check starts from this child point.
		jumpPoint = transform.Find("Skeleton/(jumpRayPoint)");
		
		hitbox = weapon.GetComponentInChildren<Collider>();
		
		// Takes the first child transform, including this one, named "(Block collider)".
		foreach (Transform t in GetComponentsInChildren<Transform>()) {
			if(t.name == "(Block collider)") {
				blockHitbox = t.gameObject.GetComponent<Collider>();
				break;
			}
		}
	}
	
	public  void    Update () {
		if(!stun) {
			specialMoves();
			equipWeapon();
			
			// Sword and bow input is skipped while layer 1 plays a stun animation.
			if(animator.GetBool("Melee") && !animator.GetCurrentAnimatorStateInfo(1).IsName("Skeleton|stun atk") && !animator.GetCurrentAnimatorStateInfo(1).IsName("Skeleton|stun damage")) {
				if(animator.GetInteger("weapType") == 0) {
					swordCombat();
				}
				if(animator.GetInteger("weapType") == 1) {
					bowCombat();
				}
			}
		}
		
		// When stunned or in a stun animation, a bow loses its aim, while a sword drops its combo,
		// damage hitbox, block and any pending attack trigger.
		if(animator.GetCurrentAnimatorStateInfo(1).IsName("Skeleton|stun damage") || animator.GetCurrentAnimatorStateInfo(1).IsName("Skeleton|stun atk") || stun) {
			if(animator.GetInteger("weapType") == 1) {
				animator.SetBool("aim", false);
				invScript.aiming = false;

			}
			else {
				atk = 0;
				delay[1] = 0;
				delayFlag[1] = false;
				
				if(hitbox.enabled == true) {
					damageOff();
				}
				animator.SetBool("block", false);
				blockHitbox.enabled = false;
				
				if(activeAtk != string.Empty) {
					animator.ResetTrigger(activeAtk);
					activeAtk = string.Empty;
				}
			}
		}
		
		// A running special attack keeps stun true, which blocks input here and lets cam count
		// stunDownT; layer 1 fades toward 0 meanwhile.
		if(camScript.stunDownT >= 1.5f && !spAtkFlag) {
			stun = false;
		}
		else {
			animator.SetLayerWeight(1, Mathf.Lerp(animator.GetLayerWeight(1), 0, 5 * Time.deltaTime));
			stun = true;
		}
		
		// The player faces targetReceived on the Y axis, so it must stay non-null until the attack
		// ends.
		if(spAtkFlag) {
			lookTarget = Quaternion.LookRotation(targetReceived.position - transform.position);
			Vector3 euler = transform.eulerAngles;
			euler.y = lookTarget.eulerAngles.y;
			transform.eulerAngles = euler;
			
			if(!playerScript.autoWalk)
				transform.position = Vector3.Lerp(transform.position, targetPosition, 5 * Time.deltaTime);
			
			spAtkDelay += Time.deltaTime;
			// spAtkDelay starts at -4, so the backstab ends about four seconds later.
			if(spAtkDelay >= 0) {
				targetReceived = null;
				animator.SetBool("specialAtk", false);
				spAtkFlag = false;
				spAtkDelay = 0;
			}
		}
	}
	
	/// <summary>
	/// Stamina cost per attack name: atk1 costs 20, atk1b 10, atk2 and atk2b 40, and atk3 30. Any
	/// other name still sets staminaFlag but costs nothing.
	/// </summary>
	public   void       lessStamina (string Value) {
		playerScript.staminaFlag = true;
		switch(Value) {
		case "atk1" :
			playerScript.Stamina -= 20;
			break;
		case "atk1b" :
			playerScript.Stamina -= 10;
			break;
		case "atk2" :
			playerScript.Stamina -= 40;
			break;
		case "atk2b" :
			playerScript.Stamina -= 40;
			break;
		case "atk3" :
			playerScript.Stamina -= 30;
			break;
		}
	}//end atkAnimEvents
	
	public   void       damageOn () {
		hitbox.enabled = true;
	}//end damageOn
	
	public   void       damageOff () {
		hitbox.enabled = false;
	}//end damageOff
	
	/// <summary>
	/// Setting delay[1] to 0 extends the combo window and blocks the follow-up attack until at
	/// least one more frame has passed.
	/// </summary>
	public   void       comboReset () {
		delay[1] = 0;
	}//end animation events
	
	/// <summary>
	/// Backstab works in two frames: a click raises backstab and sends "BackstabTry" to the NPC. On
	/// the next frame, the attack starts only if targetReceived was set; otherwise it is cancelled.
	/// </summary>
	public   void       specialMoves () {
		if(backstab && targetReceived) {
			animator.SetTrigger("SP-backstab");
			spAtkDelay = -4;
			spAtkFlag = true;
			backstab = false;
		}
		else if(backstab) {
			backstab = false;
			animator.SetBool("specialAtk", false);
		}
		
		// Needs at least 50 stamina, a drawn non-bow weapon, no cooldown, and an "Entity/NPC"
		// within 2.5 units straight ahead.
		if(Input.GetMouseButtonDown(0) && !delayFlag[0] && !(playerScript.Stamina < 50) && !backstab 
		   && animator.GetBool("Melee") && animator.GetInteger("weapType") != 1
		   && Physics.Raycast(jumpPoint.position, jumpPoint.forward, out rayHit, 2.5f) && rayHit.transform.tag == "Entity/NPC") {
			rayHit.transform.SendMessageUpwards("BackstabTry");
			animator.SetBool("specialAtk", true);
			backstab = true;
		}
	}//end special moves
	
	/// <summary>
	/// Random.Range with ints excludes the upper bound, so the damage is 150 to 169.
	/// </summary>
	public   void       specialAtkDamage () {
		playerScript.HP -= Random.Range(150,170);
	}//end special attack
	
	public   void       equipWeapon () {
		// R toggles the weapon, unless the player is aiming, holding the right mouse button, or
		// within the one-second cooldown. Draw sets combatFlag at once, while Sheath leaves it for
		// deactiveMelee to clear.
		if(Input.GetKeyDown("r") && !animator.GetBool("aim") && !Input.GetMouseButton(1) && !delayFlag[0]) {
			if(animator.GetBool("Melee")) {
				animator.SetTrigger("Sheath");
			}
			else {
				animator.SetTrigger("Draw");
				combatFlag    = true;
			}
			delayFlag[0] = true;
			delay[0] = 0;
		}
		if(delayFlag[0]) {
			delay[0] += Time.deltaTime;
			if(delay[0] > 1) {
				delay[0] = 0;
				delayFlag[0] = false;
			}
		}
		
		// Layer 1's target weight is 1 when standing, blocking or aiming, 0.9 when moving with the
		// sword, 0.75 when moving with the bow, and 0 out of combat. Each frame closes 5 *
		// deltaTime of the gap, so 10% at 0.02 s.
		if((playerScript.v == 0 && playerScript.h == 0) || animator.GetBool("block") || animator.GetBool("aim")) {
			if(combatFlag) {
				layerWeight = Mathf.Lerp(layerWeight, 1, 5 * Time.deltaTime);	
			}
		}
		else {
			if(combatFlag) {
				if(animator.GetInteger("weapType") == 1) {
					layerWeight = Mathf.Lerp(layerWeight, 0.75f, 5 * Time.deltaTime);
				}
				else {
					layerWeight = Mathf.Lerp(layerWeight, 0.9f, 5 * Time.deltaTime);	
				}
			}
		}
		if(!combatFlag) {
			layerWeight = Mathf.Lerp(layerWeight, 0, 5 * Time.deltaTime);		
		}
		
		
		animator.SetLayerWeight(1, layerWeight);
		
		// A stun-damage animation overrides the blend and forces full weight.
		if(animator.GetCurrentAnimatorStateInfo(1).IsName("Skeleton|stun damage")){
			animator.SetLayerWeight(1, 1);
		}
		
	}//end equipWeapon
	
	/// <summary>
	/// i picks the weapon: 0 for the sword and 1 for the bow. The camera pitch is reset so the
	/// combat camera starts level.
	/// </summary>
	public   void       activeMelee (int i) {
		animator.SetBool("Melee", true);
		combatFlag    = true;
		camScript.rotV3.x = 0;
		
		if(i == 0) {
			weapon.SetActive(true);
			staticWeapon.SetActive(false);
		}
		if(i == 1) {
			bow.SetActive(true);
			staticBow.SetActive(false);
		}
	}//end activeMelee
	
	public   void       deactiveMelee (int i) {
		combatFlag    = false;
		animator.SetBool("Melee", false);

		// The free camera is set to the orbit yaw with no pitch, and the combat pitch point is
		// levelled.
		camScript.rotV3 = new Vector3(0, camScript.camOrbPosi.transform.eulerAngles.y, 0);

		Vector3 combatEuler = camScript.combatPoint[0].transform.localEulerAngles;
		combatEuler.x = 0;
		camScript.combatPoint[0].transform.localEulerAngles = combatEuler;

		if(i == 0) {
			weapon.SetActive(false);
			staticWeapon.SetActive(true);
		}
		if(i == 1) {
			bow.SetActive(false);
			staticBow.SetActive(true);
		}
	}//end deactiveMelee
	
	public   void       swordCombat () {
		// Blocking needs stamina above 0, and it is possible only once blockDelay is at least 0.
		if(blockDelay >= 0) {
			if(Input.GetMouseButtonDown(1) && !(playerScript.Stamina <= 0))
				animator.SetBool("block", true);
			if(Input.GetMouseButtonUp(1))
				animator.SetBool("block", false);
		}
		else
			blockDelay += Time.deltaTime;
		
		// The block collider is active only while the "Skeleton|sword block" state plays.
		if(animator.GetCurrentAnimatorStateInfo(1).IsName("Skeleton|sword block")) {
			blockHitbox.enabled = true;
		}
		else
			blockHitbox.enabled = false;
		

		// Left click starts atk1 (stamina above 20), and Alt plus left click starts atk2 (above
		// 30). The Alt test keeps the two apart.
		if(Input.GetMouseButtonDown(0) && !Input.GetKey(KeyCode.LeftAlt) && !Input.GetMouseButton(1) && !delayFlag[1] && !(playerScript.Stamina <= 20)) {
			atk = 1;
			animator.SetTrigger("atk1");
			activeAtk = "atk1";
			delayFlag[1] = true;
		}
		if(delayFlag[1] && atk == 1) {
			// A second click within the one-second window starts the follow-up attack once.
			// delay[1] > 0 stops it from firing on the same frame as the first click.
			if(Input.GetMouseButtonDown(0) && !Input.GetKey(KeyCode.LeftAlt) && activeAtk != "atk1b" && !Input.GetMouseButton(1) && delay[1] > 0 && !(playerScript.Stamina <= 20)) {
				animator.SetTrigger("atk1b");
				activeAtk = "atk1b";
			}
			delay[1] += Time.deltaTime;
			if(delay[1] > 1) {
				atk = 0;
				delay[1] = 0;
				delayFlag[1] = false;
			}
		}


		if(Input.GetMouseButtonDown(0) && Input.GetKey(KeyCode.LeftAlt) && !Input.GetMouseButton(1) && !delayFlag[1] && !(playerScript.Stamina <= 30)) {
			atk = 2;
			animator.SetTrigger("atk2");
			activeAtk = "atk2";
			delayFlag[1] = true;
		}
		if(delayFlag[1] && atk == 2) {
			if(Input.GetMouseButtonDown(0) && Input.GetKey(KeyCode.LeftAlt) && activeAtk != "atk2b" && !Input.GetMouseButton(1) && delay[1] > 0 && !(playerScript.Stamina <= 30)) {
				animator.SetTrigger("atk2b");
				activeAtk = "atk2b";
			}
			delay[1] += Time.deltaTime;
			if(delay[1] > 1) {
				atk = 0;
				delay[1] = 0;
				delayFlag[1] = false;
			}
		}
		
		// A middle click starts atk3, which has no follow-up and a 0.5-second window.
		if(Input.GetMouseButtonDown(2) && !Input.GetMouseButton(1) && !delayFlag[1] && !(playerScript.Stamina <= 20)) {
			atk = 3;
			animator.SetTrigger("atk3");
			activeAtk = "atk3";
			delayFlag[1] = true;
		}
		if(delayFlag[1] && atk == 3) {
			delay[1] += Time.deltaTime;
			if(delay[1] > .5f) {
				atk = 0;
				delay[1] = 0;
				delayFlag[1] = false;
			}
		}
	}//end sword combat
	
	public   void       bowCombat () {
		// Aiming starts only with arrows left and when movOnAir is not 2.
		if(Input.GetMouseButtonDown(0) && !delayFlag[1] && invScript.arrowAmmo > 0 && playerScript.movOnAir != 2) {
			animator.SetBool("aim", true);
		}
		
		// Inventory.aiming is set by bowAim. Releasing after it is set shoots. Releasing earlier
		// sets shotReleased, and the draw is later cancelled instead.
		if(Input.GetMouseButtonUp(0) && animator.GetBool("aim")) {
			if(invScript.aiming) {
				animator.SetBool("aim", false);
				animator.SetTrigger("aimShoot");
				activeAtk = "aimShoot";
				invScript.aiming = false;
			}
			else {
				shotReleased = true;
			}
		}
		// A right click while holding left cancels the draw in the same way.
		if(Input.GetMouseButton(0) && Input.GetMouseButtonDown(1) && animator.GetBool("aim")) {
			if(invScript.aiming) {
				animator.SetBool("aim", false);
				animator.SetTrigger("aimStop");
				activeAtk = "aimStop";
				invScript.aimCancel = true;
				invScript.aiming = false;
			}
			else {
				shotReleased = true;
			}
		}
		// An early release turns into a cancel once aiming starts, and it also starts the
		// one-second cooldown.
		if(invScript.aiming && shotReleased) {
			animator.SetBool("aim", false);
			animator.SetTrigger("aimStop");
			activeAtk = "aimStop";
			invScript.aimCancel = true;
			invScript.aiming = false;
			
			delayFlag[1] = true;
			shotReleased = false;
		}
		
		if(delayFlag[1]) {
			delay[1] += Time.deltaTime;
			if(delay[1] > 1) {
				delay[1] = 0;
				delayFlag[1] = false;
			}
		}
	}//end bow combat
	
	/// <summary>
	/// The methods from here on only set flags on Inventory, for arrow aiming, spawning, removal
	/// and release.
	/// </summary>
	public   void       bowAim () {
		invScript.aiming = true;
	}//end animation events
	
	public   void       getArrow () {
		invScript.spawnArrow = true;
		invScript.lessArrow = true;
	}//end animation events
	
	public   void       destroyArrow () {
		invScript.clearArrow = true;
		invScript.moreArrow = true;
	}//end animation events
	
	public   void       releaseArrow () {
		invScript.shootArrow = true;
	}//end animation events
}
