/*
 * Runs a melee enemy each frame. It refreshes its 3D HP and stamina bars and regenerates or drains
 * stamina. It watches for the player inside a 40-unit square and a front half-circle, then chases
 * at a walk or a sprint. Once within 5 units it plays either the aggressive action1 or the
 * defensive action2 for a random spell, timed by changeActTime counting up to zero. Stamina,
 * blockDelay, staminaFlag and activeAtk are also read and changed by the block and damage scripts
 * on its child colliders, and reaching zero HP plays the death animation and disables this
 * component.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public class NPC : MonoBehaviour
{
    public NavMeshAgent agent;
    public Animator animator;
    public Rigidbody rb;

    //UI
    public float HP;
    public float maxHP;
    public Scrollbar HPbar;
    public Scrollbar HPbarRecovery;
    /// <summary>
    /// Set once HP drops below 20, so the low-HP switch to defensive play happens only one time.
    /// </summary>
    public bool HPdownFlag;
    public float Stamina;
    public float maxStamina;
    public float staminaDelay;
    /// <summary>
    /// staminaFlag holds off regeneration until 1.5 seconds pass outside the sprint state;
    /// sprintFlag, raised when stamina empties, bans sprinting for 3 seconds.
    /// </summary>
    public bool staminaFlag;
    public float sprintDelay;
    public bool sprintFlag;
    public Scrollbar StaminaBar;
    public Scrollbar StaminaBarRecovery;
    //Combat System
    public GameObject blade;
    public Collider hitbox;
    /// <summary>
    /// Goes below zero after a guard break (blockNPC sets -1); action2 only raises the block again
    /// once Update has counted it back to zero or above.
    /// </summary>
    public float blockDelay;
    public Collider blockHitbox;
    /// <summary>
    /// Name of the attack this NPC last triggered, so the damage script can reset that pending
    /// trigger when the NPC is hit.
    /// </summary>
    public string activeAtk;
    //Movement
    public float moveSpeed;
    public GameObject playerGO;
    public Vector3 playerDist;
    public Quaternion lookPoint;
    public float angleDist;
    /// <summary>
    /// Becomes true when the player is in range and in the front arc, and stays true until the
    /// player leaves the 40-unit square, even if the player moves behind.
    /// </summary>
    public bool seeEnemy;
    public Quaternion slerpRot;
    public float runningDelay;
    public float runningTime;
    //AI Behaviour
    public bool chooseActFlag;
    /// <summary>
    /// At or below 1 selects action1, above 1 selects action2.
    /// </summary>
    public float chooseAct;
    public float randomAct;
    public float delayAct;
    /// <summary>
    /// Set to a negative whole number of seconds and counted up each frame; reaching zero lets a
    /// new mode be rolled.
    /// </summary>
    public float changeActTime;
    //Action 1
    public bool enableAtk;
    //Action 2
    public bool selectStudy;
    public float randomStudyTime;
    //React Attempt
    public bool selectReactFlag;
    public float selectReact;
    public float delayReact;
    public float atkReactTime;
    public bool atkReactTimeFlag;
    //Special Moves
    public bool spAtkFlag;
    /// <summary>
    /// Counts up from -5 during a backstab; reaching 0 ends the special state.
    /// </summary>
    public float spAtkDelay;

    public void Start()
    {
        animator = GetComponent<Animator>();
        rb = GetComponent<Rigidbody>();
        agent = GetComponent<NavMeshAgent>();
        // The agent only moves the body; Update turns it toward the player by hand.
        agent.updateRotation = false;
        HP = 230;
        maxHP = 230;

        // These exact child paths and an inspector-assigned blade must exist; if transform.Find
        // returns null the GetComponent call throws here.
        HPbar = transform.Find("Canvas 3D/HP bar").GetComponent<Scrollbar>();
        HPbarRecovery = transform.Find("Canvas 3D/HP bar/HP bar_recovery").GetComponent<Scrollbar>();
        Stamina = 120;
        maxStamina = 120;
        StaminaBar = transform.Find("Canvas 3D/Stamina bar").GetComponent<Scrollbar>();
        StaminaBarRecovery = transform.Find("Canvas 3D/Stamina bar/Stamina bar_recovery").GetComponent<Scrollbar>();

        // The int Random.Range excludes the top, so the NPC chases 5 to 9 seconds before it is
        // forced to sprint.
        runningDelay = Random.Range(5,10);

        hitbox = blade.GetComponent<Collider>();
        // Takes the first descendant named exactly (Block collider); if none exists, blockHitbox
        // stays unset.
        var children = GetComponentsInChildren<Transform>();
        foreach (var child in children)
        {
            if (child.name == "(Block collider)")
            {
                blockHitbox = child.gameObject.GetComponent<Collider>();
                break;
            }
        }
    }

    public void Update()
    {
        // The main bar jumps to the new fraction while the recovery bar closes part of the gap
        // each frame, leaving a trailing band after damage or spending.
        HPbar.size = HP / maxHP;
        HPbarRecovery.size = Mathf.Lerp(HPbarRecovery.size, HP / maxHP, Time.deltaTime);

        StaminaBar.size = Stamina / maxStamina;
        StaminaBarRecovery.size = Mathf.Lerp(StaminaBarRecovery.size, Stamina / maxStamina, Time.deltaTime);

        // Regenerates 10 stamina per second whenever no recent spending has raised staminaFlag.
        if (staminaFlag == false)
        {
            Stamina += 10 * Time.deltaTime;
        }

        // Regeneration waits for 1.5 seconds spent outside the sprint animation; while sprinting,
        // that wait restarts from zero.
        if (staminaFlag == true && animator.GetCurrentAnimatorStateInfo(0).IsName("Skeleton|sprint") == false)
        {
            staminaDelay += Time.deltaTime;

            if (staminaDelay > 1.5)
            {
                staminaDelay = 0;
                staminaFlag = false;
            }
        }
        else if (staminaFlag == true)
        {
            staminaDelay = 0;
        }

        // Exhaustion lockout: sprintFlag stays true for 3 seconds after stamina hit zero, and
        // every sprint branch checks it.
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
        {
            Stamina = maxStamina;
        }
        // The clamp keeps stamina in 0..maxStamina, because attacks and blocks subtract fixed
        // amounts that can overshoot; emptying it also starts the sprint lockout.
        if (Stamina < 0)
        {
            Stamina = 0;
            sprintFlag = true;
        }
        //Combat System
        if (animator.GetCurrentAnimatorStateInfo(1).IsName("Skeleton|stun damage") || animator.GetCurrentAnimatorStateInfo(1).IsName("Skeleton|stun atk")|| animator.GetCurrentAnimatorStateInfo(0).IsName("Skeleton|stun damage down"))
        {
            // While either stun state or the knockdown plays, the blade hitbox and the block are
            // forced off, so a stunned NPC neither deals damage nor blocks.
            if (hitbox.enabled == true)
            {
                damageOff();
            }
            animator.SetBool("block", false);
            blockHitbox.enabled = false;
        }
        else if ( blockDelay < 0)
        {
            // blockDelay only counts back toward zero while no stun plays, so the no-block second
            // after a guard break starts when the stun ends.
            blockDelay += Time.deltaTime;
        }
        //Special Attacks
        if (spAtkFlag == true)
        {
            // During a special move the upper layer fades out so the full-body animation shows;
            // with spAtkDelay starting at -5, the state lasts 5 seconds.
            animator.SetLayerWeight(1, Mathf.Lerp(animator.GetLayerWeight(1), 0, 5 * Time.deltaTime));
            spAtkDelay += Time.deltaTime;
            if (spAtkDelay >= 0)
            {
                animator.SetBool("specialAtk", false);
                spAtkFlag = false;
                spAtkDelay = 0;
            }
        }

        ////////Movement Loop//////
        playerDist = playerGO.transform.position - transform.position;

        // The range test is a square of 40 units on x and z, not a circle, and ignores height; a
        // dead player counts as out of range.
        if (playerDist.x < 40 && playerDist.x > -40 && playerDist.z < 40 && playerDist.z > -40 && playerGO.GetComponent<Player>().HP > 0)
        {
            lookPoint = Quaternion.LookRotation(playerDist);
            // The yaw difference is moved into 0..360, and 0 to 90 or 270 to 360 means the player
            // is within 90 degrees of facing. Example: facing 10 with the player bearing 350 gives
            // -340, then 20, so the player is seen; facing 180 with bearing 0 gives 180, so the
            // player is unseen.
            angleDist = transform.eulerAngles.y - lookPoint.eulerAngles.y;
            if (angleDist > 360)
            {
                angleDist -= 360;
            }
            if (angleDist < 0)
            {
                angleDist += 360;
            }
            if ((angleDist >= 0 && angleDist <= 90)
                || (angleDist >= 270 && angleDist <= 360))
            {
                seeEnemy = true;
            }
        }
        else
        {
            seeEnemy = false;
            // Out of range, the agent is sent to its own position, which stops it, and the move
            // blend values ease back to idle.
            agent.SetDestination(transform.position);
            agent.speed = 2;

            animator.SetBool("block",false);
            animator.SetFloat("Forward", Mathf.Lerp(animator.GetFloat("Forward"), 0, Time.deltaTime));
            animator.SetFloat("Strafe", Mathf.Lerp(animator.GetFloat("Strafe"), 0, Time.deltaTime));
        }

        if (seeEnemy == true && spAtkFlag == false)
        {
            animator.SetBool("Melee", true);
            animator.SetLayerWeight(1,Mathf.Lerp(animator.GetLayerWeight(1),1,5*Time.deltaTime));

            // Low-HP switch: it sets defensive mode with a 4 to 10 second timer, and only once
            // because of HPdownFlag.
            if (HP < 20 && HPdownFlag == false)
            {
                changeActTime = Random.Range(-10,-3);
                chooseAct = 2;
                HPdownFlag = true;
            }

            // Turns toward the player at 3 times deltaTime, keeping only yaw so the body never
            // tilts.
            slerpRot = Quaternion.Slerp(transform.rotation, lookPoint, 3 * Time.deltaTime);
            slerpRot = Quaternion.Euler(0, slerpRot.eulerAngles.y, 0);
            transform.rotation = slerpRot;
            changeActTime += Time.deltaTime;

            // More than 5 units away on x or z means chase, with the agent re-pathed to the player
            // each frame.
            if (playerDist.x > 5 || playerDist.x < -5 || playerDist.z > 5 || playerDist.z < -5)
            {
                agent.SetDestination(playerGO.transform.position);
                runningTime += Time.deltaTime;
                if (animator.GetFloat("Strafe") != 0)
                {
                    animator.SetFloat("Strafe", Mathf.Lerp(animator.GetFloat("Strafe"), 0, 5 * Time.deltaTime));
                }

                // The NPC sprints when more than 8 units away or after chasing longer than
                // runningDelay, unless exhausted. A chase that runs past runningDelay also locks
                // in action1 with chooseActFlag true, so on arrival it goes straight to attacking.
                if ((playerDist.x > 8 || playerDist.x < -8 || playerDist.z > 8 || playerDist.z < -8 || runningTime > runningDelay) && sprintFlag == false)
                {
                    if (runningTime > runningDelay)
                    {
                        changeActTime = Random.Range(-10, -3);
                        chooseAct = 1;
                        chooseActFlag = true;

                    }
                    agent.speed = 5;
                    staminaFlag = true;
                    // Sprinting costs 20 stamina per second, so a full 120 bar lasts 6 seconds
                    // before the 3-second lockout.
                    Stamina -= 20 * Time.deltaTime;
                    if (animator.GetFloat("Forward") < 1)
                    {
                        animator.SetFloat("Forward", Mathf.Lerp(animator.GetFloat("Forward"), 2, 5 * Time.deltaTime));
                    }
                    animator.SetLayerWeight(1, Mathf.Lerp(animator.GetLayerWeight(1), 0.9f, 5 * Time.deltaTime));
                    animator.SetFloat("multiplier", 2);
                }
                else
                {
                    agent.speed = 2;
                    if (animator.GetFloat("Forward") < 1)
                    {
                        animator.SetFloat("Forward", Mathf.Lerp(animator.GetFloat("Forward"), 1, 5 * Time.deltaTime));
                    }
                    animator.SetLayerWeight(1, Mathf.Lerp(animator.GetLayerWeight(1), 1, 5 * Time.deltaTime));
                    animator.SetFloat("multiplier", Mathf.Lerp(animator.GetFloat("multiplier"), 1, 5 * Time.deltaTime));
                }
            }
            else
            {
                // Within 5 units, a mode is rolled when none is active. Random.value*2 gives
                // action1 at or below 1 and action2 above, about even odds. The mode is held while
                // changeActTime climbs from -10..-4 to zero, and the chase timers are reset here
                // too.
                if (chooseActFlag == false)
                {
                    runningDelay = Random.Range(5,10);
                    runningTime = 0;
                    changeActTime = Random.Range(-10, -3);
                    chooseAct = Random.value * 2;
                    chooseActFlag = true;
                }
                else
                {
                    if (chooseAct <= 1)
                    {
                        action1();
                    }
                    else
                    {
                        action2();
                    }
                    // Ending the spell also clears selectStudy, so a later action2 starts with a
                    // new movement roll.
                    if (changeActTime >= 0)
                    {
                        chooseActFlag = false;
                        selectStudy = false;
                    }
                }
            }
        }

        //Combat System Loop

        if (animator.GetCurrentAnimatorStateInfo(1).IsName("Skeleton|sword block"))
        {
            // The block collider follows the layer-1 block animation state, not the block bool, so
            // protection begins only once the animation has entered that state.
            blockHitbox.enabled = true;
        }
        else
        {
            blockHitbox.enabled = false;
        }

        // Disabling this component stops Update, so the death trigger and shutdown run once.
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
    /// Subtracts the cost of the named move and pauses regeneration; an unknown name only pauses
    /// it. Stamina may go below zero here until Update clamps it and starts the sprint lockout.
    /// </summary>
    public virtual void lessStamina(string Value)
    {
        staminaFlag = true;
        switch (Value)
        {
            case "atk1":
                Stamina -= 20;
                break;
            case "atk1b":
                Stamina -= 20;
                break;
            case "atk2":
                Stamina -= 40;
                break;
            case "atk2b":
                Stamina -= 40;
                break;
            case "atk3":
                Stamina -= 30;
                break;
            case "jump":
                Stamina -= 15;
                break;
        }
    }

    /// <summary>
    /// Turns on the blade's damage collider; damageOff turns it off and is also called by the
    /// damage script and by the stun check in Update.
    /// </summary>
    public virtual void damageOn()
    {
        hitbox.enabled = true;
    }

    public virtual void damageOff()
    {
        hitbox.enabled = false;
    }

    /// <summary>
    /// Zeroes the timers that gate a new attack choice in action1 and a new counterattack in
    /// action2.
    /// </summary>
    public virtual void comboReset()
    {
        delayAct = 0;
        atkReactTime = 0;
    }

    /// <summary>
    /// Only an NPC that hasn't seen the player can be backstabbed. It hands its transform and the
    /// backstab anchor's position to the player's combatSystem, plays the victim animation and
    /// enters the special state, which Update ends after 5 seconds.
    /// </summary>
    public virtual void BackstabTry()
    {
        if(seeEnemy == false)
        {
            GameObject.FindGameObjectWithTag("Player/PlayerRoot").GetComponent<combatSystem>().targetReceived = transform;
            GameObject.FindGameObjectWithTag("Player/PlayerRoot").GetComponent<combatSystem>().targetPosition = transform.Find("Skeleton/(SP-moves position)/[backstab posi]").position;
            animator.SetTrigger("SP-backstab_victim");
            animator.SetBool("specialAtk", true);
            spAtkDelay = -5;
            spAtkFlag = true;
        }
    }
    /// <summary>
    /// Marks the player as seen and commits to defensive mode for 4 to 10 seconds; it is used when
    /// the NPC is hit unseen or action1 runs short of stamina.
    /// </summary>
    public virtual void surpriseHit()
    {
        seeEnemy = true;
        changeActTime = Random.Range(-10, -3);
        chooseAct = 2;
        chooseActFlag = true;
    }

    /// <summary>
    /// Aggressive mode: with under 20 stamina it switches to defensive through surpriseHit.
    /// Otherwise it closes to within 1 unit, then stops and attacks.
    /// </summary>
    public virtual void action1()//Aggressive Action
    {
        if (animator.GetBool("block"))
        {
            animator.SetBool("block", false);
        }
        if (Stamina < 20)
        {
            surpriseHit();
        }
        else
        {
            if (animator.GetFloat("Strafe") != 0)
            {
                animator.SetFloat("Strafe", Mathf.Lerp(animator.GetFloat("Strafe"), 0, 5 * Time.deltaTime));
            }
            if (playerDist.x > 1 || playerDist.x < -1 || playerDist.z > 1 || playerDist.z < -1)
            {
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
                // While closing in, delayAct grows by a fixed 0.025 per frame rather than by time,
                // so the attack lockout also runs down during the approach.
                delayAct += 0.025f;
            }
            else
            {
                animator.SetFloat("Forward", Mathf.Lerp(animator.GetFloat("Forward"), 0, 5 * Time.deltaTime));
                animator.SetFloat("multiplier", Mathf.Lerp(animator.GetFloat("multiplier"), 1, 5 * Time.deltaTime));
                animator.SetLayerWeight(1, Mathf.Lerp(animator.GetLayerWeight(1), 1, 5 * Time.deltaTime));
                agent.SetDestination(transform.position);
                delayAct += Time.deltaTime;
                if (enableAtk == false && Stamina > 20)
                {
                    if (animator.GetCurrentAnimatorStateInfo(1).IsName("Skeleton|stun atk") == false)
                    {
                        if (animator.GetCurrentAnimatorStateInfo(1).IsName("Skeleton|stun damage") == false)
                        {
                            // Random.value*3 splits into three equal bands for atk1, atk2 and
                            // atk3; for example, 1.4 selects atk2. The first two each have a 50%
                            // chance to also queue their b follow-up, which then becomes
                            // activeAtk.
                            randomAct = Random.value * 3;
                            enableAtk = true;
                            if (randomAct <= 1)
                            {
                                animator.SetTrigger("atk1");
                                activeAtk = "atk1";
                                if (Random.value > 0.5f)
                                {
                                    animator.SetTrigger("atk1b");
                                    activeAtk = "atk1b";
                                }
                            }
                            if (randomAct > 1 && randomAct <= 2)
                            {
                                animator.SetTrigger("atk2");
                                activeAtk = "atk2";
                                if (Random.value > 0.5f)
                                {
                                    animator.SetTrigger("atk2b");
                                    activeAtk = "atk2b";
                                }
                            }
                            if (randomAct > 2)
                            {
                                animator.SetTrigger("atk3");
                                activeAtk = "atk3";
                            }
                        }
                    }
                }
                // enableAtk stays true until delayAct reaches 2, so a new attack is picked at most
                // about every 2 seconds.
                if(delayAct >= 2)
                {
                    delayAct = 0;
                    enableAtk = false;
                }
            }
        }
    }

    /// <summary>
    /// Defensive mode: the NPC walks slowly, strafes or holds for a short study time, and near the
    /// player either blocks or counterattacks.
    /// </summary>
    public virtual void action2()//Defensive Action
    {
        agent.speed = 2;
        if(animator.GetFloat("Forward") != 0)
        {
            animator.SetFloat("Forward", Mathf.Lerp(animator.GetFloat("Forward"), 0, 2 * Time.deltaTime));
        }
        if (selectStudy == false)
        {
            // After a hold (above 40), the next roll is limited to 0..40, so the NPC strafes next.
            // Otherwise 0..100 gives a right strafe at or below 20, a left strafe from above 20 to
            // 40, and a hold above 40. action1 also writes randomAct, keeping it at or below 3.
            if(randomAct > 40)
            {
                randomAct = Random.value * 40;
            }
            else
            {
                randomAct = Random.value * 100;
            }

            // The int range gives a study time of 2 or 3 seconds.
            randomStudyTime = Random.Range(2,4);
            selectStudy = true;
        }
        else
        {
            if (randomAct <= 20)
            {
                if (animator.GetFloat("Strafe") < 1)
                {
                    animator.SetFloat("Strafe", animator.GetFloat("Strafe") + 0.1f);
                }
                // The destination is a small step sideways each frame, so the agent keeps sliding
                // while the Strafe blend grows by 0.1 per frame.
                agent.SetDestination(transform.position + transform.right * 10 * Time.deltaTime);
            }
            if (randomAct > 20 && randomAct <= 40)
            {
                if (animator.GetFloat("Strafe") > -1)
                {
                    animator.SetFloat("Strafe", animator.GetFloat("Strafe") - 0.1f);
                }
                agent.SetDestination(transform.position + -transform.right * 10 * Time.deltaTime);
            }
            if (randomAct > 40)
            {
                if (animator.GetFloat("Strafe") != 0)
                {
                    animator.SetFloat("Strafe", Mathf.Lerp(animator.GetFloat("Strafe"), 0, 5 * Time.deltaTime));
                }
                agent.SetDestination(transform.position);
            }
            if (delayAct < randomStudyTime)
            {
                delayAct += Time.deltaTime;
            }
            else
            {
                delayAct = 0;
                selectStudy = false;
            }
        }
        // Within 3 units the reaction timers run, and a reaction choice expires after 3 seconds so
        // a new one can be rolled.
        if(playerDist.x < 3 && playerDist.x > -3 && playerDist.z < 3 && playerDist.z > -3)
        {
            delayReact += Time.deltaTime;
            atkReactTime += Time.deltaTime;

            if (delayReact > 3)
            {
                selectReactFlag = false;
            }
            // Within 2 units the NPC rolls block or counterattack, and under 20 stamina it always
            // blocks; between 2 and 3 units it lowers the block.
            if (playerDist.x <= 2 && playerDist.x >= -2 && playerDist.z <= 2 && playerDist.z >= -2)
            {
                if (selectReactFlag == false)
                {
                    delayReact = 0;
                    selectReact = Random.value * 2;
                    selectReactFlag = true;
                }
                if(Stamina < 20)
                {
                    delayReact = 0;
                    selectReact = 1;
                    selectReactFlag = true;
                }
                if(selectReact <= 1)
                {
                    // Blocks only when blockDelay is back at zero or above, so not in the second
                    // after a guard break.
                    if(blockDelay >= 0)
                        animator.SetBool("block", true);
                }
                else
                {
                    // One counterattack per window: atkReactTimeFlag stays set until atkReactTime
                    // reaches 2 seconds. It uses atk1, with a 25% chance of the atk1b follow-up.
                    if(atkReactTimeFlag == false && Stamina > 20)
                    {
                        atkReactTimeFlag = true;
                        atkReactTime = 0;
                        animator.SetBool("block", false);
                        animator.SetTrigger("atk1");
                        activeAtk = "atk1";
                        if (Random.value < 0.25f)
                        {
                            animator.SetTrigger("atk1b");
                            activeAtk = "atk1b";
                        }
                    }
                    else
                    {
                        if (atkReactTime >= 2)
                            atkReactTimeFlag = false;
                    }
                }
            }
            else
            {
                animator.SetBool("block", false);
            }
        }
    }

    /// <summary>
    /// Sets HP to zero, so Update's death check handles the NPC on its next run.
    /// </summary>
    public virtual void specialAtkDamage()
    {
        HP -= HP;
    }
}
