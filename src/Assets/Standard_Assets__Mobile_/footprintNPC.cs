/*
 * Places footprint decals under an NPC's feet. Start gathers child transforms tagged as foot
 * colliders into a two-slot array. Footstep takes a side index and casts a ray 1 unit down from
 * that foot. If the ray hits a wall- or floor-tagged surface, it spawns a print aligned to the
 * surface normal and turned opposite the body's heading.
 */
using UnityEngine;

public class footprintNPC : MonoBehaviour {
	
	public Transform[] foot;
	public int i;
	public int c;


	public RaycastHit hit;
	public GameObject footprintPF;
	public GameObject footprintGO;

	// Use this for initialization
	void  Start(){
		this.foot = new Transform[2];
		Transform[]children = GetComponentsInChildren<Transform>();
		// c counts matches, so the first tagged transform fills slot 0 and the second slot 1. The
		// search also includes this object itself.
		for(this.i=0; this.i < children.Length; this.i++) if (children[this.i].tag == "NPC/FootCollider"){foot[c] = children[this.i]; this.c++;};
		
	}

	
	// Update is called once per frame
	void  Update(){}
	
	// Footstep is called by animation events in the animation clips
	void  Footstep( int side){
		// Side 0 uses foot 0, and any other value uses foot 1.
		if (side == 0) {
			// The second raycast runs only when the first misses or hits a non-wall, and hit holds
			// the last cast's result.
			if(Physics.Raycast(foot[0].position, -transform.up, out hit, 1) && hit.transform.tag == "Scenario/Wall" || Physics.Raycast(foot[0].position, -transform.up, out hit, 1) && hit.transform.tag == "Scenario/Floor"){
				footprintGO = Instantiate(footprintPF, hit.point, foot[0].rotation);
				footprintGO.transform.rotation = Quaternion.FromToRotation(footprintPF.transform.up,hit.normal);
				Vector3 angles = footprintGO.transform.eulerAngles;
				// Example: a body yaw of 90 gives a print yaw of -90, which is 270.
				angles.y = transform.eulerAngles.y-180;
				footprintGO.transform.eulerAngles = angles;
				
				footprintGO = null;
			};
			return;
		} else {
			if(Physics.Raycast(foot[1].position, -transform.up, out hit, 1) && hit.transform.tag == "Scenario/Wall" || Physics.Raycast(foot[1].position, -transform.up, out hit, 1) && hit.transform.tag == "Scenario/Floor"){
				footprintGO = Instantiate(footprintPF, hit.point, foot[1].rotation);
				footprintGO.transform.rotation = Quaternion.FromToRotation(footprintPF.transform.up,hit.normal);
				Vector3 angles = footprintGO.transform.eulerAngles;
				angles.y = transform.eulerAngles.y-180;
				footprintGO.transform.eulerAngles = angles;
				
				Vector3 scale = footprintGO.transform.localScale;
				// Negating x mirrors the same prefab so it reads as the other foot.
				scale.x = -footprintGO.transform.localScale.x; //equaliza side
				footprintGO.transform.localScale = scale;
				
				footprintGO = null;
			};
			return;
		};	
	}
}
