using UnityEngine;
using Xunit;

public class bowTests : level {
	static Inventory inventory { get { return get<Inventory>("Player"); } }

	/// <summary>
	/// Leaves the bow drawn as weapon type 1.
	/// </summary>
	void drawBow() { run("press Alpha2", "wait 1", "release", "press R", "wait 1", "release", "event Player activeMelee 1", "wait 1"); }

	void aim() { run("press Mouse0", "wait 1", "event Player getArrow", "wait 1", "event Player bowAim", "wait 1"); }

	// Job 10: 2 then R takes the bow; holding LMB aims with an arrow from the bag, releasing shoots it into an enemy,
	// which takes arrow damage; RMB cancels and the arrow goes back to the bag; F10 refills; arrows go after 60 s.
	[Fact]
	public void aimShootCancelAndRefill() {
		drawBow();
		Assert.Equal(1, animator("Player").GetInteger("weapType"));
		Assert.True(find("Player/Bow").activeSelf);
		Assert.False(find("Player/Slung bow").activeSelf);
		run("at Player 0 0 19");
		aim();
		Assert.True(animator("Player").GetBool("aim"));
		Assert.NotNull(inventory.arrowGO);
		// Taking an arrow leaves 15 of the 16 that F10 refills to, and hides the sixteenth arrow
		// in the bag.
		Assert.Equal(15, inventory.arrowAmmo);
		Assert.False(find("Player/Quiver/Arrow bag/Arrow16").activeSelf);
		Assert.True(animator("Player/Bow").GetBool("aim"));
		run("release", "wait 1", "event Player releaseArrow", "wait 30");
		Assert.True(animator("Player").GetBool("aimShoot"));
		// 230 HP less an arrow hit of 115 to 125.
		Assert.InRange(get<NPC>("NPC0").HP, 230 - 125, 230 - 115);
		GameObject shot = GameObject.Find("Arrow(Clone)");
		Assert.Equal(find("NPC0/(body)").transform, shot.transform.parent);
		aim();
		// The shot arrow is not returned, so the next aim leaves 14.
		Assert.Equal(14, inventory.arrowAmmo);
		run("press Mouse1", "wait 1", "release", "event Player destroyArrow", "wait 1");
		Assert.True(animator("Player").GetBool("aimStop"));
		Assert.Null(inventory.arrowGO);
		Assert.Equal(15, inventory.arrowAmmo);
		Assert.True(find("Player/Quiver/Arrow bag/Arrow15").activeSelf);
		run("press F10", "wait 1", "release");
		Assert.Equal(16, inventory.arrowAmmo);
		Assert.True(find("Player/Quiver/Arrow bag/Arrow16").activeSelf);
		// 3000 frames at 50 a second are the 60 s after which a shot arrow goes.
		run("wait 3000");
		// A destroyed object tests false.
		Assert.False(shot);
	}

	// An arrow shot at scenery sticks in it; a bow against a wall puts the arrow back.
	[Fact]
	public void sticksInWallsAndWallsCancel() {
		drawBow();
		run("at Player -7 0 0");
		aim();
		run("release", "wait 1", "event Player releaseArrow", "wait 30");
		GameObject shot = GameObject.Find("Arrow(Clone)");
		Assert.Equal(RigidbodyConstraints.FreezeAll, shot.GetComponent<Rigidbody>().constraints);
		Assert.InRange(shot.transform.position.z, 3.5f, 4.6f);
		// This close to the wall the aim fails: the arrow goes back to the bag and the player is
		// stunned.
		run("wait 60", "at Player -7 0 3.7");
		aim();
		Assert.Null(inventory.arrowGO);
		Assert.Equal(15, inventory.arrowAmmo);
		Assert.False(animator("Player").GetBool("aim"));
		Assert.True(animator("Player").GetBool("stun dmg"));
	}
}
