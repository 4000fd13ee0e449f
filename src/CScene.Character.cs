/*
 * Manages the scene's character slots: putting a CCharacter2 into a free or given slot, finding it
 * by ID, name or scene type, and deleting it. LoadChara allocates a character from a memory stack,
 * assigns it, marks the slot LOAD and copies the current lighting into it. DrawChara reads the
 * slot's status flags to choose lighting, fade, distance clipping and shadow for one draw, then
 * restores the saved fade and distance values and pops the light info it pushed. The per-slot
 * light infos in CharaLighting are used only while the slot's status has CHR_LIGHT_ASSIGN.
 */
using UnityEngine;

partial class CScene
{
	#region キャラクタ
	public void SetCharaName(int id, string name)
	{
		if (name == null)
		{
			return;
		}
		
		CSceneCharacter scene_data = GetSceneCharacter(id);
		if (!scene_data)
		{
			return;
		}
		
		scene_data.SetName(name);
	}
	public string GetCharaName(int id)
	{
		CSceneCharacter scene_data = GetSceneCharacter(id);
		if (!scene_data)
		{
			return null;
		}
		return scene_data.GetName();
	}

	public void DeleteChara(int id)
	{
		CSceneCharacter scene_data = GetSceneCharacter(id);
		if (scene_data)
		{
			// The character is told to delete itself before InitSceneData drops the slot's
			// reference to it.
			CCharacter2 chara = scene_data.GetChara();
			if (chara)
			{
				chara.DeleteChara();
			}
			scene_data.InitSceneData();
		}
		else
		{
		}
	}
	public void DeleteCharaAll()
	{
		// Visits every slot index, and DeleteChara skips the character call for empty slots but
		// still resets them.
		for (int i = 0; i < CharaNum; i++)
		{
			DeleteChara(i);
		}
	}		

	/***
		キャラクタデータの読み込み

			@param	id キャラクタID
							stack スタック
							info ロード情報
			@return	id スセットされたキャラクタID
						(int)retcode スセットされたコード
						リソースは存在するがセットされていない場合
	***/
	public int LoadChara(int id, mgCStack stack, LoadChrSndInfo info)
	{
		/// 既にキャラがいる時は戻る
		if (GetCharacter(id))
		{
			// A negative id passes this check because GetCharacter returns null for it, and that
			// lets AssignChara pick a free slot below.
			return (int)scnRetCode.E_DUPULICATE_LOAD;
		}

		CCharacter2 chara = mg_memory.NEW<CCharacter2>(stack);
		if (!chara)
		{
			return (int)scnRetCode.E_OUT_OF_MEMORY;
		}

		// When the assignment fails, ret holds an error code instead of a slot ID, and
		// GetSceneCharacter returns null for any value outside 0..CharaNum-1.
		int ret = AssignChara(id, chara, "chara");
		
		CSceneCharacter data = GetSceneCharacter(ret);
		if (!data)
		{
			return (int)scnRetCode.E_NO_CHR;
		}
		data.SetStatus(SCN_ST.LOAD);

		// キャラクタ初期化
		chara.InitChara(true);
		// The character is initialised before its file is loaded, and its lighting is set only
		// after loading.
		chara.LoadChrFile(info);

		// 昼ライトで固定
		for (int i=0;i<lset.Length;i++) lset[i].Init();
		// The shared static lset array is reset, filled from the current lights, adjusted by
		// GetCharaLightingDq, and then passed with the ambient colour to SetIntcLightCol for light
		// ID 0.
		mglib.mgGetLight(ref lset);
		Color amb = mglib.mgGetAmbient();
		GetCharaLightingDq(ref lset, ref amb);
		chara.SetIntcLightCol(0, lset, amb, true);

		return ret;
	}

	/***
		キャラクタNoのセット

			@param	id キャラクタID
							no キャラクタNo
	***/
	public void SetCharaNo(int id, int no)
	{
		CSceneCharacter scene_data = GetSceneCharacter(id);
		if (!scene_data)
		{
			return;
		}
		scene_data.chara_no = no;
	}

	/***
		キャラクタNoの取得

			@param	id キャラクタID
			@return	キャラクタNo
	***/
	public int GetCharaNo(int id)
	{
		CSceneCharacter scene_data = GetSceneCharacter(id);
		if (!scene_data)
		{
			return -1;
		}
		return scene_data.chara_no;
	}





	/***
		キャラクタIDの取得

			@param	name キャラクタ名
			@return	キャラクタID
	***/
	public int GetCharacterID(string name)
	{
		if (name == null)
		{
			return -1;
		}
		
		// This is a linear scan with exact string equality, so when names repeat the lowest slot
		// ID wins.
		for (int i = 0; i < CharaNum; i++)
		{
			CSceneCharacter scene_data = GetSceneCharacter(i);
			if (!scene_data)
			{
				continue;
			}
			if (scene_data.IsEmpty())
			{
				continue;
			}
			if (name == scene_data.GetName())
			{
				return i;
			}
		}
		return -1;
	}

	/***
		キャラクタ取得

			@param	id キャラクタID
			@retval	キャラクタ
	***/
	public CCharacter2 GetCharacter(int id)
	{
		CSceneCharacter scene_data = GetSceneCharacter(id);
		if (!scene_data)
		{
			return null;
		}
		if (scene_data.IsEmpty())
		{
			return null;
		}
		return scene_data.GetChara();
	}

	/***
		キャラクタ取得

			@param	name キャラクタ名
			@retval	キャラクタ
	***/
	public CCharacter2 GetCharacter(string name)
	{
		// A null or unknown name gives -1, and GetCharacter turns that into null.
		return GetCharacter(GetCharacterID(name));
	}

	/***
		キャラクタの割り当て

			@param	id キャラクタID
							chara キャラクタ
							name 名称
			@return	id スセットされたキャラクタID
						(int)retcode スセットされたコード
						リソースは存在するがセットされていない場合
	***/
	public int AssignChara(int id, CCharacter2 chara, string name = null)
	{
		// A negative id asks for the lowest empty slot, and the call returns ERROR when all
		// CharaNum slots are taken.
		if (id < 0)
		{
			//空いているキャラクタを検索
			for (int i = 0; i < CharaNum; i++)
			{
				CSceneCharacter scene_data = GetSceneCharacter(i);
				if (!scene_data)
				{
					continue;
				}
				if (scene_data.IsEmpty())
				{
					id = i;
					break;
				}
			}
			if (id < 0)
			{
				return (int)scnRetCode.ERROR;
			}
		}
		
		CSceneCharacter active_chara = GetSceneCharacter(id);
		if (!active_chara)
		{
			return (int)scnRetCode.ERROR;
		}

		if (name == null)
		{
			name = "no_name";
		}

		// AssignData resets the slot's status flags before storing, so reassigning a used slot
		// replaces its character and clears its earlier flags.
		if (active_chara.AssignData(chara, name) < 0)
		{
			return (int)scnRetCode.ERROR;
		}

		return id;
	}


	public void CopyCharaPosition(int dest_id, int src_id)
	{
		CCharacter2 dest_chara = GetCharacter(dest_id);
		CCharacter2 src_chara = GetCharacter(src_id);
		
		// Position, rotation and scale are copied only when both slots hold characters.
		if(!dest_chara || !src_chara)
		{
			return;
		}
		
		dest_chara.SetPosition(src_chara.GetPosition());
		dest_chara.SetRotation(src_chara.GetRotation());
		dest_chara.SetScale(src_chara.GetScale());
	}



	public bool DrawChara(int chara_id, int level, int alpha_check)
	{
		if (CheckDrawChara(chara_id) == false)
		{
			return false;
		}

		CCharacter2 chara = GetCharacter(chara_id);
		if (!chara)
		{
			return false;
		}
		
		
		// The slot status is read once here and drives every branch below, including the alpha
		// check that may skip the draw entirely.
		SCN_ST status = GetStatus(SCNID.CHARA, chara_id);

		/// 描画抑制
		if (xscene.CheckDrawAlphaScene(chara, status, alpha_check))
		{
			return false;
		}

		/// フェード退避
		bool old_fd = chara.GetFadeFlag();
		// The fade flag and the near and far distances are saved here because the status flags
		// below may change them for this draw only. They are restored after DrawDirect.
		float old_near = chara.GetNearDist();
		float old_far = chara.GetFarDist();

		mgCDrawManager drawm = mglib.mgGetDrawManager();
		mgLightInfo backup = new mgLightInfo();
		mgLightInfo light_info;
		// With CHR_LIGHT_ASSIGN, the slot's own light info from CharaLighting is pushed. Otherwise
		// a throwaway backup is pushed so that PopLightInfo always has a matching entry.
		if ((status & SCN_ST.CHR_LIGHT_ASSIGN) != 0)
		{
			light_info = drawm.PushLightInfo(ref CharaLighting[chara_id], false);
		}
		else
		{
			light_info = drawm.PushLightInfo(ref backup, true);/// 退避用意味なし
			// A level of 1 or less covers LV_MAIN and LV_NPC, so LV_LOWEST characters draw with
			// whatever lights are already set. The lights are rebuilt only when CHARA_LIGHT_OFF is
			// not set.
			if ((level <= 1) && ((status & SCN_ST.CHARA_LIGHT_OFF) == 0))
			{
				/// 昼ライトで固定
				for (int l = 0; l < lset.Length; l++)
				{
					lset[l].Init();
				}
				mglib.mgGetLight(ref lset);
				Color amb = mglib.mgGetAmbient();
				int ambient_limit = 0;
				if ((status & SCN_ST.CHR_AMB_LMT) != 0)
				{
					ambient_limit = 1;
				}
				GetCharaLightingDq(ref lset, ref amb, ambient_limit);
				mglib.mgSetLight(lset);
				mglib.mgSetAmbient(amb);
			}
		}
		if ((status & SCN_ST.FADE_OFF) != 0)
		{
			chara.SetFadeFlag(false);
		}
		// Near and far are set to -1 when either the slot flag DIST_CLIP_OFF or the scene-wide
		// DIS_OFF attribute is set. The same test later decides whether the distances are
		// restored.
		if (((status & SCN_ST.DIST_CLIP_OFF) != 0) || ((SceneDrawAttr & SCN_DRW.DIS_OFF) != 0))
		{
			chara.SetNearDist(-1.0f);
			chara.SetFarDist(-1.0f);
		}
		// The shadow model setting is written on every draw and is not restored afterwards.
		if ((status & SCN_ST.SHADOW_OFF) != 0)
		{
			chara.SetShadowModelEnable(false);
		}
		else
		{
			chara.SetShadowModelEnable(true);
		}

		/// 描画
		chara.DrawStep(1.0f);
		chara.DrawDirect();

		/// フェード復帰
		if ((status & SCN_ST.FADE_OFF) != 0)
		{
			chara.SetFadeFlag(old_fd);
		}
		if (((status & SCN_ST.DIST_CLIP_OFF) != 0) || ((SceneDrawAttr & SCN_DRW.DIS_OFF) != 0))
		{
			chara.SetNearDist(old_near);
			chara.SetFarDist(old_far);
		}

		/// ライト情報復帰
		drawm.PopLightInfo(light_info);

		return true;
	}
	/***
		キャラクタ描画

			@param	id キャラクタID
			@retval	失敗
	***/
	public bool CheckDrawChara(int chara_id)
	{
		if (IsActive(SCNID.CHARA, chara_id) == false)
		{
			return false;
		}
		SCN_ST status = GetStatus(SCNID.CHARA, chara_id);
		if ((status & SCN_ST.DRAW_OFF) != 0)
		{
			return false;
		}
		return true;
	}

	public bool StepChara(int chara_id)
	{
		if (IsActive(SCNID.CHARA, chara_id) == false)
		{
			return false;
		}

		CCharacter2 chara = GetCharacter(chara_id);
		if (!chara)
		{
			return false;
		}

		if (CheckDrawChara(chara_id) == false)
		{
			return false;
		}

		// The character steps by the scene-wide rate from SetCharaStepRate. Slots that are
		// inactive, empty or DRAW_OFF are skipped, and false is returned for them.
		chara.Step(SceneCharaStep);
		return true;
	}

	/***
		キャラクタ毎ステップ率設定

			@param	rate ステップ率
	***/
	public void SetCharaStepRate(float rate)
	{
		SceneCharaStep = rate;
	}

	/***
		キャラクタ毎ステップ率取得

			@retval	rate ステップ率
	***/
	public float GetCharaStepRate()
	{
		return SceneCharaStep;
	}

	
	public void GetCharaLightingDq(ref DirLight[] light, ref Color amb, int limit = 0)
	{
		xscene.GetCharaLightingDq(ref light, ref amb, limit);
	}

	public void SetMapCharaLighting(int chara_id, int light_id, bool bInt = true)
	{
		/// ライト情報再計算
		for (int l = 0; l < lset.Length; l++)
		{
			lset[l].Init();
		}
		mglib.mgGetLight(ref lset);
		Color amb = mglib.mgGetAmbient();
		int ambient_limit = 0;
		// The ambient limit applies when xscene marks this character or when the slot has
		// CHR_AMB_LMT. dq_move may then change the lights for light_id before they reach the
		// character.
		if (xscene.check_mainchara_light_limmit(chara_id) || ((GetStatus(SCNID.CHARA, chara_id) & SCN_ST.CHR_AMB_LMT) != 0))
		{
			ambient_limit = 1;
		}
		GetCharaLightingDq(ref lset, ref amb, ambient_limit);
		dq_move.CheckAttrLightChange(light_id, ref lset, ref amb);

		CCharacter2 chara = GetCharacter(chara_id);
		if (chara)
		{
			chara.SetIntcLightCol(light_id, lset, amb, bInt);
		}
	}
	public void SetDrawShadowY(float y)
	{
		ShadowDropY = y;
	}
	public float GetDrawShadowY()
	{
		return ShadowDropY;
	}
	public void DefaultShadowY()
	{
		// -20.0f is the value SetDrawShadowY starts from after InitObject.
		ShadowDropY = -20.0f;
	}


	/////////////////////////////////////////
	/// キャラクタタイプ
	/***
		@return	キャラクター
	***/
	public CCharacter2 GetCharacterType(SCN_TYPE type, int search_startid = 0, int search_end_id = 192)
	{
		int i;
		int start_id = search_startid;
		int end_id = search_end_id;
		// Both bounds are clamped to 0..192 and the end is exclusive. For example, the defaults 0
		// and 192 scan every slot, and a start at or past the end scans nothing.
		if (start_id < 0)
		{
			start_id = 0;
		}
		if (start_id >= 192)
		{
			start_id = 192;
		}
		if (end_id < 0)
		{
			end_id = 0;
		}
		if (end_id >= 192)
		{
			end_id = 192;
		}
		for (i = start_id; i < end_id; i++)
		{
			if (IsActive(SCNID.CHARA, i) == false)
			{
				continue;
			}
			if (GetType(SCNID.CHARA, i) == type)
			{
				return GetCharacter(i);
			}
		}
		return null;
	}

	/***
		キャラクタライトの初期化
	***/
	public void InitCharaLighting()
	{
		for (int i = 0; i < 192; i++)
		{
			CharaLighting[i] = null;
		}
	}

	/***
		キャラクタライトの割り当て

			@param	chara_id キャラクタID
							li ライト情報
							map_light マップのライトを取得
	***/
	public void AssignCharaLighting(int chara_id, mgLightInfo li, bool map_light = true)
	{
		// Null light infos and IDs outside 0..191 are ignored. With map_light, the main map's
		// directional light, ambient and environment colour are copied into li.
		if ((!li) || (chara_id < 0) || (chara_id >= 192))
		{
			return;
		}
		CharaLighting[chara_id] = li;
		if (map_light)
		{
			GetMapLightInfo(li);
		}
	}

	public void DeleteCharaLighting(int chara_id)
	{
		if ((chara_id < 0) || (chara_id >= 192))
		{
			return;
		}
		CharaLighting[chara_id] = null;
	}

	public mgLightInfo GetCharaLighting(int chara_id)
	{
		if ((chara_id < 0) || (chara_id >= 192))
		{
			return null;
		}
		// A stored light info is reported only while the slot has CHR_LIGHT_ASSIGN, the same flag
		// DrawChara tests.
		if ((GetStatus(SCNID.CHARA, chara_id) & SCN_ST.CHR_LIGHT_ASSIGN) == 0)
		{
			return null;
		}
		return CharaLighting[chara_id];
	}

	/***
		メインマップのライト情報取得

			@param	light_info ライト情報
	***/
	public void GetMapLightInfo(mgLightInfo light_info)
	{
		if (!light_info)
		{
			return;
		}
		// The main map is the one MainMapID names, and nothing is copied when that slot holds no
		// map.
		CMap map = GetMainMap();
		if (!map)
		{
			return;
		}
		CMapLightingInfo info = new CMapLightingInfo();
		map.GetLightInfo(ref info);
		light_info.SetDirLight(info.dirlight);
		light_info.SetAmbient(info.ambient);
		light_info.SetEnvColor(info.env_col);
	}

	/***
		風パラメータ
	***/
	public void DefaultWindParam()
	{
		WindParam.DefaultParam();
	}

	public void SetWindParam(CCHARA_WINDPARAM param)
	{
		if (param)
		{
			// The fields are copied into the existing WindParam object, so later changes to param
			// do not reach the scene.
			Conversion.memcpy<CCHARA_WINDPARAM>(WindParam, param);
		}
		else
		{
			Debug.LogError("not arg wind paramater!!!");
		}
	}

	public void SetWindChara(int id)
	{
	}

	public void SetWindChara(int id, CCHARA_WINDPARAM param)
	{
	}

	public void SetWindCharaAll()
	{
	}
	#endregion
}
