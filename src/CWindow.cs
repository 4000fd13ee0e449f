/*
 * Holds one absolute rectangle (x, y, w, h) for a UI window. The constructor runs Init, so every
 * field reads -1 until a setter, SetAbsRect or Copy fills it.
 */
using UnityEngine;

// ------------------------------
// UIウィンドウクラス群
// ------------------------------

public class CWindow
{
	private font.RECT AbsRect;		//!< 絶対座標

	// 初期化
	public CWindow()
	{
		Init();
	}

	public void SetAbsRectX( int x )
	{
		AbsRect.x = x;
	}

	public void SetAbsRectY( int y )
	{
		AbsRect.y = y;
	}
	
	public void SetAbsRectW( int w )
	{
		AbsRect.w = w;
	}

	public int GetAbsRectX()
	{
		return AbsRect.x;
	}

	public int GetAbsRectY()
	{
		return AbsRect.y;
	}

	public int GetAbsRectW()
	{
		return AbsRect.w;
	}

	public int GetAbsRectH()
	{
		return AbsRect.h;
	}
	
	public void Copy( CWindow src )
	{
		AbsRect = src.AbsRect;
	}
	/// <summary>
	/// Height can only be set here, because the single-axis setters cover x, y and w only.
	/// </summary>
	public void SetAbsRect( int x, int y, int w, int h )
	{
		this.AbsRect.x = x;
		this.AbsRect.y = y;
		this.AbsRect.w = w;
		this.AbsRect.h = h;
	}
		
	// 初期化
	public void Init()
	{
		// -1 in all four fields marks the rectangle as unset, so the getters return -1 before any
		// setter runs.
		AbsRect.x = 0 - 1;
		AbsRect.y = 0 - 1;
		AbsRect.w = 0 - 1;
		AbsRect.h = 0 - 1;
	}
}
