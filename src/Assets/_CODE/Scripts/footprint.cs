/*
 * Removes each spawned footprint object thirty seconds after it starts.
 */
using UnityEngine;

[System.Serializable]
public class footprint : MonoBehaviour
{
	public virtual void  Start ()
	{
		Destroy(gameObject, 30);
	}
}
