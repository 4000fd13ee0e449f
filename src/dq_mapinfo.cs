// The map table: name, path, kind, battle, sound and title of every map, read from StreamingAssets/mapinfo.txt.
// A line: name <TAB> kind (DQ_MT) <TAB> battle bits <TAB> battle map no <TAB> sound data id <TAB> title <TAB> flags (comma list) <TAB> ship block.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The table is built once, on first use. A map's number is its position among the table's data
/// lines.
/// </summary>
public static class dq_mapinfo
{
	private class MAP_INFO
	{
		public string		name;
		public DQ_MT		type;
		public int			battle;
		public int			battle_map;
		public int			snd_id;
		public string		title;
		public List<string>	flags = new List<string>();
		public string		ship_block;
	}

	private const string MAP_PATH = "map/";
	private static List<MAP_INFO> MapTable;
	/// <summary>
	/// This is the map number last given to BuildMapUseEffect, and -1 before any call.
	/// </summary>
	private static int UsedEffectMap = -1;

	private static List<MAP_INFO> GetTable()
	{
		// The cached table is returned even when it is empty because the file was missing, so the
		// file is read at most once.
		if (MapTable != null) {
			return MapTable;
		}
		MapTable = new List<MAP_INFO>();
		string path = Path.Combine(Application.streamingAssetsPath, "mapinfo.txt");
		if (!File.Exists(path)) {
			Debug.LogError("mapinfo.txt not found: " + path);
			return MapTable;
		}
		foreach (string line in File.ReadAllLines(path)) {
			// Blank lines and lines starting with '#' are skipped and take no map number.
			if (line.Length == 0 || line[0] == '#') {
				continue;
			}
			// Columns 0 to 5 must be present: Enum.Parse and int.Parse throw on a bad kind or
			// number, and a short line throws on indexing.
			string[] col = line.Split('\t');
			MAP_INFO info = new MAP_INFO();
			info.name		= col[0];
			info.type		= (DQ_MT)Enum.Parse(typeof(DQ_MT), col[1]);
			info.battle		= int.Parse(col[2]);
			info.battle_map	= int.Parse(col[3]);
			info.snd_id		= int.Parse(col[4]);
			info.title		= col[5];
			// The flags column is optional. For example, "rula,torch" gives the two flags "rula"
			// and "torch".
			if (6 < col.Length && col[6].Length > 0) {
				info.flags.AddRange(col[6].Split(','));
			}
			// A missing or empty ship block column is stored as null.
			info.ship_block	= (7 < col.Length && col[7].Length > 0) ? col[7] : null;
			MapTable.Add(info);
		}
		return MapTable;
	}

	private static MAP_INFO GetInfo(int map_no)
	{
		List<MAP_INFO> table = GetTable();
		// A negative or too-large map number gives null, and callers in turn return null, 0 or
		// false.
		if (map_no < 0 || table.Count <= map_no) {
			return null;
		}
		return table[map_no];
	}

	private static bool CheckFlag(int map_no, string flag)
	{
		MAP_INFO info = GetInfo(map_no);
		return info != null && info.flags.Contains(flag);
	}

	//-------------------------------------------
	public static string GetMapName(int map_no)
	{
		MAP_INFO info = GetInfo(map_no);
		return (info != null) ? info.name : null;
	}

	public static int SearchMapNo(string map_name)
	{
		List<MAP_INFO> table = GetTable();
		for (int i = 0; i < table.Count; i++) {
			// The first match wins if names repeat; -1 is returned when none matches.
			if (table[i].name == map_name) {
				return i;
			}
		}
		return -1;
	}

	// path of the map's files, without extension
	public static void GetMapPath(out string path, string map_name)
	{
		// For example, "town01" gives "map/town01/town01".
		path = MAP_PATH + map_name + "/" + map_name;
	}

	public static DQ_MT GetMapSelType(int map_no)
	{
		// The map number must be in the table, because the info is used without a null check.
		return GetInfo(map_no).type;
	}

	public static MAPINFO_BTL GetMapBattleInfo(int map_no)
	{
		MAP_INFO info = GetInfo(map_no);
		return (MAPINFO_BTL)((info != null) ? info.battle : 0);
	}

	// the battle map: the encounter tile's own, else the map's
	public static int GetBattleMapNo(int map_no, CCPoly enc_poly)
	{
		// A tile's battle map greater than 0 overrides the map's own; otherwise the map must be in
		// the table.
		if (enc_poly != null && 0 < enc_poly.attr.btlmap) {
			return enc_poly.attr.btlmap;
		}
		return GetInfo(map_no).battle_map;
	}

	public static int GetMapSndDataID(int map_no)
	{
		return GetInfo(map_no).snd_id;
	}

	public static string GetMapTitle(int map_no)
	{
		MAP_INFO info = GetInfo(map_no);
		return (info != null) ? info.title : null;
	}

	public static string GetRulaShipPlaceBlock(int map_no)
	{
		MAP_INFO info = GetInfo(map_no);
		return (info != null) ? info.ship_block : null;
	}

	// 0: not a field block name, else 1
	public static int CheckFieldMapName(string map_name)
	{
		// This returns 1 whenever the field code for the name is nonzero.
		return dq_fieldmap.GetFieldCord(map_name) != 0 ? 1 : 0;
	}

	// kind of rula (return spell) map: 0 none
	public static int CheckRulaMap(int map_no)
	{
		return CheckFlag(map_no, "rula") ? 1 : 0;
	}

	// a place that Rula flies to, once visited
	public static bool IsRulaDestination(int map_no)	{ return CheckFlag(map_no, "rula_to"); }

	public static bool CheckRelemitoMap(int map_no)
	{
		return CheckFlag(map_no, "relemito");
	}

	/// <summary>
	/// Either of the two low battle bits enables battle, but only bit 1 enables normal encounters.
	/// For example, battle 2 boots battle without normal encounters.
	/// </summary>
	public static bool IsBootBattle(int map_no)			{ return (((int)GetMapBattleInfo(map_no)) & 3) != 0; }
	public static bool IsBootNormalEncount(int map_no)	{ return (((int)GetMapBattleInfo(map_no)) & 1) != 0; }
	public static bool IsCheckWorldField(int map_no)	{ return CheckFlag(map_no, "world"); }
	/// <summary>
	/// GetInfo is called twice here; it returns the same cached row both times.
	/// </summary>
	public static bool IsCheckField(int map_no)			{ return GetInfo(map_no) != null && GetInfo(map_no).type == DQ_MT.FIELD; }
	public static bool IsCheckFieldShip(int map_no)		{ return GetInfo(map_no) != null && GetInfo(map_no).type == DQ_MT.FIELD_SHIP; }
	public static bool IsCheckFieldTaka(int map_no)		{ return CheckFlag(map_no, "taka"); }
	public static bool IsBirdArea(int map_no)			{ return CheckFlag(map_no, "bird"); }
	public static bool IsYamiWorld(int map_no)			{ return CheckFlag(map_no, "yami"); }
	public static bool IsInteriorMapTorchSeOff(int map_no)	{ return CheckFlag(map_no, "torch_se_off"); }
	public static bool IsTorchMap(int map_no)			{ return CheckFlag(map_no, "torch"); }
	public static bool IsRainMap(int map_no)			{ return CheckFlag(map_no, "rain"); }

	// effects the map uses: the scene's map effect files are loaded with the map
	public static void BuildMapUseEffect(string map_name, int map_no, int ext)
	{
		// This only records which map last built its effects.
		UsedEffectMap = map_no;
	}
}
