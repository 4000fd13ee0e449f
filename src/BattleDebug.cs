/*
 * Holds static debug settings for forcing a battle setup and applies them to the game.
 * SettingEnvironment writes the party level, party size and time of day into the save data and the
 * main scene. SettingBattleMonster copies the monster groups into an encounter list.
 * ClearOrderParameter puts the battle-order fields back to their start values. The log helpers and
 * DebugDisplay produce output only when their DebugDefs switches are on; DebugDisplay draws enemy
 * stats and the battle camera direction as GUI boxes.
 */
using UnityEngine;
using System;

static public class BattleDebug
{
    /// <summary>
    /// MONS_ID_INVALID is the value ClearOrderParameter writes into every MonsterNo slot, one below
    /// MONS_ID_START.
    /// </summary>
    public const	int MONS_ID_INVALID	= 99;				/// 敵の番号は(必ず）100以上から始めること；
    public const	int MONS_ID_START	= 100;				/// 敵の番号は(必ず）100以上から始めること；
    public static bool	EasyEncount	= false;
    public static bool	OrderEncount = false;
    public static bool	StartBattle	= false;

    public static int	EncountTileNo = 0;
    /// <summary>
    /// MonsterNo, MonsterNum and MonsterActIdx share slot indices. Slot i is a group with ID
    /// MonsterNo[i] and size MonsterNum[i], and a size of 0 or less drops that group.
    /// </summary>
    public static int[]	MonsterNo	= new int[] {MONS_ID_INVALID, MONS_ID_INVALID, MONS_ID_INVALID, MONS_ID_INVALID};
    public static int[]	MonsterNum	= new int[] {1, 0, 0, 0};
    public static int[]	MonsterActIdx	= new int[] {-1, -1, -1, -1};

    public static int	FirstAttack	= 0;
    public static int	PlayerLevel	= 0;
    public static int	PlayerNum		= 0;
    public static float	Time		= 0.0f;
    public static string	MapName		= null;
    public static STATUS_EFF MonsterDefaultSTEFF = STATUS_EFF.NONE;
    public static BTL_ROUND_RESULT	BattleDebugResult	= BTL_ROUND_RESULT.NONE;		// デバッグ用戦闘結果
    public static bool	SHT_100P_FLAG		= false;
    public static FIRST_ATTACK	FirstAttackNormal	= FIRST_ATTACK.NONE;	// デバッグ時の先制攻撃設定
    public static int	DropItemConfig		= 0;
	public static btl_cmn.AUTO_CMD	AutoBattleCmd		= btl_cmn.AUTO_CMD.NONE;
	public static btl_cmn.AUTO_CMD_TYPE AutoBattleCmdType	= btl_cmn.AUTO_CMD_TYPE.NONE;	// デバッグ自動戦闘時のモンスターコマンド種類	
	public static btl_cmn.AUTO_TILE	AutoBattleTile		= btl_cmn.AUTO_TILE.RANDOM;	// デバッグ自動戦闘時の戦闘背景
	public static bool	OrderBattleSelFlag	= false;					// 戦闘オーダーが選択されたかどうか
	public static bool	AutoBattleCmdTypeSetFlag = false;					// デバッグ自動戦闘時のモンスターコマンド設定フラグ

	public static int[]	TeamMonsterActIdx	= new int[] {-1, -1, -1};	// 味方仲間モンスターの判定タイプ（-1は自動判定）

	public static int	FieldAngle	= 0;			// 足場の角度（デバッグ用）
	public static float	FieldAngleF	= -1.0f;		// 足場の角度（デバッグ用）

	/// <summary>
	/// Resets only the order parameters; the encounter toggles, FieldAngle and the auto-battle
	/// fields keep their values.
	/// </summary>
	public static void	ClearOrderParameter()
	{
		FirstAttack			= 0;
		PlayerLevel			= 0;
		PlayerNum			= 0;
		Time				= 0.0f;
		MapName				= null;
		MonsterDefaultSTEFF	= STATUS_EFF.NONE;

		for ( int i = 0; i < MonsterNo.Length; i++ ) {
			MonsterNo[i] = MONS_ID_INVALID;
		}
		for ( int i = 0; i < MonsterNum.Length; i++ ) {
			MonsterNum[i] = 0;
		}
		for ( int i = 0; i < MonsterActIdx.Length; i++ ) {
			MonsterActIdx[i] = -1;
		}
		for ( int i = 0; i < TeamMonsterActIdx.Length; i++ ) {
			TeamMonsterActIdx[i] = -1;
		}
		// Set after the loops so the first group is back at a count of 1 and the others at 0, as
		// in the field initializer.
		MonsterNum[0]	= 1;
		FieldAngleF		= -1.0f;
	}

	///** PC用のログ出力
	public static void	Log(string str)											{ if ( DebugDefs.BATTLE_LOG_OUT ) { Debug.Log(str);		} }
	public static void	LogWarning(string str)									{ if ( DebugDefs.BATTLE_LOG_OUT ) { Debug.LogWarning(str);	} }
	public static void	LogError(string str)									{ if ( DebugDefs.BATTLE_LOG_OUT ) { Debug.LogError(str);	} }
	/// <summary>
	/// The 000.0000 format pads to three integer digits, so 1.5 prints as 001.5000.
	/// </summary>
	public static void	VectorLog(string title, Vector3 vec) {
		if ( DebugDefs.BATTLE_LOG_OUT ) {
			Log ( string.Format ( title+"{0:000.0000}, {1:000.0000}, {2:000.0000}\n", vec[0], vec[1], vec[2] ) );
		}
	}
	/// <summary>
	/// The matrix prints row by row, with m00 to m03 on the first line.
	/// </summary>
	public static void	MatrixLog(string title, Matrix4x4 mtx) {
		if ( DebugDefs.BATTLE_LOG_OUT ) {
			Log ( string.Format ( title
									  +"              {0:000.0000}, {1:000.0000}, {2:000.0000}, {3:000.0000}\n"
									  +"              {4:000.0000}, {5:000.0000}, {6:000.0000}, {7:000.0000}\n"
									  +"              {8:000.0000}, {9:000.0000}, {10:000.0000}, {11:000.0000}\n"
									  +"              {12:000.0000}, {13:000.0000}, {14:000.0000}, {15:000.0000}\n",
								  mtx.m00, mtx.m01, mtx.m02, mtx.m03,
								  mtx.m10, mtx.m11, mtx.m12, mtx.m13,
								  mtx.m20, mtx.m21, mtx.m22, mtx.m23,
								  mtx.m30, mtx.m31, mtx.m32, mtx.m33 ) );
		}
	}

	///** 戦闘オーダー用の環境設定
	public static void SettingEnvironment()
	{
		// レベル上昇
		if (PlayerLevel > 0) {
			// Party indices 0 to 3 each get the same target level.
			for ( int i = 0; i < 4; i++ ) {
				user_param.PlayerLevelUp( i, PlayerLevel );
			}
		}
		
		// 仲間追加
		if(PlayerNum	> 0) {
			CUserData	userData	= dq_main.SaveData.UserData;
			// The party line is reinitialised first, then characters 0 to PlayerNum-1 join in
			// order; with PlayerNum = 2 that is characters 0 and 1.
			userData.InitJoinParyChara(CUserData.PTLINE.PTLINE_INIT);
			
			for(int i = 0; i < PlayerNum; i++) {
				userData.JoinPartyChara(i);
			}
		}

		// 時間設定
		if (Time > 0) {
			// Only a positive Time is applied; 0 leaves the scene's current time alone.
			float	now_time			= Time;
			dqCScene	mainScene	= mloop.GetMainScene();
			mainScene.SetTime(now_time);	// 時間帯を設定
		}
	}

	public static void	SettingBattleMonster( ENCOUNT_MONSTER_LIST encountMonsList ) {
		// groupCount counts only slots with a positive size, so it matches the number of entries
		// the second loop fills.
		int	count	= 0;
		for ( int i = 0; i < MonsterNum.Length; i++ ) {
			if (MonsterNum[i] > 0) count++;
		}
		encountMonsList.groupCount = count;
		encountMonsList.first_atk	= (FIRST_ATTACK)FirstAttack;
		// A nonzero FirstAttack sets the rate to MONS_ID_START (100); otherwise the rate is 0.
		encountMonsList.first_atk_rate	= FirstAttack==0 ? 0 : MONS_ID_START;

		// n advances only on kept groups, packing them from info[0]. For example, MonsterNum
		// {2,0,3,0} gives groupCount 2, with info[0] from slot 0 and info[1] from slot 2.
		for (int i = 0, n = 0; i < MonsterNum.Length; i++ ) {
			if (MonsterNum[i] <= 0) continue;
			encountMonsList.info[n].monsterCount	= MonsterNum[i];
			encountMonsList.info[n].monsterID		= MonsterNo[i];
			n++;
		}
	}

	public static void	DebugDisplay( dqCScene scene ) {
	
	if ( dq_main.IsBattleMode(false) ) {

		// 戦闘用デバッグ表示モード
		if (DebugDefs.BATTLE_ENEMY_PARAM_DISP) {
			float	x = 0;
			float	y = 280;
			float	w = Screen.width / 8.0f;
			float	width 	= w;
			float	height	= 100;
			Color	save_col	= GUI.color;
			int		save_depth	= GUI.depth;

			// ChooseSide fills up to 32 entries and returns how many it wrote, which bounds the
			// loop below.
			BTL_CHARA_INFO[]	enemy_param	= new BTL_CHARA_INFO[32];
			int					EnemyNum	= dq_battle.btlChrMan.ChooseSide( GROUP_ABSID.MONSTER, enemy_param, enemy_param.Length, true, true );
			
			GUI.color = Color.white;
			GUI.depth = -1;
			
			for (int i = 0; i < EnemyNum; i++) {
				BTL_CHARA_INFO	info	= enemy_param[i];
				string	str;
				str = string.Format( "ID: {0,3}\nHP: {1,4}\nMP: {2,4}\nPW: {3,4}\nDF: {4,4}\nAG: {5,4}",
									info.unit_id,
									info.GetHp(),
									info.GetMp(),
									info.sts_param.power[1],
									info.sts_param.defence[1],
									info.sts_param.agility[1]
								  );
				GUI.Box ( new Rect ( x, y, width, height ), str );
				// Boxes run left to right at y 280, each one eighth of the screen width wide.
				x += width;
			}
			// Restoring the saved color and depth keeps later GUI drawing unaffected.
			GUI.color = save_col;
			GUI.depth = save_depth;
		}

		// カメラの表示
		CCameraControl	camera = scene.GetActiveCamera();
		float	cam_x = 0;
		// The camera box is 80 by 80 pixels and sits 130 pixels above the bottom edge.
		float	cam_y = Screen.height - 130;
		float	cam_width 	= 80;
		float	cam_height	= 80;
		Color	cam_save_col	= GUI.color;
		int		cam_save_depth	= GUI.depth;

		Vector3	vec = camera.GetDir();
		// The direction is normalised and each component is multiplied by Rad2Deg, so a direction
		// along +Z prints Z: 57.30.
		vec = Vector3.Normalize( vec );
		string	cam_str = string.Format( "Battle CAM\nX: {0:F2}\nY: {1:F2}\nZ: {2:F2}",
									vec.x * Mathf.Rad2Deg,
									vec.y * Mathf.Rad2Deg,
									vec.z * Mathf.Rad2Deg
								  );
		GUI.color = Color.white;
		GUI.depth = -1;
		GUI.Box ( new Rect ( cam_x, cam_y, cam_width, cam_height ), cam_str );
		GUI.color = cam_save_col;
		GUI.depth = cam_save_depth;

	}
	
	}

}
