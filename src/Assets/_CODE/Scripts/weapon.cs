/*
 * Stops the player's weapon when it touches blocks, scenery or enemy weapons. It sets the stun
 * flag, clears the pending attack trigger and disables this collider.
 */
using UnityEngine;

[System.Serializable]
public class weapon : MonoBehaviour
{
	public virtual void  Start ()
	{
	}

	public virtual void  Update ()
	{
	}

	public virtual void  OnTriggerEnter ( Collider other  )
	{
		if (other.tag == "Weapon/NPC/Block" || other.tag == "Scenario/Scenario" || other.tag == "Scenario/Wall" || other.tag == "Weapon/NPC/Sword" || other.tag == "Weapon/NPC/Hammer" || other.tag == "Weapon/NPC/Pole") {
			GetComponentInParent<combatSystem>().animator.SetBool("stun atk", true);
			if (GetComponentInParent<combatSystem>().activeAtk != "")
				GetComponentInParent<combatSystem>().animator.ResetTrigger( GetComponentInParent<combatSystem>().activeAtk );

			// Stays off until other code turns it back on.
			GetComponent<Collider>().enabled = false;
		}
	}
}
