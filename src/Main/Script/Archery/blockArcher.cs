using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Carries no behaviour; Start and Update are empty.
/// </summary>
public class blockArcher : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
