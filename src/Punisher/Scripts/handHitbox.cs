/*
 * Grab hitbox on the Punisher's hand. On touching the player, it starts the paired smash-down
 * special, unless the player is already in a special attack. Both sides get spAtkDelay -5.2 and
 * spAtkFlag, so their special states run together. The player loses guard, is steered to a marker
 * under the Punisher and takes 20–29 HP. This collider then turns off so the grab fires once.
 */
using UnityEngine;

// lança o player/shield pra baixo

public class handPunisher : MonoBehaviour {
	
	public cam camScript;
		

	// Use this for initialization
	void  Start(){
		camScript = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<cam>();
	}
	
	// Update is called once per frame
	void  Update(){}

	void OnTriggerEnter(Collider other) {
	
		if (other.tag == "Player" && !other.GetComponentInParent<combatSystem>().spAtkFlag) {
			// While activeAtk is H-atk3, the smash hitbox's block handling charges 70 stamina and
			// pushes 1000.
			this.GetComponentInParent<Punisher>().activeAtk = "H-atk3";
			this.GetComponentInParent<Punisher>().spAtkDelay = -5.2f;
			this.GetComponentInParent<Punisher>().spAtkFlag = true;
			this.GetComponentInParent<Punisher>().animator.SetTrigger("SP-smash down_move");
			other.GetComponentInParent<combatSystem>().blockHitbox.enabled = false;
			other.GetComponentInParent<combatSystem>().animator.SetBool("block",false);
			other.GetComponentInParent<combatSystem>().animator.SetTrigger("SP-smash down_victim");
			other.GetComponentInParent<combatSystem>().animator.SetBool("specialAtk",true);
			// Gives the player both the Punisher transform and the marker position to move to
			// during the special.
			other.GetComponentInParent<combatSystem>().targetReceived = this.GetComponentInParent<Punisher>().transform;
			other.GetComponentInParent<combatSystem>().targetPosition = this.GetComponentInParent<Punisher>().transform.Find("Skeleton/(SP-moves position)/[smash down posi]").position;
			other.GetComponentInParent<combatSystem>().spAtkDelay = -5.2f;
			other.GetComponentInParent<combatSystem>().spAtkFlag = true;
			if(other.GetComponentInParent<combatSystem>().activeAtk != string.Empty)other.GetComponentInParent<combatSystem>().animator.ResetTrigger(other.GetComponentInParent<combatSystem>().activeAtk);
			other.GetComponentInParent<Player>().HP -= Random.Range(20, 30);
			other.GetComponentInParent<combatSystem>().damageOff();
			this.GetComponent<Collider>().enabled = false;
		};
	}
	
}
