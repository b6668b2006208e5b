/*
 * Drives the engine from text commands: Execute splits a line into words, run picks the action by
 * the first word, and most actions change input or objects and then advance the engine through
 * frame. Objects are looked up by name through find, which puts active ones first and takes an
 * optional trailing index. show and inspect only print and run no frame. A parse error, a missing
 * argument or an unknown key name is reported and that line is skipped, so the command loop goes
 * on.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The engine host's part: takes the player's commands, one a line, and runs the frames.
/// </summary>
public static class Host {

	/// <summary>Carries out one command line; what it shows goes to standard output.</summary>
	public static void Execute(string line) {
		// A null separator array splits on any whitespace, and dropping empty entries means a
		// blank or spaces-only line gives no words and does nothing.
		string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) {
			return;
		}
		// The caught types cover bad input: float or int parsing, a missing argument index, or
		// Enum.Parse given an unknown key name; any other exception passes out of Execute.
		try {
			run(words);
		} catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException) {
			Console.WriteLine("cannot do '" + line + "': " + e.Message);
		}
	}

	static void run(string[] words) {
		switch (words[0]) {
		case "click":
		case "press":
		case "release":
			Engine.StartPending();
			GameObject target = find(words);
			// An unreachable target gets no message and no frame is run; a null target was already
			// reported by find.
			if (target != null && !reachable(target)) {
				Console.WriteLine(target.name + " cannot be touched");
			} else if (target != null) {
				// click sends both messages, press only the down message and release only the
				// up-as-button message.
				if (words[0] != "release") {
					target.SendMessage("OnMouseDown");
				}
				if (words[0] != "press") {
					target.SendMessage("OnMouseUpAsButton");
				}
				frame();
			}
			break;
		case "key":
			// The key name must match a KeyCode member; the key stays in Input.pressed for one
			// frame only, because frame clears it.
			Input.pressed.Add((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
			frame();
			break;
		case "wait":
			// The frame count is the seconds over the fixed step, rounded: for 'wait 1' with a
			// step of 0.02 that is 50 frames. The loop stops early once the application quits.
			for (int i = (int)Math.Round(number(words[1]) / Time.fixedDeltaTime); i > 0 && !Application.isQuitting; i--) {
				frame();
			}
			break;
		case "enter":
			GameObject a = find(words[1]), b = find(words[2]);
			if (a != null && b != null) {
				Engine.Meet(a, b);
				frame();
			}
			break;
		case "touch":
			// This single touch stays in Input.touches until the next touch or lift command
			// replaces the array.
			Input.touches = new[] { new Touch { position = new Vector2(number(words[1]), number(words[2])) } };
			frame();
			break;
		case "lift":
			Input.touches = new Touch[0];
			frame();
			break;
		case "tilt":
			Input.acceleration = new Vector3(number(words[1]), number(words[2]), 0);
			frame();
			break;
		case "spin":
			GameObject wheel = find(words[1]);
			if (wheel != null) {
				wheel.GetComponent<WheelCollider>().rpm = number(words[2]);
				frame();
			}
			break;
		case "ground":
			GameObject grounded = find(words[1]);
			if (grounded != null) {
				WheelCollider collider = grounded.GetComponent<WheelCollider>();
				collider.isGrounded = true;
				collider.groundPoint = collider.transform.position - collider.transform.up * number(words[2]);
				frame();
			}
			break;
		case "event":
			// The last word is the message name, so it is dropped before the lookup: 'event Enemy
			// 2 doAttack' finds the second Enemy and sends it doAttack.
			GameObject animated = find(words.Take(words.Length - 1).ToArray());
			if (animated != null) {
				animated.SendMessage(words[words.Length - 1]);
				frame();
			}
			break;
		case "resize":
			Screen.width = int.Parse(words[1]);
			Screen.height = int.Parse(words[2]);
			frame();
			break;
		case "show":
			show();
			break;
		case "inspect":
			GameObject inspected = find(words);
			if (inspected != null) {
				inspect(inspected);
			}
			break;
		default:
			Console.WriteLine("unknown command: " + words[0]);
			break;
		}
	}

	/// <summary>One frame; where it loaded a scene, the frames that start it and what its start shows.</summary>
	static void frame() {
		// A change in Engine.loads across a frame means a scene was loaded. Frames then run until
		// one adds no load, at most ten, and then one more runs, so a chain of loads settles
		// before the next command.
		int loads = Engine.loads;
		Engine.Frame();
		Input.pressed.Clear();
		if (loads != Engine.loads) {
			for (int i = 0; i < 10 && loads != Engine.loads; i++) {
				loads = Engine.loads;
				Engine.Frame();
			}
			Engine.Frame();
		}
	}

	static float number(string text) {
		return float.Parse(text, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// The N-th object of the name after the command (N last, 1 first; a name may hold spaces, as
	/// "Main Camera"), active ones first.
	/// </summary>
	static GameObject find(string[] words) {
		int n = 0;
		// A trailing number is taken as an index only when at least two words follow the command,
		// so 'click 5' looks for an object named 5, while 'click Main Camera 2' gives the name
		// 'Main Camera' and n = 2.
		bool numbered = words.Length > 2 && int.TryParse(words[words.Length - 1], out n);
		return find(string.Join(" ", words, 1, words.Length - (numbered ? 2 : 1)), numbered ? n : 1);
	}

	static GameObject find(string name, int n = 1) {
		// OrderBy is stable and sorts false before true, so active objects come first and keep
		// their scene order. An n outside 1 to the match count prints a message and gives null.
		GameObject[] named = Engine.sceneObjects.Where(o => o.name == name).OrderBy(o => !o.activeInHierarchy).ToArray();
		if (n < 1 || n > named.Length) {
			Console.WriteLine("no object " + name + (n > 1 ? " " + n : ""));
			return null;
		}
		return named[n - 1];
	}

	/// <summary>The engine sends mouse messages only to an active object with an enabled collider.</summary>
	static bool reachable(GameObject go) {
		return go.activeInHierarchy && go.collider2D != null && go.collider2D.enabled;
	}

	static bool takesTaps(GameObject go) {
		return reachable(go) && go.GetComponent<MButton>().enable;
	}

	/// <summary>Each active object that shows something, indented under its parent.</summary>
	static void show() {
		Console.WriteLine("scene " + Application.loadedLevelName + (Time.timeScale == 0 ? " (time stopped)" : ""));
		foreach (GameObject go in Engine.sceneObjects.Where(o => o.activeInHierarchy)) {
			string shown = null;
			tk2dTextMesh text = go.GetComponent<tk2dTextMesh>();
			MLabel label = go.GetComponent<MLabel>();
			MSlider bar = go.GetComponent<MSlider>();
			SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
			// The checks are ordered: a button that also has text is listed only as a button, and
			// text or a label wins over a bar or a sprite.
			if (go.GetComponent<MButton>() != null) {
				shown = takesTaps(go) ? "button, takes taps" : "button, takes no taps";
			} else if (text != null || label != null) {
				shown = "\"" + (text != null ? text.text : label.text) + "\"";
			} else if (bar != null) {
				shown = "bar " + bar.value.ToString("F2", CultureInfo.InvariantCulture);
			} else if (sprite != null && sprite.enabled) {
				shown = "sprite";
			}
			if (shown != null) {
				int depth = 0;
				// Indentation is two spaces per ancestor, so an object under a parent under a root
				// gets four spaces.
				for (Transform t = go.transform.parent; t != null; t = t.parent) {
					depth++;
				}
				Console.WriteLine(new string(' ', 2 * depth) + go.name + ": " + shown);
			}
		}
	}

	/// <summary>The object's components with their public fields and properties.</summary>
	static void inspect(GameObject go) {
		Console.WriteLine(go.name + (go.activeInHierarchy ? "" : " (inactive)") + ", tag " + go.tag);
		foreach (Component c in go.GetComponents<Component>()) {
			Console.WriteLine("  " + c.GetType().Name);
			// Walks from the component's own type up through its base types and stops at the
			// engine base classes, so their members are not listed; DeclaredOnly ties each member
			// to the type that declares it, so none prints twice.
			for (Type type = c.GetType(); type != typeof(Component) && type != typeof(Behaviour) && type != typeof(MonoBehaviour); type = type.BaseType) {
				foreach (MemberInfo member in type.GetMembers(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public)) {
					FieldInfo field = member as FieldInfo;
					PropertyInfo property = member as PropertyInfo;
					// Indexed properties are skipped because reading them needs arguments.
					if (field != null) {
						Console.WriteLine("    " + field.Name + " = " + format(field.GetValue(c)));
					} else if (property != null && property.CanRead && property.GetIndexParameters().Length == 0) {
						Console.WriteLine("    " + property.Name + " = " + format(property.GetValue(c)));
					}
				}
			}
		}
	}

	static string format(object value) {
		// The cast makes the comparison use the engine's equality, under which a destroyed object
		// equals null and prints as null.
		if (value is UnityEngine.Object) {
			return (UnityEngine.Object)value == null ? "null" : ((UnityEngine.Object)value).name;
		}
		// Strings are excluded because they enumerate as characters; other collections print each
		// element through this same method, nesting as needed.
		if (value is IEnumerable && !(value is string)) {
			return "[" + string.Join(", ", ((IEnumerable)value).Cast<object>().Select(format)) + "]";
		}
		// Invariant culture keeps the decimal point fixed whatever the machine's locale.
		return value == null ? "null" : Convert.ToString(value, CultureInfo.InvariantCulture);
	}
}
