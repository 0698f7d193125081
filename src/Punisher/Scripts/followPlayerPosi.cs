using UnityEngine;

public class followPlayerPosi : MonoBehaviour {
	
	public Transform playerGO;
	

	// Use this for initialization
	void  Start(){
		this.playerGO = GameObject.FindGameObjectWithTag("Player/PlayerRoot").transform;
	}
	
	// Update is called once per frame
	void  Update(){
		// Stays 5 units above the player every frame; rotation is not copied.
		transform.position = new Vector3(this.playerGO.position.x,this.playerGO.position.y+5,this.playerGO.position.z);
	}
	
}
