/*
 * Handles player melee hits on the NPC's block collider. Each hit charges the NPC stamina
 * according to the attack and pushes its body backward. The guard breaks when the stamina held
 * before the hit was no more than that cost. A break turns this collider off, lowers the block,
 * plays the stun-attack animation and sets blockDelay to -1, which NPC.Update counts back before
 * action2 may block again.
 */
using UnityEngine;

public class blockNPC : MonoBehaviour
{
    /// <summary>
    /// Stamina before the hit, truncated to int, and the cost of that hit; the guard breaks when
    /// the first is at or below the second.
    /// </summary>
    public int activeSP;
    public int dmgResist;
    public void Start()
    {

    }
    public void Update()
    {

    }
    public void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Weapon/PC/DamageEnemy")
        {
            calculateStamina(other);
            // Example: 25.7 stamina against atk2b gives activeSP 25 and dmgResist 40, so the guard
            // breaks and stamina drops to -14.3 until NPC.Update clamps it to 0.
            if (activeSP <= dmgResist)
            {
                GetComponent<Collider>().enabled = false;
                GetComponentInParent<NPC>().animator.SetBool("block", false);
                GetComponentInParent<NPC>().animator.SetTrigger("stun atk");
                GetComponentInParent<NPC>().blockDelay = -1;
                GetComponentInParent<NPC>().staminaFlag = true;
            }
        }
    }

    /// <summary>
    /// Matches the player's current attack name; setting staminaFlag pauses regeneration, and the
    /// push uses the default force mode along the NPC's backward direction, stronger for heavier
    /// attacks.
    /// </summary>
    public void calculateStamina(Collider other)
    {
        GetComponentInParent<NPC>().staminaFlag = true;
        if (other.GetComponentInParent<combatSystem>().activeAtk == "atk1" || other.GetComponentInParent<combatSystem>().activeAtk == "atk1b")
        {
            activeSP = (int)GetComponentInParent<NPC>().Stamina;
            GetComponentInParent<NPC>().Stamina -= 20;
            dmgResist = 20;
            GetComponentInParent<Rigidbody>().AddForce(-GetComponentInParent<Rigidbody>().transform.forward * 300);
        }
        if (other.GetComponentInParent<combatSystem>().activeAtk == "atk2")
        {
            activeSP = (int)GetComponentInParent<NPC>().Stamina;
            GetComponentInParent<NPC>().Stamina -= 20;
            dmgResist = 20;
            GetComponentInParent<Rigidbody>().AddForce(-GetComponentInParent<Rigidbody>().transform.forward * 500);
        }
        if (other.GetComponentInParent<combatSystem>().activeAtk == "atk2b")
        {
            activeSP = (int)GetComponentInParent<NPC>().Stamina;
            GetComponentInParent<NPC>().Stamina -= 40;
            dmgResist = 40;
            GetComponentInParent<Rigidbody>().AddForce(-GetComponentInParent<Rigidbody>().transform.forward * 500);
        }
        if (other.GetComponentInParent<combatSystem>().activeAtk == "atk3")
        {
            activeSP = (int)GetComponentInParent<NPC>().Stamina;
            GetComponentInParent<NPC>().Stamina -= 30;
            dmgResist = 30;
            GetComponentInParent<Rigidbody>().AddForce(-GetComponentInParent<Rigidbody>().transform.forward * 400);
        }
    }
}
