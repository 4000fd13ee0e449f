/*
 * Stores RGBA colors as integer or float channels. Each constructor defaults omitted channels to
 * 128 and passes all four channels through Set.
 */
using UnityEngine;

public class SP_RGBA : CppClass {
	public SP_RGBA(int pr = 128, int pg = 128, int pb = 128, int pa = 128) {
		Set(pr, pg, pb, pa);
	}
	/// <summary>
	/// Assigns the values as given, without clamping them to any range.
	/// </summary>
	public void Set(int pr, int pg, int pb, int pa) {
		r = pr;
		g = pg;
		b = pb;
		a = pa;
	}
	public int r;
	public int g;
	public int b;
	public int a;
}

public class SP_RGBA_f : CppClass {
	public SP_RGBA_f(float pr = 128, float pg = 128, float pb = 128, float pa = 128) {
		Set(pr, pg, pb, pa);
	}
	public void Set(float pr, float pg, float pb, float pa) {
		r = pr;
		g = pg;
		b = pb;
		a = pa;
	}
	public float r;
	public float g;
	public float b;
	public float a;
}
