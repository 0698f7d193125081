// Stand-in for Unity's engine, not the engine: the object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour). Scripts get their messages by name through Engine.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		internal bool destroyed;

		public virtual string name { get; set; }

		// False for null and for a destroyed object, as Unity's scripts expect.
		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b) {
			bool aLive = a, bLive = b;
			return aLive && bLive ? ReferenceEquals(a, b) : aLive == bLive;
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

		// Copies the object of original with its children and components; references inside the copy point at the copy.
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
			GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
			var copies = new Dictionary<Object, Object>();
			GameObject copy = copyTree(source, null, copies);
			copy.name += "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (Object c in copies.Values)
				if (c is MonoBehaviour script)
					pointAtCopies(script, copies);
			Engine.awaken(copy);
			return (T)copies[original];
		}

		static GameObject copyTree(GameObject source, Transform parent, Dictionary<Object, Object> copies) {
			var copy = new GameObject(source.name) { tag = source.tag };
			copy.setActive(source.activeSelf);
			copies[source] = copy;
			copies[source.transform] = copy.transform;
			copy.transform.attach(parent);
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components.Where(c => !(c is Transform)))
				copies[c] = copy.add(c.copy());
			foreach (Transform child in source.transform.children.ToList())
				copyTree(child.gameObject, copy.transform, copies);
			return copy;
		}

		static void pointAtCopies(MonoBehaviour script, Dictionary<Object, Object> copies) {
			for (Type t = script.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					object value = f.GetValue(script);
					if (value is Object o && copies.TryGetValue(o, out Object c))
						f.SetValue(script, c);
					else if (value is Object[] list && list.Any(e => e != null && copies.ContainsKey(e))) {
						var copied = (Object[])list.Clone();
						for (int i = 0; i < copied.Length; i++)
							if (copied[i] != null && copies.TryGetValue(copied[i], out Object e))
								copied[i] = e;
						f.SetValue(script, copied);
					}
				}
		}

		// Now, or after t seconds of game time.
		public static void Destroy(Object obj, float t = 0) {
			if (!obj)
				return;
			// With no delay the object goes at once in this stub, where Unity waits until the end
			// of the current frame.
			if (t > 0)
				Engine.destroyLater(obj, t);
			else if (obj is GameObject g)
				g.destroy();
			else if (obj is Component c && !(c is Transform)) {
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				Physics.colliders.Remove(c as Collider);
			}
		}
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		bool active = true;

		/// <summary>
		/// Any string is accepted as a tag in this stub; Unity throws for a tag not defined in the
		/// project.
		/// </summary>
		public string tag = "Untagged";
		// Layer 2, "Ignore Raycast", is left out of raycasts.
		public int layer;
		public Transform transform { get; }

		public GameObject(string name) {
			this.name = name;
			transform = (Transform)add(new Transform());
			Engine.objects.Add(this);
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value) {
			setActive(value);
			if (value)
				Engine.awaken(this);
		}
		internal void setActive(bool value) { active = value; }

		// What Unity's serializer does for a new script: public strings "", public arrays empty.
		public T AddComponent<T>() where T : Component {
			T c = (T)add((Component)Activator.CreateInstance(typeof(T)));
			if (c is MonoBehaviour)
				foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public))
					if (f.IsDefined(typeof(NonSerializedAttribute)))
						continue;
					else if (f.FieldType == typeof(string))
						f.SetValue(c, string.Empty);
					else if (f.FieldType.IsArray)
						f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
			Engine.awaken(this);
			return c;
		}

		internal Component add(Component c) {
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour script)
				Engine.scripts.Add(script);
			if (c is Collider collider)
				Physics.colliders.Add(collider);
			return c;
		}

		public T GetComponent<T>() where T : class { return components.OfType<T>().FirstOrDefault(); }
		public T[] GetComponents<T>() where T : class { return components.OfType<T>().ToArray(); }
		// This object always; its children only while active.
		public T GetComponentInChildren<T>() where T : class { return GetComponentsInChildren<T>().FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>() where T : class {
			var found = new List<T>();
			collect(transform, found);
			return found.ToArray();
		}
		static void collect<T>(Transform t, List<T> found) where T : class {
			found.AddRange(t.gameObject.components.OfType<T>());
			foreach (Transform child in t.children)
				if (child.gameObject.activeSelf)
					collect(child, found);
		}
		public T GetComponentInParent<T>() where T : class {
			for (Transform t = transform; t != null; t = t.parent) {
				T c = t.gameObject.GetComponent<T>();
				if (c != null)
					return c;
			}
			return null;
		}

		/// <summary>
		/// A method that no script has is skipped silently in this stub, where Unity's default
		/// RequireReceiver logs an error.
		/// </summary>
		public void SendMessage(string methodName) { Engine.message(this, methodName, null); }

		// Active objects only; a path such as "Canvas/HP bar" walks down from an object of the first name.
		public static GameObject Find(string name) { return Engine.Find(name, false); }
		public static GameObject FindGameObjectWithTag(string tag) { return Engine.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy); }

		internal void destroy() {
			foreach (Transform child in transform.children.ToList())
				child.gameObject.destroy();
			transform.attach(null);
			destroyed = true;
			foreach (Component c in components)
				c.destroyed = true;
			Engine.objects.Remove(this);
			Physics.colliders.RemoveAll(c => c.destroyed);
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() where T : class { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : class { return gameObject.GetComponentsInChildren<T>(); }
		public T GetComponentInParent<T>() where T : class { return gameObject.GetComponentInParent<T>(); }

		public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
		// To this object, then each parent up to the root.
		public void SendMessageUpwards(string methodName) {
			for (Transform t = transform; t != null; t = t.parent)
				t.gameObject.SendMessage(methodName);
		}

		internal virtual Component copy() {
			var c = (Component)MemberwiseClone();
			if (c is MonoBehaviour script)
				script.awoken = script.started = false;
			return c;
		}
	}

	public class Behaviour : Component {
		/// <summary>
		/// Setting it only flips the flag in this stub; Unity also sends OnEnable or OnDisable.
		/// </summary>
		public bool enabled { get; set; } = true;
	}

	// A script: Engine calls Awake, Start, FixedUpdate, Update, OnAnimatorIK and OnTriggerEnter by name.
	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;
	}
}
