/*
 * Weapon trigger for an enemy that carries an NPC component in its parents. Each frame it turns
 * its own collider off while that NPC plays its layer-1 stun damage state. A hit on scenery or on
 * the player's damaging weapon recoils the NPC and disables this collider. A hit on the player's
 * block does the same, then takes stamina from the player through calculateStamina and may break
 * their guard.
 */
using UnityEngine;

public class weaponNPC : MonoBehaviour
{
    public int activeSP;
    public int dmgResist;

	// Use this for initialization
	public virtual void Start () {
		
	}
	
	// Update is called once per frame
	public virtual void Update () {
        //false anim anyway
        if (GetComponentInParent<NPC>().animator.GetCurrentAnimatorStateInfo(1).IsName("Skeleton|stun damage"))
            GetComponent<Collider>().enabled = false;
    }

    public virtual void OnTriggerEnter(Collider other)
    {
        //hit ambiente
        if (other.tag == "Scenario/Scenario" || other.tag == "Weapon/PC/DamageEnemy")
        {
            GetComponentInParent<NPC>().animator.SetBool("stun atk", true);
            if (GetComponentInParent<NPC>().activeAtk != string.Empty)
                GetComponentInParent<NPC>().animator.ResetTrigger(GetComponentInParent<NPC>().activeAtk);
            GetComponent<Collider>().enabled = false;
        }

        //Get hit by player
        if (other.tag  == "Weapon/PC/Block") 
        {
            GetComponentInParent<NPC>().animator.SetBool("stun atk", true);
            if (GetComponentInParent<NPC>().activeAtk != string.Empty)
                GetComponentInParent<NPC>().animator.ResetTrigger(GetComponentInParent<NPC>().activeAtk);
            GetComponent<Collider>().enabled = false;

            calculateStamina(other);

            // activeSP is the player's stamina before this hit's cost. For example, 35 stamina
            // against a 40 resist gives 35 ≤ 40, so the guard breaks and blocking is delayed by 1
            // s.
            if (activeSP <= dmgResist)
            {
                //player stun
                other.GetComponentInParent<combatSystem>().blockHitbox.enabled = false;
                other.GetComponentInParent<combatSystem>().animator.SetBool("block", false);
                other.GetComponentInParent<combatSystem>().animator.SetTrigger("stun atk");
                other.GetComponentInParent<combatSystem>().blockDelay = -1;
            }

            other.GetComponentInParent<Player>().staminaFlag = true;
        }
    }
    /// <summary>
    /// Each branch records the player's pre-hit stamina, truncated to int, then subtracts the
    /// attack's cost and pushes the player backward along their own forward with a fixed force. If
    /// no name matches, activeSP and dmgResist keep their previous values.
    /// </summary>
    public virtual void calculateStamina(Collider other)
    {
        //Combo 1
        if (GetComponentInParent<NPC>().activeAtk == "atk1" || GetComponentInParent<NPC>().activeAtk == "atk1b")
        {
            activeSP = (int)other.GetComponentInParent<Player>().Stamina;
            other.GetComponentInParent<Player>().Stamina -= 20;

            //define resist dmg
            dmgResist = 20;

            //stun distance - force
            other.GetComponentInParent<Rigidbody>().AddForce(-other.GetComponentInParent<Rigidbody>().transform.forward * 300);
        }

        //Combo smash1
        if (GetComponentInParent<NPC>().activeAtk == "atk2")
        {
            activeSP = (int)other.GetComponentInParent<Player>().Stamina;
            other.GetComponentInParent<Player>().Stamina -= 20;

            dmgResist = 20;

            other.GetComponentInParent<Rigidbody>().AddForce(-other.GetComponentInParent<Rigidbody>().transform.forward * 500);

        }
        //Combo smash2
        if (GetComponentInParent<NPC>().activeAtk == "atk2b")
        {
            activeSP = (int)other.GetComponentInParent<Player>().Stamina;
            other.GetComponentInParent<Player>().Stamina -= 40;

            dmgResist = 40;

            other.GetComponentInParent<Rigidbody>().AddForce(-other.GetComponentInParent<Rigidbody>().transform.forward * 500);
        }

        //Combo Hammer
        if (GetComponentInParent<NPC>().activeAtk == "atk3")
        {
            activeSP = (int)other.GetComponentInParent<Player>().Stamina;
            other.GetComponentInParent<Player>().Stamina -= 30;

            dmgResist = 30;

            //stun distance - force
            other.GetComponentInParent<Rigidbody>().AddForce(-other.GetComponentInParent<Rigidbody>().transform.forward * 400);
        }

    }
}
