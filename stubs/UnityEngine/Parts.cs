// Stand-in for Unity's engine, not the engine: Renderer, Material and Shader; the UI's Scrollbar and Text; the
// NavMeshAgent, which walks straight toward its destination (no path finding).
using System;

namespace UnityEngine {
	public class Renderer : Component {
		public Material[] materials { get; set; } = Array.Empty<Material>();
	}

	public class Material : Object {
		public Material(Shader shader) { this.shader = shader; }
		public Shader shader { get; set; }
	}

	public class Shader : Object {
		public static Shader Find(string name) { return new Shader { name = name }; }
	}
}

namespace UnityEngine.UI {
	public class Scrollbar : Behaviour {
		float barSize = 1, barValue;

		public float size { get { return barSize; } set { barSize = Mathf.Clamp01(value); } }
		public float value { get { return barValue; } set { barValue = Mathf.Clamp01(value); } }
	}

	public class Text : Behaviour {
		public string text { get; set; } = string.Empty;
		public Color color { get; set; } = Color.white;
	}
}

namespace UnityEngine.AI {
	public class NavMeshAgent : Behaviour {
		Vector3? destination;

		public float speed { get; set; } = 3.5f;
		public bool updateRotation { get; set; } = true;

		public bool SetDestination(Vector3 target) {
			destination = target;
			return true;
		}

		// Each frame, toward the destination along the ground at its speed.
		internal void step(float dt) {
			if (!enabled || destination == null)
				return;
			Vector3 p = transform.position, to = destination.Value - p;
			to.y = 0;
			float left = to.magnitude, stride = speed * dt;
			transform.position = left <= stride ? p + to : p + to / left * stride;
		}
	}
}
