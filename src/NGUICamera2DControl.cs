using UnityEngine;

// The camera of the 2D UI, and the UI's fit to screens taller than 2:3 (the UI area sits at the
// bottom of the used screen, as Utility.CalcUseScreenRect lays it out).
public static class NGUICamera2DControl
{
	public static Camera GetCamera()
	{
		foreach (Camera c in Camera.allCameras) {
			if (c.GetComponent<UICamera>() != null) {
				return c;
			}
		}
		return null;
	}

	// screen pixels by which the used screen is taller than the 2:3 UI area
	public static float GetDiffHeight()
	{
		Rect rect = Utility.useScreenRect;
		return rect.height - rect.width * ConstDef.BaseScreenHeight / ConstDef.BaseScreenWidth;
	}

	// adjust : pos is in the UI area's base coordinates; it is brought to the base coordinates
	// of the whole used screen
	public static Vector3 AdjustPosForScreenRatio(Vector3 pos, bool adjust)
	{
		if (!adjust || Utility.aspectAdjust <= 0.0f) {
			return pos;
		}
		float half = ConstDef.BaseScreenHeight / 2.0f;
		pos.y = (pos.y + half) / Utility.aspectAdjust - half;
		return pos;
	}
}
