/*
 * Backs the in-game guide map. It decides which kind of map applies at the current location,
 * parses per-map navigation scripts into static tables, and turns field coordinates into guide-map
 * pixel positions. Init resets the shared static state, and InitGuidMapEach picks DQMapMode, the
 * sub-info bits and the correction matrix for a scene. InitGuidMap makes sure that step has run,
 * then plays a sound and creates the GUIMap UI. ReadNaviInfo, ReadTownInfo and ReadTitleInfo poll
 * a background file read and run a CScriptInterpreter, whose tag handlers (_TOWN_*, _NAVIMAP_*,
 * _NAVITITLE*) fill the tables. The lookups need LoadNaviMapInfoFile to have filled the navi
 * headers first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class guidmap
{
	/// <summary>
	/// Ordered so that `&lt;` comparisons tell InitGuidMapEach and InitGuidMap whether an earlier
	/// initialization stage must be rerun first.
	/// </summary>
	private enum eInitState
	{
		None = -1,
		Init,
		InitGuidMapEach,
		InitGuidMap
	}
	/// <summary>
	/// Records which of the two layouts of map "m11" was loaded last, chosen by a foot polygon id
	/// of 1000 or more; a switch clears the read cache so the other layout is parsed.
	/// </summary>
	private enum eTownRyujin
	{
		TOWN,
		LOAD
	}
	public const int GUIDMAP_DRAWOFFBIT = 4;
	/// <summary>
	/// WLDMAP_GUIDBIG_CENTER_X/Y and W/H hold the same values that CONV_FLDtoGUIDMAP_X/Y use as
	/// literals (-4, -18, 488, 414).
	/// </summary>
	public const float WLDMAP_GUIDBIG_CENTER_X = -4f;
	public const float WLDMAP_GUIDBIG_CENTER_Y = -18f;
	public const float WLDMAP_GUIDBIG_W = 488f;
	public const float WLDMAP_GUIDBIG_H = 414f;
	/// <summary>
	/// Equals 488/112000, the per-unit factor inside CONV_FLDtoGUIDMAP_X; the Z constant equals
	/// 414/88000 for CONV_FLDtoGUIDMAP_Y.
	/// </summary>
	public const float WMAP_CONV_SCALE_X = 0.004357143f;
	public const float WMAP_CONV_SCALE_Z = 0.0047045453f;
	public const int DNGTITLE_X = 16;
	public const int DNGTITLE_Y = 18;
	public const int TOWNTITLE_X = 26;
	public const int TOWNTITLE_Y = 30;
	/// <summary>
	/// Capacity of save_world_point; SetSaveWorldPoint allocates and checks against the literal
	/// 312.
	/// </summary>
	public const int DEF_MAINPOINT_NUM = 312;
	public const int HIKARIKOURO = 1;
	public const int ANKOKUTAIJYU = 2;
	/// <summary>
	/// Slot counts for dngmap_baseinfo (32) and dng_mapjump_info (64); ReadNaviInfo and
	/// LoadDngNavimapInfo use the same values as literals.
	/// </summary>
	private const int DEF_DNGMAP_BASEINFO_NUM = 32;
	public const int DEF_DNGMAP_JUMPINFO_NUM = 64;
	private const int DMAP_HOUOU_ID = 296;
	private const int DMAP_GOLDO_ID = 166;
	private const int DMAP_ANKOKU_MAJYO_ID = 376;
	private const int world_icon_wh_tex = 16;
	private const int world_icon_wh_put = 4;
	public const int world_icon_wh_put_2 = 8;
	private const float TRUE_W = 512f;
	/// <summary>
	/// Same scale factors that convert_guid_pos applies as literals to x and z.
	/// </summary>
	private const float MAP_RATE_X = 0.032f;
	private const float MAP_RATE_Z = 0.028f;
	/// <summary>
	/// Starts at None so that the first InitGuidMapEach call runs Init before anything else.
	/// </summary>
	private static guidmap.eInitState meInitState = guidmap.eInitState.None;
	public static bool isMiniMapOpen = true;
	private static dqCScene DQMapScene = null;
	private static UnityEngine.Vector3 mInteriorPos;
	public static WORLDPOS_INFO_HEADER p_world_position_info_header;
	/// <summary>
	/// Filled by SetSaveWorldPoint; only the first save_world_point_num entries hold data, and the
	/// rest are freshly constructed blanks.
	/// </summary>
	private static WORLDPOS_INFO_CONV[] save_world_point;
	private static short save_world_point_num;
	/// <summary>
	/// A value above zero makes guid_reset_cam switch back to the scene's previous camera;
	/// guid_reset_cam then sets it back to 0.
	/// </summary>
	private static sbyte chng_camera = 0;
	private static DQMAP DQMapMode = DQMAP.DQMAP_FIELD;
	/// <summary>
	/// Bit 1 is the HIKARIKOURO state and bit 2 the ANKOKUTAIJYU state, read by IsHikariKouro and
	/// IsAnkokuTaijyu.
	/// </summary>
	private static int DQMapSubInfo;
	private static guidmap.eTownRyujin meTownRyujin;
	private static UnityEngine.Vector3 mShipOldPos;
	private static UnityEngine.Vector3 mBlackDogOldPos;
	/// <summary>
	/// Map number whose info config was parsed last. ReadNaviInfo and ReadTownInfo skip parsing
	/// while it equals the current map, so setting it to -1 forces a fresh parse.
	/// </summary>
	private static int mInfoReadFinishedMapNo;
	public static GUIDMAP_INFO pGuidMapInfo;
	/// <summary>
	/// Set when the current map appears in hosei_table. ActiveHoseiMat then holds the matching Y
	/// rotation, otherwise the unit matrix, and is applied to the player position and to dungeon
	/// center offsets.
	/// </summary>
	private static MAPHOSEI_INFO pActiveHosei;
	private static UnityEngine.Matrix4x4 ActiveHoseiMat;
	private static short DQDungeonMapNum;
	private static short DQDungeonMapNo;
	/// <summary>
	/// The entry with a null map_name ends the search loop in InitGuidMapEach, so it must stay
	/// last.
	/// </summary>
	private static MAPHOSEI_INFO[] hosei_table = new MAPHOSEI_INFO[]
	{
		new MAPHOSEI_INFO("c03i17", 0.6422812f),
		new MAPHOSEI_INFO(null, 0f)
	};
	/// <summary>
	/// Foot polygon id saved by GetNowActiveDngBaseInfo and compared by the FT tag in town scripts.
	/// </summary>
	private static int guidmap_now_foot_id;
	private static DNGMAP_TITLE dng_title_info;
	/// <summary>
	/// A slot counts as free when its tex_name is null or empty; _NAVIMAP_DNG_INFO claims the first
	/// free slot, and dngmap_base_info_num counts the claimed slots.
	/// </summary>
	private static DNGMAP_BASEINFO[] dngmap_baseinfo;
	private static short dngmap_base_info_num;
	private static float dng_cur_rot_offset;
	private static short dng_mapjump_info_num;
	private static DNG_MAPJUMP_INFO[] dng_mapjump_info;
	/// <summary>
	/// Twenty rows of six values; row i goes with name i in dng_mapjump_cur_str, and a
	/// DNG_MAPJUMP_INFO id picks the row.
	/// </summary>
	private static short[,] dng_mapjump_cursor = new short[,]
	{
		{
			0,
			0,
			24,
			24,
			20,
			22
		},
		{
			24,
			0,
			24,
			24,
			20,
			22
		},
		{
			0,
			24,
			24,
			24,
			20,
			22
		},
		{
			24,
			24,
			24,
			24,
			20,
			22
		},
		{
			48,
			0,
			32,
			32,
			30,
			32
		},
		{
			80,
			0,
			32,
			32,
			30,
			32
		},
		{
			112,
			0,
			16,
			16,
			13,
			15
		},
		{
			112,
			16,
			16,
			16,
			13,
			15
		},
		{
			112,
			48,
			16,
			16,
			13,
			15
		},
		{
			112,
			32,
			16,
			16,
			13,
			15
		},
		{
			48,
			32,
			24,
			24,
			22,
			24
		},
		{
			72,
			32,
			24,
			24,
			22,
			24
		},
		{
			96,
			32,
			16,
			16,
			13,
			15
		},
		{
			96,
			48,
			16,
			16,
			13,
			15
		},
		{
			96,
			64,
			16,
			16,
			13,
			15
		},
		{
			112,
			64,
			16,
			16,
			13,
			15
		},
		{
			0,
			48,
			24,
			24,
			22,
			24
		},
		{
			24,
			48,
			24,
			24,
			22,
			24
		},
		{
			48,
			56,
			24,
			24,
			22,
			24
		},
		{
			72,
			56,
			24,
			24,
			22,
			24
		}
	};
	/// <summary>
	/// _NAVIMAP_DNG_JUMP_INFO turns a cursor name into its index here; the trailing null ends that
	/// search.
	/// </summary>
	private static string[] dng_mapjump_cur_str = new string[]
	{
		"up",
		"down",
		"right",
		"left",
		"u_kai",
		"d_kai",
		"up_s",
		"down_s",
		"right_s",
		"left_s",
		"u_kai_s",
		"d_kai_s",
		"ue_l",
		"ue_r",
		"sita_l",
		"sita_r",
		"ue_l_b",
		"ue_r_b",
		"sita_l_b",
		"sita_r_b",
		null
	};
	/// <summary>
	/// Slot opened by the latest DMAP tag; BORDER and FT tags write into it and do nothing while it
	/// is null.
	/// </summary>
	private static DNGMAP_BASEINFO active_navi_dnginfobase;
	/// <summary>
	/// Base info picked from the player position before the title script runs; _NAVITITLE compares
	/// its tex_name.
	/// </summary>
	private static DNGMAP_BASEINFO p_dngtitle_info;
	/// <summary>
	/// Frame counter advanced by StepBlackDog; it wraps so that it stays within 0 to 2399.
	/// </summary>
	private static int BlackDogIndex;
	/// <summary>
	/// 1 normally; InitGuidMapEach sets 0 for bird view, for the world-map event command, and for
	/// the two special sub_info values in boot mode 0.
	/// </summary>
	private static sbyte DQActiveMap = 1;
	/// <summary>
	/// The three navi headers are null until LoadNaviMapInfoFile loads them; the lookups treat null
	/// as having no entries.
	/// </summary>
	private static _NAVI_OPENNMAP_HEAD p_navi_opentown_head;
	private static _NAVI_OPENNMAP_HEAD p_navi_opendng_head;
	private static _NAVI_SAVEFLAG_INFO_HEAD p_navi_svflag_info_head;
	private static TOWNMAP_INFO TownMapInfo;
	private static TOWN_MARK_INFO[] pTownMark;
	private static sbyte TownMarkNum;
	/// <summary>
	/// Mark ids set by _TOWN_MARK index into this table; the null-named last entry ends the name
	/// search.
	/// </summary>
	private static TOWN_NAVI_MARKINFO[] navimark_table = new TOWN_NAVI_MARKINFO[]
	{
		new TOWN_NAVI_MARKINFO("inn", new short[]
		{
			0,
			0,
			41,
			32
		}),
		new TOWN_NAVI_MARKINFO("charge", new short[]
		{
			0,
			32,
			32,
			32
		}),
		new TOWN_NAVI_MARKINFO("guard", new short[]
		{
			32,
			32,
			32,
			32
		}),
		new TOWN_NAVI_MARKINFO("weapon", new short[]
		{
			0,
			64,
			32,
			32
		}),
		new TOWN_NAVI_MARKINFO("bar", new short[]
		{
			32,
			64,
			32,
			32
		}),
		new TOWN_NAVI_MARKINFO("item", new short[]
		{
			0,
			96,
			32,
			32
		}),
		new TOWN_NAVI_MARKINFO("church", new short[]
		{
			32,
			96,
			32,
			32
		}),
		new TOWN_NAVI_MARKINFO("ido", new short[]
		{
			64,
			96,
			32,
			32
		}),
		new TOWN_NAVI_MARKINFO(null, null)
	};
	/// <summary>
	/// Tag names paired with handlers. Each handler reads its arguments from st in order and gets
	/// the count value n that some handlers test.
	/// </summary>
	private static SPI_TAG_PARAM[] spi_tag_LoadTownNavimapInfo = new SPI_TAG_PARAM[]
	{
		new SPI_TAG_PARAM("SCALE", new SPI_FUNC(guidmap._TOWN_SCALE)),
		new SPI_TAG_PARAM("POS", new SPI_FUNC(guidmap._TOWN_POS)),
		new SPI_TAG_PARAM("ROT", new SPI_FUNC(guidmap._TOWN_ROT)),
		new SPI_TAG_PARAM("CAMPOS", new SPI_FUNC(guidmap._TOWN_CAMPOS)),
		new SPI_TAG_PARAM("CAMREF", new SPI_FUNC(guidmap._TOWN_CAMREF)),
		new SPI_TAG_PARAM("CAMPROJ", new SPI_FUNC(guidmap._TOWN_CAMPROJ)),
		new SPI_TAG_PARAM("MAP", new SPI_FUNC(guidmap._TOWN_SUBMAP)),
		new SPI_TAG_PARAM("MARK", new SPI_FUNC(guidmap._TOWN_MARK)),
		new SPI_TAG_PARAM("FT", new SPI_FUNC(guidmap._TOWN_SP_FOOT)),
		new SPI_TAG_PARAM("NORTH", new SPI_FUNC(guidmap._TOWN_NORTH)),
		new SPI_TAG_PARAM("CMP", new SPI_FUNC(guidmap._TOWN_SETMAT)),
		new SPI_TAG_PARAM("CUR_SC", new SPI_FUNC(guidmap._TOWN_CUR_SC)),
		new SPI_TAG_PARAM("CHNG_MAP", new SPI_FUNC(guidmap._TOWN_CHNG_MAP))
	};
	private static SPI_TAG_PARAM[] spi_tag_LoadDngNaviTitle = new SPI_TAG_PARAM[]
	{
		new SPI_TAG_PARAM("TL", new SPI_FUNC(guidmap._NAVITITLE)),
		new SPI_TAG_PARAM("TL_M", new SPI_FUNC(guidmap._NAVITITLE_TOWN))
	};
	private static SPI_TAG_PARAM[] spi_tag_LoadDngNavimapInfo = new SPI_TAG_PARAM[]
	{
		new SPI_TAG_PARAM("DMAP", new SPI_FUNC(guidmap._NAVIMAP_DNG_INFO)),
		new SPI_TAG_PARAM("BORDER", new SPI_FUNC(guidmap._NAVIMAP_DNG_BORDER)),
		new SPI_TAG_PARAM("FT", new SPI_FUNC(guidmap._NAVIMAP_SP_FOOT)),
		new SPI_TAG_PARAM("MARK", new SPI_FUNC(guidmap._NAVIMAP_DNG_JUMP_INFO)),
		new SPI_TAG_PARAM("CUR", new SPI_FUNC(guidmap._NAVIMAP_CURS)),
		new SPI_TAG_PARAM("ROT", new SPI_FUNC(guidmap._NAVIMAP_ROT))
	};
	/// <summary>
	/// A null name returns the first world-position entry. Otherwise the name is turned into a map
	/// number and the private overload searches for it, returning null when the header is missing
	/// or nothing matches.
	/// </summary>
	public static WORLDPOS_INFO GetWORLDPOS_INFO(string map_name)
	{
		if (map_name == null)
		{
			return guidmap.p_world_position_info_header.data[0];
		}
		int map_no = dq_mapinfo.SearchMapNo(map_name);
		return guidmap.GetWORLDPOS_INFO(map_no);
	}
	public static UnityEngine.Vector3 InteriorPos
	{
		get
		{
			return guidmap.mInteriorPos;
		}
	}
	/// <summary>
	/// Clears every shared pointer and counter, allocates fresh GUIDMAP_INFO and TOWNMAP_INFO
	/// objects and sets the mode to DQMAP_NONE. It must run before anything touches pGuidMapInfo.
	/// </summary>
	public static void Init()
	{
		guidmap.pGuidMapInfo = null;
		guidmap.pTownMark = null;
		guidmap.TownMarkNum = 0;
		guidmap.DQMapScene = null;
		guidmap.chng_camera = 0;
		guidmap.dng_mapjump_info_num = 0;
		guidmap.dng_mapjump_info = null;
		guidmap.dngmap_base_info_num = 0;
		guidmap.dngmap_baseinfo = null;
		guidmap.guidmap_now_foot_id = 0;
		// Default dungeon title position, equal to DNGTITLE_X and DNGTITLE_Y.
		guidmap.dng_title_info.x = 16;
		guidmap.dng_title_info.y = 18;
		guidmap.dng_title_info.DisplayName = null;
		guidmap.pActiveHosei = null;
		mg_calc.mgUnitMatrix(out guidmap.ActiveHoseiMat);
		guidmap.DQActiveMap = 1;
		guidmap.DQMapMode = DQMAP.DQMAP_NONE;
		guidmap.pGuidMapInfo = new GUIDMAP_INFO();
		guidmap.TownMapInfo = new TOWNMAP_INFO();
		// -1 matches no map, so the next ReadNaviInfo or ReadTownInfo call parses again.
		guidmap.mInfoReadFinishedMapNo = -1;
		guidmap.meInitState = guidmap.eInitState.Init;
	}
	/// <summary>
	/// Per-scene setup: sets the sub-info bits, finds the correction rotation for the current map,
	/// classifies the map into a DQMAP mode and sets DQActiveMap. It leaves meInitState at
	/// InitGuidMapEach so InitGuidMap can skip a repeat.
	/// </summary>
	public static void InitGuidMapEach(dqCScene scene, int boot_mode = -1, GUID_SUBI sub_info = GUID_SUBI.GUID_SUBI_NONE)
	{
		if (guidmap.meInitState < guidmap.eInitState.Init)
		{
			guidmap.Init();
		}
		guidmap.DQMapScene = scene;
		guidmap.DQMapSubInfo = 0;
		// Save flag 43 is both read and set, so once this sub_info has been passed, bit 1 stays on
		// in later scenes. Bit 2 reads save flag 35 but never sets it.
		if (sub_info == GUID_SUBI.GUID_SUBI_HIKARI_KOURO || dq_main.SaveData.GetBitFlag(43))
		{
			guidmap.DQMapSubInfo |= 1;
			dq_main.SaveData.SetBitFlag(43, true);
		}
		if (sub_info == GUID_SUBI.GUID_SUBI_ANKOKU_TAIJYU || dq_main.SaveData.GetBitFlag(35))
		{
			guidmap.DQMapSubInfo |= 2;
		}
		guidmap.pActiveHosei = null;
		// Linear search until the null sentinel; the first entry whose map number equals the
		// current map wins.
		for (int i = 0; guidmap.hosei_table[i].map_name != null; i++)
		{
			if (dq_mapinfo.SearchMapNo(guidmap.hosei_table[i].map_name) == dq_mapjump.GetNowMapNo())
			{
				guidmap.pActiveHosei = guidmap.hosei_table[i];
				break;
			}
		}
		if (guidmap.pActiveHosei)
		{
			mg_calc.mgRotMatrixY(out guidmap.ActiveHoseiMat, mg_calc.mgAngleLimit(guidmap.pActiveHosei.hosei_r));
		}
		else
		{
			mg_calc.mgUnitMatrix(out guidmap.ActiveHoseiMat);
		}
		// openType 1 gives TOWN. openType 2 gives DUNGEON or DUNGEON_NOMAP, depending on
		// CheckOpenNaviMap. Any other value falls back to the field checks, and NOMAP when those
		// fail.
		int nowMainMapNo = guidmap.DQMapScene.GetMainMapNo();
		int openType = guidmap.IsEnableOpenNaviMap(nowMainMapNo);
		if (openType == 1)
		{
			guidmap.DQMapMode = DQMAP.DQMAP_TOWN;
		}
		else if (openType == 2)
		{
			if (!guidmap.CheckOpenNaviMap(nowMainMapNo))
			{
				guidmap.DQMapMode = DQMAP.DQMAP_DUNGEON_NOMAP;
			}
			else
			{
				guidmap.DQMapMode = DQMAP.DQMAP_DUNGEON;
			}
		}
		else if (guidmap.CheckOpenFieldMap(nowMainMapNo))
		{
			guidmap.DQMapMode = DQMAP.DQMAP_FIELD;
			if (worldview_2.IsBird_2() || ship_ctrl2.IsShipCtrl_2() || dq_mapinfo.IsCheckFieldShip(nowMainMapNo) || dq_mapinfo.IsCheckFieldTaka(nowMainMapNo))
			{
				guidmap.DQMapMode = DQMAP.DQMAP_FIELD_TAKA;
			}
			guidmap.DQActiveMap = 1;
		}
		else
		{
			guidmap.DQMapMode = DQMAP.DQMAP_NOMAP;
		}
		// boot_mode 0 overrides the mode picked above and forces a field map (FIELD_TAKA while in
		// bird view or ship control).
		if (boot_mode == 0)
		{
			guidmap.DQMapMode = DQMAP.DQMAP_FIELD;
			guidmap.DQActiveMap = 1;
			if (worldview_2.IsBird_2() || ship_ctrl2.IsShipCtrl_2())
			{
				guidmap.DQMapMode = DQMAP.DQMAP_FIELD_TAKA;
			}
			if (sub_info == GUID_SUBI.GUID_SUBI_HIKARI_KOURO)
			{
				guidmap.DQActiveMap = 0;
			}
			if (sub_info == GUID_SUBI.GUID_SUBI_ANKOKU_TAIJYU)
			{
				guidmap.DQActiveMap = 0;
			}
		}
		// These two checks run after the boot_mode block, so bird view and the world-map event
		// always end with DQActiveMap 0.
		if (worldview_2.IsBird_2())
		{
			guidmap.DQActiveMap = 0;
		}
		if (dq_menu.GetCmdArgInfo().callmode == DQ_CMD.DQ_CMD_WORLD_MAP_EVENT)
		{
			guidmap.DQActiveMap = 0;
		}
		// Only the field modes need the converted world point list.
		switch (guidmap.DQMapMode)
		{
		case DQMAP.DQMAP_TOWN:
			break;
		case DQMAP.DQMAP_DUNGEON:
			break;
		case DQMAP.DQMAP_FIELD:
		case DQMAP.DQMAP_FIELD_TAKA:
			guidmap.SetSaveWorldPoint();
			break;
		case DQMAP.DQMAP_NOMAP:
			break;
		case DQMAP.DQMAP_NONE:
			break;
		}
		guidmap.meInitState = guidmap.eInitState.InitGuidMapEach;
	}
	/// <summary>
	/// Rebuilds save_world_point from the world-position header. Entries are kept when their map
	/// has a name and a positive flag. pos holds CONV_FLDtoGUIDMAP coordinates shifted by
	/// -256/-224, and pos2 holds the type-1 convert_guid_pos result. For a field point (0,0), pos
	/// becomes (-4-256, -18-224) = (-260, -242).
	/// </summary>
	private static void SetSaveWorldPoint()
	{
		guidmap.save_world_point = new WORLDPOS_INFO_CONV[312];
		for (int i = 0; i < guidmap.save_world_point.Length; i++)
		{
			guidmap.save_world_point[i] = new WORLDPOS_INFO_CONV();
		}
		guidmap.save_world_point_num = 0;
		WORLDPOS_INFO[] data = guidmap.p_world_position_info_header.data;
		int dataIndex = 0;
		int j = 0;
		while (j < guidmap.p_world_position_info_header.num)
		{
			// Entries that are skipped still advance dataIndex, so the stored points stay in
			// header order.
			string mapName = dq_mapinfo.GetMapName(data[dataIndex].map_no);
			if (mapName != null && 0 < data[dataIndex].flag)
			{
				WORLDPOS_INFO_CONV point = guidmap.save_world_point[guidmap.save_world_point_num];
				point.flag = data[dataIndex].flag;
				point.map_no = data[dataIndex].map_no;
				point.pos[0] = guidmap.CONV_FLDtoGUIDMAP_X(data[dataIndex].pos[0]) - 256f;
				point.pos[1] = guidmap.CONV_FLDtoGUIDMAP_Y(data[dataIndex].pos[1]) - 224f;
				sceVu0FVECTOR fieldPos = new sceVu0FVECTOR();
				// The header keeps field z in pos[1]; it goes into element 2 (z) of the vector
				// before conversion.
				fieldPos[0] = data[dataIndex].pos[0];
				fieldPos[2] = data[dataIndex].pos[1];
				guidmap.convert_guid_pos((UnityEngine.Vector3)fieldPos, ref point.pos2, 1);
				guidmap.save_world_point_num += 1;
				// Stops after 312 stored points so the next write cannot go past the array.
				if (312 <= guidmap.save_world_point_num)
				{
					Debug.LogError("OVER!!!!!!!!!!!!!!!!!!!!!!!!!\n");
					break;
				}
			}
			j++;
			dataIndex++;
		}
	}
	/// <summary>
	/// Reruns InitGuidMapEach when it has not run yet or when a non-default boot_mode or sub_info
	/// is given. It then plays a system sound and creates the GUIMap UI for the current mode and
	/// entrance.
	/// </summary>
	public static void InitGuidMap(dqCScene scene, mgCStack read_stack, int tex_block, int boot_mode, GUID_SUBI sub_info = GUID_SUBI.GUID_SUBI_NONE)
	{
		UIDebug.Log("InitGuidMap() boot_mode=" + boot_mode + ", sub_info=" + sub_info);
		if (guidmap.meInitState < guidmap.eInitState.InitGuidMapEach || boot_mode != -1 || sub_info != GUID_SUBI.GUID_SUBI_NONE)
		{
			guidmap.InitGuidMapEach(scene, boot_mode, sub_info);
		}
		guidmap.DQMapScene = scene;
		CCharacter2 controlChara = guidmap.DQMapScene.GetControlChara();
		// No sound when check_nomap reports a missing map; otherwise the sound depends on whether
		// a controlled character exists.
		if (guidmap.check_nomap(guidmap.DQMapMode) != 0)
		{
		}
		else if (controlChara)
		{
			dq_sound.SystemSePlay(31);
		}
		else
		{
			dq_sound.SystemSePlay(0);
		}
		guidmap.meInitState = guidmap.eInitState.InitGuidMap;
		GUIMapMode gMapMode = GUIMap.gMapMode;
		GUIMapEntrance gMapEntrance = GUIMap.gMapEntrance;
		GUIMapWorld.FadeFuncion preFunc = null;
		GUIMapWorld.FadeFuncion postFunc = null;
		// When the map is opened from an item, the field tool UI is disabled before the map fade
		// and enabled again afterwards.
		if (GUIMap.gMapEntrance == GUIMapEntrance.Item)
		{
			preFunc = new GUIMapWorld.FadeFuncion(StateFlowBaseTemplate<FieldTool, FieldToolStatus>.Get().DisableFieldToolUI);
			postFunc = new GUIMapWorld.FadeFuncion(StateFlowBaseTemplate<FieldTool, FieldToolStatus>.Get().EnableFieldToolUI);
		}
		GUIMap.Create(gMapMode, gMapEntrance, preFunc, postFunc);
	}
	/// <summary>
	/// On foot, outside bird view, the player plays the "地図見" motion, or the stand motion while
	/// holding a torch. When riding, both the character and the ride object get the stand motion.
	/// Bird view changes nothing.
	/// </summary>
	public static void SetMapMotion()
	{
		CCharacter2 controlChara = guidmap.DQMapScene.GetControlChara();
		if (controlChara)
		{
			if (!ride_obj.IsRideMode() && !worldview_2.IsBird_2())
			{
				if (!dq_ctrl.HaveTorch())
				{
					controlChara.SetMotion("地図見", MTN.NO_LOOP | MTN.NO_INT);
				}
				else
				{
					controlChara.SetMotion(dq_ctrl.GetStandMotion(guidmap.DQMapScene), MTN.NO_LOOP | MTN.NO_INT);
				}
			}
			else if (ride_obj.IsRideMode())
			{
				if (controlChara)
				{
					controlChara.SetMotion(dq_ctrl.GetStandMotion(guidmap.DQMapScene), MTN.PLAY);
				}
				ride_obj.SetRideObjectMotion(guidmap.DQMapScene, dq_ctrl.GetStandMotion(guidmap.DQMapScene));
			}
		}
	}
	/// <summary>
	/// Restores the stand motion only on foot outside bird view, matching the case where
	/// SetMapMotion changed it.
	/// </summary>
	public static void ResetMapMotion()
	{
		CCharacter2 controlChara = guidmap.DQMapScene.GetControlChara();
		if (controlChara && !ride_obj.IsRideMode() && !worldview_2.IsBird_2())
		{
			controlChara.SetMotion(dq_ctrl.GetStandMotion(guidmap.DQMapScene), MTN.PLAY);
		}
	}
	/// <summary>
	/// Builds the texture resource path and the icon/info file name for the current map. Town and
	/// non-navi maps use the three-character top name ("menu/navi_frm/{top}_navi.pak"); dungeons
	/// use the full name's map path plus ".nav". A top name "abc" gives the texture
	/// "Texture/GUIMap/navi_abc". Town mode then applies map-specific overrides.
	/// </summary>
	public static void GetLoadFileName(ref string textureName, ref string iconFileName, ref GUIDMAP_INFO pGuidMapInfo)
	{
		Debug.Assert(pGuidMapInfo != null);
		int nowMapNo = dq_mapjump.GetNowMapNo();
		string allName = string.Empty;
		string topName = string.Empty;
		guidmap.GetMapName(ref allName, ref topName, nowMapNo);
		UIDebug.Log(string.Concat(new object[]
		{
			"GetLoadFileName() mapNo=",
			nowMapNo,
			", allName=",
			allName,
			", topName=",
			topName
		}));
		pGuidMapInfo.DQNowMapName = allName;
		pGuidMapInfo.DQNowMapNameTop = topName;
		int openType = guidmap.IsEnableOpenNaviMap(nowMapNo);
		switch (openType)
		{
		case 0:
		case 1:
			iconFileName = string.Format("menu/navi_frm/{0}_navi.pak", topName);
			textureName = topName;
			break;
		case 2:
		{
			string fileName = string.Empty;
			dq_mapinfo.GetMapPath(out fileName, allName);
			iconFileName = fileName + ".nav";
			textureName = allName;
			break;
		}
		}
		textureName = string.Format("Texture/GUIMap/navi_{0}", textureName);
		if (guidmap.DQMapMode == DQMAP.DQMAP_TOWN)
		{
			guidmap.GetLoadFileSpecific(ref textureName, ref iconFileName, allName, topName);
		}
	}
	/// <summary>
	/// Appends scenario-dependent suffixes to textureName and swaps iconFileName for particular
	/// maps. The checks run in sequence, so a map matching several rules gets each change in turn.
	/// </summary>
	private static void GetLoadFileSpecific(ref string textureName, ref string iconFileName, string allName, string topName)
	{
		CScenario worldScenario = dq_main.SaveData.Scenario;
		if ("m09i08" == allName)
		{
			textureName += "i08";
			iconFileName = "menu/navi_frm/m09i08_navi.pak";
		}
		if ("m09i01" == allName)
		{
			textureName += "i01";
			iconFileName = "menu/navi_frm/m09i01_navi.pak";
		}
		if (Conversion.strncmp("c02", topName, 3) == 0)
		{
			if (worldScenario.GetChapter(4) < 6)
			{
				textureName += "0";
			}
			else
			{
				textureName += "1";
			}
		}
		if (Conversion.strncmp("c03", topName, 3) == 0)
		{
			if (4 <= worldScenario.GetChapter(11) && worldScenario.GetChapter(16) < 8)
			{
				iconFileName = "menu/navi_frm/c03_3_navi.pak";
				if (guidmap.DQMapMode == DQMAP.DQMAP_TOWN)
				{
					textureName += "1";
				}
			}
			else if (10 <= worldScenario.GetChapter(10) && worldScenario.GetChapter(16) < 8)
			{
				iconFileName = "menu/navi_frm/c03_2_navi.pak";
				if (guidmap.DQMapMode == DQMAP.DQMAP_TOWN)
				{
					textureName += "1";
				}
			}
			else if (guidmap.DQMapMode == DQMAP.DQMAP_TOWN)
			{
				textureName += "0";
			}
		}
		// Uses the same foot polygon rule as IsTownRyujinChange; a switch between layouts clears
		// the read cache so the other info file is parsed.
		if ("m11" == allName)
		{
			int footId = guidmap.get_underfoot_colpoly(guidmap.DQMapScene);
			if (1000 <= footId)
			{
				iconFileName = "menu/navi_frm/m11_01_navi.pak";
				textureName += "b";
				if (guidmap.meTownRyujin != guidmap.eTownRyujin.LOAD)
				{
					guidmap.mInfoReadFinishedMapNo = -1;
				}
                guidmap.meTownRyujin = guidmap.eTownRyujin.LOAD;
			}
			else
			{
				textureName += "a";
				if (guidmap.meTownRyujin != guidmap.eTownRyujin.TOWN)
				{
					guidmap.mInfoReadFinishedMapNo = -1;
				}
				guidmap.meTownRyujin = guidmap.eTownRyujin.TOWN;
			}
		}
		else if (Conversion.strncmp("m11", topName, 3) == 0)
		{
			textureName += "a";
		}
		if (Conversion.strncmp("x01", allName, 3) == 0 && worldScenario.GetChapter(16) == 7)
		{
			iconFileName = "menu/navi_frm/x01_2_navi.pak";
		}
	}
	/// <summary>
	/// topName receives the first three characters of the full map name.
	/// </summary>
	private static void GetMapName(ref string allName, ref string topName, int mapNo)
	{
		allName = dq_mapinfo.GetMapName(mapNo);
		Conversion.strncpy(out topName, allName, 3);
	}
	/// <summary>
	/// Cancels a background read if ReadBGSync reports one, starts a new batch and queues
	/// pac_file_name. The data is fetched later through GetReadBGFile, so tmp_area is not kept.
	/// </summary>
	public static bool InitGuidMapReadBg(string pac_file_name)
	{
		FileBytePtr tmp_area = (FileBytePtr)BytePtr.Null;
		if (file.ReadBGSync())
		{
			file.BreakReadBG();
		}
		file.StartReadBG();
		int size;
		bool result = file.LoadFileBG(pac_file_name, ref tmp_area, out size);
		return result;
	}
	/// <summary>
	/// The result of LoadFileBG is not checked; parsing happens only when GetReadBGFile returns an
	/// entry for the language-specific title.cfg.
	/// </summary>
	public static void ReadTitleInfo()
	{
		FileBytePtr tmp_area = (FileBytePtr)BytePtr.Null;
		lang_func.ConvertLanguageFilePath("menu/title.cfg", out guidmap.pGuidMapInfo.TitleInfoCFG);
		int size;
		if (file.LoadFileBG(guidmap.pGuidMapInfo.TitleInfoCFG, ref tmp_area, out size))
		{
		}
		BG_READ_INFO readBGFile = file.GetReadBGFile(guidmap.pGuidMapInfo.TitleInfoCFG);
		if (readBGFile)
		{
			guidmap.LoadDngNaviTitle((BytePtr)readBGFile.adr, readBGFile.size);
		}
	}
	/// <summary>
	/// Called repeatedly until it returns true. It queues the pack file and returns false while the
	/// data is missing, then parses naviinfo.cfg once per map. On success it reports the active
	/// dungeon texture for playerPos and, when that texture name ends in a digit, appends the digit
	/// to textureName. For a tex_name ending in "2", "...navi_abc" becomes "...navi_abc2".
	/// </summary>
	public static bool ReadNaviInfo(string pack_file_name, UnityEngine.Vector3 playerPos, ref string textureName, ref string dangeonTexName)
	{
		bool finished = false;
		if (guidmap.mInfoReadFinishedMapNo == dq_mapjump.GetNowMapNo())
		{
			UIDebug.Log("ReadNaviInfo() Reading finished skip");
			finished = true;
		}
		// Reads and parses only when ReadBGSync reports false and the map is not already cached.
		if (!file.ReadBGSync() && !finished)
		{
			BG_READ_INFO readBGFile = file.GetReadBGFile(pack_file_name);
			if (!readBGFile)
			{
				guidmap.InitGuidMapReadBg(pack_file_name);
				return false;
			}
			int size = 0;
			// The slot arrays are allocated once and reused; LoadDngNavimapInfo clears them before
			// each parse.
			if (guidmap.dngmap_baseinfo == null)
			{
				guidmap.dngmap_baseinfo = new DNGMAP_BASEINFO[32];
				for (int i = 0; i < guidmap.dngmap_baseinfo.Length; i++)
				{
					guidmap.dngmap_baseinfo[i] = new DNGMAP_BASEINFO();
				}
			}
			if (guidmap.dng_mapjump_info == null)
			{
				guidmap.dng_mapjump_info = new DNG_MAPJUMP_INFO[64];
				for (int j = 0; j < guidmap.dng_mapjump_info.Length; j++)
				{
					guidmap.dng_mapjump_info[j] = new DNG_MAPJUMP_INFO();
				}
			}
			BytePtr packFile = (BytePtr)file.GetPackFile(readBGFile.adr, "naviinfo.cfg", out size);
			if (packFile)
			{
				guidmap.LoadDngNavimapInfo(packFile, size);
				guidmap.mInfoReadFinishedMapNo = dq_mapjump.GetNowMapNo();
				finished = true;
			}
		}
		// Runs on cached calls too, so the active base info is re-chosen from the current player
		// position each time.
		if (finished)
		{
			DNGMAP_BASEINFO nowActiveDngBaseInfo = guidmap.GetNowActiveDngBaseInfo(playerPos);
			Conversion.strcpy(out dangeonTexName, nowActiveDngBaseInfo.tex_name);
			string suffix = nowActiveDngBaseInfo.tex_name.Substring(nowActiveDngBaseInfo.tex_name.Length - 1, 1);
			int digit = 0;
			if (int.TryParse(suffix, out digit))
			{
				textureName += suffix;
			}
			return true;
		}
		return false;
	}
	/// <summary>
	/// Same polling pattern as ReadNaviInfo, for towninfo.cfg. Each parse allocates 32 fresh mark
	/// slots and resets Interior before the script runs.
	/// </summary>
	public static bool ReadTownInfo(string pack_file_name)
	{
		if (guidmap.mInfoReadFinishedMapNo == dq_mapjump.GetNowMapNo())
		{
			UIDebug.Log("ReadTownInfo() Reading finished skip");
			return true;
		}
		if (!file.ReadBGSync())
		{
			BG_READ_INFO readBGFile = file.GetReadBGFile(pack_file_name);
			if (!readBGFile)
			{
				guidmap.InitGuidMapReadBg(pack_file_name);
				return false;
			}
			int size = 0;
			BytePtr packFile = (BytePtr)file.GetPackFile(readBGFile.adr, "towninfo.cfg", out size);
			if (packFile)
			{
				guidmap.pTownMark = new TOWN_MARK_INFO[32];
				for (int i = 0; i < guidmap.pTownMark.Length; i++)
				{
					guidmap.pTownMark[i] = new TOWN_MARK_INFO();
				}
				guidmap.TownMapInfo.Interior = 0;
				guidmap.LoadTownNavimapInfo(packFile, size);
				guidmap.mInfoReadFinishedMapNo = dq_mapjump.GetNowMapNo();
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// Chooses the position the guide map shows for the player and reports whether the map counts
	/// as an interior. Field-taka mode converts world to field coordinates. A map outside the world
	/// field uses its world-position entry, or a fixed default when none exists, and sets interior
	/// to 1.
	/// </summary>
	public static void SetSpecificPlayerPos(ref UnityEngine.Vector3 playerPos, out int interior)
	{
		int nowMapNo = dq_mapjump.GetNowMapNo();
		// For map 27 in the MEDAL_QUEEN area, the player is placed at the world position of
		// "c04i01" when that entry exists.
		if (dq_mapjump.GetNowMapNo() == 27 && dq_fieldmap.GetFieldActiveWorldID() == FIELD_AREA.MEDAL_QUEEN)
		{
			WORLDPOS_INFO worldPos = guidmap.GetWORLDPOS_INFO("c04i01");
			if (worldPos)
			{
				playerPos.x = worldPos.pos[0];
				playerPos.z = worldPos.pos[1];
			}
		}
		if (guidmap.DQMapMode == DQMAP.DQMAP_FIELD_TAKA)
		{
			dq_fieldmap.convert_pos_world2field(ref playerPos, playerPos);
			guidmap.pGuidMapInfo.guid_chr_pos = playerPos;
			interior = 0;
		}
		else if (!dq_mapinfo.IsCheckWorldField(nowMapNo))
		{
			mg_calc.mgSET_VECTOR4(out playerPos, 32109f, 600f, -25634f, 1f);
			string mapName = dq_mapinfo.GetMapName(nowMapNo);
			WORLDPOS_INFO mapWorldPos = guidmap.GetWORLDPOS_INFO(mapName);
			if (mapWorldPos)
			{
				playerPos.x = mapWorldPos.pos[0];
				playerPos.z = mapWorldPos.pos[1];
			}
			// Short flag 88 picks one of four fixed points; a value of 2 gives (-28800, 21200).
			if (mapName != null && mapName == "s50i02")
			{
				UnityEngine.Vector2[] s50Positions = new UnityEngine.Vector2[]
				{
					new UnityEngine.Vector2(-36742f, 18800f),
					new UnityEngine.Vector2(-33200f, 23200f),
					new UnityEngine.Vector2(-28800f, 21200f),
					new UnityEngine.Vector2(-34798f, 26610f)
				};
				playerPos.x = s50Positions[dq_main.SaveData.GetShortFlag(88)][0];
				playerPos.z = s50Positions[dq_main.SaveData.GetShortFlag(88)][1];
			}
			interior = 1;
		}
		else
		{
			interior = 0;
		}
	}
	/// <summary>
	/// Returns true when the "m11" layout picked from the foot polygon differs from the one
	/// recorded, updates the record and clears the read cache so the next read parses again. Any
	/// other map returns false.
	/// </summary>
	public static bool IsTownRyujinChange(int now_map_no)
	{
		bool result = false;
		string mapName = string.Empty;
		mapName = dq_mapinfo.GetMapName(now_map_no);
		if ("m11" == mapName)
		{
			int footId = guidmap.get_underfoot_colpoly(guidmap.DQMapScene);
			if (1000 <= footId)
			{
				if (guidmap.meTownRyujin != guidmap.eTownRyujin.LOAD)
				{
					result = true;
				}
				guidmap.meTownRyujin = guidmap.eTownRyujin.LOAD;
			}
			else
			{
				if (guidmap.meTownRyujin != guidmap.eTownRyujin.TOWN)
				{
					result = true;
				}
				guidmap.meTownRyujin = guidmap.eTownRyujin.TOWN;
			}
		}
		if (result)
		{
			guidmap.mInfoReadFinishedMapNo = -1;
		}
		return result;
	}
	/// <summary>
	/// Returns false and leaves both outputs alone when field flag 0 is clear. Otherwise it starts
	/// from the saved ship position, records it for IsShipPosChange, and applies overrides by
	/// ship_func_name and by current map number; later matches overwrite earlier ones. Map 26
	/// selects iconData[4], and the all-map result is then about (135.8, -35.6): CONV_X gives
	/// 135.8, and CONV_Y gives -31.6, minus 4.
	/// </summary>
	public static bool GetShipPos(ref UnityEngine.Vector3 pos_all, ref UnityEngine.Vector3 pos_big)
	{
		bool hasShip = field_sub.CheckFieldFlag(0);
		if (!hasShip)
		{
			return hasShip;
		}
		UnityEngine.Vector3 shipPosAll = dq_main.SaveData.UserData.ShipPosition;
		UnityEngine.Vector3 shipPosBig = dq_main.SaveData.UserData.ShipPosition;
		guidmap.mShipOldPos = shipPosBig;
		UIDebug.Log("GetShipPos() shp_big=" + shipPosBig);
		int nowMapNo = dq_mapjump.GetNowMapNo();
		MOVE_ICON_DATA[] iconData = new MOVE_ICON_DATA[]
		{
			new MOVE_ICON_DATA
			{
				x = -10912.3f,
				z = 7719.2f
			},
			new MOVE_ICON_DATA
			{
				x = 12365.8f,
				z = -4523.9f
			},
			new MOVE_ICON_DATA
			{
				x = 36096f,
				z = -16945f
			},
			new MOVE_ICON_DATA
			{
				x = 13869.1f,
				z = -25014.2f
			},
			new MOVE_ICON_DATA
			{
				x = 32087.3f,
				z = -2894.0996f
			}
		};
		MOVE_ICON_NAME[] iconNames = new MOVE_ICON_NAME[]
		{
			new MOVE_ICON_NAME
			{
				name = "ship_landc04",
				data_map = 1,
				data_big = 1
			},
			default(MOVE_ICON_NAME)
		};
		MOVE_ICON_IDNO[] iconIds = new MOVE_ICON_IDNO[]
		{
			new MOVE_ICON_IDNO
			{
				idno = 258,
				data_map = 2,
				data_big = 2
			},
			new MOVE_ICON_IDNO
			{
				idno = 259,
				data_map = 2,
				data_big = 2
			},
			new MOVE_ICON_IDNO
			{
				idno = 262,
				data_map = 3,
				data_big = 3
			},
			new MOVE_ICON_IDNO
			{
				idno = 285,
				data_map = 3,
				data_big = 3
			},
			new MOVE_ICON_IDNO
			{
				idno = 26,
				data_map = 4,
				data_big = 4
			},
			new MOVE_ICON_IDNO
			{
				idno = 34,
				data_map = 4,
				data_big = 4
			},
			new MOVE_ICON_IDNO
			{
				idno = 42,
				data_map = 4,
				data_big = 4
			},
			new MOVE_ICON_IDNO
			{
				idno = 43,
				data_map = 4,
				data_big = 4
			},
			new MOVE_ICON_IDNO
			{
				idno = 210,
				data_map = 4,
				data_big = 4
			},
			new MOVE_ICON_IDNO
			{
				idno = 292,
				data_map = 4,
				data_big = 4
			},
			new MOVE_ICON_IDNO
			{
				idno = -1
			}
		};
		for (int i = 0; iconNames[i].name != null; i++)
		{
			MOVE_ICON_NAME iconName = iconNames[i];
			if (dq_main_mapjump.ship_func_name == iconName.name)
			{
				if (0 <= iconName.data_map)
				{
					shipPosAll.x = iconData[iconName.data_map].x;
					shipPosAll.z = iconData[iconName.data_map].z;
				}
				if (0 <= iconName.data_big)
				{
					shipPosBig.x = iconData[iconName.data_big].x;
					shipPosBig.z = iconData[iconName.data_big].z;
				}
			}
		}
		for (int j = 0; iconIds[j].idno >= 0; j++)
		{
			MOVE_ICON_IDNO iconId = iconIds[j];
			if (nowMapNo == iconId.idno)
			{
				if (0 <= iconId.data_map)
				{
					shipPosAll.x = iconData[iconId.data_map].x;
					shipPosAll.z = iconData[iconId.data_map].z;
				}
				if (0 <= iconId.data_big)
				{
					shipPosBig.x = iconData[iconId.data_big].x;
					shipPosBig.z = iconData[iconId.data_big].z;
				}
			}
		}
		// The guide-map y comes from field z and is lowered by 4; z is zeroed because the output
		// is a 2D screen position.
		UnityEngine.Vector3 guidAll = new UnityEngine.Vector3(guidmap.CONV_FLDtoGUIDMAP_X(shipPosAll.x), 0f, guidmap.CONV_FLDtoGUIDMAP_Y(shipPosAll.z));
		guidAll.y = guidAll.z - 4f;
		guidAll.z = 0f;
		UnityEngine.Vector3 guidBig = new UnityEngine.Vector3();
		int[] guidPos = new int[2];
		guidmap.convert_guid_pos(shipPosBig, ref guidPos, 1);
		guidBig.x = guidPos[0];
		// The big-map y is shifted up by 12 after the type-1 conversion.
		guidBig.y = guidPos[1] - 12f;
		pos_all = guidAll;
		pos_big = guidBig;
		UIDebug.Log("GetShipPos() tmp_big=" + guidBig);
		return hasShip;
	}
	/// <summary>
	/// Compares against the last recorded position with exact Vector3 equality and records the new
	/// one. Because GetShipPos also records, calling it resets this baseline.
	/// </summary>
	public static bool IsShipPosChange()
	{
		bool result = false;
		UnityEngine.Vector3 shipPosition = dq_main.SaveData.UserData.ShipPosition;
		if (!guidmap.mShipOldPos.Equals(shipPosition))
		{
			guidmap.mShipOldPos = shipPosition;
			result = true;
		}
		return result;
	}
	public static bool IsHikariKouro()
	{
		return (guidmap.DQMapSubInfo & 1) != 0;
	}
	public static bool IsAnkokuTaijyu()
	{
		return (guidmap.DQMapSubInfo & 2) != 0;
	}
	/// <summary>
	/// Only the field modes track the dog. With short flag 28 at 0, the position comes from the
	/// moving route, or from scene character 1501 when present. The stored value is then converted
	/// from world to field coordinates in place.
	/// </summary>
	public static void SetBlackDogPos()
	{
		if (guidmap.DQMapMode != DQMAP.DQMAP_FIELD && guidmap.DQMapMode != DQMAP.DQMAP_FIELD_TAKA)
		{
			return;
		}
		if (dq_main.SaveData.GetShortFlag(28) == 0)
		{
			guidmap.GetBlackDogPos(out guidmap.pGuidMapInfo.black_dog_p);
			int sceneCharaID = guidmap.DQMapScene.GetVillagerMan().GetSceneCharaID(1501);
			CCharacter2 character = guidmap.DQMapScene.GetCharacter(sceneCharaID);
			if (character)
			{
				guidmap.pGuidMapInfo.black_dog_p = character.GetPosition();
			}
		}
		dq_fieldmap.convert_pos_world2field(ref guidmap.pGuidMapInfo.black_dog_p, guidmap.pGuidMapInfo.black_dog_p);
	}
	/// <summary>
	/// Always refreshes the position first, so the comparison sees this frame's value; the old
	/// position is updated whether or not it changed.
	/// </summary>
	public static bool IsBlackDogPosChange()
	{
		bool result = false;
		guidmap.SetBlackDogPos();
		if (!guidmap.mBlackDogOldPos.Equals(guidmap.pGuidMapInfo.black_dog_p))
		{
			result = true;
		}
		guidmap.mBlackDogOldPos = guidmap.pGuidMapInfo.black_dog_p;
		return result;
	}
	/// <summary>
	/// Returns -1 with both outputs at 0,0 when bit 2 is off. Otherwise it returns short flag 28
	/// and, for ids 0 to 3, fills the all-map (type 0) and big-map (type 1) positions. z of the
	/// outputs is never written.
	/// </summary>
	public static int GetAnkokuTaijyuPos(ref UnityEngine.Vector3 pos_all, ref UnityEngine.Vector3 pos_big)
	{
		int posId = -1;
		int[] allPos = new int[2];
		int[] bigPos = new int[2];
		if (guidmap.IsAnkokuTaijyu())
		{
			posId = dq_main.SaveData.GetShortFlag(28);
			if (posId <= 3)
			{
				int type = 0;
				guidmap.check_ankoku_taijyu_position(allPos, posId, type);
				type = 1;
				guidmap.check_ankoku_taijyu_position(bigPos, posId, type);
			}
		}
		pos_all.x = allPos[0];
		pos_all.y = allPos[1];
		pos_big.x = bigPos[0];
		pos_big.y = bigPos[1];
		return posId;
	}
	/// <summary>
	/// Rotates the player position by ActiveHoseiMat and adds the same correction angle to the Y
	/// rotation, wrapped by mgAngleLimit; it does nothing for maps without a table entry.
	/// </summary>
	public static void SetActiveHosei(ref UnityEngine.Vector3 player_pos, ref UnityEngine.Vector3 player_rot)
	{
		if (guidmap.pActiveHosei)
		{
			mg_calc.mgApplyMatrixW1(out player_pos, guidmap.ActiveHoseiMat, player_pos);
			player_rot.y = mg_calc.mgAngleLimit(guidmap.pActiveHosei.hosei_r + player_rot.y);
		}
	}
	public static void ExitGuidMap()
	{
		mloop.SetFontNaviMapMode(false);
		mloop.InitFontTexSet(1);
	}
	/// <summary>
	/// The result depends only on whether the touch map window is open: 0 while it is open, 1
	/// otherwise.
	/// </summary>
	public static int GuidMapKey(int skey, int pkey)
	{
		bool mapWindowOpened = TouchGameUtility.mapWindowOpened;
		if (mapWindowOpened)
		{
			return 0;
		}
		return 1;
	}
	/// <summary>
	/// Only DQMAP_NOMAP draws anything here, namely the first analyzed menu message.
	/// </summary>
	public static void GuidMapDraw()
	{
		switch (guidmap.DQMapMode)
		{
		case DQMAP.DQMAP_NONE:
			break;
		case DQMAP.DQMAP_NOMAP:
			guidmap.draw_nomap();
			break;
		case DQMAP.DQMAP_TOWN:
			break;
		case DQMAP.DQMAP_DUNGEON:
			break;
		case DQMAP.DQMAP_FIELD:
		case DQMAP.DQMAP_FIELD_TAKA:
			break;
		default:
			break;
		}
	}
	/// <summary>
	/// Returns true whenever the save-flag table has an entry for map_no, judging by the first
	/// matching entry. It returns false when the table is not loaded or has no such entry.
	/// </summary>
	public static bool CheckOpenNaviMap(int map_no)
	{
		if (!guidmap.p_navi_svflag_info_head)
		{
			return false;
		}
		for (int i = 0; i < guidmap.p_navi_svflag_info_head.num; i++)
		{
			_NAVI_SAVEFLAG_INFO info = guidmap.p_navi_svflag_info_head.data[i];
			if (info.map_no == map_no)
			{
				bool open = false;
				if (info.flag_id < 0)
				{
					open = true;
				}
				else
				{
					open = true;
				}
				string mapName = dq_mapinfo.GetMapName(map_no);
				if (mapName != null && Conversion.strncmp(mapName, "c05", 3) == 0)
				{
					return true;
				}
				return open;
			}
		}
		return false;
	}
	/// <summary>
	/// True when any of the field, ship, bird or taka checks holds for the map or for the current
	/// control state.
	/// </summary>
	public static bool CheckOpenFieldMap(int map_no)
	{
		return dq_mapinfo.IsCheckField(map_no) || ship_ctrl2.IsShipCtrl_2() || worldview_2.IsBird_2() || dq_mapinfo.IsBirdArea(map_no) || dq_mapinfo.IsCheckFieldShip(map_no) || dq_mapinfo.IsCheckFieldTaka(map_no);
	}
	/// <summary>
	/// Returns 1 for maps in the town list, 2 for the dungeon list and 0 otherwise. The town list
	/// is searched first, so a map in both lists counts as a town.
	/// </summary>
	public static int IsEnableOpenNaviMap(int map_no)
	{
		if (guidmap.p_navi_opentown_head)
		{
			for (int i = 0; i < guidmap.p_navi_opentown_head.num; i++)
			{
				if (map_no == guidmap.p_navi_opentown_head.data[i])
				{
					return 1;
				}
			}
		}
		if (guidmap.p_navi_opendng_head)
		{
			for (int j = 0; j < guidmap.p_navi_opendng_head.num; j++)
			{
				if (map_no == guidmap.p_navi_opendng_head.data[j])
				{
					return 2;
				}
			}
		}
		return 0;
	}
	/// <summary>
	/// Loads the three tables one after another into the same buffer, moving the pointer past each
	/// file so the next one lands behind it. A file that fails to load leaves its header null.
	/// </summary>
	public static void LoadNaviMapInfoFile(FileBytePtr read_buff, mgCStack stack)
	{
		guidmap.p_navi_svflag_info_head = null;
		guidmap.p_navi_opentown_head = null;
		guidmap.p_navi_opendng_head = null;
		int size;
		if (file.LoadFile2("bin/navi_flg.bin", ref read_buff, out size))
		{
			guidmap.p_navi_svflag_info_head = new _NAVI_SAVEFLAG_INFO_HEAD((BytePtr)read_buff);
			read_buff.byteptr += size;
		}
		if (file.LoadFile2("bin/navi_town.bin", ref read_buff, out size))
		{
			guidmap.p_navi_opentown_head = new _NAVI_OPENNMAP_HEAD((BytePtr)read_buff);
			read_buff.byteptr += size;
		}
		if (file.LoadFile2("bin/navi_dng.bin", ref read_buff, out size))
		{
			guidmap.p_navi_opendng_head = new _NAVI_OPENNMAP_HEAD((BytePtr)read_buff);
			read_buff.byteptr += size;
		}
	}
	/// <summary>
	/// Returns 1 only in the field modes when user data exists and item 343 is not held; every
	/// other case returns 0.
	/// </summary>
	public static int check_nomap(DQMAP mode)
	{
		if (mode != DQMAP.DQMAP_FIELD && mode != DQMAP.DQMAP_FIELD_TAKA)
		{
			return 0;
		}
		CUserData userData = dq_main.SaveData.UserData;
		if (userData && userData.IsHaveItem(343) < 1)
		{
			return 1;
		}
		return 0;
	}
	public static void InitBlackDog()
	{
		guidmap.BlackDogIndex = 0;
	}
	/// <summary>
	/// 300 steps per route segment over 8 segments. When the index reaches 2400, 2400/300 = 8 &gt;
	/// 7, so it wraps to 0.
	/// </summary>
	public static void StepBlackDog()
	{
		guidmap.BlackDogIndex++;
		if (guidmap.BlackDogIndex / 300 > 7)
		{
			guidmap.BlackDogIndex = 0;
		}
	}
	/// <summary>
	/// Interpolates linearly from route[segment-1] to route[segment], with segment 0 starting from
	/// route[7]; y is fixed at 4400. Index 450 gives segment 1 at rate 0.5, so the position is
	/// (-8000, 4400, -12000). StepBlackDog keeps segment at 7 or below, so entries 8 to 10 are not
	/// reached.
	/// </summary>
	public static int GetBlackDogPos(out UnityEngine.Vector3 pos)
	{
		UnityEngine.Vector2[] route = new UnityEngine.Vector2[]
		{
			new UnityEngine.Vector2(0f, -12000f),
			new UnityEngine.Vector2(-16000f, -12000f),
			new UnityEngine.Vector2(-16000f, 20000f),
			new UnityEngine.Vector2(0f, 16000f),
			new UnityEngine.Vector2(16000f, -12000f),
			new UnityEngine.Vector2(32000f, -12000f),
			new UnityEngine.Vector2(32000f, 40000f),
			new UnityEngine.Vector2(16000f, 40000f),
			new UnityEngine.Vector2(0f, 0f),
			new UnityEngine.Vector2(0f, 0f),
			new UnityEngine.Vector2(0f, 0f)
		};
		int segment = guidmap.BlackDogIndex / 300;
		int prevSegment = segment - 1;
		if (prevSegment < 0)
		{
			prevSegment = 7;
		}
		float rate = (guidmap.BlackDogIndex % 300) / 300f;
		pos.x = (route[segment].x - route[prevSegment].x) * rate + route[prevSegment].x;
		pos.y = 4400f;
		pos.z = (route[segment].y - route[prevSegment].y) * rate + route[prevSegment].y;
		return segment;
	}
	/// <summary>
	/// Linear map of field x onto the guide map: x = 0 gives -4, and x = 56000 gives -4 + 244 =
	/// 240.
	/// </summary>
	public static float CONV_FLDtoGUIDMAP_X(float _x)
	{
		return -4f + _x / 112000f * 488f;
	}
	/// <summary>
	/// Linear map of field z: z = 0 gives -18, and z = 44000 gives -18 + 207 = 189.
	/// </summary>
	public static float CONV_FLDtoGUIDMAP_Y(float _z)
	{
		return -18f + _z / 88000f * 414f;
	}
	public static short GetSaveWorldPointNum
	{
		get
		{
			return guidmap.save_world_point_num;
		}
	}
	public static DQMAP GetDQMapMode
	{
		get
		{
			return guidmap.DQMapMode;
		}
	}
	public static DNGMAP_TITLE DngTitleInfo
	{
		get
		{
			return guidmap.dng_title_info;
		}
	}
	public static float DngCurRotOffset
	{
		get
		{
			return guidmap.dng_cur_rot_offset;
		}
	}
	public static float DngMapjumpInfoNum
	{
		get
		{
			return guidmap.dng_mapjump_info_num;
		}
	}
	public static sbyte GetDQActiveMap()
	{
		return guidmap.DQActiveMap;
	}
	public static int GetBlackDogIndex()
	{
		return guidmap.BlackDogIndex;
	}
	public static TOWNMAP_INFO GetTownMapInfo
	{
		get
		{
			return guidmap.TownMapInfo;
		}
	}
	public static sbyte GetTownMarkNum
	{
		get
		{
			return guidmap.TownMarkNum;
		}
	}
	/// <summary>
	/// Returns null past the end of the array; pTownMark must already have been allocated by
	/// ReadTownInfo.
	/// </summary>
	public static TOWN_MARK_INFO GetTownMarkInfo(int index)
	{
		if (index >= guidmap.pTownMark.Length)
		{
			return null;
		}
		return guidmap.pTownMark[index];
	}
	/// <summary>
	/// The last valid index returns the sentinel, whose name is null.
	/// </summary>
	public static TOWN_NAVI_MARKINFO GetTownNaviMarkInfo(int town_mark_id)
	{
		if (town_mark_id >= guidmap.navimark_table.Length)
		{
			return null;
		}
		return guidmap.navimark_table[town_mark_id];
	}
	/// <summary>
	/// Only the first dng_mapjump_info_num entries hold parsed data; later slots keep earlier or
	/// default values.
	/// </summary>
	public static DNG_MAPJUMP_INFO GetDngMapjumpInfo(int index)
	{
		if (index >= guidmap.dng_mapjump_info.Length)
		{
			return null;
		}
		return guidmap.dng_mapjump_info[index];
	}
	public static int GetLengthToDngMapjumpCursor()
	{
		return guidmap.dng_mapjump_cursor.GetLength(1);
	}
	public static short GetDngMapjumpCursor(int id, int index)
	{
		return guidmap.dng_mapjump_cursor[id, index];
	}
	public static string GetDngMapjumpCurStr(int id)
	{
		return guidmap.dng_mapjump_cur_str[id];
	}
	public static WORLDPOS_INFO_CONV[] GetSaveWorldPoint()
	{
		return guidmap.save_world_point;
	}
	/// <summary>
	/// Like the other projection tags, it is applied only while is_enable_navimap_proj allows it,
	/// that is while ResetProj is 0 or 2.
	/// </summary>
	private static int _TOWN_SCALE(SPI_STACK st, int n)
	{
		if (!guidmap.is_enable_navimap_proj())
		{
			return 1;
		}
		guidmap.TownMapInfo.TownDbgScale = strinput.spiGetStackFloat(st++);
		return 1;
	}
	private static int _TOWN_POS(SPI_STACK st, int n)
	{
		if (!guidmap.is_enable_navimap_proj())
		{
			return 1;
		}
		guidmap.TownMapInfo.TownDbgPos = strinput.spiGetStackVector(st);
		return 1;
	}
	private static int _TOWN_ROT(SPI_STACK st, int n)
	{
		if (!guidmap.is_enable_navimap_proj())
		{
			return 1;
		}
		guidmap.TownMapInfo.TownDbgRot = strinput.spiGetStackVector(st);
		return 1;
	}
	private static int _TOWN_CAMPOS(SPI_STACK st, int n)
	{
		if (!guidmap.is_enable_navimap_proj())
		{
			return 1;
		}
		guidmap.TownMapInfo.TownCamPos = strinput.spiGetStackVector(st);
		return 1;
	}
	private static int _TOWN_CAMREF(SPI_STACK st, int n)
	{
		if (!guidmap.is_enable_navimap_proj())
		{
			return 1;
		}
		guidmap.TownMapInfo.TownCamRef = strinput.spiGetStackVector(st);
		return 1;
	}
	private static int _TOWN_CAMPROJ(SPI_STACK st, int n)
	{
		if (!guidmap.is_enable_navimap_proj())
		{
			return 1;
		}
		// With an n of 2 or more, the field of view is first passed through FovChangeDeg with the
		// given factor.
		float fov = strinput.spiGetStackFloat(st++);
		if (n >= 2)
		{
			fov = mg_draw.FovChangeDeg(fov, 1.0714285f);
		}
		guidmap.TownMapInfo.TownDebugFov = fov;
		return 1;
	}
	/// <summary>
	/// Opens a sub-map section. ResetProj becomes 1 before the name check, so the projection tags
	/// after a MAP tag for another map are ignored. For the current map it sets the interior
	/// position, an optional rotation and ResetProj 2, which lets the following tags apply again.
	/// </summary>
	private static int _TOWN_SUBMAP(SPI_STACK st, int n)
	{
		string mapName = strinput.spiGetStackString(st++);
		if (mapName == null)
		{
			return 0;
		}
		guidmap.TownMapInfo.ResetProj = 1;
		if (guidmap.pGuidMapInfo.DQNowMapName != mapName)
		{
			return 0;
		}
		guidmap.pGuidMapInfo.guid_chr_pos = strinput.spiGetStackVector(st);
		// Moves st past the three vector components just read.
		st += 3;
		guidmap.mInteriorPos = guidmap.pGuidMapInfo.guid_chr_pos;
		if (n >= 5)
		{
			guidmap.TownMapInfo.SubRot = strinput.spiGetStackFloat(st++);
			// Degrees to radians, so 90 becomes about 1.5708 before wrapping.
			guidmap.TownMapInfo.SubRot = mg_calc.mgAngleLimit(guidmap.TownMapInfo.SubRot * 0.017453292f);
		}
		guidmap.TownMapInfo.Interior = 1;
		guidmap.TownMapInfo.ResetProj = 2;
		return 1;
	}
	/// <summary>
	/// Writes into slot TownMarkNum. An unknown mark name leaves id -1 without advancing the count,
	/// so that slot is reused. A string second argument sets the label; otherwise two ints are
	/// stored shifted by 256/224, so "church" at (300, 200) gives id 6 and xy (44, -24).
	/// </summary>
	private static int _TOWN_MARK(SPI_STACK st, int n)
	{
		TOWN_MARK_INFO mark = guidmap.pTownMark[guidmap.TownMarkNum];
		mark.id = -1;
		string markName = strinput.spiGetStackString(st++);
		if (markName == null)
		{
			return 0;
		}
		for (int i = 0; guidmap.navimark_table[i].name != null; i++)
		{
			if (markName == guidmap.navimark_table[i].name)
			{
				mark.id = i;
				break;
			}
		}
		if (mark.id < 0)
		{
			return 0;
		}
		mark.name = string.Empty;
		if (st.type == SPI.FSTRING)
		{
			string name = strinput.spiGetStackString(st++);
			mark.name = name;
		}
		else
		{
			mark.xy[0] = strinput.spiGetStackInt(st++) - 256;
			mark.xy[1] = strinput.spiGetStackInt(st++) - 224;
		}
		guidmap.TownMarkNum++;
		return 1;
	}
	/// <summary>
	/// Applies only to the current map, and only when the foot id equals the one
	/// GetNowActiveDngBaseInfo last saved. It then fixes the player's guide position to the given
	/// vector.
	/// </summary>
	private static int _TOWN_SP_FOOT(SPI_STACK st, int n)
	{
		string mapName = strinput.spiGetStackString(st++);
		if (mapName == null)
		{
			return 0;
		}
		if (guidmap.pGuidMapInfo.DQNowMapName != mapName)
		{
			return 0;
		}
		int footId = strinput.spiGetStackInt(st++);
		if (footId == guidmap.guidmap_now_foot_id)
		{
			guidmap.TownMapInfo.TownOrderPositionFlag = true;
			guidmap.TownMapInfo.TownOrderPosition = strinput.spiGetStackVector(st);
			st += 3;
			guidmap.pGuidMapInfo.guid_chr_pos = guidmap.TownMapInfo.TownOrderPosition;
		}
		return 1;
	}
	/// <summary>
	/// An integer is taken as degrees and converted to radians; a float is stored as given.
	/// </summary>
	private static int _TOWN_NORTH(SPI_STACK st, int n)
	{
		switch (st.type)
		{
		case SPI.INT:
		{
			int deg = strinput.spiGetStackInt(st++);
			guidmap.TownMapInfo.MapNorthRot = mg_calc.mgAngleLimit(deg * 0.017453292f);
			break;
		}
		case SPI.FLOAT:
			guidmap.TownMapInfo.MapNorthRot = strinput.spiGetStackFloat(st++);
			break;
		}
		return 1;
	}
	/// <summary>
	/// Mode 0 stores the vector as given; mode 1 reads three integer degrees and converts each to
	/// radians. Other modes change nothing.
	/// </summary>
	private static int _TOWN_SETMAT(SPI_STACK st, int n)
	{
		int mode = strinput.spiGetStackInt(st++);
		if (mode == 0)
		{
			guidmap.TownMapInfo.TownCompasRot = strinput.spiGetStackVector(st);
		}
		if (mode == 1)
		{
			for (int i = 0; i < 3; i++)
			{
				int deg = strinput.spiGetStackInt(st++);
				guidmap.TownMapInfo.TownCompasRot[i] = mg_calc.mgAngleLimit(deg * 0.017453292f);
			}
		}
		return 1;
	}
	/// <summary>
	/// Consumes one float argument and discards it.
	/// </summary>
	private static int _TOWN_CUR_SC(SPI_STACK st, int n)
	{
		strinput.spiGetStackFloat(st++);
		return 1;
	}
	/// <summary>
	/// For "svf", the save flag is read and its value is discarded.
	/// </summary>
	private static int _TOWN_CHNG_MAP(SPI_STACK st, int n)
	{
		string command = strinput.spiGetStackString(st++);
		if (command == "svf")
		{
			dq_main.SaveData.GetShortFlag(strinput.spiGetStackInt(st++));
		}
		return 1;
	}
	/// <summary>
	/// Resets Interior, ResetProj and the mark count before running the script, since the handlers
	/// only accumulate. Null or empty input returns without resetting anything.
	/// </summary>
	private static void LoadTownNavimapInfo(BytePtr read_adr, int size)
	{
		if (!read_adr || size < 1)
		{
			return;
		}
		guidmap.TownMapInfo.Interior = 0;
		guidmap.TownMapInfo.ResetProj = 0;
		guidmap.TownMarkNum = 0;
		CScriptInterpreter interpreter = new CScriptInterpreter();
		interpreter.SetTag(guidmap.spi_tag_LoadTownNavimapInfo);
		interpreter.SetScript(read_adr, size);
		interpreter.Run();
	}
	/// <summary>
	/// Claims the first free base-info slot and returns 0 when all 32 are used. A string second
	/// argument selects the reference form (texture plus flag check). Otherwise it reads scale x/z
	/// and a center offset, which is rotated by ActiveHoseiMat; with the unit matrix the offset
	/// stays as given.
	/// </summary>
	private static int _NAVIMAP_DNG_INFO(SPI_STACK st, int n)
	{
		guidmap.active_navi_dnginfobase = null;
		for (int i = 0; i < 32; i++)
		{
			if (string.IsNullOrEmpty(guidmap.dngmap_baseinfo[i].tex_name))
			{
				guidmap.active_navi_dnginfobase = guidmap.dngmap_baseinfo[i];
				break;
			}
		}
		if (!guidmap.active_navi_dnginfobase)
		{
			return 0;
		}
		DNGMAP_BASEINFO info = guidmap.active_navi_dnginfobase;
		info.chk_flagtype = 0;
		info.chk_flagval[0] = 0;
		info.in_xyz_flag = 0;
		string tex_name = strinput.spiGetStackString(st++);
		if (st.type == SPI.FSTRING)
		{
			info.tex_name = tex_name;
			info.ref_texture = strinput.spiGetStackString(st++);
			info.chk_flagtype = strinput.spiGetStackInt(st++);
			info.chk_flagval[0] = strinput.spiGetStackInt(st++);
			guidmap.dngmap_base_info_num += 1;
			return 1;
		}
		float scaleX = strinput.spiGetStackFloat(st++);
		float scaleZ = strinput.spiGetStackFloat(st++);
		float x = strinput.spiGetStackFloat(st++);
		float z = strinput.spiGetStackFloat(st++);
		info.tex_name = tex_name;
		info.scale[0] = scaleX;
		info.scale[1] = scaleZ;
		UnityEngine.Vector3 offset = new UnityEngine.Vector3(x, 0f, z);
		mg_calc.mgApplyMatrixW1(out offset, guidmap.ActiveHoseiMat, offset);
		info.center_offset[0] = offset.x;
		info.center_offset[1] = offset.z;
		guidmap.dngmap_base_info_num += 1;
		return 1;
	}
	/// <summary>
	/// Each BORDER replaces the box of the current slot; in_xyz_flag only has to be non-zero for
	/// GetNowActiveDngBaseInfo to test the box.
	/// </summary>
	private static int _NAVIMAP_DNG_BORDER(SPI_STACK st, int n)
	{
		if (!guidmap.active_navi_dnginfobase)
		{
			return 0;
		}
		guidmap.active_navi_dnginfobase.in_xyz_min = strinput.spiGetStackVector(st);
		st += 3;
		guidmap.active_navi_dnginfobase.in_xyz_max = strinput.spiGetStackVector(st);
		st += 3;
		guidmap.active_navi_dnginfobase.in_xyz_flag++;
		return 1;
	}
	private static int _NAVIMAP_SP_FOOT(SPI_STACK st, int n)
	{
		if (!guidmap.active_navi_dnginfobase)
		{
			return 0;
		}
		guidmap.active_navi_dnginfobase.foot_no = strinput.spiGetStackInt(st++);
		guidmap.active_navi_dnginfobase.foot_flag = true;
		return 1;
	}
	/// <summary>
	/// The cursor is given either by name or by index; an unknown name leaves id 0, so "right"
	/// gives 2 and "foo" gives 0. Entries fill dng_mapjump_info in order.
	/// </summary>
	private static int _NAVIMAP_DNG_JUMP_INFO(SPI_STACK st, int n)
	{
		string tex_name = strinput.spiGetStackString(st++);
		int cursorId = 0;
		if (st.type == SPI.FSTRING)
		{
			string cursorName = strinput.spiGetStackString(st++);
			for (int i = 0; guidmap.dng_mapjump_cur_str[i] != null; i++)
			{
				if (cursorName == guidmap.dng_mapjump_cur_str[i])
				{
					cursorId = i;
					break;
				}
			}
		}
		else
		{
			cursorId = strinput.spiGetStackInt(st++);
		}
		int posX = strinput.spiGetStackInt(st++);
		int posY = strinput.spiGetStackInt(st++);
		DNG_MAPJUMP_INFO jumpInfo = guidmap.dng_mapjump_info[guidmap.dng_mapjump_info_num];
		jumpInfo.tex_name = tex_name;
		jumpInfo.id = cursorId;
		jumpInfo.pos[0] = posX;
		jumpInfo.pos[1] = posY;
		guidmap.dng_mapjump_info_num += 1;
		return 1;
	}
	private static int _NAVIMAP_CURS(SPI_STACK st, int n)
	{
		strinput.spiGetStackFloat(st++);
		return 1;
	}
	private static int _NAVIMAP_ROT(SPI_STACK st, int n)
	{
		float deg = strinput.spiGetStackFloat(st++);
		// Degrees to radians: 90 gives about 1.5708, then wrapped by mgAngleLimit.
		guidmap.dng_cur_rot_offset = mg_calc.mgAngleLimit(deg / 180f * 3.1415927f);
		return 1;
	}
	private static int _NAVITITLE(SPI_STACK st, int n)
	{
		if (guidmap.DQMapMode != DQMAP.DQMAP_DUNGEON)
		{
			return 0;
		}
		string texPrefix = strinput.spiGetStackString(st++);
		int lineNo = strinput.spiGetStackInt(st++);
		string title = strinput.spiGetStackString(st++);
		if (texPrefix == null || title == null)
		{
			return 0;
		}
		int titleX = 16;
		int titleY = 18;
		if (n > 3)
		{
			titleX = strinput.spiGetStackInt(st++);
			titleY = strinput.spiGetStackInt(st++);
		}
		if (string.IsNullOrEmpty(guidmap.pGuidMapInfo.DQNowMapName))
		{
			return 0;
		}
		int match = 0;
		string lineTexName = texPrefix + "naviline" + lineNo;
		if (lineTexName == guidmap.p_dngtitle_info.tex_name)
		{
			match = 1;
		}
		else if (lineNo == 0)
		{
			lineTexName = texPrefix + "naviline";
			if (lineTexName == guidmap.p_dngtitle_info.tex_name)
			{
				match = 1;
			}
		}
		if (match != 0)
		{
			Conversion.strcpy(out guidmap.dng_title_info.DisplayName, title);
			guidmap.dng_title_info.x = (short)titleX;
			guidmap.dng_title_info.y = (short)titleY;
		}
		return 1;
	}
	/// <summary>
	/// Town mode only; it matches on the three-character top name, and every match overwrites the
	/// title, with the position defaulting to 26,30.
	/// </summary>
	private static int _NAVITITLE_TOWN(SPI_STACK st, int n)
	{
		if (guidmap.DQMapMode != DQMAP.DQMAP_TOWN)
		{
			return 0;
		}
		string topName = strinput.spiGetStackString(st++);
		string title = strinput.spiGetStackString(st++);
		if (topName == null || title == null)
		{
			return 0;
		}
		int titleX = 26;
		int titleY = 30;
		if (n > 2)
		{
			titleX = strinput.spiGetStackInt(st++);
			titleY = strinput.spiGetStackInt(st++);
		}
		if (string.IsNullOrEmpty(guidmap.pGuidMapInfo.DQNowMapNameTop))
		{
			return 0;
		}
		if (topName == guidmap.pGuidMapInfo.DQNowMapNameTop)
		{
			Conversion.strcpy(out guidmap.dng_title_info.DisplayName, title);
			guidmap.dng_title_info.x = (short)titleX;
			guidmap.dng_title_info.y = (short)titleY;
		}
		return 1;
	}
	/// <summary>
	/// The active base info is chosen before the script runs because _NAVITITLE compares each tag
	/// against it.
	/// </summary>
	private static void LoadDngNaviTitle(BytePtr file, int size)
	{
		CCharacter2 controlChara = mloop.GetMainScene().GetControlChara();
		Debug.AssertMsg(controlChara, "player not exist!", new object[0]);
		UnityEngine.Vector3 position = controlChara.GetPosition();
		guidmap.p_dngtitle_info = guidmap.GetNowActiveDngBaseInfo(position);
		CScriptInterpreter interpreter = new CScriptInterpreter();
		interpreter.SetTag(guidmap.spi_tag_LoadDngNaviTitle);
		interpreter.SetScript(file, size);
		interpreter.Run();
	}
	private static void draw_nomap()
	{
		dq_menu.DqCommand.AnalyzeMes[0].DrawMes();
	}
	/// <summary>
	/// Clears the counters and every tex_name so that all 32 slots are free again. dngmap_baseinfo
	/// must already be allocated, which ReadNaviInfo does before calling.
	/// </summary>
	private static void LoadDngNavimapInfo(BytePtr read_adr, int size)
	{
		if (!read_adr)
		{
			return;
		}
		guidmap.active_navi_dnginfobase = null;
		guidmap.dng_cur_rot_offset = 0f;
		guidmap.dng_mapjump_info_num = 0;
		guidmap.dngmap_base_info_num = 0;
		for (int i = 0; i < 32; i++)
		{
			guidmap.dngmap_baseinfo[i].tex_name = null;
		}
		CScriptInterpreter interpreter = new CScriptInterpreter();
		interpreter.SetTag(guidmap.spi_tag_LoadDngNavimapInfo);
		interpreter.SetScript(read_adr, size);
		interpreter.Run();
	}
	/// <summary>
	/// Casts from 8 units above to 60 below the player, or around the origin with no player. Hits
	/// with an attribute of 1000 or more and an absolute normal y of at least 0.3 qualify, and the
	/// last qualifying hit in the list wins. Returns -1 when none qualify, and 0 when there is no
	/// scene.
	/// </summary>
	private static int get_underfoot_colpoly(dqCScene scene)
	{
		if (!scene)
		{
			return 0;
		}
		CCharacter2 controlChara = scene.GetControlChara();
		UnityEngine.Vector3 top = UnityEngine.Vector3.zero;
		if (controlChara)
		{
			top = controlChara.GetPosition();
		}
		UnityEngine.Vector3 bottom = top;
		bottom.y -= 60f;
		top.y += 8f;
		int result = -1;
		CCPoly poly = new CCPoly();
		List<SortRaycastHit> hits = move.UnityCheckHitsSort(COL_SELECT.CHARA, UNITY_COL_FLAG.Map, bottom, top, COLATR_CHARA_PASS.CTRLCHRONLY);
		for (int i = 0; i < hits.Count; i++)
		{
			poly.Convert(hits[i].hit);
			if ((int)poly.attr.atari >= 1000)
			{
				UnityEngine.Vector3 normal;
				mg_calc.mgVu0Normalize(out normal, poly.normal);
				if (mg_calc.mgAbs(normal[1]) >= 0.3f)
				{
					result = (int)poly.attr.atari;
				}
			}
		}
		return result;
	}
	/// <summary>
	/// Inclusive box test: points exactly on the min or max faces count as inside.
	/// </summary>
	private static bool comp_in_xyz(UnityEngine.Vector3 pos, UnityEngine.Vector3 min, UnityEngine.Vector3 max)
	{
		if (pos.x < min.x)
		{
			return false;
		}
		if (pos.y < min.y)
		{
			return false;
		}
		if (pos.z < min.z)
		{
			return false;
		}
		if (max.x < pos.x)
		{
			return false;
		}
		if (max.y < pos.y)
		{
			return false;
		}
		if (max.z < pos.z)
		{
			return false;
		}
		return true;
	}
	/// <summary>
	/// Switches back to the previous camera only when chng_camera is positive; during the world-map
	/// event it also resets the projection.
	/// </summary>
	public static void guid_reset_cam()
	{
		if (0 < guidmap.chng_camera)
		{
			guidmap.DQMapScene.ChangeActiveCamera(guidmap.DQMapScene.GetBeforeCameraID());
			if (dq_menu.GetCmdArgInfo().callmode == DQ_CMD.DQ_CMD_WORLD_MAP_EVENT)
			{
				dq_main.ChangeProjection(guidmap.DQMapScene);
			}
		}
		guidmap.chng_camera = 0;
	}
	/// <summary>
	/// With exactly one base info that entry wins. Otherwise the first foot-polygon match wins,
	/// then the first box containing pos, and finally slot 0. Only the multi-entry case refreshes
	/// guidmap_now_foot_id. Returns null before ReadNaviInfo has allocated the slots.
	/// </summary>
	public static DNGMAP_BASEINFO GetNowActiveDngBaseInfo(UnityEngine.Vector3 pos)
	{
		if (guidmap.dngmap_baseinfo == null)
		{
			UIDebug.LogWarning("dngmap_baseinfo==null");
			return null;
		}
		DNGMAP_BASEINFO active = null;
		if (guidmap.dngmap_base_info_num == 1)
		{
			active = guidmap.dngmap_baseinfo[0];
		}
		else
		{
			active = null;
			guidmap.guidmap_now_foot_id = guidmap.get_underfoot_colpoly(guidmap.DQMapScene);
			for (int i = 0; i < guidmap.dngmap_base_info_num; i++)
			{
				DNGMAP_BASEINFO info = guidmap.dngmap_baseinfo[i];
				if (info.foot_flag)
				{
					if (info.foot_no == guidmap.guidmap_now_foot_id)
					{
						active = info;
						break;
					}
				}
			}
			if (!active)
			{
				for (int j = 0; j < guidmap.dngmap_base_info_num; j++)
				{
					DNGMAP_BASEINFO info = guidmap.dngmap_baseinfo[j];
					if (info.in_xyz_flag != 0)
					{
						if (guidmap.comp_in_xyz(pos, info.in_xyz_min, info.in_xyz_max))
						{
							active = info;
							break;
						}
					}
				}
			}
		}
		if (!active)
		{
			active = guidmap.dngmap_baseinfo[0];
		}
		return active;
	}
	private static WORLDPOS_INFO GetWORLDPOS_INFO(int map_no)
	{
		if (!guidmap.p_world_position_info_header)
		{
			return null;
		}
		for (int i = 0; i < guidmap.p_world_position_info_header.num; i++)
		{
			WORLDPOS_INFO info = guidmap.p_world_position_info_header.data[i];
			if (map_no == info.map_no)
			{
				return info;
			}
		}
		return null;
	}
	private static bool _guidmap_nomapKey()
	{
		return false;
	}
	private static bool _guidmap_dngKey()
	{
		return false;
	}
	private static bool _guidmap_townKey()
	{
		return false;
	}
	private static bool _guidmap_fieldKey()
	{
		return false;
	}
	/// <summary>
	/// Shifts x by 58000 and z by 42000, scales by 0.032/0.028 and truncates to int. Field (0,0)
	/// gives (1856, 1176). Type 1 also adds 256 minus half of CONV_NAVI_WIDE(false) to x.
	/// </summary>
	private static void convert_guid_pos(UnityEngine.Vector3 pos, ref int[] posi, int type = 0)
	{
		pos.x -= -56000f;
		pos.z -= -40000f;
		pos.x += 2000f;
		pos.z += 2000f;
		posi[0] = (int)(pos.x * 0.032f);
		posi[1] = (int)(pos.z * 0.028f);
		if (type == 1)
		{
			posi[0] += 256 - GUIDMAP_INFO.CONV_NAVI_WIDE(false) / 2;
		}
	}
	/// <summary>
	/// Small state machine driven once per call. Step 1 opens message 9040, stops BGM, loads and
	/// plays the SE pack and starts a 120-call timer. Step 2 counts the timer down and, once it is
	/// 0 and the message has ended, restores reverb, SE and BGM and returns to step 0. It returns 1
	/// while idle or on completion, and 0 in between.
	/// </summary>
	private static int _guidMap_event_key()
	{
		dqCScene scene = dq_menu.GetCmdEnvInfo().GetScene();
		switch (guidmap.pGuidMapInfo.EventProg)
		{
		case 0:
			return 1;
		case 1:
		{
			guidmap.pGuidMapInfo.EventMes.MakeMesWin(9040);
			scene.StopBGM(0);
			scene.InitSeMe();
			scene.LoadSeMePack(guidmap.pGuidMapInfo.EventSpAdr, dq_main.GetSndTempStack(1), SND_PORT.SP);
			SND_ID seMeID = scene.GetSeMeID();
			snd_mngr.sndSePlay(seMeID, 0, 0);
			guidmap.pGuidMapInfo.EventSeTime = 120;
			guidmap.pGuidMapInfo.EventProg++;
			break;
		}
		case 2:
			if (0 < guidmap.pGuidMapInfo.EventSeTime)
			{
				guidmap.pGuidMapInfo.EventSeTime--;
			}
			if (guidmap.pGuidMapInfo.EventSeTime <= 0 && menu_mes.CheckMessageState(guidmap.pGuidMapInfo.EventMes, false, 2) == menu_mes.MES_CHKSTATE.END)
			{
				scene.LoadReverb();
				scene.InitSeMe();
				scene.PlayBGM(0, -1);
				guidmap.pGuidMapInfo.EventMes = null;
				guidmap.pGuidMapInfo.EventProg = 0;
				return 1;
			}
			break;
		}
		return 0;
	}
	/// <summary>
	/// pos_id 0 uses the black dog's position; ids 1 to 3 use the world position of the map at
	/// index pos_id-1 of the name list. Type 0 gives all-map coordinates and type 1 big-map
	/// coordinates. When the map has no world entry, px keeps its incoming values.
	/// </summary>
	private static void check_ankoku_taijyu_position(int[] px, int pos_id, int type)
	{
		if (pos_id == 0)
		{
			if (type == 0)
			{
				px[0] = (int)guidmap.CONV_FLDtoGUIDMAP_X(guidmap.pGuidMapInfo.black_dog_p.x);
				px[1] = (int)guidmap.CONV_FLDtoGUIDMAP_Y(guidmap.pGuidMapInfo.black_dog_p.z);
			}
			else
			{
				guidmap.convert_guid_pos(guidmap.pGuidMapInfo.black_dog_p, ref px, 1);
			}
		}
		else
		{
			string[] mapNames = new string[]
			{
				"s16",
				"x01",
				"x05",
				null
			};
			string mapName = mapNames[pos_id - 1];
			WORLDPOS_INFO worldPos = guidmap.GetWORLDPOS_INFO(mapName);
			if (worldPos)
			{
				if (type == 0)
				{
					px[0] = (int)guidmap.CONV_FLDtoGUIDMAP_X(worldPos.pos[0]);
					px[1] = (int)guidmap.CONV_FLDtoGUIDMAP_Y(worldPos.pos[1]);
				}
				else
				{
					sceVu0FVECTOR fieldPos = (sceVu0FVECTOR)UnityEngine.Vector3.zero;
					fieldPos[0] = worldPos.pos[0];
					fieldPos[2] = worldPos.pos[1];
					guidmap.convert_guid_pos((UnityEngine.Vector3)fieldPos, ref px, 1);
				}
			}
		}
	}
	/// <summary>
	/// ResetProj 1 means a MAP tag for another map is active, so projection tags must be skipped
	/// until a matching MAP tag sets it to 2.
	/// </summary>
	private static bool is_enable_navimap_proj()
	{
		return guidmap.TownMapInfo.ResetProj == 0 || guidmap.TownMapInfo.ResetProj == 2;
	}
}
