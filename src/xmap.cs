using UnityEngine;

// Map state shared by the map code: the map offset position and the hours of the time bands.
public static class xmap
{
	static Vector3 map_offset;
	static float time_morning, time_noon, time_evening, time_night, time_change;

	// マップのオフセット位置をリセット
	public static void InitMapOffsetPosition()
	{
		map_offset = Vector3.zero;
	}

	// 朝・昼・夕・夜の始まる時刻と切り替えにかかる時間
	public static void SetTimeBandTime(float morning, float noon, float evening, float night, float change)
	{
		time_morning = morning;
		time_noon = noon;
		time_evening = evening;
		time_night = night;
		time_change = change;
	}
}
