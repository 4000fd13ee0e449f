/*---------------------------------------------------------------------------------*/
/*!
	@file	Debug.cs
	@brief	デバッグログ用.
*/
/*---------------------------------------------------------------------------------*/
using UnityEngine;
using System;

/*---------------------------------------------------------------------------------*/
/*!
	@brief	デバッグログ用.
*/
/*---------------------------------------------------------------------------------*/
public sealed class Debug{
	/// <summary>
	/// Unqualified Debug calls resolve to this global class ahead of the UnityEngine.Debug imported
	/// by using. Every body here is empty, so assertions never fire, though callers still evaluate
	/// the condition and any format arguments.
	/// </summary>
	public static void Assert(bool exp){}
	public static void Assert(bool exp, bool dumpStackTrace){}
	public static void AssertMsg(bool exp, string format, params object[] args){}
	public static void AssertMsg(bool exp, bool dumpStackTrace, string format, params object[] args){}
	/// <summary>
	/// Always false, so code that guards debug-only work on this flag takes its release path.
	/// </summary>
	public static bool isDebugBuild{
		get{
			return false;
		}
	}

	/*---------------------------------------------------------------------------------*/
	/*!
		@brief	デバッグライン描画用(何もしない).
		@param	start 描画開始位置
		@param	end 描画終了位置
		@param	color 描画色
		@param	duration 描画期間
	*/
	/*---------------------------------------------------------------------------------*/
	public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration){}
	/// <summary>
	/// Like the documented overload above, these do nothing, and the DQ8 variants are equally
	/// empty, so no line reaches the scene view.
	/// </summary>
	public static void DrawLine(Vector3 start, Vector3 end, Color color){}
	public static void DrawLine(Vector3 start, Vector3 end){}
	public static void DQ8DrawLine(Vector3 start, Vector3 end, Color color){}
	public static void DQ8DrawLine(Vector3 start, Vector3 end){}

	/*---------------------------------------------------------------------------------*/
	/*!
		@brief	デバッグレイ描画用(何もしない).
		@param	start 始点.
		@param	dir 方向.
		@param	color 色.
		@param	duration 有効な時間.
		@return	なし.
	*/
	/*---------------------------------------------------------------------------------*/
	public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration){}
	/// <summary>
	/// Every ray overload is empty as well, whatever colour or duration is passed.
	/// </summary>
	public static void DrawRay(Vector3 start, Vector3 dir, Color color){}
	public static void DrawRay(Vector3 start, Vector3 dir){}
	public static void DQ8DrawRay(Vector3 start, Vector3 dir, Color color){}
	public static void DQ8DrawRay(Vector3 start, Vector3 dir){}

	/// <summary>
	/// Break never pauses the editor, and the Log family discards its message and context object.
	/// </summary>
	public static void Break(){}
	public static void Log(object message){}
	public static void Log(object message, UnityEngine.Object context){}
	public static void LogError(object message){}
	public static void LogError(object message, UnityEngine.Object context){}
	public static void LogWarning(object message){}
	public static void LogWarning(object message, UnityEngine.Object context){}
	/// <summary>
	/// The bool argument is ignored, so no warning appears whether or not exp holds.
	/// </summary>
	public static void LogWarning(bool exp, object message){}
	public static void LogWarning(bool exp, object message, UnityEngine.Object context){}	
}
