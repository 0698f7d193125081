/*
 * Spawns footprint objects under the player's feet. Start caches the two foot transforms from the
 * Player's footCollider array, which needs at least two entries. Footstep casts a one-unit ray
 * down from the chosen foot and places a footprint only on surfaces tagged as wall or floor.
 */
using UnityEngine;

[System.Serializable]
public class effectSetup : MonoBehaviour
{
	public Player				playerScript;
	public Transform[]			foot;
	public RaycastHit			hit;
	public GameObject			footprintPF;
	public GameObject			footprintGO;

	public virtual void  Start ()
	{
		playerScript = GetComponent<Player>();
		foot = new Transform[2];
		foot[0] = playerScript.footCollider[0].transform;
		foot[1] = playerScript.footCollider[1].transform;		
	}

	public virtual void  Update ()
	{
	}

	public virtual void  Footstep ( int side  )
	{
		// Side 0 uses foot 0; any other value uses foot 1.
		if (side == 0) {
			if (Physics.Raycast(foot[0].position, -transform.up, out hit, 1) && hit.transform.tag == "Scenario/Wall" || Physics.Raycast(foot[0].position, -transform.up, out hit, 1) && hit.transform.tag == "Scenario/Floor") {
				footprintGO = Instantiate(footprintPF, hit.point, foot[0].rotation);
				// First aligns the print's up axis to the surface normal, then replaces its yaw
				// with the player's facing turned 180 degrees.
				footprintGO.transform.rotation = Quaternion.FromToRotation(footprintPF.transform.up, hit.normal);
				Vector3 angles = footprintGO.transform.eulerAngles;
				angles.y = transform.eulerAngles.y - 180;
				footprintGO.transform.eulerAngles = angles;
				footprintGO = null;
			}
		} else {
			if (Physics.Raycast(foot[1].position, -transform.up, out hit, 1) && hit.transform.tag == "Scenario/Wall" || Physics.Raycast(foot[1].position, -transform.up, out hit, 1) && hit.transform.tag == "Scenario/Floor") {
				footprintGO = Instantiate(footprintPF, hit.point, foot[1].rotation);
				footprintGO.transform.rotation = Quaternion.FromToRotation(footprintPF.transform.up, hit.normal);
				Vector3 angles = footprintGO.transform.eulerAngles;
				angles.y = transform.eulerAngles.y - 180;
				footprintGO.transform.eulerAngles = angles;
				Vector3 scale = footprintGO.transform.localScale;
				// Negating x mirrors the prefab so the second foot's print is flipped.
				scale.x = -footprintGO.transform.localScale.x;
				footprintGO.transform.localScale = scale;
				footprintGO = null;
			}
		}
	}
}
