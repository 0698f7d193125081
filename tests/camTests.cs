using UnityEngine;
using Xunit;

public class camTests : level {
	static cam rig { get { return get<cam>("Main Camera"); } }

	// Job 6: the camera follows the orbit point, the mouse orbits it (pitch clamped), MMB puts it behind the player,
	// the wheel moves its default point, and armed it goes over the shoulder, looking as far down as it pitches.
	[Fact]
	public void followOrbitResetScrollAndCombat() {
		run("at Player 2 0 10", "wait 1");
		// Main Camera is the rig on the orbit point, 1.6 above the player's feet.
		Assert.Equal(new Vector3(2, 1.6f, 10), at("Main Camera"));
		run("axis \"Mouse Y\" -1", "wait 50");
		// Pitch is held in [-80, 60]; 50 frames at the axis are enough to reach either bound.
		Assert.Equal(60, rig.rotV3.x);
		run("axis \"Mouse Y\" 1", "wait 100", "axis \"Mouse Y\" 0");
		Assert.Equal(-80, rig.rotV3.x);
		run("axis \"Mouse X\" 1", "wait 25", "axis \"Mouse X\" 0");
		// At 2.4° a frame for Mouse X 1, 25 frames turn 60°.
		Assert.Equal(60, find("Main Camera").transform.eulerAngles.y, 0);
		run("press Mouse2", "wait 2", "release");
		Assert.Equal(Vector3.zero, rig.rotV3);
		Assert.Equal(0, find("Main Camera").transform.eulerAngles.y, 1);
		run("wait 50");
		float near = Vector3.Distance(rig.defaultPosition[0].position, rig.defaultPosiSafe[1].position);
		run("axis \"Mouse ScrollWheel\" 1", "wait 20", "axis \"Mouse ScrollWheel\" 0");
		// The wheel must bring the default point more than 0.1 closer.
		Assert.True(Vector3.Distance(rig.defaultPosition[0].position, rig.defaultPosiSafe[1].position) < near - 0.1f);
		run("event Player activeMelee 0", "wait 50");
		Assert.True(Vector3.Distance(rig.camGO.transform.position, rig.camPosis[1].transform.position) < 0.05f);
		run("axis \"Mouse Y\" -1", "wait 5", "axis \"Mouse Y\" 0");
		Vector3 look = rig.combatPoint[1].position - at("Main Camera");
		// Yaw is 0 after the reset, so the look's pitch is atan2(-y, z) in degrees, down being
		// positive.
		Assert.Equal(rig.rotV3.x, System.MathF.Atan2(-look.y, look.z) * 180 / System.MathF.PI, 1);
	}

	// Scenery between the camera and the player pulls the camera in, and close up the player's materials turn
	// see-through; in the open the camera goes back and the shaders come back.
	[Fact]
	public void pullsInBehindAWallAndSeesThrough() {
		Assert.Equal("Toon/Lit", rig.mats[0].shader.name);
		run("at Player -7 0 4.95", "wait 100");
		Assert.True(Vector3.Distance(rig.camPosis[0].transform.position, rig.endPoint.position) < 0.5f);
		Assert.True(rig.clearVision);
		Assert.Equal("Legacy Shaders/Transparent/Diffuse", rig.mats[0].shader.name);
		run("at Player 0 0 15", "wait 100");
		Assert.True(Vector3.Distance(rig.camPosis[0].transform.position, rig.defaultPosition[0].position) < 0.1f);
		Assert.False(rig.clearVision);
		Assert.Equal("Toon/Lit", rig.mats[0].shader.name);
	}
}
