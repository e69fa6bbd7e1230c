// Stand-in for the engine's object model (Unity is not available here): Object with the engine's fake
// null, GameObject, Component, Behaviour, MonoBehaviour and Transform.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int s_nextId;
		internal bool m_destroyed;
		internal int m_id = ++s_nextId;
		string m_name = "";

		public virtual string name { get { return m_name; } set { m_name = value; } }

		public static bool operator ==(Object x, Object y)
		{
			bool xNull = ReferenceEquals(x, null) || x.m_destroyed;
			bool yNull = ReferenceEquals(y, null) || y.m_destroyed;
			if (xNull || yNull) return xNull && yNull;
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y) { return !(x == y); }
		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.m_destroyed; }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : (o == null && m_destroyed); }
		public override int GetHashCode() { return m_id; }
		/// <summary>
		/// This uses the short type name, giving "Cube (GameObject)", while Unity prints the full
		/// name, "Cube (UnityEngine.GameObject)".
		/// </summary>
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static Object Instantiate(Object original) { return EngineHost.Instantiate(original, false, Vector3.zero, Quaternion.identity); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return EngineHost.Instantiate(original, true, position, rotation); }
		public static void Destroy(Object obj) { EngineHost.ScheduleDestroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { EngineHost.ScheduleDestroy(obj, t); }
		public static void DontDestroyOnLoad(Object target) { EngineHost.KeepOnLoad(target); }
		public static Object FindObjectOfType(Type type) { Object[] all = FindObjectsOfType(type); return all.Length > 0 ? all[0] : null; }
		public static Object[] FindObjectsOfType(Type type) { return EngineHost.FindObjectsOfType(type); }

		// Used for engine-side assets that are copied by Instantiate (materials and the like).
		internal virtual Object CloneAsset() { Object o = (Object)MemberwiseClone(); o.m_id = ++s_nextId; return o; }
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal Transform m_transform;
		internal bool m_active = true;
		internal bool m_isAsset;
		internal bool m_registered;
		internal bool m_keepOnLoad;
		string m_tag = "Untagged";
		public int layer;

		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool register)
		{
			this.name = name;
			m_isAsset = EngineHost.BuildingAsset;
			m_transform = new Transform();
			m_transform.m_gameObject = this;
			m_components.Add(m_transform);
			if (register && !m_isAsset) EngineHost.Register(this);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return m_transform; } }
		public string tag { get { return m_tag; } set { m_tag = value; } }
		public bool CompareTag(string t) { return m_tag == t; }

		public bool active
		{
			get { return m_active; }
			set
			{
				if (m_active == value) return;
				m_active = value;
				EngineHost.ActiveChanged(this);
			}
		}

		public void SetActiveRecursively(bool state)
		{
			active = state;
			foreach (Transform child in m_transform.m_children.ToArray()) child.gameObject.SetActiveRecursively(state);
		}

		public Component AddComponent(Type type) { return EngineHost.AddComponent(this, type); }
		public Component AddComponent(string className)
		{
			Type t = EngineHost.FindType(className);
			if (t == null) { Debug.LogError("AddComponent: no class named " + className); return null; }
			return AddComponent(t);
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_components) if (!c.m_destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public Component GetComponent(string type)
		{
			Type t = EngineHost.FindType(type);
			return t == null ? null : GetComponent(t);
		}
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public Component[] GetComponents(Type type)
		{
			List<Component> list = new List<Component>();
			foreach (Component c in m_components) if (!c.m_destroyed && type.IsInstanceOfType(c)) list.Add(c);
			return list.ToArray();
		}

		public Component GetComponentInChildren(Type type)
		{
			if (m_active)
			{
				Component c = GetComponent(type);
				if (c != null) return c;
			}
			foreach (Transform child in m_transform.m_children)
			{
				Component c = child.gameObject.GetComponentInChildren(type);
				if (c != null) return c;
			}
			return null;
		}

		public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			List<Component> list = new List<Component>();
			CollectInChildren(type, includeInactive, list);
			return list.ToArray();
		}
		public T[] GetComponentsInChildren<T>() where T : Component { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
		{
			return Array.ConvertAll(GetComponentsInChildren(typeof(T), includeInactive), c => (T)c);
		}

		void CollectInChildren(Type type, bool includeInactive, List<Component> list)
		{
			if (m_active || includeInactive) list.AddRange(GetComponents(type));
			foreach (Transform child in m_transform.m_children) child.gameObject.CollectInChildren(type, includeInactive, list);
		}

		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }

		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!EngineHost.SendMessage(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
		}

		public static GameObject Find(string name) { return EngineHost.Find(name); }
		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		public static GameObject FindGameObjectWithTag(string tag)
		{
			GameObject[] all = FindGameObjectsWithTag(tag);
			return all.Length > 0 ? all[0] : null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag) { return EngineHost.FindWithTag(tag); }
	}

	public class Component : Object
	{
		internal GameObject m_gameObject;

		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject.transform; } }
		public override string name { get { return m_gameObject == null ? "" : m_gameObject.name; } set { m_gameObject.name = value; } }
		/// <summary>
		/// This property is read-only here, while Unity's Component.tag also has a setter that
		/// changes the tag of the GameObject.
		/// </summary>
		public string tag { get { return m_gameObject.tag; } }
		public bool CompareTag(string t) { return m_gameObject.CompareTag(t); }

		public GUITexture guiTexture { get { return m_gameObject.guiTexture; } }
		public GUIText guiText { get { return m_gameObject.guiText; } }
		public Animation animation { get { return m_gameObject.animation; } }
		public Renderer renderer { get { return m_gameObject.renderer; } }
		public Rigidbody rigidbody { get { return m_gameObject.rigidbody; } }
		public Collider collider { get { return m_gameObject.collider; } }
		public Camera camera { get { return m_gameObject.camera; } }

		public Component GetComponent(Type type) { return m_gameObject.GetComponent(type); }
		public Component GetComponent(string type) { return m_gameObject.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return m_gameObject.GetComponent<T>(); }
		public Component GetComponentInChildren(Type type) { return m_gameObject.GetComponentInChildren(type); }
		public Component[] GetComponentsInChildren(Type type) { return m_gameObject.GetComponentsInChildren(type); }

		// Engine components are copied member by member by Instantiate; containers are copied here.
		internal virtual Component CloneComponent(Dictionary<object, object> map)
		{
			return (Component)CloneAsset();
		}
		// Called once the whole cloned tree exists, to point references at the copies.
		internal virtual void RemapReferences(Dictionary<object, object> map) { }
		// Engine-side reaction to the object becoming active, being created active, or being destroyed.
		internal virtual void OnEngineActivate() { }
		internal virtual void OnEngineDestroy() { }
	}

	public class Behaviour : Component
	{
		bool m_enabled = true;
		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled == value) return;
				m_enabled = value;
				EngineHost.EnabledChanged(this);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_awoken;
		internal bool m_started;
		internal bool m_enableSent;
		public bool useGUILayout = true;

		public Coroutine StartCoroutine(IEnumerator routine) { return EngineHost.StartCoroutine(this, routine); }
		public Coroutine StartCoroutine_Auto(IEnumerator routine) { return EngineHost.StartCoroutine(this, routine); }

		public static void print(object message) { Debug.Log(message); }
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform m_parent;
		internal readonly List<Transform> m_children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return m_parent; }
			set
			{
				if (ReferenceEquals(value, m_parent)) return;
				// Only the world position and rotation are kept when the parent changes.
				// localScale is left as it was, whereas Unity's parent setter also keeps the world
				// scale.
				Vector3 pos = position; Quaternion rot = rotation;
				if (m_parent != null) m_parent.m_children.Remove(this);
				m_parent = value;
				if (value != null) value.m_children.Add(this);
				position = pos; rotation = rot;
			}
		}

		public Transform root { get { Transform t = this; while (t.m_parent != null) t = t.m_parent; return t; } }
		public int childCount { get { return m_children.Count; } }
		public IEnumerator GetEnumerator() { return m_children.ToArray().GetEnumerator(); }

		public Transform Find(string name)
		{
			string[] parts = name.Split('/');
			Transform t = this;
			foreach (string part in parts)
			{
				Transform found = null;
				foreach (Transform c in t.m_children) if (c.name == part) { found = c; break; }
				if (found == null) return null;
				t = found;
			}
			return t;
		}

		public Vector3 position
		{
			get { return m_parent == null ? localPosition : m_parent.TransformPoint(localPosition); }
			set { localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return m_parent == null ? localRotation : m_parent.rotation * localRotation; }
			set { localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
		}

		public Vector3 lossyScale { get { return m_parent == null ? localScale : Vector3.Scale(m_parent.lossyScale, localScale); } }

		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 v = localPosition + localRotation * Vector3.Scale(localScale, p);
			return m_parent == null ? v : m_parent.TransformPoint(v);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = m_parent == null ? p : m_parent.InverseTransformPoint(p);
			v = Quaternion.Inverse(localRotation) * (v - localPosition);
			return new Vector3(Div(v.x, localScale.x), Div(v.y, localScale.y), Div(v.z, localScale.z));
		}

		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

		public void Rotate(float x, float y, float z) { localRotation = localRotation * Quaternion.Euler(x, y, z); }

		public void LookAt(Transform target) { if (target != null) LookAt(target.position, Vector3.up); }
		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 d = worldPosition - position;
			if (d.sqrMagnitude > 1e-10f) rotation = Quaternion.LookRotation(d, worldUp);
		}
	}
}
