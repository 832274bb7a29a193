// Stand-in for Unity's object model: Object (null rules), Component, Behaviour, MonoBehaviour (lifecycle messages found
// by name, coroutines), GameObject (components, active flags, tag, layer, Find by path) and Transform/RectTransform
// (hierarchy, Find, local and world positions). No rendering; rotation is not modelled.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool m_destroyed;
		private string m_name = "";

		public virtual string name { get { return m_name; } set { m_name = value; } }

		// Unity's null rules: a destroyed object compares equal to null and converts to false.
		internal static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_destroyed; }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		/// <summary>
		/// Equals and GetHashCode here are plain reference identity, unlike ==. Unity's Equals
		/// follows the same null rules as ==, so in Unity a destroyed object Equals null.
		/// </summary>
		public override bool Equals(object o) { return base.Equals(o); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		// Immediate, which the stand-in allows: OnDisable/OnDestroy run now and the object is null from here on.
		public static void Destroy(Object obj)
		{
			if (IsNull(obj))
			{
				return;
			}
			GameObject go = obj as GameObject;
			Component c = obj as Component;
			if (go != null)
			{
				go.DestroyTree();
			}
			else if (c is Transform)
			{
				Debug.LogError("Destroying the transform component is not allowed.");
			}
			else if (c != null && c.m_gameObject != null)
			{
				c.Destroyed();
				c.m_gameObject.m_components.Remove(c);
			}
			else
			{
				obj.m_destroyed = true;
			}
		}


		// Objects of live, active GameObjects (Unity leaves out inactive ones).
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in Host.s_objects.ToArray())
			{
				if (!go.activeInHierarchy)
				{
					continue;
				}
				if (type.IsInstanceOfType(go))
				{
					found.Add(go);
				}
				foreach (Component c in go.m_components)
				{
					if (type.IsInstanceOfType(c) && !c.m_destroyed)
					{
						found.Add(c);
					}
				}
			}
			return found.ToArray();
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return Array.ConvertAll(FindObjectsOfType(typeof(T)), o => (T)o);
		}
	}

	public class Component : Object
	{
		private static readonly Dictionary<string, MethodInfo> s_messages = new Dictionary<string, MethodInfo>();

		internal GameObject m_gameObject;
		internal bool m_awoken;
		internal bool m_enableSent;
		internal bool m_started;

		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject == null ? null : m_gameObject.m_transform; } }
		public override string name
		{
			get { return m_gameObject != null ? m_gameObject.name : base.name; }
			set { if (m_gameObject != null) m_gameObject.name = value; else base.name = value; }
		}
		public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return m_gameObject.GetComponent(type); }
		public T[] GetComponentsInChildren<T>() { return m_gameObject.GetComponentsInChildren<T>(); }

		internal bool isEnabled { get { Behaviour b = this as Behaviour; return b == null || b.m_enabled; } }
		// Gets messages (Start, Update, OnGUI ...) while it is neither destroyed nor inactive nor disabled.
		internal bool isLive { get { return !m_destroyed && m_awoken && isEnabled && m_gameObject != null && m_gameObject.activeInHierarchy; } }

		// Calls a lifecycle method by name, private ones and those of base classes too; an IEnumerator result
		// runs as a coroutine (Unity's "IEnumerator Start"). An exception is logged, as the engine does.
		internal void Send(string message)
		{
			if (m_destroyed)
			{
				return;
			}
			MethodInfo m = FindMessage(GetType(), message);
			if (m == null)
			{
				return;
			}
			try
			{
				IEnumerator routine = m.Invoke(this, null) as IEnumerator;
				MonoBehaviour mb = this as MonoBehaviour;
				if (routine != null && mb != null)
				{
					mb.StartCoroutine(routine);
				}
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
			}
		}

		private static MethodInfo FindMessage(Type type, string message)
		{
			string key = type.AssemblyQualifiedName + ":" + message;
			MethodInfo m;
			if (s_messages.TryGetValue(key, out m))
			{
				return m;
			}
			for (Type t = type; m == null && t != null && t != typeof(Component); t = t.BaseType)
			{
				m = t.GetMethod(message, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			}
			s_messages[key] = m;
			return m;
		}

		// The GameObject became active (or the component was added to an active one): Awake once, then OnEnable.
		internal void Activate()
		{
			if (!m_awoken)
			{
				m_awoken = true;
				Send("Awake");
			}
			if (isEnabled && !m_enableSent && !m_destroyed)
			{
				m_enableSent = true;
				Send("OnEnable");
			}
		}

		internal void Deactivate()
		{
			if (m_enableSent)
			{
				m_enableSent = false;
				Send("OnDisable");
			}
		}

		internal void Destroyed()
		{
			Deactivate();
			if (m_awoken)
			{
				Send("OnDestroy");
			}
			m_destroyed = true;
		}
	}

	public class Behaviour : Component
	{
		internal bool m_enabled = true;

		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled == value)
				{
					return;
				}
				m_enabled = value;
				if (m_gameObject != null && m_gameObject.activeInHierarchy && !m_destroyed)
				{
					if (value) Activate(); else Deactivate();
				}
			}
		}

	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return Coroutine.Start(this, routine); }

		public static void print(object message) { Debug.Log(message); }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal Transform m_transform;
		private bool m_active = true;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, Type.EmptyTypes) { }

		// In the scene at once.
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			m_transform = new Transform();
			m_transform.m_gameObject = this;
			m_transform.m_awoken = true;
			m_components.Add(m_transform);
			Host.s_objects.Add(this);
			foreach (Type t in components ?? Type.EmptyTypes)
			{
				AddComponent(t);
			}
		}

		public Transform transform { get { return m_transform; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// This stub keeps any int as the layer. Unity accepts only 0 to 31 and logs an error for
		/// other values.
		/// </summary>
		public int layer { get; set; }
		/// <summary>
		/// This stub accepts any string as a tag. Unity throws a UnityException when the tag is not
		/// defined in the project's tag list.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public bool activeSelf { get { return m_active; } }
		public bool activeInHierarchy
		{
			get { return m_active && !m_destroyed && (m_transform.m_parent == null || m_transform.m_parent.m_gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (m_active == value || m_destroyed)
			{
				return;
			}
			List<GameObject> tree = new List<GameObject>();
			Collect(tree);
			bool[] before = tree.ConvertAll(g => g.activeInHierarchy).ToArray();
			m_active = value;
			for (int i = 0; i < tree.Count; i++)
			{
				if (tree[i].activeInHierarchy != before[i])
				{
					foreach (Component c in tree[i].m_components.ToArray())
					{
						if (value) c.Activate(); else c.Deactivate();
					}
				}
			}
		}

		private void Collect(List<GameObject> tree)
		{
			tree.Add(this);
			foreach (Transform child in m_transform.m_children)
			{
				child.m_gameObject.Collect(tree);
			}
		}

		internal void DestroyTree()
		{
			List<GameObject> tree = new List<GameObject>();
			Collect(tree);
			foreach (GameObject go in tree)
			{
				foreach (Component c in go.m_components.ToArray())
				{
					c.Destroyed();
				}
				go.m_destroyed = true;
				Host.s_objects.Remove(go);
			}
			if (m_transform.m_parent != null)
			{
				m_transform.m_parent.m_children.Remove(m_transform);
			}
		}

		public T GetComponent<T>()
		{
			foreach (Component c in m_components)
			{
				if (c is T && !c.m_destroyed) return (T)(object)c;
			}
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_components)
			{
				if (type.IsInstanceOfType(c) && !c.m_destroyed) return c;
			}
			return null;
		}

		public T[] GetComponentsInChildren<T>()
		{
			List<GameObject> tree = new List<GameObject>();
			Collect(tree);
			List<T> found = new List<T>();
			foreach (GameObject go in tree)
			{
				foreach (Component c in go.m_components)
				{
					if (c is T && !c.m_destroyed) found.Add((T)(object)c);
				}
			}
			return found.ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : default(T);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		// Required components ([RequireComponent]) come first; then Awake and OnEnable if the object is active.
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (req.m_Type0 != null && !req.m_Type0.IsAbstract && GetComponent(req.m_Type0) == null)
				{
					AddComponent(req.m_Type0);
				}
			}
			if (typeof(Transform).IsAssignableFrom(type))
			{
				if (type == typeof(RectTransform) && !(m_transform is RectTransform))
				{
					m_transform = m_transform.ReplaceWith(new RectTransform());
					m_components[0] = m_transform;
				}
				return m_transform;
			}
			Component comp = (Component)Activator.CreateInstance(type, true);
			comp.m_gameObject = this;
			m_components.Add(comp);
			if (activeInHierarchy)
			{
				comp.Activate();
			}
			return comp;
		}

		// "A/B" names B under a parent A; a leading "/" asks for A to be a root. Active objects only.
		public static GameObject Find(string name)
		{
			string[] parts = name.Split('/');
			foreach (GameObject go in Host.s_objects)
			{
				if (!go.activeInHierarchy)
				{
					continue;
				}
				Transform t = go.m_transform;
				int i = parts.Length - 1;
				while (i >= 0 && t != null && parts[i].Length > 0 && t.name == parts[i])
				{
					t = t.m_parent;
					i--;
				}
				if (i < 0 || (i == 0 && parts[0].Length == 0 && t == null))
				{
					return go;
				}
			}
			return null;
		}
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform m_parent;
		internal List<Transform> m_children = new List<Transform>();
		private Vector3 m_localPosition;
		private Vector3 m_localScale = Vector3.one;

		public Transform parent { get { return m_parent; } set { SetParent(value, true); } }
		public int childCount { get { return m_children.Count; } }
		public Vector3 localPosition { get { return m_localPosition; } set { m_localPosition = value; } }
		public Vector3 localScale { get { return m_localScale; } set { m_localScale = value; } }
		public Vector3 lossyScale { get { return m_parent == null ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale); } }

		// World position: the parents' offsets, scaled by their scales (no rotation).
		public Vector3 position
		{
			get { return m_parent == null ? m_localPosition : m_parent.TransformPoint(m_localPosition); }
			set { m_localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
		}

		public Vector3 TransformPoint(Vector3 p) { return position + Vector3.Scale(lossyScale, p); }

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 d = p - position, s = lossyScale;
			return new Vector3(s.x == 0f ? 0f : d.x / s.x, s.y == 0f ? 0f : d.y / s.y, s.z == 0f ? 0f : d.z / s.z);
		}

		public void SetParent(Transform parent) { SetParent(parent, true); }

		public void SetParent(Transform parent, bool worldPositionStays)
		{
			if (IsNull(parent))
			{
				parent = null;
			}
			for (Transform t = parent; t != null; t = t.m_parent)
			{
				if (t == this)
				{
					Debug.LogError("A transform cannot be parented under itself.");
					return;
				}
			}
			Vector3 world = position;
			if (m_parent != null)
			{
				m_parent.m_children.Remove(this);
			}
			m_parent = parent;
			if (parent != null)
			{
				parent.m_children.Add(this);
			}
			if (worldPositionStays)
			{
				position = world;
			}
		}

		public Transform GetChild(int index)
		{
			if (index < 0 || index >= m_children.Count)
			{
				throw new UnityException("Transform child out of bounds");
			}
			return m_children[index];
		}

		// A path of child names, "A/B", relative to this transform; inactive children are found too.
		public Transform Find(string n)
		{
			Transform t = this;
			foreach (string part in n.Split('/'))
			{
				t = t.m_children.Find(c => c.name == part);
				if (t == null)
				{
					return null;
				}
			}
			return t;
		}

		public IEnumerator GetEnumerator() { return m_children.ToArray().GetEnumerator(); }

		// AddComponent<RectTransform>: the new transform takes this one's place in the hierarchy.
		internal Transform ReplaceWith(Transform t)
		{
			t.m_gameObject = m_gameObject;
			t.m_awoken = true;
			t.m_parent = m_parent;
			t.m_children = m_children;
			t.m_localPosition = m_localPosition;
			t.m_localScale = m_localScale;
			foreach (Transform child in m_children)
			{
				child.m_parent = t;
			}
			if (m_parent != null)
			{
				m_parent.m_children[m_parent.m_children.IndexOf(this)] = t;
			}
			m_children = new List<Transform>();
			m_destroyed = true;
			return t;
		}
	}

	public class RectTransform : Transform
	{
		private Rect m_rect;

		// Unity computes it from anchors; here the host (or a test) sets it. A new size is announced to the
		// GameObject's components by OnRectTransformDimensionsChange, as Unity does.
		public Rect rect
		{
			get { return m_rect; }
			set
			{
				bool resized = value.width != m_rect.width || value.height != m_rect.height;
				m_rect = value;
				if (resized && m_gameObject != null)
				{
					foreach (Component c in m_gameObject.m_components.ToArray())
					{
						if (c.m_awoken) c.Send("OnRectTransformDimensionsChange");
					}
				}
			}
		}
	}

	public class UnityException : Exception
	{
		public UnityException(string message) : base(message) { }
	}
}
