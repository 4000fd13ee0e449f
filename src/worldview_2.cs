using UnityEngine;

// The world view while riding the god bird: whether it flies, and the function point and position it lands at on a map jump.
public static class worldview_2
{
	static bool m_bird;
	static string m_func_point = string.Empty;
	static Vector3 m_pos;

	public static bool IsBird_2()
	{
		return m_bird;
	}

	// the god bird takes off (the bird button) or lands
	public static void SetBird_2(bool sw)
	{
		m_bird = sw;
	}

	public static void GetMapJumpBirdFunction(out string func_point, out Vector3 pos)
	{
		func_point = m_func_point;
		pos = m_pos;
	}
}
