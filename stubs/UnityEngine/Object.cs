// Stand-in for the Unity engine: objects, components and their lookups, kept in one static list.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		// As in the engine, a destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b)
		{
			return (object)a == (object)b || Dead(a) && Dead(b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		static bool Dead(Object o) { return (object)o == null || o.destroyed; }

		/// <summary>
		/// Destruction happens at once here, removing the object from every lookup; Unity delays it
		/// until after the current Update loop.
		/// </summary>
		public static void Destroy(Object obj)
		{
			if (obj == null) return;
			GameObject go = obj as GameObject;
			obj.destroyed = true;
			if ((object)go == null)
			{
				if (obj is Component) ((Component)obj).gameObject.components.Remove((Component)obj);
				return;
			}
			GameObject.all.Remove(go);
			go.transform.parent = null;
			foreach (Component c in go.components) c.destroyed = true;
			foreach (Transform child in go.transform.children.ToArray()) Destroy(child.gameObject);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? ((Component)target).gameObject;
			go.transform.root.gameObject.kept = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			return GameObject.all.Where(o => o.activeInHierarchy).SelectMany(o => o.components).FirstOrDefault(type.IsInstanceOfType);
		}

		/// <summary>Clones a GameObject with its children and components as a new root, then wakes it.</summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			// Only a GameObject can be cloned in this stub, which casts the original; Unity's
			// Instantiate copies any Object.
			GameObject copy = ((GameObject)original).Clone(null);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (MonoBehaviour b in copy.GetComponentsInChildren<MonoBehaviour>()) b.Wake();
			return copy;
		}
	}

	public class GameObject : Object
	{
		internal static readonly List<GameObject> all = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		internal bool kept;
		public string tag = "Untagged";
		public bool activeSelf = true;
		public readonly Transform transform;

		public GameObject(string name = "New Game Object")
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			all.Add(this);
		}

		public bool activeInHierarchy
		{
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}
		/// <summary>
		/// Only the flag changes; Unity also sends OnEnable or OnDisable and runs a first Awake on
		/// activation, which here waits for the next Frame.
		/// </summary>
		public void SetActive(bool value) { activeSelf = value; }
		public bool CompareTag(string t) { return tag == t; }

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T { gameObject = this };
			components.Add(c);
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null) b.Wake();
			return c;
		}
		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
		public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>()
		{
			if (!activeInHierarchy) return new T[0];
			return components.OfType<T>().Concat(transform.children.SelectMany(t => t.gameObject.GetComponentsInChildren<T>())).ToArray();
		}

		/// <summary>Calls the named method on every MonoBehaviour of this object that has one.</summary>
		public void SendMessage(string methodName, object value)
		{
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray()) b.Send(methodName, value);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return all.Where(o => o.activeInHierarchy && o.tag == tag).ToArray();
		}
		public static GameObject FindGameObjectWithTag(string tag)
		{
			return FindGameObjectsWithTag(tag).FirstOrDefault();
		}

		internal GameObject Clone(Transform parent)
		{
			GameObject copy = new GameObject(parent == null ? name + "(Clone)" : name) { tag = tag, activeSelf = activeSelf };
			copy.transform.parent = parent;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.rotation = transform.rotation;
			foreach (Component c in components)
			{
				Component k = c.Copy();
				k.gameObject = copy;
				copy.components.Add(k);
			}
			foreach (Transform child in transform.children) child.gameObject.Clone(copy.transform);
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		internal Component Copy()
		{
			Component k = (Component)MemberwiseClone();
			MonoBehaviour b = k as MonoBehaviour;
			if (b != null) b.awake = b.started = false;
			return k;
		}
	}

	public class Transform : Component
	{
		Transform up;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion rotation;

		public Transform parent
		{
			get { return up; }
			// The local position is kept, so the world position moves with the new parent; Unity's
			// parent setter keeps the world position.
			set
			{
				if (up != null) up.children.Remove(this);
				up = value;
				if (value != null) value.children.Add(this);
			}
		}
		public Transform root { get { return up == null ? this : up.root; } }
		/// <summary>
		/// Parent rotation and scale are ignored here, unlike in Unity.
		/// </summary>
		public Vector3 position
		{
			get { return up == null ? localPosition : up.position + localPosition; }
			set { localPosition = up == null ? value : value - up.position; }
		}
	}

	public class Behaviour : Component
	{
		bool on = true;
		public bool enabled
		{
			get { return on; }
			set { if (value != on) { on = value; Switched(); } }
		}
		internal virtual void Switched() { }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awake;
		internal bool started;

		/// <summary>As in the engine, Awake runs once, when the object is first active.</summary>
		internal void Wake()
		{
			if (awake || !gameObject.activeInHierarchy) return;
			awake = true;
			Send("Awake");
		}

		/// <summary>Calls the named message method of the script, with the value when it takes one.</summary>
		internal void Send(string message, object value = null)
		{
			MethodInfo m = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m != null) m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
		}
	}
}
