using UnityEngine;
using Xunit;

public class quicktimeTests : level {
	static quicktimeEvent panel { get { return get<quicktimeEvent>("Canvas/Quick time event"); } }

	// The grab that a quick-time event answers: the Punisher's hand takes the player.
	void grabbed() {
		run("at Player 0 0 318.8", "wait 1", "event Punisher handOn", "wait 1", "event Player quicktimeEventCall 0", "wait 1");
		Assert.True(find("Canvas/Quick time event").activeSelf);
		// The grab slows time to 0.05 while the panel is open.
		Assert.Equal(0.05f, Time.timeScale);
	}

	// Presses the key shown until the panel closes or the bar passes above.
	void pressShownKeys(float above = 2) {
		// The 200-press cap keeps a panel that never closes from hanging the test. The default
		// bound of 2 is above any scrollbar value, so by default only the panel closing stops the
		// loop.
		for (int i = 0; i < 200 && find("Canvas/Quick time event").activeSelf && panel.GetComponentInChildren<UnityEngine.UI.Scrollbar>().value <= above; i++)
			run("press " + text("Canvas/Quick time event/Key").Trim('[', ']'), "wait 1", "release", "wait 1");
	}

	// Job 15: time slows to 0.05 and a key shows; pressing it fills the bar, and a full bar evades the grab (time 1,
	// the evade trigger, the Punisher's special attack stopped); -2 toggles the auto-walk.
	[Fact]
	public void evade() {
		grabbed();
		Assert.Contains(text("Canvas/Quick time event/Key"), new[] { "[E]", "[Q]", "[F]", "[R]" });
		pressShownKeys();
		Assert.False(find("Canvas/Quick time event").activeSelf);
		Assert.Equal(1, Time.timeScale);
		Assert.True(animator("Player").GetBool("SP-smash down_evade"));
		Assert.True(animator("Punisher").GetBool("interruptAtk"));
		Assert.Equal(2, get<Punisher>("Punisher").chooseAct);
		float z = at("Player").z;
		run("event Player quicktimeEventCall -2", "wait 50");
		Assert.True(player.autoWalk);
		// Fifty frames of auto-walk move the player 6 units toward negative z.
		Assert.Equal(-6, at("Player").z - z, 0);
		run("event Player quicktimeEventCall -2", "wait 1");
		Assert.False(player.autoWalk);
		Assert.Null(combat.targetReceived);
	}

	// Past three quarters the bar gets harder: it falls faster and each press adds more; left alone it empties and the
	// event ends with time back to 1 and no evade.
	[Fact]
	public void hardPartAndFailure() {
		grabbed();
		pressShownKeys(0.75f);
		Assert.True(panel.hardness);
		var bar = panel.GetComponentInChildren<UnityEngine.UI.Scrollbar>();
		float value = bar.value;
		run("wait 1");
		// In the hard part one frame drains 7 × 0.001, so the bar drops by 0.007.
		Assert.Equal(value - 7 * 0.001f, bar.value, 4);
		value = bar.value;
		run("press " + text("Canvas/Quick time event/Key").Trim('[', ']'), "wait 1", "release");
		// A single press in the hard part adds a net 0.06 to the bar.
		Assert.Equal(value + 0.06f, bar.value, 4);
		// Two hundred idle frames are enough for the bar to empty and the event to end as a
		// failure.
		run("wait 200");
		Assert.False(find("Canvas/Quick time event").activeSelf);
		Assert.Equal(1, Time.timeScale);
		Assert.False(animator("Player").GetBool("SP-smash down_evade"));
		Assert.False(panel.hardness);
	}
}
