/*
 * Block hitbox on the Punisher enemy. When a player damage weapon enters it, calculateStamina
 * charges enemy stamina and pushes the body back, and fills activeSP and dmgResist. OnTriggerEnter
 * then compares them. If the stamina held before the hit was no more than the attack's cost, the
 * guard breaks and the enemy is stunned.
 */
using UnityEngine;

public class blockPunisher : MonoBehaviour {

	public int activeSP;
	public int dmgResist;
	
	// Use this for initialization
	void  Start(){}
	
	// Update is called once per frame
	void  Update(){}

	void OnTriggerEnter(Collider other) {
	
		if (other.tag == "Weapon/PC/DamageEnemy") {
			this.calculateStamina(other);
			// Example: 35 stamina hit by atk2b (cost 40) gives 35 <= 40, so the guard breaks. This
			// collider is disabled so later hits reach the body.
			if(this.activeSP <= this.dmgResist){
				this.GetComponent<Collider>().enabled = false;
				this.GetComponentInParent<Punisher>().animator.SetBool("block",false);
				this.GetComponentInParent<Punisher>().animator.SetTrigger("stun atk");
				this.GetComponentInParent<Punisher>().blockDelay = -1.0f; // n deixa o bot voltar a bloquear
				this.GetComponentInParent<Punisher>().staminaFlag = true;
			};
		};

	}
	
	/// <summary>
	/// Each known attack name stores pre-hit stamina, subtracts its cost and pushes the parent body
	/// backward. The costs and pushes are: atk1 and atk1b 20 and 300, atk2 20 and 500, atk2b 40 and
	/// 500, atk3 30 and 400. An unknown name keeps the values from the previous hit.
	/// </summary>
	void  calculateStamina( Collider other){
		
		this.GetComponentInParent<Punisher>().staminaFlag = true;
		
		//dano horizontal
		if (other.GetComponentInParent<combatSystem>().activeAtk == "atk1" || other.GetComponentInParent<combatSystem>().activeAtk == "atk1b"){
			// Stamina is truncated to int before the cost is taken, so 35.9 compares as 35.
			this.activeSP = (int)this.GetComponentInParent<Punisher>().Stamina;
			this.GetComponentInParent<Punisher>().Stamina -= 20;
			this.dmgResist = 20;
			this.GetComponentInParent<Rigidbody>().AddForce(-this.GetComponentInParent<Rigidbody>().transform.forward*300);
		};
		if (other.GetComponentInParent<combatSystem>().activeAtk == "atk2"){
			this.activeSP = (int)this.GetComponentInParent<Punisher>().Stamina;
			this.GetComponentInParent<Punisher>().Stamina -= 20;
			this.dmgResist = 20;
			this.GetComponentInParent<Rigidbody>().AddForce(-this.GetComponentInParent<Rigidbody>().transform.forward*500);
		};
		if (other.GetComponentInParent<combatSystem>().activeAtk == "atk2b"){
			this.activeSP = (int)this.GetComponentInParent<Punisher>().Stamina;
			this.GetComponentInParent<Punisher>().Stamina -= 40;
			this.dmgResist = 40;
			this.GetComponentInParent<Rigidbody>().AddForce(-this.GetComponentInParent<Rigidbody>().transform.forward*500);
		};
		if (other.GetComponentInParent<combatSystem>().activeAtk == "atk3"){
			this.activeSP = (int)this.GetComponentInParent<Punisher>().Stamina;
			this.GetComponentInParent<Punisher>().Stamina -= 30;
			this.dmgResist = 30;
			this.GetComponentInParent<Rigidbody>().AddForce(-this.GetComponentInParent<Rigidbody>().transform.forward*400);
		};
	}
	
}
