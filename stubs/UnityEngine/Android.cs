// Stand-in for the Unity engine: the Java bridge of the device; calls reach no Java and answer with defaults or what the
// host sets, and a dialog answers its callback when the host has set its answer.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		public AndroidJavaObject(string className, params object[] args) { }
		public T Call<T>(string methodName, params object[] args) { return Answer<T>(); }
		public void Call(string methodName, params object[] args) { }
		public T CallStatic<T>(string methodName, params object[] args) { object a; return s_answers.TryGetValue(methodName, out a) ? (T)a : Answer<T>(); }
		// what the device answers to a static call, as the host sets it (EngineHost.SetJavaAnswer); others answer defaults
		internal static System.Collections.Generic.Dictionary<string, object> s_answers = new System.Collections.Generic.Dictionary<string, object>();
		// a dialog that calls back (..., object name, method) stays open until the host answers it (EngineHost.SetJavaAnswer):
		// the answer is sent to that method on the next frame
		public void CallStatic(string methodName, params object[] args)
		{
			if (args.Length >= 2 && args[args.Length - 2] is string target && args[args.Length - 1] is string method) s_dialogs.Add((methodName, target, method));
		}
		internal static System.Collections.Generic.List<(string dialog, string target, string method)> s_dialogs = new System.Collections.Generic.List<(string, string, string)>();
		internal static void AnswerDialogs()
		{
			foreach (var d in s_dialogs.ToArray())
			{
				object a;
				if (!s_answers.TryGetValue(d.dialog, out a)) continue;
				s_dialogs.Remove(d);
				GameObject.Find(d.target)?.SendMessage(d.method, a);
			}
		}
		public T GetStatic<T>(string fieldName) { return Answer<T>(); }
		public IntPtr GetRawObject() { return IntPtr.Zero; }
		public void Dispose() { }
		// an object is answered with a further stand-in so that chained calls run
		static T Answer<T>() { return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject("") : default(T); }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
