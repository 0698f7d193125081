using UnityEngine;
using Xunit;

public class swordTests : level {
	void draw() { run("press R", "wait 1", "release", "event Player activeMelee 0", "wait 60"); }

	// Job 7: R draws and sheathes; LMB atk1 then atk1b, Alt+LMB atk2 then atk2b, MMB atk3, each costing stamina
	// through the clip's event; RMB blocks; the clip's events switch the blade's hitbox; a blade that hits a wall
	// stuns the attacker.
	[Fact]
	public void drawAttackBlockAndSheath() {
		run("press R", "wait 1", "release");
		Assert.True(animator("Player").GetBool("Draw"));
		run("event Player activeMelee 0", "wait 1");
		Assert.True(find("Player/Sword").activeSelf);
		Assert.False(find("Player/Sheathed sword").activeSelf);
		// The second click comes 5 frames after the first, so it chains into the b-attack rather
		// than starting a new combo.
		run("press Mouse0", "wait 1", "release", "wait 5", "press Mouse0", "wait 1", "release");
		Assert.True(animator("Player").GetBool("atk1") && animator("Player").GetBool("atk1b"));
		Assert.Equal("atk1b", combat.activeAtk);
		run("event Player lessStamina atk1", "event Player lessStamina atk1b");
		// The two stamina events together leave 90 stamina.
		Assert.Equal(90, player.Stamina);
		// Sixty frames let the combo finish before the next one starts.
		run("wait 60", "press LeftAlt Mouse0", "wait 1", "release Mouse0", "wait 5", "press Mouse0", "wait 1", "release");
		Assert.Equal("atk2b", combat.activeAtk);
		run("wait 60", "press Mouse2", "wait 1", "release");
		Assert.Equal("atk3", combat.activeAtk);
		run("press Mouse1", "wait 1");
		Assert.True(animator("Player").GetBool("block"));
		Assert.False(combat.blockHitbox.enabled);
		// The block bool alone leaves the block hitbox off; it only turns on once the animator is
		// in the block state.
		run("state Player 1 \"Skeleton|sword block\"", "wait 1");
		Assert.True(combat.blockHitbox.enabled);
		run("release", "state Player 1 \"Skeleton|idle\"", "wait 1");
		Assert.False(animator("Player").GetBool("block"));
		run("event Player damageOn");
		Assert.True(combat.hitbox.enabled);
		run("event Player damageOff");
		Assert.False(combat.hitbox.enabled);
		// At this spot the blade's hitbox meets a wall, so the attacker is stunned and the hitbox
		// turns off.
		run("at Player -7 0 3.5", "event Player damageOn", "wait 1");
		Assert.True(animator("Player").GetBool("stun atk"));
		Assert.False(combat.hitbox.enabled);
		run("wait 60", "press R", "wait 1", "release", "event Player deactiveMelee 0");
		Assert.True(animator("Player").GetBool("Sheath"));
		Assert.False(find("Player/Sword").activeSelf);
		Assert.False(animator("Player").GetBool("Melee"));
	}

	// Job 8: a stab from an unseen player hurts the swordsman by its kind and makes it turn on the player.
	[Fact]
	public void surpriseHit() {
		draw();
		run("at Player 0 0 23.8", "press Mouse2", "wait 1", "release", "event Player damageOn", "wait 1", "event Player damageOff");
		NPC npc = get<NPC>("NPC0");
		// The stab takes 50 to 70 from the swordsman's 230 HP.
		Assert.InRange(npc.HP, 230 - 70, 230 - 50);
		Assert.True(npc.seeEnemy);
		Assert.Equal(2, npc.chooseAct);
		Assert.True(npc.animator.GetBool("stun dmg"));
	}

	// Sword damage by the kind of attack, on a swordsman, an archer and the Punisher.
	[Fact]
	public void damageByAttackKind() {
		draw();
		var kinds = new[] {
			("NPC1", 100f, "press Mouse0", 60, 80), ("NPC1", 100f, "press LeftAlt Mouse0", 80, 100),
			("NPC1", 100f, "press LeftAlt Mouse0\nwait 5\nrelease Mouse0\nwait 5\npress Mouse0", 90, 110), ("NPC1", 100f, "press Mouse2", 50, 70),
			("Archer0", 230f, "press Mouse0", 60, 80), ("Punisher", 320f, "press Mouse0", 60, 80) };
		foreach (var (enemy, z, attack, least, most) in kinds) {
			float x = at(enemy).x;
			// Each enemy is placed at its own z, and the player stands 1.2 units in front of it.
			run("at " + enemy + " " + x + " 0 " + z, "at Player " + x + " 0 " + (z - 1.2f), "wait 1");
			// A combo is stored as newline-separated commands.
			run(attack.Split('\n'));
			run("wait 1", "release");
			float before = hp(enemy);
			run("event Player damageOn", "wait 1", "event Player damageOff");
			// Subtracting 1 makes the upper bound exclusive, so 60 to 80 accepts 60 through 79.
			Assert.InRange(before - hp(enemy), least, most - 1);
			run("wait 60");
		}
	}

	/// <summary>
	/// Each enemy type keeps its own HP. Any name other than NPC1 or Archer0 is read as the
	/// Punisher.
	/// </summary>
	static float hp(string enemy) {
		return enemy == "NPC1" ? get<NPC>(enemy).HP : enemy == "Archer0" ? get<Archer>(enemy).HP : get<Punisher>(enemy).HP;
	}

	// At fighting range, a blocking swordsman loses stamina, not HP, by the kind of blow and its guard breaks when
	// the stamina left is no more than the blow takes; a blocking Punisher loses stamina too.
	[Fact]
	public void guardBreaksOnLowStamina() {
		draw();
		NPC npc = get<NPC>("NPC1");
		run("at Player 0 0 99.1", "state NPC1 1 \"Skeleton|sword block\"", "wait 1", "press Mouse0", "wait 1", "release");
		for (int hit = 1; hit <= 6; hit++) {
			run("at NPC1 0 0 100", "wait 1");
			Assert.True(npc.blockHitbox.enabled);
			Assert.False(npc.animator.GetBool("stun atk"));
			run("event Player damageOn", "wait 1", "event Player damageOff");
			// Each blocked blow takes 20 stamina, so six blows go from 120 down to 0. The sixth
			// lands with exactly 20 left, and that breaks the guard.
			Assert.Equal(120 - 20 * hit, npc.Stamina, 0);
		}
		Assert.True(npc.animator.GetBool("stun atk"));
		Assert.True(npc.blockDelay < 0);
		// Blocked blows never reach HP.
		Assert.Equal(230, npc.HP);
		run("at Player 0 0 319.1", "state Punisher 1 \"Skeleton|greatsword block\"", "wait 1", "event Player damageOn", "wait 1", "event Player damageOff");
		Assert.Equal(340, get<Punisher>("Punisher").Stamina, 0);
		Assert.Equal(690, get<Punisher>("Punisher").HP);
	}

	// Job 9: armed, LMB close behind an unaware enemy backstabs it: the player goes to its [backstab posi] facing it
	// and the victim's clip kills it; an enemy that sees the player refuses.
	[Fact]
	public void backstab() {
		draw();
		run("at Player 0 0 23", "press Mouse0", "wait 2", "release");
		Assert.Equal(find("NPC0").transform, combat.targetReceived);
		Assert.True(get<NPC>("NPC0").animator.GetBool("SP-backstab_victim"));
		Assert.True(animator("Player").GetBool("SP-backstab"));
		run("wait 60");
		Assert.True(Vector3.Distance(at("NPC0/Skeleton/(SP-moves position)/[backstab posi]"), at("Player")) < 0.01f);
		// After the backstab the player's yaw is 0 within 1 degree.
		Assert.Equal(0, find("Player").transform.eulerAngles.y, 1);
		run("event NPC0 specialAtkDamage", "wait 1");
		Assert.Equal(0, get<NPC>("NPC0").HP);
		Assert.False(get<NPC>("NPC0").enabled);
		// The player stands at z = 98, facing NPC1 at z = 100, so NPC1 sees the player and refuses
		// the backstab.
		run("wait 200", "at Player 0 0 98", "wait 1", "press Mouse0", "wait 2", "release");
		Assert.True(get<NPC>("NPC1").seeEnemy);
		Assert.Null(combat.targetReceived);
		Assert.False(get<NPC>("NPC1").animator.GetBool("SP-backstab_victim"));
	}
}
