// Stand-in for the Unity engine: the player loop and the host's handle on it (frames, input, quit, reset).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		internal class InvokeEntry { public MonoBehaviour owner; public string method; public float time, repeat; }

		internal static List<GameObject> s_objects = new List<GameObject>();
		internal static List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
		internal static List<Coroutine> s_coroutines = new List<Coroutine>();
		internal static List<InvokeEntry> s_invokes = new List<InvokeEntry>();
		static List<KeyValuePair<Object, float>> s_pendingDestroy = new List<KeyValuePair<Object, float>>();
		static Dictionary<(Type, string, bool), MethodInfo> s_methods = new Dictionary<(Type, string, bool), MethodInfo>();
		internal static string s_pendingLevel;
		internal static bool s_pendingAdditive;

		public static bool QuitRequested { get; set; }
		public static int FrameCount { get; private set; }
		public static string LoadedAdditiveLevel { get; private set; }	// the last level loaded additively (loadedLevelName keeps the last one loaded alone)
		public static void AddAssetBundle(string path, Object mainAsset) { AssetBundle.s_built[System.IO.Path.GetFullPath(path)] = mainAsset; }
		public static void SetJavaAnswer(string method, object answer) { AndroidJavaObject.s_answers[method] = answer; }

		public static void SetKey(KeyCode key, bool down) { Input.Set(key, down); }
		public static void SetMouseButton(int button, bool down, Vector3 position) { Input.SetMouse(button, down, position); }
		public static void AddResource(string path, Object asset) { Resources.s_assets[path] = asset; }

		public static void RunFrame(float deltaTime)
		{
			FrameCount++;
			Time.Advance(deltaTime);
			AndroidJavaObject.AnswerDialogs();
			for (int i = 0; i < s_behaviours.Count; i++)
			{
				MonoBehaviour mb = s_behaviours[i];
				if (!mb.m_started && !mb.m_destroyed && mb.m_awoken && mb.isActiveAndEnabled)
				{
					mb.m_started = true;
					Call(mb, "Start", null, false);
				}
			}
			// This loop sends only Start, Update and LateUpdate to scripts; it never sends
			// FixedUpdate or OnGUI, which Unity also calls.
			ForEachStarted("Update");
			RunInvokes();
			foreach (Coroutine co in s_coroutines.ToArray())
			{
				if (co.m_done || co.m_endOfFrame) continue;
				if ((object)co.m_waitFor != null && !co.m_waitFor.m_done) continue;
				if (Time.time < co.m_resumeAt || FrameCount < co.m_resumeFrame) continue;
				co.m_waitFor = null;
				Step(co);
			}
			ForEachStarted("LateUpdate");
			Render();
			foreach (Coroutine co in s_coroutines.ToArray())
				if (!co.m_done && co.m_endOfFrame) { co.m_endOfFrame = false; Step(co); }
			s_coroutines.RemoveAll(co => co.m_done);
			// Delayed destroys are carried out here, after rendering and the end-of-frame
			// coroutines, and only once their time has come; Unity carries out a delayed Destroy
			// after the Update loop but before rendering.
			foreach (KeyValuePair<Object, float> d in s_pendingDestroy.ToArray())
			{
				if (d.Value > Time.time) continue;
				s_pendingDestroy.Remove(d);
				DestroyNow(d.Key);
			}
			if (s_pendingLevel != null) LoadLevelNow();
			Input.EndFrame();
		}

		public static void Reset()
		{
			foreach (GameObject go in s_objects.ToArray()) if (!go.m_destroyed && (object)go.transform.m_parent == null) DestroyNow(go);
			s_objects.Clear();
			s_behaviours.Clear();
			s_coroutines.Clear();
			s_invokes.Clear();
			s_pendingDestroy.Clear();
			Resources.s_assets.Clear();
			s_pendingLevel = null;
			Application.s_loadedLevelName = "";
			LoadedAdditiveLevel = null;
			QuitRequested = false;
			FrameCount = 0;
			AssetBundle.s_built.Clear();
			AndroidJavaObject.s_answers.Clear();
			AndroidJavaObject.s_dialogs.Clear();
			Time.Reset();
			Input.Reset();
		}

		static void ForEachStarted(string message)
		{
			foreach (MonoBehaviour mb in s_behaviours.ToArray())
				if (mb.m_started && !mb.m_destroyed && mb.isActiveAndEnabled) Call(mb, message, null, false);
		}

		// each enabled camera renders by depth: OnRenderObject to every script with Camera.current set, then
		// OnPostRender to the scripts on the camera; what they draw with GL is only counted
		static void Render()
		{
			GL.s_drawn = 0;
			List<MonoBehaviour> renderers = new List<MonoBehaviour>();
			foreach (MonoBehaviour mb in s_behaviours)
				if (mb.m_started && !mb.m_destroyed && mb.isActiveAndEnabled && Find(mb.GetType(), "OnRenderObject", false) != null) renderers.Add(mb);
			foreach (Camera cam in System.Linq.Enumerable.OrderBy(Camera.allCameras, c => c.depth))
			{
				Camera.current = cam;
				foreach (MonoBehaviour mb in renderers) if (!mb.m_destroyed) Call(mb, "OnRenderObject", null, false);
				foreach (Component c in cam.m_go.m_comps.ToArray())
					if (c is MonoBehaviour && !((MonoBehaviour)c).m_destroyed && ((MonoBehaviour)c).m_started) Call((MonoBehaviour)c, "OnPostRender", null, false);
			}
			Camera.current = null;
		}

		public static int GLDrawn { get { return GL.s_drawn; } }	// the GL primitives drawn in the last frame's render

		static void RunInvokes()
		{
			foreach (InvokeEntry e in s_invokes.ToArray())
			{
				if (e.time > Time.time || !s_invokes.Contains(e)) continue;
				if (e.owner.m_destroyed) { s_invokes.Remove(e); continue; }
				if (e.repeat >= 0f) e.time += e.repeat; else s_invokes.Remove(e);
				Call(e.owner, e.method, null, false);
			}
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
		{
			s_invokes.Add(new InvokeEntry { owner = owner, method = method, time = Time.time + time, repeat = repeat });
		}

		// ---- messages by name

		static MethodInfo Find(Type type, string name, bool withArg)
		{
			var key = (type, name, withArg);
			MethodInfo found;
			if (s_methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					int n = m.GetParameters().Length;
					if (n == 0 || (n == 1 && withArg)) { found = m; if (n == (withArg ? 1 : 0)) break; }
				}
			s_methods[key] = found;
			return found;
		}

		// calls the method by name; an IEnumerator result starts a coroutine unless the caller wants it back
		internal static object Call(MonoBehaviour mb, string name, object arg, bool returnEnumerator, bool withArg = false)
		{
			MethodInfo m = Find(mb.GetType(), name, withArg);
			if (m == null) return null;
			object r = null;
			try
			{
				r = m.Invoke(mb, m.GetParameters().Length == 1 ? new object[] { arg } : null);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
			catch (ArgumentException e)
			{
				Debug.LogException(e);
			}
			if (!returnEnumerator && r is IEnumerator) { StartCoroutine(mb, (IEnumerator)r, name); return null; }
			return r;
		}

		internal static bool Send(GameObject go, string name, object arg)
		{
			bool got = false;
			foreach (Component c in go.m_comps.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if ((object)mb == null || mb.m_destroyed || Find(mb.GetType(), name, true) == null) continue;
				got = true;
				Call(mb, name, arg, false, true);
			}
			return got;
		}

		// ---- life cycle

		internal static Type FindType(string name)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetType(name) ?? a.GetType("UnityEngine." + name);
				if (t != null) return t;
			}
			throw new ArgumentException("AddComponent: no class named " + name);
		}

		internal static void Added(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if ((object)mb == null) return;
			s_behaviours.Add(mb);
			if (c.m_go.activeInHierarchy) Activate(mb);
		}

		static void Activate(MonoBehaviour mb)
		{
			if (!mb.m_awoken) { mb.m_awoken = true; Call(mb, "Awake", null, false); }
			if (mb.m_enabled && !mb.m_onEnabled && !mb.m_destroyed) { mb.m_onEnabled = true; Call(mb, "OnEnable", null, false); }
		}

		static void Deactivate(MonoBehaviour mb)
		{
			if (mb.m_onEnabled) { mb.m_onEnabled = false; Call(mb, "OnDisable", null, false); }
		}

		internal static void ActivationChanged(GameObject go, bool now)
		{
			foreach (Component c in go.m_comps.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if ((object)mb == null || mb.m_destroyed) continue;
				if (now) Activate(mb);
				else { Deactivate(mb); StopCoroutines(mb, co => true); }
			}
			foreach (Transform ch in go.transform.m_children.ToArray())
				if (ch.m_go.m_active) ActivationChanged(ch.m_go, now);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if ((object)mb == null || (object)mb.m_go == null || !mb.m_go.activeInHierarchy) return;
			if (mb.m_enabled) Activate(mb); else Deactivate(mb);
		}

		internal static void MarkDestroy(Object o, float time)
		{
			s_pendingDestroy.Add(new KeyValuePair<Object, float>(o, time));
		}

		internal static void DestroyNow(Object o)
		{
			if (o.m_destroyed) return;
			GameObject go = o as GameObject;
			Component c = o as Component;
			if ((object)go != null)
			{
				if (go.activeInHierarchy) ActivationChanged(go, false);
				DestroyTree(go);
				Transform p = go.transform.m_parent;
				if ((object)p != null) p.m_children.Remove(go.transform);
			}
			else if ((object)c != null)
			{
				if (c is Transform) { Debug.LogError("Destroying the transform component is not permitted."); return; }
				MonoBehaviour mb = c as MonoBehaviour;
				if ((object)mb != null) Deactivate(mb);
				DestroyComponent(c);
				if ((object)c.m_go != null) c.m_go.m_comps.Remove(c);
			}
			else o.m_destroyed = true;
		}

		static void DestroyTree(GameObject go)
		{
			foreach (Component c in go.m_comps.ToArray()) DestroyComponent(c);
			foreach (Transform ch in go.transform.m_children.ToArray()) DestroyTree(ch.m_go);
			go.m_destroyed = true;
			s_objects.Remove(go);
		}

		static void DestroyComponent(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if ((object)mb != null)
			{
				if (mb.m_awoken && !mb.m_destroyed) Call(mb, "OnDestroy", null, false);
				StopCoroutines(mb, co => true);
				s_invokes.RemoveAll(i => i.owner == mb);
				s_behaviours.Remove(mb);
			}
			c.m_destroyed = true;
		}

		static void LoadLevelNow()
		{
			string level = s_pendingLevel;
			s_pendingLevel = null;
			// Loading makes no objects here: an additive load only records its name, and a single
			// load destroys every root object not marked m_dontDestroy and records the level name;
			// Unity also builds the level's objects.
			if (s_pendingAdditive) { LoadedAdditiveLevel = level; return; }
			foreach (GameObject go in s_objects.ToArray())
				if (!go.m_destroyed && (object)go.transform.m_parent == null && !go.m_dontDestroy) DestroyNow(go);
			Application.s_loadedLevelName = level;
		}

		// ---- Instantiate

		internal static Object Clone(Object original)
		{
			GameObject go = original as GameObject;
			Component comp = original as Component;
			if ((object)go == null && (object)comp == null) return original.CloneObject();
			if ((object)comp != null) go = comp.m_go;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<Component> made = new List<Component>();
			GameObject clone = CloneTree(go, null, map, made);
			clone.name = go.name + "(Clone)";
			for (int i = 0; i < made.Count; i += 2)
			{
				CopyFields(map, made[i], made[i + 1]);
				MonoBehaviour mb = made[i + 1] as MonoBehaviour;
				if ((object)mb != null) s_behaviours.Add(mb);
			}
			if (clone.activeInHierarchy) ActivationChanged(clone, true);
			return (object)comp != null ? map[comp] : clone;
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<Component> made)
		{
			GameObject dst = new GameObject(src.name);
			dst.m_active = src.m_active;
			dst.layer = src.layer;
			dst.tag = src.tag;
			map[src] = dst;
			Transform st = src.transform, dt = dst.transform;
			map[st] = dt;
			dt.m_lp = st.m_lp; dt.m_lr = st.m_lr; dt.m_ls = st.m_ls;
			if ((object)parent != null) { dt.m_parent = parent; parent.m_children.Add(dt); }
			foreach (Component c in src.m_comps)
			{
				if (c is Transform || c.m_destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.m_go = dst;
				dst.m_comps.Add(n);
				map[c] = n;
				made.Add(c);
				made.Add(n);
			}
			foreach (Transform ch in st.m_children) CloneTree(ch.m_go, dt, map, made);
			return dst;
		}

		static void CopyFields(Dictionary<Object, Object> map, Component src, Component dst)
		{
			if (src is Behaviour) ((Behaviour)dst).m_enabled = ((Behaviour)src).m_enabled;
			for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Every instance field is copied, private ones without SerializeField too,
					// except NonSerialized and delegate fields; Unity's Instantiate copies only
					// serialized fields, so a private unserialized field keeps its initial value
					// in Unity's clone.
					if (f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					f.SetValue(dst, Remap(map, f.GetValue(src)));
				}
		}

		static readonly MethodInfo s_memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		static object Remap(Dictionary<Object, Object> map, object v)
		{
			Object o = v as Object;
			if ((object)o != null) { Object m; return map.TryGetValue(o, out m) ? m : o; }
			Array a = v as Array;
			if (a != null)
			{
				Array n = (Array)a.Clone();
				int[] ix = new int[a.Rank];		// the element's index in each dimension (int[,] and the like too)
				for (int i = 0; i < n.Length; i++)
				{
					for (int r = a.Rank - 1, k = i; r >= 0; k /= a.GetLength(r), r--) ix[r] = a.GetLowerBound(r) + k % a.GetLength(r);
					n.SetValue(Remap(map, a.GetValue(ix)), ix);
				}
				return n;
			}
			IList l = v as IList;
			if (l != null && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				IList n = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in l) n.Add(Remap(map, e));
				return n;
			}
			// a serializable class of the game's is copied with the object, as its fields are saved with it
			Type t = v == null ? null : v.GetType();
			if (t != null && t.IsClass && t.IsSerializable && t.Assembly != typeof(object).Assembly)
			{
				object n = s_memberwiseClone.Invoke(v, null);
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (!f.IsNotSerialized) f.SetValue(n, Remap(map, f.GetValue(v)));
				return n;
			}
			// Any other value, a Dictionary or a class not marked Serializable among them, is
			// shared with the original by reference; Unity does not serialize such fields, so its
			// clone keeps whatever the constructor and field initializers give.
			return v;
		}

		// ---- coroutines

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
		{
			if (routine == null) return null;
			if ((object)owner.m_go != null && !owner.m_go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { m_owner = owner, m_method = method, m_routine = routine };
			co.m_stack.Push(routine);
			s_coroutines.Add(co);
			Step(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
		{
			foreach (Coroutine co in s_coroutines) if (co.m_owner == owner && match(co)) co.m_done = true;
		}

		static void Step(Coroutine co)
		{
			while (!co.m_done)
			{
				if (co.m_stack.Count == 0 || co.m_owner.m_destroyed) { co.m_done = true; return; }
				IEnumerator e = co.m_stack.Peek();
				bool more;
				try { more = e.MoveNext(); }
				catch (Exception ex) { Debug.LogException(ex); co.m_done = true; return; }
				if (co.m_done) return;
				if (!more) { co.m_stack.Pop(); continue; }
				object y = e.Current;
				if (y is IEnumerator) { co.m_stack.Push((IEnumerator)y); continue; }
				// Anything else yielded, such as null or WaitForFixedUpdate, resumes on the next
				// frame; Unity resumes after WaitForFixedUpdate at the next physics step instead.
				co.m_resumeFrame = FrameCount + 1;
				if (y is WaitForSeconds) { co.m_resumeAt = Time.time + ((WaitForSeconds)y).m_seconds; }
				else if (y is WaitForEndOfFrame) co.m_endOfFrame = true;
				else if (y is Coroutine) co.m_waitFor = (Coroutine)y;
				return;
			}
		}
	}
}
