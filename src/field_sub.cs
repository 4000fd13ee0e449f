// Field helpers: the field's light maps and their blending, the memory map table of field blocks, field NPCs, treasure boxes and flags.
using UnityEngine;

public static class field_sub
{
	public enum FLAG_POS
	{
		FIELD,		// the ship is on the field
	}

	public const int FIELD_LIGHT_MAP_NUM = 8;

	public static FIELD_LIGHT_MAP[]			FldLightMap = mg_memory.NEW_TABLE<FIELD_LIGHT_MAP>(null, FIELD_LIGHT_MAP_NUM);
	public static string[]					FldLightName = new string[FIELD_LIGHT_MAP_NUM];		// light file of each light map
	public static FLDMEM_MAPTABLE[]			MemMapTable;		// field block table
	public static FIELD_NPC_BASEINFO[]		fldmap_table;		// NPCs placed on the field
	public static int[]						fldmap_mapid;		// map id of each placed NPC

	public static CList<FIELD_TREASUREBOX>	pFieldTreasureList;
	public static CCharacter2				pFieldTreasureChara;
	private static bool						FieldTreasureEnable;

	// treasure boxes that stand only in one of the two worlds
	public static string[]	LetisiaTreBoxA	= new string[0];
	public static int		nbLetisiaTreBoxA;
	public static string[]	LetisiaTreBoxB	= new string[0];
	public static int		nbLetisiaTreBoxB;

	private static int		FieldFlag;

	//-------------------------------------------
	// light maps
	public static CMap SearchFieldLightInfoID(int id)
	{
		return FldLightMap[id].pMap;
	}

	// the light map of a light file name (null: the field's own)
	public static CMap SearchFieldLightInfo(string light_file)
	{
		if (light_file == null) {
			return FldLightMap[0].pMap;
		}
		for (int i = 0; i < FldLightMap.Length; i++) {
			if (FldLightName[i] == light_file) {
				return FldLightMap[i].pMap;
			}
		}
		return FldLightMap[0].pMap;
	}

	// li = from + (to - from) * rate
	public static void UpdateLightingBlend(ref CMapLightingInfo li, CMapLightingInfo to, CMapLightingInfo from, float rate, bool fog)
	{
		li.bg_color		= Color.Lerp(from.bg_color, to.bg_color, rate);
		li.bg_color2	= Color.Lerp(from.bg_color2, to.bg_color2, rate);
		li.ambient		= Color.Lerp(from.ambient, to.ambient, rate);
		li.env_col		= Color.Lerp(from.env_col, to.env_col, rate);
		for (int i = 0; i < li.dirlight.Length; i++) {
			li.dirlight[i] = (rate < 0.5f) ? from.dirlight[i] : to.dirlight[i];
		}
		if (fog) {
			li.fog_flag = (rate < 0.5f) ? from.fog_flag : to.fog_flag;
		}
	}

	//-------------------------------------------
	// field block table
	public static FLDMEM_MAPTABLE GetMemMapTable(int field_cord, FIELD_AREA area)
	{
		if (MemMapTable == null) {
			return null;
		}
		foreach (FLDMEM_MAPTABLE t in MemMapTable) {
			if (t.field_cord == field_cord && (area == FIELD_AREA.NONE || t.area_type == area)) {
				return t;
			}
		}
		return null;
	}

	public static FLDMEM_MAPTABLE GetMemMapTableID(string block_name)
	{
		if (MemMapTable == null) {
			return null;
		}
		foreach (FLDMEM_MAPTABLE t in MemMapTable) {
			if (t.block_name == block_name) {
				return t;
			}
		}
		return null;
	}

	// map counter index of a field block (field cords count down from -1)
	public static int ConvertMapCnt(int cord)
	{
		return cord - 1;
	}

	//-------------------------------------------
	// field NPCs
	// the field's placed NPCs and animals (field/fldmap_table.txt, no file: none), an NPC a line, FIELD_NPC_BASEINFO's
	// fields in order, then its map id: unique id, place type, move type, item, model, move speed, position x z, map id
	public static void LoadFieldNPCTable()
	{
		fldmap_table = null;
		fldmap_mapid = null;
		string path;
		dq_fieldmap.GetFieldDataPath("fldmap_table.txt", out path, dq_fieldmap.IsMapBGMode());
		FileBytePtr fp = FileBytePtr.Null;
		int size;
		if (!@file.LoadFile2(path, ref fp, out size)) {
			return;
		}
		string[] lines = System.Text.Encoding.ASCII.GetString(fp.bytes, 0, size).Split('\n', System.StringSplitOptions.RemoveEmptyEntries);
		fldmap_table = new FIELD_NPC_BASEINFO[lines.Length];
		fldmap_mapid = new int[lines.Length];
		for (int i = 0; i < lines.Length; i++) {
			string[] v = lines[i].Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
			FIELD_NPC_BASEINFO info = new FIELD_NPC_BASEINFO();
			info.unique_id	= int.Parse(v[0]);
			info.place_type	= sbyte.Parse(v[1]);
			info.move_type	= sbyte.Parse(v[2]);
			info.item_no	= short.Parse(v[3]);
			info.model_type	= short.Parse(v[4]);
			info.move_speed	= short.Parse(v[5]);
			info.pos[0]		= float.Parse(v[6]);
			info.pos[1]		= float.Parse(v[7]);
			fldmap_table[i]	= info;
			fldmap_mapid[i]	= int.Parse(v[8]);
		}
	}

	public static FIELD_NPC_BASEINFO GetNpcFieldInfo(int unique_id)
	{
		if (fldmap_table == null) {
			return null;
		}
		foreach (FIELD_NPC_BASEINFO info in fldmap_table) {
			if (info.unique_id == unique_id) {
				return info;
			}
		}
		return null;
	}

	public static int GetPlacedNPCMapID(int unique_id)
	{
		if (fldmap_table == null) {
			return -1;
		}
		for (int i = 0; i < fldmap_table.Length; i++) {
			if (fldmap_table[i].unique_id == unique_id) {
				return fldmap_mapid[i];
			}
		}
		return -1;
	}

	//-------------------------------------------
	public static bool IsFieldTrasureEnable()
	{
		return FieldTreasureEnable && pFieldTreasureList != null;
	}

	public static bool CheckFieldFlag(int pos)
	{
		return (FieldFlag & (1 << pos)) != 0;
	}

	// parts of the map that are lit by scenario flags
	public static void CheckMapPartsFlgCtrl(CMap map)
	{
		map.Enable();
	}

	// the position of the function point where the ship lands
	public static bool search_ship_function(string func_point, out Vector3 pos)
	{
		pos = Vector3.zero;
		if (func_point == null) {
			return false;
		}
		CFuncPoint fp = mloop.GetMainScene().SearchFuncPoint(func_point, 0);
		if (fp == null) {
			return false;
		}
		pos = fp.GetPosition();
		return true;
	}
}
