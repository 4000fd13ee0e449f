// Stand-in for the Unity engine: GameObject, a named node holding components (its Transform first).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> m_comps = new List<Component>();
		internal bool m_active = true, m_dontDestroy;
		Transform m_transform;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			m_transform = new Transform();
			m_transform.m_go = this;
			m_comps.Add(m_transform);
			EngineHost.s_objects.Add(this);
		}
		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (Type t in components) AddComponent(t);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return m_transform; } }
		public int layer { get; set; }
		/// <summary>
		/// Any string can be stored or compared here; Unity accepts only tags defined in the
		/// project and reports an error for any other.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public bool activeSelf { get { return m_active; } }
		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = m_transform; (object)t != null; t = t.m_parent) if (!t.m_go.m_active) return false;
				return true;
			}
		}
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
		public void SetActive(bool value)
		{
			if (m_active == value) return;
			bool was = activeInHierarchy;
			m_active = value;
			bool now = activeInHierarchy;
			if (was != now) EngineHost.ActivationChanged(this, now);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(string className) { return AddComponent(EngineHost.FindType(className)); }
		public Component AddComponent(Type componentType)
		{
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c.m_go = this;
			m_comps.Add(c);
			EngineHost.Added(c);
			return c;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_comps) if (!c.m_destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(string type)
		{
			foreach (Component c in m_comps)
				for (Type t = c.GetType(); t != null; t = t.BaseType) if (t.Name == type && !c.m_destroyed) return c;
			return null;
		}
		public Component[] GetComponents(Type type) { return Collect<Component>(type, false, true); }
		public T[] GetComponents<T>() { return Collect<T>(typeof(T), false, true); }
		public Component GetComponentInChildren(Type type) { Component[] a = Collect<Component>(type, true, false); return a.Length > 0 ? a[0] : null; }
		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return Collect<Component>(type, true, includeInactive); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return Collect<T>(typeof(T), true, includeInactive); }
		/// <summary>
		/// Unlike Unity, this stub does not skip inactive objects when it climbs through the
		/// parents, so a component on an inactive parent can still be returned.
		/// </summary>
		public T GetComponentInParent<T>()
		{
			for (Transform t = m_transform; (object)t != null; t = t.m_parent)
			{
				Component c = t.m_go.GetComponent(typeof(T));
				if ((object)c != null) return (T)(object)c;
			}
			return default(T);
		}

		T[] Collect<T>(Type type, bool children, bool includeInactive)
		{
			List<T> list = new List<T>();
			Collect(type, children, includeInactive, list);
			return list.ToArray();
		}
		void Collect<T>(Type type, bool children, bool includeInactive, List<T> list)
		{
			if (children && !includeInactive && !activeInHierarchy) return;
			foreach (Component c in m_comps) if (!c.m_destroyed && type.IsInstanceOfType(c)) list.Add((T)(object)c);
			if (children) foreach (Transform ch in m_transform.m_children) ch.m_go.Collect(type, true, includeInactive, list);
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!EngineHost.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			if (!Broadcast(methodName, parameter) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}
		bool Broadcast(string methodName, object parameter)
		{
			if (!activeInHierarchy) return false;
			bool got = EngineHost.Send(this, methodName, parameter);
			foreach (Transform ch in m_transform.m_children.ToArray()) got |= ch.m_go.Broadcast(methodName, parameter);
			return got;
		}

		/// <summary>
		/// A tag that is not defined just gives false in this stub, unlike Unity, which reports an
		/// error for it.
		/// </summary>
		public bool CompareTag(string tag) { return this.tag == tag; }

		public static GameObject Find(string name)
		{
			string[] path = name.TrimStart('/').Split('/');
			foreach (GameObject go in EngineHost.s_objects)
			{
				if (go.m_destroyed || go.name != path[0] || !go.activeInHierarchy) continue;
				if (path.Length == 1) return go;
				Transform t = go.m_transform.Find(name.TrimStart('/').Substring(path[0].Length + 1));
				if ((object)t != null && t.m_go.activeInHierarchy) return t.m_go;
			}
			return null;
		}

		// the old shortcut properties
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
	}
}
