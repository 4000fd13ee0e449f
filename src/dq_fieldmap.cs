// The world field: blocks named by column letter and row ("c_04"), their positions and cords, the field load state, the active world and the field light blend state.
using System.Collections;
using UnityEngine;

public static class dq_fieldmap
{
	// light blend state of the field
	public class FLD_MAP_INFO : CppClass
	{
		public float			LightHokanStep;
		public sbyte			m_Atari_Old;
		public CMap				p_old_light_map;
		public CMapLightingInfo	m_HokanLight = new CMapLightingInfo();
	}

	public const float	FIELD_BLOCK_SIZE	= 4096.0f;		// one block's side in world units
	public const int	FIELD_BLOCK_W		= 26;			// blocks a row (columns a..z)
	public const float	FIELD_SCALE			= 1.0f / 16.0f;	// world → field map

	public static FLD_MAP_INFO FldMapInfo = new FLD_MAP_INFO();

	private static MAPBG				MapBGMode		= MAPBG.MAPBG_NONE;
	private static bool					FieldLoadBG;		// the field loads its blocks in the background
	private static bool					LoadPause;
	private static bool					AutoOnOff		= true;
	private static FIELD_AREA			ActiveWorldID	= FIELD_AREA.NONE;
	private static FIELD_ORDERBUILD_INFO	BuildExtInfo;
	private static string[]				PrioBlock;
	private static string				LoadBlockName;
	private static SND_ID				NPCSndID;

	//-------------------------------------------
	// names, cords, positions
	public static void GetFieldMapBlockName(Vector3 pos, out string name, out int x, out int y, MAPBG type)
	{
		x = Mathf.FloorToInt(pos.x / FIELD_BLOCK_SIZE);
		y = Mathf.FloorToInt(pos.z / FIELD_BLOCK_SIZE);
		if (x < 0 || FIELD_BLOCK_W <= x || y < 0) {
			name = null;
			return;
		}
		name = (char)('a' + x) + "_" + y.ToString("00");
	}

	public static void GetFieldMapBlockName(Vector3 pos, out string name)
	{
		int x, y;
		GetFieldMapBlockName(pos, out name, out x, out y, MapBGMode);
	}

	// cord of a block: -(1 + x + y * W), 0 when the name is no block's
	public static int GetFieldCord(string map_name)
	{
		if (map_name == null || map_name.Length < 3 || map_name[1] != '_') {
			return 0;
		}
		int x = map_name[0] - 'a';
		int y;
		if (x < 0 || FIELD_BLOCK_W <= x || !int.TryParse(map_name.Substring(2), out y)) {
			return 0;
		}
		return -(1 + x + y * FIELD_BLOCK_W);
	}

	public static int GetFieldCord(Vector3 pos, MAPBG type)
	{
		string name;
		int x, y;
		GetFieldMapBlockName(pos, out name, out x, out y, type);
		return GetFieldCord(name);
	}

	// centre of a block
	public static void GetFieldMapBlockPositionCord(int cord, out Vector3 pos, MAPBG type)
	{
		int n = -cord - 1;
		int x = n % FIELD_BLOCK_W;
		int y = n / FIELD_BLOCK_W;
		pos = new Vector3((x + 0.5f) * FIELD_BLOCK_SIZE, 0f, (y + 0.5f) * FIELD_BLOCK_SIZE);
	}

	public static void GetFieldMapBlockPosition(string map_name, out Vector3 pos, MAPBG type)
	{
		GetFieldMapBlockPositionCord(GetFieldCord(map_name), out pos, type);
	}

	public static void convert_pos_world2field(ref Vector3 dst, Vector3 src)
	{
		dst = src * FIELD_SCALE;
	}

	public static void GetFieldDataPath(string fname, out string path, MAPBG type)
	{
		path = "field/" + fname;
	}

	public static string GetFieldNPCScriptPath(int bg_mode)
	{
		string path;
		GetFieldDataPath("npc.stb", out path, (MAPBG)bg_mode);
		return path;
	}

	public static SND_ID GetFieldNPCSndID()
	{
		return NPCSndID;
	}

	//-------------------------------------------
	// world and mode
	public static FIELD_AREA GetFieldActiveWorldID()
	{
		return ActiveWorldID;
	}

	public static MAPBG IsMapBGMode()
	{
		return MapBGMode;
	}

	public static bool IsFieldLoadBG()
	{
		return FieldLoadBG;
	}

	// field maps are built in blocks
	public static MAPBG LoadBGMapType(int map_no)
	{
		return dq_mapinfo.IsCheckWorldField(map_no) ? MAPBG.MAPBG_FIELD : MAPBG.MAPBG_NONE;
	}

	//-------------------------------------------
	// loading
	public static void InitCacheFileFieldFile()
	{
		LoadBlockName = null;
	}

	// field: the map's own objects load with it (a map built whole); the field's blocks load only once
	// FieldLoadBase starts them
	public static void InitFieldLoad(bool field)
	{
		FieldLoadBG = false;
		LoadPause = false;
		if (!field) {
			MapBGMode = MAPBG.MAPBG_NONE;
		}
	}

	public static IEnumerator FieldLoadBase(dqCScene scene, SCN_LOADMAP_INFO2 info, COM_MAPJUMP_INFO cinfo, MAPBG type)
	{
		MapBGMode = type;
		FieldLoadBG = true;
		FldMapInfo.p_old_light_map = null;
		field_sub.LoadFieldNPCTable();		// the NPCs and animals placed on the field

		// the field's base map, read as a map of its own
		int ret = scene.LoadMap(dq_mapjump.MAIN_MAP_ID_VAL, ref info, false);
		while (ret != 0) {
			yield return null;
			ret = scene.LoadMapFromMemory(info.map_id, info);
		}
		field_sub.FldLightMap[0].pMap = scene.GetMap(dq_mapjump.MAIN_MAP_ID_VAL);	// its light is the field's own
	}

	public static IEnumerator LoadFieldBlockFix(dqCScene scene, string map_name, bool load_flag)
	{
		LoadBlockName = map_name;
		yield break;
	}

	// 0: loaded (a script's order: the event's pause of the block loading does not hold it)
	public static int LoadFieldBlockData(dqCScene scene, string map_name, FIELD_AREA area)
	{
		LoadBlockName = map_name;
		if (area != FIELD_AREA.NONE) {
			ActiveWorldID = area;
		}
		return 0;
	}

	public static void CancelLoadFieldBlock()
	{
		LoadBlockName = null;
	}

	public static void PauseLoadFieldBlock(bool flag)
	{
		LoadPause = flag;
	}

	public static void FieldMapAutoOnOffSwitch(bool flag)
	{
		AutoOnOff = flag;
	}

	public static void SetPrioBlock(string[] blocks)
	{
		PrioBlock = blocks;
	}

	public static void SetFieldBuildExtInfo(FIELD_ORDERBUILD_INFO info)
	{
		BuildExtInfo = info;
		if (info != null && info.order_world_id != FIELD_AREA.NONE) {
			ActiveWorldID = info.order_world_id;
		}
	}

	public static bool IsFieldBuildExtInfoLoading()
	{
		return LoadPause && BuildExtInfo != null;
	}

	//-------------------------------------------
	// NPC memory of a field block: the NPC's map is the block it stands in
	public static void AllocFieldNPCMemory(CVillage_load_stateinfo key, mgCStack stack, int mode, out int mapf)
	{
		mapf = field_sub.GetPlacedNPCMapID(key.vls_unique_id);
	}

	// the encounter tile under a position: the field's ground polygon looked up straight below it (its attribute
	// holds the tile and the battle map)
	public static bool GetFieldEncTile(dqCScene scene, Vector3 pos, ref CCPoly poly)
	{
		if (!FieldLoadBG) {
			return false;
		}
		CCPoly ground = new CCPoly();
		if (dq_move.CheckPositionY(scene, ref pos, ground) == 0) {
			return false;
		}
		poly = ground;
		return 0 < poly.attr.encountNo;
	}

	// light map id of a foot attribute (-1: no change)
	public static int check_light_chng_attr(COLATR_CHARA_ATARI a)
	{
		int id = (int)a;
		if (id <= 0 || field_sub.FldLightMap.Length <= id || !field_sub.FldLightMap[id].pMap) {
			return -1;
		}
		return id;
	}
}
