/*
 * Battle data types and helpers. BTL_MOTION_INFO and BIC_COMMAND read nested action command tables
 * from one BytePtr: a motion holds com_num commands, and each command holds code_num codes that a
 * cursor walks in order. BTL_ACTION_TARGETINFO records one target's outcome of an action. btl_file
 * holds data file paths and format strings. dq_menuwin hides battle menu parts and places the
 * party status windows. playerai_data loads the player AI file into a shared static manager. Each
 * Load takes the BytePtr by ref and advances it, so the loads must run in file order.
 */
using System.CodeDom.Compiler;
using System;
using UnityEngine;
#pragma warning disable 0169

/// <summary>
/// One action's command inside a motion record. id is what BTL_MOTION_INFO.Search matches on, and
/// code holds code_num codes read one at a time through the cursor.
/// </summary>
public class BIC_COMMAND {

	//---------------------------------------------------------------
	//		メンバ変数
	//---------------------------------------------------------------
	public ACTION_LIST_E		id;
	public short				offset;
	/// <summary>
	/// GetCode bounds the cursor by this count, not by code.Length; Load and Copy keep the two
	/// equal.
	/// </summary>
	public short				code_num;
	public BIC_CODE[]			code;

	/// <summary>
	/// This is the cursor into code. Load and ResetCodeCnt set it to 0, NextCode advances it, and
	/// Copy carries it over.
	/// </summary>
	private int code_cnt;

	//---------------------------------------------------------------
	//		メンバ関数
	//---------------------------------------------------------------

	public BIC_COMMAND() {
	}

	/// <summary>
	/// This returns the code at the cursor. Once the cursor reaches code_num, it returns
	/// BIC_CODE.Null, whose code is 0. For example, with code_num 2, cursors 0 and 1 return entries
	/// and cursor 2 returns Null. After Clear, code is null and the assert fires, but code_num is
	/// 0, so Null still comes back without indexing.
	/// </summary>
	public BIC_CODE GetCode()
	{
		Debug.Assert(code != null);
		if (code_cnt >= code_num) {
			return BIC_CODE.Null;
		}
		return code[ code_cnt ];
	}

	/// <summary>
	/// There is no upper bound here; past code_num, GetCode simply keeps returning Null.
	/// </summary>
	public void NextCode()
	{
		code_cnt++;
	}

	public void ResetCodeCnt()
	{
		code_cnt = 0;
	}

	public void Clear()
	{
		id			= ACTION_LIST_E.NULL;
		offset		= 0;
		code_num	= 0;
		code		= null;
		code_cnt	= 0;
	}

	//-----------------------------------------------------------
	public void Copy(BIC_COMMAND cmd)
	{
		id		= cmd.id;
		offset	= cmd.offset;
		code_num= cmd.code_num;

		code	= null;
		// BIC_CODE is a struct, so the new array already holds default entries, and calling Copy
		// on code[idx] writes into the array element in place. cmd.code must have at least
		// code_num entries.
		code	= new BIC_CODE[ code_num ];
		for (int idx=0; idx<code_num; idx++) code[ idx ].Copy(cmd.code[ idx ]);
		// Because the cursor is copied too, the copy resumes at the same code as the source.
		code_cnt= cmd.code_cnt;
	}

	//-----------------------------------------------------------
	public void Load(ref BytePtr rawData)
	{
		// A record is an Int32 id, an Int16 offset and an Int16 count, then that many Int32 codes,
		// so its size is 8 + 4 × code_num bytes (3 codes gives 20 bytes). A negative count makes
		// the array allocation throw OverflowException.
		id			= (ACTION_LIST_E)rawData.GetInt32();
		offset		= rawData.GetInt16();
		code_num	= rawData.GetInt16();

		code		= null;
		code		= new BIC_CODE[ code_num ];
		for (int idx=0; idx<code_num; idx++) code[ idx ].Load(ref rawData);
		code_cnt	= 0;
	}
}
/// <summary>
/// One target's outcome of an action. It records which unit and scene slot was hit, the points and
/// status bits it changed, its HP, its tension and its message counters.
/// </summary>
[System.Serializable]
public class BTL_ACTION_TARGETINFO : CppClass {

	/// <summary>
	/// Field initializers run before this body, so sub_point, substatus and msg_info already exist.
	/// A value of -1 marks an unset unit or scene id. tame_chg_status, cause_item_no,
	/// msg_special_id and debug keep their default values.
	/// </summary>
	public BTL_ACTION_TARGETINFO() {
		target_unit_id	= -1;
		sub_unique_id	= -1;
		target_scene_id	= -1;
		reaction	= BTL_DMG_REACT.NO_REACT;
		result_point	= 0;
		add_point		= 0;
		// The loop bounds 1 and 2 below match the sizes given to sub_point and substatus at their
		// declarations; a bound larger than the array would throw.
		for (int i=0; i<1; i++)
		{
			sub_point[ i ]		= 0;
		}
		metamorphose_unit_id= -1;
		kaishin_flag	= false;
		nondmg_flag		= false;
		react_mot		= 0;
		is_wide_range	= false;
		is_same_unit	= false;
		is_alone		= false;
		is_effective	= false;
		is_eff_wide_range= false;
		is_eff_same_unit	= false;
		is_eff_alone		= false;
		react_status_before	= 0;
		add_status		= 0;
		status_on		= 0;
		status_off		= 0;
		hp				= 0;
		hp_max			= 0;
		result_status	= 0;
		react_status	= 0;
		for (int i=0; i<2; i++)
		{
			substatus[ i ]		= 0;
		}
		tame_level		= 0;
		tension_level	= TENSION_LEVEL.NONE;
		p_chara_info	= null;
		migawari_from	= null;
		msg_cnt			= 0;
		msg_cnt_n		= 0;
		msg_cnt_be		= 0;
		msg_cnt_e		= 0;
		msg_cnt_ae		= 0;
	}

	//-------------------------------------------------------
	//		メンバ取得
	public int GetTotalChngPoint()
	{
		// This is add_point plus sub_point[0]. For example, add_point 30 with sub_point[0] 5 gives
		// 35. GetChngPoint returns add_point alone, and GetAddPoint returns sub_point[0].
		return add_point + sub_point[0];
	}
	public int GetChngPoint()
	{
		return add_point;
	}
	public int GetAddPoint()
	{
		return sub_point[0];
	}

	public int		target_unit_id;
	public int		sub_unique_id;
	public short	target_scene_id;
	public BTL_DMG_REACT	reaction;
	public int		result_point;
	public int		add_point;
	public int[]	sub_point = new int[ 1 ];
	public int		metamorphose_unit_id;
	public bool		kaishin_flag;
	public bool		nondmg_flag;
	public sbyte	react_mot;
	public bool		is_wide_range;
	public bool		is_same_unit;
	public bool		is_alone;
	public bool		is_effective;
	public bool		is_eff_wide_range;
	public bool		is_eff_same_unit;
	public bool		is_eff_alone;
	public int		hp;
	public int		hp_max;
	public long		react_status_before;
	public long		add_status;
	public long		status_on;
	public long		status_off;
	public long		result_status;
	public int		react_status;
	public int[]	substatus = new int[2];
	public int		tame_level;
	public TENSION_LEVEL	tension_level;
	public TAME_CHG_STATUS	tame_chg_status;
	/// <summary>
	/// Each target gets its own TARGET_MSG_INFO instance from this initializer.
	/// </summary>
	public TARGET_MSG_INFO	msg_info = new TARGET_MSG_INFO();
	public BTL_CHARA_INFO p_chara_info;
	public BTL_CHARA_INFO migawari_from;
	public int		cause_item_no;
	public sbyte	msg_cnt;
	public sbyte	msg_cnt_n;
	public sbyte	msg_cnt_be;
	public sbyte	msg_cnt_e;
	public sbyte	msg_cnt_ae;
	public sbyte	msg_special_id;
	public BTLDBG_DATAINFO debug;
}
/// <summary>
/// Init works on the struct it is called on. Called on a copy, such as a foreach variable or a
/// value returned by a property, it leaves the original unchanged.
/// </summary>
public struct BTL_POS_INFO {

	//----------------------------------------------------------------
	//		変数
	//----------------------------------------------------------------
	public ushort		ctrl_flag;
	public Vector3		base_pos;
	public float		baserot;

	//----------------------------------------------------------------
	//		関数
	//----------------------------------------------------------------
	public void Init()
	{
		ctrl_flag				= 0;
		base_pos.Set(0.0f, 0.0f, 0.0f);
		baserot					= 0.0f;
	}
}
/// <summary>
/// Paths of battle data files. Names containing {0} or {1} are composite format strings for
/// string.Format.
/// </summary>
public static class btl_file {

	public const string CHR_BTLIN_PAC = "chara/chr_btlin.pac";
	public const string MONSTER_NAME_TXT = "monster_name.txt";
	public const string EVT_STRM_MWV = "02010060.mwv";
	public const string BTLEFF2_CHR = "chara/btleff2.chr";
	public const string STINFO_IMG = "stinfo.img"; 
	public const string EVENT_TEXT_PAC = "event/text/event_text.pac";
	public const string E201_B_TXT = "e201_b.txt";
	public const string CHARA_BT_COM_CHR = "chara/bt_com.chr";
	public const string MOTINFO_BIN = "motinfo.bin";
	public const string DEF_MOTINFO_BIN = "def_motinfo.bin";
	/// <summary>
	/// {0} is filled by string.Format; for example, 2 gives "motinfo2.bin".
	/// </summary>
	public const string MOTINFOX_BIN = "motinfo{0}.bin";
	public const string PLAYERAI02_BIN = "bin/playerai02.bin";
	public const string CHARA_XXX_CHR = "chara/{0}.chr";
	public const string EFFECT_XXX_CHR = "effect/{0}.chr";
	public const string BTL_XXX_STB = "btl/{0}.stb";
	public const string BTL_XXX_BIN = "btl/{0}.bin";
	public const string SND2_SP_XXX_SND = "snd2/sp/{0}.snd";
	public const string BLADE_CHR = "blade.chr";
	public const string BATTLE_EFF00_IMG = "battle_eff00.img";
	public const string TODOME_HIT_CHR = "todome_hit.chr";
	public const string MONSINI2_CHR = "monsini2.chr";
	public const string MONSINI2_BLUR_CHR = "monsini2_blur.chr";
	public const string MONSINI2_S_CHR = "monsini2_s.chr";
	public const string MAGIC_ENEMY_CHR = "effect/magic_enemy.chr";
	public const string EFF_MAHOKAN_CHR = "effect/eff_mahokan.chr";
	public const string EFF_BADSTATUS_CHR = "effect/ts_btstatus.chr";
	public const string EFF_SHTAURA_CHR = "effect/ts_super.chr";
	public const string HIT_EFF_CHR = "effect/ts_hit.chr";
	public const string DEAD_CHR = "dead.chr";
	public const string EFFECT_MT_HATUDO_KIRA_CHR = "effect/mt_hatudo_kira.chr";
	public const string SND2_SP_SP_403_SND = "snd2/sp/SP_403.snd";
	public const string EFFECT_MT_DAIDAMEGE_CHR = "effect/mt_daidamege_h.chr";
	/// <summary>
	/// This is the same path as EFF_MAHOKAN_CHR.
	/// </summary>
	public const string EFFECT_EFF_MAHOKAN_CHR = "effect/eff_mahokan.chr";
	public const string EFFECT_PAF_ASA_CHR = "effect/paf_asa.chr";
	public const string EFFECT_PAF_HIRU_CHR = "effect/paf_hiru.chr";
	public const string EFFECT_PAF_YUU_CHR = "effect/paf_yuu.chr";
	public const string EFFECT_PAF_YORU_CHR = "effect/paf_yoru.chr";
	/// <summary>
	/// D3 zero-pads the first argument to three digits, so chrId 1 with skin 2 gives
	/// "chara/c001_skin2.chr".
	/// </summary>
	public const string CHARA_C00X_SKINX_CHR = "chara/c{0:D3}_skin{1}.chr";
	public const string CHARA_C00X_HIGHX_CHR = "chara/c{0:D3}_high{1}.chr";
	public const string CHARA_C00X_BTSP00X_CHR = "chara/c{0:D3}_btsp{1:D3}.chr";
	public const string CHARA_C00X_BTX_TAME_CHR = "chara/c{0:D3}_bt{1}_tame.chr";
	public const string CHARA_C00X_BTX_TAME_USA_CHR = "chara/c{0:D3}_bt{1}_tame_usa.chr";
	public const string CHARA_C00X_BTX_ZAO_CHR = "chara/c{0:D3}_bt{1}_zao.chr";
	public const string C001_KAMI_CHR = "c001_kami.chr";
	public const string MAGIC_ARIA_CHR = "magic_aria.chr";
	public const string BIN_MONS_MEM_TXT = "bin/mons_mem.txt";
	public const string MENU_BT3_IMG = "menu/bt3.img";
	public const string BTLLOAD_OWNER_TXT = "btlload_owner.txt";
	public const string SKILL_INFO_TXT = "skill_info.txt";
	public const string TEAM_TECH_TXT = "team_tech.txt";
	public const string CHARA_C002_EXT5_TAMA_CHR = "chara/c002_ext5_tama.chr";
	public const string CHARA_C004_EXT1_C4W001B2_CHR = "chara/c004_ext1_c4w001b2.chr";
	public const string BTL_CAM_VER2H_STB = "btl_cam_ver2h.stb";
	public const string BTL_SPT_VER2D_STB = "btl_spt_ver2d.stb";
	public const string ACTMSG_4_TXT = "actmsg_4.txt";
	public const string ACTMSG_TEXT_3_TXT = "actmsg_text_3.txt";
	public const string ACTEFFMSG_2_TXT = "acteffmsg_2.txt";
	public const string ACTEFFMSG_TEXT_2_TXT = "acteffmsg_text_2.txt";
	public const string ACTEXTMSG_TEXT_2_TXT = "actextmsg_text_2.txt";
	public const string BIN_DEF_MOTINFO2_JP_PAK = "bin/def_motinfo2_jp.pak";
	public const string BIN_DEF_MOTINFO2_US_PAK = "bin/def_motinfo2_us.pak";

	/// <summary>
	/// The entries run c001, c002, c004, c003, so an index here does not match the number in the
	/// file name.
	/// </summary>
	public static readonly string[] CXXX_BTCOM_CHR = new string[] {
		"c001_btcom.chr",
		"c002_btcom.chr",
		"c004_btcom.chr",
		"c003_btcom.chr",
	};
	public static readonly string[] MOTINFO_XX_BIN = new string[] {
		"motinfo_pc.bin",		// とも
		"motinfo_ya.bin",		// ヤンガス
		"motinfo_ze.bin",		// ゼシカ
		"motinfo_ku.bin",		// くーちゃん
	};
	public const string SND_EXT = "snd";
	public const string ACTINFO_TXT = "actinfo_2.txt";
	public const string WEPINFO_TXT = "wepinfo.txt";
	public const string ARMINFO_TXT = "arminfo.txt";

	/// <summary>
	/// The extension is added here, so "c001" gives "chara/c001.chr". GetCharacterDirFixPath
	/// expects the caller to pass the extension.
	/// </summary>
	public static string ConvCharacterFilePath(string filename) {
		return ("chara/" + filename + ".chr");
	}

	public static string GetCharacterDirFixPath(string filename_ext) {
		return ("chara/" + filename_ext);
	}

	/// <summary>
	/// For example, chrId 4 with effNo 12 gives "chara/c004_btsp012.chr".
	/// </summary>
	public static string GetEffectCharacterFilePath(int chrId, int effNo) {
		return string.Format(btl_file.CHARA_C00X_BTSP00X_CHR, chrId, effNo);
	}
}
public static class dq_menuwin {

	//******************************************************************************
	//	定数
	//******************************************************************************
	//--------------------------------------------------------------
	//戦闘用 ウィンドウデータ
	//--------------------------------------------------------------
	public const int DQWIN_BATTLE_MAIN_X = 21;
	public const int DQWIN_BATTLE_MAIN_H = 120;
	/// <summary>
	/// This is screen height minus the 120-pixel window height, plus 16. A 480-high screen gives
	/// 376.
	/// </summary>
	public static int DQWIN_BATTLE_MAIN_Y(mgCDrawManager dman) { return (dman.GetScreenHeight() - dq_menuwin.DQWIN_BATTLE_MAIN_H + 16); }
	public static int DQWIN_BATTLE_LIMMIT_X(mgCDrawManager dman) { return (dman.GetScreenWidth() - 24); }

	public const int BATTLE_ANIM_START_POS = 84;

	//******************************************************************************
	//	BtlFontPrimInit
	//******************************************************************************
	public static void BtlFontPrimInit()
	{
		CMenuPartsGroupManager ptsman = menu_base.GetMenuPartsMan();

		//最初に描画させたくないパーツをあらかじめ非表示設定
		ptsman.SetVisibility(eMPTS_UNIQUE_ID.MUID_FRM_BTL_FONT_START_CMD_CONTROL, false, true);
		ptsman.SetVisibility(eMPTS_UNIQUE_ID.MUID_FRM_BTL_FONT_CHR_CMD_CONTROL, false, true);
		ptsman.SetVisibility(eMPTS_UNIQUE_ID.MUID_FRM_BTL_FONT_ENEMY_CONTROL, false, true);
		ptsman.SetVisibility(eMPTS_UNIQUE_ID.MUID_FRM_BTL_FONT_ITEM_CONTROL, false, true);
		ptsman.SetVisibility(eMPTS_UNIQUE_ID.MUID_FRM_BTL_FONT_TACTICS_CONTROL, false, true);
		ptsman.SetVisibility(eMPTS_UNIQUE_ID.MUID_FRM_BTL_FONT_TACTICS_CONTROL2, false, true);
		ptsman.SetVisibility(eMPTS_UNIQUE_ID.MUID_FRM_BTL_FONT_TACTICS_CONTROL3, false, true);
		ptsman.SetVisibility(eMPTS_UNIQUE_ID.MUID_FRM_BTL_FONT_PARTY_CONTROL, false, true);
		ptsman.SetVisibility(eMPTS_UNIQUE_ID.MUID_FRM_BTL_FONT_LIST_ANIM, false, true);
		ptsman.SetVisibility(eMPTS_UNIQUE_ID.MUID_BTL_PAGEOKURI, false, true);
		ptsman.SetVisibility(eMPTS_UNIQUE_ID.MUID_FRM_BTL_COMMENT2, false, true);
		ptsman.SetVisibility(eMPTS_UNIQUE_ID.MUID_FRM_BTL_COMMENT3, false, true);

	}

	//******************************************************************************
	//	BtlCursorPrimInit
	//******************************************************************************
	public static void BtlCursorPrimInit()
	{
		CMenuPartsGroupManager ptsman = menu_base.GetMenuPartsMan();

		ptsman.SetVisibility(eMPTS_UNIQUE_ID.MUID_BTL_CURSOR0, false, true);
		ptsman.SetVisibility(eMPTS_UNIQUE_ID.MUID_BTL_CURSOR1, false, true);
		ptsman.SetVisibility(eMPTS_UNIQUE_ID.MUID_BTL_CURSOR2, false, true);
		ptsman.SetVisibility(eMPTS_UNIQUE_ID.MUID_BTL_CURSOR3, false, true);
		ptsman.SetVisibility(eMPTS_UNIQUE_ID.MUID_BTL_CURSOR4, false, true);
		ptsman.SetVisibility(eMPTS_UNIQUE_ID.MUID_BTL_CURSOR_PARTY, false, true);

	}

	//***************************************************************************
	//	SetChrStatusWindow
	//***************************************************************************
	public static uint SetChrStatusWindow()
	{
		// Two branches place the status windows. When a team is called, up to three scene charas
		// are packed into consecutive frames. Otherwise, each of the four party slots keeps its
		// own frame. The return value is computed from the number of frames filled.
		CMenuPartsGroupManager ptsman = menu_base.GetMenuPartsMan();
		CUserData userData = dq_main.SaveData.UserData;

		//--------------------------------------------
		//ステータスウィンドウ管理
		//--------------------------------------------
		int draw_mbr = 0;
		if (battle_cmd.DQCmdBattleMan.IsNowTeamCalled()) {
			for (int brs_i = 0 ; brs_i < 3 ; brs_i++) {
				// Scene ids 160 to 162 are checked in order. Null, disabled or standby entries are
				// skipped without taking a frame.
				BTL_CHARA_INFO pInfo = dq_battle.btlChrMan.GetCharaInfoPtrScene(160 + brs_i);
				if (pInfo == null) {
					continue;
				}
				if (!pInfo.IsEnable()) {
					continue;
				}
				if (pInfo.IsStandby()) {
					continue;
				}
				// draw_mbr counts only the charas shown. So if the chara at 161 is standby, 160
				// takes frame 0 and 162 takes frame 1.
				ptsman.ChangeParent((eMPTS_UNIQUE_ID)((int)eMPTS_UNIQUE_ID.MUID_FRM_BTL_PEOPLE_WINDOW_FRAME_X_1 + draw_mbr),eMPTS_UNIQUE_ID.MUID_TEAM_ALLY_FRAME_1 + draw_mbr,true);
				ptsman.SetVisibilityEx(eMPTS_UNIQUE_ID.MUID_TEAM_ALLY_FRAME_1 + draw_mbr, true, (int)CMenuPartsGroupManager.AME_VISIBILITY.VISIBLE_ALL);//仲間ウィンドウ有効化
				ptsman.SetVisibilityEx((eMPTS_UNIQUE_ID)((int)eMPTS_UNIQUE_ID.MUID_FRM_BTL_PEOPLE_WINDOW_FRAME_X_1 + draw_mbr), true, (int)CMenuPartsGroupManager.AME_VISIBILITY.VISIBLE_ALL);//ウィンドウ有効化
				ptsman.SetVisibilityEx(eMPTS_UNIQUE_ID.MUID_FRM_BTL_PEOPLE_NAME_X_1 + draw_mbr, true, (int)CMenuPartsGroupManager.AME_VISIBILITY.VISIBLE_ALL);//文字ウィンドウ有効化
				ptsman.SetVisibilityEx(eMPTS_UNIQUE_ID.MUID_FRM_TEAM_FACE_EFFECT_1 + draw_mbr, true, (int)CMenuPartsGroupManager.AME_VISIBILITY.VISIBLE_ALL);
				ptsman.SetVisibility(eMPTS_UNIQUE_ID.MUID_TEAM_CALL_FRAME_NOT_1 + draw_mbr, false, false);//呼びかけ不能ウィンドウ無効化
				// The first argument is the frame slot and the second is the scene offset; the
				// party branch passes -1 instead.
				menu_parts_utl.UpdateDrawPersonBtlSts(draw_mbr, brs_i);
				draw_mbr++;
			}
			// Frames from draw_mbr through 3 are parked under MUID_FRAME_DRAWOUT and hidden. At
			// most three frames are filled, so frame 3 is always hidden in this branch.
			for (int brs_i = draw_mbr ; brs_i < 4 ; brs_i++) {
				//-----------------------------
				//まだまだ残ってる・・・
				//-----------------------------
				ptsman.ChangeParent(eMPTS_UNIQUE_ID.MUID_FRM_BTL_PEOPLE_WINDOW_FRAME_X_1 + brs_i,eMPTS_UNIQUE_ID.MUID_FRAME_DRAWOUT,true);
				ptsman.SetVisibilityEx((eMPTS_UNIQUE_ID)((int)eMPTS_UNIQUE_ID.MUID_FRM_BTL_PEOPLE_WINDOW_FRAME_X_1 + brs_i), false, (int)CMenuPartsGroupManager.AME_VISIBILITY.VISIBLE_ALL);
			}
		}
		else {
			//-------------------------------------------
			//ステータスウィンドウに座るキャラクタを決める
			//-------------------------------------------
			for (int rrr_i = 0 ; rrr_i < 4 ; rrr_i++) {
				// A negative unit id marks an empty slot. That slot's frame is hidden and not
				// compacted, so gaps stay in place.
				int party_unit = userData.GetPartyOrderUnitID(rrr_i);
				if ( 0 <= party_unit) {
					// The frame's parent is picked by the unit's id, while the frame itself is
					// picked by the slot index.
					ptsman.ChangeParent(eMPTS_UNIQUE_ID.MUID_FRM_BTL_PEOPLE_WINDOW_FRAME_X_1 + rrr_i,(eMPTS_UNIQUE_ID)((int)eMPTS_UNIQUE_ID.MUID_TEAM_ALLY_FRAME_1+party_unit),true);
					ptsman.SetVisibilityEx((eMPTS_UNIQUE_ID)((int)eMPTS_UNIQUE_ID.MUID_TEAM_ALLY_FRAME_1 + party_unit), true, (int)CMenuPartsGroupManager.AME_VISIBILITY.VISIBLE_ALL);//仲間ウィンドウ有効化
					ptsman.SetVisibilityEx(eMPTS_UNIQUE_ID.MUID_FRM_BTL_PEOPLE_WINDOW_FRAME_X_1 + rrr_i, true, (int)CMenuPartsGroupManager.AME_VISIBILITY.VISIBLE_ALL);//ウィンドウ有効化
					ptsman.SetVisibilityEx(eMPTS_UNIQUE_ID.MUID_FRM_BTL_PEOPLE_NAME_X_1 + rrr_i, true, (int)CMenuPartsGroupManager.AME_VISIBILITY.VISIBLE_ALL);//文字ウィンドウ有効化
					ptsman.SetVisibilityEx(eMPTS_UNIQUE_ID.MUID_FRM_TEAM_FACE_EFFECT_1 + rrr_i, true, (int)CMenuPartsGroupManager.AME_VISIBILITY.VISIBLE_ALL);
					// Only slots 0 to 2 touch a MUID_TEAM_ALLY_FRAME_NOT part.
					if ( rrr_i < 3 )
						ptsman.SetVisibility(eMPTS_UNIQUE_ID.MUID_TEAM_ALLY_FRAME_NOT_1 + rrr_i, false, false);//呼びかけ不能ウィンドウ無効化
					menu_parts_utl.UpdateDrawPersonBtlSts(rrr_i, -1);
					draw_mbr++;//総数いるぞ
				}
				else {
					//------------------
					//居ない
					//------------------
					ptsman.ChangeParent(eMPTS_UNIQUE_ID.MUID_FRM_BTL_PEOPLE_WINDOW_FRAME_X_1 + rrr_i,eMPTS_UNIQUE_ID.MUID_FRAME_DRAWOUT,true);
					ptsman.SetVisibilityEx(eMPTS_UNIQUE_ID.MUID_FRM_BTL_PEOPLE_WINDOW_FRAME_X_1 + rrr_i, false, (int)CMenuPartsGroupManager.AME_VISIBILITY.VISIBLE_ALL);
				}
			}
		}
		menu_parts_utl.UpdateDrawPartyFaceEffect(eFACE_EFFECT_MODE.FACE_EFFECT_MODE_BTL, 0);
		// The result is 118 per filled frame plus 7 per empty one. Two members give 236 + 14 =
		// 250; four give 472; none gives 28.
		return (uint)((draw_mbr*118)+(7*(4-draw_mbr)));
	}
}
/// <summary>
/// One motion's record of action commands. Load reads it from the action data, and Search finds a
/// command by action id.
/// </summary>
public class BTL_MOTION_INFO {

	//---------------------------------------------------------------
	//		メンバ変数
	//---------------------------------------------------------------
	public int					id;
	public short				offset;
	public short				com_num;
	public BIC_COMMAND[]		command;

	//---------------------------------------------------------------
	//		メンバ関数
	//---------------------------------------------------------------

	public BTL_MOTION_INFO() {
	}

	public void Copy(BTL_MOTION_INFO info)
	{
		id		= info.id;
		offset	= info.offset;
		com_num	= info.com_num;

		// When info.command is null, this keeps its old command array, while id, offset and
		// com_num have already taken the source's values.
		if (info.command != null)
		{
			command = null;
			command = mg_memory.NEW_TABLE<BIC_COMMAND>(null, com_num);
			// Each entry goes through BIC_COMMAND.Copy, so the copies get their own code arrays.
			for (int i=0; i<com_num; i++) command[ i ].Copy(info.command[ i ]);
		}
	}

	/// <summary>
	/// The record is an Int32 id, an Int16 offset and an Int16 count, then that many BIC_COMMAND
	/// records back to back. Each one advances rawData past its own codes.
	/// </summary>
	public void Load(ref BytePtr rawData)
	{
		id			= rawData.GetInt32();
		offset		= rawData.GetInt16();
		com_num		= rawData.GetInt16();

		command		= null;
		command		= mg_memory.NEW_TABLE<BIC_COMMAND>(null, com_num);
		for (int i=0; i<com_num; i++) command[ i ].Load(ref rawData);
	}

	/// <summary>
	/// This is a linear scan that returns the first command whose id matches, or null if none does.
	/// foreach over a null command array throws NullReferenceException.
	/// </summary>
	public BIC_COMMAND Search(ACTION_LIST_E act_id)
	{
		foreach (BIC_COMMAND cmd in command)
		{
			if ( cmd.id == act_id )
			{
				return cmd;
			}
		}
		return null;
	}
}
/// <summary>
/// pl_color is an array, so copying the struct copies only the reference, and the copies share the
/// same four colour values.
/// </summary>
public struct DQ_CHARA_POINT_LIGHT_INFO {

	public int		unit_id;		// キャラID
	public float	dist;			// Distance
	public short[]	pl_color;		// ポイントライトのカラー

	public DQ_CHARA_POINT_LIGHT_INFO(int uid, float dst, short r, short g, short b, short a) {
		this.unit_id		= uid;
		this.dist			= dst;
		// The colour is stored as r, g, b, a in indices 0 to 3.
		this.pl_color		= new short[ 4 ];
		this.pl_color[ 0 ]	= r;
		this.pl_color[ 1 ]	= g;
		this.pl_color[ 2 ]	= b;
		this.pl_color[ 3 ]	= a;
	}

	/// <summary>
	/// This is the default value: pl_color is null and the numbers are 0. isNull tests exactly that
	/// array.
	/// </summary>
	public static readonly DQ_CHARA_POINT_LIGHT_INFO Null;

	public bool isNull() {
		return ( this.pl_color == null );
	}
};
/// <summary>
/// This loads the player AI file, whose path is the same as btl_file.PLAYERAI02_BIN, into the
/// static PlayerAIFile.
/// </summary>
public static class playerai_data {

	//**************************************************************************
	//	定数
	//*************************************************************************/
	public const string AI_FILE_NAME = "bin/playerai02.bin";

	//******************************************************************************
	//	プレイヤＡＩデータファイル読み込み
	//******************************************************************************
	private static bool LoadAIFile2(BytePtr buff, int size, mgCStack stack)
	{
		// Each call builds a new header and replaces the previous one.
		PlayerAIFile.file = new CPlayerAIFileHeader();

		Debug.Assert(PlayerAIFile.file != null);

		// Passing ptr2 by ref lets the header's Load advance it without reassigning the buff
		// variable.
		BytePtr ptr2 = buff;


		PlayerAIFile.file.Load(ref ptr2);

		// action, calclist and flow are taken from the header only after Load has filled it, so
		// these lines must follow that call.
		PlayerAIFile.action		= PlayerAIFile.file.GetPlayerAIAction(0);
		PlayerAIFile.calclist	= PlayerAIFile.file.GetCalcListHead();
		PlayerAIFile.flow		= PlayerAIFile.file.GetFlowTop();

		return true;
	}

	//******************************************************************************
	//	プレイヤＡＩデータファイル読み込み
	//******************************************************************************
	public static bool LoadAIFile(BytePtr buff, mgCStack stack)
	{
		// The manager is reset before the read, so a failed load returns false with PlayerAIFile
		// already reset.
		PlayerAIFile.Init();

		int size;

		BytePtr pb_chr;

		pb_chr	= new BytePtr();

		// The data comes from AI_FILE_NAME through file.LoadFileLocal, and its size is passed on
		// with it.
		if ( file.LoadFileLocal(AI_FILE_NAME, ref pb_chr, out size) ) {
			return LoadAIFile2(pb_chr, size, stack);
		} else {
			return false;
		}
	}

	// Static Memberes

	public static CPlayerAIFileMngr PlayerAIFile = new CPlayerAIFileMngr();
}
