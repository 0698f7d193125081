using UnityEngine;
using Xunit;

public class configurationTests : level {
	// Job 19: L, J and K set the time scale to 0.2, 2 and 1; the cursor is hidden and locked.
	[Fact]
	public void timeKeysAndCursor() {
		Assert.False(Cursor.visible);
		Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
		// Each key is held one frame; the time scale stays after release.
		foreach (var (key, scale) in new[] { ("L", 0.2f), ("J", 2f), ("K", 1f) }) {
			run("press " + key, "wait 1", "release");
			Assert.Equal(scale, Time.timeScale);
		}
	}
}
