using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Scene 0 (or 1) as the console host builds it, played through the host's commands. The stand-in's world is
// shared, so the tests run one at a time; a test fails too when a script threw.
public abstract class level : IDisposable {
	readonly host game;

	protected level(int scene = 0, int seed = 1) {
		// Seeded before the host builds the scene, so the draws made while building it repeat on
		// every run.
		UnityEngine.Random.InitState(seed);
		game = new host(TextWriter.Null, scene);
	}

	protected void run(params string[] commands) {
		foreach (string command in commands)
			game.execute(command);
	}

	protected static GameObject find(string path) { return Engine.Find(path, true); }
	protected static T get<T>(string path) where T : class { return find(path).GetComponent<T>(); }
	protected static Vector3 at(string path) { return find(path).transform.position; }
	protected static string text(string path) { return get<Text>(path).text; }
	protected static Player player { get { return get<Player>("Player"); } }
	protected static combatSystem combat { get { return get<combatSystem>("Player"); } }
	protected static Animator animator(string path) { return get<Animator>(path); }

	public void Dispose() { Assert.Empty(Engine.log); }
}
