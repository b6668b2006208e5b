// Stand-in for the Unity engine's object model: Object (Instantiate, Destroy, DontDestroyOnLoad),
// GameObject, Component, Transform, Behaviour and MonoBehaviour. Plain: no renderer behind them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	public class Object
	{
		internal bool destroyed;
		private string objectName = "";

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static bool operator ==(Object a, Object b) {
			bool aNull = ReferenceEquals(a, null) || a.destroyed;
			bool bNull = ReferenceEquals(b, null) || b.destroyed;
			return aNull || bNull ? aNull == bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return o != null; }

		public override bool Equals(object other) { return ReferenceEquals(this, other); }

		public override int GetHashCode() { return base.GetHashCode(); }

		/// <summary>The object itself, or the one a component sits on.</summary>
		internal static GameObject gameObjectOf(Object obj) {
			return obj is Component ? ((Component)obj).gameObject : (GameObject)obj;
		}

		public static Object Instantiate(Object original) {
			GameObject source = gameObjectOf(original);
			return Instantiate(original, source.transform.position, source.transform.rotation);
		}

		/// <summary>
		/// Copies the whole hierarchy with its components and their serialized fields; references
		/// inside the copy point into the copy.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject source = gameObjectOf(original);
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = copyObject(source, null, map);
			copy.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map) {
				if (pair.Key is Component && !(pair.Key is Transform)) {
					copyFields(pair.Key, pair.Value, map);
				}
			}
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Engine.awake(copy);
			return map[original];
		}

		static GameObject copyObject(GameObject source, Transform parent, Dictionary<Object, Object> map) {
			GameObject copy = new GameObject(source.name);
			copy.tag = source.tag;
			copy.activeSelf = source.activeSelf;
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			copy.transform.setParent(parent);
			foreach (Component component in source.components) {
				if (!(component is Transform)) {
					map[component] = copy.attach((Component)Activator.CreateInstance(component.GetType()));
				}
			}
			foreach (Transform child in source.transform.children) {
				copyObject(child.gameObject, copy.transform, map);
			}
			return copy;
		}

		static void copyFields(Object from, Object to, Dictionary<Object, Object> map) {
			for (Type type = from.GetType(); type != typeof(Component); type = type.BaseType) {
				bool engineType = type.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo field in type.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
					bool serialized = engineType || field.IsPublic || field.IsDefined(typeof(SerializeField), false);
					if (serialized && !field.IsNotSerialized && !field.IsInitOnly && !typeof(Delegate).IsAssignableFrom(field.FieldType)) {
						field.SetValue(to, remap(field.GetValue(from), map));
					}
				}
			}
		}

		static object remap(object value, Dictionary<Object, Object> map) {
			Object o = value as Object;
			if (!ReferenceEquals(o, null)) {
				return map.ContainsKey(o) ? map[o] : o;
			}
			if (value is Array) {
				Array array = (Array)((Array)value).Clone();
				for (int i = 0; i < array.Length; i++) {
					array.SetValue(remap(array.GetValue(i), map), i);
				}
				return array;
			}
			if (value is IList && value.GetType().IsGenericType) {
				IList list = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in (IList)value) {
					list.Add(remap(item, map));
				}
				return list;
			}
			// Any other value, such as an instance of a plain class, is shared by reference with
			// the original, whereas Unity gives a clone its own copy of a serializable class
			// field.
			return value;
		}

		public static void Destroy(Object obj) { Destroy(obj, 0); }

		/// <summary>A GameObject goes with its children, a component alone, at the end of the frame.</summary>
		public static void Destroy(Object obj, float seconds) {
			Engine.destroyLater(obj, seconds);
		}

		public static void DontDestroyOnLoad(Object obj) {
			GameObject go = gameObjectOf(obj);
			// Marks the root of the hierarchy as kept even when given a child; Unity accepts only
			// root objects here and warns otherwise.
			go.transform.root.gameObject.kept = true;
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool isPrefab, kept;

		public string tag = "Untagged";
		public bool activeSelf = true;
		public readonly Transform transform;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) {
			this.name = name;
			transform = (Transform)attach(new Transform());
			Engine.objects.Add(this);
		}

		internal Component attach(Component component) {
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T AddComponent<T>() where T : Component, new() {
			T component = (T)attach(new T());
			// Wakes every not yet awoken component on this object and its active children, not
			// only the new one as Unity does; on an inactive object nothing wakes.
			Engine.awake(this);
			return component;
		}

		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>The obsolete form of activeSelf / SetActive.</summary>
		public bool active { get { return activeSelf; } set { SetActive(value); } }

		public void SetActive(bool value) {
			// Only the flag changes: Unity runs Awake and OnEnable at once on activation, while
			// here Awake waits for Engine.StartPending.
			activeSelf = value;
		}

		public bool CompareTag(string tag) { return this.tag == tag; }

		public Component GetComponent(Type type) {
			return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public T[] GetComponents<T>() { return components.Where(c => !c.destroyed).OfType<T>().ToArray(); }

		public Component GetComponentInChildren(Type type) {
			return componentsInChildren(type, false).FirstOrDefault();
		}

		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive) {
			return componentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();
		}

		/// <summary>Self first, then the children depth first.</summary>
		internal IEnumerable<Component> componentsInChildren(Type type, bool includeInactive) {
			if (!includeInactive && !activeInHierarchy) {
				yield break;
			}
			foreach (Component c in components.ToArray()) {
				if (!c.destroyed && type.IsInstanceOfType(c)) {
					yield return c;
				}
			}
			foreach (Transform child in transform.children.ToArray()) {
				foreach (Component c in child.gameObject.componentsInChildren(type, includeInactive)) {
					yield return c;
				}
			}
		}

		/// <summary>Calls the named method on every script of this object that declares it.</summary>
		public void SendMessage(string methodName, params object[] args) {
			// A method that no script declares is skipped silently, whereas Unity's default
			// RequireReceiver option logs an error.
			foreach (Component c in components.ToArray()) {
				if (c is MonoBehaviour && !c.destroyed) {
					Engine.call(c, methodName, args);
				}
			}
		}

		public static GameObject Find(string name) {
			return Engine.objects.FirstOrDefault(o => !o.destroyed && o.name == name && o.activeInHierarchy);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag) {
			return Engine.objects.Where(o => !o.destroyed && o.tag == tag && o.activeInHierarchy).ToArray();
		}

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }
	}

	public class Component : Object
	{
		internal bool awoken, started;

		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

		/// <summary>The obsolete form of gameObject.active.</summary>
		public bool active { get { return gameObject.active; } set { gameObject.active = value; } }

		public bool CompareTag(string tag) { return gameObject.CompareTag(tag); }

		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public Component GetComponentInChildren(Type type) { return gameObject.GetComponentInChildren(type); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return gameObject.GetComponentsInChildren<T>(includeInactive); }

		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public AudioSource audio { get { return gameObject.audio; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Camera camera { get { return gameObject.camera; } }
		public ParticleSystem particleSystem { get { return gameObject.particleSystem; } }
		public Collider2D collider2D { get { return gameObject.collider2D; } }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		/// <summary>Calls the named method after that many seconds of scaled time.</summary>
		public void Invoke(string methodName, float time) {
			Engine.invoke(this, methodName, time);
		}
	}

	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		private Transform parentTransform;

		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				setParent(value);
				// World position and rotation are kept but not world scale, which Unity also keeps
				// by adjusting localScale.
				position = p;
				rotation = r;
			}
		}

		internal void setParent(Transform value) {
			if (parentTransform != null) {
				parentTransform.children.Remove(this);
			}
			parentTransform = value;
			if (value != null) {
				value.children.Add(this);
			}
		}

		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index) { return children[index]; }

		public Vector3 lossyScale {
			get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
		}

		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Quaternion rotation {
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Vector3 TransformPoint(Vector3 point) {
			return position + rotation * Vector3.Scale(lossyScale, point);
		}

		public Vector3 InverseTransformPoint(Vector3 point) {
			Vector3 p = Quaternion.Inverse(rotation) * (point - position);
			Vector3 s = lossyScale;
			return new Vector3(p.x / s.x, p.y / s.y, p.z / s.z);
		}
	}
}
