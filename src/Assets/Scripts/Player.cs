/*
 * Runs a third-person character: health and stamina with their UI bars, Rigidbody movement from
 * the keyboard axes, crouching, jumping with fall damage, head and body look-at IK, death, and
 * quicktime-event hooks. Update reads the axes into v and h, refreshes the bars and passes v and h
 * to the Animator through animationSetup. FixedUpdate then moves the body with the same v and h,
 * calling jumpSetup first and then either crouchSetup with ground movement or airMove, depending
 * on jumpFlag. movOnAir carries the last ground direction into the air. staminaFlag, set by
 * sprinting, jumping and lessStamina, holds back stamina refill until it clears.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class Player : MonoBehaviour
{
	public combatSystem combatScript;
	public cam camScript;
	public configuration configScript;
	public Animator animator;
	public Rigidbody rb;
	/// <summary>
	/// Loop counter shared by Start, Update and jumpSetup.
	/// </summary>
	public int i;
	
	public GameObject quicktimeEventGO;
	
	public float HP;
	public float maxHP;
	public int textHP;
	
	public Scrollbar HPbar;
	/// <summary>
	/// Trailing bar that eases down toward current HP after damage but snaps up on healing.
	/// </summary>
	public Scrollbar HPbarRecovery;
	
	/// <summary>
	/// Seconds since the last regeneration tick.
	/// </summary>
	public float HPreg;
	
	public float Stamina;
	public float maxStamina;
	public int textStamina;
	
	public Scrollbar StaminaBar;
	public Scrollbar StaminaBarRecovery;
	
	/// <summary>
	/// Time staminaFlag has stayed set outside the sprint animation state; past 1.5 s the flag
	/// clears.
	/// </summary>
	public float staminaDelay;
	public bool staminaFlag;
	
	public bool autoWalk;
	
	/// <summary>
	/// Input axes written in Update and read by animationSetup and FixedUpdate; they decay toward
	/// zero while stunned.
	/// </summary>
	public float v;
	public float h;
	
	public float moveSpeed;
	/// <summary>
	/// Direction code of the last ground move (0 none, 1 forward, -1 back, 2 sprint, 3 right, 4
	/// left, 5 to 8 diagonals), replayed by airMove and checked on landing to pick the jump
	/// cooldown.
	/// </summary>
	public int movOnAir;

	public Transform walkPoint;
	public RaycastHit rayHit;
	
	public bool blockSprint;
	/// <summary>
	/// True while "Forward" sits above walk level, so animationSetup ramps it down instead of
	/// setting it straight to v.
	/// </summary>
	public bool sprintFlag;
	
	public bool jumpFlag;
	/// <summary>
	/// Jump cooldown; landing sets it negative and it counts up while grounded, and a new jump
	/// needs it at 0 or above.
	/// </summary>
	public float jumpT;
	public bool Grounded;
	public Transform jumpPoint;
	/// <summary>
	/// Seconds spent not Grounded, turned into fall damage on landing.
	/// </summary>
	public float fallTime;
	
	/// <summary>
	/// Index 0 is the collider active while standing and index 1 the one active while crouching.
	/// </summary>
	public GameObject[] playerCollider;
	public Collider[] footCollider;
	public int c = 0;
	public int c2 = 0;
	
	/// <summary>
	/// After leaving crouch, standup waits 0.5 s in standupT before swapping back to the standing
	/// collider.
	/// </summary>
	public bool standup;
	public float standupT = 0;
	
	/// <summary>
	/// True while something is just overhead, which keeps the character crouched.
	/// </summary>
	public bool crouchFlag;
	/// <summary>
	/// Remembers a stand-up request that was blocked overhead, so animationSetup retries it every
	/// frame until the space is clear.
	/// </summary>
	public bool ctrlKey;
	
	public Transform headLookP;
	public float headW;
	public float bodyW;
	
	public virtual void Start()
	{
		combatScript = GetComponent<combatSystem>();
		// FindGameObjectWithTag returns null if no object has the tag, so GetComponent then throws
		// a NullReferenceException.
		camScript = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<cam>();
		configScript = GameObject.FindGameObjectWithTag("Configuration").GetComponent<configuration>();
		
		headLookP = camScript.camGO.transform.GetChild(0);
		
		animator = GetComponent<Animator>();
		rb = GetComponent<Rigidbody>();
		animator.SetBool("Alive", true);
		
		HP = 230;
		maxHP = 230;
		HPbar = GameObject.Find("Canvas/HP bar").GetComponent<Scrollbar>();
		HPbarRecovery = GameObject.Find("Canvas/HP bar/HP bar_recovery").GetComponent<Scrollbar>();
		
		Stamina = 120;
		maxStamina = 120;
		StaminaBar = GameObject.Find("Canvas/Stamina bar").GetComponent<Scrollbar>();
		StaminaBarRecovery = GameObject.Find("Canvas/Stamina bar/Stamina bar_recovery").GetComponent<Scrollbar>();
		
		walkPoint = transform.Find("(walkRayPoint)");
		
		playerCollider = new GameObject[2];
		footCollider = new Collider[2];
		
		// The first child tagged PlayerCollider fills slot 0; every later one is written to slot 1
		// and deactivated, so the last match ends up there. footCollider has two slots, and
		// jumpSetup toggles both.
		Transform[] transformChild = GetComponentsInChildren<Transform>();
		for (i = 0; i < transformChild.Length; i++)
		{
			if (transformChild[i].tag == "Player/PlayerCollider")
			{
				playerCollider[c] = transformChild[i].gameObject;
				if (c == 1)
					playerCollider[c].SetActive(false);
				else
					c++;
			}
			
			if (transformChild[i].tag == "Player/FootCollider")
			{
				footCollider[c2] = transformChild[i].GetComponent<Collider>();
				c2++;
			}
		}
		
		Grounded = true;
		jumpPoint = transform.Find("Skeleton/(jumpRayPoint)");
	}
	
	/// <summary>
	/// Each IK pass eases the weights by 3*deltaTime. Holding LeftAlt outside melee turns the head
	/// toward the camera's child point while body weight fades; in melee, head and body turn to
	/// combatPoint[1]; otherwise both fade out; while stunned they drop to zero at once. At 60 fps,
	/// headW moves from 0 to 0.05 in one frame and reaches about 0.5 after 14 frames.
	/// </summary>
	public virtual void OnAnimatorIK(){
		if (!animator.GetBool("Melee") && Input.GetKey(KeyCode.LeftAlt) && !combatScript.stun)
		{
			animator.SetLookAtPosition(headLookP.position);
			
			bodyW = Mathf.Lerp(bodyW, 0, 3*Time.deltaTime);
			headW = Mathf.Lerp(headW, 1, 3*Time.deltaTime);
			
			animator.SetLookAtWeight(headW, bodyW, headW, headW);
		}
		else if(animator.GetBool("Melee") && !combatScript.stun)
		{
			animator.SetLookAtPosition(camScript.combatPoint[1].position);
			
			bodyW = Mathf.Lerp(bodyW, 1, 3*Time.deltaTime);
			headW = Mathf.Lerp(headW, 1, 3*Time.deltaTime);
			
			animator.SetLookAtWeight(headW, bodyW, headW, headW);
		}
		else if(!combatScript.stun)
		{
			bodyW = Mathf.Lerp(bodyW, 0, 3*Time.deltaTime);
			headW = Mathf.Lerp(headW, 0, 3*Time.deltaTime);
			
			animator.SetLookAtWeight(headW, bodyW, headW, headW);
		}
		else
			animator.SetLookAtWeight(0, 0, 0, 0);
	}
	
	public virtual void Update()
	{
		//Manual HP-Stamina refill
		if(Input.GetKeyDown(KeyCode.F1))
			HP += maxHP;
		if(Input.GetKeyDown(KeyCode.F2))
			Stamina += maxStamina;
		
		//HP Bar
		HPbar.size = HP/maxHP;
		
		// Example: HP falls from 230 to 115, so the fraction is 0.5; at 60 fps the trailing bar
		// goes from 1 to about 0.992 in the first frame, closing 1/60 of the gap each frame.
		if(HPbarRecovery.size > (HP/maxHP))
			HPbarRecovery.size = Mathf.Lerp(HPbarRecovery.size, HP/maxHP, Time.deltaTime);
		else
			HPbarRecovery.size = HP/maxHP;

		// HPreg keeps growing while HP is full, so the first frame after taking damage already
		// heals 10; after that, a tick comes only once more than 10 s have passed.
		HPreg += Time.deltaTime;
		if(HPreg > 10 && (HP < maxHP) && (HP > 0))
		{
			HP += 10;
			HPreg = 0;
		}
		
		// This clamp also absorbs the F1 refill, which adds a whole maxHP.
		if(HP > maxHP)
			HP = maxHP;
		
		textHP = (int)HP;
		HPbar.transform.Find("HP info").GetComponent<Text>().text = string.Empty + textHP + "/" + maxHP;
		
		//Stamina Bar
		StaminaBar.size = Stamina/maxStamina;
		
		if(StaminaBarRecovery.size > (Stamina/maxStamina))
			StaminaBarRecovery.size = Mathf.Lerp(StaminaBarRecovery.size, Stamina/maxStamina, Time.deltaTime);
		else
			StaminaBarRecovery.size = Stamina/maxStamina;
		
		// Standing still with Shift up, not blocking and staminaFlag clear refills 10 per second.
		// Moving or blocking with the flag clear refills 8 per second, because each && pair binds
		// before the ||.
		if(!Input.GetKey(KeyCode.LeftShift) && (Stamina < maxStamina) && (v == 0) && (h == 0) && !animator.GetBool("block") && !staminaFlag)
			Stamina += 10*Time.deltaTime;
		else
		{
			if(!staminaFlag && v != 0 || !staminaFlag && h != 0 || !staminaFlag && animator.GetBool("block"))
				Stamina += 8*Time.deltaTime;
			
			// The flag clears only after 1.5 s in a row outside "Skeleton|sprint"; going back into
			// sprint resets the delay.
			if(staminaFlag && !animator.GetCurrentAnimatorStateInfo(0).IsName("Skeleton|sprint"))
			{
				staminaDelay += Time.deltaTime;
				if(staminaDelay > 1.5f)
				{
					staminaDelay = 0;
					staminaFlag = false;
				}
			}
			else
				staminaDelay = 0;
		}
		
		if(Stamina > maxStamina)
			Stamina = maxStamina;
		if(Stamina < 0)
			Stamina = 0;
		
		textStamina = (int)Stamina;
		StaminaBar.transform.Find("Stamina info").GetComponent<Text>().text = string.Empty + textStamina + "/" + maxStamina;
		
		//Input Axis
		if(!combatScript.stun)
		{
			v = Input.GetAxis("Vertical");
			h = Input.GetAxis("Horizontal");
		}
		else
		{
			// While stunned, the axes fade toward zero at 5*deltaTime instead of reading input.
			v = Mathf.Lerp(v, 0, 5*Time.deltaTime);
			h = Mathf.Lerp(h, 0, 5*Time.deltaTime);
		}
		
		animationSetup();
		
		// Death from no HP or from falling below y -500. The camera orb is re-parented directly
		// under the root, the bars are hidden, combat is shut off and configScript.reset is
		// raised. Setting enabled to false stops Update and FixedUpdate, so this block runs once.
		if(HP <= 0 || transform.position.y < -500)
		{
			Transform[] children = GetComponentsInChildren<Transform>();
			for(i = 0; i < children.Length; i++)
				if(children[i].name == "(camOrb default)")
				{
					children[i].parent = transform;
					break;
				}
			
			animator.SetBool("Alive", false);
			
			HP = 0;
			textHP = (int)HP;
			HPbar.transform.Find("HP info").GetComponent<Text>().text = string.Empty + textHP + "/" + maxHP;
			
			HPbar.transform.Find("Sliding Area").gameObject.SetActive(false);
			HPbarRecovery.transform.gameObject.SetActive(false);
			
			Stamina = 0;
			textStamina = (int)Stamina;
			StaminaBar.transform.Find("Stamina info").GetComponent<Text>().text = string.Empty + textStamina + "/" + maxStamina;
			
			StaminaBar.transform.Find("Sliding Area").gameObject.SetActive(false);
			StaminaBarRecovery.transform.gameObject.SetActive(false);
			
			combatScript.damageOff();
			combatScript.stun = false;
			combatScript.blockHitbox.enabled = false;
			
			animator.SetBool("Melee", false);
			animator.SetBool("aim", false);
			combatScript.enabled = false;
			
			animator.SetLayerWeight(1, 0);
			animator.SetTrigger("death");
			
			configScript.reset = true;
			
			enabled = false;
		}
	}
	
	/// <summary>
	/// Sprinting (Shift held, v &gt; 0, not crouched or aiming, stamina left, path not blocked)
	/// doubles "multiplier" and raises "Forward" by 0.1 per call, up to 2. After a sprint,
	/// "Forward" drops 0.1 per call until it reaches v, then follows v directly. Example: from 2
	/// with v = 1, it takes about ten frames.
	/// </summary>
	public virtual void animationSetup(){
		if(!Input.GetKey(KeyCode.LeftShift))
		{
			if(sprintFlag)
			{
				animator.SetFloat("multiplier", 1);
				animator.SetFloat("Forward", animator.GetFloat("Forward") - 0.1f);
				
				if(animator.GetFloat("Forward") <= v)
					sprintFlag = false;
			}
			else
				animator.SetFloat("Forward", v);
		}
		else if(v > 0 && !animator.GetBool("Crouch") && !animator.GetBool("aim") && (Stamina > 0) && !blockSprint)
		{
			sprintFlag = true;
			animator.SetFloat("multiplier", 2);
			
			if(animator.GetFloat("Forward") < 2)
				animator.SetFloat("Forward", animator.GetFloat("Forward") + 0.1f);
			else
				animator.SetFloat("Forward", 2);
		}
		else
		{
			if(sprintFlag)
			{
				animator.SetFloat("multiplier", 1);
				animator.SetFloat("Forward", animator.GetFloat("Forward") - 0.1f);
				
				if(animator.GetFloat("Forward") <= v)
					sprintFlag = false;
			}
			else
				animator.SetFloat("Forward", v);
		}
		
		animator.SetFloat("Strafe", h);
		
		// Releasing Ctrl, or a pending ctrlKey request, stands the character up only when crouched
		// and nothing is overhead. With something overhead, the request is kept in ctrlKey.
		if(Input.GetKeyUp(KeyCode.LeftControl) || ctrlKey)
		if(animator.GetBool("Crouch"))
		{
			if(!crouchFlag)
			{	
				standup = true;
				ctrlKey = false;
				
				animator.SetBool("Crouch", false);
			}
			else
				ctrlKey = true;
		}
		
		if(standup)
		{	
			standupT += Time.deltaTime;
			if(standupT > 0.5f)
			{
				playerCollider[0].SetActive(true);
				playerCollider[1].SetActive(false);
				
				standup = false;
				standupT = 0;
			}
		}
	}
	
	/// <summary>
	/// Runs from FixedUpdate only when not jumping and not stunned. Ctrl without Shift crouches
	/// unless a stand-up is still settling, and it swaps to the crouch collider.
	/// </summary>
	public virtual void crouchSetup()
	{
		if(!Input.GetKey(KeyCode.LeftShift))
		if(!standup && Input.GetKeyDown(KeyCode.LeftControl))
		{
			animator.SetBool("Crouch", true);
			
			playerCollider[0].SetActive(false);
			playerCollider[1].SetActive(true);
		}
		
		// A Scenario or Floor surface within 0.6 above jumpPoint forces a crouch and sets ctrlKey,
		// so the character stands up on its own once the space is clear.
		if(Physics.Raycast(jumpPoint.position, transform.up, out rayHit, 0.6f) && rayHit.transform.tag == "Scenario/Scenario" || Physics.Raycast(jumpPoint.position, transform.up, out rayHit, 0.6f) && rayHit.transform.tag == "Scenario/Floor")
		{
			if(!animator.GetBool("Crouch"))
			{	
				ctrlKey = true;
				standup = false;
				standupT = 0;
				animator.SetBool("Crouch", true);
			
				playerCollider[0].SetActive(false);
				playerCollider[1].SetActive(true);
			}
				
			crouchFlag = true;
		}
		else
			crouchFlag = false;
		
		// Anything other than floor within 1 unit ahead of walkPoint blocks sprinting.
		if(Physics.Raycast(walkPoint.position, walkPoint.forward, out rayHit, 1) && rayHit.transform.tag != "Scenario/Floor")
			blockSprint = true;
		else
			blockSprint = false;
		
	}
	
	/// <summary>
	/// A jump needs Space, no crouch, more than 15 stamina, no current jump state, no jumpFlag and
	/// a finished cooldown. This method only sets staminaFlag; the 15-point cost is taken in
	/// lessStamina.
	/// </summary>
	public virtual void jumpSetup(){
		if(Input.GetKeyDown(KeyCode.Space) && !animator.GetBool("Crouch") && (Stamina > 15))
		if(!animator.GetCurrentAnimatorStateInfo(0).IsName("Skeleton|jump"))
		if(!jumpFlag && jumpT >= 0)
		{
			rb.AddForce(400 * transform.up);
			animator.SetBool("Jump", true);
			
			jumpFlag = true;
			staminaFlag = true;
		}
		
		// Grounded becomes false either through jumpOff or when the grounded branch finds no
		// ground. From then on, a downward 1.5-unit ray hitting Floor or Wall counts as landing.
		if(!Grounded)
		{
			fallTime += Time.deltaTime;
			
			if(Physics.Raycast(jumpPoint.position, -transform.up, out rayHit, 1.5f) && rayHit.transform.tag == "Scenario/Floor" || Physics.Raycast(jumpPoint.position, -transform.up, out rayHit, 1.5f) && rayHit.transform.tag == "Scenario/Wall")
			{
				for(i = 0; i < 2; i++)
					footCollider[i].enabled = true;
				
				// Cooldown is 0.5 s after a moving jump and 1 s after a standing one, since jumpT
				// then counts up by deltaTime to 0.
				if(movOnAir != 0)
					jumpT = -0.5f;
				else
					jumpT = -1;
				
				jumpFlag = false;
				Grounded = true;
				animator.SetFloat("jumpMulti", 1);
				animator.SetBool("Jump", false);
				
				// Damage scales with current HP. At HP 200: a 0.8 s fall costs 40*0.8 = 32, and a
				// 1.1 s fall costs 40*2.2 = 88 and stuns. In the third tier the factor
				// fallTime*3/5 reaches 1 at about 1.67 s, so from there on the fall is lethal.
				if(fallTime >= 0.75f && fallTime < 1)
					HP -= (HP/5)*fallTime;
				
				if(fallTime >= 1 && fallTime < 1.25f)
				{
					HP -= (HP/5)*(fallTime*2);
					animator.SetTrigger("stun dmg down");
					camScript.stunDownT = 0;
				}
				
				if(fallTime >= 1.25f && fallTime < 2)
				{
					HP -= (HP/5)*(fallTime*3);
					animator.SetTrigger("stun dmg down");
					camScript.stunDownT = 0;
				}
				
				if(fallTime > 2)
					HP -= HP;
				
				fallTime = 0;
			}
		}
		else
		{
			// Walking off an edge counts as a jump: the jump state is crossfaded in at its halfway
			// point and the foot colliders are turned off until landing.
			if(!Physics.Raycast(jumpPoint.position, -transform.up, 1.5f))
			{
				jumpFlag = true;
				Grounded = false;
				animator.CrossFade("Skeleton|jump", 0.4f, 0, 0.5f);
				animator.SetBool("Jump", true);
			
				for(i = 0; i < 2; i++)
					footCollider[i].enabled = false;
			}
		
			if(jumpT <= 0)
				jumpT += Time.deltaTime;
		}
	}
	
	/// <summary>
	/// Starts the airborne phase of jumpSetup; landing sets "jumpMulti" back to 1.
	/// </summary>
	public virtual void jumpOff(){
		Grounded = false;
		animator.SetFloat("jumpMulti", 0);
	}
	
	/// <summary>
	/// Speed per physics step is 2 units/s standing and 1 crouching. jumpSetup runs first, so
	/// jumpFlag is current for this step. The axis signs pick exactly one direction, and its size
	/// is ignored. Sprint moves at 2.5 times speed and drains 10 stamina per second, since
	/// Time.deltaTime returns the fixed step here.
	/// </summary>
	public virtual void FixedUpdate()
	{
		if(!animator.GetBool("Crouch"))
			moveSpeed = 2*Time.fixedDeltaTime;
		else
			moveSpeed = 1*Time.fixedDeltaTime;
		
		jumpSetup();
		
		if(!jumpFlag && !combatScript.stun)
		{
			crouchSetup();
			movOnAir = 0;
			
			if((v > 0) && Input.GetKey(KeyCode.LeftShift) && (Stamina > 0) && !blockSprint && Grounded && !animator.GetBool("Crouch") && !animator.GetBool("aim"))
			{
				rb.MovePosition(transform.position + 2.5f*moveSpeed*transform.forward);
				
				Stamina -= 10*Time.deltaTime;
				staminaFlag = true;
				
				movOnAir = 2;
			}
			else
			{
				if(v > 0 && h == 0)
				{
					rb.MovePosition(transform.position + moveSpeed*transform.forward);
					movOnAir = 1;
				}
				
				if(v < 0 && h == 0)
				{
					rb.MovePosition(transform.position + moveSpeed*-transform.forward);
					movOnAir = -1;
				}
				
				if(h > 0 && v == 0)
				{
					rb.MovePosition(transform.position + moveSpeed*transform.right);
					movOnAir = 3;
				}
				
				if(h < 0 && v == 0)
				{
					rb.MovePosition(transform.position + moveSpeed*-transform.right);
					movOnAir = 4;
				}
				
				if(v > 0 && h > 0)
				{
					rb.MovePosition(transform.position + moveSpeed*Vector3.Normalize(transform.forward + transform.right));
					movOnAir = 5;
				}
				
				if(v > 0 && h < 0)
				{
					rb.MovePosition(transform.position + moveSpeed*Vector3.Normalize(transform.forward + -transform.right));
					movOnAir = 6;
				}
				
				if(v < 0 && h > 0)
				{
					rb.MovePosition(transform.position + moveSpeed*Vector3.Normalize(-transform.forward + transform.right));
					movOnAir = 7;
				}
				
				if(v < 0 && h < 0)
				{
					rb.MovePosition(transform.position + moveSpeed*Vector3.Normalize(-transform.forward + -transform.right));
					movOnAir = 8;
				}
			}
		}
		else
		if(jumpFlag)
			airMove();
		
		// autoWalk pushes the body backwards at 6 units/s on top of any other movement;
		// quicktimeEventCall(-2) toggles it.
		if(autoWalk)
			rb.MovePosition(transform.position + 6*Time.deltaTime*-transform.forward);
	}

	/// <summary>
	/// Keeps moving in the stored direction while airborne, stopping (code 0) when a 0.5-unit probe
	/// that way hits something. In the back case, a hit within 1 unit switches to forward movement
	/// instead.
	/// </summary>
	public virtual void airMove()
	{
		switch(movOnAir)
		{
			//Forward
			case 1:
				if(Physics.Raycast(walkPoint.position, walkPoint.forward, out rayHit, 0.5f))
					movOnAir = 0;
				else
				rb.MovePosition(transform.position + moveSpeed*transform.forward);
			break;
			
			//Back
			case -1:
				if(Physics.Raycast(walkPoint.position, -walkPoint.forward, out rayHit, 1))
					movOnAir = 1;
				else
				rb.MovePosition(transform.position + moveSpeed*-transform.forward);
			break;
			
			//Sprint
			case 2:
				if(Physics.Raycast(walkPoint.position, walkPoint.forward, out rayHit, 0.5f))
					movOnAir = 0;
				else
				rb.MovePosition(transform.position + 2.5f*moveSpeed*transform.forward);
			break;
			
			//Right
			case 3:
				if(Physics.Raycast(walkPoint.position, walkPoint.right, out rayHit, 0.5f))
					movOnAir = 0;
				else
				rb.MovePosition(transform.position + moveSpeed*transform.right);
			break;
			
			//Left
			case 4:
				if(Physics.Raycast(walkPoint.position, -walkPoint.right, out rayHit, 0.5f))
					movOnAir = 0;
				else
				rb.MovePosition(transform.position + moveSpeed*-transform.right);
			break;
			
			//Froward-right(DIAGONAL)
			case 5:
				if(Physics.Raycast(walkPoint.position, walkPoint.forward + walkPoint.right, out rayHit, 0.5f))
					movOnAir = 0;
				else
				rb.MovePosition(transform.position + moveSpeed*Vector3.Normalize(transform.forward + transform.right));
			break;
			
			//Forward-left(DIAGONAL)
			case 6:
				if(Physics.Raycast(walkPoint.position, walkPoint.forward + -walkPoint.right, out rayHit, 0.5f))
					movOnAir = 0;
				else
				rb.MovePosition(transform.position + moveSpeed*Vector3.Normalize(transform.forward + -transform.right));
			break;
			
			//Back-right(DIAGONAL)
			case 7:
				if(Physics.Raycast(walkPoint.position, -walkPoint.forward + walkPoint.right, out rayHit, 0.5f))
					movOnAir = 0;
				else
				rb.MovePosition(transform.position + moveSpeed*Vector3.Normalize(-transform.forward + transform.right));
			break;
			
			//Back-left(DIAGONAL)
			case 8:
				if(Physics.Raycast(walkPoint.position, -walkPoint.forward + -walkPoint.right, out rayHit, 0.5f))
					movOnAir = 0;
				else
				rb.MovePosition(transform.position + moveSpeed*Vector3.Normalize(-transform.forward + -transform.right));
			break;
		}
	}
	
	/// <summary>
	/// Any value sets staminaFlag and pauses refill; only "jump" takes off 15.
	/// </summary>
	public virtual void lessStamina(String Value)
	{
		staminaFlag = true;
		
		switch(Value)
		{
			case "jump":
				Stamina -= 15;
			break;
		}
	}
	
	//quicktimeEvents
	public virtual void quicktimeEventCall(int @event){
		// Event 0 opens the quicktime prompt and slows time to 0.05 if alive. Event 1 closes it if
		// open and restores time. Event 2 closes it and triggers the evade. Event -2 toggles
		// autoWalk, clearing the combat special-attack state when switching it off.
		if(@event == 0 && HP > 0)
		{
			quicktimeEventGO.SetActive(true);
			Time.timeScale = 0.05f;
		}
		if(@event == 1 && quicktimeEventGO.activeSelf)
		{
			quicktimeEventGO.GetComponent<quicktimeEvent>().resetEvent(1);
			Time.timeScale = 1f;
		}
		if(@event == 2)
		{
			quicktimeEventGO.GetComponent<quicktimeEvent>().resetEvent(1);
			Time.timeScale = 1f;
			animator.SetTrigger("SP-smash down_evade");
		}
		
		if(@event == -2)
		{
			if(autoWalk)
			{
				combatScript.targetReceived = null;
				
				animator.SetBool("specialAtk", false);
				combatScript.spAtkFlag = false;
				combatScript.spAtkDelay = 0;
			}
			
			autoWalk = !autoWalk;
		}
	}
}
