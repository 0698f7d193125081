/*
 * Runs a third-person camera rig that follows an orbit point on the player, turns with the mouse,
 * and switches between a free camera and a combat camera according to the Animator's "Melee" flag.
 * Each Update reads input, pins the rig to camOrbPosi, applies rotation through rotControl, then
 * blends camGO toward camPosis[0] (free) or camPosis[1] (combat). In FixedUpdate, detectCollision
 * uses linecasts and checkSide to move those two targets toward endPoint when tagged scenery
 * blocks the view, and back toward defaultPosition when the way is clear. When camGO comes within
 * 0.5 units of endPoint, the player's material shaders are swapped, and they are swapped back once
 * it moves away. combatSystem reads stunDownT to end its stun state, and this class only ever
 * increases it.
 */
using UnityEngine;
using System.Linq;

[System.Serializable]
public class cam : MonoBehaviour {
	public Animator animator;
	public GameObject father;
	
	/// <summary>
	/// Raw mouse axes for this frame; mSpeedX and mSpeedY below hold the same values turned into
	/// degrees for this frame.
	/// </summary>
	public float mX;
	public float mY;
	public float mSpeedX;
	public float mSpeedY;
	
	public float smoothSpeed;
	public float scrollSpeed;
	
	/// <summary>
	/// Accumulated camera rotation that rotControl writes to localEulerAngles each frame; rotV3Aux
	/// keeps a copy taken before LeftAlt free-look.
	/// </summary>
	public Vector3 rotV3;
	public Vector3 rotV3Aux;
	
	public float h;
	public float v;
	
	/// <summary>
	/// Yaw, in degrees, that the player is turned to while moving; it is captured from the camera
	/// on frames without LeftAlt.
	/// </summary>
	public float lockView;
	public bool  altPressed;
	
	public GameObject camGO;
	public GameObject[] camPosis;
	public GameObject camOrbPosi;
	
	public Transform[] combatPoint;
	
	public bool resetCam;
	public float resetCamT;
	
	/// <summary>
	/// Two-slot hit buffer shared by every linecast here: slot 0 holds blocking checks and slot 1
	/// holds return-path checks.
	/// </summary>
	public RaycastHit[] hit;
	public Transform[] startPoint;
	public Transform endPoint;
	public Transform[] safePoint;
	
	public Transform[] defaultPosition;
	public Transform[] defaultPosiSafe;
	
	public Transform[] sidePoint;
	public Transform[] safeSideP;
	
	public float stunDownT;
	
	/// <summary>
	/// The player's renderers and their materials, gathered once so the shader swap in Update can
	/// change all of them.
	/// </summary>
	public Renderer[] rends;
	public Material[] mats;
	/// <summary>
	/// True while the near-camera shaders are in place; it makes each swap run only once per
	/// crossing of the 0.5 distance.
	/// </summary>
	public bool clearVision;
	
	
	public  void    Start () {
		
		father = GameObject.FindGameObjectWithTag("Player/PlayerRoot");
		animator = father.GetComponent<Animator>();
		
		hit = new RaycastHit[2];
		stunDownT = 1.5f;
		
		rends = GameObject.FindGameObjectWithTag("Player/PlayerRoot").GetComponentsInChildren<Renderer>();
		
		// Concat needs mats to be non-null at start. Renderers tagged "Weapon/PC/DamageEnemy" are
		// left out, so their shaders never change.
		for(int j = 0; j < rends.Length; j++) {
			if(rends[j].transform.tag != "Weapon/PC/DamageEnemy") {
				mats = mats.Concat(rends[j].materials).ToArray();
			}
		}
		
		rotV3 = transform.localEulerAngles;
	}
	
	/// <summary>
	/// Collision handling runs on the physics step and moves only the camPosis targets; Update then
	/// blends camGO toward them.
	/// </summary>
	public  void    FixedUpdate () {
		detectCollision();
	}
	
	public  void    Update () {
		h = Input.GetAxis("Horizontal");
		v = Input.GetAxis("Vertical");
		
		mX = Input.GetAxis("Mouse X");
		mY = Input.GetAxis("Mouse Y");
		
		// Scales the axis to degrees: with mX = 0.5 and deltaTime 0.016, the result is 0.5 * 120 *
		// 0.016 = 0.96 degrees of yaw. Y is negated so that moving the mouse up lowers the pitch
		// angle.
		mSpeedX = mX * 120 * Time.deltaTime;
		mSpeedY = -mY * 120 * Time.deltaTime;
		
		// Used directly as a Lerp factor: an axis of 0.1 at deltaTime 0.016 gives 0.048, which
		// moves the zoom point 4.8% of the way.
		scrollSpeed = Input.GetAxis("Mouse ScrollWheel") * 30 * Time.deltaTime;
		
		// The rig is placed on the orbit point before rotControl runs, so the rotation always
		// pivots around that point.
		transform.position = camOrbPosi.transform.position;
		rotControl();
		

		
		if(!animator.GetBool("Melee")) {// if the character is not in combat mode
			
			if(Input.GetMouseButtonDown(2) && !resetCam) {// click the middle Mouse button to reset the camera position
				resetCam = true;
				rotV3 = new Vector3(0, camOrbPosi.transform.eulerAngles.y, 0);// the camera resets to the same rotation as the character
			}
			// The reset lasts about one second; during it the free camera's default point eases
			// toward defaultPosiSafe[0] at a factor of 5 * deltaTime.
			if(resetCam) {
				defaultPosition[0].transform.position = Vector3.Lerp(defaultPosition[0].transform.position, defaultPosiSafe[0].position, 5 * Time.deltaTime);// lerp the camera position to the default safe position
				resetCamT += Time.deltaTime;
				if(resetCamT >= 1) {
					resetCamT = 0;
					resetCam = false;
				}
			}
			
			
			// Only applies while the player moves, the Player component is enabled and the player
			// is not stunned; otherwise the Alt state is cleared.
			if((v != 0 && father.GetComponent<Player>().enabled && !father.GetComponent<combatSystem>().stun) || (h != 0 && father.GetComponent<Player>().enabled && !father.GetComponent<combatSystem>().stun)) {
				if(!Input.GetKey(KeyCode.LeftAlt) && !father.GetComponent<Player>().jumpFlag) {
					// On the first moving frame after LeftAlt is released, the camera yaw goes
					// back to lockView and rotV3 is restored, so the free-look angle is dropped.
					if(altPressed) {
						
						Vector3 camEuler = transform.eulerAngles;
						camEuler.y = lockView;
						transform.eulerAngles = camEuler;
						altPressed = false;
						rotV3 = rotV3Aux;
					}
					else {
						// Outside free-look, the current camera yaw and rotation are recorded each
						// frame so they can be restored after the next LeftAlt.
						lockView = transform.eulerAngles.y;
						rotV3Aux = rotV3;
					}
					
					Vector3 fatherEuler = father.transform.eulerAngles;
					fatherEuler.y = lockView;
					father.transform.eulerAngles = fatherEuler;
				}
				else {
					// While LeftAlt is held or the player is jumping, the player keeps the last
					// recorded heading and the camera turns on its own. altPressed marks that a
					// restore is due.
					Vector3 fatherEuler = father.transform.eulerAngles;
					fatherEuler.y = lockView;
					father.transform.eulerAngles = fatherEuler;
					altPressed = true;
				}
			}
			else { altPressed = false; }
			
			

			// camPosis[0] is the point that detectCollision pulls in or lets out, so this blend
			// carries the collision result to the visible camera.
			camGO.transform.position = Vector3.Lerp(camGO.transform.position, camPosis[0].transform.position, 5 * Time.deltaTime);
			camGO.transform.rotation = Quaternion.Lerp(camGO.transform.rotation, camPosis[0].transform.rotation, 5 * Time.deltaTime);
			// rotate the camera, giving it a sense of direction to the character
			
			if(Input.GetAxis("Mouse ScrollWheel") > 0) {// if the player is scrolling the wheel, the camera move in a direction and change the opposite point
				// Scrolling up pulls the zoom point toward defaultPosiSafe[1], and scrolling down
				// pulls it toward defaultPosiSafe[2]. Both use a positive factor taken from
				// scrollSpeed.
				defaultPosition[0].transform.position = Vector3.Lerp(defaultPosition[0].transform.position, defaultPosiSafe[1].position, scrollSpeed);
			}
			if(Input.GetAxis("Mouse ScrollWheel") <0) {
				// scrollSpeed is negative here, so it is negated to give a forward Lerp factor.
				defaultPosition[0].transform.position = Vector3.Lerp(defaultPosition[0].transform.position, defaultPosiSafe[2].position, -scrollSpeed);
			}


		}
		else {
			if(!father.GetComponent<combatSystem>().stun && !father.GetComponent<Player>().jumpFlag) {// if the character is in combat mode
				// In combat, the camera yaw follows camOrbPosi, and rotV3.y is kept equal so that
				// rotControl does not pull it back. Mouse X turns the player instead.
				Vector3 camEuler = transform.eulerAngles;
				camEuler.y = camOrbPosi.transform.eulerAngles.y;
				transform.eulerAngles = camEuler;
				rotV3.y = camOrbPosi.transform.eulerAngles.y;
				Vector3 fatherEuler = father.transform.eulerAngles;
				fatherEuler.y = father.transform.eulerAngles.y + mSpeedX;
				father.transform.eulerAngles = fatherEuler;
			}
			
			// Aiming moves the combat default point onto combatPoint[2] and blends at 20 per
			// second instead of 10, so the camera closes in faster.
			if(animator.GetBool("aim")) {
				smoothSpeed = 20 * Time.deltaTime;
				defaultPosition[1].transform.position = combatPoint[2].position;
			}
			else {
				smoothSpeed = 10 * Time.deltaTime;
				defaultPosition[1].transform.position = defaultPosiSafe[3].position;
			}
			
			camGO.transform.position = Vector3.Lerp(camGO.transform.position, camPosis[1].transform.position, smoothSpeed);
			camGO.transform.rotation = Quaternion.Lerp(camGO.transform.rotation, camPosis[1].transform.rotation, smoothSpeed);
			
			// While in combat, the free camera's default point keeps easing back to
			// defaultPosiSafe[0].
			defaultPosition[0].transform.position = Vector3.Lerp(defaultPosition[0].transform.position, defaultPosiSafe[0].position, 5 * Time.deltaTime);
		}
		
		// While stunned on the ground, stunDownT counts up and mouse X turns the camera.
		// combatSystem clears the stun once the count reaches 1.5 and no special attack is
		// running.
		if(father.GetComponent<combatSystem>().stun && !father.GetComponent<Player>().jumpFlag) {
			stunDownT += Time.deltaTime;
			rotV3.y += mSpeedX;
		}
		
		int i = 0;
		// Near endPoint, "Toon/Lit" materials become legacy transparent diffuse and all others
		// become "Standard". Past 0.5 units, "Standard" materials become "Toon/Lit Outline" and
		// all others become "Toon/Lit".
		if(Vector3.Distance(camGO.transform.position, endPoint.position) < 0.5f  && !clearVision) {
			for(i = 0; i < mats.Length; i++) {
				if(mats[i].shader.name != "Toon/Lit") {
					mats[i].shader = Shader.Find("Standard");
				}
				else {
					mats[i].shader = Shader.Find("Legacy Shaders/Transparent/Diffuse");
				}
			}
			clearVision = true;
		}
		else if(Vector3.Distance(camGO.transform.position, endPoint.position) >= 0.5f  && clearVision) {
			for(i = 0; i < mats.Length; i++) {
				if(mats[i].shader.name != "Standard") {
					mats[i].shader = Shader.Find("Toon/Lit");
				}
				else {
					mats[i].shader = Shader.Find("Toon/Lit Outline");
				}
			}
			clearVision = false;
		}
	}
	
	/// <summary>
	/// For each camera (0 free, 1 combat), the first check pulls its target toward endPoint when
	/// blocked, and the second lets it ease back to its default. The two checks are independent, so
	/// both can move the target in the same step.
	/// </summary>
	public  void    detectCollision () {
		if((Physics.Linecast (startPoint[0].position, endPoint.position, out hit[0]) && hit[0].transform.tag == "Scenario/Scenario")
		   || (Physics.Linecast (startPoint[0].position, endPoint.position, out hit[0]) && hit[0].transform.tag == "Scenario/Floor")
		   || checkSide(0)) {//if using the isom. camera and detect any collision bewtween the raycasts
			camPosis[0].transform.position = Vector3.Lerp(camPosis[0].transform.position, endPoint.position, 10 * Time.fixedDeltaTime);
		}
		// The way back counts as clear only when no collider of any tag lies between endPoint and
		// safePoint[0] and checkSide(2) finds nothing.
		if((camPosis[0].transform.position != defaultPosition[0].position) && !Physics.Linecast (endPoint.position, safePoint[0].position, out hit[1])
		   && !checkSide(2)) {
			camPosis[0].transform.position = Vector3.Lerp(camPosis[0].transform.position, defaultPosition[0].position, 10 * Time.fixedDeltaTime);
		}
		// The combat camera follows the same steps with its own points, pulling in at 6 per second
		// and easing back at 5.
		if((Physics.Linecast (startPoint[1].position, endPoint.position, out hit[0]) && hit[0].transform.tag == "Scenario/Scenario")
		   || (Physics.Linecast (startPoint[1].position, endPoint.position, out hit[0]) && hit[0].transform.tag == "Scenario/Floor")
		   || checkSide(1)) {
			camPosis[1].transform.position = Vector3.Lerp(camPosis[1].transform.position, endPoint.position, 6 * Time.fixedDeltaTime);
		}
		if((camPosis[1].transform.position != defaultPosition[1].position) && !Physics.Linecast (endPoint.position, safePoint[1].position, out hit[1])
		   && !checkSide(3)) {
			camPosis[1].transform.position = Vector3.Lerp(camPosis[1].transform.position, defaultPosition[1].position, 5 * Time.fixedDeltaTime);
		}
	}//end detect collision function
	
	/// <summary>
	/// Types 0 and 1 test the free and combat cameras for blocking; types 2 and 3 run the same
	/// first test but check the return path against safeSideP. Any other value returns false. Only
	/// hits tagged "Scenario/Scenario" or "Scenario/Floor" count.
	/// </summary>
	public   bool       checkSide (int camType) {
		int i = 0;
		bool ret = false;
		
		if(camType == 0) {
			if(Physics.Linecast(sidePoint[0].position, sidePoint[1].position, out hit[0]) && hit[0].transform.tag == "Scenario/Scenario" ||
			   Physics.Linecast(sidePoint[0].position, sidePoint[1].position, out hit[0]) && hit[0].transform.tag == "Scenario/Floor" ||
			   Physics.Linecast(sidePoint[2].position, sidePoint[3].position, out hit[0]) && hit[0].transform.tag == "Scenario/Scenario" ||
			   Physics.Linecast(sidePoint[2].position, sidePoint[3].position, out hit[0]) && hit[0].transform.tag == "Scenario/Floor") {
				ret = true;
			}
			else {
				// When neither cross line between side points is blocked, lines from the camera
				// start to each of the four side points are tested, stopping at the first tagged
				// hit.
				for(i = 0; i < 4; i++) {
					if(Physics.Linecast(startPoint[0].position, sidePoint[i].position, out hit[0]) && hit[0].transform.tag == "Scenario/Scenario" 
					   || Physics.Linecast(startPoint[0].position, sidePoint[i].position, out hit[0]) && hit[0].transform.tag == "Scenario/Floor") {
						ret = true;
						break;
					}
				}
			}
		}
		if(camType == 1) {
			if(Physics.Linecast(sidePoint[4].position, sidePoint[5].position, out hit[0]) && hit[0].transform.tag == "Scenario/Scenario" ||
			   Physics.Linecast(sidePoint[4].position, sidePoint[5].position, out hit[0]) && hit[0].transform.tag == "Scenario/Floor" ||
			   Physics.Linecast(sidePoint[6].position, sidePoint[7].position, out hit[0]) && hit[0].transform.tag == "Scenario/Scenario" ||
			   Physics.Linecast(sidePoint[6].position, sidePoint[7].position, out hit[0]) && hit[0].transform.tag == "Scenario/Floor") {
				ret = true;
			}
			else {
				for(i = 4; i < 8; i++) {
					if(Physics.Linecast(startPoint[1].position, sidePoint[i].position, out hit[0]) && hit[0].transform.tag == "Scenario/Scenario" 
					   || Physics.Linecast(startPoint[1].position, sidePoint[i].position, out hit[0]) && hit[0].transform.tag == "Scenario/Floor") {
						ret = true;
						break;
					}
				}
			}
		}
		if(camType == 2) {
			if(Physics.Linecast(sidePoint[0].position, sidePoint[1].position, out hit[0]) && hit[0].transform.tag == "Scenario/Scenario" ||
			   Physics.Linecast(sidePoint[0].position, sidePoint[1].position, out hit[0]) && hit[0].transform.tag == "Scenario/Floor" ||
			   Physics.Linecast(sidePoint[2].position, sidePoint[3].position, out hit[0]) && hit[0].transform.tag == "Scenario/Scenario" ||
			   Physics.Linecast(sidePoint[2].position, sidePoint[3].position, out hit[0]) && hit[0].transform.tag == "Scenario/Floor") {
				ret = true;
			}
			else {
				// This uses safeSideP and hit[1] instead, so it tests the path back to the default
				// position.
				for(i = 0; i < 4; i++) {
					if(Physics.Linecast(startPoint[0].position, safeSideP[i].position, out hit[1]) && hit[1].transform.tag == "Scenario/Scenario" 
					   || Physics.Linecast(startPoint[0].position, safeSideP[i].position, out hit[1]) && hit[1].transform.tag == "Scenario/Floor") {
						ret = true;
						break;
					}
				}
			}
		}
		if(camType == 3) {
			if(Physics.Linecast(sidePoint[4].position, sidePoint[5].position, out hit[0]) && hit[0].transform.tag == "Scenario/Scenario" ||
			   Physics.Linecast(sidePoint[4].position, sidePoint[5].position, out hit[0]) && hit[0].transform.tag == "Scenario/Floor" ||
			   Physics.Linecast(sidePoint[6].position, sidePoint[7].position, out hit[0]) && hit[0].transform.tag == "Scenario/Scenario" ||
			   Physics.Linecast(sidePoint[6].position, sidePoint[7].position, out hit[0]) && hit[0].transform.tag == "Scenario/Floor") {
				ret = true;
			}
			else {
				for(i = 4; i < 8; i++) {
					if(Physics.Linecast(startPoint[1].position, safeSideP[i].position, out hit[1]) && hit[1].transform.tag == "Scenario/Scenario" 
					   || Physics.Linecast(startPoint[1].position, safeSideP[i].position, out hit[1]) && hit[1].transform.tag == "Scenario/Floor") {
						ret = true;
						break;
					}
				}
			}
		}
		
		return ret;
	}//end check collision side
	
	/// <summary>
	/// Pitch always builds up from mouse Y. Only the free camera also adds yaw from mouse X,
	/// because in combat the yaw is set from camOrbPosi in Update.
	/// </summary>
	public   void       rotControl () {
		rotV3.x += mSpeedY;
		
		if(!animator.GetBool("Melee")) {
			rotV3.y += mSpeedX;
			rotV3.x = Mathf.Clamp(rotV3.x, -80, 60);
		}
		else {// if is in combat mode
			// In combat, the clamped pitch is also copied to combatPoint[0], so that point tilts
			// with the camera.
			rotV3.x = Mathf.Clamp(rotV3.x, -80, 80);// the camera can be rotate more x axis now
			combatPoint[0].transform.localEulerAngles = new Vector3(rotV3.x, 0, 0);
		}
		
		transform.localEulerAngles = rotV3;
	}
}
