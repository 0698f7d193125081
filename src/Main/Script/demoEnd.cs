using UnityEngine;

public class demoEnd : MonoBehaviour
{
	public float t;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		t += Time.deltaTime;
		// Quits about 5 s after this object becomes active. Application.Quit does nothing in the
		// editor.
		if (t > 5) {
			Application.Quit ();
		}
	}
}
