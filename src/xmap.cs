using UnityEngine;

// Map state shared by the map code: the map offset position and the hours of the time bands.
public static class xmap
{
	static Vector3 map_offset;
	static float time_morning, time_noon, time_evening, time_night, time_change;

	// until a map's analysis hands its own, the hours that CMapChangeTime.Init gives
	static xmap()
	{
		new CMapChangeTime().Update();
	}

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

	// the time band of an hour: 0 day (morning to evening), 1 evening (to night), 2 night
	public static int GetTimeBand(float time)
	{
		if (time >= time_morning && time < time_evening) {
			return 0;
		}
		if (time >= time_evening && time < time_night) {
			return 1;
		}
		return 2;
	}
}
