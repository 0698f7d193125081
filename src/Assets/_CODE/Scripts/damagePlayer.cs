/*
 * Handles hits on the player's hurtbox. A trigger from a tagged enemy weapon plays a stun
 * animation, removes any arrow held in the Inventory, clears the current attack trigger, subtracts
 * HP and sets setEnabled to false. Because setEnabled is static, one hit turns off the collider of
 * every instance. Update then counts up delay and turns the colliders back on once the cooldown
 * ends.
 */
using UnityEngine;

[System.Serializable]
public class damagePlayer : MonoBehaviour
{
	public bool					hitFlag;
	[System.NonSerialized]
	public static bool			setEnabled;
	public float				delay;
	public string				contactAtk;
	
	public virtual void  Start ()
	{
		setEnabled = true;
	}

	public virtual void  Update ()
	{
		GetComponent<Collider>().enabled = setEnabled;
	
		if (!setEnabled)
			hitFlag = true;
	
		// delay normally starts at 0, so collisions stay off for just over 0.2 seconds before
		// everything resets.
		if (hitFlag) {
			delay += Time.deltaTime;
			if (delay <= 0.2f)
				return;
	
			delay = 0;
			setEnabled = true;
			hitFlag = false;
		}
	}

	public virtual void  OnTriggerEnter ( Collider other  )
	{
		// No damage is taken while a special attack is running.
		if (GetComponentInParent<combatSystem>().spAtkFlag)
			return;
		
		// hitFlag blocks further melee hits until the cooldown in Update clears it.
		if (other.tag == "Weapon/NPC/Sword" && !hitFlag) {
			GetComponentInParent<combatSystem>().animator.SetTrigger("stun dmg");

			if (GetComponentInParent<Inventory>().arrowGO)
				GetComponentInParent<combatSystem>().destroyArrow();
			if (GetComponentInParent<combatSystem>().activeAtk != "")
				GetComponentInParent<combatSystem>().animator.ResetTrigger( GetComponentInParent<combatSystem>().activeAtk );

			checkEnemy(other);
			calculateDamage();
	
			GetComponentInParent<combatSystem>().damageOff();
			setEnabled = false;
		}
		
		if (other.tag == "Weapon/NPC/Hammer" && !hitFlag) {
			// Hammer and pole hits also break a block: the block hitbox and animator flag are
			// cleared and stunDownT restarts from zero.
			GetComponentInParent<combatSystem>().blockHitbox.enabled = false;
			GetComponentInParent<combatSystem>().animator.SetBool("block", false);
			GetComponentInParent<combatSystem>().camScript.stunDownT = 0;
			GetComponentInParent<combatSystem>().animator.SetTrigger("stun dmg down");
			
			if (GetComponentInParent<Inventory>().arrowGO)
				GetComponentInParent<combatSystem>().destroyArrow();
			if (GetComponentInParent<combatSystem>().activeAtk != "")
				GetComponentInParent<combatSystem>().animator.ResetTrigger( GetComponentInParent<combatSystem>().activeAtk );
			
			checkEnemy(other);
			calculateDamage();
	
			GetComponentInParent<combatSystem>().damageOff();
			setEnabled = false;
		}
		
		if (other.tag == "Weapon/NPC/Pole" && !hitFlag) {
			GetComponentInParent<combatSystem>().blockHitbox.enabled = false;
			GetComponentInParent<combatSystem>().animator.SetBool("block", false);
			GetComponentInParent<combatSystem>().camScript.stunDownT = 0;			
			GetComponentInParent<combatSystem>().animator.SetTrigger("stun dmg down");
			
			if (GetComponentInParent<Inventory>().arrowGO)
				GetComponentInParent<combatSystem>().destroyArrow();
			if (GetComponentInParent<combatSystem>().activeAtk != "")
				GetComponentInParent<combatSystem>().animator.ResetTrigger( GetComponentInParent<combatSystem>().activeAtk );

			// Integer Random.Range excludes the maximum, so a pole takes 20 to 29 HP and skips the
			// attack table.
			GetComponentInParent<Player>().HP -= Random.Range(20, 30);
	
			GetComponentInParent<combatSystem>().damageOff();
			setEnabled = false;
		}
		
		// Unlike the melee branches, this one does not check hitFlag. It takes a fixed 115 to 124
		// HP.
		if (other.tag == "Weapon/NPC/Arrow") {
			GetComponentInParent<combatSystem>().animator.SetTrigger("stun dmg");
			
			if (GetComponentInParent<Inventory>().arrowGO)
				GetComponentInParent<combatSystem>().destroyArrow();
			if (GetComponentInParent<combatSystem>().activeAtk != "")
				GetComponentInParent<combatSystem>().animator.ResetTrigger( GetComponentInParent<combatSystem>().activeAtk );
			
			GetComponentInParent<Player>().HP -= Random.Range(115, 125);
	
			GetComponentInParent<combatSystem>().damageOff();
			setEnabled = false;
		}
	}

	public virtual void  checkEnemy ( Collider other  )
	{
		// Punisher is checked second, so it wins if both are found. If neither is found,
		// contactAtk keeps its previous value.
		if (other.GetComponentInParent<NPC>())
			contactAtk = other.GetComponentInParent<NPC>().activeAtk;

		if (other.GetComponentInParent<Punisher>())
			contactAtk = other.GetComponentInParent<Punisher>().activeAtk;
	}

	public virtual void  calculateDamage ()
	{
		// Each attack name maps to a range with the maximum excluded, e.g. atk2 takes 80 to 99 HP.
		// Names not listed deal no damage.
		if (contactAtk == "atk1" || contactAtk == "atk1b")
			GetComponentInParent<Player>().HP -= Random.Range(60, 80);
		if (contactAtk == "atk2")
			GetComponentInParent<Player>().HP -= Random.Range(80, 100);
		if (contactAtk == "atk2b")
			GetComponentInParent<Player>().HP -= Random.Range(90, 110);
		if (contactAtk == "atk3") {
			GetComponentInParent<Player>().HP -= Random.Range(50, 70);
			// A negative start lengthens the cooldown: delay climbs from -0.2 past 0.2, about 0.4
			// seconds.
			delay = -0.2f;
		}
	
		if (contactAtk == "G-atk1" || contactAtk == "G-atk1b")
			GetComponentInParent<Player>().HP -= Random.Range(80, 100);
		if (contactAtk == "G-atk2")
			GetComponentInParent<Player>().HP -= Random.Range(130, 150);
		if (contactAtk == "H-atk3") {
			GetComponentInParent<Player>().HP -= Random.Range(150, 170);
			delay = -0.2f;
		}
	}
}
