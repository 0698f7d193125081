// Stand-in for Unity's engine, not the engine: an Animator with no controller. It keeps parameters, layer weights
// and the current state of each layer; the host plays states and sends the clips' events.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine {
	public struct AnimatorStateInfo {
		readonly string name;

		internal AnimatorStateInfo(string name, float normalizedTime) {
			this.name = name;
			this.normalizedTime = normalizedTime;
		}

		// Grows by 1 a game second.
		public float normalizedTime { get; }
		/// <summary>
		/// Only the bare state name matches in this stub; Unity's IsName also accepts the name with
		/// its layer prefix.
		/// </summary>
		public bool IsName(string name) { return name == this.name; }
	}

	public class Animator : Behaviour {
		// Triggers are bools that stay set until reset.
		Dictionary<string, bool> bools = new Dictionary<string, bool>();
		Dictionary<string, float> floats = new Dictionary<string, float>();
		Dictionary<string, int> ints = new Dictionary<string, int>();
		Dictionary<int, float> weights = new Dictionary<int, float>();
		Dictionary<int, (string name, float time)> states = new Dictionary<int, (string, float)>();

		internal Vector3 lookAtPosition { get; private set; }
		internal float lookAtWeight { get; private set; }

		public void SetBool(string name, bool value) { bools[name] = value; }
		public bool GetBool(string name) { return bools.TryGetValue(name, out bool v) && v; }
		public void SetTrigger(string name) { bools[name] = true; }
		public void ResetTrigger(string name) { bools[name] = false; }
		public void SetFloat(string name, float value) { floats[name] = value; }
		public float GetFloat(string name) { return floats.TryGetValue(name, out float v) ? v : 0; }
		public void SetInteger(string name, int value) { ints[name] = value; }
		public int GetInteger(string name) { return ints.TryGetValue(name, out int v) ? v : 0; }
		public void SetLayerWeight(int layerIndex, float weight) { weights[layerIndex] = weight; }
		public float GetLayerWeight(int layerIndex) { return weights.TryGetValue(layerIndex, out float w) ? w : layerIndex == 0 ? 1 : 0; }

		public void Play(string stateName, int layer) { CrossFade(stateName, 0, layer, 0); }
		/// <summary>
		/// Switches at once, ignoring transitionDuration, where Unity blends over it; Play comes
		/// through here too.
		/// </summary>
		public void CrossFade(string stateName, float transitionDuration, int layer, float normalizedTime) { states[layer] = (stateName, normalizedTime); }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) {
			return states.TryGetValue(layerIndex, out var s) ? new AnimatorStateInfo(s.name, s.time) : new AnimatorStateInfo(string.Empty, 0);
		}

		public void SetLookAtPosition(Vector3 lookAtPosition) { this.lookAtPosition = lookAtPosition; }
		/// <summary>
		/// Only the overall weight is kept; the body, head and eyes weights that Unity applies are
		/// ignored.
		/// </summary>
		public void SetLookAtWeight(float weight, float bodyWeight, float headWeight, float eyesWeight) { lookAtWeight = weight; }

		internal void advance(float dt) {
			foreach (int layer in states.Keys.ToList())
				states[layer] = (states[layer].name, states[layer].time + dt);
		}

		internal override Component copy() {
			var c = (Animator)base.copy();
			c.bools = new Dictionary<string, bool>(bools);
			c.floats = new Dictionary<string, float>(floats);
			c.ints = new Dictionary<string, int>(ints);
			c.weights = new Dictionary<int, float>(weights);
			c.states = new Dictionary<int, (string, float)>(states);
			return c;
		}

		// Parameters set and the state of each layer, for the host's `show`.
		public override string ToString() {
			IEnumerable<string> all = bools.Where(p => p.Value).Select(p => p.Key)
				.Concat(floats.Select(p => p.Key + "=" + p.Value.ToString("0.##", CultureInfo.InvariantCulture)))
				.Concat(ints.Select(p => p.Key + "=" + p.Value))
				.Concat(states.OrderBy(p => p.Key).Select(p => "layer " + p.Key + " \"" + p.Value.name + "\" " + p.Value.time.ToString("0.00", CultureInfo.InvariantCulture)));
			return string.Join(", ", all);
		}
	}
}
