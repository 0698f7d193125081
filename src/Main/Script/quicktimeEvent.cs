/*
 * Runs a key-mashing meter. A random key from E, Q, F and R is shown, and each press of it pushes
 * a scrollbar up while the value drains every frame. Filling past 0.75 switches to hard mode, with
 * bigger steps, faster drain and a new key. Reaching 0 reports a failure to the player, while
 * reaching 1 reports success and tells the combat target to stop its special attack.
 */
using UnityEngine;
using UnityEngine.UI;

public class quicktimeEvent : MonoBehaviour {
	public bool endEvent;
	public bool hardness;
	public KeyCode[] keys;
	public string[] keysText;
	public KeyCode activeKey;
	public int keyIndex;
	public float randomKeyChangeT;
	public float changeKeyT;
	// Use this for initialization
	void Start () {
		keys = new KeyCode[4];
		keysText = new string[4];
		keys [0] = KeyCode.E;
		keys [1] = KeyCode.Q;
		keys [2] = KeyCode.F;
		keys [3] = KeyCode.R;

		keysText [0] = "[E]";
		keysText [1] = "[Q]";
		keysText [2] = "[F]";
		keysText [3] = "[R]";
			
		// The integer overload of Random.Range excludes its upper bound, so this gives 2 or 3 and
		// a key index from 0 to 3.
		randomKeyChangeT = Random.Range (2, 4);
		keyIndex = Random.Range (0, 4);
		activeKey = keys [keyIndex];
		GetComponentInChildren<Text> ().text = keysText [keyIndex];
		GetComponentInChildren<Scrollbar> ().value = 0.5f;
	}

	// Update is called once per frame
	void Update () {
		// The timer grows by 20 per second, so the key changes every 0.1 or 0.15 seconds, or every
		// 0.15 or 0.2 seconds in hard mode.
		changeKeyT += 20*Time.deltaTime;
		if (changeKeyT > randomKeyChangeT) {
			resetEvent (0);
		}
		if (hardness == false) {
			if (Input.GetKeyDown (activeKey) == true) {
				GetComponentInChildren<Scrollbar> ().value += 0.04f;
			} else {
				GetComponentInChildren<Scrollbar> ().value -= 5*Time.deltaTime;
			}
		} else {
			if (Input.GetKeyDown (activeKey) == true) {
				GetComponentInChildren<Scrollbar> ().value += 0.06f;
			} else {
				GetComponentInChildren<Scrollbar> ().value -= 7*Time.deltaTime;
			}
		}
		if (GetComponentInChildren<Scrollbar> ().value >= 0.75f && hardness == false) {
			resetEvent (0);
			hardness = true;
		} 
		// The Scrollbar clamps its value to 0–1, which is why these exact-end checks can be
		// reached. Both outcomes reset the meter to 0.5 and return to normal mode.
		if (GetComponentInChildren<Scrollbar> ().value <= 0f) {
			hardness = false;
			GetComponentInChildren<Scrollbar> ().value = 0.5f;
			GameObject.FindGameObjectWithTag ("Player/PlayerRoot").GetComponent<Player> ().quicktimeEventCall (1);
		} 
		if (GetComponentInChildren<Scrollbar> ().value >=1f) {
			hardness = false;
			GetComponentInChildren<Scrollbar> ().value = 0.5f;
			GameObject.FindGameObjectWithTag ("Player/PlayerRoot").GetComponent<Player> ().quicktimeEventCall (2);
			GameObject.FindGameObjectWithTag ("Player/PlayerRoot").GetComponent<combatSystem> ().targetReceived.SendMessage ("stopSpecialAtk");
		}
	}

	public virtual void resetEvent(int finish){
		if (!hardness) {
			randomKeyChangeT = Random.Range (2, 4);
			keyIndex = Random.Range (0, 4);
		} else {
			randomKeyChangeT = Random.Range (3, 5);
			keyIndex = Random.Range (0, 4);
		}
		changeKeyT = 0;
		activeKey = keys [keyIndex];
		GetComponentInChildren<Text> ().text = keysText [keyIndex];
		// Passing 1 ends the event completely and hides the object. Update only ever passes 0,
		// which simply picks a new key.
		if (finish == 1) {
			hardness = false;
			GetComponentInChildren<Scrollbar> ().value = 0.5f;
			gameObject.SetActive (false);
		}
	}
}
