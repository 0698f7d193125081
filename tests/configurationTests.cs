using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class configurationTests {
	// Job 19: L, K and J set the time scale; the cursor is hidden and locked.
	[Fact]
	public void timeKeysAndCursor() {
		Engine.Start(scene => new GameObject("Configuration").AddComponent<configuration>(), 0);
		Engine.Frame();
		Assert.False(Cursor.visible);
		Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
		foreach (var (key, scale) in new[] { (KeyCode.L, 0.2f), (KeyCode.J, 2f), (KeyCode.K, 1f) }) {
			Input.Press(key);
			Engine.Frame();
			Input.Release(key);
			Engine.Frame();
			Assert.Equal(scale, Time.timeScale);
		}
	}
}
