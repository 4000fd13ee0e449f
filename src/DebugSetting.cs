using System.IO;
using UnityEngine;

// Debug start settings: debug setting files read with the script tag reader, and the inspector's start map.
public static class DebugSetting
{
	// reads a setting file of the streaming assets (if there is one) through the given tag table
	public static void Load(string file_name, SPI_TAG_PARAM[] param)
	{
		string path = Path.Combine(Application.streamingAssetsPath, file_name);
		if (!File.Exists(path)) {
			return;
		}
		CScriptInterpreter.Analysis(File.ReadAllText(path), param);
	}

	// application start: the build's revision
	public static void AppSettings()
	{
		SVNRevision.Load();
	}

	// game start: the debug start map, position and progress set on main, then the debug start file
	public static void GameSettings(ref InitLoopArg arg, string start_map, string old_map,
									float x, float y, float z, float rot_y, bool map_valid,
									int progress, int chapter_ch, int chapter_cnt,
									int map_counter_id, int map_counter_cnt)
	{
		if (map_valid) {
			arg.MapName		= start_map;
			arg.MapNo		= dq_mapinfo.SearchMapNo(start_map);
			arg.Position	= new Vector3(x, y, z);
			arg.RotationY	= rot_y;
		}
		if (progress != 0) {
			arg.EventNo = progress;
		}
		if (chapter_ch != 0 || chapter_cnt != 0) {
			dq_main.SaveData.Scenario.SetChapter(chapter_ch, chapter_cnt);
		}
		if (map_counter_id != 0) {
			dq_main.SaveData.Scenario.SetMapCounter(map_counter_id, map_counter_cnt);
		}
		new DebugSetStartInit().Load(arg);	// the debug start file's flags, chapter, counters, items and start event
	}
}
