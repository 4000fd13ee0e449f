/*
 * Draws an IMGUI label scaled about its top-left corner by replacing GUI.matrix for the call and
 * restoring it afterwards.
 */
using UnityEngine;

public static class UnityGUITools
{
	public static void LabelWithScale(Rect position, Vector3 scale, string text)
	{
		UnityGUITools.LabelWithScale(position, scale, text, null);
	}

	public static void LabelWithScale(Rect position, Vector3 scale, string text, GUIStyle style)
	{
		Matrix4x4 bak = GUI.matrix;
		GUI.matrix = Matrix4x4.TRS(new Vector3(position.x, position.y, 0.0f), Quaternion.identity, scale);
		// The rect is divided by scale so that after scaling it covers the requested size.
		// Example: width 200 at scale.x 2 becomes 100 local units, drawn 200 wide.
		Rect tmpPos = new Rect(0.0f, 0.0f, position.width / scale.x, position.height / scale.y);
		if( style == null ) {
			GUI.Label(tmpPos, text);
		} else {
			GUI.Label(tmpPos, text, style);
		}
		// Restoring the saved matrix keeps later GUI calls unscaled.
		GUI.matrix = bak;
	}
}
