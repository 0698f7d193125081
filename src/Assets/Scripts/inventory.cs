/*
 * Handles weapon switching and the life of one held arrow. Each frame, keys 1 and 2 set the
 * animator weapon type outside combat. Then three public flags, which Update only clears, do one
 * step each: spawn an arrow at the hand anchor, launch it as a physics projectile, or destroy it.
 * Ammo is then clamped to 0–16.
 */
using UnityEngine;

public class Inventory : MonoBehaviour {
	
	public Player playerScript;
	public combatSystem combatScript;
	public Animator animator;
	
	public bool aiming;
	public bool aimCancel;
	public bool spawnArrow;
	public bool shootArrow;
	public bool clearArrow;
	public GameObject arrowPF; 
	public GameObject arrowGO;
	public Transform arrowPosi;
	
	public int arrowAmmo;

	public bool moreArrow;
	public bool lessArrow;

	// Use this for initialization
	void  Start(){
		this.playerScript = GetComponent<Player>();
		this.combatScript = GetComponent<combatSystem>();
		this.animator = GetComponent<Animator>();
		this.arrowAmmo = 16;
	}
	
	// Update is called once per frame
	void  Update(){
		
		//troca de mainweapon
		if (!combatScript.combatFlag){
			if(Input.GetKeyDown("1")) this.animator.SetInteger("weapType",0);
			if(Input.GetKeyDown("2")) this.animator.SetInteger("weapType",1);
		}
		
		// Parenting to the anchor keeps the arrow on the hand until it is shot.
		if(this.spawnArrow){ this.arrowGO = Instantiate(this.arrowPF, this.arrowPosi.position, this.arrowPosi.rotation); this.arrowGO.transform.parent = this.arrowPosi; this.spawnArrow = false;};
		// Unparenting comes first so the arrow stops following the hand. A force of 3000 pushes it
		// along its own forward. The reference is then dropped so a later clearArrow does not
		// reach the flying arrow.
		if(this.shootArrow){ this.arrowGO.transform.parent = null; this.arrowGO.GetComponent<arrow>().enabled = true; this.arrowGO.GetComponentInChildren<Collider>().enabled = true; this.arrowGO.GetComponent<Rigidbody>().interpolation = RigidbodyInterpolation.Interpolate; this.arrowGO.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None; this.arrowGO.GetComponent<Rigidbody>().AddForce(3000*this.arrowGO.transform.forward); this.arrowGO=null; this.shootArrow = false;};
		if(this.clearArrow){ Destroy(this.arrowGO); this.arrowGO = null; this.clearArrow = false;};
		
		if (this.arrowAmmo > 16)this.arrowAmmo = 16;
		if (this.arrowAmmo < 0)this.arrowAmmo = 0;		
		
	}
	
}
