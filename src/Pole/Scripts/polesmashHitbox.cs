/*
 * Smash hitbox on the Punisher weapon, for when the player blocks it. On contact it stuns the
 * enemy's attack, turns itself off and charges player stamina by the current enemy attack. If the
 * stamina held before the hit was no more than that cost, it breaks the player's guard and knocks
 * the player down. Update also turns it off while animator layer 1 is in the stun damage state.
 */
using UnityEngine;

public class weaponPunisher : MonoBehaviour {
 

	public int activeSP;
	public int dmgResist;
	
	// Use this for initialization
	void  Start(){}
	
	// Update is called once per frame
	void  Update(){
		if(this.GetComponentInParent<Punisher>().animator.GetCurrentAnimatorStateInfo(1).IsName("Skeleton|stun damage"))this.GetComponent<Collider>().enabled = false;
	}

	void OnTriggerEnter(Collider other) {
	
		if (other.tag == "Weapon/PC/Block") {
			
			if(this.transform.parent.GetComponent<polePunisher>()) this.transform.parent.GetComponent<Collider>().enabled = false; //desativa o cajado em caso de smash
			
			this.GetComponentInParent<Punisher>().animator.SetBool("stun atk",true);
			if(this.GetComponentInParent<Punisher>().activeAtk != string.Empty)this.GetComponentInParent<Punisher>().animator.ResetTrigger(this.GetComponentInParent<Punisher>().activeAtk);
			this.GetComponent<Collider>().enabled = false;
			
			this.calculateStamina(other);
			// Example: 50 stamina against G-atk2 (cost 60) gives 50 <= 60, so the guard breaks and
			// stunDownT restarts from 0.
			if(this.activeSP <= this.dmgResist){
				other.GetComponentInParent<combatSystem>().blockHitbox.enabled = false;
				other.GetComponentInParent<combatSystem>().animator.SetBool("block",false);
				other.GetComponentInParent<combatSystem>().camScript.stunDownT = 0;
				other.GetComponentInParent<combatSystem>().animator.SetTrigger("stun dmg down");
				other.GetComponentInParent<combatSystem>().blockDelay = -1.0f; // n deixa o player voltar a bloquear
			};
			// staminaFlag is set whether or not the guard broke.
			other.GetComponentInParent<Player>().staminaFlag = true;
		}; 
	}
	
	/// <summary>
	/// The costs and pushes are: G-atk1 and G-atk1b 40 and 800, G-atk2 60 and 1000, H-atk3 70 and
	/// 1000. Any other attack name leaves activeSP and dmgResist from the previous block, and the
	/// caller still compares them.
	/// </summary>
	void  calculateStamina( Collider other){
		
		if(this.GetComponentInParent<Punisher>().activeAtk == "G-atk1" || this.GetComponentInParent<Punisher>().activeAtk == "G-atk1b"){
			this.activeSP = (int)other.GetComponentInParent<Player>().Stamina;
			other.GetComponentInParent<Player>().Stamina -= 40;
			this.dmgResist = 40;
			other.GetComponentInParent<Rigidbody>().AddForce(-other.GetComponentInParent<Rigidbody>().transform.forward*800);
		};
		
		if(this.GetComponentInParent<Punisher>().activeAtk == "G-atk2"){ //fissura
			this.activeSP = (int)other.GetComponentInParent<Player>().Stamina;
			other.GetComponentInParent<Player>().Stamina -= 60;
			this.dmgResist = 60;
			other.GetComponentInParent<Rigidbody>().AddForce(-other.GetComponentInParent<Rigidbody>().transform.forward*1000);
		};
		
		if(this.GetComponentInParent<Punisher>().activeAtk == "H-atk3"){
			this.activeSP = (int)other.GetComponentInParent<Player>().Stamina;
			other.GetComponentInParent<Player>().Stamina -= 70;
			this.dmgResist = 70;
			other.GetComponentInParent<Rigidbody>().AddForce(-other.GetComponentInParent<Rigidbody>().transform.forward*1000);
		};
		
	}
	
}
