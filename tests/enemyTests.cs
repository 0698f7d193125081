using System;
using UnityEngine;
using Xunit;

public class enemyTests : level {
	static NPC npc1 { get { return get<NPC>("NPC1"); } }
	static Archer archer0 { get { return get<Archer>("Archer0"); } }
	static Punisher punisher { get { return get<Punisher>("Punisher"); } }

	// Frames until the condition holds, at most limit.
	void waitFor(Func<bool> condition, int limit = 6000) {
		for (int i = 0; i < limit && !condition(); i++)
			run("wait 1");
		Assert.True(condition());
	}

	// Job 12: a swordsman sees the player ahead within 40, sprints to it for stamina, attacks close, defends,
	// and dies at HP 0.
	[Fact]
	public void swordsman() {
		run("at Player 0 0 65", "wait 5");
		Assert.True(npc1.seeEnemy);
		Assert.True(npc1.animator.GetBool("Melee"));
		Assert.Equal(5, get<UnityEngine.AI.NavMeshAgent>("NPC1").speed);
		Assert.True(npc1.Stamina < 120);
		// NPC1 starts near z 100, so a smaller z means it moved toward the player at 65.
		Assert.True(at("NPC1").z < 100);
		waitFor(() => npc1.activeAtk != string.Empty);
		Assert.True(Vector3.Distance(at("NPC1"), at("Player")) < 5);
		waitFor(() => npc1.animator.GetBool("block") || npc1.animator.GetFloat("Strafe") != 0);
		run("event NPC1 specialAtkDamage", "wait 1");
		Assert.True(npc1.animator.GetBool("death"));
		Assert.False(find("NPC1/Canvas 3D").activeSelf);
		Assert.False(get<UnityEngine.AI.NavMeshAgent>("NPC1").enabled);
		Assert.False(npc1.enabled);
	}

	// The enemies see within their range (40, the archers 60) and their front half only.
	[Fact]
	public void fieldOfView() {
		// Each enemy's z and sight range; all face -z, so a smaller z is ahead.
		foreach (var (enemy, z, range) in new[] { ("NPC1", 100f, 40f), ("Archer0", 230f, 60f), ("Punisher", 320f, 40f) }) {
			float x = at(enemy).x;
			// 20 to the side and 2 behind: within range but outside the front half.
			run("at Player " + (x + 20) + " 0 " + (z + 2), "wait 2");
			Assert.False(sees(enemy));
			// Straight ahead, 1 past the range.
			run("at Player " + x + " 0 " + (z - range - 1), "wait 2");
			Assert.False(sees(enemy));
			// 20 to the side and 2 ahead: in the front half and in range.
			run("at Player " + (x + 20) + " 0 " + (z - 2), "wait 2");
			Assert.True(sees(enemy));
			run("at Player 0 0 0", "wait 2");
		}
	}

	static bool sees(string enemy) {
		return enemy == "NPC1" ? npc1.seeEnemy : enemy == "Archer0" ? archer0.seeEnemy : punisher.seeEnemy;
	}

	// Job 13: an archer sees within 60, turns, aims higher the farther the player (less for a crouching one), shoots
	// when the aim state is done, and its arrow sticks in the player; its bow follows; it dies at HP 0.
	[Fact]
	public void archer() {
		run("at Player -5 0 190", "wait 2");
		Assert.True(archer0.seeEnemy);
		Assert.True(archer0.animator.GetBool("aim"));
		// The aim point is raised by a quarter of the distance: 40 away gives 10.
		Assert.Equal(40 * 0.25f, find("Archer0/(aimPoint)/[aimRange]").transform.localPosition.y, 1);
		run("press LeftControl", "wait 2");
		// A crouching target lowers it by 0.75.
		Assert.Equal(40 * 0.25f - 0.75f, find("Archer0/(aimPoint)/[aimRange]").transform.localPosition.y, 1);
		run("release", "at Player -1 0 223", "state Archer0 1 \"Skeleton|bow aim\"", "event Archer0 getArrow", "event Archer0 bowAim", "wait 2");
		Assert.True(animator("Archer0/Bow").GetBool("aim"));
		Assert.False(archer0.animator.GetBool("aimShoot"));
		run("wait 55");
		Assert.True(archer0.animator.GetBool("aimShoot"));
		Assert.False(animator("Archer0/Bow").GetBool("aim"));
		Assert.True(archer0.shootFlag);
		run("event Archer0 releaseArrow", "wait 30");
		// 230 HP less an arrow hit of 115 to 125.
		Assert.InRange(player.HP, 230 - 125, 230 - 115);
		Assert.Equal(find("Player/(body)").transform, GameObject.Find("Archer arrow(Clone)").transform.parent);
		run("event Archer0 specialAtkDamage", "wait 1");
		Assert.True(archer0.animator.GetBool("death"));
		Assert.False(archer0.enabled);
	}

	// Job 14: the Punisher's hand grabs the player (20 to 30 damage, pulled to [smash down posi]); it attacks heavy,
	// defends, and dies at HP 0.
	[Fact]
	public void punisherGrabsAttacksAndDefends() {
		// 1.2 in front of the Punisher at z 320.
		run("at Player 0 0 318.8", "wait 1", "event Punisher handOn", "wait 1");
		Assert.InRange(player.HP, 230 - 30, 230 - 20);
		Assert.Equal(find("Punisher").transform, combat.targetReceived);
		Assert.True(combat.spAtkFlag && punisher.spAtkFlag);
		Assert.True(animator("Player").GetBool("SP-smash down_victim"));
		run("wait 100");
		Assert.True(Vector3.Distance(at("Punisher/Skeleton/(SP-moves position)/[smash down posi]"), at("Player")) < 0.05f);
		waitFor(() => punisher.activeAtk != "H-atk3");
		// The attack that follows must be one of the G attacks.
		Assert.Contains(punisher.activeAtk, new[] { "G-atk1", "G-atk1b", "G-atk2" });
		waitFor(() => punisher.animator.GetBool("block"));
		run("event Punisher specialAtkDamage", "wait 1");
		Assert.True(punisher.animator.GetBool("death"));
		Assert.False(punisher.enabled);
	}

	// Puts the player on the enemy's line of sight, distance ahead of it; armed, the player turns to it with the mouse.
	void inFront(string enemy, float distance) {
		Transform t = find(enemy).transform;
		if (animator("Player").GetBool("Melee")) {
			// Signed turn in [-180, 180) to face the enemy; the + 540 keeps the operand of %
			// positive, since C# % keeps the sign. Enemy 180 and player 30 give -30.
			float turn = (t.eulerAngles.y + 180 - find("Player").transform.eulerAngles.y + 540) % 360 - 180;
			// Divided by the 2.4° a frame that Mouse X 1 turns.
			run(FormattableString.Invariant($"axis \"Mouse X\" {turn / 2.4f}"), "wait 1", "axis \"Mouse X\" 0");
		}
		Vector3 p = t.position + t.forward * distance;
		run(FormattableString.Invariant($"at Player {p.x} 0 {p.z}"));
	}

	// Job 11: the player is hurt by a swordsman's blade by its attack, guarded a while, then hurt again by the blade
	// still on; the Punisher's hammer (by its attack) and pole knock it down.
	[Fact]
	public void playerHurt() {
		run("at Player 0 0 98.5");
		waitFor(() => npc1.activeAtk != string.Empty);
		string kind = npc1.activeAtk;
		inFront("NPC1", 1.5f);
		run("event NPC1 damageOn", "wait 1");
		float hurt = lost();
		// Damage by attack: atk3 50 to 69, atk2 80 to 99, atk2b 90 to 109, the others 60 to 79.
		Assert.InRange(hurt, kind == "atk3" ? 50 : kind == "atk2" ? 80 : kind == "atk2b" ? 90 : 60, kind == "atk3" ? 69 : kind == "atk2" ? 99 : kind == "atk2b" ? 109 : 79);
		Assert.True(animator("Player").GetBool("stun dmg"));
		float hp = player.HP;
		// For 8 frames after a hit no more damage lands.
		run("wait 8");
		Assert.Equal(hp, player.HP);
		run("wait 20");
		// By 28 frames the blade, still on, hurts again.
		Assert.True(player.HP < hp);
		run("event NPC1 damageOff", "wait 30", "at Player 0 0 318");
		waitFor(() => punisher.activeAtk != string.Empty);
		// F1 refills HP, so lost() measures only the next blow.
		run("press F1", "wait 1", "release");
		inFront("Punisher", 2.5f);
		kind = punisher.activeAtk;
		run("event Punisher damageOn", "wait 1", "event Punisher damageOff");
		// Hammer damage by attack: G-atk2 130 to 149, H-atk3 150 to 169, the others 80 to 99.
		Assert.InRange(lost(), kind == "G-atk2" ? 130 : kind == "H-atk3" ? 150 : 80, kind == "G-atk2" ? 149 : kind == "H-atk3" ? 169 : 99);
		Assert.True(animator("Player").GetBool("stun dmg down"));
		Assert.True(combat.stun);
		run("wait 100", "press F1", "wait 1", "release");
		// At 1.2 the pole hits instead of the hammer: 20 to 29.
		inFront("Punisher", 1.2f);
		run("event Punisher damageOn", "wait 1", "event Punisher damageOff");
		Assert.InRange(lost(), 20, 29);
	}

	// What the player lost of its full HP, leaving out the 10 that it may have got back in this very frame.
	static float lost() { return 230 - player.HP + (player.HPreg == 0 ? 10 : 0); }

	// Blocking at fighting range, the player loses stamina, not HP, by the kind of the swordsman's blow, and its guard
	// breaks when the stamina left is no more than the blow takes; the swordsman's hammer blow pushes it back; the
	// Punisher's pole knocks down a player blocking on low stamina, and its hammer drains a block by its attack.
	[Fact]
	public void playerGuardBreaksOnLowStamina() {
		run("press R", "wait 1", "release", "event Player activeMelee 0", "press Mouse1", "wait 1", "state Player 1 \"Skeleton|sword block\"", "at Player 0 0 98.5");
		waitFor(() => npc1.activeAtk == "atk3");
		inFront("NPC1", 0.9f);
		Vector3 start = at("Player");
		run("event NPC1 damageOn", "wait 1", "event NPC1 damageOff", "wait 1");
		// atk3 is the blow that pushes the guard back, by 0.08.
		Assert.Equal(0.08f, Vector3.Distance(at("Player"), start), 2);
		run("event Player lessStamina atk1b");
		bool broken = false;
		for (int hit = 0; hit < 10 && !broken; hit++) {
			inFront("NPC1", 0.9f);
			float before = player.Stamina;
			string kind = npc1.activeAtk;
			// Stamina each blocked blow takes: atk2b 40, atk3 30, the others 20.
			float resist = kind == "atk2b" ? 40 : kind == "atk3" ? 30 : 20;
			run("event NPC1 damageOn", "wait 1", "event NPC1 damageOff", "wait 1");
			Assert.Equal(230, player.HP);
			Assert.Equal(System.Math.Max(0, before - resist), player.Stamina, 2);
			broken = animator("Player").GetBool("stun atk");
			// The guard breaks exactly when the stamina before is no more than the cost: 30 left
			// against atk3 breaks, 31 holds.
			Assert.Equal(before <= resist, broken);
		}
		Assert.True(broken);
		Assert.True(combat.blockDelay < 0);
		Assert.False(animator("Player").GetBool("block"));

		inFront("Punisher", 0.9f);
		run("event Punisher damageOn", "wait 1", "event Punisher damageOff");
		Assert.True(animator("Player").GetBool("stun dmg down"));
		// The pole on a broken guard costs 10 to 19 HP and knocks the player down.
		Assert.InRange(lost(), 10, 19);
		// NPC1 dies and F1 and F2 refill HP and stamina before the Punisher.
		run("event NPC1 specialAtkDamage", "wait 100", "press F1 F2", "wait 1", "release F1 F2", "at Player 0 0 318");
		waitFor(() => punisher.activeAtk != string.Empty);
		inFront("Punisher", 2.95f);
		string heavy = punisher.activeAtk;
		run("event Punisher damageOn", "wait 1", "event Punisher damageOff");
		// From the full 120, the blocked hammer takes 60 for G-atk2, 70 for H-atk3 and 40
		// otherwise.
		Assert.Equal(120 - (heavy == "G-atk2" ? 60 : heavy == "H-atk3" ? 70 : 40), player.Stamina, 2);
		Assert.True(punisher.animator.GetBool("stun atk"));
		Assert.Equal(230, player.HP);
	}
}
