// Stand-in for the Unity engine: Component, Behaviour and MonoBehaviour (coroutines, Invoke, messages).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_go;

		public GameObject gameObject { get { return m_go; } }
		public Transform transform { get { return (object)m_go != null ? m_go.transform : null; } }
		public override string name { get { return (object)m_go != null ? m_go.name : base.name; } set { if ((object)m_go != null) m_go.name = value; else base.name = value; } }
		public string tag { get { return m_go.tag; } set { m_go.tag = value; } }
		public bool CompareTag(string tag) { return m_go.tag == tag; }

		public Component GetComponent(Type type) { return m_go.GetComponent(type); }
		public T GetComponent<T>() { return m_go.GetComponent<T>(); }
		public Component GetComponent(string type) { return m_go.GetComponent(type); }
		public Component[] GetComponents(Type type) { return m_go.GetComponents(type); }
		public T[] GetComponents<T>() { return m_go.GetComponents<T>(); }
		public Component GetComponentInChildren(Type type) { return m_go.GetComponentInChildren(type); }
		public T GetComponentInChildren<T>() { return m_go.GetComponentInChildren<T>(); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return m_go.GetComponentsInChildren(type, includeInactive); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return m_go.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return m_go.GetComponentInParent<T>(); }

		public void SendMessage(string methodName) { m_go.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { m_go.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { m_go.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { m_go.SendMessage(methodName, value, options); }
		public void BroadcastMessage(string methodName) { m_go.BroadcastMessage(methodName); }
		public void BroadcastMessage(string methodName, object parameter) { m_go.BroadcastMessage(methodName, parameter); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { m_go.BroadcastMessage(methodName, options); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { m_go.BroadcastMessage(methodName, parameter, options); }

		// the old shortcut properties
		public Renderer renderer { get { return m_go.renderer; } }
		public Collider collider { get { return m_go.collider; } }
		public Animation animation { get { return m_go.animation; } }
		public Camera camera { get { return m_go.camera; } }
		public ParticleSystem particleSystem { get { return m_go.particleSystem; } }
	}

	public class Behaviour : Component
	{
		internal bool m_enabled = true;
		public bool enabled
		{
			get { return m_enabled; }
			set { if (m_enabled == value) return; m_enabled = value; EngineHost.EnabledChanged(this); }
		}
		public bool isActiveAndEnabled { get { return m_enabled && (object)m_go != null && m_go.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_awoken, m_onEnabled, m_started;


		public Coroutine StartCoroutine(IEnumerator routine) { return EngineHost.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			IEnumerator e = EngineHost.Call(this, methodName, value, true, value != null) as IEnumerator;
			if (e == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			return EngineHost.StartCoroutine(this, e, methodName);
		}
		public void StopCoroutine(string methodName) { EngineHost.StopCoroutines(this, co => co.m_method == methodName); }
		public void StopCoroutine(IEnumerator routine) { EngineHost.StopCoroutines(this, co => co.m_routine == routine); }
		public void StopCoroutine(Coroutine routine) { EngineHost.StopCoroutines(this, co => co == routine); }
		public void StopAllCoroutines() { EngineHost.StopCoroutines(this, co => true); }

		/// <summary>
		/// A name with no matching method is dropped silently when the call falls due, because
		/// EngineHost.Call returns null for it; Unity logs an error for such a name.
		/// </summary>
		public void Invoke(string methodName, float time) { EngineHost.AddInvoke(this, methodName, time, -1f); }
		public void CancelInvoke() { EngineHost.s_invokes.RemoveAll(i => i.owner == this); }
		public void CancelInvoke(string methodName) { EngineHost.s_invokes.RemoveAll(i => i.owner == this && i.method == methodName); }

		public static void print(object message) { Debug.Log(message); }
	}
}
