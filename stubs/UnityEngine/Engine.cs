// Stand-in for the Unity engine's player loop, scenes and services (Time, Application, PlayerPrefs,
// Resources, Input, Screen, Debug, GUI, Gizmos). Engine is the host's handle on it: the program
// that plays the engine's part registers the scene builders and runs the frames.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<Tuple<MonoBehaviour, string, double>> invokes = new List<Tuple<MonoBehaviour, string, double>>();
		static readonly List<Tuple<Object, double>> destroys = new List<Tuple<Object, double>>();
		static readonly List<Tuple<Collider, Collider>> contacts = new List<Tuple<Collider, Collider>>();
		static readonly Dictionary<Tuple<Type, string, int>, MethodInfo> methods = new Dictionary<Tuple<Type, string, int>, MethodInfo>();
		static string pendingScene;

		/// <summary>How many scenes have been loaded.</summary>
		public static int loads;

		/// <summary>The objects of the running scene and those kept across loads, in the order made.</summary>
		public static IEnumerable<GameObject> sceneObjects { get { return objects.Where(o => !o.destroyed).ToArray(); } }

		/// <summary>The scene builders, by the names that Application.LoadLevel takes.</summary>
		public static void RegisterScene(string name, Action builder) { scenes[name] = builder; }

		/// <summary>Takes an object and its children out of the scene: it then only serves Instantiate.</summary>
		public static T MakePrefab<T>(T obj) where T : Object {
			GameObject go = Object.gameObjectOf(obj);
			foreach (Transform t in go.GetComponentsInChildren<Transform>(true)) {
				t.gameObject.isPrefab = true;
				objects.Remove(t.gameObject);
			}
			return obj;
		}

		/// <summary>Empties the scene and puts time, input and screen back as at start.</summary>
		public static void Reset() {
			foreach (GameObject o in objects) {
				o.destroyed = true;
			}
			objects.Clear();
			invokes.Clear();
			destroys.Clear();
			contacts.Clear();
			pendingScene = null;
			Time.timeScale = 1;
			Time.time = 0;
			Input.pressed.Clear();
			Input.touches = new Touch[0];
			Input.acceleration = Vector3.zero;
			Input.mouseButtonDown = false;
			Screen.width = 800;
			Screen.height = 480;
			Application.isQuitting = false;
			Application.openedURL = null;
			PlayerPrefs.loadedFrom = null;
		}

		/// <summary>Loads a scene now, as Application.LoadLevel does at the end of a frame.</summary>
		public static void Load(string name) {
			pendingScene = null;
			foreach (GameObject o in objects.ToArray()) {
				if (!o.kept && !o.destroyed && o.transform.parent == null) {
					destroyNow(o);
				}
			}
			loads++;
			Application.loadedLevelName = name;
			Console.WriteLine("scene " + name);
			scenes[name]();
		}

		/// <summary>
		/// One frame: Awake and Start where due, a fixed step (not while time is stopped) with its
		/// trigger stays, Update, OnGUI, due Invokes and Destroys, Awake and Start for what they
		/// made active, then a scene load.
		/// </summary>
		public static void Frame() {
			StartPending();
			Time.deltaTime = Time.fixedDeltaTime * Time.timeScale;
			if (Time.timeScale > 0) {
				broadcast("FixedUpdate");
				foreach (Rigidbody body in objects.ToArray().SelectMany(o => o.components).OfType<Rigidbody>().ToArray()) {
					body.step(Time.fixedDeltaTime);
				}
				contacts.RemoveAll(c => !alive(c.Item1) || !alive(c.Item2));
				foreach (Tuple<Collider, Collider> c in contacts.ToArray()) {
					trigger(c.Item1, c.Item2, "OnTriggerStay");
				}
			}
			broadcast("Update");
			broadcast("OnGUI");
			Time.time += Time.deltaTime;
			foreach (Tuple<MonoBehaviour, string, double> i in invokes.ToArray()) {
				if (i.Item3 <= Time.time + 1e-6) {
					invokes.Remove(i);
					if (!i.Item1.destroyed) {
						call(i.Item1, i.Item2);
					}
				}
			}
			foreach (Tuple<Object, double> d in destroys.ToArray()) {
				if (d.Item2 <= Time.time + 1e-6) {
					destroys.Remove(d);
					destroyNow(d.Item1);
				}
			}
			StartPending();
			if (pendingScene != null && !Application.isQuitting) {
				Load(pendingScene);
			}
		}

		/// <summary>
		/// Awake and Start for the scripts that became active since: the engine starts a script
		/// before the player can see or touch it.
		/// </summary>
		public static void StartPending() {
			foreach (GameObject o in objects.Where(o => o.transform.parent == null).ToArray()) {
				awake(o);
			}
			foreach (Behaviour b in behaviours()) {
				if (!b.started && b.enabled && alive(b)) {
					b.started = true;
					call(b, "Start");
				}
			}
		}

		/// <summary>Two objects meet: each one's scripts hear OnTriggerEnter with the other's collider.</summary>
		public static void Meet(GameObject a, GameObject b) {
			Collider ca = a.GetComponent<Collider>() ?? a.AddComponent<Collider>();
			Collider cb = b.GetComponent<Collider>() ?? b.AddComponent<Collider>();
			contacts.Add(Tuple.Create(ca, cb));
			trigger(ca, cb, "OnTriggerEnter");
		}

		static void trigger(Collider a, Collider b, string message) {
			if (alive(a) && alive(b)) {
				a.gameObject.SendMessage(message, b);
			}
			if (alive(a) && alive(b)) {
				b.gameObject.SendMessage(message, a);
			}
		}

		static bool alive(Component c) { return !c.destroyed && c.gameObject.activeInHierarchy; }

		static IEnumerable<Behaviour> behaviours() {
			return objects.ToArray().Where(o => !o.destroyed && o.activeInHierarchy)
				.SelectMany(o => o.components.ToArray()).OfType<MonoBehaviour>().ToArray();
		}

		static void broadcast(string methodName) {
			foreach (Behaviour b in behaviours()) {
				if (b.started && b.enabled && alive(b)) {
					call(b, methodName);
				}
			}
		}

		internal static void awake(GameObject go) {
			if (go.isPrefab || go.destroyed || !go.activeInHierarchy) {
				return;
			}
			foreach (Component c in go.GetComponentsInChildren<Component>()) {
				if (!c.awoken) {
					c.awoken = true;
					call(c, "Awake");
				}
			}
		}

		/// <summary>Calls the most derived declaration of the method, if the script has one.</summary>
		internal static void call(Component target, string methodName, params object[] args) {
			Tuple<Type, string, int> key = Tuple.Create(target.GetType(), methodName, args.Length);
			MethodInfo method;
			if (!methods.TryGetValue(key, out method)) {
				for (Type t = target.GetType(); method == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType) {
					method = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
						.FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length);
				}
				methods[key] = method;
			}
			if (method != null) {
				try {
					method.Invoke(target, args);
				} catch (TargetInvocationException e) {
					// As the engine does, a script's exception is logged and the frame goes on.
					Console.WriteLine(e.InnerException.GetType().Name + ": " + e.InnerException.Message
						+ " (" + target.GetType().Name + "." + methodName + ")");
				}
			}
		}

		internal static void invoke(MonoBehaviour target, string methodName, float seconds) {
			invokes.Add(Tuple.Create(target, methodName, Time.time + seconds));
		}

		internal static void destroyLater(Object obj, float seconds) {
			destroys.Add(Tuple.Create(obj, Time.time + seconds));
		}

		internal static void loadLater(string name) {
			if (!scenes.ContainsKey(name)) {
				throw new ArgumentException("No scene named " + name);
			}
			pendingScene = name;
		}

		static void destroyNow(Object obj) {
			if (obj.destroyed) {
				return;
			}
			GameObject go = obj as GameObject;
			if (go != null) {
				foreach (Transform child in go.transform.children.ToArray()) {
					destroyNow(child.gameObject);
				}
				foreach (Component c in go.components.ToArray()) {
					destroyNow(c);
				}
				go.destroyed = true;
				go.transform.setParent(null);
				objects.Remove(go);
				return;
			}
			Component component = (Component)obj;
			component.destroyed = true;
			if (component.awoken) {
				call(component, "OnDestroy");
			}
			if (!(component is Transform)) {
				component.gameObject.components.Remove(component);
			}
		}
	}

	public static class Time
	{
		public static float deltaTime = 0.02f;
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1;
		public static double time;
	}

	public static class Screen
	{
		public static int width = 800;
		public static int height = 480;
	}

	public enum KeyCode { Space, Escape }

	public struct Touch
	{
		public Vector2 position;
	}

	/// <summary>The host sets what the player does; the scripts read it.</summary>
	public static class Input
	{
		public static readonly List<KeyCode> pressed = new List<KeyCode>();
		public static bool mouseButtonDown;
		public static Vector3 mousePosition;
		public static Touch[] touches = new Touch[0];
		public static Vector3 acceleration;

		public static int touchCount { get { return touches.Length; } }

		public static bool GetKeyDown(KeyCode key) { return pressed.Contains(key); }

		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseButtonDown; }
	}

	public static class Application
	{
		static readonly byte[] blankPng = Convert.FromBase64String(
			"iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAC0lEQVR4nGNgAAIAAAUAAXpeqz8AAAAASUVORK5CYII=");

		public static string loadedLevelName;
		public static bool isQuitting;
		public static string openedURL;

		/// <summary>Outside the repository; the PERSISTENT_DATA_PATH setting, or the host, moves it.</summary>
		public static string persistentDataPath = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH")
			?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "car-racing");

		public static void LoadLevel(string name) { Engine.loadLater(name); }

		public static void Quit() {
			isQuitting = true;
			Console.WriteLine("quit");
		}

		public static void OpenURL(string url) {
			openedURL = url;
			Console.WriteLine("open " + url);
		}

		/// <summary>Writes a blank picture: the renderer is not rebuilt.</summary>
		public static void CaptureScreenshot(string path) {
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllBytes(path, blankPng);
		}
	}

	/// <summary>Saved settings, kept in a file under persistentDataPath.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values = new Dictionary<string, string>();
		internal static string loadedFrom;

		static string file { get { return Path.Combine(Application.persistentDataPath, "prefs.txt"); } }

		static Dictionary<string, string> load() {
			if (loadedFrom != file) {
				loadedFrom = file;
				values = File.Exists(file)
					? File.ReadAllLines(file).Select(l => l.Split(new[] { '=' }, 2)).ToDictionary(p => p[0], p => p[1])
					: new Dictionary<string, string>();
			}
			return values;
		}

		public static int GetInt(string key, int defaultValue = 0) {
			return load().ContainsKey(key) ? int.Parse(values[key]) : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "") {
			return load().ContainsKey(key) ? values[key] : defaultValue;
		}

		public static void SetInt(string key, int value) { SetString(key, value.ToString()); }

		public static void SetString(string key, string value) {
			load()[key] = value;
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value));
		}
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public static class Resources
	{
		/// <summary>A text resource from the Resources folder beside the program.</summary>
		public static Object Load(string path) {
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
			return File.Exists(file) ? new TextAsset { name = path, text = File.ReadAllText(file).Trim() } : null;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class GUI
	{
		public static Color color;

		public static void Box(Rect position, string text) { Console.WriteLine(text); }
	}

	/// <summary>Editor drawing: nothing is drawn.</summary>
	public static class Gizmos
	{
		public static Color color;

		public static void DrawIcon(Vector3 center, string name, bool allowScaling) { }
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawLine(Vector3 from, Vector3 to) { }
	}
}
