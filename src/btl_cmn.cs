/*
 * Tracks whether a battle has been triggered and how. The debug, event, random and scout entry
 * points return early when a battle is already pending, and refuse or cancel it in party talk
 * mode. Otherwise they set the run flag, encounter type, first-attack mode, battle map number and
 * tile number, which are kept in static fields for the getters. PreCheckSymbolEncount clears the
 * flag and the type, and PostEncount clears the debug triggers. The class also shifts the
 * touch-battle camera aim based on the battle progress value seen two calls earlier, and allocates
 * byte buffers.
 */
using UnityEngine;
/// <summary>
/// バトル共通関数 [Battle/Util/CMN. common function]
/// </summary>
public static class btl_cmn
{	
	/// <summary>
	/// フィールドで戦闘開始したとき(エンカウントしたとき)の初回行
	/// </summary>
	public enum AUTO_CMD
	{
		FIGHT,
		RUNAWAY,
		THREATEN,

		NONE
	}

	/// <summary>
	/// オートコマンド コマンドのタイプ
	/// </summary>
	public enum AUTO_CMD_TYPE
	{
		NONE,
		ATTACK,		//攻撃
		DEFENSE,	//身代わり防御
		CHARGE,		//集中するためのもの
		OK,			//魔法を唱えるなどキャラが何かやるためのもの
	};

	/// <summary>
	/// エンカウントのタイプ
	/// </summary>
	public enum ENCOUNT_TYPE
	{
		SYMBOL,			///< シンボルエンカウント
		SCOUT,			///< マルチプレイのスカウト
		RANDOM,			///< ランダムエンカウント
		EVENT,			///< イベント発生でのバトル開始
		DEBUG,			///< デバッグ用エンカウント
		
		NUM,
		NONE,
	}
	
	public enum AUTO_TILE
	{
		RANDOM,							///< ランダムでセット
		FIX,							///< とりあえず0番に固定
		KIZUCHI_FIX,					///< とりあえずバトルタイルリストのキー値に埋まっている
	};

	public const float TOUCH_BATTLE_CAMERA_FOV = 80f;
	public const float TOUCH_BATTLE_CAMERA_INPUT_Y_ADD = -0.34f;
	
	/// <summary>
	/// Once an encounter method sets this, each encounter method returns without changes until
	/// PreCheckSymbolEncount clears it.
	/// </summary>
	static bool sRunBattleFlag = false;						///< バトル発生フラグ
	static ENCOUNT_TYPE sEncountType = ENCOUNT_TYPE.NONE;	///< エンカウントしたタイプ
	/// <summary>
	/// PreCheckSymbolEncount does not reset this or the map and tile numbers, so they keep the last
	/// encounter's values.
	/// </summary>
	static FIRST_ATTACK sFirstAttack = FIRST_ATTACK.NONE;	///< 最初の攻撃
	
	static int sBattleMapNo = -1;
	static int sEncountTileNo = -1;
	
	public static LoadChrSndInfo sLoadInfo = new LoadChrSndInfo();

	/// <summary>
	/// シンボルエンカが動く前の初期化
	/// </summary>
	public static void InitSymbolEncount()
	{
		//バトル開始地点を設定
		sBattleMapNo = dq_mapinfo.SearchMapNo( "b01z01" );
	}

	public static void PreCheckSymbolEncount()
	{
		//初期化
		sRunBattleFlag = false;
		sEncountType   = ENCOUNT_TYPE.NONE;
	}
	
	/// <summary>
	/// デバッグ用にエンカウント
	/// </summary>
	public static void DebugEncount()
	{
		//既に発動中なら無視する
		if(sRunBattleFlag)
			return;
		
		//現在のマップ番号
		int map_no = dq_mapjump.GetMainMapNo();
		
		//ショートカットキーならやる
		if(DebugDefs.BATTLE_DEBUG && DebugInput.GetKeyTrig(DebugKey.SHORTCUT))
		{
			// The shortcut key only arms easy-encount; the battle starts only in the walk loop, on
			// a map that allows battles.
			BattleDebug.EasyEncount = true;
			BattleDebug.StartBattle = true;
		}

		// Easy-encount takes the battle map from the current map and encounter polygon;
		// order-encount uses the named debug map, or b01z01 when no name is set.
		if(BattleDebug.EasyEncount)
		{
			if(BattleDebug.StartBattle && dq_main.IsWalkLoop() && dq_mapinfo.IsBootBattle(map_no))
			{
				//エンカウント前パラメータ初期化
				BattleDebug.ClearOrderParameter();
				
				// A debug tile number of zero or less keeps the previous tile number.
				if(BattleDebug.EncountTileNo > 0)
					sEncountTileNo = BattleDebug.EncountTileNo;

				//環境設定
				BattleDebug.SettingEnvironment();
				
				sEncountType = ENCOUNT_TYPE.DEBUG;
				sRunBattleFlag = true;
				sBattleMapNo   = dq_mapinfo.GetBattleMapNo( map_no, dq_ctrl.main_ctrl_info.enc_poly );
				sFirstAttack   = BattleDebug.FirstAttackNormal;
		
				dq_battle.SetOrderEncount(-1, null);
				BattleDebug.OrderBattleSelFlag = true;
			}
		}
		else if(BattleDebug.OrderEncount)
		{
			if(BattleDebug.StartBattle && dq_main.IsWalkLoop() && dq_mapinfo.IsBootBattle(map_no))
			{
				//環境設定
				BattleDebug.SettingEnvironment();
				
				sEncountType = ENCOUNT_TYPE.DEBUG;
				sRunBattleFlag   = true;
				
				if(( BattleDebug.MapName != null ) && ( BattleDebug.MapName != "" ))
					sBattleMapNo = dq_mapinfo.SearchMapNo( BattleDebug.MapName );
				else
					sBattleMapNo = dq_mapinfo.SearchMapNo( "b01z01" );
		
				sFirstAttack     = ( FIRST_ATTACK )BattleDebug.FirstAttack;
				
				dq_battle.SetOrderEncount(-1, null);
				BattleDebug.OrderBattleSelFlag = true;
				
				// Converts the debug angle from degrees to radians; for example, 90 gives about
				// 1.571.
				BattleDebug.FieldAngleF = 2 * (float)System.Math.PI * ( BattleDebug.FieldAngle / 360.0f );
			}
		}
		

		//バトルを起動できないマップでは、もしONでも抜けさせる
		if(!dq_mapinfo.IsBootBattle(map_no))
			sRunBattleFlag = false;

		// Party talk mode clears the run flag, but the debug settings and the order-encount call
		// made above stay in effect.
		if(ScriptFunc.IsPartyTalkMode())
			sRunBattleFlag = false;
	}

	/// <summary>
	/// イベント発生でのバトル開始
	/// </summary>
	/// <returns>true:強制終了 false:何もしない</returns>
	public static bool EventEncount()
	{
		//既に発動中なら無視する
		if(sRunBattleFlag)
			return(false);

		if(ScriptFunc.IsPartyTalkMode())
			return false;
		
		//現在のマップ番号
		int map_no = dq_mapjump.GetMainMapNo();
		
		//イベントエンカウント判定
		{
			// The flag was false on entry, so end and the map block below both depend only on
			// whether an event battle boots here.
			bool end = false;
			
			//イベントエンカウントをするかどうか
			if(dq_ctrl_ext.IsRunEventBattleBoot())
			{
				sRunBattleFlag = true;
				sEncountType = ENCOUNT_TYPE.EVENT;
				sFirstAttack = FIRST_ATTACK.NONE;
				end  = true;
			}
			//バトルマップ設定
			if(sRunBattleFlag)
			{
				EV_BTL_INFO_SET btl_info = dq_ctrl_ext.GetRunEventBtlInfo();
				
				dq_battle.btlMainInfo.field_angle = btl_info.map_angle;

				// A map number of -1 in the event info means the battle map is derived from the
				// current map and encounter polygon.
				if(btl_info.map_no != -1)
				{
					sBattleMapNo = btl_info.map_no;
				}
				else
				{					
					sBattleMapNo = dq_mapinfo.GetBattleMapNo( map_no, dq_ctrl.main_ctrl_info.enc_poly );
				}
				sEncountTileNo = (int)btl_info.tile_no;
			}
			return(end);
		}
	}
	
	/// <summary>
	/// ランダムエンカウント
	/// </summary>
	public static bool RandomEncount()
	{
		//既に発動中なら無視する
		if(sRunBattleFlag)
			return(false);

		//現在のマップ番号
		int map_no      = dq_mapjump.GetMainMapNo();
		
		//タイルNO取得
		int tile_no     = dq_ctrl.main_ctrl_info.GetEncountTileNo();
		
		if(ScriptFunc.IsPartyTalkMode())
			return false;

		// From here the method returns true; the tile number comes from the encounter tile under
		// the player, and the first-attack mode comes from the normal debug setting.
		sRunBattleFlag = true;
		sEncountType = ENCOUNT_TYPE.RANDOM;
		sEncountTileNo = tile_no;

		sFirstAttack = BattleDebug.FirstAttackNormal;
		
		dq_battle.SetOrderEncount(-1, null);
		
		sBattleMapNo = dq_mapinfo.GetBattleMapNo( map_no, dq_ctrl.main_ctrl_info.enc_poly );
		return(true);
	}

	/// <summary>
	/// スカウトエンカウント
	/// </summary>
	public static bool ScoutEncount(ENCOUNT_MONSTER_LIST mons_list)
	{
		//既に発動中なら無視する
		if(sRunBattleFlag)
			return(false);

		//現在のマップ番号
		int map_no      = dq_mapjump.GetMainMapNo();

		if(ScriptFunc.IsPartyTalkMode())
			return false;

		sRunBattleFlag = true;
		sEncountType = ENCOUNT_TYPE.SCOUT;
		// Scout battles have no tile, so -1 is stored; the first-attack mode and the monster list
		// come from the scout list.
		sEncountTileNo = -1;
		sFirstAttack = mons_list.first_atk;

		dq_battle.SetOrderEncount(-1, mons_list);
		
		sBattleMapNo = dq_mapinfo.GetBattleMapNo( map_no, dq_ctrl.main_ctrl_info.enc_poly );
		return(true);
	}

	/// <summary>
	/// エンカウント後処理
	/// </summary>
	public static void PostEncount()
	{
		// With both triggers cleared, neither debug branch runs on the next DebugEncount call.
		BattleDebug.StartBattle = false;
		BattleDebug.EasyEncount = false;
		BattleDebug.OrderEncount = false;
	}

	public static void SetBattleMapNo(int btlMapNo)
	{
		sBattleMapNo = btlMapNo;
	}

	public static int GetBattleMapNo()
	{
		return sBattleMapNo;
	}
	
	public static void SetEncountTileNo(int tileNo)
	{
		sEncountTileNo = tileNo;
	}
	
	public static int GetEncountTileNo()
	{
		return sEncountTileNo;
	}
	
	public static FIRST_ATTACK GetFirstAttack()
	{
		return sFirstAttack;
	}

	/// <summary>
	/// バトル発動中かどうか
	/// </summary>
	public static bool IsRunBattle()
	{
		return sRunBattleFlag;
	}
	
	/// <summary>
	/// エンカウントしたタイプを取得
	/// </summary>
	public static ENCOUNT_TYPE GetEncountType()
	{
		return sEncountType;
	}
	
	/// <summary>
	/// Holds two progress readings, both starting at 10. Each AdjustCameraParameters call tests the
	/// older one and then shifts in the current progress, so the tested value was read two calls
	/// earlier.
	/// </summary>
	static int[] localProgress = new int[]{10, 10};
	
	/// <summary>
	/// Only progress 21 can require the adjustment, and only when no monster team is enabled or it
	/// is not on its first turn.
	/// </summary>
	static bool IsAdjustCamera(int prg)
	{
		//カメラを弄る必要あり？
		if(10 <= prg && prg < 30)
		{
			switch(prg)
			{
			case 21:
				if(!btl_monsterteam.IsMonsterTeamEnable() || !btl_monsterteam.MonsterTeamFirstTurn())
					//入場中
					return true;
				break;
			}
		}
		return false;
	}
		
	public static void AdjustCameraParameters( ref Vector3 pos, ref Vector3 aim, out float fov, Vector3 rot)
	{
		//タッチバトル用にカメラを弄る
		fov = TOUCH_BATTLE_CAMERA_FOV;
		// fov is set to the fixed touch-battle value on every call; only aim.y changes, and only
		// when the delayed progress check passes.
		if(IsAdjustCamera(localProgress[0]))
		{
			aim.y += TOUCH_BATTLE_CAMERA_INPUT_Y_ADD;
			
			//ちょっとわかりにくいけど、20(自然5:3)はデフォルトの4:3でのNGUI表示
			//デフォを20:15で割った値→1.33
			//自然5:3でどれだけ下に寄せればいいかを割り出す、その結果を0.5してる
			float diff_right = NGUICamera2DControl.GetDiffHeight();
			// Adds half the NGUI height difference as a fraction of screen height; for example, a
			// difference of 96 on a 1920-high screen adds 0.025.
			aim.y +=  diff_right / ConstDef.GetScreenHeight() * 0.5f;
		}
		localProgress[0] = localProgress[1];
		localProgress[1] = dq_battle.btlMainInfo.progress;
	}

    public static BytePtr Alloc( int size, mgCStack stack = null )
    {
        Debug.Assert( size > 0 );

        // Each call allocates a new zeroed array whose length is the requested size converted by
        // mg_memory.GetConvertSize.
        int aligned_size = mg_memory.GetConvertSize( size );

        return new BytePtr( new byte[ aligned_size ] );
    }

    public static BytePtr Alloc64( int size, mgCStack stack = null )
    {
        Debug.Assert( size > 0 );

        // Like Alloc, but the converted size is also passed through algn64_size.
        int aligned_size = mg_memory.algn64_size( mg_memory.GetConvertSize( size ) );

        return new BytePtr( new byte[ aligned_size ] );
    }
}
