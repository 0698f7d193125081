/*
 * Keeps the bow's Animator "aim" in step with Inventory.aiming, and slows its animation once when
 * aimCancel is raised. In physics steps, a short ray from the bow point cancels aiming when it
 * meets scenery or an NPC.
 */
using System;
using UnityEngine;

[Serializable]
public class bow : MonoBehaviour
{
	public Inventory invScript;
	public Animator animator;
	public Transform bowRay;
	public RaycastHit hit;
	
	// Use this for initialization
	public virtual void Start()
	{
		invScript = GetComponentInParent<Inventory>();
		animator = GetComponent<Animator>();
		bowRay = transform.Find("(bow_ray)");
	}
	
	public virtual void FixedUpdate()
	{
		// While an arrow object is held, a 0.5-unit ray along the negative right axis of the bow
		// point hitting Scenario, Floor or NPC stuns the owner, destroys the arrow and ends
		// aiming.
		if(GetComponentInParent<Inventory>().arrowGO != null)
		if(Physics.Raycast(bowRay.position, -bowRay.right, out hit, 0.5f) && hit.transform.tag == "Scenario/Scenario" || Physics.Raycast(bowRay.position, -bowRay.right, out hit, 0.5f) && hit.transform.tag == "Scenario/Floor" || Physics.Raycast(bowRay.position, -bowRay.right, out hit, 0.5f) && hit.transform.tag == "Entity/NPC")
		{
			GetComponentInParent<combatSystem>().animator.SetTrigger("stun dmg");
			GetComponentInParent<combatSystem>().destroyArrow();
			GetComponentInParent<combatSystem>().animator.SetBool("aim", false);
			GetComponentInParent<Inventory>().aiming = false;
		}
	}
	
	// Update is called once per frame
	public virtual void Update()
	{
		if(invScript.aiming)
		{	
			animator.SetFloat("multiplier", 1);
			animator.SetBool("aim", true);
		}
		else
		{
			animator.SetBool("aim", false);
			invScript.aiming = false;
		}
		
		// aimCancel is a one-shot flag: it is consumed here after setting the multiplier to 0.5.
		if(invScript.aimCancel)
		{
			animator.SetFloat("multiplier", 0.5f);
			invScript.aimCancel = false;
		}
	}
}
