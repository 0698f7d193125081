// Stand-in for Unity's engine, not the engine: its frame loop, scene loading and messages by name, with Time,
// Application, Cursor and SceneManager. A host builds the scenes and calls Engine.Frame() once a frame.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine.AI;

namespace UnityEngine {
	public static class Engine {
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> scripts = new List<MonoBehaviour>();
		static readonly List<(Object obj, double at)> doomed = new List<(Object, double)>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static Action<int> build;
		static int? sceneToLoad;
		static double fixedTime, gameTime;

		public static int scene { get; private set; }
		public static bool quit { get; internal set; }
		// What scripts threw, as Unity's console would show it.
		public static readonly List<string> log = new List<string>();

		// The host's start: a new world with scene `first`; builder makes the objects of a scene.
		public static void Start(Action<int> builder, int first) {
			build = builder;
			Time.timeScale = 1;
			Cursor.visible = true;
			Cursor.lockState = CursorLockMode.None;
			Input.reset();
			quit = false;
			fixedTime = gameTime = 0;
			log.Clear();
			load(first);
		}

		internal static void requestLoad(int n) { sceneToLoad = n; }

		// After the frame, every object goes and the builder makes the scene.
		static void load(int n) {
			foreach (GameObject g in objects.ToList())
				if (g.transform.parent == null)
					g.destroy();
			scripts.Clear();
			doomed.Clear();
			Physics.touching.Clear();
			sceneToLoad = null;
			scene = n;
			build(n);
		}

		// One frame: 0.02 s of real time, 0.02 * timeScale of game time, FixedUpdate once per 0.02 s of game time.
		public static void Frame() {
			float dt = 0.02f * Time.timeScale;
			foreach (MonoBehaviour s in scripts.ToList())
				if (!s.started && s.awoken && s.enabled && s.gameObject.activeInHierarchy) {
					s.started = true;
					call(s, "Start", null);
				}
			fixedTime += dt;
			while (fixedTime >= Time.fixedDeltaTime - 1e-6) {
				fixedTime -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				run("FixedUpdate");
				Physics.step();
			}
			Time.deltaTime = dt;
			run("Update");
			foreach (Component c in live<Component>())
				if (c is NavMeshAgent agent)
					agent.step(dt);
				else if (c is Animator animator && animator.enabled) {
					animator.advance(dt);
					message(c.gameObject, "OnAnimatorIK", 0, true);
				}
			gameTime += dt;
			foreach (var d in doomed.Where(d => d.at <= gameTime).ToList()) {
				doomed.Remove(d);
				Object.Destroy(d.obj);
			}
			Input.endFrame();
			scripts.RemoveAll(s => s.destroyed);
			if (sceneToLoad != null)
				load(sceneToLoad.Value);
		}

		internal static void destroyLater(Object obj, float t) { doomed.Add((obj, gameTime + t)); }

		internal static List<T> live<T>() where T : Component {
			return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToList();
		}

		static void run(string name) {
			foreach (MonoBehaviour s in scripts.ToList())
				if (s.started && s.enabled && !s.destroyed && s.gameObject.activeInHierarchy)
					call(s, name, null);
		}

		internal static void awaken(GameObject g) {
			if (g.activeInHierarchy)
				foreach (MonoBehaviour s in g.GetComponentsInChildren<MonoBehaviour>())
					if (!s.awoken) {
						s.awoken = true;
						call(s, "Awake", null);
					}
		}

		// To every script of an active object that has the method, public or not, with or without its one argument;
		// a host's text argument is read as the method's type.
		public static void message(GameObject g, string name, object value, bool enabledOnly = false) {
			if (g.activeInHierarchy)
				foreach (MonoBehaviour s in g.components.OfType<MonoBehaviour>().ToList())
					if (!enabledOnly || s.enabled)
						call(s, name, value);
		}

		static void call(MonoBehaviour s, string name, object value) {
			MethodInfo m = method(s.GetType(), name);
			if (m == null || s.destroyed)
				return;
			ParameterInfo[] p = m.GetParameters();
			object[] args = null;
			if (p.Length == 1) {
				Type type = p[0].ParameterType;
				if (value is string text && type != typeof(string))
					value = Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
				else if (value == null && type.IsValueType)
					value = Activator.CreateInstance(type);
				args = new[] { value };
			}
			try {
				m.Invoke(s, args);
			}
			catch (TargetInvocationException e) {
				string line = s.GetType().Name + "." + name + ": " + e.InnerException;
				log.Add(line);
				Console.Error.WriteLine(line);
			}
		}

		static MethodInfo method(Type type, string name) {
			if (!methods.TryGetValue((type, name), out MethodInfo m)) {
				for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
				methods[(type, name)] = m;
			}
			return m;
		}

		// A path such as "Player/Skeleton/(jumpRayPoint)", from an object of the first name.
		public static GameObject Find(string path, bool inactiveToo) {
			string[] parts = path.Split('/', 2);
			foreach (GameObject g in objects)
				if (g.name == parts[0]) {
					Transform t = parts.Length == 1 ? g.transform : g.transform.Find(parts[1]);
					if (t != null && (inactiveToo || t.gameObject.activeInHierarchy))
						return t.gameObject;
				}
			return null;
		}
	}

	public static class Time {
		public static float deltaTime { get; internal set; } = 0.02f;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1;
	}

	public static class Application {
		// The host ends.
		public static void Quit() { Engine.quit = true; }
	}

	public enum CursorLockMode { None, Locked, Confined }

	public static class Cursor {
		public static bool visible { get; set; } = true;
		public static CursorLockMode lockState { get; set; }
	}
}

namespace UnityEngine.SceneManagement {
	public static class SceneManager {
		public static void LoadScene(int sceneBuildIndex) { Engine.requestLoad(sceneBuildIndex); }
	}
}
