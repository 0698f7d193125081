/*
 * Punisher weapon hitbox that reacts to the player's block. It disables every collider in its
 * hierarchy, stuns the enemy's attack, breaks the player's guard and pushes the player back. The
 * player's stamina picks the outcome. At 40 or less, the player is knocked down and takes 10–19
 * HP. Otherwise the player gets only an attack stun.
 */
using UnityEngine;

public class polePunisher : MonoBehaviour {
	 

	public Collider[] children;
	public int i;
	
	// Use this for initialization
	void  Start(){
		// The list includes this object's own collider, so the loop below also shuts this hitbox
		// off.
		children = GetComponentsInChildren<Collider>();
	}
	
	// Update is called once per frame
	void  Update(){}

	void OnTriggerEnter(Collider other) {
	
		if (other.tag == "Weapon/PC/Block") {
		
			for(this.i=0; this.i < this.children.Length; this.i++){
				this.children[this.i].enabled = false;
			};
			
			this.GetComponentInParent<Punisher>().animator.SetBool("stun atk",true);
			if(this.GetComponentInParent<Punisher>().activeAtk != string.Empty)this.GetComponentInParent<Punisher>().animator.ResetTrigger(this.GetComponentInParent<Punisher>().activeAtk);
			
			if(other.GetComponentInParent<Player>().Stamina <= 40){//toma o shield se blockar demais
				other.GetComponentInParent<combatSystem>().blockHitbox.enabled = false;
				other.GetComponentInParent<combatSystem>().animator.SetBool("block",false);
				other.GetComponentInParent<combatSystem>().camScript.stunDownT = 0;
				other.GetComponentInParent<combatSystem>().animator.SetTrigger("stun dmg down");
				other.GetComponentInParent<Player>().HP -= Random.Range(10, 20);
			}else{
				other.GetComponentInParent<combatSystem>().blockHitbox.enabled = false;
				other.GetComponentInParent<combatSystem>().animator.SetBool("block",false);
				other.GetComponentInParent<combatSystem>().animator.SetBool("stun atk",true);
			};
			
			if(other.GetComponentInParent<combatSystem>().activeAtk != string.Empty)other.GetComponentInParent<combatSystem>().animator.ResetTrigger(other.GetComponentInParent<combatSystem>().activeAtk);
			// The 800 push against the player body's forward applies in both outcomes.
			other.GetComponentInParent<Rigidbody>().AddForce(-other.GetComponentInParent<Rigidbody>().transform.forward*800);
		}; 

	}
	
}
