using UnityEngine;
using Xunit;

public class tutorialTests : level {
	/// <summary>
	/// This is null while the panel is hidden, so Assert.Null means the panel has closed.
	/// </summary>
	static string panel { get { return find("Canvas/[Tutorial]").activeSelf ? text("Canvas/[Tutorial]/Text") : null; } }

	// Job 16: the objective text fades over 4 s; each objective the player walks into changes the tutorial panel;
	// panels close when NPC0 notices the player, NPC1 dies, both archers die; the last objective loads scene 1.
	[Fact]
	public void objectivesAlongTheRoute() {
		Assert.StartsWith("BASIC MOVEMENT", panel);
		run("wait 100");
		// The alpha starts at 4 and loses 0.02 a frame. After 101 frames it has lost 2.02, leaving
		// 1.98.
		Assert.Equal(4 - 101 * 0.02f, get<UnityEngine.UI.Text>("Canvas/[Objective]").color.a, 3);
		run("at Player 0 0 10", "wait 2");
		Assert.StartsWith("STEALTH KILL", panel);
		run("at Player 0 0 30", "wait 2");
		Assert.Null(panel);
		run("at Player 0 0 50", "wait 2");
		Assert.StartsWith("MELEE COMBAT", panel);
		run("event NPC1 specialAtkDamage", "wait 2");
		Assert.Null(panel);
		run("at Player 0 0 150", "wait 2");
		Assert.Contains("Press CTRL to crouch.", panel);
		run("at Player 0 0 160", "wait 2");
		Assert.Null(panel);
		run("at Player 0 0 168", "wait 2");
		Assert.StartsWith("ARCHERY", panel);
		run("event Archer0 specialAtkDamage", "wait 2");
		// One dead archer leaves the panel open; it closes only when both have died.
		Assert.StartsWith("ARCHERY", panel);
		run("event Archer1 specialAtkDamage", "wait 2");
		Assert.Null(panel);
		run("at Player 0 0 260", "wait 2");
		Assert.Contains("Press SPACE to jump.", panel);
		run("at Player 0 0 270", "wait 2");
		Assert.Null(panel);
		run("at Player 0 0 380", "wait 2");
		Assert.Equal(1, Engine.scene);
		Assert.NotNull(find("Demo end"));
	}
}

public class demoEndTests : level {
	/// <summary>
	/// This test class starts in scene 1.
	/// </summary>
	public demoEndTests() : base(1) { }

	// Job 17: the demo end scene quits after 5 s.
	[Fact]
	public void quitsAfterFiveSeconds() {
		// At 0.02 s a frame, 240 frames is 4.8 s and 260 frames is 5.2 s, which brackets the 5 s
		// quit.
		run("wait 240");
		Assert.False(Engine.quit);
		run("wait 20");
		Assert.True(Engine.quit);
	}
}
