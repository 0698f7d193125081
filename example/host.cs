/*
 * Reads commands from the console one line at a time and turns each into engine calls: key presses
 * and releases, axis values, runs of frames, messages and animator states sent to named objects,
 * moved objects, and text dumps of the HUD or of one object. The constructor starts the engine on
 * a scene and runs one frame, so scripts have had Start before the first command. execute splits a
 * line with words and picks the command by its first word. Errors from a bad word or an unknown
 * object are written to the output instead of ending the loop.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

// The console host: the host's part of Unity and no more. It builds the scenes, runs the frames, presses the
// player's keys and mouse, and does what the animator controller and the clips' events would, from typed commands.
public class host {
	readonly TextWriter output;

	public host(TextWriter output, int scene = 0) {
		this.output = output;
		Engine.Start(scenes.build, scene);
		Engine.Frame();
	}

	public static void Main() {
		var h = new host(Console.Out);
		string line;
		// Ends at the end of input, or once a script calls Application.Quit, which sets
		// Engine.quit.
		while (!Engine.quit && (line = Console.ReadLine()) != null)
			h.execute(line);
	}

	public void execute(string line) {
		List<string> w = words(line);
		if (w.Count == 0)
			return;
		try {
			switch (w[0]) {
				case "press":
					foreach (string key in w.Skip(1))
						Input.Press(Enum.Parse<KeyCode>(key, true));
					break;
				case "release":
					// With no key named, every key is released and the loop below does nothing.
					if (w.Count == 1)
						Input.ReleaseAll();
					foreach (string key in w.Skip(1))
						Input.Release(Enum.Parse<KeyCode>(key, true));
					break;
				case "axis":
					Input.SetAxis(w[1], number(w[2]));
					break;
				case "wait":
					// Each frame is 0.02 s, so "wait 50" runs one second of frames; a quit stops
					// it early.
					for (int i = int.Parse(w[1]); i > 0 && !Engine.quit; i--)
						Engine.Frame();
					break;
				case "event":
					// The optional third word is passed as text; Engine converts it to the type of
					// the method's one parameter.
					Engine.message(find(w[1]), w[2], w.Count > 3 ? w[3] : null);
					break;
				case "state":
					// The layer number comes before the state name: "state <object> <layer>
					// <state>".
					find(w[1]).GetComponent<Animator>().Play(w[3], int.Parse(w[2]));
					break;
				case "at":
					find(w[1]).transform.position = new Vector3(number(w[2]), number(w[3]), number(w[4]));
					break;
				case "show":
					output.WriteLine(w.Count == 1 ? hud() : describe(find(w[1])));
					break;
				default:
					output.WriteLine("unknown command: " + w[0]);
					break;
			}
		}
		catch (KeyNotFoundException e) {
			output.WriteLine(e.Message);
		}
		catch (Exception e) when (e is FormatException || e is ArgumentException || e is NullReferenceException) {
			output.WriteLine("cannot read: " + line);
		}
	}

	// Words split at spaces; "double quotes" keep one together.
	static List<string> words(string line) {
		var list = new List<string>();
		var word = new StringBuilder();
		bool quoted = false, any = false;
		// The added space flushes the last word. any marks a word as begun, so "" yields an empty
		// word; a quote in mid-word only toggles quoting, so a"b c"d gives the one word ab cd.
		foreach (char ch in line + " ")
			if (ch == '"') {
				quoted = !quoted;
				any = true;
			}
			else if (ch == ' ' && !quoted) {
				if (any)
					list.Add(word.ToString());
				word.Clear();
				any = false;
			}
			else {
				word.Append(ch);
				any = true;
			}
		return list;
	}

	/// <summary>
	/// Invariant culture, so "1.5" reads the same whatever the machine's locale.
	/// </summary>
	static float number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

	static GameObject find(string path) {
		// Inactive objects too, so show and event reach hidden ones.
		return Engine.Find(path, true) ?? throw new KeyNotFoundException("unknown object: " + path);
	}

	/// <summary>
	/// Up to two decimals, with trailing zeros dropped: 1.5 prints "1.5", and 2.004 prints "2".
	/// </summary>
	static string f(float v) { return v.ToString("0.##", CultureInfo.InvariantCulture); }

	static string text(string path) {
		GameObject g = GameObject.Find(path);
		// Null for an inactive or unknown path; the Text may sit on a child, as with the tutorial.
		// Newlines are escaped so each HUD entry stays on one line.
		return g == null ? null : (g.GetComponent<Text>() ?? g.GetComponentInChildren<Text>()).text.Replace("\n", "\\n");
	}

	// The HUD as the player sees it, the scene, time scale and cursor.
	static string hud() {
		var s = new StringBuilder();
		if (GameObject.Find("Canvas") != null) {
			s.AppendLine("HP " + text("Canvas/HP bar/HP info") + "  Stamina " + text("Canvas/Stamina bar/Stamina info"));
			s.AppendLine("objective \"" + text("Canvas/[Objective]") + "\" alpha " + f(GameObject.Find("Canvas/[Objective]").GetComponent<Text>().color.a));
			if (text("Canvas/[Tutorial]") is string tutorial && tutorial != string.Empty)
				s.AppendLine("tutorial \"" + tutorial + "\"");
			GameObject quicktime = GameObject.Find("Canvas/Quick time event");
			// GameObject.Find skips inactive objects, so this line appears only while the
			// quick-time panel is shown.
			if (quicktime != null)
				s.AppendLine("quick-time " + text("Canvas/Quick time event") + " bar " + f(quicktime.GetComponentInChildren<Scrollbar>().value));
		}
		s.Append("scene " + Engine.scene + "  time scale " + f(Time.timeScale) + "  cursor " + (Cursor.visible ? "visible" : "hidden") + ", " + Cursor.lockState);
		return s.ToString();
	}

	// Position and yaw, active flag, animator parameters and states, and the public fields of its scripts.
	static string describe(GameObject g) {
		var s = new StringBuilder();
		s.Append(g.name + " at " + g.transform.position + " yaw " + f(g.transform.eulerAngles.y) + (g.activeInHierarchy ? " active" : " inactive"));
		if (g.GetComponent<Animator>() is Animator animator)
			s.Append("\n  animator: " + animator);
		foreach (MonoBehaviour script in g.GetComponents<MonoBehaviour>())
			s.Append("\n  " + script.GetType().Name + (script.enabled ? "" : " (disabled)") + ": "
				+ string.Join(" ", script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public).Select(field => field.Name + "=" + value(field.GetValue(script)))));
		return s.ToString();
	}

	static string value(object v) {
		switch (v) {
			case null:
				return "null";
			case float x:
				return f(x);
			case UnityEngine.Object o:
				// A destroyed object is false here, so it prints as null, like a missing one.
				return o ? o.name : "null";
			case RaycastHit hit:
				return hit.transform ? hit.transform.name : "none";
			case Quaternion q:
				return q.eulerAngles.ToString();
			case Array list:
				// Elements go back through value, so nested arrays print nested.
				return "[" + string.Join(", ", list.Cast<object>().Select(value)) + "]";
			default:
				return Convert.ToString(v, CultureInfo.InvariantCulture);
		}
	}
}
