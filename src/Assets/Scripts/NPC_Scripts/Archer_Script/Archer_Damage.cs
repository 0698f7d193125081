/*
 * Applies player hits to the Archer found above this collider. A melee weapon trigger abandons any
 * drawn arrow and aim, plays the stun and removes HP according to the player's current attack. It
 * then switches this collider off for a short window, which Update counts before switching it back
 * on. An arrow trigger does the same interrupt with fixed damage and no window.
 */
using UnityEngine;

public class damageArcher : MonoBehaviour
{
    /// <summary>
    /// True while this collider is off after a melee hit; it also stops a second melee hit from
    /// counting inside the same window.
    /// </summary>
    public bool hitFlag;
    public float delay;
    public void Start()
    {

    }
    public void Update()
    {
        if(hitFlag == true)
        {
            delay += Time.deltaTime;

            // Delay starts from 0, so the collider returns after just over 0.2 seconds, or after
            // about 0.4 seconds when calculateDamage has set delay to -0.2.
            if(delay > 0.2f)
            {
                delay = 0;
                hitFlag = false;
                GetComponent<Collider>().enabled = true;
            }
        }
    }
    public void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Weapon/PC/DamageEnemy" && hitFlag == false)
        {
            if(GetComponentInParent<Archer>().seeEnemy == false)
            {
                GetComponentInParent<Archer>().surpriseHit();
            }
            if(GetComponentInParent<Archer>().arrowGO != null)
            {
                GetComponentInParent<Archer>().destroyArrow();
            }
            GetComponentInParent<Archer>().shootFlag = true;
            GetComponentInParent<Archer>().aiming = false;
            // The pending attack trigger is reset so the animator does not start that attack once
            // the stun is over.
            if (GetComponentInParent<Archer>().activeAtk != string.Empty)
            {
                GetComponentInParent<Archer>().animator.ResetTrigger(GetComponentInParent<Archer>().activeAtk);
            }
            GetComponentInParent<Archer>().animator.SetTrigger("stun dmg");
            // calculateDamage runs before hitFlag is set, while delay is still 0, so its -0.2
            // start is what Update counts from.
            calculateDamage(other);
            GetComponent<Collider>().enabled = false;
            hitFlag = true;
        }

        // Arrows skip the hitFlag gate and never turn the collider off, so every arrow that enters
        // deals 58 to 67; the int Random.Range excludes its upper bound.
        if (other.tag == "Weapon/PC/Arrow")
        {
            if (GetComponentInParent<Archer>().seeEnemy == false)
            {
                GetComponentInParent<Archer>().surpriseHit();
            }
            if (GetComponentInParent<Archer>().arrowGO != null)
            {
                GetComponentInParent<Archer>().destroyArrow();
            }
            GetComponentInParent<Archer>().shootFlag = true;
            GetComponentInParent<Archer>().aiming = false;
            if (GetComponentInParent<Archer>().activeAtk != string.Empty)
            {
                GetComponentInParent<Archer>().animator.ResetTrigger(GetComponentInParent<Archer>().activeAtk);
            }
            GetComponentInParent<Archer>().animator.SetTrigger("stun dmg");
            GetComponentInParent<Archer>().HP -= Random.Range(58,68);
        }
    }
    /// <summary>
    /// Reads the attack name from the combatSystem above the weapon collider; a name outside these
    /// cases deals no damage. For atk2 and atk3 the -0.2 start doubles the off window to about 0.4
    /// seconds. Because the int ranges exclude the top value, atk1 deals 60 to 79.
    /// </summary>
    public void calculateDamage(Collider other)
    {
        if (other.GetComponentInParent<combatSystem>().activeAtk == "atk1" || other.GetComponentInParent<combatSystem>().activeAtk == "atk1b")
        {
            GetComponentInParent<Archer>().HP -= Random.Range(60,80);
        }
        if (other.GetComponentInParent<combatSystem>().activeAtk == "atk2")
        {
            GetComponentInParent<Archer>().HP -= Random.Range(80,100);
            delay = -0.2f;
        }
        if (other.GetComponentInParent<combatSystem>().activeAtk == "atk2b")
        {
            GetComponentInParent<Archer>().HP -= Random.Range(90,110);
        }
        if (other.GetComponentInParent<combatSystem>().activeAtk == "atk3")
        {
            GetComponentInParent<Archer>().HP -= Random.Range(50,70);
            delay = -0.2f;
        }
    }
}
