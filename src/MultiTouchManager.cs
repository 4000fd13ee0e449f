/*
 * Exposes Unity's Input.multiTouchEnabled as a static property, with a TOUCH_MAX constant of 5.
 */
using UnityEngine;

public static class MultiTouchManager
{
	// マルチタッチ周り

	#region 定数
	public const int TOUCH_MAX = 5;
	#endregion // 定数

	#region プロパティ
	public static bool SystemEnabled
	{
		set
		{
			Input.multiTouchEnabled = value;
		}
		get
		{
			return Input.multiTouchEnabled;
		}
	}
	#endregion // プロパティ
}
