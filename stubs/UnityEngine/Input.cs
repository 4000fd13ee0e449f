// Stand-in for the Unity engine: Input, fed by the host through EngineHost (keys, mouse, one touch).
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// This stub declares only these few keys, unlike Unity's full KeyCode list; the numeric values
	/// shown are the same as Unity's.
	/// </summary>
	public enum KeyCode { None = 0, Escape = 27, A = 97, D = 100, G = 103, M = 109, N = 110, Q = 113, S = 115, T = 116, W = 119, Y = 121 }

	public static class Input
	{
		static HashSet<KeyCode> s_held = new HashSet<KeyCode>(), s_down = new HashSet<KeyCode>(), s_up = new HashSet<KeyCode>();
		static bool[] s_mouse = new bool[3], s_mouseDown = new bool[3], s_mouseUp = new bool[3];

		public static bool multiTouchEnabled { get; set; } = true;
		public static Vector3 mousePosition { get; private set; }
		public static bool GetKey(KeyCode key) { return s_held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return s_down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return s_up.Contains(key); }
		public static bool GetMouseButton(int button) { return s_mouse[button]; }
		public static bool GetMouseButtonDown(int button) { return s_mouseDown[button]; }
		public static bool GetMouseButtonUp(int button) { return s_mouseUp[button]; }
		// the first mouse button stands for a single finger
		public static int touchCount { get { return s_mouse[0] || s_mouseUp[0] ? 1 : 0; } }

		internal static void Set(KeyCode key, bool down)
		{
			if (down && s_held.Add(key)) s_down.Add(key);
			else if (!down && s_held.Remove(key)) s_up.Add(key);
		}
		internal static void SetMouse(int button, bool down, Vector3 position)
		{
			mousePosition = position;
			if (down && !s_mouse[button]) s_mouseDown[button] = true;
			else if (!down && s_mouse[button]) s_mouseUp[button] = true;
			s_mouse[button] = down;
		}
		internal static void EndFrame()
		{
			s_down.Clear();
			s_up.Clear();
			for (int i = 0; i < 3; i++) s_mouseDown[i] = s_mouseUp[i] = false;
		}
		internal static void Reset()
		{
			EndFrame();
			s_held.Clear();
			for (int i = 0; i < 3; i++) s_mouse[i] = false;
			mousePosition = Vector3.zero;
			multiTouchEnabled = true;
		}
	}
}
