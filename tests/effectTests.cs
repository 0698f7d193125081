using UnityEngine;
using Xunit;

public class effectTests : level {
	// Job 18: a footstep leaves a footprint on the floor or a wall under that foot, turned against the walker, the
	// right one mirrored; each goes after 30 s. The swordsmen leave them too.
	[Fact]
	public void footprints() {
		run("at Player 2 0 6", "wait 1", "event Player Footstep 0");
		GameObject left = GameObject.Find("Footprint(Clone)");
		// A foot is 0.15 to the side: from x 2, the left print is at 1.85 and the right at 2.15.
		Assert.Equal(new Vector3(1.85f, 0, 6), left.transform.position);
		Assert.Equal(180, left.transform.eulerAngles.y, 1);
		Assert.Equal(1, left.transform.localScale.x);
		// Renamed so the next Find returns the new print.
		left.name = "left";
		run("event Player Footstep 1");
		GameObject right = GameObject.Find("Footprint(Clone)");
		Assert.Equal(new Vector3(2.15f, 0, 6), right.transform.position);
		Assert.Equal(-1, right.transform.localScale.x);
		right.name = "right";
		run("at Player 4 0.4 -3", "wait 1", "event Player Footstep 0");
		Assert.Equal(new Vector3(3.85f, 0.4f, -3), GameObject.Find("Footprint(Clone)").transform.position);
		GameObject.Find("Footprint(Clone)").name = "on the wall";
		run("event NPC0 Footstep 0");
		Assert.Equal(new Vector3(-0.15f, 0, 25), GameObject.Find("Footprint(Clone)").transform.position);
		Assert.Equal(180, GameObject.Find("Footprint(Clone)").transform.eulerAngles.y, 1);
		// With the frame above, 1491 frames stay under 30 s (1500 frames); 20 more pass it.
		run("wait 1490");
		Assert.True(left);
		run("wait 20");
		Assert.False(left);
		Assert.False(right);
	}

	// Job 20: the follower keeps 5 above the player; the prop takes a random whole yaw on Awake.
	[Fact]
	public void followerAndRandomYaw() {
		run("at Player 3 0 40", "wait 1");
		Assert.Equal(new Vector3(3, 5, 40), at("(player marker)"));
		var yaws = new System.Collections.Generic.HashSet<float>();
		for (int seed = 0; seed < 4; seed++) {
			Random.InitState(seed);
			// A new host builds the scene again, so the barrel's yaw is drawn again from this
			// seed.
			new host(System.IO.TextWriter.Null);
			float yaw = find("Barrel").transform.eulerAngles.y;
			Assert.Equal(System.MathF.Round(yaw), yaw, 3);
			yaws.Add(System.MathF.Round(yaw));
		}
		Assert.True(yaws.Count > 1);
	}
}
