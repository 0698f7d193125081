/*
 * Applies player hits to the NPC above this collider. A melee trigger runs the unseen-hit reaction
 * when needed, plays the stun and cancels the NPC's pending attack trigger and blade hitbox. It
 * then removes HP according to the player's attack and turns this collider off for a short window
 * that Update counts down. Arrow hits do the same without the window and deal fixed damage.
 */
using UnityEngine;

public class damageNPC : MonoBehaviour
{
    public bool hitFlag;
    public float delay;
    public void Start()
    {

    }
    public void Update()
    {
        if (hitFlag == true)
        {
            delay += Time.deltaTime;

            // The collider returns after just over 0.2 seconds, or after about 0.4 when
            // calculateDamage set delay to -0.2.
            if (delay > 0.2f)
            {
                delay = 0;
                hitFlag = false;
                GetComponent<Collider>().enabled = true;
            }
        }
    }
    public void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Weapon/PC/DamageEnemy" && hitFlag == false)
        {
            if (GetComponentInParent<NPC>().seeEnemy == false)
            {
                GetComponentInParent<NPC>().surpriseHit();
            }
            GetComponentInParent<NPC>().animator.SetTrigger("stun dmg");
            if (GetComponentInParent<NPC>().activeAtk != string.Empty)
            {
                GetComponentInParent<NPC>().animator.ResetTrigger(GetComponentInParent<NPC>().activeAtk);
            }
            calculateDamage(other);
            // Turning the blade hitbox off stops the NPC's interrupted swing from dealing damage.
            GetComponentInParent<NPC>().damageOff();
            GetComponent<Collider>().enabled = false;
            hitFlag = true;
        }
        // Arrows ignore hitFlag and leave the collider on, and each deals 115 to 124. From the 230
        // HP set in NPC.Start, two arrows always kill: the minimum 115 + 115 leaves HP at 0.
        if (other.tag == "Weapon/PC/Arrow")
        {
            if (GetComponentInParent<NPC>().seeEnemy == false)
            {
                GetComponentInParent<NPC>().surpriseHit();
            }
            GetComponentInParent<NPC>().animator.SetTrigger("stun dmg");
            if (GetComponentInParent<NPC>().activeAtk != string.Empty)
            {
                GetComponentInParent<NPC>().animator.ResetTrigger(GetComponentInParent<NPC>().activeAtk);
            }
            GetComponentInParent<NPC>().HP -= Random.Range(115, 125);
            GetComponentInParent<NPC>().damageOff();
        }
    }
    /// <summary>
    /// Damage depends on the player's attack name, and a name outside these cases deals nothing.
    /// The int ranges exclude the top, so atk2 deals 80 to 99. atk2 and atk3 also lengthen the off
    /// window.
    /// </summary>
    public void calculateDamage(Collider other)
    {
        if (other.GetComponentInParent<combatSystem>().activeAtk == "atk1" || other.GetComponentInParent<combatSystem>().activeAtk == "atk1b")
        {
            GetComponentInParent<NPC>().HP -= Random.Range(60, 80);
        }
        if (other.GetComponentInParent<combatSystem>().activeAtk == "atk2")
        {
            GetComponentInParent<NPC>().HP -= Random.Range(80, 100);
            delay = -0.2f;
        }
        if (other.GetComponentInParent<combatSystem>().activeAtk == "atk2b")
        {
            GetComponentInParent<NPC>().HP -= Random.Range(90, 110);
        }
        if (other.GetComponentInParent<combatSystem>().activeAtk == "atk3")
        {
            GetComponentInParent<NPC>().HP -= Random.Range(50, 70);
            delay = -0.2f;
        }
    }
}
