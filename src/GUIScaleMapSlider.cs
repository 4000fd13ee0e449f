/*
 * Forwards slide-position reads and resets to its slide button, asserting first that the button is
 * assigned; OnDestroy drops the reference.
 */
using UnityEngine;

public class GUIScaleMapSlider : MonoBehaviour
{
	#region 変数

	public GUIScaleMapSlideButton slideButton;	//スライドボタン

	#endregion

	#region 機能

	void OnDestroy()
	{
		slideButton = null;
	}

	public float GetSlidePos()
	{
		Debug.AssertMsg( slideButton != null, "slideButton not exist!" );
		return slideButton.GetSlideButtonPos();
	}

	public void InitSlidePos()
	{
		Debug.AssertMsg( slideButton != null, "slideButton not exist!" );
		slideButton.InitSlideButtonPos();
	}

	#endregion
}
