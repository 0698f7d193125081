// Stand-in for Unity's engine, not the engine: Input and KeyCode. The host presses and releases keys between frames.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public enum KeyCode {
		None,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		Space, Escape, Return, LeftShift, RightShift, LeftControl, RightControl, LeftAlt, RightAlt,
		Mouse0, Mouse1, Mouse2
	}

	public static class Input {
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		// In the first frame the key is held.
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		// In the frame after it is released.
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		public static bool GetKeyDown(string name) { return GetKeyDown(code(name)); }

		// Unity's names: "r", "1", "l".
		static KeyCode code(string name) {
			return name.Length == 1 && char.IsDigit(name[0]) ? KeyCode.Alpha0 + (name[0] - '0') : Enum.Parse<KeyCode>(name, true);
		}

		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

		// "Vertical" from W and S, "Horizontal" from D and A; the mouse's axes as the host sets them.
		public static float GetAxis(string axisName) {
			// Raw -1, 0 or 1 with no smoothing, unlike Unity's GetAxis; an axis name never set
			// gives 0, where Unity throws.
			if (axisName == "Vertical")
				return (GetKey(KeyCode.W) ? 1 : 0) - (GetKey(KeyCode.S) ? 1 : 0);
			if (axisName == "Horizontal")
				return (GetKey(KeyCode.D) ? 1 : 0) - (GetKey(KeyCode.A) ? 1 : 0);
			return axes.TryGetValue(axisName, out float value) ? value : 0;
		}

		// The host's part.
		public static void Press(KeyCode key) {
			if (held.Add(key))
				down.Add(key);
		}
		public static void Release(KeyCode key) {
			if (held.Remove(key))
				up.Add(key);
		}
		public static void ReleaseAll() {
			foreach (KeyCode key in new List<KeyCode>(held))
				Release(key);
		}
		public static void SetAxis(string axisName, float value) { axes[axisName] = value; }

		internal static void endFrame() {
			down.Clear();
			up.Clear();
		}
		internal static void reset() {
			held.Clear();
			endFrame();
			axes.Clear();
		}
	}
}
