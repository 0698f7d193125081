/*
 * Enemy AI that uses a NavMeshAgent and an Animator to hunt a player object, and keeps its own HP
 * and stamina bars. Each Update refreshes the bars and regenerates stamina. It then decides
 * whether the player is seen: within 40 units on both the x and z axes, alive, and inside a 180°
 * cone in front. While the player is seen it turns toward them and chases when farther than 5
 * units on either axis. Closer in, it draws chooseAct to run action1 (close in and attack),
 * action2 (circle, block, counter) or action3 (smash). changeActTime counts up from a random
 * negative value, and reaching zero triggers a fresh pick.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public class Punisher : MonoBehaviour
{
	public NavMeshAgent agent;
	public Animator animator;
	public Rigidbody rb;


	//----------Status-----------
	//HP
	public float HP;
	public float maxHP;
	public Scrollbar HPbar;
	/// <summary>
	/// Trails HPbar: Update lerps it toward the real ratio, so recent damage shows as a shrinking
	/// gap.
	/// </summary>
	public Scrollbar HPbarRecovery;
	//Stamina
	public float Stamina;
	public float maxStamina;
	/// <summary>
	/// Seconds spent off the sprint animation since stamina was last spent; regeneration resumes
	/// after 1.5.
	/// </summary>
	public float staminaDelay;
	/// <summary>
	/// True pauses stamina regeneration; set whenever stamina is spent.
	/// </summary>
	public bool staminaFlag;
	public float sprintDelay;
	/// <summary>
	/// Lockout set when stamina drops below zero: running is refused until sprintDelay passes 3
	/// seconds.
	/// </summary>
	public bool sprintFlag;
	public Scrollbar StaminaBar;
	public Scrollbar StaminaBarRecovery;

	//--------Battle Script--------
	public GameObject weapon;
	public Collider hitbox;

	/// <summary>
	/// Negative values hold off blocking in action2; Update counts it back up except during stun
	/// states.
	/// </summary>
	public float blockDelay;
	public Collider blockHitbox;
	public GameObject handHitbox;

	/// <summary>
	/// Name of the last attack trigger fired, so it can be reset when the attack is interrupted.
	/// </summary>
	public string activeAtk;

	//--------------------[AI action basic]---------------------
	public float moveSpeed;

	public GameObject playerGO;
	/// <summary>
	/// Vector from this enemy to the player, recomputed each frame; range checks test x and z
	/// separately rather than the length.
	/// </summary>
	public Vector3 playerDist;

	public Quaternion lookPoint;

	/// <summary>
	/// Yaw difference to the player in degrees, folded into 0–360.
	/// </summary>
	public float angleDist;
	//watch angle 180
	public bool seeEnemy;

	public Quaternion slerpRot;


	/// <summary>
	/// Seconds of chasing allowed before the enemy is forced into action1.
	/// </summary>
	public float runningDelay;
	public float runningTime;

	public bool chooseActFlag;
	/// <summary>
	/// Value in 0–3 that selects the behaviour: ≤1 action1, (1,2] action2, &gt;2 action3.
	/// </summary>
	public float chooseAct;
	public float randomAct;
	/// <summary>
	/// Shared timer reused by several behaviours: attack cooldown in action1, study length in
	/// action2, post-smash wait in action3.
	/// </summary>
	public float delayAct;

	//change action
	public float changeActTime;

	/// <summary>
	/// True while an action1 attack is cooling down.
	/// </summary>
	public bool enableAtk;

	//Reaction flow
	public bool selectStudy;
	public float randomStudyTime;
	public float delayReact;
	public bool selectReactFlag;
	public float selectReact;
	public float atkReactTime;
	public bool atkReactTimeFlag;

	/// <summary>
	/// Set for the duration of action3 and cleared when it ends or is interrupted.
	/// </summary>
	public bool unstunable;

	//Act3
	public bool punch;
	public bool act3Flag;
	/// <summary>
	/// Time accumulated toward the next roll for action3; act3DelayR is the random threshold.
	/// </summary>
	public float act3Delay;
	public float act3DelayR;

	//HP down
	public bool HPdownFlag;

	public bool spAtkFlag;
	/// <summary>
	/// Starts negative and counts up; the special-move hold ends when it reaches 0.
	/// </summary>
	public float spAtkDelay;

	public virtual void Start () 
	{
		animator = GetComponent<Animator>();
		rb = GetComponent<Rigidbody>();
		
		agent = GetComponent<NavMeshAgent>();
		// Rotation is driven manually by the slerp in Update, so the agent only moves the
		// position.
		agent.updateRotation = false;
		
		animator.SetBool("Heavy", true);
		animator.SetBool("Melee", true);
		
		animator.SetFloat("stunMulti",2);
		
		
		
		//----------Status-----------
		//HP
		HP = 690; maxHP = 690;
		HPbar = transform.Find("Canvas 3D/HP bar").GetComponent<Scrollbar>();
		HPbarRecovery = transform.Find("Canvas 3D/HP bar/HP bar_recovery").GetComponent<Scrollbar>();
		//Stamina
		Stamina = 360; maxStamina = 360;
		StaminaBar = transform.Find("Canvas 3D/Stamina bar").GetComponent<Scrollbar>();
		StaminaBarRecovery = transform.Find("Canvas 3D/Stamina bar/Stamina bar_recovery").GetComponent<Scrollbar>();
		
		// The int overload of Random.Range excludes the maximum, so this gives 5–9 seconds;
		// act3DelayR gives 3–5.
		runningDelay = Random.Range(5, 10);
		act3DelayR = Random.Range(3, 6);
		
		// weapon must already be assigned in the Inspector, or this throws.
		hitbox = weapon.GetComponent<Collider>();
		
		// GetComponentsInChildren includes this object itself. The first child with a matching
		// name wins, and both fields stay null if no child matches.
		Transform[] children = GetComponentsInChildren<Transform>();
		int i;
		for(i=0; i<children.Length; i++)
		{
			if(children[i].name == "(hand hitbox)")
			{
				handHitbox = children[i].gameObject;
				break;
			}
		}
		
		for(i=0; i<children.Length; i++)
		{
			if(children[i].name == "(Block collider)")
			{
				blockHitbox = children[i].gameObject.GetComponent<Collider>();
				break;
			}
		}
		
	}

	public virtual void Update () 
	{
		
		//----------[Status update]--------------
		
		//HP
		HPbar.size = HP/maxHP;
		// Lerp by deltaTime closes about that fraction of the gap per frame; at 60 fps roughly
		// 1.7% per frame, giving the slow trailing bar.
		HPbarRecovery.size = Mathf.Lerp(HPbarRecovery.size, HP/maxHP, Time.deltaTime);
		//Stamina
		StaminaBar.size = Stamina/maxStamina;
		StaminaBarRecovery.size = Mathf.Lerp(StaminaBarRecovery.size, Stamina/maxStamina, Time.deltaTime);
		//recover stamina over time
		if (staminaFlag == false)
			Stamina += 30 * Time.deltaTime;
			
		// The pause timer only advances when the base layer is off the sprint state; while
		// sprinting it is held at zero.
		if (staminaFlag == true)
			if (animator.GetCurrentAnimatorStateInfo(0).IsName("Skeleton|sprint") == false)
			{
				staminaDelay += Time.deltaTime;
				if (staminaDelay > 1.5f)
				{
					staminaDelay = 0;
					staminaFlag = false;
				}
						
			}
			else
			{
				if (staminaFlag == true)
					staminaDelay = 0;
			}
			
		if (sprintFlag == true)
		{
			sprintDelay += Time.deltaTime;
			if (sprintDelay > 3)
			{
				sprintDelay = 0;
				sprintFlag = false;
			}
		}
			
		if (Stamina > maxStamina)
			Stamina = maxStamina;
			
		// Running the bar empty starts the 3 s sprint lockout, on top of clamping.
		if (Stamina < 0)
		{
			Stamina = 0;
			sprintFlag = true;
		}
		
		if (Stamina > maxStamina)
				Stamina = maxStamina;
		if (Stamina < 0)
				Stamina = 0;
		
		//acorda damage depois de levar e travar animacao
		if (animator.GetCurrentAnimatorStateInfo(1).IsName("Skeleton|stun damage") || animator.GetCurrentAnimatorStateInfo(1).IsName("Skeleton|stun atk") || animator.GetCurrentAnimatorStateInfo(0).IsName("Skeleton|stun damage down"))
		{
			//movimenos meus dano
			if (hitbox.enabled == true)
				damageOff();
				
				
				
			animator.SetBool("block", false);
			blockHitbox.enabled = false;
		}
		
					
		else if (blockDelay < 0)
			blockDelay += Time.deltaTime;
		
		
		
		
		//reset esp move
		if (spAtkFlag == true)
		{
			agent.SetDestination(transform.position);
			animator.SetLayerWeight(1, Mathf.Lerp(animator.GetLayerWeight(1), 0, 5 * Time.deltaTime));
			
			spAtkDelay += Time.deltaTime;
			if (spAtkDelay >= 0)
			{
				animator.SetBool("specialAtk", false);
				spAtkFlag = false;
				spAtkDelay = 0;
			}
		} 
		
		else
		{
			animator.SetLayerWeight(1, Mathf.Lerp(animator.GetLayerWeight(1), 1, 5 * Time.deltaTime));
		}
		
		
		playerDist = playerGO.transform.position - transform.position;
		
		// Per-axis box test, not a radius: a player at offset (30, 0, 30) is about 42 units away
		// yet still counts as in range. A dead player is also ignored.
		if (playerDist.x >= 40 || playerDist.x <= -40 || playerDist.z >= 40 || playerDist.z <= -40 || (playerGO.GetComponent<Player>().HP <= 0))
		{
			seeEnemy = false;
			
			agent.SetDestination(transform.position);
			agent.speed = 2;
			animator.SetBool("block", false);
			
			//trava andar e trocar animacao enquanto o player nao ta pertinho
			animator.SetFloat("Forward", Mathf.Lerp(animator.GetFloat("Forward"), 0, Time.deltaTime));
			animator.SetFloat("Strafe", Mathf.Lerp(animator.GetFloat("Strafe"), 0, Time.deltaTime));
		}
		else
		{
			lookPoint = Quaternion.LookRotation(playerDist);
			
			// Example: own yaw 10°, target yaw 350° gives -340, folded to 20, which is inside the
			// front cone. seeEnemy is only ever cleared by the range test above, so a player who
			// steps behind stays seen.
			angleDist = transform.eulerAngles.y - lookPoint.eulerAngles.y;
			
			if (angleDist > 360)
				angleDist -= 360;
			if (angleDist < 0)
				angleDist += 360;
			
			
			if ( (angleDist >= 0 && angleDist <= 90) || (angleDist <= 360 && angleDist >= 270) )
				seeEnemy = true;
		}
		
		
		
		//---------------------[BATTLE]------------------------
		
		if (seeEnemy == true && spAtkFlag == false)
		{
			//HP down change battle action
			if (HP < 30 && HPdownFlag == false)
			{
				changeActTime = Random.Range(-10, -3);
				chooseAct = 2;
				HPdownFlag = true;
			}
			
			//look at player
			slerpRot = Quaternion.Slerp(transform.rotation, lookPoint, 3 * Time.deltaTime);
			// Only yaw is kept, so the body never tilts toward a player on a slope.
			slerpRot = Quaternion.Euler(0, slerpRot.eulerAngles.y, 0);
			transform.rotation = slerpRot;
			
			
			
			
			
			//change action - [First change action is randomized]
			changeActTime += Time.deltaTime;
			
			//------------[go to player]-----------
			if (playerDist.x > 5 || playerDist.x < -5 || playerDist.z > 5 || playerDist.z < -5) // if for distant move to target
			{
				agent.SetDestination(playerGO.transform.position);
				
				runningTime += Time.deltaTime;
				if (animator.GetFloat("Strafe") != 0)
					animator.SetFloat("Strafe", Mathf.Lerp(animator.GetFloat("Strafe"), 0, 5 * Time.deltaTime));
				
				//running
				if ((playerDist.x > 8 || playerDist.x < -8 || playerDist.z > 8 || playerDist.z < -8 || runningTime > runningDelay) && sprintFlag == false)
				{
					// runningTime is only reset when an action is picked at close range. After the
					// timeout, each chasing frame re-commits to action1 and restarts the 4–10 s
					// window.
					if (runningTime > runningDelay)
					{
						changeActTime = Random.Range(-10, -3);
						chooseAct = 1;
						chooseActFlag = true;
					}
					
					agent.speed = 5;
					
					staminaFlag = true;
						
					Stamina -= 40 * Time.deltaTime;
					if (animator.GetFloat("Forward") < 1)
						animator.SetFloat("Forward", Mathf.Lerp(animator.GetFloat("Forward"), 2, 5 * Time.deltaTime));
						
					animator.SetLayerWeight(1, Mathf.Lerp(animator.GetLayerWeight(1), 0.9f, 5 * Time.deltaTime));
					//speed
					animator.SetFloat("multiplier", 2);
				}
				//walk
				else
				{
					agent.speed = 2;
					
					if (animator.GetFloat("Forward") < 1)
						animator.SetFloat("Forward", Mathf.Lerp(animator.GetFloat("Forward"), 1, 5 * Time.deltaTime));
					
					animator.SetLayerWeight(1, Mathf.Lerp(animator.GetLayerWeight(1), 1, 5 * Time.deltaTime));
					//speed
					animator.SetFloat("multiplier", Mathf.Lerp(animator.GetFloat("multiplier"), 1, 5 * Time.deltaTime));
				}
			}
			
			//------------[battle move]---------------
			
			//choose battle action
			else if (chooseActFlag == false)
			{
				runningDelay = Random.Range(5, 10);
				runningTime = 0; 
				
				changeActTime = Random.Range(-10, -3);
				chooseAct = Random.value * 3;
				chooseActFlag = true;
			}
			else
			{
				//action 1
				if (chooseAct <= 1)
					action1();
		
				//action 2
				if (chooseAct > 1 && chooseAct <= 2)
					action2();
		
				//action 3
				if (chooseAct > 2)
					action3();
				
				//choose battle action
				if (changeActTime >= 0)
				{
					chooseActFlag = false;
					selectStudy = false;
					delayAct = 0;
				}
			}
			
		}
		
		
		//if is blocking, battle block
		if (animator.GetCurrentAnimatorStateInfo(1).IsName("Skeleton|greatsword block"))
			blockHitbox.enabled = true;
		else
			blockHitbox.enabled = false;
		
		
		
		
		//if die
		if (HP <= 0)
		{
			transform.Find("Canvas 3D").gameObject.SetActive(false);
			
			animator.SetLayerWeight(1, 0);
			animator.SetTrigger("death");
			damageOff();
			blockHitbox.enabled = false;
			agent.enabled = false;
			this.enabled = false;
		}
	}

	/// <summary>
	/// Applies the fixed stamina cost of the named attack. Unknown names cost nothing but still
	/// pause regeneration.
	/// </summary>
	public virtual void lessStamina(string Value)
	{
		staminaFlag = true;
		
		switch(Value)
		{
			//General moves
			case "G-atk1":
			Stamina -= 30;
			break;
			
			case "G-atk1b":
			Stamina -= 30;
			break;
			
			case "G-atk2":
			Stamina -= 50;
			break;
			
			case "H-atk3":
			Stamina -= 40;
			break;
			
			case "SP-smash down":
			Stamina -= 50;
			break;
			
		}
		
	}

	/// <summary>
	/// Enables both the weapon collider and its parent's collider, so the weapon must have a parent
	/// with a Collider.
	/// </summary>
	public virtual void damageOn()
	{
		hitbox.enabled = true;
		weapon.transform.parent.GetComponent<Collider>().enabled = true;
	}

	public virtual void damageOff()
	{
		hitbox.enabled = false;
		weapon.transform.parent.GetComponent<Collider>().enabled = false;
	}

	/// <summary>
	/// Zeroing delayAct restarts action1's 2 s attack cooldown; zeroing atkReactTime restarts
	/// action2's counter-attack wait.
	/// </summary>
	public virtual void comboReset()
	{
		delayAct = 0;
		atkReactTime = 0;
	}


	public virtual void handOn() { handHitbox.GetComponent<Collider>().enabled = true;}
	public virtual void handOff() { handHitbox.GetComponent<Collider>().enabled = false;}



	/// <summary>
	/// Snaps yaw instantly to the last computed lookPoint, keeping pitch and roll, instead of the
	/// gradual slerp in Update.
	/// </summary>
	public virtual void lookTarget()
	{
		Vector3 euler = transform.eulerAngles;
		euler.y = lookPoint.eulerAngles.y;
		transform.eulerAngles = euler;
	}

	/// <summary>
	/// Interrupts the current attack, plays the stun, clears all action3 state and forces action2
	/// for 4–10 s. chooseActFlag is left unchanged.
	/// </summary>
	public virtual void stopSpecialAtk()
	{
		animator.SetTrigger("interruptAtk");
		animator.SetTrigger("stun atk");
		animator.ResetTrigger(activeAtk);
		
		spAtkDelay = 0;
		
		act3Delay = 0;
		act3DelayR = Random.Range(3, 6);
		act3Flag = false;
		
		delayAct = 0;
		punch = false;
		unstunable = false;
		
		changeActTime = Random.Range(-10, -3);
		chooseAct = 2;
	}

	/// <summary>
	/// Only works while the player is unseen. It hands this transform and the backstab anchor to
	/// the player's combatSystem, found by tag, then holds this enemy in its special-move state for
	/// 5 s.
	/// </summary>
	public virtual void BackstabTry()
	{
		if (seeEnemy == false)
		{
			GameObject.FindGameObjectWithTag("Player/PlayerRoot").GetComponent<combatSystem>().targetReceived = transform;
			GameObject.FindGameObjectWithTag("Player/PlayerRoot").GetComponent<combatSystem>().targetPosition = transform.Find("Skeleton/(SP-moves position)/[backstab posi]").position;
			
			//animacao jogador, posicao, animacao vitima
			animator.SetTrigger("SP-backstab_victim");
			
			animator.SetBool("specialAtk", true);
			spAtkDelay = -5;
			spAtkFlag = true;
		}
	}

	/// <summary>
	/// Forces the player to be seen and commits to action2 for 4–10 s, skipping the random pick.
	/// </summary>
	public virtual void surpriseHit()
	{
		//choose action2
		seeEnemy = true;
		changeActTime = Random.Range(-10, -3);
		chooseAct = 2;
		chooseActFlag = true;
	}

	//action 1
	public virtual void action1()
	{
		
		//unblock
		if (animator.GetBool("block") == true)
			animator.SetBool("block", false);
		
		//break STAMINA - NO ATK
		if (Stamina < 30) //no stamina
		{
			surpriseHit();
		}
		else
		{
			animator.SetFloat("Strafe", Mathf.Lerp(animator.GetFloat("Strafe"), 0, 5 * Time.deltaTime));
			
			//delay of act3 //act3 with stamina
			if (act3Flag == false)
				act3Delay += Time.deltaTime;
			
			// Each time act3DelayR elapses, there is a 25% chance of switching to action3, but
			// only if no attack animation is playing. Otherwise a new 3–5 s threshold is drawn.
			if (act3Delay > act3DelayR)
			{
				if (Random.value <= 0.25f && checkAnimation() == false)
				{
					delayAct = 0;
					//choose action3
					changeActTime = Random.Range(-10, -3);
					chooseAct = 3;
					act3Flag = true;
					act3Delay = 0;
				}
				else
				{
					act3Delay = 0;
					act3DelayR = Random.Range(3, 6);
				}
				
				
			}
			
			
			
			
			//go to player
			if (playerDist.x > 2.1f || playerDist.x < -2.1f || playerDist.z > 2.1f || playerDist.z < -2.1f)
			{
				animator.SetFloat("Forward", Mathf.Lerp(animator.GetFloat("Forward"), 2, 5 * Time.deltaTime));
				animator.SetFloat("multiplier", 2);
				animator.SetLayerWeight(1, Mathf.Lerp(animator.GetLayerWeight(1), 0.9f, 5 * Time.deltaTime));
				
				if (sprintFlag == false)
				{
					agent.speed = 5;
					
					staminaFlag = true;
						
					Stamina -= 20 * Time.deltaTime;
					animator.SetFloat("Forward", Mathf.Lerp(animator.GetFloat("Forward"), 2, 5 * Time.deltaTime));
					animator.SetFloat("multiplier", 2);
				}
				else
				{
					agent.speed = 2;
					animator.SetFloat("Forward", Mathf.Lerp(animator.GetFloat("Forward"), 1, 5 * Time.deltaTime));
					animator.SetFloat("multiplier", Mathf.Lerp(animator.GetFloat("multiplier"), 1, 5 * Time.deltaTime));
				}
				
				agent.SetDestination(playerGO.transform.position);
				
				//atk prepare time
				delayAct += 0.025f;
			}
			//circle player
			else
			{
				animator.SetFloat("multiplier", Mathf.Lerp(animator.GetFloat("multiplier"), 1, 2 * Time.deltaTime));
				animator.SetLayerWeight(1, Mathf.Lerp(animator.GetLayerWeight(1), 1, 5 * Time.deltaTime));
				
				// Within 1.8 on both axes it backs off; between 1.8 and 2.1 it stands still.
				if (playerDist.x <= 1.8f && playerDist.x >= -1.8f && playerDist.z <= 1.8f && playerDist.z >= -1.8f)
				{
					agent.speed = 2;
					animator.SetFloat("Forward", Mathf.Lerp(animator.GetFloat("Forward"), -1, 5 * Time.deltaTime));
					agent.SetDestination(transform.position + -transform.forward * 10 * Time.deltaTime);
				}
				else
				{
					animator.SetFloat("Forward", Mathf.Lerp(animator.GetFloat("Forward"), 0, 5 * Time.deltaTime));
					agent.SetDestination(transform.position);
				}
				
				
				//	[[ATK]]
				delayAct += Time.deltaTime;
				//randomize choose act1
				if (enableAtk == false)
				if (Stamina > 20)
				if (!animator.GetCurrentAnimatorStateInfo(1).IsName("Skeleton|stun atk"))
				if (!animator.GetCurrentAnimatorStateInfo(1).IsName("Skeleton|stun damage"))
				{
					randomAct = Random.value * 3;
					enableAtk = true;
					
					
				if (randomAct <= 1)
				{
					animator.SetTrigger("G-atk1");
					activeAtk = "G-atk1";
					
					// 50% chance to chain into G-atk1b, which replaces activeAtk.
					if (Random.value > 0.5f)
					{
						animator.SetTrigger("G-atk1b");
						activeAtk = "G-atk1b";
					}
				}
				//Atk 2
				if (randomAct > 1 && randomAct <= 2)
				{
					animator.SetTrigger("G-atk2");
					activeAtk = "G-atk2";
				}
				
				//Atk 3
				if (randomAct > 2)
				{
					animator.SetTrigger("H-atk3");
					activeAtk = "H-atk3";
				}
				
				// Returning here skips the cooldown check for the frame the attack starts.
				return;

				}
				
				// After 2 s the cooldown clears and another attack can be drawn.
				if (delayAct >= 2)
				{
					delayAct = 0;
					enableAtk = false;
				}
				
			}
		}
		
		
	}


	public virtual void action2()
	{
		agent.speed = 2;
		animator.SetFloat("Forward", Mathf.Lerp(animator.GetFloat("Forward"), 0, 2 * Time.deltaTime));
		
		//delay of act3
		if (act3Flag == false)
			act3Delay += Time.deltaTime;
		
		if (act3Delay > act3DelayR)
		{
			if (Random.value <= 0.25f && checkAnimation() == false)
			{
				delayAct = 0;
				//choose action3
				changeActTime = Random.Range(-10, -3);
				chooseAct = 3;
				act3Flag = true;
				act3Delay = 0;
			}
			else
			{
				act3Delay = 0;
				act3DelayR = Random.Range(3, 6);
			}
		}
		
		
		//select movecirlce
		//											[STUDY BEFORE MOVE]
		if (selectStudy == false)
		{
			// A previous stand roll (>40) forces a redraw within 0–40, so standing is never picked
			// twice in a row. Otherwise 0–20 is right, 20–40 left and above 40 stand, giving a 60%
			// chance to stand.
			if (randomAct > 40)
				randomAct = Random.value * 40;
			else
				randomAct = Random.value * 100;
			
			
			// Int range, so the study lasts 2 or 3 seconds.
			randomStudyTime = Random.Range(2, 4);
			selectStudy = true;
		}
		if (selectStudy == true)
		{
			//select backoff
			if (playerDist.x <= 1.8f && playerDist.x >= -1.8f && playerDist.z <= 1.8f && playerDist.z >= -1.8f)
			{
				animator.SetFloat("Forward", Mathf.Lerp(animator.GetFloat("Forward"), -1, 5 * Time.deltaTime));
				agent.SetDestination(transform.position + -transform.forward * 10 * Time.deltaTime);
			}
			else
			{
				//circle right
				if (randomAct <= 20)
				{
					// Strafe steps 0.1 per frame toward ±1 rather than lerping.
					if (animator.GetFloat("Strafe") < 1)
					animator.SetFloat("Strafe", animator.GetFloat("Strafe") + 0.1f);
				
					agent.SetDestination(transform.position + transform.right * 10 * Time.deltaTime);
				}
					
			
				//Circle left
				if (randomAct > 20 && randomAct <= 40)
				{
					if (animator.GetFloat("Strafe") > -1)
						animator.SetFloat("Strafe", animator.GetFloat("Strafe") - 0.1f);
					
					agent.SetDestination(transform.position + -transform.right * 10 * Time.deltaTime);
				}
				//stand
				if (randomAct > 40)
				{
					if (animator.GetFloat("Strafe") != 0)
						animator.SetFloat("Strafe", Mathf.Lerp(animator.GetFloat("Strafe"), 0, 5 * Time.deltaTime));
					
					agent.SetDestination(transform.position);
				}
			}
			
			if (delayAct >= randomStudyTime)
			{
				delayAct = 0;
				selectStudy = false;
				unstunable = false;
			}
			else
				delayAct += Time.deltaTime;
			
		}
		
		
		//reaction
		delayReact += Time.deltaTime;
		atkReactTime += Time.deltaTime;
		// The reaction choice can be redrawn every 3 seconds.
		if (delayReact > 3)
			selectReactFlag = false;
		
		//limited to 1x the atk
		if (playerDist.x <= 3.6f && playerDist.x >= -3.6f && playerDist.z <= 3.6f && playerDist.z >= -3.6f)
		{
			//randomize react
			if (!selectReactFlag)
			{
				delayReact = 0;
				selectReact = Random.value * 2;
				selectReactFlag = true;
			}
			//choose react limited for stamina
			if (Stamina < 30)
			{
				delayReact = 0;
				selectReact = 1;
				selectReactFlag = true;
			}
			
			//block
			if ((playerDist.x <= 2 && playerDist.x >= -2 && playerDist.z <= 2 && playerDist.z >= -2 && selectReact <= 1))
			{
				// Blocks only when within 2 units, the reaction is block, and blockDelay has
				// recovered.
				if (blockDelay >= 0)
					animator.SetBool("block", true);
			}
			else
				animator.SetBool("block", false);
			
				
			
			// This unbraced if governs the whole if/else below. Counters fire, and the 2 s counter
			// reset is checked, only while within 1.8 with selectReact above 1.
			if (playerDist.x <= 1.8f && playerDist.x >= -1.8f && playerDist.z <= 1.8f && playerDist.z >= -1.8f && selectReact > 1)
			//atk
			if (atkReactTimeFlag == false && Stamina > 20)
			{
				atkReactTimeFlag = true;
				atkReactTime = 0;
				
				animator.SetBool("block", false);
				
				animator.SetTrigger("G-atk1");
				activeAtk = "G-atk1";
				
				if (Random.value < 0.25f)
				{
					animator.SetTrigger("G-atk1b");
					activeAtk = "G-atk1b";
				}
			}
			else
			{
				if (atkReactTime >= 2)
					atkReactTimeFlag  = false;
			}
			
		}
		
	}


	public virtual void action3()
	{
		//unblock
		if (animator.GetBool("block") == true)
			animator.SetBool("block", false);
		
		damageOff();
		
		// Both branches walk toward the player; only the close branch fires the smash.
		unstunable = true;
		
		//punch far
		if (playerDist.x > 1 || playerDist.x < -1 || playerDist.z > 1 || playerDist.z < -1)
		{
			animator.SetLayerWeight(1, Mathf.Lerp(animator.GetLayerWeight(1), 0.9f, 5 * Time.deltaTime));
			
			agent.speed = 2;
			animator.SetFloat("Forward", Mathf.Lerp(animator.GetFloat("Forward"), 1, 5 * Time.deltaTime));
			animator.SetFloat("multiplier", Mathf.Lerp(animator.GetFloat("multiplier"), 1, 5 * Time.deltaTime));
			agent.SetDestination(playerGO.transform.position);
		}
		else
		{
			animator.SetLayerWeight(1, Mathf.Lerp(animator.GetLayerWeight(1), 0.9f, 5 * Time.deltaTime));
			
			agent.speed = 2;
			animator.SetFloat("Forward", Mathf.Lerp(animator.GetFloat("Forward"), 1, 5 * Time.deltaTime));
			animator.SetFloat("multiplier", Mathf.Lerp(animator.GetFloat("multiplier"), 1, 5 * Time.deltaTime));
			agent.SetDestination(playerGO.transform.position);
			
			// The smash triggers once; after 1.2 s all action3 state resets and the enemy switches
			// to action2 for 4–10 s.
			if (punch == false)
			{
				damageOff();
				animator.SetTrigger("instaMove");
				
				animator.SetTrigger("SP-smash down");
				punch = true;
			}
			else
			{
				delayAct += Time.deltaTime;
				if (delayAct > 1.2f)
				{
					act3Delay = 0;
					act3DelayR = Random.Range(3, 6);
					act3Flag = false;
					delayAct = 0;
					punch = false;
					unstunable = false;
					
					
					changeActTime = Random.Range(-10, -3); 
					chooseAct = 2;
				}
			}
		}
	}


	/// <summary>
	/// Checks only base-layer attack states; used so action3 never starts mid-swing.
	/// </summary>
	public virtual bool checkAnimation()
	{
		if (animator.GetCurrentAnimatorStateInfo(0).IsName("Skeleton|greatsword atk1") || animator.GetCurrentAnimatorStateInfo(0).IsName("Skeleton|greatsword atk1b") || animator.GetCurrentAnimatorStateInfo(0).IsName("Skeleton|greatsword atk2") || animator.GetCurrentAnimatorStateInfo(0).IsName("Skeleton|hammer atk3"))
			return true;
		return false;
	}


	//skill animation
	public virtual void specialAtkDamage()
	{
		// Sets HP to exactly zero, so the next Update runs the death branch.
		HP -= HP;
	}
}
