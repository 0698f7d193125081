using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class playerTests : level {
	// Job 1: the bars and texts follow HP and stamina; HP +10 every 10 s while hurt; stamina refills; F1 and F2 refill.
	[Fact]
	public void hud() {
		// A drop from 5 m hurts, leaving HP between 150 and 220.
		run("at Player 0 5 0", "wait 100");
		float hurt = player.HP;
		Assert.InRange(hurt, 150, 220);
		// The text shows the whole part of HP over 230.
		Assert.Equal((int)hurt + "/230", text("Canvas/HP bar/HP info"));
		// The bar's size is HP / 230.
		Assert.Equal(hurt / 230, get<Scrollbar>("Canvas/HP bar").size, 3);
		run("wait 450");
		// 450 frames are 9 s, in which exactly one +10 falls.
		Assert.Equal(hurt + 10, player.HP, 3);
		run("press LeftShift W", "wait 50", "release");
		float tired = player.Stamina;
		// 50 frames are 1 s of sprint, costing 5 to 20 stamina.
		Assert.InRange(tired, 100, 115);
		Assert.Equal((int)tired + "/120", text("Canvas/Stamina bar/Stamina info"));
		run("wait 100");
		// 100 frames of rest give back more than 5.
		Assert.True(player.Stamina > tired + 5);
		run("press LeftShift W", "wait 50", "release", "press F1 F2", "wait 1");
		Assert.Equal(230, player.HP);
		Assert.Equal(120, player.Stamina);
		Assert.Equal("230/230", text("Canvas/HP bar/HP info"));
	}

	// Job 2: WASD moves 2 m/s along the facing, Shift+W 5 m/s for stamina; the facing follows the camera's yaw while
	// moving; Alt frees the camera.
	[Fact]
	public void walkSprintAndFacing() {
		run("press W", "wait 10");
		float z = at("Player").z;
		run("wait 50");
		// The first 10 frames let it reach speed; 50 frames are 1 s at 2 m/s.
		Assert.Equal(2, at("Player").z - z, 1);
		run("press LeftShift", "wait 10");
		z = at("Player").z;
		run("wait 25");
		// 25 frames are 0.5 s at 5 m/s: 2.5 m.
		Assert.Equal(2.5f, at("Player").z - z, 1);
		Assert.True(player.Stamina < 120);
		run("release", "press D", "wait 10");
		Vector3 p = at("Player");
		run("wait 50", "release");
		Assert.Equal(2, at("Player").x - p.x, 1);
		run("axis \"Mouse X\" 1", "wait 25", "axis \"Mouse X\" 0");
		float yaw = find("Main Camera").transform.eulerAngles.y;
		Assert.Equal(60, yaw, 0);
		// Standing, the player does not follow the camera's yaw.
		Assert.Equal(0, find("Player").transform.eulerAngles.y, 1);
		run("press W", "wait 2");
		Assert.Equal(yaw, find("Player").transform.eulerAngles.y, 1);
		p = at("Player");
		run("wait 50");
		Vector3 moved = at("Player") - p;
		// With Y up, the heading of a move is atan2(x, z) from +z toward +x.
		Assert.Equal(Mathf.Deg2Rad * yaw, System.MathF.Atan2(moved.x, moved.z), 2);
		run("press LeftAlt", "axis \"Mouse X\" 1", "wait 25");
		Assert.Equal(yaw, find("Player").transform.eulerAngles.y, 1);
		// With Alt held, the camera turns a further 60° and the player keeps its facing.
		Assert.Equal(yaw + 60, find("Main Camera").transform.eulerAngles.y, 0);
	}

	// Sprinting stops with an obstacle 1 m ahead.
	[Fact]
	public void sprintStopsBeforeAWall() {
		run("at Player -7 0 1", "press LeftShift W", "wait 30");
		Assert.True(player.blockSprint);
		float z = at("Player").z;
		// The wall ahead stops the sprint at 3.45 to 4.
		Assert.InRange(z, 3.45f, 4);
		run("wait 10");
		// Walking on, 10 frames at 2 m/s are 0.4.
		Assert.Equal(0.4f, at("Player").z - z, 2);
	}

	// Job 3: Ctrl crouches (crouched collider, 1 m/s); releasing stands up after 0.5 s; a low ceiling forces the crouch.
	[Fact]
	public void crouch() {
		run("press LeftControl", "wait 1");
		Assert.True(animator("Player").GetBool("Crouch"));
		Assert.False(find("Player/(standing collider)").activeSelf);
		Assert.True(find("Player/(crouched collider)").activeSelf);
		run("press W", "wait 10");
		float z = at("Player").z;
		run("wait 50", "release W LeftControl", "wait 1");
		// 50 frames are 1 s at 1 m/s.
		Assert.Equal(1, at("Player").z - z, 1);
		Assert.False(animator("Player").GetBool("Crouch"));
		// The crouched collider stays until the 0.5 s (25 frames) are up.
		Assert.True(find("Player/(crouched collider)").activeSelf);
		run("wait 25");
		Assert.True(find("Player/(standing collider)").activeSelf);
		Assert.False(find("Player/(crouched collider)").activeSelf);
		// Under the low ceiling here the crouch is forced without Ctrl.
		run("at Player 7 0 4.5", "wait 1");
		Assert.True(animator("Player").GetBool("Crouch"));
		Assert.True(player.crouchFlag);
	}

	// Job 4: Space jumps for stamina, the clip's events take stamina and leave the ground, the player lands on the
	// floor unhurt; below y -500 it dies.
	[Fact]
	public void jumpAndLand() {
		run("press Space", "wait 1", "event Player lessStamina jump", "release");
		Assert.True(animator("Player").GetBool("Jump"));
		// The jump costs 15 of the 120.
		Assert.Equal(105, player.Stamina, 0);
		run("wait 8", "event Player jumpOff");
		Assert.False(player.Grounded);
		Assert.InRange(at("Player").y, 0.5f, 1);
		run("wait 40");
		Assert.True(player.Grounded);
		Assert.False(animator("Player").GetBool("Jump"));
		Assert.Equal(0, at("Player").y, 3);
		Assert.Equal(230, player.HP);
		run("at Player 0 -600 0", "wait 1");
		Assert.Equal(0, player.HP);
	}

	// Fall damage by the time in the air: a fifth of HP times 1, 2 or 3 times that time, all of it past 2 s.
	[Fact]
	public void fallDamageByAirTime() {
		// Each row: drop height and the range of the HP kept as a fraction of HP before the drop;
		// a 30 m drop leaves none.
		foreach (var (height, least, most) in new[] { (4.5f, 0.8f, 0.85f), (6.5f, 0.5f, 0.6f), (12f, 0f, 0.25f), (30f, 0f, 0f) }) {
			float before = player.HP;
			run("at Player 0 " + height + " 0", "wait 150");
			Assert.True(player.Grounded);
			Assert.InRange(player.HP / before, least, most);
			run("wait 100");
		}
		Assert.False(animator("Player").GetBool("Alive"));
	}

	// Job 5: at HP 0 the death trigger, HUD 0/230, hidden sliders, combat off; the level reloads after 7 s, or at F3.
	[Fact]
	public void deathAndRestart() {
		run("at Player 0 -600 0", "wait 1");
		Assert.True(animator("Player").GetBool("death"));
		Assert.Equal("0/230", text("Canvas/HP bar/HP info"));
		Assert.Equal("0/120", text("Canvas/Stamina bar/Stamina info"));
		Assert.False(find("Canvas/HP bar/Sliding Area").activeSelf);
		Assert.False(find("Canvas/Stamina bar/Stamina bar_recovery").activeSelf);
		Assert.False(combat.enabled);
		Assert.False(player.enabled);
		GameObject dead = find("Player");
		// With the frame above, 346 frames stay under 7 s (350); 10 more pass it and the scene
		// reloads.
		run("wait 345");
		Assert.Same(dead, find("Player"));
		run("wait 10");
		Assert.NotSame(dead, find("Player"));
		Assert.Equal(230, player.HP);
		GameObject second = find("Player");
		run("press F3", "wait 1");
		Assert.NotSame(second, find("Player"));
	}
}
