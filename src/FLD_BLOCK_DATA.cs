/*
 * State of one field map block: its ID, name, field coordinate and position, its map table and
 * light info, up to two special place parts shown or hidden by scene time, and the treasure boxes
 * built on it. Initialize must run first because it allocates m_ext_parts; it also resets the
 * block for reuse. SetMapInfo fills in the lookups, GetFieldFuncPoint collects the parts that
 * Check toggles, and BuildTreasure places boxes allocated on the block's own stack.
 */
using UnityEngine;


public class FLD_BLOCK_DATA : CppClass
{
	#region field
	private	int		    map_id;
	private	int 	    field_cord;
	private	string		map_name;
	public Vector3		m_pos;
	public FLDMEM_MAPTABLE	fld_block_info;
	public CMap 		pLightInfo;
	public CList<BUILD_TREASURE_B>	p_list_treasure;

	public int			m_ext_parts_num;
	/// <summary>
	/// Allocated with FPB_EXT_NUM slots by Initialize; only the first m_ext_parts_num slots are in
	/// use.
	/// </summary>
	public FPB_INFO[]	m_ext_parts;			// FPARTS_EXT_NUMMAX

	public enum FPARTS_EXT
	{
		FPARTS_EXT_NONE		= 0,
		FPARTS_EXT_OWAKARE,
		FPARTS_EXT_SEKAIJYU,
	}

	private const int FLD_BLOCK_ARENAME_LEN	= 16;

	public const int	FPB_EXT_NUM				= 2;

	public const int	FPARTS_EXT_DRAW_OFFBIT	= 0x00000001;
	
	public	short		draw_skip;
	#endregion

	private mgCStack stack = new mgCStack();

	public FLD_BLOCK_DATA()
	{
	}
	
	// マップ情報を設定
	public void SetMapInfo(int id, string n, FIELD_AREA world_area_id = FIELD_AREA.NONE)
	{
		this.map_id = id;
		this.map_name = n;
		// field_cord and m_pos are both derived from the name, so the name is set first.
		this.field_cord = dq_fieldmap.GetFieldCord(this.map_name);

		dq_fieldmap.GetFieldMapBlockPositionCord(this.field_cord, out this.m_pos, dq_fieldmap.IsMapBGMode());

		// Looks the table up by name first; if that finds nothing, it falls back to field
		// coordinate plus world area.
		this.fld_block_info = field_sub.GetMemMapTableID(this.map_name);
		if ( !this.fld_block_info )
			this.fld_block_info = field_sub.GetMemMapTable(this.field_cord, world_area_id);

		// Defaults to the first light map and is replaced only when the table names a light file.
		this.pLightInfo = field_sub.FldLightMap[0].pMap;
		if ( this.fld_block_info && this.fld_block_info.light_file != null )
			this.pLightInfo = field_sub.SearchFieldLightInfo(this.fld_block_info.light_file);
	}

	// マップIDを取得
	public int GetMapID()
	{
		return this.map_id;
	}

	public void SetMapID(int id)
	{
		this.map_id = id;

	}

	// マップ名を取得
	public string GetMapName()
	{
		return this.map_name;
	}

	/// <summary>
	/// 指定した名前とマップ名が一致するか調べる
	/// </summary>
	public bool CompareMapName(string src)
	{
		// A null src never matches, even when map_name is null.
		if (src == null) return false;
		if (map_name == src) return true;
		return false;
	}

	// 地形マップ座標を取得
	public int GetFieldCord()
	{
		return field_cord;
	}

	// 地形マップ座標を比較
	public bool CompareFieldCord(int src_crd)
	{
		if (this.field_cord != src_crd)
			return false;

		return true;
	}

	// 指定したメモリプールを取得
	public mgCStack GetStack()
	{
		return this.stack;
	}

	// マップ構成用 ギミックファンクションポイント取得
	public void GetFieldFuncPoint(CMap map)
	{
		if ( !map )
			return;

		var p_name = new string[]{
			"p01_i05_02-1",
			"p01_i05_03-1",
			null
		};
		var p_code = new sbyte[] {
			(sbyte)FPARTS_EXT.FPARTS_EXT_OWAKARE,
			(sbyte)FPARTS_EXT.FPARTS_EXT_SEKAIJYU
		};

		// p_name ends with null and pairs with p_code by index. Each name found adds one slot, so
		// at most two are added; only Initialize resets the count.
		for (int i = 0; p_name[i] != null; i++)
		{
			if ( map.GetPlaceParts(p_name[i]) )
			{
				this.m_ext_parts[this.m_ext_parts_num].m_code = p_code[i];
				this.m_ext_parts[this.m_ext_parts_num].m_parts = map.GetPlaceParts(p_name[i]);
				this.m_ext_parts[this.m_ext_parts_num].m_val[0] = 0;
				this.m_ext_parts[this.m_ext_parts_num].m_val[1] = 0;
				if ( this.m_ext_parts[this.m_ext_parts_num].m_parts )
					this.m_ext_parts[this.m_ext_parts_num].m_parts.SetFadeFlag(true);
				this.m_ext_parts_num++;
			}
		}
	}

	public void Check(dqCScene scene, bool initflag = false)
	{
		if ( !scene )
			return;
		
		// Does nothing until an ID is set; Initialize leaves map_id at -1.
		if ( GetMapID() < 0 )
			return;

		float time = scene.GetTime();
		for ( int i = 0; i < this.m_ext_parts_num; i++ )
		{
			FPB_INFO keys = this.m_ext_parts[i];
			if ( keys.m_parts == null )
				continue;
			
			if ( keys.m_code == (int)FPARTS_EXT.FPARTS_EXT_OWAKARE )
			{
				// Shown only while scene time is between 4.0 and 6.0 inclusive; a time of 3.9 or
				// 6.1 hides it.
				if ( time < 4.0f || 6.0f < time )
					keys.m_parts.SetDrawOffFlag(FPARTS_EXT_DRAW_OFFBIT);
				else
					keys.m_parts.ResetDrawOffFlag(FPARTS_EXT_DRAW_OFFBIT);

				if ( initflag )
					keys.m_parts.ResetAlphaFade();
			}

			if ( keys.m_code == (int)FPARTS_EXT.FPARTS_EXT_SEKAIJYU )
			{
				// Hidden and disabled outside the window. Inside it, a flag left in m_val[0] by
				// Sekaijyu hides it once and clears the flag; otherwise it shows unless
				// IsHaveItem(274) is positive. With time 5.0, no flag and a count of 0, the part
				// is shown and enabled.
				if ( time < 4.0f || 6.0f < time )
				{
					keys.m_parts.SetDrawOffFlag(FPARTS_EXT_DRAW_OFFBIT);
					keys.m_parts.SetEnable(false);
				}
				else if ( keys.m_val[0] != 0 )
				{
					keys.m_parts.SetDrawOffFlag(FPARTS_EXT_DRAW_OFFBIT);
					keys.m_parts.SetEnable(false);
					keys.m_parts.ResetAlphaFade();
					keys.m_val[0] = 0;
				}
				else
				{
					if ( dq_main.SaveData.UserData.IsHaveItem(274) > 0 )
					{
						keys.m_parts.SetDrawOffFlag(FPARTS_EXT_DRAW_OFFBIT);
						keys.m_parts.SetEnable(false);
					}
					else
					{
						keys.m_parts.ResetDrawOffFlag(FPARTS_EXT_DRAW_OFFBIT);
						keys.m_parts.SetEnable(true);
					}
					if ( initflag )
						keys.m_parts.ResetAlphaFade();
				}
			}
		}
	}

	public void Sekaijyu(dqCScene scene)
	{
		if ( !scene )
			return;

		if ( GetMapID() < 0 )
			return;
		
		for ( int i = 0; i < this.m_ext_parts_num; i++ )
		{
			FPB_INFO keys = this.m_ext_parts[i];
			if ( keys.m_parts == null )
				continue;

			if ( keys.m_code == (int)FPARTS_EXT.FPARTS_EXT_SEKAIJYU )
			{
				keys.m_val[0] = 1;
				// Check runs over the whole block with initflag true. Inside the time window it
				// uses up the flag at once; outside it, the flag waits for a later Check.
				Check(scene, true);
			}
		}
	}

	// 宝箱を配置
	public void BuildTreasure(dqCScene scene, CMap pFpMap)
	{
		// Builds nothing when field treasure is off or the map is in BG mode.
		if ( !field_sub.IsFieldTrasureEnable() )
			return;
		
		if ( dq_fieldmap.IsMapBGMode() != 0 )
			return;

		CList<FIELD_TREASUREBOX> tb_list = field_sub.pFieldTreasureList;
		CList<BUILD_TREASURE_B> tresure_b_list = null;

		mgCStack	stack = this.GetStack();
		int field_cord = this.GetFieldCord();
		FIELD_AREA field_area_id = dq_fieldmap.GetFieldActiveWorldID();
		CFuncPointMngr fp_mngr = pFpMap.FuncPointMngr;

		while ( tb_list != null )
		{
			FIELD_TREASUREBOX data = tb_list.pGetData();

			// 指定フィールドにのみ出現する宝箱
			bool onmake_flg = true;
			string[] tre_ptr = null;
			int count = 0;
			// In the two RETHISIA areas, a box is built only if the first 6 characters of its
			// management string match an entry in that area's list; in other areas every box
			// qualifies.
			if ( field_area_id == FIELD_AREA.RETHISIA_OMOTE )
			{
				onmake_flg = false;
				tre_ptr = field_sub.LetisiaTreBoxA;
				count = field_sub.nbLetisiaTreBoxA;
			}
			else if ( field_area_id == FIELD_AREA.RETHISIA_URA )
			{
				onmake_flg = false;
				tre_ptr = field_sub.LetisiaTreBoxB;
				count = field_sub.nbLetisiaTreBoxB;
			}

			if ( !onmake_flg )
			{
				for ( int n = 0; n < count; n++ )
                {
					if ( Conversion.strncmp(data.m_kanri_str, tre_ptr[n], 6) == 0 )
                    {
						onmake_flg = true;
						break;
                    }
                }
			}

			// Only boxes whose area code equals this block's field coordinate are built.
			if ( onmake_flg && data.area_cord == field_cord )
			{
				// Each box gets its own list node on the block stack, and its character is copied
				// from the shared treasure model.
				tresure_b_list = mg_memory.NEW<CList<BUILD_TREASURE_B>>(stack);

				BUILD_TREASURE_B t = tresure_b_list.pGetData();
				t.pChr.Initialize(true);

				field_sub.pFieldTreasureChara.Copy(t.pChr, stack);

				// Stays 0 when there is no manager or no entry for the string; tre_flg is then
				// false, so the box is closed and its point is on.
				t.m_tresure_flag = 0;
				bool tre_flg = false;
				CScenario scenario = dq_main.SaveData.Scenario;
				CTreasureManager tre_mgr = ScriptFunc.GetTreasureManager();
				if ( tre_mgr != null )
				{
					CTreasure tre_data = tre_mgr.GetTreasure(data.m_kanri_str);
					if ( tre_data != null )
					{
						t.m_tresure_flag = tre_data.save_flag;
						tre_flg = scenario.GetTreasureFlag(tre_data.save_flag);
					}
				}

				// A box already taken is shown open by turning its lid frame -70 degrees about X.
				if ( tre_flg )
				{
					// ふた開ける
					mgCFrame frm = t.pChr.GetFrame().SearchFrame("futa");
					if ( frm )
						frm.SetRotation(-70 * Mathf.Deg2Rad, 0f, 0f);
				}

				//--- FP
				CFuncPoint fp_p = fp_mngr.AddFromReserve(FP_TYPE.EVENT);
				// The reserved event point carries the box's name and triggers action event 800
				// with its management string; it is switched off for taken boxes.
				if ( fp_p )
				{
					fp_p.on_flg = true;
					if ( tre_flg )
						fp_p.on_flg = false;
					fp_p.name = data.m_kanri_str;
					fp_p.event_data.type = EventTypeFlag.EV_ACTION;
					fp_p.event_data.no = 800;
					fp_p.event_data.str = data.m_kanri_str;
					t.kanri_str = data.m_kanri_str;
				}

				// 宝箱情報を積む
				if ( p_list_treasure == null )
					p_list_treasure = tresure_b_list;
				else 
					p_list_treasure.AddLast(tresure_b_list);

				//--- 配置
				if (!ConfigureTreasure(t, fp_p, data, scene))
				{
					// When the ground check fails, a Repeater on the box's GameObject keeps
					// retrying through TreasureConfigurer. The entry is already in p_list_treasure
					// at that point.
					var repeater = t.pChr.unityCharacter.gameObject.AddComponent<Repeater>();
					if (repeater)
						repeater.repeatObject = new TreasureConfigurer(t, fp_p, data, scene);
					else
						Debug.LogError("repeater is null", t.pChr.unityCharacter.gameObject);
				}
			}
			
			// 次のデータへ
			tb_list = tb_list.GetNext();
		}
	}

	class TreasureConfigurer : Repeater.RepeatInterface
	{
		BUILD_TREASURE_B pInfo;
		CFuncPoint pFp;
		FIELD_TREASUREBOX pDat;
		dqCScene scene;

		public TreasureConfigurer(BUILD_TREASURE_B pInfo_, CFuncPoint pFp_, FIELD_TREASUREBOX pDat_, dqCScene scene_)
		{
			pInfo = pInfo_;
			pFp = pFp_;
			pDat = pDat_;
			scene = scene_;
		}

		public void Repeat(Repeater repeater)
		{
			// Removes only the Repeater component once placement succeeds.
			if (FLD_BLOCK_DATA.ConfigureTreasure(pInfo, pFp, pDat, scene))
				UnityEngine.GameObject.Destroy(repeater);
		}
	}

	static bool ConfigureTreasure(BUILD_TREASURE_B pInfo, CFuncPoint pFp, FIELD_TREASUREBOX pDat, dqCScene scene)
	{
		// Probes from y 1000 and accepts only a result of 1; pos goes by ref, so the checked
		// position is the one applied to the box and to the point, which also gets a scale of 30.
		var pos = pDat.m_pos;
		pos.y = 1000;
		bool safe = dq_move.CheckPositionY(scene, ref pos, null, 2600, 400) == 1;
		if (!safe)
			return false;

		pInfo.pChr.SetPosition(pos);
		pInfo.pChr.SetRotation(0f, pDat.m_rot, 0f);
		if ( pFp )
		{
			pFp.SetPosition(pos);
			pFp.SetRotation(0f, pDat.m_rot, 0f);
			pFp.SetScale(30f, 30f, 30f);
		}
		return true;
	}

	// 宝箱情報リストを取得
	public CList<BUILD_TREASURE_B>	pGetTresureList()
	{
		return this.p_list_treasure;
	}

	// ライトマップファイル名を取得
	public string GetLightMapName()
	{
		if ( this.fld_block_info && this.fld_block_info.light_file != null )
			return this.fld_block_info.light_file;
		return null;
	}

	// ライトマップ情報を取得
	public CMap	pGetLightInfo()
	{
		return this.pLightInfo;
	}

	public void ClearBlockInfo()
	{
		this.Initialize();
	}

	public void Initialize()
	{
		// The first call only allocates the two part slots. Later calls also reset the stack,
		// name, table, light info and draw_skip.
		if (m_ext_parts == null)
		{
			m_ext_parts = mg_memory.NEW_TABLE<FPB_INFO>(null, FPB_EXT_NUM);
		}
		else
		{
			this.stack.Init();
			map_name = null;
			fld_block_info = null;
			pLightInfo = null;
			draw_skip = 0;
		}
		
		// With map_id at -1, Check and Sekaijyu do nothing until SetMapInfo or SetMapID runs.
		this.map_id = -1;
		this.field_cord = -1;

		// Deletes the characters of built boxes before dropping the list.
		if ( this.p_list_treasure != null )
		{
			for ( var tp = this.p_list_treasure.GetTop(); tp != null; tp = tp.GetNext() )
			{
				tp.GetData().pChr.DeleteChara();
			}
			this.p_list_treasure = null;
		}

		this.m_ext_parts_num = 0;
		
		// Only part references are cleared; m_code and m_val keep their values until
		// GetFieldFuncPoint overwrites them.
		this.m_ext_parts[0].m_parts = null;
		this.m_ext_parts[1].m_parts = null;
	}

	public class FPB_INFO : CppClass
	{
		/// <summary>
		/// m_val[0] is the pending hide flag for SEKAIJYU; m_val[1] is only ever set to zero in
		/// this code.
		/// </summary>
		public int			m_code;			// enum FPARTS_EXT
		public CMapParts	m_parts;
		public int[]		m_val = new int[2];

		public FPB_INFO()
		{
		}

		public void Clear()
		{
			this.m_code = 0;
			this.m_val[0] = this.m_val[1] = 0;
			this.m_parts = null;
		}
	};

	// 宝箱情報
	// ・箱・ふた・鎖　の三つのキャラを持つ
	// ・追加時はBuildTreasureでヒープへ
	// ・メモリ解放時はリストごと解放
	public class BUILD_TREASURE_B : CppClass
	{
		public string kanri_str;
		/// <summary>
		/// Save flag index from the treasure manager, or 0 when none was found.
		/// </summary>
		public int m_tresure_flag;
		public CCharacter2 pChr = new CCharacter2();

		public BUILD_TREASURE_B()
		{
		}
	};
}
