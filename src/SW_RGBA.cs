/*
 * Provides mutable integer color and rectangle records. Their Set and Copy helpers assign field by
 * field, so a copy shares no state with its source.
 */
using UnityEngine;

public class SW_RGBA {
	public SW_RGBA(int pr = 128, int pg = 128, int pb = 128, int pa = 128) {
		Set(pr, pg, pb, pa);
	}
	public void Set(int pr, int pg, int pb, int pa) {
		r = pr;
		g = pg;
		b = pb;
		a = pa;
	}
	/// <summary>
	/// src must not be null, and all four int fields are copied by value.
	/// </summary>
	public void Copy(SW_RGBA src) {
		r = src.r;
		g = src.g;
		b = src.b;
		a = src.a;
	}
	public int r;
	public int g;
	public int b;
	public int a;
}

public class SW_RECT {
	public SW_RECT() {}
	/*!
 * @brief 矩形を自矩形へコピー
 * @param[in] src 矩形データ
 */
	public void Copy( SW_RECT src )
	{
		// All six fields are ints, so later changes to src do not affect this rectangle.
		this.x = src.x;
		this.y = src.y;
		this.w = src.w;
		this.h = src.h;
		this.u = src.u;
		this.v = src.v;
	}
	public int x;
	public int y;
	public int w;
	public int h;
	public int u;
	public int v;
}
