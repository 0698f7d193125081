/*
 * Builds the objects of a scene whenever Engine loads one: scene 1 holds a single demo-end object,
 * and every other number gets the tutorial level. The level is built in dependency order. First
 * come the scenery and configuration, then the canvas whose quick-time panel the player needs, the
 * inactive prefabs, and the player. After them come the camera rig that reads the player's
 * skeleton, the enemies that point at the player, and last the tutorial with its trigger boxes and
 * guide NPCs. make places each object by local position under an optional parent, and box adds the
 * colliders. AddComponent wakes a script at once when its object is active, so its Awake runs
 * before the fields set on the following lines.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

// The host's part that Unity's scene files would do: the objects of scene 0 (the tutorial level) and scene 1
// (demo end), with the real scripts and every inspector field they read. The route runs along +Z from the start.
public static class scenes {
	public static void build(int scene) {
		// Any scene number other than 1 builds the tutorial level.
		if (scene == 1) {
			make("Demo end", null, 0, 0, 0).AddComponent<demoEnd>();
			return;
		}
		scenery();
		make("Configuration", null, 0, 0, 0, "Configuration").AddComponent<configuration>();
		GameObject quicktime = canvas();

		// Prefabs lie under an inactive holder, so that only their copies live.
		GameObject prefabs = make("[Prefabs]", null, 0, -100, 0);
		// An inactive holder keeps the prefabs' scripts from waking or running; a copy made by
		// Instantiate has no parent, so it comes out active.
		prefabs.SetActive(false);
		GameObject arrowPF = arrowPrefab("Arrow", prefabs, "Weapon/PC/Arrow");
		// Disabled here, so copies start with the script disabled as well.
		arrowPF.AddComponent<arrow>().enabled = false;
		GameObject archerArrowPF = arrowPrefab("Archer arrow", prefabs, "Weapon/NPC/Arrow");
		archerArrowPF.AddComponent<arrowArcher>().enabled = false;
		GameObject footprintPF = make("Footprint", prefabs, 0, 0, 0);
		footprintPF.AddComponent<footprint>();

		GameObject player = makePlayer(quicktime, arrowPF, footprintPF);
		cameraRig(player);

		// Along the route: NPC0 at z 25 facing +Z, NPC1 at z 100 turned back toward the start, the
		// archers side by side at z 230 and 235, and the punisher at z 320.
		GameObject npc0 = swordsman("NPC0", 0, 25, 0, player, footprintPF);
		GameObject npc1 = swordsman("NPC1", 0, 100, 180, player, footprintPF);
		GameObject archer0 = archer("Archer0", -5, 230, archerArrowPF, footprintPF);
		GameObject archer1 = archer("Archer1", 5, 235, archerArrowPF, footprintPF);
		punisher(player, footprintPF);

		GameObject tutorialGO = make("Tutorial", null, 0, 0, 0);
		string[] objectives = { "objective0_coll", "objective1_coll", "objective2_coll", "objective2.5_coll", "objective3_coll", "objective4_coll", "objective4.5_coll", "objective5_coll" };
		// Z of each objective box, paired by index with the names above: objective2.5_coll stands
		// at z 160.
		float[] at = { 10, 50, 150, 160, 168, 260, 270, 380 };
		for (int i = 0; i < objectives.Length; i++) {
			GameObject o = make(objectives[i], tutorialGO, 0, 0, at[i]);
			// Layer 2 keeps these boxes out of raycasts.
			o.layer = 2;
			// 40 wide, 4 high and 2 deep, with the centre 2 up, so each trigger spans the route
			// from the floor to y 4.
			box(o, 40, 4, 2, 2, true);
			o.AddComponent<objectiveCollider>();
		}
		// The two swordsmen come first, then the two archers.
		tutorialGO.AddComponent<tutorial>().guideNPC = new[] { npc0, npc1, archer0, archer1 };

		make("(player marker)", null, 0, 5, 0).AddComponent<followPlayerPosi>();
		make("Barrel", null, 3, 0, 12).AddComponent<startRandRot>();
	}

	static GameObject make(string name, GameObject parent, float x, float y, float z, string tag = "Untagged") {
		var g = new GameObject(name) { tag = tag };
		if (parent != null)
			g.transform.parent = parent.transform;
		// Position is local to the parent, and rotation is reset, so callers that want a heading
		// set it afterwards.
		g.transform.localPosition = new Vector3(x, y, z);
		g.transform.localRotation = Quaternion.identity;
		return g;
	}

	// A box collider whose centre stands centreY above its object.
	static Collider box(GameObject g, float x, float y, float z, float centreY = 0, bool trigger = false, bool on = true) {
		// This Collider takes a size and a centre, as a box does.
		Collider c = g.AddComponent<Collider>();
		c.size = new Vector3(x, y, z);
		c.center = new Vector3(0, centreY, 0);
		c.isTrigger = trigger;
		c.enabled = on;
		return c;
	}

	// The floor along the whole route (top at y 0), a thin wall and a low overhang near the start, and behind it, off
	// the route, a low wall block that a jump lands on.
	static void scenery() {
		// Centre y -0.5 and height 1 put the top at 0; centre z 195 and length 450 run it from z
		// -30 to 420, past the last objective at 380.
		box(make("Floor", null, 0, -0.5f, 195, "Scenario/Floor"), 60, 1, 450);
		// The wall stands from y 0 to 3 at x -7. The overhang at x 7 spans y 1.3 to 1.5, under the
		// top of the standing collider (1.8) but over the crouched one (1.2).
		box(make("Wall", null, -7, 1.5f, 4.5f, "Scenario/Scenario"), 4, 3, 0.1f);
		box(make("Overhang", null, 7, 1.4f, 4.5f, "Scenario/Scenario"), 4, 0.2f, 3);
		// Spans y 0 to 0.4, 3 behind the start.
		box(make("Low wall", null, 4, 0.2f, -3, "Scenario/Wall"), 2, 0.4f, 2);
	}

	// The HUD, the objective and tutorial texts, and the inactive quick-time panel, which it returns.
	static GameObject canvas() {
		GameObject canvasGO = make("Canvas", null, 0, 0, 0);
		// With hud set, each bar gets the info text that the host reads as "Canvas/HP bar/HP
		// info".
		bars(canvasGO, true);
		Text objective = make("[Objective]", canvasGO, 0, 0, 0).AddComponent<Text>();
		objective.text = "OBJECTIVE: Reach the end of the training ground.";
		// The tutorial text sits on a child named Text, not on [Tutorial] itself.
		make("Text", make("[Tutorial]", canvasGO, 0, 0, 0), 0, 0, 0).AddComponent<Text>();
		GameObject quicktime = make("Quick time event", canvasGO, 0, 0, 0);
		// Deactivated before its script is added, so that script is not woken until the panel is
		// shown.
		quicktime.SetActive(false);
		quicktime.AddComponent<quicktimeEvent>();
		make("Key", quicktime, 0, 0, 0).AddComponent<Text>();
		make("Bar", quicktime, 0, 0, 0).AddComponent<Scrollbar>();
		return quicktime;
	}

	/// <summary>
	/// Enemy bars pass false and get only the two scrollbars per stat.
	/// </summary>
	static void bars(GameObject parent, bool hud) {
		foreach (string stat in new[] { "HP", "Stamina" }) {
			GameObject bar = make(stat + " bar", parent, 0, 0, 0);
			bar.AddComponent<Scrollbar>();
			if (hud)
				make(stat + " info", bar, 0, 0, 0).AddComponent<Text>();
			make(stat + " bar_recovery", bar, 0, 0, 0).AddComponent<Scrollbar>();
			if (hud)
				make("Sliding Area", bar, 0, 0, 0);
		}
	}

	// Held still until shot; its trigger is off until then.
	static GameObject arrowPrefab(string name, GameObject holder, string tag) {
		GameObject a = make(name, holder, 0, 0, 0);
		Rigidbody body = a.AddComponent<Rigidbody>();
		body.mass = 2;
		// FreezeAll holds it still; the hitbox below is a trigger that starts switched off.
		body.constraints = RigidbodyConstraints.FreezeAll;
		// The tag goes on the hitbox child, not on the arrow root.
		box(make("(arrow hitbox)", a, 0, 0, 0, tag), 0.6f, 0.6f, 0.6f, 0, true, false);
		return a;
	}

	// The player stands with its feet at y 0; its rays start inside its own colliders, which they therefore miss.
	static GameObject makePlayer(GameObject quicktime, GameObject arrowPF, GameObject footprintPF) {
		GameObject p = make("Player", null, 0, 0, 0, "Player/PlayerRoot");
		p.AddComponent<Animator>();
		p.AddComponent<Rigidbody>().mass = 2;
		p.AddComponent<Player>().quicktimeEventGO = quicktime;
		combatSystem combat = p.AddComponent<combatSystem>();
		Inventory inventory = p.AddComponent<Inventory>();
		p.AddComponent<effectSetup>().footprintPF = footprintPF;

		make("(walkRayPoint)", p, 0, 0.3f, 0);
		GameObject skeleton = make("Skeleton", p, 0, 0, 0);
		make("(jumpRayPoint)", skeleton, 0, 1, 0);
		make("(camOrb default)", skeleton, 0, 1.6f, 0);
		GameObject main = make("Main", skeleton, 0, 1, 0);
		make("[archer_point]", main, 0, 0.3f, 0);
		inventory.arrowPF = arrowPF;
		inventory.arrowPosi = make("(arrow posi)", main, 0.2f, 0.4f, 0.6f).transform;

		// The standing box spans y 0 to 1.8 and the crouched one 0 to 1.2; both start enabled.
		box(make("(standing collider)", p, 0, 0, 0, "Player/PlayerCollider"), 0.6f, 1.8f, 0.6f, 0.9f);
		box(make("(crouched collider)", p, 0, 0, 0, "Player/PlayerCollider"), 0.6f, 1.2f, 0.6f, 0.6f);
		box(make("(foot L)", p, -0.15f, 0.1f, 0, "Player/FootCollider"), 0.12f, 0.2f, 0.25f);
		box(make("(foot R)", p, 0.15f, 0.1f, 0, "Player/FootCollider"), 0.12f, 0.2f, 0.25f);
		GameObject body = make("(body)", p, 0, 0, 0, "Player");
		// A trigger a little wider than the standing box.
		box(body, 0.8f, 1.8f, 0.8f, 0.9f, true);
		body.AddComponent<damagePlayer>();
		box(make("(Block collider)", p, 0, 1.2f, 0.6f, "Weapon/PC/Block"), 1, 1.2f, 0.4f, 0, true, false);

		combat.weapon = make("Sword", p, 0.3f, 1.2f, 1, "Weapon/PC/DamageEnemy");
		// The drawn sword starts inactive with its collider off, while the sheathed one stays
		// active.
		combat.weapon.SetActive(false);
		box(combat.weapon, 0.3f, 0.3f, 1.2f, 0, true, false);
		combat.weapon.AddComponent<weapon>();
		combat.staticWeapon = make("Sheathed sword", p, -0.2f, 0.9f, -0.2f);
		combat.bow = make("Bow", p, 0.2f, 1.3f, 0.4f);
		// Likewise the bow starts inactive, while the slung bow stays active.
		combat.bow.SetActive(false);
		combat.bow.AddComponent<Animator>();
		combat.bow.AddComponent<bow>();
		// Turned 90 degrees about Y, so this point's forward runs along the bow's X axis.
		make("(bow_ray)", combat.bow, 0, 0, 0.1f).transform.localEulerAngles = new Vector3(0, 90, 0);
		combat.staticBow = make("Slung bow", p, 0.2f, 1.2f, -0.2f);

		GameObject quiver = make("Quiver", p, -0.2f, 1.3f, -0.2f);
		quiver.AddComponent<arrowBag>();
		GameObject bag = make("Arrow bag", quiver, 0, 0, 0);
		// Sixteen child objects, Arrow1 to Arrow16.
		for (int i = 1; i <= 16; i++)
			make("Arrow" + i, bag, 0, 0, 0);
		// One material named Body, with the Toon/Lit shader.
		make("Mesh", p, 0, 0, 0).AddComponent<Renderer>().materials = new[] { new Material(Shader.Find("Toon/Lit")) { name = "Body" } };
		return p;
	}

	// The camera rig turns about the orbit point; its points stand behind it (default) and over the shoulder (combat).
	// The combat pivot hangs under the orbit point, which turns with the player's yaw only: cam pitches it itself.
	static void cameraRig(GameObject player) {
		// The rig starts at y 1.6, the height of the player's orbit point.
		GameObject rig = make("Main Camera", null, 0, 1.6f, 0, "MainCamera");
		cam c = rig.AddComponent<cam>();
		c.camGO = make("Camera", rig, 0, 0.4f, -3.5f);
		make("(look point)", c.camGO, 0, 0, 10);
		c.camOrbPosi = player.transform.Find("Skeleton/(camOrb default)").gameObject;
		// Default points stand 0.4 up and 3.5 behind the rig, and combat points 0.6 right, 0.2 up
		// and 2 behind; each home point matches its camera point.
		GameObject posi = make("(cam posi default)", rig, 0, 0.4f, -3.5f), posiCombat = make("(cam posi combat)", rig, 0.6f, 0.2f, -2);
		GameObject home = make("(default posi)", rig, 0, 0.4f, -3.5f), homeCombat = make("(default posi combat)", rig, 0.6f, 0.2f, -2);
		c.camPosis = new[] { posi, posiCombat };
		c.defaultPosition = new[] { home.transform, homeCombat.transform };
		GameObject pivot = make("(combat pivot)", c.camOrbPosi, 0, 0, 0);
		// The pivot, a look point 10 ahead, and an aim point 0.5 right, 0.1 up and 1.2 behind.
		c.combatPoint = new[] { pivot.transform, make("(combat look)", pivot, 0, 0, 10).transform, make("(combat aim)", pivot, 0.5f, 0.1f, -1.2f).transform };
		// Safe points in this order: default, nearer and lower, farther and higher, and combat.
		c.defaultPosiSafe = new[] { make("(safe default)", rig, 0, 0.4f, -3.5f).transform, make("(safe near)", rig, 0, 0.3f, -2).transform,
			make("(safe far)", rig, 0, 0.6f, -5.5f).transform, make("(safe combat)", rig, 0.6f, 0.2f, -2).transform };
		c.endPoint = make("(end point)", rig, 0, 0, 0).transform;
		c.startPoint = new[] { make("(start)", posi, 0, 0, 0).transform, make("(start)", posiCombat, 0, 0, 0).transform };
		c.safePoint = new[] { make("(safe)", home, 0, 0, 0).transform, make("(safe)", homeCombat, 0, 0, 0).transform };
		c.sidePoint = new Transform[8];
		c.safeSideP = new Transform[8];
		// Offsets of 0.5 left, right, up and down.
		float[,] side = { { -0.5f, 0 }, { 0.5f, 0 }, { 0, 0.5f }, { 0, -0.5f } };
		for (int i = 0; i < 8; i++) {
			// Indices 0 to 3 sit around the default points and 4 to 7 around the combat ones, with
			// offset i % 4: i 5 puts a point 0.5 right of the combat point.
			c.sidePoint[i] = make("(side" + i + ")", i < 4 ? posi : posiCombat, side[i % 4, 0], side[i % 4, 1], 0).transform;
			c.safeSideP[i] = make("(safe side" + i + ")", i < 4 ? home : homeCombat, side[i % 4, 0], side[i % 4, 1], 0).transform;
		}
	}

	// What every enemy has: body, bars, body trigger, block collider, special-move points and feet.
	static GameObject enemy<TDamage, TBlock>(string name, float x, float z, float yaw, float height, GameObject footprintPF)
		where TDamage : MonoBehaviour where TBlock : MonoBehaviour {
		GameObject g = make(name, null, x, 0, z);
		// Set after make, which resets rotation.
		g.transform.eulerAngles = new Vector3(0, yaw, 0);
		g.AddComponent<Animator>();
		g.AddComponent<Rigidbody>().mass = 2;
		g.AddComponent<NavMeshAgent>();
		// The bars float 0.3 above the head.
		bars(make("Canvas 3D", g, 0, height + 0.3f, 0), false);
		GameObject body = make("(body)", g, 0, 0, 0, "Entity/NPC");
		// Width is height / 2.2 and the centre sits at half height: a 1.8 body is about 0.82 wide
		// and spans y 0 to 1.8, and the punisher's 2.6 gives about 1.18.
		box(body, height / 2.2f, height, height / 2.2f, height / 2, true);
		body.AddComponent<TDamage>();
		GameObject block = make("(Block collider)", g, 0, 1.2f, 0.6f, "Weapon/NPC/Block");
		box(block, 1, 1.2f, 0.4f, 0, true, false);
		block.AddComponent<TBlock>();
		// Builds Skeleton/(SP-moves position)/[backstab posi], 0.8 behind; the punisher later adds
		// its own point under the same holder.
		make("[backstab posi]", make("(SP-moves position)", make("Skeleton", g, 0, 0, 0), 0, 0, 0), 0, 0, -0.8f);
		box(make("(foot L)", g, -0.15f, 0.1f, 0, "NPC/FootCollider"), 0.12f, 0.2f, 0.25f);
		box(make("(foot R)", g, 0.15f, 0.1f, 0, "NPC/FootCollider"), 0.12f, 0.2f, 0.25f);
		g.AddComponent<footprintNPC>().footprintPF = footprintPF;
		return g;
	}

	static GameObject swordsman(string name, float x, float z, float yaw, GameObject player, GameObject footprintPF) {
		GameObject g = enemy<damageNPC, blockNPC>(name, x, z, yaw, 1.8f, footprintPF);
		GameObject blade = make("Blade", g, 0.3f, 1.2f, 1, "Weapon/NPC/Sword");
		box(blade, 0.3f, 0.3f, 1.2f, 0, true, false);
		blade.AddComponent<weaponNPC>();
		NPC npc = g.AddComponent<NPC>();
		npc.playerGO = player;
		npc.blade = blade;
		return g;
	}

	static GameObject archer(string name, float x, float z, GameObject arrowPF, GameObject footprintPF) {
		// Archers are built facing back toward the start (yaw 180).
		GameObject g = enemy<damageArcher, blockArcher>(name, x, z, 180, 1.8f, footprintPF);
		GameObject bowGO = make("Bow", g, 0.3f, 1.3f, 0.3f);
		bowGO.AddComponent<Animator>();
		bowGO.AddComponent<bowArcher>();
		// Aim point 5 ahead at y 1.3.
		make("[aimRange]", make("(aimPoint)", g, 0, 1.3f, 5), 0, 0, 0);
		Archer a = g.AddComponent<Archer>();
		a.arrowPF = arrowPF;
		a.arrowPosi = make("(arrow posi)", g, 0.2f, 1.4f, 0.6f).transform;
		return g;
	}

	static void punisher(GameObject player, GameObject footprintPF) {
		GameObject g = enemy<damagePunisher, blockPunisher>("Punisher", 0, 320, 180, 2.6f, footprintPF);
		// A second point, 1.2 ahead, under the holder that enemy made.
		make("[smash down posi]", g.transform.Find("Skeleton/(SP-moves position)").gameObject, 0, 0, 1.2f);
		GameObject pole = make("Pole", g, 0.4f, 1.2f, 1.2f, "Weapon/NPC/Pole");
		box(pole, 0.2f, 0.2f, 1.6f, 0, true, false);
		pole.AddComponent<polePunisher>();
		// A child of the pole, 0.9 along it, so it moves with the pole.
		GameObject hammer = make("Hammer", pole, 0, 0, 0.9f, "Weapon/NPC/Hammer");
		box(hammer, 0.5f, 0.3f, 0.3f, 0, true, false);
		hammer.AddComponent<weaponPunisher>();
		GameObject hand = make("(hand hitbox)", g, 0, 1.2f, 0.8f);
		box(hand, 0.6f, 0.6f, 0.6f, 0, true, false);
		hand.AddComponent<handPunisher>();
		Punisher p = g.AddComponent<Punisher>();
		p.playerGO = player;
		p.weapon = hammer;
	}
}
