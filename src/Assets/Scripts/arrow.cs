/*
 * Makes a fired projectile turn toward its velocity and stick on contact by freezing its Rigidbody
 * and disabling its collider. The FreezeAll constraint marks the stuck state, which every method
 * checks before acting. It destroys itself 60 s after Start.
 */
using System;
using UnityEngine;

[Serializable]
public class arrow : MonoBehaviour
{
	public Rigidbody rb;
	public RaycastHit hit;
	public Vector3 hitDir;
	
	public virtual void Start()
	{
		rb = GetComponent<Rigidbody>();
		
		Destroy(gameObject, 60);
	}
	
	public virtual void Update()
	{
		if(rb.constraints != RigidbodyConstraints.FreezeAll)
			transform.forward = Vector3.Slerp(transform.forward, rb.velocity.normalized, 3*Time.deltaTime);
	}
	
	public virtual void FixedUpdate(){
		// Only while descending and free, short rays forward (0.25) and forward-down (0.1) that
		// hit Scenario or Floor surfaces stick the arrow.
		if(rb.velocity.y <= 0)
		if(rb.constraints != RigidbodyConstraints.FreezeAll)
		{
			hitDir = Vector3.Normalize(transform.forward + -transform.up);
			
			if(Physics.Raycast(transform.position, transform.forward, out hit, 0.25f) && hit.transform.tag == "Scenario/Scenario" || Physics.Raycast(transform.position, transform.forward, out hit, 0.25f) && hit.transform.tag == "Scenario/Floor" || Physics.Raycast(transform.position, hitDir, out hit, 0.1f) && hit.transform.tag == "Scenario/Scenario" || Physics.Raycast(transform.position, hitDir, out hit, 0.1f) && hit.transform.tag == "Scenario/Floor")
			{
				GetComponentInChildren<Collider>().enabled = false;
				GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
			}
		}
	}
	
	public virtual void OnTriggerEnter(Collider other)
	{
		if(GetComponent<Rigidbody>().constraints != RigidbodyConstraints.FreezeAll)
		{
			if(other.transform.tag == "Scenario/Scenario" || other.transform.tag == "Scenario/Floor" || other.transform.tag == "Scenario/Wall")
			{
				GetComponentInChildren<Collider>().enabled = false;
				GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
			}
			
			// A hit on an NPC also parents the arrow to it, so it moves with that NPC.
			if(other.tag == "Entity/NPC")
			{
				GetComponentInChildren<Collider>().enabled = false;
				GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
				transform.parent = other.transform;
			}
		}
	}
}
