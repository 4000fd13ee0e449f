/*
 * Mirrors GUI elements left to right: positions, scales and tween ends negate x, and rects reflect
 * about the screen centre.
 */
using UnityEngine;

public static class TouchGUICommon
{
	public const string LAYER_NAME_GUI		= "GUI";
	public const string LAYER_NAME_GUI3D	= "GUI 3D";
	public const string LAYER_NAME_GUIBG	= "GUI BG";
	
	public static void TransformMirror( Transform t ) {
		Vector3 pos = t.localPosition;
		pos.x = -pos.x;
		t.localPosition = pos;
	}
	
	public static void ScaleMirror( Transform t ) {
		Vector3 sc = t.localScale;
		sc.x = -sc.x;
		t.localScale = sc;
	}

	public static void TouchGUIMirror( ref Rect r ) {
		float mirrorX = Screen.width * 0.5f;
		// This reduces to Screen.width - x - width, so a screen width of 1000, x of 100 and width
		// of 200 give 700.
		r.x = (mirrorX - (r.x - mirrorX)) - r.width;
	}

	public static void TweenPositionMirror( TweenPosition t ) {
		t.from.x = -t.from.x;
		t.to.x = -t.to.x;
	}
	
	public static void RotationMirror( Transform t ) {
		Vector3 r = t.eulerAngles;
		// Any angle other than 0 becomes 0, not its mirror.
		r.y = (r.y==0.0f) ? 180.0f : 0.0f;
		t.eulerAngles = r;
	}
}
