/*
 * Damage hitbox on the Punisher. A player melee hit subtracts HP by attack type and stuns unless
 * the enemy is unstunable. It then turns this collider off for a cooldown counted in Update. Arrow
 * hits deal damage with no cooldown. All hits are ignored while the Punisher's spAtkFlag is set.
 */
using UnityEngine;

public class damagePunisher : MonoBehaviour {
 
	public bool hitFlag;
	public float delay;
	
	// Use this for initialization
	void  Start(){}
	
	// Update is called once per frame
	void  Update(){
		// The cooldown starts from delay 0, so the collider returns after just over 0.2 s. atk2
		// and atk3 set delay to -0.2, stretching the cooldown to about 0.4 s.
		if(this.hitFlag){
			this.delay += Time.deltaTime;
			if(this.delay > 0.2f){
				this.delay = 0;
				this.hitFlag = false;
				this.GetComponent<Collider>().enabled = true;
			};
		};
	}

	void OnTriggerEnter(Collider other) {
	
		if(GetComponentInParent<Punisher>().spAtkFlag)return;
		if (other.tag == "Weapon/PC/DamageEnemy" && hitFlag == false) {
			if(!this.GetComponentInParent<Punisher>().seeEnemy)this.GetComponentInParent<Punisher>().surpriseHit();
			if (!this.GetComponentInParent<Punisher>().unstunable)this.GetComponentInParent<Punisher>().animator.SetTrigger("stun dmg");
			// Clears the enemy's own pending attack trigger so it is not left set through the
			// stun.
			if(this.GetComponentInParent<Punisher>().activeAtk != string.Empty)this.GetComponentInParent<Punisher>().animator.ResetTrigger(this.GetComponentInParent<Punisher>().activeAtk);
			this.calculateDamage(other);
			this.GetComponentInParent<Punisher>().damageOff();
			this.GetComponent<Collider>().enabled = false;
			this.hitFlag = true;
		};
		if (other.tag == "Weapon/PC/Arrow") {
			if(!this.GetComponentInParent<Punisher>().seeEnemy)this.GetComponentInParent<Punisher>().surpriseHit();
			this.GetComponentInParent<Punisher>().animator.SetTrigger("stun dmg");
			if(this.GetComponentInParent<Punisher>().activeAtk != string.Empty)this.GetComponentInParent<Punisher>().animator.ResetTrigger(this.GetComponentInParent<Punisher>().activeAtk);
			// Arrows deal 173 to 182 and are not gated by hitFlag, so several can land in a row.
			this.GetComponentInParent<Punisher>().HP -= Random.Range(173, 183); 
			this.GetComponentInParent<Punisher>().damageOff();
		};
	}

		
	/// <summary>
	/// Upper bounds are exclusive: atk1 and atk1b deal 60–79, atk2 80–99, atk2b 90–109, atk3 50–69.
	/// </summary>
	void  calculateDamage( Collider other){
		//dano horizontal
		if (other.GetComponentInParent<combatSystem>().activeAtk == "atk1" || other.GetComponentInParent<combatSystem>().activeAtk == "atk1b")this.GetComponentInParent<Punisher>().HP -= Random.Range(60, 80);
		if (other.GetComponentInParent<combatSystem>().activeAtk == "atk2"){
			this.GetComponentInParent<Punisher>().HP -= Random.Range(80, 100);
			this.delay = -0.2f;
		};
		if (other.GetComponentInParent<combatSystem>().activeAtk == "atk2b")this.GetComponentInParent<Punisher>().HP -= Random.Range(90, 110);
		if (other.GetComponentInParent<combatSystem>().activeAtk == "atk3"){
			this.GetComponentInParent<Punisher>().HP -= Random.Range(50, 70);
			this.delay = -0.2f;
		};
	}
	
}
