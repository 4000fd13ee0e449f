/*
 * Builds save data for the manual, suspend and auto slots, writes it, and decides whether the
 * current place allows a suspend save. StartSave copies the global save data, fills in time and
 * resume data according to the slot, writes the copy and, on success, deletes the auto slot unless
 * that slot was the one written. SetSuspendData records the control character's position, the
 * scene's audio and interior state, and picks the map number to resume into.
 * IsThisPlaceCanSuspendSave combines the map-type check, the two map-name tables, the field-block
 * check and several position and flag checks. The static flags are reset by Initialize.
 */
using UnityEngine;
using System.Collections.Generic;

public static class SaveCommonProcess
{
	/// <summary>
	/// Written only by EnableSuspendSave, which stores the inverse of its argument. When true,
	/// IsThisPlaceCanSuspendSave refuses, but only after every position check has passed.
	/// </summary>
	static bool isDisableSuspendSave;
	
	static bool _skipMJAS;
	static bool _disableMJAS;

	/// <summary>
	/// Checked only when the current map type is not a field type. A name match here still requires
	/// an encounter tile greater than zero.
	/// </summary>
	static HashSet<string> suspend_save_possible_map_table = new HashSet<string>(new string[]
	{
		"s22", "s35", "s36", "s40", "s41", "s42", "s43"
	});

	/// <summary>
	/// A name match here also waives the encounter-tile requirement, through isExtendMap.
	/// </summary>
	static HashSet<string> suspend_save_possible_map_table_extend = new HashSet<string>(new string[]
	{
		"c01i01", "c01i02", "c01i03", "c01i04", "c01i05", "c01i06", "c01i08", "c01i09",
		"x03", "x03i01", "x03i02", "x03i03", "x03i04",
		"x05", "x05i01", "x05i02", "x05i09", "x05i10", "x05i11",
		"t01", "t01i01", "t01i03", "t01i07", "t01i08",
		"t02", "t02i01", "t02i02", "t02i03", "t02i04", "t02i05",
		"t03", "t03i01", "t03i02", "t03i03", "t03i04",
		"t04", "t04i01", "t04i02", "t04i03", "t04i04", "t04i05",
		"d01", "d01_02", "d01_03", "d01_04", "d01_05",
		"d02", "d02i01", "d02i02",
		"d03",
		"d04", "d04i01",
		"d05", "d05i01",
		"d06", "d06i01",
		"d07", "d07i01",
		"d09",
		"d10i01", "d10i02", "d10i03", "d10i04",
		"d11i01", "d11i02", "d11i03", "d11i04",
		"d12", "d12i01",
		"r01"
	});

	/// <summary>
	/// Passing true to EnableSuspendSave clears the disable flag, so suspend saves are allowed
	/// again after Initialize.
	/// </summary>
	public static void Initialize()
	{
		EnableSuspendSave(true);
		SkipMapJumpAutoSave = false;
		DisableMapJumpAutoSave = false;
	}

	public static bool IsIegalSlot(eSaveCommonProcess slot)
	{
		// Accepts enum values 0 through 5 inclusive. StartSave asserts this but does not branch on
		// it.
		return (int)slot >= 0 && (int)slot <= 5;
	}

	public static bool StartSave(int slot, int autoSaveNo = -1, bool reverseFlag = false, bool createFlag = false, int event_no = -1)
	{
		// The int overload casts the slot to the enum and always passes eAutoSaveType.None and a
		// null map name.
		return StartSave((eSaveCommonProcess)slot, eAutoSaveType.None, autoSaveNo, reverseFlag, createFlag, event_no);
	}

	public static bool StartSave(eSaveCommonProcess slot, eAutoSaveType autoSaveType, int autoSaveNo = -1, bool reverseFlag = false, bool createFlag = false, int event_no = -1, string mapName = null)
	{
		Debug.Assert(IsIegalSlot(slot));
		Debug.Assert(slot != eSaveCommonProcess.ClearDataBackupSlot);
		
		CDqSaveData gsd = dq_main.SaveData;
		// The save is built on a copy, so only the short-flag write on the manual branch changes
		// the global data.
		CDqSaveData sd = new CDqSaveData();
		gsd.CopyTo(sd);

		sd.SuspendData.InitResumeData();

		CDqSaveData prevCopyData = null;
		
		sd.EnvTime = mloop.GetMainScene().GetTime();
		// Adds the loop's play seconds to the stored total on the copy only. For example, 3600
		// stored plus 120 gives 3720 in the file.
		sd.PlayTimeSec += mloop.GetPlayTimeSec();

		switch(slot)
		{
			case eSaveCommonProcess.Slot01:
			case eSaveCommonProcess.Slot02:
			case eSaveCommonProcess.Slot03:
			{
				// MainMapNoともにメインマップに上書き
				gsd.SetShortFlag(10, (short)dq_mapjump.GetMainMapNo());
				// Flag 10 is set on both the global data and the copy, so the two stay in step.
				sd.SetShortFlag(10, (short)dq_mapjump.GetMainMapNo());
				if( !createFlag )
				{	// 復帰でなければ次に戻るべきマップは現在のマップ
					// With createFlag true, SaveMapNo keeps the value copied from the global data.
					sd.SaveMapNo = dq_mapjump.GetNowMapNo();
				}

				sd.SuspendData.Initialize();

				// The checkpoint time is recorded for manual and suspend saves, not for auto
				// saves.
				UrgeSaving.SetCheckPointTime(Time.realtimeSinceStartup);
				break;
			}

			case eSaveCommonProcess.SuspendSlot:
			{
				SetSuspendData(ref sd, eAutoSaveType.None);

				ResumeExtensionData.SetSaveData(sd.SuspendData);

				UrgeSaving.SetCheckPointTime(Time.realtimeSinceStartup);
				break;
			}

			case eSaveCommonProcess.AutoSlot:
			{
				// A non-negative autoSaveNo takes the position and rotation from a FieldSaveInfo
				// entry instead of the character. A missing entry returns false before anything is
				// written.
				if(autoSaveNo >= 0)
				{
					dqCScene scene_ = mloop.GetMainScene();
					FIELD_SAVE_INFO info_ = FieldSaveInfo.GetFieldSaveInfo(autoSaveNo, reverseFlag);
					if(info_ == null)
					{
						return false;
					}
					sd.SaveMapNo = info_.mapNo;
					// Unlike SetSuspendData, this call passes only the y component of OldRot.
					sd.SuspendData.Set(
						info_.mapName, dq_fieldmap.GetFieldActiveWorldID(),
						scene_.GetSnowLevel(), ride_obj.IsRideMode(),
						info_.pos, info_.rot,
						scene_.GetBgmNo(), scene_.IsBgmPlaying,
						dq_mapjump.NowInterior, dq_mapjump.PrevInterior,
						dq_mapjump.OldPos, dq_mapjump.OldRot.y,
						dq_mapjump.OldCamPos, dq_mapjump.OldCamRef);
					sd.SuspendData.CameraFlag = false;
				}
				else
				{
					SetSuspendData(ref sd, autoSaveType, mapName);

					ResumeExtensionData.SetSaveData(sd.SuspendData);
					
					// The default of -1 leaves the event number as set by the calls above.
					if(0 <= event_no)
					{
						sd.SuspendData.ResumeEventNo = event_no;	// set event no
					}
				}
				
				// A copy of PrvSaveData is passed to Save only when scenario bit 711 is set;
				// otherwise Save receives null.
				if(sd.Scenario.GetBitFlag(711))
				{
					prevCopyData = new CDqSaveData();
					dq_main.PrvSaveData.CopyTo(prevCopyData);
				}
				break;
			}
		}
		
		// Applies to every slot. When the bit is clear, FileAttr keeps the copied value.
		if(sd.Scenario.GetBitFlag(601))
		{
			sd.FileAttr = 1;
		}
		
		bool ret = sd.Save(slot, prevCopyData);

		if( ret )
        {
			// A successful manual or suspend save deletes the auto slot. A failed save leaves it
			// in place.
			if( slot != eSaveCommonProcess.AutoSlot )
            {
				SaveDataAccessor.ForNormal.delete(eSaveCommonProcess.AutoSlot);
			}
		}
		
		return ret;
	}

	// セーブデータ中のフィールド復帰情報を設定する。
	static void SetSuspendData(ref CDqSaveData saveDataCopy, eAutoSaveType autoSaveType, string mapName = null)
	{
		dqCScene	scene_ = mloop.GetMainScene();
		CCharacter2	ctrl_chara = scene_.GetControlChara();

		// A map name from the caller takes priority. Otherwise map 27 uses the block name at the
		// character's position, and any other map uses NowMapName.
		if( mapName == null )
		{
			if( dq_mapjump.GetNowMapNo() == 27 )
			{
				dq_fieldmap.GetFieldMapBlockName(ctrl_chara.GetPosition(), out mapName);
			}
			else
			{
				mapName = dq_mapjump.NowMapName;
			}
		}

		saveDataCopy.SuspendData.Set(
			mapName,
			dq_fieldmap.GetFieldActiveWorldID(), scene_.GetSnowLevel(), ride_obj.IsRideMode(),
			ctrl_chara.GetPosition(), ctrl_chara.GetRotation(),
			scene_.GetBgmNo(), scene_.IsBgmPlaying,
			dq_mapjump.NowInterior, dq_mapjump.PrevInterior,
			dq_mapjump.OldPos, dq_mapjump.OldRot,
			dq_mapjump.OldCamPos, dq_mapjump.OldCamRef);

		// 次に戻るマップを決める
		int nmap_ = dq_mapjump.GetNowMapNo();
		// The encounter tile is tested first, so a tile number of 5 on map 27 yields
		// MakeSaveNameID_FromEncountNo(5), and the ship branch is never reached.
		int encID_ = dq_ctrl.main_ctrl_info.GetEncountTileNo();

		if( 0 < encID_ )
		{
			saveDataCopy.SaveMapNo = FieldSaveInfo.MakeSaveNameID_FromEncountNo(encID_);
		}
		else if( nmap_ == 8 )
		{
			saveDataCopy.SaveMapNo = FieldSaveInfo.MakeSaveNameID_FromEncountNo(0);
		}
		else if( nmap_ == 27 )
		{
			if( autoSaveType == eAutoSaveType.MapJumpFromShip )
			{
				string shipFunc;
				ship_ctrl2.GetShipMapjumpMapNo_2(out shipFunc);
				saveDataCopy.SaveMapNo = FieldSaveInfo.MakeSaveNameID_FromShipFunc(shipFunc);
			}
			else
			{
				saveDataCopy.SaveMapNo = FieldSaveInfo.MakeSaveNameID_FromFieldCode(mapName);
			}
		}
		else if( nmap_ == 377 || nmap_ == 407 )
		{
			saveDataCopy.SaveMapNo = nmap_;
		}
		else
		{
			saveDataCopy.SaveMapNo = FieldSaveInfo.MakeSaveNameID_FromNormalMapName(mapName);
		}
	}

	public static bool UpdateSave()
	{
		return false;
	}

	public static void EndSave()
	{
	}


	// セーブデータに異常がないかを確認する
	public static bool HasAnySaveError()
	{
		return false;
	}

	public static int GetLastSaveError()
	{
		return 0;
	}
	
	
	public static bool IsThisPlaceCanSuspendSave()
	{
		if(DebugDefs.UI_CHUDANSAVE_ANYWHERE)
		{
			Debug.Log("デバッグ機能でちゅうだんセーブ可");
			return true;
		}
		
		bool isExtendMap = false;
		// Field map types go on to the block check. Any other map must be found in one of the two
		// tables, or the method returns false.
		if( !CanSuspendSaveField() )
		{
			if( !IsSuspendSavePossibleMap() )
			{
				isExtendMap = IsSuspendSavePossibleMapExtend();
				if( !isExtendMap )
				{
					Debug.Log("ここはフィールドマップじゃないのでちゅうだんセーブ不可");
					return false;
				}
			}
			else
			{
				Debug.Log("ここはちゅうだんセーブ可能なマップ");
			}
		}
		else if( !CanSuspendSaveFieldBlock() )
		{
			return false;
		}
		
		// Maps from the extended table skip this encounter requirement; every other map needs a
		// tile number above zero.
		if( dq_ctrl.main_ctrl_info.GetEncountTileNo() <= 0 && !isExtendMap )
		{
			Debug.Log("ここはエンカウントしないのでちゅうだんセーブ不可");
			return false;
		}
		
		if( dq_mapjump.InInterior() )
		{
			Debug.Log("ここは室内なのでセーブ不可");
			return false;
		}
		
		if( dq_ctrl.main_ctrl_info.IsOnTarap() )
		{
			Debug.Log("ここはタラップの上なのでちゅうだんセーブ不可");
			return false;
		}
		
		// The disable flag is checked last, after all the position-based checks.
		if(isDisableSuspendSave)
		{
			Debug.Log("無効化フラグによって、ちゅうだんセーブ不可");
			return false;
		}
		

		Debug.Log("ちゅうだんセーブ可");
		return true;
	}
	
	
	static bool CanSuspendSaveField()
	{
		switch( dq_mapinfo.GetMapSelType(dq_mapjump.GetNowMapNo()) )
		{
			case DQ_MT.FIELD:
			case DQ_MT.FIELD_SHIP:
				return true;
			default:
				return false;
		}
	}

	public static bool IsSuspendSavePossibleMap()
	{
		string mapName = dq_mapjump.GetNowMapName();
		return suspend_save_possible_map_table.Contains(mapName);
	}

	public static bool IsSuspendSavePossibleMapExtend()
	{
		string mapName = dq_mapjump.GetNowMapName();
		return suspend_save_possible_map_table_extend.Contains(mapName);
	}

	static bool CanSuspendSaveFieldBlock()
	{
		if (dq_mapjump.GetNowMapNo() != 27)
		{
			return true;
		}
		
		// フィールドマップ上に操作キャラが配置されていない場合（ロープ、キメラなど）はセーブできない。
		CCharacter2 chara = mloop.GetMainScene().GetControlChara();
		if(!(bool)chara)
		{
			return false;
		}
		// Looks up the field block at the character's position. Suspend save is refused when no
		// memory map table exists for that block in the active world.
		int blocknum = dq_fieldmap.GetFieldCord(chara.GetPosition(), dq_fieldmap.IsMapBGMode());
		FIELD_AREA areaId = dq_fieldmap.GetFieldActiveWorldID();
		FLDMEM_MAPTABLE memMapTable = field_sub.GetMemMapTable(blocknum, areaId);
		if(!(bool)memMapTable)
			return false;
		
		return true;
	}
	
	public static void EnableSuspendSave( bool sw )
	{
		isDisableSuspendSave = !sw;
	}
	
	public static bool SkipMapJumpAutoSave
	{
		get{ return _skipMJAS; }
		set{ _skipMJAS = value; }
	}
	
	public static bool DisableMapJumpAutoSave
	{
		get{ return _disableMJAS; }
		set{ _disableMJAS = value; }
	}

	public static void ReturnTitleScene()
	{
		dqCScene mainScene = mloop.GetMainScene();

		mainScene.InitSeSrc();
		mainScene.InitSeBas();
		// Only sets the menu's end action to go to the title. The scene change itself is left to
		// whatever code reads endact.
		dq_menu.GetCmdArgInfo().endact = DQ_CMDENDACT.DQ_CMDENDACT_GOTO_TITLE;
	}
}
