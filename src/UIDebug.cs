/*
 * Log and LogWarning(string) are left out of the build unless DEBUG_LOG is defined, while the
 * conditional warning and LogError always log. Time measuring has four slots.
 */
using UnityEngine;

// Debug helpers of the UI layer: logs, load time measuring, and debug item setups.
public static class UIDebug
{
	private const int MEASURE_NUM = 4;
	private static float[] measureStart = new float[MEASURE_NUM];

	// メモリリーク計測中 (破棄時に参照を切る)
	public static bool IsMeasuresMemoryLeak = false;

	[System.Diagnostics.Conditional("DEBUG_LOG")]
	public static void Log(string msg)
	{
		Debug.Log(msg);
	}

	[System.Diagnostics.Conditional("DEBUG_LOG")]
	public static void LogWarning(string msg)
	{
		Debug.LogWarning(msg);
	}

	// 条件が成り立たない時だけ警告
	public static void LogWarning(bool condition, string msg)
	{
		if (!condition) {
			Debug.LogWarning(msg);
		}
	}

	public static void LogError(string msg)
	{
		Debug.LogError(msg);
	}

	public static void StartTimeMeasure(int no)
	{
		// no must be 0 to 3. EndTimeMeasure with the same no reports the elapsed seconds, but only
		// when DEBUG_LOG is defined, because it goes through Log.
		measureStart[no] = Time.realtimeSinceStartup;
	}

	public static void EndTimeMeasure(string label, int no)
	{
		Log(label + " : " + (Time.realtimeSinceStartup - measureStart[no]) + "sec");
	}

	// パーティメンバーの持ち物を空にする
	public static void SetPlayerItemIsEmpty(int party_no)
	{
		dq_main.SaveData.UserData.PartyItemData.InitItemList(party_no);
	}
}
