/*
 * Holds the scene state that sits on top of CScene and drives it frame by frame: streamed music in
 * two slots with layered volume factors and fades, sound-effect sets bound to fixed ports, map
 * loading as a resumable step machine, sky and lighting selection, screen fades, weather, a
 * 24-hour clock and distance-driven villager loading. InitScene allocates the tables that
 * InitObject, InitSnd and the music calls later index into, so it must run first. Most music calls
 * act on the slot chosen by ActiveBgm, so work on the other slot is bracketed with SetActiveBGM.
 * Per frame, callers drive StepSnd, StepStreamBGM, LoadMapdqBGStep, LoadBGVillager, StepVillager
 * and the fade and clock steps, and these share the BGM_INFO records, the sound-source tables and
 * the npcload sort table.
 */
using System;
using System.Collections;
using System.IO;
using System.Runtime.InteropServices;
using UnityEngine;

using Object = System.Object;

public class dqCScene : CScene {
	//------------------------------------------------------------------//
	//									//
	//		definition						//
	//									//
	//------------------------------------------------------------------//
	public const int	SCN_SND_CHARA_HORSE	= 0;
	public const int	SCN_BTLBGM_NUM		= 2;

	/// <summary>
	/// Byte sizes for the sound stacks. SEENV_BUFF and SESRC_BUFF are the lengths given to
	/// SeEnvStack and SeSrcStack. SEBAS_BUFF, SEFG_BUFF and LOOPSE_BUFF are both the Alloc64
	/// request in InitSndMemory and the length later passed to SetBuffer, so changing one value
	/// keeps allocation and use in step.
	/// </summary>
	public const int	SEENV_BUFF			= 64;
	public const int	SESRC_BUFF			= 64;
	public const int	SEBAS_BUFF			= 384;
	public const int	SEFG_BUFF			= 908;
	public const int	LOOPSE_BUFF			= 512;

	/// <summary>
	/// Capacity of the SeSrcID/SeSrcNo slot pair; GetEmptySeSrc returns -1 once all of these slots
	/// hold a set number.
	/// </summary>
	public const int	SE_SRC_NUM			= 16;

	/// <summary>
	/// Two music slots: InitSnd binds slot 0 to port 0 and slot 1 to port 11, and LoadDQNPC opens
	/// battle music in slot 1.
	/// </summary>
	protected const int	BGM_NUM				= 2;

	protected const int	SCN_STRM_AUTOSTS_NONE		= 0;
	/// <summary>
	/// StepStreamBGM and OpenStreamBGMReserve use the literal 1 for a pending reservation, which is
	/// the value of SCN_STRM_AUTOSTS_CLOSEWAIT.
	/// </summary>
	protected const int	SCN_STRM_AUTOSTS_CLOSEWAIT	= 1;

	/// <summary>
	/// SOUND_SRC_POINT caps how many volume/pan contributions one positional source keeps per
	/// frame; SOUND_SRC_NUM caps how many distinct positional sounds are tracked, and check_se_play
	/// uses the same count of 4 literally.
	/// </summary>
	public const int	SOUND_SRC_POINT		= 16;
	public const int	SOUND_SRC_NUM		= 4;

	/// <summary>
	/// Apart from its name, this value also serves as the capacity of the temporary map arrays that
	/// UpDateMapInfo, SearchFuncPoint and both GetMapEvent overloads pass to GetActiveMap.
	/// </summary>
	public const int	SCN_BGMFADE_FRM		= 30;

	/// <summary>
	/// Weather types for BeginWeahter and EndWeather; in the shown code only the snow value starts
	/// or stops an effect.
	/// </summary>
	public const int	WEATHER_NONE		= 0;	// 天候なし
	public const int	WEATHER_RAIN		= 1;	// 雨
	public const int	WEATHER_SNOW		= 2;	// 雪

	/// <summary>
	/// Values of the build_type argument of BuildBGVillager, which picks how an id and a memory
	/// stack are found for each loaded villager.
	/// </summary>
	public const int VILLAGE_BUILD_NORMAL	= 0;	// 従来モード
	public const int VILLAGE_BUILD_FIELD	= 1;	// フィールド専用モード

	public enum DQ_CTRL {
		DQ_CTRL_MAIN	= 0,
		DQ_CTRL_TOPO	= 1,
		DQ_CTRL_TORODE	= 2
	}
	/// <summary>
	/// Passed to DrawCharaDQ: the battle mode also draws the three attached parts of a party member
	/// and invokes the draw callback before and after.
	/// </summary>
	public enum DQSCN_CHRDRAW {
		DQSCN_CHRDRAW_NRL	= 0,
		DQSCN_CHRDRAW_BTL	= 1
	}
	public enum NOW_SCN {
		NOW_SCN_EVENING		= 0,
		NOW_SCN_NIGHT		= 1,
		NOW_SCN_MIDNIGHT	= 2,
		NOON				= 3		// 昼
	}
	// GetBGMState の値
	public static class BGM_STATE {
		public const int BGM_PLAY	= 1;
	}

	/// <summary>
	/// Snapshot of the active slot filled by GetActiveBgmStatus and replayed by SetActiveBgmStatus;
	/// SeStatus holds a GetBGMState result, where 1 means playing and 2 means stopped.
	/// </summary>
	public class BGM_STATUS {
		public int					SeStatus;
		public int					NowBgmNo;
		public int					NowBgmNo_True;
		public int					NowPlayBgmNo;
		public float				BgmMasterVol;
		public int					BgmVol;
		public float				NowBgmVol;
		public bool					BgmVolMode;
		public float				BgmVolLimmitMin;
		public SND_ID				BgmID;
		public mgCStack				BgmStack;
	}

	/// <summary>
	/// One of the SCN_BTLBGM_NUM battle-start music entries, indexed through AssignBtlBgm and
	/// chosen with ChangeActiveBtlBgm.
	/// </summary>
	public class BTLBGM_INFO : CppClass {
		public short				bgm_no;
		public Object				bgm_buff;

		public void Clear() {
			bgm_no					= 0;
			bgm_buff				= null;
		}
	}

	/// <summary>
	/// Deferred open request for one slot. Being a struct, it is copied on read, so
	/// OpenStreamBGMReserve and StepStreamBGM write the changed copy back into BgmStrmInfo.
	/// </summary>
	public struct BGMSTRM_INFO {
		public short				no;
		public bool					play;
		public bool					loop;
		public short				status;

		/// <summary>
		/// A no of -1 with status 0 marks the slot as having no pending request.
		/// </summary>
		public void Init() {
			no						= -1;
			play					= false;
			loop					= false;
			status					= 0;
		}
	}

	/// <summary>
	/// Accumulator for one positional sound: PlaySeSrc appends up to SOUND_SRC_POINT contributions,
	/// and StepSnd sums the volumes and takes a volume-weighted pan.
	/// </summary>
	public class SOUND_SRC_INFO : CppClass {
		public int					se_no;
		public int					num;
		public float[]				vol = new float[SOUND_SRC_POINT];
		public float[]				pan = new float[SOUND_SRC_POINT];
	}

	/// <summary>
	/// Optional hook stored by SetSceneDrawSubFunc; it is invoked with callcase 0 after character
	/// lighting is computed, and in battle drawing with 1 before and 2 after the character and its
	/// parts.
	/// </summary>
	public delegate int SCENE_DRAWFUNC(SCENE_DRAWFUNC_ARG arg);

	public struct SCENE_DRAWFUNC_ARG {
		public int					chara_id;
		public int					callcase;
		public mgLightInfo			light_info;
		public CCharacter2			chara;
	}

	public SND_ID			HorseSndID;

	public bool				turnheadflg;

	public short			MesNum;
	/// <summary>
	/// MesNum entries (InitObject sets 9); GetSceneMessage rejects ids outside 0..MesNum-1.
	/// </summary>
	public CSceneMessage[]	Message;

	/// <summary>
	/// Selects the sound-distance profile that SetCharaConfig applies to each loaded character.
	/// </summary>
	public sbyte			CharaBuildMode;

	// -------------------------------------------------------- //
	// part of 'SCENE_ATTRIBUTE'
	// -------------------------------------------------------- //
	public sbyte			btl_bgm_active_no;
	/// <summary>
	/// Lazily created by InitBtlBgm or InitScene; btl_bgm_active_no of -1 means no battle entry is
	/// active.
	/// </summary>
	public BTLBGM_INFO[]	btl_bgm_info;

	// -------------------------------------------------------- //
	private static MapEventInfo[]	Ev_info;
	/// <summary>
	/// Static, so every constructed dqCScene replaces these 256-entry tables for all instances; the
	/// multi-result GetMapEvent refills them for each map it queries.
	/// </summary>
	private static CFuncPoint[]		fc_Tbl;
	// -------------------------------------------------------- //
	public bool				btlbgm_notload;

	public BytePtr			BattleVictoryBGM;	// 戦闘勝利ＢＧＭ
	public Object			LvUpMe;				// データ詳細
	public Object			CurseMe;			// 呪われている時のＭＥ

	// -------------------------------------------------------- //
	public bool				encount_flag;

	// -------------------------------------------------------- //
	public sbyte			btl_in_motion;	// 戦闘の開始モーション
	/// <summary>
	/// 1 means the field command window is in its boot state (IsCmdStsBoot); CmdStsBoot and
	/// CancelCmdStsBoot both set 0.
	/// </summary>
	public sbyte			field_cmd_on;	// フィールドでのコマンドウインドウでの表示

	// -------------------------------------------------------- //
	public bool				change_read_mem;
	/// <summary>
	/// Base and size of the scene read heap as given to SetReadStack; LoadReadStack rebuilds from
	/// them, and GetChildStackDQ carves its over_size region out of them.
	/// </summary>
	public BytePtr			save_read_stack_buffer;
	public int				save_read_stack_size;
	/// <summary>
	/// Size of the second read stack created by GetChildStackDQ, equal to save_read_stack_size
	/// minus over_size.
	/// </summary>
	public int				reassign_stacksize;
	public int				stack_id_read_buffer;
	// ここから --------------------------------------- //
	public sbyte			m_ControlMode;
	private CAM_MODE		m_scene_camera_mode;

	public bool				m_lensflare;
	public float			m_lensflare_dist_z;

	//子スタックの管理
	public int	MainScnStackID;				// シーンのメインシーンスタック
	/// <summary>
	/// MainMapStackID is the stack LoadDQNPC loads the controlled character into; InitObject resets
	/// these ids to -1.
	/// </summary>
	public int	MainMapStackID;				// シーンのメインマップスタック
	public int	RideObjStackID;				// 騎乗物情報の子スタックID
	public int	EventReserveStackID;		// イベントの予約読み込みスタック
	public int	EventReserveStackSize;		// イベントの予約読み込みスタックサイズ

	// ここから --------------------------------------- //
	private int			NowMapNo;
	/// <summary>
	/// The Old values change only when a setter receives a different number, so they keep the last
	/// distinct map rather than the last call.
	/// </summary>
	private int			NowSubMapNo;
	private int			OldMapNo;
	private int			OldSubMapNo;
	protected short		sprite_texb;
	protected short		sprite_texb_num;
	public int			SceneInfoActiveID;
	/// <summary>
	/// Two entries; SceneInfoActiveID picks the one GetSceneInfo returns for SCENE_INFO_ALL.
	/// </summary>
	public CSceneInfo[]	SceneInfo;

	// -------------------------------------------------------- //
	public BytePtr						snd_buff = new BytePtr(new byte[2048]);
	public mgCStack						SndStack = new mgCStack();

	public CFireRaster					FireRaster = new CFireRaster();

	public mgCStack						dqSceneReadStack = new mgCStack();
	public mgCStack						dqSceneReadStack_2 = new mgCStack();
	/// <summary>
	/// A 3 MB fallback that GetReadBufferEasy returns when the read heap yields no address.
	/// </summary>
	private BytePtr						tempReadBuffer = new BytePtr(new byte[3 * 1024 * 1024]);

	// ここから --------------------------------------- //

	public int							ldmap_bg_step;
	public SCN_LOADMAP_INFO2			LoadMapInfo;

	/// <summary>
	/// Inverted sense: true means the sky is suppressed, as IsDrawSkyEnable returns its negation;
	/// draw_sun_off works the same way for sun and moon.
	/// </summary>
	public bool							draw_sky_flag;
	public bool							draw_sun_off;

	// --------------------------------------------- （サウンド関連のメンバ変数）
	public int							NowSndDataID;

	/// <summary>
	/// One-shot cancels: the next PreLoadBGMFile, LoadSound or PlayBGM call clears its flag and
	/// returns without doing its work.
	/// </summary>
	public bool							BgmLoadCancelFlag;
	public bool							SoundLoadCancelFlag;
	public bool							BgmPlayCancelFlag;
	/// <summary>
	/// -1 with a minimum of -1 means no preset; PresetAutoChangeBgmVolFlag stores values that only
	/// the getters read back.
	/// </summary>
	public int							BgmAutoVolumeTimeFlag;
	public float						BgmAutoVolumeTimeMin;
	public bool							EventBgmMode;
	public float						EventBgmVol;
	public int							SoundPreset_SoundSetNo;
	public int							SoundPreset_BgmNo;
	protected BGM_INFO[]				BgmInfo;
	protected CStrmObj[]				BGMStream;
	public BGMSTRM_INFO[]				BgmStrmInfo;
	public int							ActiveBgm;
	/// <summary>
	/// A SeSrcNo of -1 marks a free slot; SeSrcID at the same index holds the sound loaded for that
	/// set.
	/// </summary>
	public SND_ID[]						SeSrcID = new SND_ID[SE_SRC_NUM];
	public int[]						SeSrcNo = new int[SE_SRC_NUM];
	public Object						sesrc_buff;
	public mgCStack						SeSrcStack;
	public SND_ID						SeEnvID;
	public int							SeEnvNo;
	public Object						seenv_buff;
	public mgCStack						SeEnvStack;
	/// <summary>
	/// -1 means no ambient sequence is playing; PlayEnvBGM skips a request for the sequence already
	/// held here.
	/// </summary>
	public int							PlayEnvNo;
	public float						NowEnvVol;
	public float						EnvVol;
	/// <summary>
	/// Nonzero makes StepSnd pick the ambient sequence as SeEnvSqOffset plus the current time band.
	/// </summary>
	public int							SeEnvMode;
	public int							SeEnvSqOffset;
	public SND_ID						SeBaseID;
	public int							SeBaseNo;
	public BytePtr						sebas_buff;
	public mgCStack						SeBasStack;
	public SND_ID						SeBattleID;
	public int							SeBattleNo;
	public BytePtr						sefg_buff;
	public mgCStack						SeFgStack;
	public SND_ID						SeMeID;
	public SND_PORT						SeMePort;
	/// <summary>
	/// Counts down once per StepSnd through StepSeMe; CheckNowMePlay reports true while it is above
	/// zero.
	/// </summary>
	public int							SeMePlayCnt;
	public BytePtr						loopse_buff;
	public mgCStack						LoopSeStack;
	public CLoopSeMngr					LoopSeMngr;
	public sndCSndControl				SndCtrl;
	public bool							SndCtrlMasterFadeCancel;

	public bool							BgmDelayPlayFlag;
	/// <summary>
	/// Seconds left before a delayed start; BgmDelayBeforeTime with zero ticks means no earlier
	/// timestamp has been taken.
	/// </summary>
	public double						BgmDelayPlayCnt;
	public DateTime						BgmDelayBeforeTime;
	public int							BgmDelaySeId;
	public int							BgmDelaySeVol;

	public SOUND_SRC_INFO[]				sound_src = new SOUND_SRC_INFO[SOUND_SRC_NUM];
	/// <summary>
	/// Positional sound numbers currently sounding (-1 free) and, per frame, whether each was
	/// requested again; StepSnd stops the unrequested ones.
	/// </summary>
	public int[]						now_play_se = new int[SOUND_SRC_NUM];
	public bool[]						now_play_se_flag = new bool[SOUND_SRC_NUM];
	public int[]						SaveReverbType = new int[2];
	public int[]						SaveReverbDepth = new int[2];

	// 再生中を識別するフラグ
	private bool						m_isBgmPlaying = false;

	/// <summary>
	/// Set by LoadBGMThreadStart and cleared by InitBGMThread once LoadBGMThreadSync collects the
	/// result.
	/// </summary>
	public bool							SndThreadBGMFlag = false;			// コールバック中でＢＧＭ読み込みを行っているか
	public bool							sndEventResetCancel;
	public CFadeVol[]					sndEventVolCtrl;
	
	protected bool						m_glare_flag;
	protected bool						m_check_mirror;
	private CFadeInOut					FadeInOut;

	/// <summary>
	/// Counts FadeCheck(int) calls made after the fade finished; every fade start resets it.
	/// </summary>
	private short						FadeInOutWaitCnt;
	protected bool						col_filter_info_flag;
	protected ColorFilterInfo			col_filter_info;
	public bool							col_filter_dbgmode_flag;

	public CChrBlurInfo					CharaBlurInfo;

	public SnowLevel					m_snow_level;
	public bool							enable_weather_flag;

	public CSceneEventData				event_data = new CSceneEventData();
	public bool							ExitFlag;
	public int							RulaFlag;
	/// <summary>
	/// NowTime is hours in [0, 24); DayCount rises when TimeStep crosses midnight; oldTime of -1
	/// means SetTime has not yet run.
	/// </summary>
	private int							DayCount;
	private float						NowTime;
	private float						StepUnitTime;
	private bool						TimeStepFlag;
	private float						oldTime = -1f;

	protected int						sub_npc_num;
	/// <summary>
	/// Two slots, but SetPartyNPCID accepts an id only while sub_npc_num is 0, so only the first is
	/// filled.
	/// </summary>
	protected int[]						sub_npc_id = new int[2];
	protected bool						sub_npc_step_flag;
	protected bool						VillagerStepStopFlag;
	public int							VillagerFuncFlag;
	public CVillagerManager				VillagerMan;

	private SCENE_DRAWFUNC				ex_draw_sub_func;

	public int							ex_shadow_light;
	public SCENE_EXSLIGHT_FUNC			ex_shadow_light_func;

	protected CMessage					mMsg;

	// ############################################################                                                                                  
	// _/_/_/  _/_/_/    _/_/    _/    _/  _/_/_/_/_/  _/_/    _/_/_/    _/_/_/  _/    _/ 
	//  _/    _/    _/  _/    _/  _/    _/      _/    _/    _/  _/    _/  _/    _/_/  _/ 
	//  _/    _/_/_/    _/_/_/_/  _/    _/      _/    _/_/_/_/  _/_/_/    _/    _/  _/ _/
	//  _/    _/        _/    _/  _/    _/      _/    _/    _/  _/  _/     _/    _/    _/
	// _/_/_/ _/        _/    _/    _/_/        _/    _/    _/  _/    _/  _/_/_/  _/    _/	
	// ############################################################


	// ############################################################                                                     
	//   _/_/    _/_/_/  _/_/_/  _/    _/  _/_/_/
	//    _/    _/          _/  _/    _/  _/    _/
	//   _/    _/          _/  _/_/_/_/  _/    _/
	//  _/    _/          _/  _/    _/  _/    _/
	// _/_/_/  _/_/_/_/_/_/    _/    _/  _/_/_/	
	// ############################################################


	// ############################################################                                                                                                              
	//   _/_/  _/_/_/    _/_/_/    _/_/_/_/_/  _/_/_/    _/_/_/_/  _/_/_/    _/_/_/  _/_/_/_/_/  
	//    _/    _/    _/  _/    _/      _/    _/    _/  _/        _/    _/    _/        _/       
	//   _/    _/    _/  _/_/_/_/      _/    _/_/_/    _/_/_/    _/_/_/        _/      _/      
	//  _/    _/    _/  _/    _/      _/    _/        _/        _/    _/      _/    _/       
	// _/_/  _/_/_/    _/    _/      _/    _/        _/_/_/_/  _/    _/    _/_/_/ _/_/_/_/_/	
	// ############################################################



	public dqCScene() {

		// The statics are rebuilt here, so any tables a previous instance filled are dropped.
		Ev_info				= mg_memory.NEW_TABLE<MapEventInfo>(null, 256);
		fc_Tbl				= new CFuncPoint[256];
	}


	/* ============  戦闘開始ＢＧＭ =============== */
	// --------------------------------------------------------------//
	// @brief 戦闘開始時のＢＧＭ初期化
	// --------------------------------------------------------------//
	public void InitBtlBgm() {
		// Created on first use, then every entry cleared and the active index set to -1, so
		// GetActiveBtlBgmInfo returns null until ChangeActiveBtlBgm runs.
		if (btl_bgm_info == null) {
			btl_bgm_info = mg_memory.NEW_TABLE<BTLBGM_INFO>(null, SCN_BTLBGM_NUM);
		}

		btl_bgm_active_no	= -1;
		for (int i = 0; i < SCN_BTLBGM_NUM; i++) {
			btl_bgm_info[i].Clear();
		}
	}

	// --------------------------------------------------------------//
	// @brief 戦闘開始時のＢＧＭ確保
	// --------------------------------------------------------------//
	public void AssignBtlBgm(int no, int bgm_no, Object buf) {
		// Indices outside 0..SCN_BTLBGM_NUM-1 are ignored without notice.
		if (no < 0 || SCN_BTLBGM_NUM <= no) {
			return;
		}

		btl_bgm_info[no].bgm_no				= (short)bgm_no;
		btl_bgm_info[no].bgm_buff			= buf;
	}

	// --------------------------------------------------------------//
	// @brief アクティブな戦闘開始ＢＧＭを切り替え
	// --------------------------------------------------------------//
	public void ChangeActiveBtlBgm(int no) {
		// No range check here; an out-of-range value simply makes GetActiveBtlBgmInfo return null.
		btl_bgm_active_no	= (sbyte)no;
	}

	// --------------------------------------------------------------//
	// @brief 現在のアクティブな戦闘開始ＢＧＭ番号を取得
	// --------------------------------------------------------------//
	public int GetActiveBtlBgmNo() {
		return btl_bgm_active_no;
	}

	// --------------------------------------------------------------//
	// @brief 現在のアクティブな戦闘開始ＢＧＭ情報を取得
	// --------------------------------------------------------------//
	public BTLBGM_INFO GetActiveBtlBgmInfo() {
		int id = btl_bgm_active_no;
		if (id < 0 || SCN_BTLBGM_NUM <= id) {
			return null;
		}

		return btl_bgm_info[id];
	}

	// --------------------------------------------------------------//
	// @brief 戦闘開始ＢＧＭ情報を取得
	// --------------------------------------------------------------//
	public BTLBGM_INFO GetBtlBgmInfo(int id) {
		if (id < 0 || SCN_BTLBGM_NUM <= id) {
			return null;
		}

		return btl_bgm_info[id];
	}

	// --------------------------------------------------------------//
	// @brief 戦闘開始ＢＧＭのキャンセルをオン
	// --------------------------------------------------------------//
	public void BtlBgmLoadCancel() {
		btlbgm_notload		= true;
	}

	// --------------------------------------------------------------//
	// @brief 戦闘開始ＢＧＭのキャンセルをオフ
	// --------------------------------------------------------------//
	public void CancelBtlBgmLoadCancel() {
		btlbgm_notload		= false;
	}

	// --------------------------------------------------------------//
	// @brief 戦闘開始ＢＧＭのキャンセル確認
	// --------------------------------------------------------------//
	public bool IsBtlBgmLoadCancel() {
		return btlbgm_notload;
	}

	/* ====== キャラクタ制御モード =========================== */
	// --------------------------------------------------------------//
	// @brief キャラクタ制御モードの設定
	// --------------------------------------------------------------//
	public void SetCtrlCharaMode(int mode) {
		m_ControlMode		= (sbyte)mode;
	}

	// --------------------------------------------------------------//
	// @brief キャラクタ制御モードの取得
	// --------------------------------------------------------------//
	public int GetCtrlCharaMode() {
		return m_ControlMode;
	}

	// --------------------------------------------------------------//
	// @brief キャラクタ生成モードの設定
	// --------------------------------------------------------------//
	public void ChangeCharaBuildMode(int mode) {
		CharaBuildMode		= (sbyte)mode;
	}

	// --------------------------------------------------------------//
	// @brief キャラクタ生成モードの取得
	// --------------------------------------------------------------//
	public int GetCharaBuildMode() {
		return CharaBuildMode;
	}

	// --------------------------------------------------------------//
	// @brief キャラクタの設定
	// --------------------------------------------------------------//
	public void SetCharaConfig(CCharacter2 chara) {
		if (chara == null) {
			return;
		}

		// Three profiles: battle and normal both use near 200 and far 260, but battle turns
		// VolumeControl off; any other mode uses near 20 and far 240 with VolumeControl on.
		switch ((CHRBUILD)GetCharaBuildMode()) {
		case CHRBUILD.CHRBUILD_BTL:
			chara.SetSoundNearDist(200);
			chara.SetSoundFarDist(260);
			chara.SetSoundDistVolMinMax(0, 2);
			chara.VolumeControl(false);
			break;

		case CHRBUILD.CHRBUILD_NORMAL:
			chara.SetSoundNearDist(200);
			chara.SetSoundFarDist(260);
			chara.SetSoundDistVolMinMax(0, 2);
			chara.VolumeControl(true);
			break;

		default:
			chara.SetSoundNearDist(20);
			chara.SetSoundFarDist(240);
			chara.SetSoundDistVolMinMax(0, 2);
			chara.VolumeControl(true);
			break;
		}
	}

	// --------------------------------------------------------------//
	// @brief カメラ制御モードの設定
	// --------------------------------------------------------------//
	public void SetCameraCtrlMode(CAM_MODE f) {
		m_scene_camera_mode	= f;
	}

	// --------------------------------------------------------------//
	// @brief カメラ制御モードの取得
	// --------------------------------------------------------------//
	public CAM_MODE GetCameraCtrlMode() {
		return m_scene_camera_mode;
	}

	// ##############################################################################################                                                                                                                                                 
	//   _/_/  _/        _/_/      _/_/_/  _/_/_/    _/_/_/  _/_/_/_/    _/_/_/  _/_/_/_/_/  _/_/_/_/  _/_/_/_/  _/_/_/_/_/  _/     _/_/_/_/   _/_/_/ 
	//    _/    _/          _/  _/      _/    _/    _/            _/  _/    _/      _/          _/    _/            _/    _/    _/        _/      
	//   _/      _/          _/    _/  _/    _/    _/          _/    _/    _/      _/        _/      _/_/_/        _/    _/    _/_/_/      _/_/  
	//  _/        _/          _/    _/  _/    _/    _/        _/      _/    _/      _/      _/        _/            _/    _/    _/             _/ 
	// _/_/_/_/    _/_/_/      _/      _/_/_/  _/_/_/          _/_/_/    _/_/_/      _/    _/_/_/_/  _/_/_/_/      _/      _/_/_/_/    _/_/_/	
	// ##############################################################################################




	/* SCN_STACK ====================================== */
	// --------------------------------------------------------------//
	// @brief スタック情報を取得
	// --------------------------------------------------------------//
	public mgCStack GetActiveStack() {
		// ActiveStackID changes when GetChildStackDQ registers a new stack, so this returns the
		// most recently activated one.
		return GetStack(ActiveStackID);
	}


	/* SAVE/LOAD read スタック取得 **************************** */
	// --------------------------------------------------------------//
	//   save , read スタック用メモリの入れ替え
	// --------------------------------------------------------------//
	public void InitReadStack() {
		// Clears the saved heap reference, so LoadReadStack must not be called until SetReadStack
		// has run.
		save_read_stack_buffer	= BytePtr.Null;
		save_read_stack_size	= 0;
		change_read_mem			= false;
	}

	// --------------------------------------------------------------//
	// @brief リードスタックの設定
	// --------------------------------------------------------------//
	public void SetReadStack(BytePtr adr, int size) {
		// The base and size are saved so LoadReadStack can rebuild the same heap after
		// ChangeReadMemory has swapped the read memory.
		save_read_stack_buffer	= adr;
		save_read_stack_size	= size;
		dqSceneReadStack.Init();
		dqSceneReadStack.SetHeapMem(adr, size);
		dqSceneReadStack.SetName("ScnReadMem");

		SetReadMemory(dqSceneReadStack);
	}

	// --------------------------------------------------------------//
	// @brief リードスタックの復元
	// --------------------------------------------------------------//
	public void LoadReadStack() {
		// Reverts what GetChildStackDQ does for a positive over_size: the primary read stack is
		// rebuilt over the saved region and made the read memory again.
		Debug.LogWarning("RECOVER !!!!!  SCENE READ MEMORY");
		change_read_mem			= false;
		dqSceneReadStack.Init();
		dqSceneReadStack.SetHeapMem(save_read_stack_buffer, save_read_stack_size);
		dqSceneReadStack.SetName("ScnReadMem");

		SetReadMemory(dqSceneReadStack);
	}

	// --------------------------------------------------------------//
	// @brief リードバッファの取得
	// --------------------------------------------------------------//
	public BytePtr GetReadBufferEasy() {
		return GetReadBufferEasy(0);
	}

	// --------------------------------------------------------------//
	// @brief リードバッファの取得
	// --------------------------------------------------------------//
	public BytePtr GetReadBufferEasy(int get_type) {
		// Type 0 probes the top of the read heap: it opens stack mode, closes it and frees the
		// address at once, so the returned address is not held and is only usable until the heap
		// allocates again; tempReadBuffer is used when the probe gives null.
		if (get_type == 0) {
			mgCMemory heap;
			heap		= GetReadMemory();

			if (heap == null) {
				return BytePtr.Null;
			}

			BytePtr adr;
			adr			= heap.StartStackMode(2, 0, 64);
			heap.EndStackMode();
			heap.Free(adr);

			if (adr.isNull == true) {
				adr		= tempReadBuffer;
			}
			return adr;
		} else if (get_type == 1) {
			// Type 1 returns the address 4096 bytes before the saved read-stack base.
			BytePtr adr = save_read_stack_buffer;
			adr -= 4096;
			return adr;
		} else {
			return BytePtr.Null;
		}
	}
	public void ChangeReadMemory(mgCStack chng_read_mem) {
		Debug.LogWarning("CHANGE !!!!!  SCENE READ MEMORY");
		SetReadMemory(chng_read_mem);
	}

	/* SCN_STACK ====================================== */
	// --------------------------------------------------------------//
	// @brief シーン用スタックの子供を取得
	// --------------------------------------------------------------//
	public override int GetChildStackDQ(string name, int over_size = -1) {
		// over_size of -1 or less defers to GetChildStack. Otherwise a free stack inherits the
		// active stack's memory and is registered as the new active stack.
		int		 id = -1;

		if (over_size <= -1) {
			id = GetChildStack(name);
			return id;
		}

		if (0 <= over_size) {
			// Cleared for the 0 case and set again only when the read memory is moved onto
			// dqSceneReadStack_2.
			change_read_mem = false;
			id = GetEmptyStack();
			if (id < 0) {
				return id;
			}

			mgCStack parent		= GetStack(ActiveStackID);
			mgCStack cstack		= GetStack(id);

			if (parent == null || cstack == null) {
				return -1;
			}

			cstack.InheritMemory(parent);

			if (name != null) {
				cstack.SetName(name);
			}

			BytePtr		top		= cstack.GetTopAddress();
			int			size	= cstack.GetSize();
			int			start_size;
			// With 0 the child ends save_read_stack_size bytes before the end of its memory. With
			// a positive over_size the child grows by over_size and the read stack shrinks: size
			// 1000, saved 300, over 100 gives start_size 800 and a second read stack of 200 bytes
			// starting 100 bytes into the saved buffer.
			if (over_size == 0) {
				start_size			= size - save_read_stack_size;
			} else {
				change_read_mem		= true;
				start_size			= size - (save_read_stack_size - over_size);
				BytePtr		topBuffer =  save_read_stack_buffer+over_size;
				reassign_stacksize	= save_read_stack_size-over_size;
				if (reassign_stacksize<0) {
					return -1;
				}
				dqSceneReadStack_2.SetHeapMem(topBuffer,reassign_stacksize);

				dqSceneReadStack_2.SetName("SCN_READMEM2");

				ChangeReadMemory(dqSceneReadStack_2);
				
			}

			cstack.stSetBuffer(top, start_size);

			// Marks the stack used, records it in the history and makes it active, which changes
			// what GetActiveStack returns.
			StackStatus[id]									= 1;
			StackIDHistory[HistoryNum++]					= id;
			ActiveStackID									= id;
		}

		return id;
	}

	public void	InitEventReservStack() {
		EventReserveStackID		= -1;
		EventReserveStackSize	= 0;
	}
	public void	ReleaseEventReservStack() {
	}

	/* マップ番号取得 **************************** */

	public int GetMainMapNo() {
		return NowMapNo;
	}

	/// <summary>
	/// Repeated calls with the same number leave OldMapNo unchanged.
	/// </summary>
	public void SetNowMapNo(int map_no) {
		if (NowMapNo != map_no) {
			OldMapNo		= NowMapNo;
		}
		NowMapNo			= map_no;
	}
	public void SetNowSubMapNo(int map_no) {
		if (NowSubMapNo != map_no) {
			OldSubMapNo		= NowSubMapNo;
		}
		NowSubMapNo			= map_no;
	}

	public int GetNowMapNo() {
		return NowMapNo;
	}
	public int GetNowSubMapNo() {
		return NowSubMapNo;
	}

	public int GetOldMapNo() {
		return OldMapNo;
	}
	public int GetOldSubMapNo() {
		return OldSubMapNo;
	}

	/* スプライトのテクスチャばんしごう **************************** */
	public void SetSpriteTexb(int texb, int num) {
		sprite_texb		= (short)texb;
		sprite_texb_num	= (short)num;
	}
	public int GetSpriteTexb(out int num) {
		num				= sprite_texb_num;
		return sprite_texb;
	}

	/* シーン情報設定 **************************** */
	public void InitSceneInfo(int id) {

		// Any negative id initializes both entries; 0 or 1 initializes only that one. The active
		// index is reset only for exactly -1, so -2 clears both but keeps the current active
		// entry.
		for (int i = 0; i < 2; i++) {
			if (0 <= id && i != id) {
				continue;
			}

			SceneInfo[i].Initialize();
		}
		if (id == -1) {
			SceneInfoActiveID	= 0;
		}
	}

	/// <summary>
	/// SCENE_INFO_ALL maps to the active entry, and any other out-of-range id falls back to entry 0
	/// instead of failing.
	/// </summary>
	public CSceneInfo GetSceneInfo(SCENE_INFO id) {
		if (id == SCENE_INFO.SCENE_INFO_ALL) {
			return SceneInfo[SceneInfoActiveID];
		}
		if ((int)id < 0 || 2 <= (int)id) {
			return SceneInfo[0];
		}
		return SceneInfo[(int)id];
	}

	public void SetSceneInfoActive(int id) {
		SceneInfoActiveID	= id;
	}

	/* マップ制御 */
	public bool DeleteMapField(int id, bool del_other, bool del_image) {
		// Fails when either the scene map or the map for id is missing; otherwise the Unity map
		// object is released through the map manager before both records are reset, so the
		// reference is not lost first.
		CSceneMap	smap		= GetSceneMap(id);
		if (smap == null) {
			return false;
		}
		CMap		map		= GetMap(id);
		if (map == null) {
			return false;
		}

		UnityMain.instance.mapManager.Delete(map.unityMap);
		map.unityMap = null;

		smap.InitSceneData();
		map.Initialize();

		return true;
	}

	/// <summary>
	/// The world field and the two listed map numbers take lighting from the field light tables,
	/// maps flagged by x05map use its light map, and all others use the main map.
	/// </summary>
	public CMap GetLightingMap() {
		//フィールドは特殊
		if (dq_mapinfo.IsCheckWorldField(dq_mapjump.GetNowMapNo()) || dq_mapjump.GetNowMapNo()==377 || dq_mapjump.GetNowMapNo()==407) {	
			return field_sub.SearchFieldLightInfo(null);
		}

		if (x05map.IsX05MapLoadFunc()) {
			return x05map.GetX05MapLight();
		}

		return GetMainMap();
	}

	// フィールドのライティング情報取得
	public void GetFieldLighting(ref CMapLightingInfo li) {
		// Blends the field lighting toward the light map chosen by the attribute under the
		// controlled character's feet. Each call advances the blend by 1/90, so a change takes 90
		// calls, and the blended result becomes the start point for the next call.
		CMap	pMap	= field_sub.FldLightMap[0].pMap;

		COLATR_CHARA_ATARI		a		= dq_ctrl.main_ctrl_info.GetFootPoly().attr.atari;

		//線形遷移
		dq_fieldmap.FldMapInfo.LightHokanStep += (1.0f / 90f);
		if (1f < dq_fieldmap.FldMapInfo.LightHokanStep) {
			dq_fieldmap.FldMapInfo.LightHokanStep		= 1f;
		}

		bool	use_flag = false;
		// A non-negative id that differs from the stored one restarts the blend toward that light
		// map.
		int		id = dq_fieldmap.check_light_chng_attr(a);
		if (0 <= id) {
			if (dq_fieldmap.FldMapInfo.m_Atari_Old != id) {
				use_flag							= true;
				dq_fieldmap.FldMapInfo.m_Atari_Old	= (sbyte)id;
				pMap								= field_sub.SearchFieldLightInfoID(id);
			}
		}

		// On the first call there is no previous light map, so id 0 is chosen and the blend step
		// is set straight to 1, skipping any fade.
		if (dq_fieldmap.FldMapInfo.p_old_light_map == null) {
			use_flag							= true;
			dq_fieldmap.FldMapInfo.m_Atari_Old	= 0;
			pMap								= field_sub.SearchFieldLightInfoID(0);
		}

		if (use_flag) {
			dq_fieldmap.FldMapInfo.LightHokanStep = 0f;
			if (dq_fieldmap.FldMapInfo.p_old_light_map == null) {
				dq_fieldmap.FldMapInfo.LightHokanStep = 1f;
			}
			dq_fieldmap.FldMapInfo.p_old_light_map		= pMap;
		} else {
			// With no change, the light map of the stored attribute id is used again.
			pMap = field_sub.FldLightMap[dq_fieldmap.FldMapInfo.m_Atari_Old].pMap;
		}

		CMapLightingInfo	new_li	= new CMapLightingInfo();
		if (pMap) {
			pMap.GetLightInfo(ref new_li);
		}

		// Blends from m_HokanLight to the target by LightHokanStep into li, then saves li so the
		// next blend starts from what was shown.
		field_sub.UpdateLightingBlend(ref li, new_li, dq_fieldmap.FldMapInfo.m_HokanLight, dq_fieldmap.FldMapInfo.LightHokanStep, true);

		dq_fieldmap.FldMapInfo.m_HokanLight.CopyFrom(li);
	}

	// --------------------------------------------------------------//
	// @brief 太陽位置のゲット
	// --------------------------------------------------------------//
	public Vector3 GetSunPosition() {
		CMap	map		= GetLightingMap();
		return GetSunPosition(map);
	}

	/// <summary>
	/// The planet point is relative to the eye, so the camera position is added to give a world
	/// position.
	/// </summary>
	public Vector3 GetMoonPosition() {
		CMap	map		= GetLightingMap();
		Vector3 moon_p;

		GetPlanetPoint(1, out moon_p, map);

		Vector3 posEye;
		GetActiveCameraPos(out posEye);
		moon_p += posEye;

		return moon_p;
	}

	/* マップ情報 **************************** */
	// --------------------------------------------------------------//
	// @brief マップ情報を更新
	// --------------------------------------------------------------//
	public void UpDateMapInfo(float time) {
		// Sets the time on every active map, then takes lighting from the field blend, the x05map
		// light map or the main map and passes it to scene_update_mapinfo. A missing map returns
		// early and skips that update.
		CMap[]			pMap		= new CMap[SCN_BGMFADE_FRM];
		int				map_num		= GetActiveMap(pMap, SCN_BGMFADE_FRM);

		for (int i = 0; i < map_num; i++) {
			if (pMap[i] != null) {
				pMap[i].SetNowTime(time);
			}
		}

		CMapLightingInfo	li		= new CMapLightingInfo();
		// new_li refers to the same object as li; the copy is never separated.
		CMapLightingInfo	new_li	= li;

		if (dq_fieldmap.IsFieldLoadBG()) {
			UpDateFldMapInfo(time);

			GetFieldLighting(ref new_li);
		} else if (x05map.IsX05MapLoadFunc()) {
			CMap	map	= x05map.GetX05MapLight();
			if (!map) {
				return;
			}

			map.SetNowTime(time);
			map.GetLightInfo(ref new_li);
		} else {
			CMap	map	= GetMainMap();
			if (!map) {
				return;
			}

			map.GetLightInfo(ref new_li);
		}

		dq_scene.scene_update_mapinfo(new_li);
	}

	public void UpDateFldMapInfo(float time) {
		for (int i = 0; i < field_sub.FldLightMap.Length; i++) {
			FIELD_LIGHT_MAP		f		= field_sub.FldLightMap[i];
			if (f.pMap) {
				f.pMap.SetNowTime(time);
			}
		}
	}

	/// <summary>
	/// Pushes the default asset group for the call. With load_bg the step machine is only started
	/// and 0 is returned, and LoadMapdqBGStep advances it later. Without it the steps run at once,
	/// and 1 means a step is still waiting.
	/// </summary>
	public int LoadMap(int id, ref SCN_LOADMAP_INFO2 info, bool load_bg) {
		App.assetManager.PushGroup(AssetManager.Group.Default);

		info.from_memory	= true;
		info.map_id			= id;

		int		ret			= -1;
		if (load_bg) {
			if ((bool)dq_scene.LoadMapData(ref info, true)) {
				info.unityMap = UnityMain.instance.mapManager.MapLoad(info, load_bg);
				LoadMapBGStart(info);

				ret		= 0;
			}
		} else {
			if ((bool)dq_scene.LoadMapData(ref info, false)) {
				info.unityMap = UnityMain.instance.mapManager.MapLoad(info, load_bg);
				LoadMapBGStart(info);

				ret		= LoadMapFromMemory(id, info);
			}
		}

		App.assetManager.PopGroup();

		return ret;
	}


	// 非同期読み込み
	public void LoadMapBGStart(SCN_LOADMAP_INFO2 load_info) {
		LoadMapInfo				= load_info;
		ldmap_bg_step			= 1;
	}

	/// <summary>
	/// Returns true when idle or finished and false while work remains. It waits while dqReadBGSync
	/// reports a read in progress, then runs exactly one step per call.
	/// </summary>
	public bool	LoadMapdqBGStep(SCN_LOADMAP_INFO2 info = null) {
		if (ldmap_bg_step == 0) {
			return true;
		}

		if (dq_main.dqReadBGSync() == true) {
			return false;
		}

		if (LoadMapInfo.from_memory) {
			int		next;
			int		step	= ldmap_bg_step;
			next			= LoadMapFromMemory(LoadMapInfo.map_id, step, LoadMapInfo);
			Debug.Assert(next >= 0);
			if (next == 0) {
				ldmap_bg_step = 0;
				return true;
			} else {
				ldmap_bg_step = (short)next;
				return false;
			}
		}

		return true;
	}

	// --------------------------------------------------------------//
	// @brief マップを更新
	// --------------------------------------------------------------//
	public int LoadMapFromMemory(int id, SCN_LOADMAP_INFO2 info) {
		// Runs steps until one returns 0 or returns its own number. A repeated number means the
		// step is waiting, for example step 5 until the Unity map is built, so the step is stored
		// and 1 is returned.
		for (int step = ldmap_bg_step; step > 0;) {
			int		next;
			next			= LoadMapFromMemory(id, step, info);
			Debug.Assert(next >= 0);

			if (next == step) {
				ldmap_bg_step	= step;
				return 1;
			}

			step				= next;
		}

		ldmap_bg_step		= 0;
		return  0;
	}

	// --------------------------------------------------------------//
	// @brief マップを更新
	// --------------------------------------------------------------//
	public int LoadMapFromMemory(int id, int step, SCN_LOADMAP_INFO2 info) {
		// Steps 1 to 8 in order: create and assign the map, parse map info, load the sky, attach
		// the Unity map, build, place parts and points, then finish sky loading. A return equal to
		// the step means wait, 0 means done and -1 means the input lacks memory data.
		switch (step) {
		// --1------------------------------------------------
		//マップ読み込み初期化
		//-----------------------------------------
		case 1:
			if (!info.from_memory) {
				return -1;
			}

			BytePtr		read_buf	= info.read_buf;
			if (!(bool)read_buf) {
				return -1;
			}

			CMap	pMap1		= new CMap();
			pMap1.Initialize();
			pMap1.GetMapInfo().Initialize();
			AssignMap(id, pMap1, info.map_name);

			step++;
			break;

		// --2------------------------------------------------
		//マップ読み込み 展開
		//-----------------------------------------
		case 2:
			CMap				pMap		= GetMap(id);
			MAP_FILE_INFO		pFileInfo	= info.file_info;

			if (pFileInfo.load_pak) {
			    dq_scene.ConvertMapFileInfo(ref pFileInfo, null);

				// The sky pack is copied into its own array while keeping the original path and
				// size, so the sky data no longer points into the pack memory.
				if ((bool)pFileInfo.spack) {
					BytePtr	sky_buf		= new BytePtr(new byte[pFileInfo.sky_size]);
					Conversion.memcpy(sky_buf, (BytePtr)pFileInfo.spack, pFileInfo.sky_size);

					FileBytePtr		tmp		= pFileInfo.spack;
					pFileInfo.spack				= (FileBytePtr)sky_buf;
					pFileInfo.spack.filepath	= tmp.filepath;
					pFileInfo.spack.filesize	= tmp.filesize;
				}
			}

			pMap.MapInfo.LoadMapInfo(pFileInfo.map_file, pFileInfo.map_size);
			step++;
			break;

		// --3------------------------------------------------
		//map情報
		//-----------------------------------------
		case 3:
			step++;
			break;

		// --4------------------------------------------------
		//天球情報
		//-----------------------------------------
		case 4:
			CMap				pMap2		= GetMap(id);
			MAP_FILE_INFO		pFileInfo2	= info.file_info;
			// Uses the first of the two sky slots that has no sky, or slot 0 when both are taken,
			// deletes what is there and loads the new sky. A weak reference lets step 8 finish it.
			if (pMap2.MapInfo.sky_flag && (bool)pFileInfo2.spack) {
				int		id2	= 0;
				for (int i = 0; i < 2; i++) {
					CSceneSky	sky	= GetSceneSky(i);
					if ((bool)sky.GetSky() == false) {
						id2		= i;
						break;
					}
				}

				DeleteSky(id2);

				CMapSky	new_sky	= new CMapSky();
				if (new_sky != null) {
					new_sky.LoadPack(pFileInfo2.spack, pMap2.MapInfo.sky_type);
					AssignSky(id2, new_sky);

					info.map_sky = new WeakReference(new_sky);
				}
			}

			step++;
			break;

		case 5:
			// Waits, returning the same step, until the Unity map reports it is built.
			if (info.unityMap.IsBuilt == false) {
				return step;
			}

			CMap	pMap5		= GetMap(id);
			pMap5.unityMap		= info.unityMap;
			pMap5.unityMap.Init(info.map_id);

			step++;
			break;

		case 6:
			//------------------------------------------
			//マップの構築
			CMap	pMap3		= GetMap(id);

			pMap3.CreateMap();

			step++;
			break;

		case 7:
			//-------------------------------------------
			//配置パーツの構築
			CMap				pMap4		= GetMap(id);
			CSceneMap			smap		= GetSceneMap(id);
			MAP_FILE_INFO		pFileInfo4	= info.file_info;

			smap.SetStatus(SCN_ST.LOAD);
			pMap4.PlacePartsEnd();

			//-------------------------------------------
			//歩行点
			pMap4.AssignFuncPoint();

			//-------------------------------------------
			//共通ファイル
			if (pFileInfo4.cfg_size > 0) {
				pMap4.LoadCfgFile((BytePtr)pFileInfo4.cfg_file, pFileInfo4.cfg_size);
			}

			step++;
			break;

		case 8:
			// Waits until the sky's LoadUpdate reports completion, calls OnLoaded, then drops the
			// reference so later calls pass through.
			if (info.map_sky != null) {
				CMapSky	load_sky		= (CMapSky)info.map_sky.Target;
				if (load_sky) {
					if (load_sky.LoadUpdate() == false) {
						return step;
					}
					load_sky.OnLoaded();
				}
				info.map_sky = null;
			}

			step	= 0;
			break;
		default:
			Debug.AssertMsg(false, "step=" + step);
			break;
		}

		return step;
	}

	/* ====== 天球、太陽表示 =============================== */
	// --------------------------------------------------------------//
	// @brief 空を描画しない
	// --------------------------------------------------------------//
	public void DrawSkyCancel() {
		draw_sky_flag			= true;
	}

	// --------------------------------------------------------------//
	// @brief 空を描画しない
	// --------------------------------------------------------------//
	public void DrawSkyReset() {
		draw_sky_flag			= false;
	}

	// --------------------------------------------------------------//
	// @brief 空を描画しない
	// --------------------------------------------------------------//
	public bool IsDrawSkyEnable() {
		return !draw_sky_flag;
	}

	// --------------------------------------------------------------//
	// @brief 太陽、月の表示しない
	// --------------------------------------------------------------//
	public void DrawSunCancel() {
		draw_sun_off			= true;
	}

	// --------------------------------------------------------------//
	// @brief 太陽、月の表示しない
	// --------------------------------------------------------------//
	public void DrawSunReset() {
		draw_sun_off			= false;
	}

	// --------------------------------------------------------------//
	// @brief 太陽、月の表示しない
	// --------------------------------------------------------------//
	public bool IsDrawSunEnable() {
		return !draw_sun_off;
	}
	/* ====== 天球 =============================== */
	// --------------------------------------------------------------//
	// @brief 空の描画
	// --------------------------------------------------------------//
	public void DrawSky(int sky_type = 0, int sky_id = -1, CMapLightingInfo li = null, float lrate = 1f) {
		// A negative sky_id prefers slot 1 and falls back to slot 0. The sky is hidden when
		// drawing is disabled or the chosen map has no sky flag.
		CMapSky						sky		= null;
		if (sky_id < 0) {
			sky								= GetSky(1);
			if (null == sky) {
				sky							= GetSky(0);
			}
		} else {
			sky								= GetSky(sky_id);
		}
		if (null == sky) {
			return;
		}

		if (!IsDrawSkyEnable()) {
			sky.visible						= false;
			return;
		}

		Vector3						posEye, sun_p, moon_p;

		CCamera						cam		= GetActiveCamera();
		GetActiveCameraPos(out posEye);

		float[]						pSkyAlpha = new float[12];
		float[]						sky_sun = new float[12];

		CMap						map		= GetMainMap();
		if (sky_type == 1) {
			map	= GetLightingMap();
		}

		if (map == null || !map.GetMapInfo().sky_flag) {
			sky.visible					= false;
			return;
		}

		sky.visible						= true;
		
		// The sky is centred on the eye raised by the map's sky height, and this point also
		// replaces the translation of the camera pose below.
		posEye.y						+= map.GetMapInfo().sky_height;

		CMapLightingInfo			new_li	= new CMapLightingInfo();
		if (li == null) {
			if (dq_fieldmap.IsFieldLoadBG()) {
				GetFieldLighting(ref new_li);
			} else {
				map.GetLightInfo(ref new_li);
			}
		} else {
			new_li.CopyFrom(li);
		}

		map.GetLightingRatio(pSkyAlpha);
		map.GetLightingSunRatio(sky_sun);
 
		// With the sun disabled, all 12 sun ratios are zeroed so the sky is drawn without sun or
		// moon contribution.
		if (!IsDrawSunEnable()) {
			for (int i = 0; i < 12; i++) {
				sky_sun[i] = 0;
			}
		}

		sun_p							= GetSunPosition();
		moon_p							= GetMoonPosition();
		// For the lighting-map variant the moon is lifted 1200 units when above the horizon.
		if (sky_type == 1) {
			if (moon_p.y > 0f) {
				moon_p.y				+= 1200f;
			}
		}

		// lrate scales both background colours, which are on a 0 to 255 scale before the divide:
		// with lrate 0.5, 200 becomes 100 and then about 0.39.
		for (int i = 0; i < 3; i++) {
			new_li.bg_color[i]			*= lrate;
			new_li.bg_color2[i]			*= lrate;
		}

		Color						col_light	= Color.white * lrate;
		Color						col_bg		= new_li.bg_color / 255f;			col_bg.a	= 1f;
		Color						col_bg2		= new_li.bg_color2 / 255f;			col_bg2.a	= 1f;

		Matrix4x4					m;
		cam.GetPose(out m);
		m.SetColumn(3, posEye);
		sky.DrawSkyBack(m, (sceVu0FVECTOR)col_bg, (sceVu0FVECTOR)col_bg2);
		sky.DrawSky(posEye, sun_p, moon_p, map.GetNowTimeBand(), pSkyAlpha, sky_sun, col_light);
	}

	/// <summary>
	/// Picks the sky the same way as DrawSky.
	/// </summary>
	public void	StepSky(float step = 1f, int sky_id = -1) {
		CMapSky						sky		= null;
		if (sky_id < 0) {
			sky								= GetSky(1);
			if (null == sky) {
				sky							= GetSky(0);
			}
		} else {
			sky								= GetSky(sky_id);
		}

		if (null == sky) {
			return;
		}

		sky.StepSky(step);
	}

	public void EffectStep() {
		CMap[]			pMap		= new CMap[28];
		int				map_num		= GetActiveMap(pMap, 28);

		for (int i = 0; i < map_num; i++) {
			pMap[i].EffectStep();
		}

		FireRaster.Step();
	}

	public void DrawEffect(int fire_texb) {

	}

	/* マップのパーツ **************************** */
	public CFuncPoint SearchFuncPoint(string name, int fp_type) {
		// Searches the active maps plus the lighting map, first the map's own points and then its
		// placed parts, and returns the first match. The lighting map may be a map already in the
		// list.
		CMap[] pMap = new CMap[SCN_BGMFADE_FRM];
		int map_num = GetActiveMap(pMap, SCN_BGMFADE_FRM);

		if (GetLightingMap() != null) {
			pMap[map_num++] = GetLightingMap();
		}

		for (int i = 0; i < map_num; i++ ) {
			CFuncPoint fpoint = pMap[i].FuncPointMngr.Search(name);

			if (fpoint != null) {
				return fpoint;
			}

			int num;
			CMapParts[] oparts = pMap[i].GetPlacePartsTable(out num);

			for (int j = 0; j < num; j++) {
				fpoint = oparts[j].FuncPointMngr.Search(name);
				if (fpoint != null) {
					return fpoint;
				}
			}
		}

		return null;
	}

	// ############################################################                                            
	//   _/_/  _/        _/_/      
	//    _/    _/          _/    
	//   _/      _/          _/   
	//  _/        _/          _/  
	// _/_/_/_/    _/_/_/      _/	
	// ############################################################                                        



	/* メッセージデータを取得 **************************** */
	// --------------------------------------------------------------//
	// @brief  メッセージ
	// --------------------------------------------------------------//
	protected CSceneMessage GetSceneMessage(int id) {
		if (id < 0 || id >= MesNum) {
			return null;
		}

		return Message[id];
	}

	/* メッセージデータをセット **************************** */
	// --------------------------------------------------------------//
	// @brief メッセージを設定
	// --------------------------------------------------------------//
	public int AssignMessage(int id, CMessage mes, string name = null) {
		// 引数暫定処理
		if (id < 0) {
			for (int i = 0; i < MesNum; i++) {
				CSceneMessage	message	= GetSceneMessage(i);
				if (!message) {
					continue;
				}
				if (message.IsEmpty()) {
					id				= i;
					break;
				}
			}

			if (id < 0) {
				return -1;
			}
		}

		// A nonzero AssignData result counts as success and returns the id.
		CSceneMessage message2	= GetSceneMessage(id);	
		if (message2 == null) {
			return -1;
		}

		if (name == null) {
			name					= "no_name";
		}

		if (message2.AssignData(mes, name) != 0) {
			return id;
		} else {
			return -1;
		}
	}

	// --------------------------------------------------------------//
	// @brief メッセージのIDを取得
	// --------------------------------------------------------------//
	public int GetMessageID(string name) {
		return -1;
	}

	// --------------------------------------------------------------//
	// @brief メッセージを取得
	// --------------------------------------------------------------//
	public CMessage GetMessage(int id) {
		// Out-of-range ids and empty entries both give null.
		CSceneMessage	message		= GetSceneMessage(id);
		if (!message) {
			return null;
		}

		if (message.IsEmpty()) {
			return null;
		}

		return message.GetMessage();
	}
	// ############################################################
	// ############################################################
	//                                                           
	//  _/_/_/    _/_/      _/_/_/  _/      _/  _/_/_/    
	// _/    _/  _/    _/  _/        _/  _/    _/    _/   
	// _/_/_/    _/_/_/_/  _/          _/      _/  _/     
	// _/        _/    _/  _/        _/  _/    _/    _/  
	// _/        _/    _/    _/_/_/  _/      _/_/_/      




	/* SE_SRC の空きIDを探す **************************** */
	public int GetEmptySeSrc() {
		int		i;
		for (i = 0; i < SE_SRC_NUM; i++) {
			if (SeSrcNo[i] < 0) {
				break;
			}
		}

		if (i == SE_SRC_NUM) {
			return -1;
		}

		return i;
	}

	/* ============ 読み込み/再生/停止 ==============  */
	
	// 再生中を識別するフラグ
	public bool IsBgmPlaying {
		// Set true by the play and replay paths, false by stop, pause and delayed-start resets.
		get{ return m_isBgmPlaying; }
		set{ m_isBgmPlaying = value; }
	}

	public sndCSndControl GetSndCtrl() {
		return SndCtrl;
	}

	public void SoundDefVolUpdate() {
		dq_sound.SoundDefVolUpdate(GetSndCtrl());
	}

	//マスターフェードフラグオン
	public void CancelSndCtrlMasterFade() {
		// Sets the cancel flag. IsSndCtrlMasterFade returns that flag, so while it is true
		// SndCtrlFadeIn, SndCtrlFadeOut and SndCtrlFadeReset do nothing.
		SndCtrlMasterFadeCancel = true;
	}

	//マスターフェードフラグオン
	public void SndCtrlMasterFadeOn() {
		SndCtrlMasterFadeCancel = false;
	}

	//マスターフェードフラグ確認
	public bool IsSndCtrlMasterFade() {
		return SndCtrlMasterFadeCancel;
	}

	public void SndCtrlMasterVolReset() {
		// Resets the master volume of ports 0 to 15 to full.
		for (int i = 0; i < 16; i++) {
			GetSndCtrl().SetMasterVol(i, 1f);
		}
	}

	public void SndCtrlFadeIn(int port, float sec, float delay = 0f, float target = 1f, float start = 0f) {
		if (IsSndCtrlMasterFade()) {
			return;
		}

		GetSndCtrl().VolFadeIn(port, sec, delay, target, start);
	}

	public void SndCtrlFadeOut(int port, float sec, float delay = 0f, float target = 0f, float start = 1f) {
		if (IsSndCtrlMasterFade()) {
			return;
		}

		GetSndCtrl().VolFadeOut(port, sec, delay, target, start);
	}

	public void SndCtrlFadeReset(int port) {
		if (IsSndCtrlMasterFade()) {
			return;
		}

		GetSndCtrl().VolFadeReset(port);
	}

	public void InitEventCtrlSndVolf() {
		// Creates the 16 per-port fades on first use, then resets all of them.
		if (sndEventVolCtrl == null) {
			sndEventVolCtrl		= mg_memory.NEW_TABLE<CFadeVol>(null, 16);
		}

		for (int i = 0; i < 16; i++) {
			sndEventVolCtrl[i].Init();
		}
	}

	public void SetEventCtrlSndFade(SND_PORT port, float target, float sec) {
		// Ports outside 0..15 are ignored; 30f is passed as the third SetFade argument.
		if ((int)port < 0 || 16 <= (int)port) {
			return;
		}

		sndEventVolCtrl[(int)port].SetFade(target, sec, 30f);
	}

	public float GetEventCtrlSndVolf(SND_PORT port) {
		// Out-of-range ports report full volume, 1, so callers multiplying by this leave such
		// ports unchanged.
		if ((int)port < 0 || 16 <= (int)port) {
			return 1f;
		}

		return sndEventVolCtrl[(int)port].GetFadeVol();
	}

	public void ResetEventCtrlSnd(SND_PORT port) {
		if ((int)port < 0 || 16 <= (int)port) {
			return;
		}

		sndEventVolCtrl[(int)port].Init();
	}

	/// <summary>
	/// Called once per StepSnd, so all port fades advance in step with the sound update.
	/// </summary>
	public void StepEventCtrlSnd() {
		for (int i = 0; i < 16; i++) {
			sndEventVolCtrl[i].Step();
		}
	}

	public bool CheckEventCtrlSnd(SND_PORT port) {
		// Out-of-range ports report true.
		if ((int)port < 0 || 16 <= (int)port) {
			return true;
		}

		return sndEventVolCtrl[(int)port].FadeCheck();
	}

	public void EventCtrlSndResetCancel() {
		sndEventResetCancel = true;
	}

	public void EventCtrlSndResetEnable() {
		sndEventResetCancel = false;
	}

	public bool IsEventCtrlSndReset() {
		// Inverted: true until EventCtrlSndResetCancel sets the cancel flag.
		return !sndEventResetCancel;
	}

	/* BGM **************************** */
	public BGM_INFO GetActiveBgmInfo() {
		// Returns null with an error log while ActiveBgm is negative; most callers use the result
		// without checking.
		if (ActiveBgm < 0) {
			Debug.LogError("ERR : activebgm !!");
			return null;
		}

		return BgmInfo[ActiveBgm];
	}


	// --------------------------------------------------------------//
	// @brief 有効のStreamInfoを取得する
	// --------------------------------------------------------------//
	public override CStrmObj GetActiveBGMStream() {
		if (ActiveBgm < 0) {
			Debug.LogError("ERR : activebgm !!");
			return null;
		}

		return BGMStream[ActiveBgm];
	}

	/* 読み込みモード確認機能 **************************** */
	public void BgmLoadCancel() {
		BgmLoadCancelFlag = true;
	}
	public void SoundLoadCancel() {
		SoundLoadCancelFlag = true;
	}
	public void BgmPlayCancel() {
		BgmPlayCancelFlag = true;
	}

	public void BgmLoadEnable() {
		BgmLoadCancelFlag = false;
	}
	public void SoundLoadEnable() {
		SoundLoadCancelFlag = false;
	}
	public void BgmPlayEnable() {
		BgmPlayCancelFlag = false;
	}

	/// <summary>
	/// These getters return the cancel flags, so true means the next matching call will be skipped.
	/// </summary>
	public bool GetBgmLoadFlag() {
		return BgmLoadCancelFlag;
	}

	public bool GetSoundLoadFlag() {
		return SoundLoadCancelFlag;
	}
	public bool GetBgmPlayFlag() {
		return BgmPlayCancelFlag;
	}

	/* SE **************************** */
	public int GetDefBgmNo(int data_id) {
		return dq_sound.GetSoundSetBgmNo(data_id);
	}
	/// <summary>
	/// Builds the event sound path from the two event numbers of the data ID's sound file; for
	/// example event_ values 12 and 3 give "snd2/event/EV_", the text for 12, "_", the text for 3
	/// and ".snd".
	/// </summary>
	public bool GetDefEventSeFile(int data_id, out string name) {
		name = null;
		SND_FILE	file;

		file		= dq_sound.SearchSndDataID(data_id);
		if (!file) {
			return false;
		}

		string	se_id;
		dq_scene.GetNumber3(out se_id, file.event_[0]);

		string	event_id;
		dq_scene.GetNumber3(out event_id, file.event_[1]);

		name				= "snd2/event/EV_" + se_id + "_" + event_id + ".snd";

		return true;
	}

	/// <summary>
	/// A pending cancel is consumed and loading is skipped. A preset sound set replaces data_id for
	/// the file lookup and is then cleared, but NowSndDataID still records data_id.
	/// </summary>
	public bool LoadSound(int data_id, FileBytePtr read_buf) {
		if (SoundLoadCancelFlag) {
			SoundLoadEnable();
			return false;
		}

		int		sound_set		= data_id;
		if (-1 < SoundPreset_SoundSetNo) {
			sound_set			= SoundPreset_SoundSetNo;
			CancelPresetSndID();
		}

		SND_FILE			file	= dq_sound.SearchSndDataID(sound_set);
		if (!file) {
			return false;
		}

		FileBytePtr			se_pack		= (FileBytePtr)BytePtr.Null;
		FileBytePtr			battle_pack	= (FileBytePtr)BytePtr.Null;
		FileBytePtr			env_pack	= (FileBytePtr)BytePtr.Null;


		//ＳＥセット
		if (file.bs < 0) {	// なし
			// Order matters: InitSeBas cascades to InitSeBattle, InitSeEnv and InitSeSrc, and a
			// battle load resets the ambient set, so the sets are handled base first, then battle,
			// then ambient. A negative number clears the set, 9999 leaves it as loaded, and any
			// other number loads it into read_buf.
			InitSeBas();
		} else if (file.bs != 9999) {
			if ((bool)se_pack) {
				LoadSeBasePack(file.bs, se_pack);
			} else {
				LoadSeBase(file.bs, read_buf);
			}
		}


		//ＳＥセット
		if (file.fg < 0) {	// なし
			InitSeBattle();
		} else if (file.fg != 9999) {
			if ((bool)battle_pack) {
				LoadSeBattlePack(file.fg, battle_pack);
			} else {
				LoadSeBattle(file.fg, read_buf);
			}
		}


		//ＳＥセット
		if (file.env < 0) {	// なし
			InitSeEnv();
		} else if (file.env != 9999) {
			if ((bool)env_pack) {
				LoadSeEnvPack(file.env, env_pack);
			} else {
				LoadSeEnv(file.env, read_buf);
			}
		}

		// A negative first source number clears the positional sound sets; 9999 keeps them.
		if (file.ob[0] != 9999 && file.ob[0] < 0) {
			InitSeSrc();
		}

		NowSndDataID	= data_id;

		// Ambient sound restarts for the new set, and the first four characters take their
		// footstep sound from the new base set.
		PlayEnvBgm();
		for (int i = 0; i < 4; i++) {
			CCharacter2	pChara	= GetCharacter(i);
			if (pChara) {
				pChara.SetFootSeID(GetSeFootID());
			}
		}

		return true;
	}


	/* ---------------------------------------------------- */
	public bool LoadBGM(int bgm_no, BytePtr read_buf) {

		// Three stages: cancel and duplicate check, file load, then stream open; any failure stops
		// the chain with false.
		if (!PreLoadBGMFile(bgm_no)) {
			return false;
		}

		if (!LoadBGMFile(bgm_no, (FileBytePtr)read_buf)) {
			return false;
		}

		return LoadBGMPack(bgm_no, read_buf);
	}

	/// <summary>
	/// Consumes a pending cancel, clears any preset music number, then rejects negative numbers and
	/// the number already held in NowBgmNo.
	/// </summary>
	public bool PreLoadBGMFile(int bgm_no) {
		if (GetBgmLoadFlag()) {
			BgmLoadEnable();
			return false;
		}

		if (-1 < SoundPreset_BgmNo) {
			SoundPreset_BgmNo		= -1;
		}

		if (!CheckLoadBGM(bgm_no)) {
			return false;
		}

		return true;
	}

	public bool LoadBGMFile(int bgm_no, FileBytePtr read_buf) {
		string		file_name;
		GetBgmFile(out file_name, bgm_no);

		if (!@file.LoadFile2(file_name, ref read_buf)) {
			return false;
		}

		return true;
	}

	/// <summary>
	/// Reopens the stream for NowBgmNo with looping; fails when no number is set.
	/// </summary>
	public bool ReloadBGM(BytePtr read_buf) {
		BGM_INFO		pBgm	= GetActiveBgmInfo();
		if (pBgm.NowBgmNo < 0) {
			return false;
		}

		if (!OpenStreamBGM(pBgm.NowBgmNo, true)) {
			return false;
		}

		return true;
	}

	public void DeleteBgmSound() {
	}

	public void DeleteBgmPort() {
		BGM_INFO			pBgm;
		pBgm				= GetActiveBgmInfo();
		snd_mngr.sndDeletePort((SND_PORT)pBgm.port);
	}

	/// <summary>
	/// Positional sets add to a free slot instead of replacing, and a set number already in a slot
	/// is rejected.
	/// </summary>
	public bool LoadSeSrc(int set_no, FileBytePtr read_buf) {
		if (!CheckLoadSeSrc(set_no)) {
			return false;
		}

		// レイヤーを追加する事もあり得るので　すでにポートがある場合の処理は無し

		string		file_name;
		GetSeSrcFile(out file_name, set_no);

		if (!@file.LoadFile2(file_name, ref read_buf)) {
			return false;
		}

		return LoadSeSrcPack(set_no, read_buf);
	}

	public bool LoadSeEnv(int set_no, FileBytePtr read_buf) {
		if (!CheckLoadSeEnv(set_no)) {
			return false;
		}

		string		file_name;
		GetSeEnvFile(out file_name, set_no);

		if (!@file.LoadFile2(file_name, ref read_buf)) {
			return false;
		}

		return LoadSeEnvPack(set_no, read_buf);
	}

	public bool LoadSeBattle(int set_no, FileBytePtr read_buf) {
		if (!CheckLoadSeBattle(set_no)) {
			return false;
		}

		string		file_name;
		GetSeBattleFile(out file_name, set_no);

		if (!@file.LoadFile2(file_name, ref read_buf)) {
			return false;
		}

		return LoadSeBattlePack(set_no, read_buf);
	}

	public bool LoadSeBase(int set_no, FileBytePtr read_buf) {
		if (!CheckLoadSeBase(set_no)) {
			return false;
		}

		string		file_name;
		GetSeBaseFile(out file_name, set_no);

		if (!@file.LoadFile2(file_name, ref read_buf)) {
			return false;
		}

		return LoadSeBasePack(set_no, read_buf);
	}

	public bool LoadBGMPack(int bgm_no, BytePtr pack) {
		return LoadBGMPackTrue(bgm_no, pack, true);
	}

	/// <summary>
	/// With flag set, a negative or identical number is rejected. The slot record and stack are
	/// cleared, the stream is closed synchronously and reopened looping, and both numbers are set
	/// to bgm_no.
	/// </summary>
	public bool LoadBGMPackTrue(int bgm_no, BytePtr pack, bool flag = true) {
		BGM_INFO		pBgm	= GetActiveBgmInfo();
		if (flag) {
			if (!CheckLoadBGM(bgm_no)) {
				return false;
			}
		}

		InitBGM();

		pBgm.BgmStack.Clear();

		CloseStreamBGM(eSTRM_SYNC_MODE.STRM_SYNC_WAIT);

		OpenStreamBGM(bgm_no, false, true);

		pBgm.NowBgmNo		= bgm_no;
		pBgm.NowBgmNo_True	= bgm_no;

		return true;
	}

	/// <summary>
	/// Reloads the sound behind the active slot's BgmID from the given pack.
	/// </summary>
	public bool ReloadBGMPack(FileBytePtr pack) {
		if (!(bool)pack) {
			return false;
		}

		BGM_INFO		pBgm	= GetActiveBgmInfo();
		snd_mngr.sndReloadSound(pBgm.BgmID, (BytePtr)pack);

		return true;
	}

	public bool LoadSeSrcPack(int set_no, FileBytePtr pack) {
		if (!CheckLoadSeSrc(set_no)) {
			return false;
		}

		// Fails when all SE_SRC_NUM slots are taken.
		int		empty_id		= GetEmptySeSrc();
		if (empty_id < 0) {
			return false;
		}

		SeSrcID[empty_id]		= snd_mngr.sndLoadSound(SND_PORT.OB, pack);
		SeSrcNo[empty_id]		= set_no;

		return true;
	}

	public bool LoadSeEnvPack(int set_no, FileBytePtr pack) {
		if (!CheckLoadSeEnv(set_no)) {
			return false;
		}

		// Replacing the ambient set also resets the positional sources through InitSeEnv. On a
		// load error SeEnvNo stays -1, so the next call retries.
		SeEnvStack.Clear();

		InitSeEnv();

		SeEnvID					= snd_mngr.sndLoadSound(SND_PORT.ENV, pack);
		if (snd_def.SND_CHK_ERR(SeEnvID)) {
			return false;
		}
		SeEnvNo					= set_no;

		return true;
	}

	public bool LoadSeBattlePack(int set_no, FileBytePtr pack) {
		if (!CheckLoadSeBattle(set_no)) {
			return false;
		}

		// Resetting the battle set cascades into InitSeEnv, so any ambient set must be loaded
		// afterwards.
		InitSeBattle();

		SeBattleID				= snd_mngr.sndLoadSound(SND_PORT.FG, pack);
		if (snd_def.SND_CHK_ERR(SeBattleID)) {
			return false;
		}

		SeBattleNo				= set_no;

		return true;
	}

	public bool LoadSeBasePack(int set_no, FileBytePtr pack) {
		if (!CheckLoadSeBase(set_no)) {
			return false;
		}

		// InitSeBas cascades through the battle, ambient and positional resets, so a base load
		// leaves only the base set loaded.
		InitSeBas();

		SeBaseID				= snd_mngr.sndLoadSound(SND_PORT.BASE, pack);
		if (snd_def.SND_CHK_ERR(SeBaseID)) {
			return false;
		}

		SeBaseNo				= set_no;

		return true;
	}

	public bool LoadSeMePack(BytePtr pack, mgCStack stack, SND_PORT port = SND_PORT.SP) {
		if (!(bool)pack || stack == null) {
			return false;
		}

		SaveReverb();

		SeMePort = port;

		// The effect port's default volume follows the BGM volume setting from the system
		// configuration.
		dq_sound.SoundPortVolDefCtrlSet(SeMePort, dq_sound.GetSystemConfigVolume(DQSND_MCRPORT.BGM));
		SoundDefVolUpdate();

		snd_mngr.sndInitPort(SeMePort);

		SeMeID = snd_mngr.sndLoadSound(SeMePort, (FileBytePtr)pack);
		if (snd_def.SND_CHK_ERR(SeMeID)) {
			return false;
		}

		sndPORT_INFO	info		= new sndPORT_INFO();
		snd_mngr.sndGetPortInfo(SeMePort, info);

		return true;
	}

	public void SetSeMePlayCnt(int frm) {
		// 60Frame動作しているなら倍。元々30fpsならそのまま。
		if (mloop.GetNowFrameRate() == eFRAMERATE.FRMRATE_60) {
			frm *= 2;
		}
		// StepSeMe decrements once per StepSnd, so with the doubling the count lasts the same time
		// at either rate: 30 stays 30 at 30 fps and becomes 60 at 60 fps.
		SeMePlayCnt					= frm;
	}

	public bool CheckNowMePlay() {
		return 0 < SeMePlayCnt;
	}

	/// <summary>
	/// Starts loading the music through the sound loading thread into the slot's stack;
	/// LoadBGMThreadSync later collects the sound ID.
	/// </summary>
	public bool LoadBGMThreadStart(int bgm_no, BytePtr adr) {
		if (!(bool)adr) {
			return false;
		}

		BGM_INFO		pBgm	= GetActiveBgmInfo();
		if (!CheckLoadBGM(bgm_no)) {
			return false;
		}

		InitBGM();

		pBgm.BgmStack.Clear();

		dq_sound.InitSoundTranslateThread();
		dq_sound.LoadSoundStart((SND_PORT)pBgm.port, (FileBytePtr)adr, pBgm.BgmStack, 1, 0, snd_def.SND_ERROR, true);

		pBgm.NowBgmNo		= bgm_no;
		pBgm.NowBgmNo_True	= bgm_no;

		SndThreadBGMFlag	= true;

		return true;
	}

	/// <summary>
	/// Returns 0 when no thread load is active or once it finishes, and 1 while LoadSoundSync still
	/// reports work. On finish it stores the new ID, deletes the thread and clears
	/// SndThreadBGMFlag.
	/// </summary>
	public int LoadBGMThreadSync(bool block = true) {
		if (!IsBGMThread()) {
			return 0;
		}

		if (dq_sound.LoadSoundSync(block)) {
			return 1;
		}

		BGM_INFO	pBgm	= GetActiveBgmInfo();
		pBgm.BgmID			= dq_sound.GetLoadSoundID();
		dq_sound.DeleteLoadSoundThread();

		InitBGMThread();

		return 0;
	}

	public void InitBGMThread() {
		SndThreadBGMFlag	= false;
	}

	public bool IsBGMThread() {
		return SndThreadBGMFlag;
	}

	public bool CheckLoadBGM(int bgm_no) {
		BGM_INFO		pBgm	= GetActiveBgmInfo();
		if (bgm_no < 0) {
			return false;
		}

		return (bgm_no != pBgm.NowBgmNo);
	}

	/// <summary>
	/// Compares against NowBgmNo_True, which SetBgmNo does not change, whereas CheckLoadBGM uses
	/// NowBgmNo.
	/// </summary>
	public bool CheckLoadBGMTrue(int bgm_no) {
		BGM_INFO		pBgm	= GetActiveBgmInfo();
		if (bgm_no < 0) {
			return false;
		}

		return (bgm_no != pBgm.NowBgmNo_True);
	}

	public bool CheckLoadSeSrc(int set_no) {
		if (set_no < 0) {
			return false;
		}

		// Rejects a set number already loaded into any slot.
		for (int i = 0; i < SE_SRC_NUM; i++) {
			//消し忘れチェック
			if (SeSrcNo[i] == set_no) {
				return false;
			}
		}

		return true;
	}

	public bool CheckLoadSeEnv(int set_no) {
		if (set_no < 0) {
			return false;
		}

		return (SeEnvNo != set_no);
	}

	public bool CheckLoadSeBattle(int set_no) {
		if (set_no < 0) {
			return false;
		}

		return (SeBattleNo != set_no);
	}

	public bool CheckLoadSeBase(int set_no) {
		if (set_no < 0) {
			return false;
		}

		return (SeBaseNo != set_no);
	}

	public SND_ID GetSeEnvID() {
		return SeEnvID;
	}

	public SND_ID GetSeBattleID() {
		return SeBattleID;
	}

	public SND_ID GetSeBaseID() {
		return SeBaseID;
	}

	public SND_ID GetSeSrcID(int set_no) {
		for (int i = 0; i < SE_SRC_NUM; i++) {
			if (SeSrcNo[i] == set_no) {
				return SeSrcID[i];
			}
		}

		return snd_def.SND_ERROR;
	}

	/// <summary>
	/// Footstep, door and box sounds all come from the base set loaded through LoadSeBase.
	/// </summary>
	public SND_ID GetSeFootID() {
		return SeBaseID;
	}

	public SND_ID GetSeDoorID() {
		return SeBaseID;
	}

	public SND_ID GetSeBoxID() {
		return SeBaseID;
	}

	public SND_ID GetSeMeID() {
		return SeMeID;
	}

	public CLoopSeMngr GetLoopSeMngr() {
		return LoopSeMngr;
	}


	/// <summary>
	/// Consumes a pending play cancel. The stream is reopened when its file no longer matches
	/// NowBgmNo_True and cued when a different number is requested. A negative vol uses the default
	/// volume, and vol/127 times the stream manager's volume for this slot is passed to Play.
	/// </summary>
	public void PlayBGM(int se_id = 0, int vol = -1) {
		if (BgmPlayCancelFlag) {
			BgmPlayCancelFlag = false;
			return;
		}

		BGM_INFO		pBgm		= GetActiveBgmInfo();
		CStrmObj		pBgmStream	= GetActiveBGMStream();

		// ここでロードチェック
		string file;
		dq_sound.GetStreamBGMFile(out file, pBgm.NowBgmNo_True);
		
		if (pBgmStream.CompareFile(file) != 0) {
			int		save_no		= pBgm.NowBgmNo_True;
			StopStreamBGM();
			CloseStreamBGM(eSTRM_SYNC_MODE.STRM_SYNC_WAIT);
			OpenStreamBGM(save_no, false, true);
		}

		if (pBgm.NowPlayBgmNo != se_id) {
			CueingBGM();
		}

		// BgmVol is on a 0 to 127 scale: 127 gives a factor of 1, 64 about 0.5.
		pBgm.BgmVol				= vol;
		if (pBgm.BgmVol < 0) {
			pBgm.BgmVol			= (int)dq_scene.scnGetSeDefVol(pBgm.NowBgmNo_True, pBgm.BgmID, se_id);
		}

		float					vf	= pBgm.BgmVol / 127f;

		if (pBgmStream) {
			pBgmStream.Play(vf * mloop.GetStrmManager().GetStrmVolume((eSTRMHDL_ID) GetActiveBGM()));
			IsBgmPlaying			= true;
		}

		pBgm.NowPlayBgmNo		= se_id;
		pBgm.NowBgmVol			= 1.0f;
		pBgm.FadeBgmStep		= 0.0f;
	}

	public void PlayBGMVf(float rate, int se_id = 0, int vol = -1) {
		PlayBGMVfWait(rate, se_id, vol, 0);
	}

	/// <summary>
	/// Stops the number playing before if it differs, then cues and starts the stream. The start
	/// volume is BgmVol × rate × master × fade, capped at 127.
	/// </summary>
	public void PlayBGMVfWait(float rate, int se_id, int vol, int wait) {
		BgmDelayPlayFlag		= false;
		IsBgmPlaying			= false;

		if (BgmPlayCancelFlag) {
			BgmPlayCancelFlag	= false;
			return;
		}

		BGM_INFO				pBgm	= GetActiveBgmInfo();

		if (pBgm.NowPlayBgmNo != se_id) {
			StopBGM(pBgm.NowPlayBgmNo);
		}

		pBgm.NowBgmVol			= rate;
		pBgm.NowPlayBgmNo		= se_id;
		pBgm.FadeBgmStep		= 0f;

		if (vol < 0) {
			vol					= (int)dq_scene.scnGetSeDefVol(pBgm.NowBgmNo_True, pBgm.BgmID, se_id);
		}
		pBgm.BgmVol				= vol;

		CueingBGM();

		// PlayStartはボリュームで鳴らすため、volume=0で呼ばれてしまう。
		// quickmenu起因でＢＧＭが再生出来てなかった。
        snd_strm.PlayStart();

		// 演出の為、nextBGMが０で再生されてしまう
		int						work	= (int)(pBgm.BgmVol * rate * pBgm.BgmMasterVol * pBgm.NowFadeBgmVol);

		// BgmVol 100 with rate 1.5 and the other factors at 1 gives 150, capped to 127, which is a
		// factor of 1.
		if (work > 127) {
			work				= 127;
		}

		IsBgmPlaying			= true;

		// wait is in 60ths of a second: 90 delays the start by 1.5 s, and PlayBGMWaitStep performs
		// the start.
		if (wait > 0) {
			BgmDelayPlayFlag	= true;
			BgmDelayPlayCnt		= wait / 60d;
			BgmDelaySeId		= se_id;
			BgmDelaySeVol		= work;
		} else {
            SetVolfBGM(work/127f);

			CStrmObj				pBgmStream	= GetActiveBGMStream();
			pBgmStream.Play2();
		}
	}
	 
	/// <summary>
	/// Counts down on wall-clock time rather than frames; the first call after a reset has no
	/// earlier timestamp and uses Time.deltaTime.
	/// </summary>
	public void PlayBGMWaitStep() {
		if (!BgmDelayPlayFlag) {
			return;
		}

		double				delta;
		DateTime	now				= DateTime.Now;
		if (BgmDelayBeforeTime.Ticks == 0) {
			delta				= Time.deltaTime;
		} else {
			delta				= (now - BgmDelayBeforeTime).TotalSeconds;
		}
		BgmDelayPlayCnt			-= delta;
		BgmDelayBeforeTime		= now;

		// When the delay runs out, the stored volume is applied, the stream starts and the
		// timestamp is cleared for the next delayed start.
		if (BgmDelayPlayCnt <= 0) {
			BgmDelayPlayCnt		= 0;

			BgmDelayBeforeTime	= new DateTime(0L);
			BgmDelayPlayFlag	= false;

			SetVolfBGM(BgmDelaySeVol/127f);

			CStrmObj				pBgmStream	= GetActiveBGMStream();
			pBgmStream.Play2();
		}
	}

	/// <summary>
	/// Only acts while a play number is set, so a stopped slot (-1) stays as it is.
	/// </summary>
	public void PauseBGM() {
		BGM_INFO	pBgm	= GetActiveBgmInfo();

		if (pBgm.NowPlayBgmNo >= 0) {
			CStrmObj				pBgmStream	= GetActiveBGMStream();
			pBgmStream.Stop();
			IsBgmPlaying			= false;
		}
	}

	public void RePlayBGM() {
		BGM_INFO	pBgm	= GetActiveBgmInfo();

		if (pBgm.NowPlayBgmNo >= 0) {
			CStrmObj				pBgmStream	= GetActiveBGMStream();
			pBgmStream.Play2();
			IsBgmPlaying			= true;
		}

	}

	/// <summary>
	/// Clears the play number and the fade so a later play starts at full fade volume.
	/// </summary>
	public void StopBGM(int se_no = 0) {
		BGM_INFO	pBgm	= GetActiveBgmInfo();
		
		StopStreamBGM();
		pBgm.NowPlayBgmNo			= -1;
		pBgm.NowFadeBgmVol			= 1f;
		pBgm.FadeBgmStep			= 0f;
	}

	//念のためこちらを残しておく
	public bool CueingBGM() {
		// Resets the slot fade, and resets a stream whose own fade volume has reached 0 before
		// cueing it; returns false when there is no stream or handle.
		BGM_INFO	pBgm		= GetActiveBgmInfo();
		pBgm.NowFadeBgmVol		= 1f;
		pBgm.FadeBgmStep		= 0f;

		CStrmObj				pBgmStream	= GetActiveBGMStream();
		if (pBgmStream == null) {
			return false;
		}

		CSndStream	pStrm = snd_strm.GetStream(pBgmStream.GetHandle());
		if (pStrm == null) {
			return false;
		}

		if (pStrm.m_NowFadeVol <= 0f) {
			pStrm.fade_reset();
		}
		pStrm.Cueing();

		return true;
	}

	// --------------------------------------------------------------//
	// @brief Streaming Bgmのキューウェイティング
	// --------------------------------------------------------------//
	public bool WaitBGM(float time) {
		CStrmObj				pBgmStream	= GetActiveBGMStream();
		if (pBgmStream == null) {
			return false;
		}

		CSndStream	pStrm = snd_strm.GetStream(pBgmStream.GetHandle());
		if (pStrm == null) {
			return false;
		}

		pStrm.Wait(time);
		return true;
	}

	/// <summary>
	/// Always checks slot 0, whatever ActiveBgm is; IsFieldBGMExist does the same.
	/// </summary>
	public bool IsFadeFieldBGM() {
		if (BGMStream[0] == null) {
			return false;
		}

		CSndStream	pStrm = snd_strm.GetStream(BGMStream[0].GetHandle());
		if (pStrm == null) {
			return false;
		}

		return pStrm.IsFade();
	}

	// 再生中のストリームデータの演奏時間を取得
	public int GetBGMPlayTime() {
		CSndStream	pStrm = snd_strm.GetStream(GetActiveBGMStream().GetHandle());
		if (pStrm == null) {
			return -1;
		}

		return pStrm.GetPlayTime();

	}
	// 再生時間を取得
	public int GetBGMElapsedPlaybackTime() {
		CSndStream	pStrm = snd_strm.GetStream(GetActiveBGMStream().GetHandle());
		if (pStrm == null) {
			return -1;
		}

		return pStrm.GetElapsedPlaybackTime();
	}

	public bool IsFieldBGMExist(string filePath)
	{
		CSndStream	pStrm = snd_strm.GetStream(BGMStream[0].GetHandle());
		if (pStrm == null) {
			return false;
		}

		return pStrm.IsExist(filePath);
	}

	public bool IsFieldBGMExist(int bgmNo)
	{
		string	filepath;
		dq_sound.GetStreamBGMFile(out filepath, bgmNo);

		return IsFieldBGMExist(filepath);
	}

	// ストリーミングの再生状態を取得
	public int GetBGMState() {
		// Maps PLAY to 1, STOP to 2 and IDLE to 0; no stream or any other state gives -1.
		CStrmObj				pBgmStream	= GetActiveBGMStream();
		int rtn = -1;

		if (pBgmStream) {
			STRM_STAT stat = pBgmStream.GetStatus();
			switch (stat) {
			case STRM_STAT.PLAY:	//1
				rtn = 1;
				break;
			case STRM_STAT.STOP:	//2
				rtn = 2;
				break;
			case STRM_STAT.IDLE:	//0
				rtn = 0;
				break;
			default:
				break;
			}
		}
		return rtn;
	}

	public void CancelPlayBGMWait() {
		BgmDelayPlayFlag		= false;
		IsBgmPlaying			= false;
	}

	/// <summary>
	/// Returns the previous slot so callers can restore it; an out-of-range number leaves ActiveBgm
	/// unchanged and returns it.
	/// </summary>
	public int SetActiveBGM(int no) {
		if (no < 0 || BGM_NUM <= no) {
			return ActiveBgm;
		}

		int		before_bgm		= ActiveBgm;
		ActiveBgm				= no;
		return before_bgm;
	}

	public int GetActiveBGM() {
		return ActiveBgm;
	}

	public void SetBgmSndID(SND_ID bgm_id, int bgm_no) {
		BGM_INFO		bgm		= GetActiveBgmInfo();
		if (bgm) {
			bgm.BgmID			= bgm_id; 
			bgm.NowBgmNo		= bgm_no;
		}
	}

	/// <summary>
	/// Unlike SetBgmSndID, this also sets NowBgmNo_True, which PlayBGM uses to pick the stream
	/// file.
	/// </summary>
	public void SetBgmSndIDTrue(SND_ID bgm_id, int bgm_no) {
		BGM_INFO		bgm		= GetActiveBgmInfo();
		if (bgm) {
			bgm.BgmID			= bgm_id; 
			bgm.NowBgmNo		= bgm_no;
			bgm.NowBgmNo_True	= bgm_no;
		}
	}

	/* BGM ベース音量関係 **************************** */
	public void GetActiveBgmStatus(BGM_STATUS status) {
		// Fills the caller's object; it is not allocated here.
		BGM_INFO					pBgm		= GetActiveBgmInfo();

		status.SeStatus				= GetBGMState();
		status.NowBgmNo				= pBgm.NowBgmNo;
		status.NowBgmNo_True		= pBgm.NowBgmNo_True;
		status.BgmMasterVol			= pBgm.BgmMasterVol;
		status.BgmVol				= pBgm.BgmVol;
		status.BgmVolMode			= pBgm.BgmVolMode;
		status.NowBgmVol			= pBgm.NowBgmVol;
		status.NowPlayBgmNo			= pBgm.NowPlayBgmNo;
		status.BgmVolLimmitMin		= pBgm.BgmVolLimmitMin;
		status.BgmID				= pBgm.BgmID;
		status.BgmStack				= pBgm.BgmStack;
	}

	public void SetActiveBgmStatus(BGM_STATUS status) {
		BGM_INFO					pBgm		= GetActiveBgmInfo();

		pBgm.NowPlayBgmNo			= status.NowPlayBgmNo;
		pBgm.NowBgmNo				= status.NowBgmNo;
		pBgm.NowBgmNo_True			= status.NowBgmNo_True;
		pBgm.BgmMasterVol			= status.BgmMasterVol;
		pBgm.BgmVol					= status.BgmVol;
		pBgm.BgmVolMode				= status.BgmVolMode;
		pBgm.NowBgmVol				= status.NowBgmVol;
		pBgm.BgmVolLimmitMin		= status.BgmVolLimmitMin;

		// A saved state of 1 is replayed, and 2 is replayed and then paused so the stream is
		// opened but silent.
		if (status.SeStatus == 1) {
			PlayBGM(pBgm.NowPlayBgmNo);
		}
		if (status.SeStatus == 2) {
			PlayBGM(pBgm.NowPlayBgmNo);
			PauseBGM();
		}

		SetVolfBGM(pBgm.NowBgmVol);
	}

	/// <summary>
	/// Stores the master factor and reapplies the current volume; SetMasterVolBGM_Value only stores
	/// it.
	/// </summary>
	public void SetMasterVolBGM(float v) {
		BGM_INFO		pBgm	= GetActiveBgmInfo();
		pBgm.BgmMasterVol		= v;
		SetVolfBGM(pBgm.NowBgmVol);
	}

	public float GetMasterVolBGM() {
		BGM_INFO		pBgm	= GetActiveBgmInfo();
		return pBgm.BgmMasterVol;
	}

	public void SetMasterVolBGM_Value(float v) {
		BGM_INFO		pBgm	= GetActiveBgmInfo();
		pBgm.BgmMasterVol		= v;
	}

	/// <summary>
	/// Final rate is BgmVol × vol × master × fade / 127, capped at 1: BgmVol 100, vol 0.8, master 1
	/// and fade 0.5 give 40, about 0.31. vol is stored even when there is no stream.
	/// </summary>
	public void SetVolfBGM(float vol) {
		BGM_INFO			pBgm	= GetActiveBgmInfo();
		pBgm.NowBgmVol				= vol;

		float work = pBgm.BgmVol * vol * pBgm.BgmMasterVol * pBgm.NowFadeBgmVol;

		if (work > 127) {
			work					= 127;
		}
		CStrmObj			pBgmStream	= GetActiveBGMStream();

		if (!pBgmStream) {
			return;
		}

		float				v		= work / 127f;

		pBgmStream.SetMasterRate(v);
	}

	public float GetVolfBGM() {
		BGM_INFO			pBgm	= GetActiveBgmInfo();
		return pBgm.NowBgmVol;
	}

	public float GetFadeVolfBGM() {
		BGM_INFO			pBgm	= GetActiveBgmInfo();
		return pBgm.NowFadeBgmVol;
	}

	public void FadeOutBGM(int cnt) {
		DebugDefs.SoundLog("FadeOutBGM:" + cnt);
		BGM_INFO			pBgm	= GetActiveBgmInfo();
		// cnt is in 30 fps frames and scaled to the target frame rate: fade 1, cnt 30 at 60 fps
		// gives a step of -1/60 per StepSnd, one second.
		pBgm.FadeBgmStep		= -pBgm.NowFadeBgmVol / (cnt * Application.targetFrameRate / 30f);
		pBgm.FadeBgmTarget			= 0f;
	}

	public void FadeInBGM(int cnt) {
		DebugDefs.SoundLog("FadeInBGM:" + cnt);
		BGM_INFO			pBgm	= GetActiveBgmInfo();
		// Starts from silence: the fade factor is 0, so the stream is muted at once while
		// NowBgmVol is kept, because SetVolfBGM would otherwise overwrite it.
		pBgm.FadeBgmStep		= 1f / (cnt * Application.targetFrameRate / 30f);
		pBgm.NowFadeBgmVol		= 0f;
		pBgm.FadeBgmTarget			= 1f;

		float	now_vol			= pBgm.NowBgmVol;
		SetVolfBGM(pBgm.NowFadeBgmVol * pBgm.NowBgmVol);
		pBgm.NowBgmVol			= now_vol;
	}

	public bool CheckFadeBGM() {
		BGM_INFO			pBgm	= GetActiveBgmInfo();
		return (0f != pBgm.FadeBgmStep);
	}

	public void FadeSetBGM(float target, float sec) {
		BGM_INFO			pBgm	= GetActiveBgmInfo();
		// コリジョン情報だったりに入る毎にvol指定が変わるらしく、
		// リッスン音楽室などで小さくしてしまったまま戻ってこない。
		float		new_target		= target;
		if (new_target < 0f) {
			new_target				= 0f;
		}
		if (1f < new_target) {
			new_target				= 1f;
		}
		// Unlike FadeOutBGM this assumes 30 steps per second: from 1 to 0.5 over 1 s gives -0.5/30
		// per StepSnd, 30 calls. A sec of 0 with a nonzero difference gives an infinite step,
		// which StepSnd clamps to the target on its next call.
		pBgm.FadeBgmStep			= (new_target - pBgm.NowFadeBgmVol) / sec / 30f;
		pBgm.FadeBgmTarget			= new_target;
	}

	public void FadeRecoverBGM(bool direct, float sec) {
		BGM_INFO			pBgm	= GetActiveBgmInfo();
		// direct snaps to full fade volume at once; otherwise the fade back to 1 takes sec
		// seconds.
		if (direct) {
			pBgm.FadeBgmStep 		= 0f;
			pBgm.NowFadeBgmVol		= 1f;
			pBgm.FadeBgmTarget		= 1f;
			SetVolfBGM(pBgm.NowFadeBgmVol * pBgm.NowBgmVol);
		} else {
			FadeSetBGM(1f, sec);
		}
	}

	/* 距離に応じて自動的にBGMの音量を変化させる */
	public void AutoChangeBGMVol(bool flag) {
		// While set, StepSnd overrides the slot volume each frame with the time-of-day rate.
		BGM_INFO			pBgm	= GetActiveBgmInfo();
		pBgm.BgmVolMode				= flag;
	}

	public bool IsAutoChangeBGMVol() {
		BGM_INFO			pBgm	= GetActiveBgmInfo();
		return pBgm.BgmVolMode;
	}

	public void AutoChangeBGMVol_Min(float min) {
		BGM_INFO			pBgm	= GetActiveBgmInfo();
		pBgm.BgmVolLimmitMin		= min;
	}

	public void PresetAutoChangeBgmVolFlag(int flag, float min = -1f) {
		BgmAutoVolumeTimeFlag		= flag;
		BgmAutoVolumeTimeMin		= min;
	}

	public int GetPresetAutoChangeBgmVolFlag() {
		return BgmAutoVolumeTimeFlag;
	}

	public void CancelAutoChangeBgmVolFlag()
	{
		BgmAutoVolumeTimeFlag		= -1;
		BgmAutoVolumeTimeMin		= -1f;
	}

	public float GetPresetAutoChangeBgmVolumeMin() {
		return BgmAutoVolumeTimeMin;
	}

	// ON : 時間帯変化によるBGM音量の変化を無視する
	// OFF: 時間帯変化によるBGM音量の変化を無視させない（場面転換で戻す)
	public void SetEventBgmMode(bool flag, float vol = 1f) {
		EventBgmMode				= flag;
		EventBgmVol					= vol;
	}

	public void CancelEventBgmMode() {
		EventBgmMode				= false;
		EventBgmVol					= 1f;
	}

	public bool IsEventBgmMode() {
		return EventBgmMode;
	}

	public float IsEventBgmVol() {
		return EventBgmVol;
	}

	/// <summary>
	/// A negative vol uses the default. Unchanged volumes return early; otherwise the SE volume of
	/// BgmID is set and NowBgmVol reset to 1.
	/// </summary>
	public void SetVolBGM(int vol) {
		BGM_INFO			pBgm	= GetActiveBgmInfo();
		if (vol < 0) {
			vol					= (int)dq_scene.scnGetSeDefVol(pBgm.NowBgmNo_True, pBgm.BgmID, pBgm.NowPlayBgmNo);
		}

		if (vol == pBgm.BgmVol) {
			return;
		}
		snd_mngr.sndSetSeVol(pBgm.BgmID, pBgm.NowPlayBgmNo, vol);
		pBgm.BgmVol					= vol;
		pBgm.NowBgmVol				= 1f;
	}

	public int GetVolBGM() {
		BGM_INFO			pBgm	= GetActiveBgmInfo();
		return pBgm.BgmVol;
	}

	public int GetBgmNoTrue() {
		return GetActiveBgmInfo().NowBgmNo_True;
	}

	/// <summary>
	/// Changes only NowBgmNo, which CheckLoadBGM compares against, while PlayBGM still picks its
	/// file by NowBgmNo_True.
	/// </summary>
	public void SetBgmNo(int bgm_no) {
		GetActiveBgmInfo().NowBgmNo = bgm_no;
	}

	// bgm再生if文に引っかからずに、再生したいときに
	public override int GetBgmNo() {
		return GetActiveBgmInfo().NowBgmNo;
	}


	/* 環境音**************************** */
	// ############################################################
	public void PlayEnvBGM(int sq_no, float master_vol = 1f) {
		// Requesting the sequence already playing returns without changing its volume.
		if (PlayEnvNo == sq_no) {
			return;
		}
		EnvVol						= master_vol;
		NowEnvVol					= EnvVol;
		snd_mngr.sndSePlayVf(SeEnvID, sq_no, NowEnvVol);
		PlayEnvNo					= sq_no;
	}

	/// <summary>
	/// EnvVol is always stored; the sound is updated only while a sequence plays and the volume
	/// differs.
	/// </summary>
	public void SetEnvBGMVol(float vol) {
		EnvVol						= vol;

		if (PlayEnvNo < 0) {
			return;
		}

		if (NowEnvVol != vol) {
			NowEnvVol				= vol;
			snd_mngr.sndSetSeVolf(SeEnvID, PlayEnvNo, NowEnvVol);
		}
	}

	public void StopEnvBGM() {
		if (PlayEnvNo < 0) {
			return;
		}

		snd_mngr.sndSeStop(SeEnvID, PlayEnvNo);
		PlayEnvNo					= -1;
	}

	/// <summary>
	/// Used by StepSnd when switching sequences by time band.
	/// </summary>
	public void StopEnvBGMNoVoiceOff() {
		if (PlayEnvNo < 0) {
			return;
		}

		snd_mngr.sndSeStopNoVoiceOff(SeEnvID, PlayEnvNo);
		PlayEnvNo					= -1;
	}

	public void AutoChangeEnvBGM(int flag) {
		SeEnvMode					= flag;
	}

	public void AutoChangeEnvOffset(int offset) {
		SeEnvSqOffset				= offset;
	}

	// 環境音の取得バグがそこそこあったので修正
	public void PlayEnvBgm() {
		SND_FILE	pSndFile;
		pSndFile				= dq_sound.SearchSndDataID(NowSndDataID);

		if (!pSndFile) {
			return;
		}

		// A non-negative env_sq plays that fixed sequence at full volume. Otherwise automatic mode
		// is enabled and a throwaway map set to the current time supplies the time band as the
		// sequence, at env_vol/127.
		if (pSndFile.env_sq >= 0) {
			PlayEnvBGM(pSndFile.env_sq, 1f);	// アーケード気をつけろ
		} else {
			AutoChangeEnvBGM(1);
			// NowEnvVol of -1 makes the next SetEnvBGMVol push the volume even if PlayEnvBGM
			// returns early for an unchanged sequence.
			NowEnvVol						= -1f;
			CMap	map						= new CMap();
			map.SetTimeEnable(true);
			map.SetNowTime(GetTime());
			int		nsq						= map.GetNowTimeBand();
			PlayEnvBGM(nsq, pSndFile.env_vol / 127f);
		}
	}

	/* サウンドセットで指定するファイル名を取得 **************************** */
	public void GetBgmFile(out string file, int bgm_no) {
		// 3桁size-8桁fill-0枚の指定
		string	number;
		dq_scene.GetNumber3(out number, bgm_no);

		file = "snd2/bgm/BG_" + number + ".snd";
	}
	public void GetSeSrcFile(out string file, int set_no) {
		string	number;
		dq_scene.GetNumber3(out number, set_no);

		file = "snd2/ob/OB_" + number + ".snd";
	}
	public void GetSeEnvFile(out string file, int set_no) {
		string	number;
		dq_scene.GetNumber3(out number, set_no);

		file = "snd2/env/SR_" + number + ".snd";
	}
	public void GetSeBaseFile(out string file, int set_no) {
		string	number;
		dq_scene.GetNumber3(out number, set_no);

		file = "snd2/bs/BS_" + number + ".snd";
	}
	public void GetSeBattleFile(out string file, int set_no) {
		string	number;
		dq_scene.GetNumber3(out number, set_no);

		file = "snd2/fg/FG_" + number + ".snd";
	}
	public void GetSeSpFile(out string file, int set_no) {
		string	number;
		dq_scene.GetNumber3(out number, set_no);

		file = "snd2/sp/SP_" + number + ".snd";
	}
	public void GetSeMeFile(out string file, int me_no) {
		string	number;
		dq_scene.GetNumber3(out number, me_no);

		// Effect music files share the BGM folder and naming with GetBgmFile.
		file = "snd2/bgm/BG_" + number + ".snd";
	}

	// H:SE+ENV ########################################################
	/* sound_src **************************** */
	public void PrePlaySeSrc() {
		// Starts a new accumulation: every source is marked free and its contribution count set to
		// 0.
		for (int i = 0; i < SOUND_SRC_NUM; i++) {
			SOUND_SRC_INFO		src	= sound_src[i];

			src.se_no			= -1;
			src.num				= 0;
		}
	}

	//vol算出方法変更予定
	public void PlaySeSrc(int se_no, float vol, float pan) {
		// Silent contributions are dropped. A source already tracking se_no is reused, otherwise
		// the first free one is used; with all SOUND_SRC_NUM busy, or SOUND_SRC_POINT points
		// already held, the contribution is lost.
		if (vol <= 0f) {
			return;
		}

		SOUND_SRC_INFO		src		= null;
		int					i		= 0;
		for (; i < SOUND_SRC_NUM; i++) {
			if (sound_src[i].se_no == se_no) {
				src					= sound_src[i];
				break;
			}
		}

		if (!src) {
			for (i = 0; i < SOUND_SRC_NUM; i++) {
				if (sound_src[i].se_no < 0) {
					src				= sound_src[i];
					break;
				}
			}
		}

		if (!src) {
			return;
		}

		src.se_no			= se_no;
		if (src.num < SOUND_SRC_POINT) {
			src.vol[src.num]= vol;
			src.pan[src.num]= pan;
			src.num++;
		}

	}

	//毎マップ入り直しに死ぬのを修正
	public void StopSeSrc() {
		// Stops every tracked sound that is registered as playing, then clears the sources through
		// PrePlaySeSrc.
		for (int i = 0; i < SOUND_SRC_NUM; i++) {
			int		se_no 		= sound_src[i].se_no;
			if (se_no < 0) {
				continue;
			}

			int		state		= check_se_play(se_no);
			if (state < 0) {
				continue;
			}

			SND_ID	id			= GetSeSrcID(se_no);
			if (state != 0) {
				snd_mngr.sndSeStop(id, 0, se_no);
			}
		}

		PrePlaySeSrc();			//サウンド関してはここで全部初期化
	}

	public void PlayMapSeSrc() {
		CMap[]		pMap		= new CMap[28];
		int			map_num		= GetActiveMap(pMap, 28);
		int[]		se_id		= new int[64];
		float[]		se_vol		= new float[64];
		float[]		se_pan		= new float[64];

		for (int i = 0; i < map_num; i++) {
			if (pMap[i]) {
				// Each map reports at most 64 sounds through the shared arrays, which are refilled
				// per map.
				int		num	= pMap[i].GetSeSrcVolPan(se_id, se_vol, se_pan, 64);

				for (int j = 0; j < num; j++) {
					PlaySeSrc(se_id[j], se_vol[j], se_pan[j]);
				}
			}
		}
	}

	// --------------------------------------------------------------//
	// @brief サウンドの毎フレーム処理
	// --------------------------------------------------------------//
	public void StepSnd() {
		//----------------------------
		//BGM関係の処理
		BGM_INFO		pBgm			= GetActiveBgmInfo();
		// Moves the fade factor one step; overshooting clamps to the target and ends the fade.
		// Fade 0.9 with step 0.05 and target 1 gives 0.95, then 1.0 with the step cleared.
		if (pBgm.FadeBgmStep != 0f) {
			float		f			= pBgm.NowFadeBgmVol;
			f						+= pBgm.FadeBgmStep;

			if (0f < pBgm.FadeBgmStep) {
				//フェードイン中
				if (f > pBgm.FadeBgmTarget) {
					f				= pBgm.FadeBgmTarget;
					pBgm.FadeBgmStep = 0f;
				}
			}
			else {
				//フェードアウト中
				if (f < pBgm.FadeBgmTarget) {
					f				= pBgm.FadeBgmTarget;
					pBgm.FadeBgmStep = 0f;
				}
			}

			pBgm.NowFadeBgmVol		= f;
			SetVolfBGM(GetVolfBGM());
			
		}

		StepEventCtrlSnd();		// ボリュームSE　FadeIn/Out/Reset

		//時間帯による音量の変化
		float		time_rate		= 1f;
		CMap		pMap			= GetLightingMap();
		// With automatic volume on, no event music mode and a lighting map, the time rate floored
		// at BgmVolLimmitMin becomes the BGM volume each frame, overwriting any SetVolfBGM value.
		// The copy used for effect ports is also floored at the larger of 0.55 and that minimum:
		// rate 0.3 with minimum 0.2 gives BGM 0.3 and ports 0.55.
		if (IsAutoChangeBGMVol() && !IsEventBgmMode() && pMap != null) {
			float	rate				= 1f;
			rate						= dq_sound.get_time_bgmvolume(GetTime());

			if (rate < pBgm.BgmVolLimmitMin) {
				rate					= pBgm.BgmVolLimmitMin;
			}

			if (rate < pBgm.BgmVolLimmitMin) {
				rate					= pBgm.BgmVolLimmitMin;
			}
			time_rate = rate;


			float	limit_min			= 0.55f;
			if (limit_min <= pBgm.BgmVolLimmitMin) {
				limit_min				= pBgm.BgmVolLimmitMin;
			}
			if (time_rate < limit_min) {
				time_rate				= limit_min;
			}

			SetVolfBGM(rate);
		}

		//--ポートごとの調整を管理するために追加
		//全てのサウンドポートのマスターボリュームに,状況で変動する値を書き込む-----
		sndCSndControl				sndCtrl	= GetSndCtrl();
		// Ports 0 and 11 are the two music slots; they take only the event fade, never the time
		// rate.
		sndCtrl.SetMasterVol(0, 1f * GetEventCtrlSndVolf(SND_PORT.BGM));
		sndCtrl.SetMasterVol(11, 1f * GetEventCtrlSndVolf(SND_PORT.BGM2));

		// The listed ports take the time rate times their event fade, and -1 ends the list.
		sbyte[]						tv_pt	= new sbyte[] { 1, 2, 3, 4, 5, 7, 9, -1 };
		for (int i = 0; tv_pt[i]>=0; i++) {
			sndCtrl.SetMasterVol(tv_pt[i], time_rate * GetEventCtrlSndVolf((SND_PORT)tv_pt[i]));
		}
		// These ports take only their event fade.
		sbyte[]						no_tv_pt	= new sbyte[] { 6, 8, -1 };
		for (int i = 0; no_tv_pt[i]>=0; i++) {
			sndCtrl.SetMasterVol(no_tv_pt[i], 1f * GetEventCtrlSndVolf((SND_PORT)no_tv_pt[i]));
		}
		//--　　END

		if (SeEnvMode != 0 && pMap != null) {
			// In automatic ambient mode the sequence follows the time band, and a change restarts
			// it without voice-off.
			int		offset		= SeEnvSqOffset + dq_scene.sndGetTimeBand(GetTime());

			if (offset != PlayEnvNo) {
				StopEnvBGMNoVoiceOff();
				PlayEnvBGM(offset,EnvVol);
			}
		}

		SetEnvBGMVol(EnvVol);

		//----------------------------
		//SEAtrSample検索関係の処理
		float			master_vol	= 1f;

		int				se_id;
		float			vol;
		float			tmp_f;
		float			tmp_pan;
		float			se_vol;
		float			se_pan;
		int				state;

		// Clears the seen flags so check_se_play can mark which tracked sounds are still requested
		// this frame.
		for (int k = 0; k < SOUND_SRC_NUM; k++) {
			now_play_se_flag[k]		= false;
		}

		for (int i = 0; i < SOUND_SRC_NUM; i++) {
			SOUND_SRC_INFO	src	= sound_src[i];

			se_id					= src.se_no;
			if (se_id < 0) {
				continue;
			}

			// 0 means newly registered and starts the sound, 1 means already playing, -1 means no
			// free tracking slot and the request is skipped.
			state					= check_se_play(se_id);
			if (state < 0) {
				continue;
			}

			SND_ID		id			= GetSeSrcID(se_id);
			if (state == 0) {
				snd_mngr.sndSePlayV(id, 0, 0, se_id);
			}

			tmp_f					= 0f;

			// Volumes add up and pan is volume-weighted: contributions 0.4 at pan -1 and 0.2 at
			// pan 1 give volume 0.6 and pan (-0.4 + 0.2) / 0.6 ≈ -0.33. PlaySeSrc sets se_no only
			// with a positive volume, so the sum here is above zero.
			for (int j = 0; j < src.num; j++) {
				tmp_f				+= src.vol[j];
			}

			tmp_pan					= 0f;
			for (int j = 0; j < src.num; j++) {
				tmp_pan				+= src.pan[j] * src.vol[j] / tmp_f;
			}

			//噂　足し算して大丈夫かなあ。
			vol						= tmp_f;
			// The summed volume is capped at 1 and the pan clamped to -1..1 before being applied.
			if (vol > 1f) {
				vol					= 1f;
			}

			se_vol					= vol;
			se_pan					= tmp_pan;

			snd_mngr.sndSetSeVolf(id, 0, se_vol * master_vol, se_id);

			if (se_pan >  1f) {
				se_pan				= 1f;
			}
			if (se_pan < -1f) {
				se_pan				= -1f;
			}

			snd_mngr.sndSetSePanf(id, 0, se_pan, se_id);
		} //sound_src

		// Sounds that were playing but not requested this frame are stopped and their slots freed.
		for (int i = 0; i < SOUND_SRC_NUM; i++) {
			if (!now_play_se_flag[i] && now_play_se[i] >= 0) {
				SND_ID		id		= GetSeSrcID(now_play_se[i]);
				snd_mngr.sndSeStop(id, 0, now_play_se[i]);
				now_play_se[i]		= -1;
			}
		}

		//----------------------------
		LoopSeMngr.Step();

		StepSeMe();
	}

	// --------------------------------------------------------------//
	// @brief ＳＥ＜ミュージックエフェクト＞のカウント
	// @param よろずーや等のＳＥ再生を禁止するのに使われていた。
	// --------------------------------------------------------------//
	public void StepSeMe() {
		if (0 < SeMePlayCnt) {
			SeMePlayCnt--;
		}
	}

	/* SE サンプル **************************** */
	public void SePlayOpenDoor(int door_id, Vector3 pos) {
		// Door sounds sit in the base set in pairs from index 60: door 3 opens with 66 and closes
		// with 67.
		snd_mngr.sndSePlay(GetSeBaseID(), 60 + door_id * 2);
	}

	public void SePlayCloseDoor(int door_id, Vector3 pos) {
		snd_mngr.sndSePlay(GetSeBaseID(), 60 + door_id * 2 + 1);
	}

	public void SePlayFoot(int foot_id, int right, Vector3 pos) {
		float		vol, pan;

		// Volume and pan come from the distance of pos, with 160 and 1200 as the distance bounds;
		// the sound index is foot_id × 2 + right, so foot 5 on the right uses 11.
		snd_mngr.sndGetVolPan(out vol, out pan, pos, 160f, 1200f);

		snd_mngr.sndSePlayVPf(GetSeBaseID(), foot_id * 2 + right, vol, pan);
	}


	// サウンド系　ストップ
	public void SeAllStop() {
		snd_mngr.sndSeAllStop(SND_PORT.ALL);

		InitLooSeMngr();
	}

	public void SoundAllStop() {
		StopBGM();
		InitBGM();
		SeAllStop();

		//ストリームが止まらないバグになりそう
		for (int i = 1; i < 4; i++) {
			// Streams 1 to 3 are deleted here; stream 0 is left to StopBGM.
			if (snd_strm.SndStreamFlag[i] == 0) {
				continue;
			}

			snd_strm.DeleteStream(i);
		}

		if (DebugDefs.SoundBgmMeOff) {
			return;
		}

		// Blocks, decoding streams until none of the four is still flagged, unless the debug
		// switch skips it.
		bool			exit_flag	= false;
		while (!exit_flag) {
			snd_strm.StreamDecode(null);

			exit_flag				= true;
			for (int i = 0; i < 4; i++) {
				if (snd_strm.SndStream[i] != null && snd_strm.SndStreamFlag[i] != 0) {
					exit_flag		= false;
					break;
				}
			}
		}
	}

	/* snd_buf **************************** */
	public void InitSndMemory(mgCStack stack = null) {
	    // With no stack the buffers are cleared, so the base, battle and loop managers get
	    // zero-length stacks and InitLooSeMngr skips Create.
	    if (stack == null) {
			loopse_buff					= BytePtr.Null;
			sefg_buff					= BytePtr.Null;
			sebas_buff					= BytePtr.Null;
		} else {
			loopse_buff					= stack.Alloc64(LOOPSE_BUFF);
			sefg_buff					= stack.Alloc64(SEFG_BUFF);
			sebas_buff					= stack.Alloc64(SEBAS_BUFF);
		}
	}

	/* 初期化とその周り **************************** */
	public void InitSnd(int del_mode = 0) {
		// The slot tables are created only on first use. del_mode 1 keeps the stream objects and
		// resets only the pending reservations.
		if (BgmInfo == null) {
			BgmInfo						= new BGM_INFO[BGM_NUM];
			BGMStream					= new CStrmObj[BGM_NUM];

			for (int i = 0; i < BGM_NUM; i++) {
				BgmInfo[i]		= new BGM_INFO();
				BGMStream[i]	= new CStrmObj();
			}
		}

		bool		strmInfoflg		= true;
		if (del_mode == 1) {
			strmInfoflg				= false;
		}

		InitBGM();
		for (int i = 0; i < BGM_NUM; i++) {
			BgmInfo[i].Init();
		}

		InitStreamScene(strmInfoflg);

        // Slot 0 drives port 0 and slot 1 port 11, the same ports StepSnd fades by event volume.
        BgmInfo[0].port				= 0;
        BgmInfo[1].port				= 11;

		ActiveBgm					= 0;

		BgmAutoVolumeTimeFlag		= -1;
		BgmAutoVolumeTimeMin		= -1f;
		BgmDelayPlayFlag			= false;
		BgmDelayPlayCnt				= 0;
		BgmDelayBeforeTime			= new DateTime(0L);
		IsBgmPlaying				= false;

		BgmLoadEnable();
		InitBGMThread();

		InitSndExt();
	}

	public void InitBGM() {
		BGM_INFO				pBgm	= GetActiveBgmInfo();
		pBgm.Init();
		snd_mngr.sndInitPort((SND_PORT)pBgm.port);
	}

	/// <summary>
	/// Deletes and recreates the event and positional ports, frees every source slot and tracking
	/// entry, and creates any missing source records.
	/// </summary>
	public void InitSeSrc() {
		snd_mngr.sndDeletePort(SND_PORT.EVENT);
		snd_mngr.sndDeletePort(SND_PORT.OB);
		for (int i = 0; i < SE_SRC_NUM; i++) {
			SeSrcID[i]				= snd_def.SND_ERROR;
			SeSrcNo[i]				= -1;
		}

		SeSrcStack.SetBuffer(sesrc_buff, SESRC_BUFF);
		
		snd_mngr.sndInitPort(SND_PORT.EVENT);
		snd_mngr.sndInitPort(SND_PORT.OB);

		for (int i = 0; i < SOUND_SRC_NUM; i++) {
			now_play_se[i]			= -1;
			now_play_se_flag[i]		= false;
		}

		for (int i = 0; i < SOUND_SRC_NUM; i++) {
			if (sound_src[i] == null) {
				sound_src[i]		= new SOUND_SRC_INFO();
			}

			SOUND_SRC_INFO		src	= sound_src[i];
			src.se_no				= -1;
			src.num					= 0;
			
			for (int j = 0; j < SOUND_SRC_POINT; j++) {
				src.vol[j]			= 0f;	
				src.pan[j]			= 0f;
			}
		}

		PrePlaySeSrc();
	}

	// ############################################################
	public void InitSeEnv() {
		snd_mngr.sndDeletePort(SND_PORT.ENV);
		InitSeSrc();
		SeEnvID						= snd_def.SND_ERROR;
		SeEnvNo						= -1;


		// SE＋ENV #####################################################################################
		SeEnvStack.SetBuffer(seenv_buff, SEENV_BUFF);
		snd_mngr.sndInitPort(SND_PORT.ENV);	// 環境音のポートを確保（外に合った方がいい気がする）

		NowEnvVol					= 0f;
		EnvVol						= 1f;
		PlayEnvNo					= -1;
		SeEnvMode					= 0;
		SeEnvSqOffset				= 0;
		InitSeSrc();
	}

	/// <summary>
	/// Part of the reset cascade: battle set, then InitSeEnv.
	/// </summary>
	public void InitSeBattle() {
		snd_mngr.sndDeletePort(SND_PORT.FG);
		SeBattleID					= snd_def.SND_ERROR;
		SeBattleNo					= -1;

		if ((bool)sefg_buff) {
			SeFgStack.SetBuffer(sefg_buff, SEFG_BUFF);
		} else {
			SeFgStack.SetBuffer((Object)null, 0);
		}

		snd_mngr.sndInitPort(SND_PORT.FG);	// 初期化は一気に行う

		InitSeEnv();
	}

	/// <summary>
	/// Top of the reset cascade: base set, then battle, ambient and positional sources.
	/// </summary>
	public void InitSeBas() {
		SeBaseID					= snd_def.SND_ERROR;
		SeBaseNo					= -1;

		if ((bool)sebas_buff) {
			SeBasStack.SetBuffer(sebas_buff, SEBAS_BUFF);
		} else {
			SeBasStack.SetBuffer((Object)null, 0);
		}
		snd_mngr.sndDeletePort(SND_PORT.BASE);
		snd_mngr.sndInitPort(SND_PORT.BASE);// 初期化は一気に行う

		InitSeBattle();
	}

	/// <summary>
	/// Clears the effect sound, saved reverb values, its port and the play counter.
	/// </summary>
	public void InitSeMe() {
		SeMeID						= snd_def.SND_ERROR;
		for (int i = 0; i < 2; i++) {
			SaveReverbType[i]		= -1;
			SaveReverbDepth[i]		= -1;
		}
		snd_mngr.sndDeletePort(SND_PORT.SP);
		snd_mngr.sndInitPort(SND_PORT.SP);	// ミュージックエフェクト音

		SeMePlayCnt					= 0;
	}

	public void InitLooSeMngr() {
		LoopSeStack.SetBuffer(loopse_buff, LOOPSE_BUFF);
		LoopSeMngr.Initialize();
		// The loop manager is created with 48 entries only when InitSndMemory gave it a buffer.
		if ((bool)loopse_buff) {
			LoopSeMngr.Create(48, LoopSeStack);
			LoopSeMngr.Clear();
		}
	}

	//VIIのサウンド拡張　戦闘とか特別なもの
	public void InitSndExt() {
		InitSeBas();
		InitLooSeMngr();

		NowSndDataID				= -1;

		SoundLoadCancelFlag			= false;
		BgmPlayCancelFlag			= false;
		SoundPreset_SoundSetNo		= -1;
		SoundPreset_BgmNo			= -1;

		CancelEventBgmMode();

		InitSeMe();
		//マスターボリュームの初期化
		SndCtrl.CtrlInit();

		InitEventCtrlSndVolf();
	}

	//------------------------
	//データ詳細
	//リソースセット
	public void InitSndExtMeData() {
		LvUpMe						= null;
		CurseMe						= null;
	}

	//ストリームのページ
	public void	InitStreamBGM(BytePtr adr, int size) {
		// Acts on slot 0 only, whatever ActiveBgm is.
		BGMStream[0].Init();
		BGMStream[0].AllocStrmBuff(adr, size);
	}
	public void	CreateStreamBGM() {
		BGMStream[0].Create(2);
	}
	public void	DeleteStreamBGM() {
		BGMStream[0].Delete();
	}

	/* ストリーム再生 */
	public bool OpenStreamBGM(int bgm_no, bool loop) {
		// Needs a stream whose buffer has been allocated (IsUsed). The slot record is reset,
		// clearing the play number and volumes, before both numbers are set.
		CStrmObj				pBgmStream	= GetActiveBGMStream();

		if (!pBgmStream || !pBgmStream.IsUsed()) {
			return false;
		}

		string		file;
		int			bgmTrueNo	= bgm_no;
		dq_sound.GetStreamBGMFile(out file, bgmTrueNo);
		pBgmStream.Open(file, loop);

		BGM_INFO	pBgm		= GetActiveBgmInfo();

		pBgm.Init();
		pBgm.NowBgmNo			= bgmTrueNo;
		pBgm.NowBgmNo_True		= bgmTrueNo;

		return true;
	}

	public void OpenStreamBGM(int bgm_no, bool play, bool loop) {
		bool		ret				= OpenStreamBGM(bgm_no, loop);

		if (!ret) {
			return;
		}

		if (play) {
			PlayStreamBGM();
		}
	}

	public void OpenStreamBGMByBGM_INFO(bool play = true) {
		BGM_INFO	pBgm		= GetActiveBgmInfo();
		// OpenStreamBGM resets the slot record, so the play number is saved and put back.
		int			prev_no		= pBgm.NowPlayBgmNo;
		OpenStreamBGM(pBgm.NowBgmNo_True, play, true);
		pBgm.NowPlayBgmNo		= prev_no;
	}

	public void CloseStreamBGM(eSTRM_SYNC_MODE mode, bool not_init = false) {
		CStrmObj				pBgmStream	= GetActiveBGMStream();
		if (!pBgmStream) {
			return;
		}

		pBgmStream.Close();
		// Only the wait mode blocks until the stream has finished closing; not_init keeps the slot
		// record.
		if (mode == eSTRM_SYNC_MODE.STRM_SYNC_WAIT) {
			SyncStreamBGM();
		}

		if (not_init) {
			return;
		}

		BGM_INFO				pBgm	= GetActiveBgmInfo();
		pBgm.Init();
	}

	public STRM_STAT GetStreamStatusBGM(int no) {
		CStrmObj				pBgmStream	= GetActiveBGMStream();
		if (!pBgmStream) {
			return STRM_STAT.ERR;
		}

		return BGMStream[ActiveBgm].GetStatus();
	}

	/// <summary>
	/// Records the request without touching the stream; StepStreamBGM opens it once the stream is
	/// idle.
	/// </summary>
	public void OpenStreamBGMReserve(int bgm_no, int play, bool loop = true) {
		CStrmObj				pBgmStream	= GetActiveBGMStream();

		if (!pBgmStream || !pBgmStream.IsUsed()) {
			return;
		}

		// シーンのストリーム情報を保存
		BGMSTRM_INFO	info		= BgmStrmInfo[ActiveBgm];
		info.no						= (short)bgm_no;
		info.play					= (play == 0) ? (false) : (true);
		info.loop					= loop;

		info.status					= 1;
		// The changed struct copy is written back, since info is a copy.
		BgmStrmInfo[ActiveBgm]		= info;
	}

	//	再生キューイング
	//	@rule
	//		+OpenStreamと組み合わせて使ってね
	public void PlayStreamBGM(float v = 1f) {
		BGM_INFO				pBgm	= GetActiveBgmInfo();
		CStrmObj				pBgmStream	= GetActiveBGMStream();

		if (!pBgmStream) {
			return ;
		}

		// v is on a 0 to 1 scale and stored as BgmVol = 127 × v: v 0.5 gives 63, a factor of about
		// 0.5.
		pBgmStream.Play(v * mloop.GetStrmManager().GetStrmVolume((eSTRMHDL_ID)GetActiveBGM()));
		IsBgmPlaying				= true;

		int			se_id			= 0;
		pBgm.BgmVol					= (int)(127 * v);
		if (pBgm.BgmVol < 0) {
			pBgm.BgmVol				= (int)dq_scene.scnGetSeDefVol(pBgm.NowBgmNo_True, pBgm.BgmID, se_id);
		}

		float		vf				= pBgm.BgmVol / 127f;

		if (pBgmStream) {
			pBgmStream.Play(vf * mloop.GetStrmManager().GetStrmVolume((eSTRMHDL_ID) GetActiveBGM()));
			IsBgmPlaying			= true;
		}

		pBgm.NowPlayBgmNo			= se_id;
		pBgm.NowBgmVol				= 1.0f;
		pBgm.FadeBgmStep			= 0.0f;
	}

	//	停止
	//	@rule
	//		+Openをした場合はCloseを使ってね
	public void StopStreamBGM() {
		CStrmObj				pBgmStream	= GetActiveBGMStream();
		if (!pBgmStream) {
			return;
		}

		pBgmStream.Stop();
		IsBgmPlaying				= false;
	}

	//	ストリーミング制御
	public void StepStreamBGM() {
		// For each slot with a pending request, waits until SyncStream in idle mode returns false,
		// then calls OpenStreamBGM with the stored number, play and loop and clears the request.
		for (int i = 0; i < BGM_NUM; i++) {	// Scenを拡張するとここも拡張する必要性があります
			CStrmObj			stream	= BGMStream[i];		// Scen定義
			if (!stream) {
				continue;
			}

			BGMSTRM_INFO		info	= BgmStrmInfo[i];
			short				status	= info.status;
			if (status != 1) {	// Scen定義
				continue;
			}

			bool		ret		= stream.SyncStream(eSTRM_SYNC_MODE.STRM_SYNC_IDLE);
			if (ret) {
				continue;
			}

			// シーンよりストリーム情報を復帰（なければデフォルト）
			int			before_bgm	= SetActiveBGM(i);
			OpenStreamBGM(info.no, info.play, info.loop);
			SetActiveBGM(before_bgm);
			info.no				= -1;
			info.status			= 0;
			BgmStrmInfo[i]		= info;
		}
	}

	//指定モードでストリーム制御オブジェクトの状態遷移
	//モードは eSTRM_SYNC_MODEを参照（sndcStreamで定義）
	public int SyncStreamBGM(eSTRM_SYNC_MODE mode = eSTRM_SYNC_MODE.STRM_SYNC_WAIT) {
		CStrmObj	pBgmStream	= GetActiveBGMStream();
		if (!pBgmStream) {
			return 0;
		}

		return pBgmStream.SyncStream(mode) ? 1 : 0;
	}

	public void SetStreamBGMMasterVol(float v) {
		CStrmObj	pBgmStream	= GetActiveBGMStream();
		if (!pBgmStream) {
			return;
		}

		pBgmStream.SetMasterVol(v);
	}

	// 戦闘中では確保しない　DQシーンに必要なＢＧＭ１クリア
	public void ClearBtlStream(int mapJumpNo = -1) {
		// When a destination map is given and its battle info has either of the two low bits set,
		// the battle stream is kept; LoadDQNPC uses the same test to load battle data.
		if (mapJumpNo >= 0 && (((int)dq_mapinfo.GetMapBattleInfo(mapJumpNo) & 3) != 0)) {
				return;
		}
		// Otherwise slot 1 is deleted if allocated and reset.
		if (BGMStream[1].IsUsed()) {
			BGMStream[1].Delete();
		}
		BGMStream[1].Init();
	}


	/* シーン管理ストリーム情報を返すよ */
	public CStrmObj GetSceneStreamInfo(int id) {
		if (id < 0 || BGM_NUM - 1 < id) {
			return null;
		}

		return BGMStream[id];
	}

	/* データ詳細 */
	public Object GetLvUpMe() {
		return LvUpMe;
	}

	/* 呪われている時のＭＥ */
	public Object GetCurseMe() {
		return CurseMe;
	}

	/// <summary>
	/// The preset sound set is consumed by the next LoadSound; the preset music number is cleared
	/// by PreLoadBGMFile.
	/// </summary>
	public override void PresetSoundSetID(int sndid) {
		SoundPreset_SoundSetNo		= sndid;
	}

	public override void PresetSoundBgmNoID(int bgmno) {
		SoundPreset_BgmNo			= bgmno;
	}

	public void CancelPresetSndID() {
		SoundPreset_SoundSetNo		= -1;
	}

	public int GetPresetSoundBgmNo() {
		return SoundPreset_BgmNo;
	}

	/* リバーブ設定変更 **************************** */
	public void SaveReverb() {
	}

	public void LoadReverb() {
	}

	public void LoadCharaSoundEx(int type) {
	}

	// ############################################################                                            
	//   _/_/    _/_/    _/_/_/    _/_/    _/_/_/_/_/    _/_/    _/    _/  _/_/_/_/_/  
	//    _/    _/    _/    _/    _/    _/      _/      _/    _/  _/    _/      _/       
	//   _/    _/    _/    _/    _/    _/      _/      _/    _/  _/_/_/_/      _/      
	//  _/    _/    _/    _/    _/    _/      _/      _/    _/  _/    _/      _/       
	// _/_/    _/_/_/        _/_/      _/        _/_/    _/    _/  _/    _/      _/	
	// ############################################################                                            

	public void FadeInit() {
		FadeInOut.Initialize();
		FadeInOutWaitCnt				= 0;
	}

	public void ResetFade() {
		FadeInOut.ResetFade();
		FadeInOutWaitCnt				= 0;
	}

	public void FadeIn(int cnt, float r, float g, float b) {
		// Each fade start scales the count by getSceneFadeRate and resets the extra-wait counter.
		FadeInOut.FadeIn(cnt * dq_scene.getSceneFadeRate(), r, g, b);
		FadeInOutWaitCnt				= 0;
	}

	public void FadeIn(int cnt) {
		FadeInOut.FadeIn(cnt * dq_scene.getSceneFadeRate());
		FadeInOutWaitCnt				= 0;
	}

	public void FadeOut(int cnt, float r = 0, float g = 0, float b = 0, bool loadIcon = true) {
		FadeInOut.FadeOut(cnt * dq_scene.getSceneFadeRate(), r, g, b, loadIcon);
		FadeInOutWaitCnt				= 0;
	}

	public void CrossFade(int cnt, float rate = 1f) {
		FadeInOut.CrossFade(cnt * dq_scene.getSceneFadeRate(), rate);
		FadeInOutWaitCnt				= 0;
	}

	public void CrossFadeIn(int type, int cnt, float rate = 1f) {
		FadeInOut.CrossFadeIn(type, cnt * dq_scene.getSceneFadeRate(), rate);
		FadeInOutWaitCnt				= 0;
	}

	public void CrossFadeOut(int type, int cnt, float rate = 1f) {
		FadeInOut.CrossFadeOut(type, cnt * dq_scene.getSceneFadeRate(), rate);
		FadeInOutWaitCnt				= 0;
	}

	public bool FadeStep() {
		return FadeInOut.FadeStep();
	}

	public void	FadeDraw() {
		FadeInOut.Draw();
	}

	public bool FadeCheck() {
		return FadeInOut.FadeCheck();
	}

	public int FadeCheck(int wait_count) {
		// Counts each call made after the fade completes and returns 1 once more than wait_count
		// have passed: with 2, the third such call returns 1.
		if (FadeInOut.FadeCheck()) {
			FadeInOutWaitCnt++;
		}

		if (wait_count < FadeInOutWaitCnt) {
			return 1;
		}

		return 0;
	}

	public int GetFadeInOut() {
		return FadeInOut.fade_in_out;
	}

	public bool CrossFadeFadeCheck() {
		return FadeInOut.FadeCheck() && FadeInOut.cross_fade;
	}

	public void	CaptureCFadeScreen() {
		FadeInOut.CaptureScreen();
	}

	public void SetFadeAlphaDirect(float a) {
		FadeInOut.fade_col.a = a;
	}

	public void MotionBlur(int level = 64) {
		FadeInOut.MotionBlur(level, 0, 0);
	}

	// scene_fade *******************************************
	// --------------------------------------------------------------//
	// @brief フィルタに使用する色の設定
	// --------------------------------------------------------------//
	public void InitColorFilterInfo() {
		col_filter_info_flag			= false;
		col_filter_info.DefaultParam();

		col_filter_dbgmode_flag			= false;

		float[] tmp_col_param = new float[]{
			1.03f, 1.00f, 1.00f,
			0.00f, 0.00f, 0.00f,
			0.00f, 0.09f, 0.15f
		};

		col_filter_info.MulCol[0]		= tmp_col_param[0];
		col_filter_info.MulCol[1]		= tmp_col_param[1];
		col_filter_info.MulCol[2]		= tmp_col_param[2];
		col_filter_info.AddCol[0]		= tmp_col_param[3];
		col_filter_info.AddCol[1]		= tmp_col_param[4];
		col_filter_info.AddCol[2]		= tmp_col_param[5];
		col_filter_info.LimitMin[0]		= tmp_col_param[6];
		col_filter_info.LimitMin[1]		= tmp_col_param[7];
		col_filter_info.LimitMin[2]		= tmp_col_param[8];
		col_filter_info.LimitMax[0]		= 1f;
		col_filter_info.LimitMax[1]		= 1f;
		col_filter_info.LimitMax[2]		= 1f;
	}

	// --------------------------------------------------------------//
	// @brief フィルタに使用する色の設定
	// --------------------------------------------------------------//
	public void SetColorFilterInfo(bool f, ColorFilterInfo info) {
		col_filter_info_flag			= f;
		// Only enabling copies new values; disabling keeps the last ones.
		if (f && info) {
			col_filter_info.CopyFrom(info);
		}
	}

	// --------------------------------------------------------------//
	// @brief フィルタに使用する色の設定取得
	// --------------------------------------------------------------//
	public void GetColorFilterInfo(ColorFilterInfo info) {
		if (info) {
			info.CopyFrom(col_filter_info);
		}
	}

	/* ミラー探索 */
	public void InitMirrorSearch() {
		m_check_mirror					= false;
	}

	public bool GetMirrorSearch() {
		return m_check_mirror;
	}

	public void SetMirrorSearch(bool f) {
		m_check_mirror					= f;
	}

//------------------
//キャラブラー　暫定仕様処理

	public void InitCharaBlurInfo() {
		CharaBlurInfo.Initialize();
	}

	public void	InitCharaBlurInit(int texbk) {
		CharaBlurInfo.Initialize();
	}

	public CChrBlurInfo GetCharaBlurInfo() {
		return CharaBlurInfo;
	}

	public void SetCharaBlurInfo(bool flag) {
		if (flag) {
			CharaBlurInfo.Enable();
		} else {
			CharaBlurInfo.Disable();
		}
	}

	// フレームバッファクリア
	public void ResetCharaBlur () {
		// memo：この関数の存在意義が意味不明
	}
	// キャラブラーフレームバッファを比率にあわせてクリア
	public void SetCharaBlurRatio(float rate = 0.95f) {
		// memo：この関数の存在意義が意味不明
	}

	public void	SetCharaBlur(int scene_id, bool flag, float rate = 1.0f, bool isSHTAura = true) {
		CCharacter	chara	= GetCharacter(scene_id);	// Scen定義
		if (chara != null) {
			float		v	= 1f;
			// With flag false the mask alpha returns to 1; with flag true it takes rate.
			if (flag) {
				v			= rate;
			}
			chara.SetBlurMaskAlpha(v);

			// SHTオーラについて戦闘では直接Enable/Disableを管理しているが
			// フィールドでのブラー場面では旧ソースの仕様を再現するために整合性をとっている。
			if (isSHTAura) {
				dq_battle.ShtAuraEffectMan.SetEnable(scene_id, flag);
			}
		}
		return;
	}

	public void	ResetCharaBlurAll() {
		for (int i = 0; i < 192; i++) {	// Scen定義
			SetCharaBlur(i, false);
		}
	}

//-----------------
//天候

	public void SetSnowLevel(SnowLevel level) {
		m_snow_level					= level;
		dq_main.SnowEffect.ChangeLevel(level);
	}

	public SnowLevel GetSnowLevel() {
		return m_snow_level;
	}

	public void	SetWeatherFlag(bool f) {
		enable_weather_flag				= f;
	}

	public bool	IsWeatherFlag() {
		return enable_weather_flag;
	}

	public void	PauseWeather(bool f) {
		dq_main.SnowEffect.Pause(f);
	}

	/// <summary>
	/// Only the snow type starts an effect; EndWeather likewise ends only snow, by setting its
	/// level to SNOW_NOT.
	/// </summary>
	public void	BeginWeahter(int type) {
		switch (type) {
		case WEATHER_NONE:
			break;
		case WEATHER_RAIN:
			break;
		case WEATHER_SNOW:
			dq_main.SnowEffect.Start();
			break;
		}
	}

	public void EndWeather(int type) {
		switch(type) {
		case WEATHER_NONE:
			break;
		case WEATHER_RAIN:
			break;
		case WEATHER_SNOW:
			SetSnowLevel(SnowLevel.SNOW_NOT);
			break;
		}
	}

	public void	StepWeather() {
		// Runs whatever the weather flag says; only DrawWeather checks it.
		CCameraControl	cam		= GetActiveCamera();
		Vector3			cur		= Vector3.zero;
		Vector3			to		= Vector3.zero;

		if (cam) {
			cur						= cam.GetPos();
			to						= cam.GetRef();
		}
		dq_main.RainEffect.Step(cur);
		dq_main.SnowEffect.Step(to, cur);
	}

	public void DrawWeather() {
		if (!IsWeatherFlag()) {
			return;
		}

		CCamera			cam		= GetActiveCamera();
		Vector3			cur		= Vector3.zero;

		if (cam) {
			cur						= cam.GetPos();
		}

		dq_main.RainEffect.Draw((sceVu0FVECTOR)cur, true);
		dq_main.SnowEffect.Draw((sceVu0FVECTOR)cur);
	}

	// --------------------------------------------------------------//
	// @brief シーンイベント情報の取り扱い用
	// --------------------------------------------------------------//
	public void SetEventData(CSceneEventData edata) {
		event_data.CopyFrom(edata);
	}

	public CSceneEventData GetEventData() {
		return event_data;
	}

	public void	 SetExitFlag(bool flag) {
		ExitFlag						= flag;
	}

	public bool GetExitFlag() {
		return ExitFlag;
	}

	public void SetRulaFlag(int flag) {
		RulaFlag				= flag;
	}

	public int GetRulaFlag() {
		return RulaFlag;
	}

	// --------------------------------------------------------------//
	// @brief マップからイベント情報を取得
	// --------------------------------------------------------------//
	public bool GetMapEvent(Vector3 pos, int action, CSceneEventData ev_data) {
		CMap[]			pMap = new CMap[SCN_BGMFADE_FRM];
		int				map_num = GetActiveMap(pMap, SCN_BGMFADE_FRM);

		// The field light map and the x05map light map are added to the active maps, and the first
		// map with an event fills ev_data, whose param is a shallow copy.
		if (dq_fieldmap.IsFieldLoadBG() && field_sub.FldLightMap[0].pMap) {
			pMap[map_num++] = field_sub.FldLightMap[0].pMap;
		}

		if (x05map.IsX05MapLoadFunc() && x05map.GetX05MapLight()) {
			pMap[map_num++] = x05map.GetX05MapLight();
		}

		for (int i = 0; i < map_num; i++) {
			MapEventInfo	inf;
			CFuncPoint		fpoint	= pMap[i].GetEvent(pos, action, out inf);
			if (fpoint != null) {
				if (ev_data != null) {
					ev_data.pos			= fpoint.GetPosition();
					ev_data.rot			= fpoint.GetRotation();
					ev_data.scale		= fpoint.GetScale();
					ev_data.param		= (CFuncEventData)fpoint.event_data.ShallowCopy();
					ev_data.SetFuncPoint(fpoint);
					ev_data.info		= inf;
				}
				return true;
			}
		}

		return false;
	}

	public int GetMapEvent(Vector3 pos, int action, CSceneEventData[] ev_data, int ev_max, float range = 1.0f) {
		CMap[]			pMap = new CMap[SCN_BGMFADE_FRM];
		int				map_num = GetActiveMap(pMap, SCN_BGMFADE_FRM);

		if (dq_fieldmap.IsFieldLoadBG() && field_sub.FldLightMap[0].pMap) {
			pMap[map_num++] = field_sub.FldLightMap[0].pMap;
		}

		if (x05map.IsX05MapLoadFunc() && x05map.GetX05MapLight()) {
			pMap[map_num++] = x05map.GetX05MapLight();
		}

		int				ret		= 0;
		MapEventInfo[]	inf		= Ev_info;

		for (int i = 0; i < map_num; i++) {
			// Results are appended from ret and ev_max shrinks by each map's count: with ev_max 8
			// and 3 hits in the first map, the next map may add up to 5 from index 3. ev_data must
			// already hold objects for these slots.
			int			tmp_num	= pMap[i].GetEvents(pos, action, fc_Tbl, inf, ev_max, range);
			if (0 < tmp_num) {
				for (int j = 0; j < tmp_num; j++) {
					ev_data[ret+j].pos				= fc_Tbl[j].GetPosition();
					ev_data[ret+j].rot				= fc_Tbl[j].GetRotation();
					ev_data[ret+j].scale			= fc_Tbl[j].GetScale();
					ev_data[ret+j].param			= (CFuncEventData)fc_Tbl[j].event_data.ShallowCopy();// 余分なポイントテーブルは渡さない
					ev_data[ret+j].SetFuncPoint(fc_Tbl[j]);
					ev_data[ret+j].info				= Ev_info[j];
					ev_data[ret+j].m_distance		= mg_calc.mgDistVector(pos, (Vector3)Ev_info[j].mat.GetColumn(3));
				}
			}
			ret				+= tmp_num;
			ev_max			-= tmp_num;
		}
		return ret;
	}

	public void SetEncountFlag(bool flag) {
		encount_flag				= flag;
	}

	public bool GetEncountFlag() {
		return encount_flag;
	}

	/* 時間設定 */
	public void SetStepUnitTimeRate(float rate) {
		// At rate 1 one TimeStep advances 1/900 hour, so 900 steps make an hour and 21600 a day.
		StepUnitTime				= 0.0011111111f * rate;
	}

	// --------------------------------------------------------------//
	// @brief 時間の設定
	// --------------------------------------------------------------//
	public void SetTime(float time) {
		float			new_time	= time;
		
		// Wraps into [0, 24): -1 becomes 23 and 25.5 becomes 1.5.
		while (new_time < 0.0f) {
			new_time				+= 24.0f;
		}

		while (new_time >= 24.0f) {
			new_time				-= 24.0f;
		}

		// The first call only records the time. Later, a jump of more than 1 hour forward or less
		// than 12 hours backward is logged; 23.9 to 0.1 gives -23.8 and counts as a normal wrap.
		if (oldTime < 0f) {
			oldTime					= new_time;
		} else {
			float		diff		= new_time - oldTime;
			if (diff > 1f || (diff < 0f && diff > -12f)) {
				Debug.Log("SetTime Wrong:old=" + oldTime + " :now=" + new_time);
			}
			oldTime					= new_time;
		}

		NowTime						= new_time;
	} 

	// --------------------------------------------------------------//
	// @brief 時間を加算
	// --------------------------------------------------------------//
	public void		AddTime(float time) {
		// Steps are expected to lie in [0, 1); other values are logged but still applied.
		if (time < 0.0f) {
			Debug.Log("AddTime < 0");
		}

		if (time >= 1.0f) {
			Debug.Log("AddTime > 1.0");
		}

		SetTime(GetTime() + time);	
	}

	// --------------------------------------------------------------//
	// @brief 現在の時間を取得
	// --------------------------------------------------------------//
	public float GetTime() {
		return NowTime;
	}

	// --------------------------------------------------------------//
	// @brief 時間を進める
	// --------------------------------------------------------------//
	public void TimeStep(float s = 1f) {
		if (!TimeStepFlag) {
			return;
		}

		float		old_time	= NowTime;
		float		step_rate	= 1f;

		// Outside time band 0 the clock runs 1.5 times faster.
		if (GetNowTimeBand() != 0) {
			step_rate			= 1.5f;
		}

		float step					= StepUnitTime * s * step_rate;
		AddTime(step);

		//24h判定
		if (old_time > 24f - step - 0.1f && NowTime < step + 0.1f) {
			// Midnight is detected when the old time was near 24 and the new one near 0: with a
			// step of 0.0011, 23.9995 going to 0.0006 counts one day.
			DayCount++;
		}
	}

	// --------------------------------------------------------------//
	// @brief 時間を進めるかどうかのセット
	// --------------------------------------------------------------//
	public void TimeStepEnable(bool flag) {
		TimeStepFlag				= flag;
	}

	/* 日付 */
	// --------------------------------------------------------------//
	// @brief 日付の設定
	// --------------------------------------------------------------//
	public void SetDay(int day) {
		DayCount					= day;
	}

	public int GetDay() {
		return DayCount;
	}

	/* NPC ***************************    */
	public override int GetNowTimeBand() {
		return dq_scene.scene_timeband(GetTime());
	}

	public int GetNowTimeBandNPC() {
		int	nsq					= GetNowTimeBand();
		// Time band 2 is folded into 1 for NPC use.
		if (2 == nsq) {	// 2は夜、1と同じ
			nsq					= 1;
		}
		return nsq;
	}

	public CVillagerManager GetVillagerMan() {
		return VillagerMan;
	}

	// --------------------------------------------------------------//
	// @init INIT
	//       村人情報の初期化
	// --------------------------------------------------------------//
	public void InitVillageInfo() {
		VillagerMan.Initialize();
	}

	public void PauseVillagerSciprt(bool flag = false) {
		VillagerStepStopFlag		= flag;
	}

	public bool IsPauseVillagerScript() {
		return VillagerStepStopFlag;
	}

	/* PARTYNPC操作用 */
	public void InitPartyNPCID() {
		sub_npc_num					= 0;
		for (int i = 0; i < 2; i++) {
			sub_npc_id[i]			= -1;
		}
		sub_npc_step_flag			= true;
	}

	/// <summary>
	/// Only the first id is kept; later calls are ignored until DeletePartyNPCID.
	/// </summary>
	public void SetPartyNPCID(int id) {
		if (1 <= sub_npc_num) {
			return;
		}

		sub_npc_id[sub_npc_num]		= id;
		sub_npc_num++;
	}

	/// <summary>
	/// Clears every party NPC regardless of id.
	/// </summary>
	public int DeletePartyNPCID(int id) {
		for (int i = 0; i < 2; i++) {
			sub_npc_id[i]			= -1;
		}
		sub_npc_num					= 0;
		return 0;
	}

	public int GetPartyNPCID(int no) {
		if (no < 0 || 1 < no) {
			return -1;
		}
		return sub_npc_id[no];
	}

	public int GetPartyNPCNum() {
		return sub_npc_num;
	}

	public bool IsPartyNPCChara(int chara_id) {
		for (int i = 0; i < sub_npc_num; i++) {
			if (sub_npc_id[i] == chara_id) {
				return true;
			}
		}

		return false;
	}

	/* 初期化用追加処理 */
	public void AssignVillager(mgCStack stack) {
		int						npcid		= 0;

		CCharacter2				pMchrCtrl2	= GetControlChara();
		Vector3					pos			= Vector3.zero;
		Vector3					rot			= Vector3.zero;

		if (pMchrCtrl2) {
			pos						= pMchrCtrl2.GetPosition();
			rot						= pMchrCtrl2.GetRotation();
		}

		int						id			= 64;

		// Gives each of the 32 villager records a character id. Attribute bit 2 and chara type 2
		// keep the unique id and activate it; others get sequential NPC ids from 64. Attribute bit
		// 1 starts at the controlled character's position.
		for (int i = 0; i < 32; i++) {
			CVillage_load_stateinfo	info	= VillagerMan.GetVillagerInfo(i);

			if (!info) {
				continue;
			}

			if (info.vls_unique_id < 0) {
				continue;
			}

			if ((info.GetCharaAttrib() & 1) != 0) {
				if ((info.GetCharaAttrib() & 2) != 0) {
					info.vls_chara_id	= info.vls_unique_id;

					SetActive(SCNID.CHARA, info.vls_chara_id);

				} else {
					npcid++;

					info.vls_chara_id	= id++;
					SetType(SCNID.CHARA, info.vls_chara_id, SCN_TYPE.NPC);

				}

				info.init_pos[0]		= pos[0];
				info.init_pos[1]		= pos[1];
				info.init_pos[2]		= pos[2];
				info.init_rot			= rot[1];

			} else if (info.IsCharaType() == 2) {
				info.vls_chara_id		= info.vls_unique_id;
				SetActive(SCNID.CHARA, info.vls_chara_id);

			} else {
				info.vls_chara_id	= id++;
				int nextid = info.vls_chara_id;

				SetType(SCNID.CHARA, nextid, SCN_TYPE.NPC);

			}

			info.m_pos[0]			= info.init_pos[0];
			info.m_pos[1]			= info.init_pos[1];
			info.m_pos[2]			= info.init_pos[2];
			info.m_rot				= info.init_rot;

			info.RotHeadEntry();

		}

		// With a party NPC present, the first NPC task is given its trace stack.
		if (0 < GetPartyNPCNum()) {
			dq_main.NpcTask[0].SetTraceStack(stack, 64);
		}
	}

	public void InitObjectNPC(int chara_id, int next_status) {
		CVillage_load_stateinfo	pVLState	= VillagerMan.GetVillagerInfoCharaID(chara_id);
		npcload.ClearVillagerVillageBuildStack(chara_id);

		if (pVLState) {
			pVLState.InitObjectChara(next_status);
			vill_manager.DeleteVillageModelInfo(pVLState.vls_unique_id);

			// A value of 2 in either collision field is lowered to 1 when the NPC is reset.
			if (pVLState.colj_enable == 2) {
				pVLState.colj_enable			= 1;
			}

			if (pVLState.colj_flagenable == 2) {
				pVLState.colj_flagenable		= 1;
			}
		}

		ResetActive(SCNID.CHARA, chara_id);
		ResetStatus(SCNID.CHARA, chara_id, SCN_ST.LOAD);
		ResetStatus(SCNID.CHARA, chara_id, SCN_ST.ASSIGN);
	}

	public void DeleteObjectNPC(int chara_id, int del_mode) {
		npclist.DeleteNpcList(0, chara_id);

		CCharacter2				chara	= GetCharacter(chara_id);
		// Mode 0 also deletes the character model; other modes leave it, as in
		// DeleteVillagerMapID, which calls DeleteChara itself.
		if (del_mode == 0 && chara) {
			chara.DeleteChara();
			chara.Initialize(false);
		}

		InitObjectNPC(chara_id, 2);
	}

	public int ClearVillagerStack(int need_size, out int del_stack_num) {
		int						total		= 0;
		int						stack_num	= 0;

		// Walks the 32 build stacks from the last, deleting their NPCs, until need_size bytes are
		// freed, and returns the total: need 100 with stacks of 60 and 60 frees both for 120.
		for (int i = 32 - 1; i >= 0; i--) {
			if (need_size <= total) {
				break;
			}

			VILLAGE_MEM_DATA	key				= npcload.villager_build_stack[i];
			if (key.stack_type == -1) {
				continue;
			}

			if (key.stack.GetSize() <= 0) {
				continue;
			}

			if (0 <= key.chara_id) {
				DeleteObjectNPC(key.chara_id, 0);
				Debug.Log("DeleteObjectNPC() cid=" + key.chara_id);
			}

			key.not_used				= true;

			total						+= key.stack.GetSize();
			stack_num++;
		}

		del_stack_num					= stack_num;
		return total;
	}

	//距離テーブルを作る
	public int CheckVillagerDistanceOrder(int[] chara_list, int max_num) {
		//loadコマンド用の情報クリア
		npcload.Local_Village_Data();

		// Returns 0 without a controlled character, leaving the sort table untouched.
		CCharacter2				ctrlChara	= GetControlChara();
		if (null == ctrlChara) {
			return 0;
		}

		Vector3					charaPos	= ctrlChara.GetPosition();
		int						num			= VillagerMan.GetVillagerTotal();

		for (int i = 0; i < num; i++) {
			//キーを検索する
			CVillage_load_stateinfo		info	= VillagerMan.GetVillagerInfo(i);
			if (!info) {
				// Stops at the first missing record, so later records are not sorted.
				break;
			}

			int				searchKey		= info.vls_chara_id;

			VILG_SORT_STR	key;
			//npcid親子をチェック
			if (info.IsCharaType() == 1 && !info.build_state) {
				// Unbuilt type-1 villagers get distance 0 so the sort places them among the
				// nearest.
				key.dist					= 0f;
			} else {
				key.dist					= VillagerMan.GetDistVillagerToPoint(searchKey, charaPos);
			}

			key.chara_id				= searchKey;

			npcload.l_distsort_tbl[i]		= key;
		}

		Conversion.qsort<VILG_SORT_STR>(npcload.l_distsort_tbl, 0, num);

		int						tmp1		= 0;
		int						tmp2		= 0;

		for (int i = 0; i < num; i++) {
			VILG_SORT_STR		key			= npcload.l_distsort_tbl[i];
			int					chara_id	= key.chara_id;

			if (chara_id < 0) {
				break;
			}

			CVillage_load_stateinfo		pState		= VillagerMan.GetVillagerInfoCharaID(chara_id);
			if (!pState) {
				continue;
			}

			int				next_stat		= 2;

			// The first near_num sorted villagers get next state 0 and all others 2.
			if (tmp1 < npcload.VillageConfig.near_num) {
				next_stat					= 0;
			}
 
			// The change counter restarts at 5 while a villager's state is unchanged;
			// LoadBGVillager counts it down only while the states differ, so a change must persist
			// over 5 checks.
			if (pState.dist_now == next_stat) {
				pState.counter				= 5;
			}

			pState.dist_next				= (sbyte)next_stat;

			if (next_stat == 0) {
				tmp1++;
			}

			if (next_stat == 1) {
				tmp2++;
			}
		}

		//loadコマンドをたたいてる奴らのリスト
		if (chara_list != null) {
			//リストは未使用部分を-1で埋める
			for (int i = 0; i < max_num; i++) {
				// Unused entries are set to -1 and the first GetVillagerNum sorted ids copied; the
				// returned count is that number.
				chara_list[i]			= -1;
			}
			for (int i = 0; i < VillagerMan.GetVillagerNum(); i++) {
				chara_list[i]			= npcload.l_distsort_tbl[i].chara_id;
			}
			return VillagerMan.GetVillagerNum();
		}

		return 0;
	}

	public void StepPartyNPCVillager(int mode = 0) {
		if (!GetPartyNPCStepFlag()) {
			return;
		}

		CCharacter2		ctrlChara	= GetControlChara();
		if (!ctrlChara) {
			return;
		}

		for (int i = 0; i < GetPartyNPCNum(); i++) {
			int				id		= VillagerMan.GetSceneCharaID(sub_npc_id[i]);
			CCharacter2		chara	= GetCharacter(id);

			if (!chara) {
				continue;
			}

			// NPCを動かす
			dq_main.NpcTask[i].SetNPC(chara, ctrlChara);

			// 衝突
			Vector3 characterPtr	= chara.GetPosition();
			Vector3 ctrlPtr		= ctrlChara.GetPosition();
			mg_calc.mgVu0SubVector(out ctrlPtr, ctrlPtr, characterPtr);

			mg_calc.mgVu0ScaleVector(out ctrlPtr, ctrlPtr, 0.5f);
			mg_calc.mgVu0AddVector(out characterPtr, characterPtr, ctrlPtr);

			//ここで動くのは近寄りのスピードと
			//引き離される際の第二引数が違う理由は…未調査！
			float move_limit				= 3.5f * dq_move.dqCtrlMapMoveRate(GetNowMapNo());
			float move_rate					= 10f;
			// Moves each party NPC behind the controlled character with collision against map,
			// scene characters and trees; the limit scales with the current map's move rate.
			dq_main.NpcTask[i].Step(COL_SELECT.CHARA, UNITY_COL_FLAG.Map | UNITY_COL_FLAG.SceneCharaAll | UNITY_COL_FLAG.Tree, move_limit, move_rate);

			// Mode 0 also updates the NPC's footstep sound from the floor under it.
			if (mode == 0) {
				CMap			pMap	= GetMainMap();
				COLATR_CHARA_FOOT footID	= dq_move.GetFootSoundID(pMap, npcload.npcMoveInfo.fpoly);
				chara.SetFootSeNo((int)footID);
			}
		}
	}

	public void SetPartyNPCStepFlag(bool flag) {
		sub_npc_step_flag			= flag;
	}

	public bool GetPartyNPCStepFlag() {
		return sub_npc_step_flag;
	}

	public void StepVillager() {
		bool			flag		= false;
		// With near_disp_num set, villagers in sort order fade in by 1/15 per call while among the
		// nearest near_disp_num and out otherwise, so a full fade takes 15 calls.
		if (0 < npcload.VillageConfig.near_disp_num) {
			flag					= true;
		}

		if (flag) {
			{
				for (int i = 0; i < VillagerMan.GetVillagerNum(); i++) {
					int		searchKey	= npcload.l_distsort_tbl[i].chara_id;
					if (searchKey < 0) {
						continue;
					}

					CVillage_load_stateinfo		info	= VillagerMan.GetVillagerInfoCharaID(searchKey);
					if (!info) {
						continue;
					}

					//npcid親子をチェック
					if (1 < info.IsCharaType()) {
						continue;
					}

					CCharacter2		chara	= GetCharacter(info.vls_chara_id);
					if (!chara) {
						continue;
					}

					float		disp_alpha		= chara.GetCharaAlpha();

					if (i < npcload.VillageConfig.near_disp_num) {
						disp_alpha		+= 1f / 15f;
						if (1f < disp_alpha) {
							disp_alpha	= 1f;
						}
					} else {
						disp_alpha		-= 1f / 15f;
						if (disp_alpha < 0f) {
							disp_alpha	= 0f;
						}
					}

					chara.SetCharaAlpha(disp_alpha);
				}
			}
		}

		for (int i = 0; i < VillagerMan.GetVillagerNum(); i++) {
			CVillage_load_stateinfo		info	= VillagerMan.GetVillagerInfo(i);

			if (!info.build_state) {
				continue;
			}

			// Built villagers get their head-turn update every call.
			info.turn_head.Step(this);
		}
	}

	// 村人側をロードブロックに合わせて取得したスクリプト処理を行う。
	public void StepVillagerScript() {
		// Scripts run only for active characters with a program; a script is skipped only when
		// both the manager and the villager are paused.
		if (npcload.NpcLoadInfo.script_pause) {
			return;
		}

		for (int i = 0; i < VillagerMan.GetVillagerNum(); i++) {
			//キーを検索する
			CVillage_load_stateinfo		info	= VillagerMan.GetVillagerInfo(i);
			if (info == null) {
				continue;
			}

			if (!IsActive(SCNID.CHARA, info.vls_chara_id)) {
				continue;
			}

			if (info.script.prog_no < 0) {
				continue;
			}

			if (VillagerMan.IsPauseScript() && info.IsPauseScript()) {
				continue;
			}

			CCharacter2	ch	= GetCharacter(info.vls_chara_id);
			if (ch == null) {
				continue;
			}
			if (!ch.EnableData()) {
				continue;
			}

			info.script.chara_id	= info.vls_chara_id;//暫定
			info.script.SetScene(this);
			info.script.Step();

		}
	}

	// 村人ロードチェック　毎Frame
	public void LoadBGVillager() {
		// A finished background read completes the pending build and forces a distance check on
		// this call.
		if (npcload.NpcLoadInfo.nowload && !file.ReadBGSync()) {
			BuildBGVillager();
			npcload.NpcLoadInfo.nowload	= false;
			npcload.NpcLoadInfo.dist_check_cnt	= 0;
		}

		// The check counter drops by the frames elapsed, so checks stay time-based at any frame
		// rate.
		int				step			= GameDeltaFrame.GetDeltaFrame();

		bool			build_flag			= false;

		npcload.NpcLoadInfo.dist_check_cnt  -= step;

		if (npcload.NpcLoadInfo.dist_check_cnt <= 0) {
			build_flag = true;
		}

		// A result of 1 forces a distance check regardless of the counter.
		int				load_disk_onoff	= npcload.CheckVillagerType1Stat();

		if (load_disk_onoff == 1) {
			build_flag = true;
		}

		if (build_flag) {
			npcload.NpcLoadInfo.dist_check_cnt = npcload.VillageConfig.check_dist_count;

			//距離をチェック
			CheckVillagerDistanceOrder(null, 0);
		}

		//ここまでの処理の再ロードフラグ
		build_flag = false;

		//最大ロード回数決定用
		int count = 0;
		//何が変わったのか保持
		int[] tmp_tbl = new int[VillagerMan.GetVillagerNum()];

		//次の状態に書き換え
		for (int i = 0; i < VillagerMan.GetVillagerNum(); i++) {
			// Marks villagers to rebuild: unbuilt type-1 at once, and others whose state change
			// has persisted until their counter runs out.
			int				searchKey	= npcload.l_distsort_tbl[i].chara_id;
			if (searchKey < 0) {
				continue;
			}

			//キーを検索する
			CVillage_load_stateinfo		pState	= VillagerMan.GetVillagerInfoCharaID(searchKey);
			if (!pState) {
				continue;
			}

			tmp_tbl[i]	= 0;

			//npcid親子をチェック
			if (1 < pState.IsCharaType()) {
				continue;
			}

			if (pState.IsCharaType() == 1) {
				if (pState.build_state) {
					//建設済みで動き回る人は無視
					continue;
				} else {
					//建設前なら、強制的に建設モードにはいる
					tmp_tbl[i]		= 1;
					build_flag		= true;
				}
			} else {
				if (pState.dist_now != pState.dist_next) {
					pState.counter--;
					if (pState.counter <= 0) {
						tmp_tbl[i]	= 1;
						build_flag	= true;
					}
				}
			}
		}

		//まだ読み込み中という判断でスキップする。
		if (npcload.CheckVillagerLoad() && build_flag) {
			// While an earlier load is still reading, rebuilding waits, but marked deletions below
			// still run.
			build_flag	= false;
		}

		App.assetManager.PushGroup(AssetManager.Group.Villager);

		mgCStack			stack;
		stack				= npcload.NpcLoadInfo.LoadStack;

		if (build_flag) {
			// Starting a rebuild empties the load stack and restarts background reading.
			stack.Clear();
			file.BreakReadBG();
			file.StartReadBG();
		}

		int				mcnt		= 0;

		for (int i = 0; i < VillagerMan.GetVillagerNum(); i++) {
			if (tmp_tbl[i] == 1) {
				int				searchKey	= npcload.l_distsort_tbl[i].chara_id;
				if (searchKey < 0) {
					continue;
				}

				CVillage_load_stateinfo	info	= VillagerMan.GetVillagerInfoCharaID(searchKey);

				if (!info) {
					continue;
				}

				int			key			= info.dist_next;

				// A next state of 2 deletes the NPC; a villager without a base model is deleted as
				// well.
				if (key == 2) {
					//読み込みをおこなわない範囲はデリートして終了
					DeleteObjectNPC(searchKey, 0);
				} else {
					if (!build_flag) {
						continue;
					}

					//模型のある奴のみがロード対象
					if (info.GetBaseModelInfo()) {
						npcload.ClearVillagerVillageBuildStack(searchKey);
						vill_manager.DeleteVillageModelInfo(info.vls_unique_id);

						// Only successful loads count toward load_file_num, but counter and state
						// are updated either way.
						int			ret		= LoadBGFileVillager(info.vls_unique_id, stack);

						if (ret == 1) {
							mcnt++;
							npcload.NpcLoadInfo.nowload	= true;
						}

						info.counter		= 5;

						info.dist_now		= (sbyte)key;

						if (npcload.VillageConfig.load_file_num <= mcnt) {
							break;
						}
					} else {
						DeleteObjectNPC(searchKey, 0);
					}
				}
			}
		}

		App.assetManager.PopGroup();
	}

	public int LoadBGFileVillager(int unique_id, mgCStack read_stack) {
		CVillage_load_stateinfo		info	= VillagerMan.GetVillagerInfoUniqueID(unique_id);
		if (!info || !read_stack) {
			return 0;
		}

		int				ret		= 0;

		int				byte_size;
		bool			use_sector_500	= false;

		// 模型情報を読み込みに成功したかどうか確認
		if (info.GetBaseModelInfo() == null) {
			return 0;
		}

		if (!use_sector_500) {
			// Each load gets fresh 71680-byte buffers, plus a second one when an extra motion file
			// is named.
			info.load_adr			= (FileBytePtr)new BytePtr(new byte[71680]);

			if (!String.IsNullOrEmpty(info.extmot_fname)) {
				info.load_adr_ext	= (FileBytePtr)new BytePtr(new byte[71680]);

				if (!file.LoadFileBG(info.extmot_fname, ref info.load_adr_ext, out byte_size)) {
					Debug.LogError("NOT ENOUGH LOAD MEMORY!!!!!!!!");		// 読み込み失敗したよ
				}
			}

			//LoadFileBG内にページングがあるのでforでの回数チェックはない。
			if (file.LoadFileBG(info.model_info.path, ref info.load_adr, out byte_size)) {
				BytePtr		file_p		= (BytePtr)info.load_adr;
				if ((bool)file_p) {
					ret					= 1;

					// Space on read_stack is reserved as (byte_size >> 4) + 1, then aligned: 1000
					// bytes gives 63.
					read_stack.Alloc((byte_size >> 4) + 1);
					read_stack.Align64();

					info.load_state		= VILLAGER_LOAD_ST.VILLAGER_LOAD_ST_LOADBG;

					ResetStatus(SCNID.CHARA, info.vls_chara_id, SCN_ST.LOAD | SCN_ST.ASSIGN);
					ResetActive(SCNID.CHARA, info.vls_chara_id);

					// 本来読めないキャラを読み込みチェックの関係で再描画してしまう
					SetStatus(SCNID.CHARA, info.vls_chara_id, SCN_ST.DRAW_OFF);
				} else {
					// A null buffer after a reported load clears the file's read entry so it can
					// be requested again.
					Debug.LogError("NOT ENOUGH LOAD MEMORY!!!!!!!!");		// 読み込み失敗したよ
					BG_READ_INFO	tmp	= file.GetReadBGFile(info.model_info.path);
					if ((bool)tmp) {
						file.ResetReadBGFile(info.model_info.path);
					}
					info.load_adr		= (FileBytePtr)BytePtr.Null;
				}
			} else {
				// When the read fails to start, the character's load status and activity are
				// cleared.
				info.load_adr			= (FileBytePtr)BytePtr.Null;
				ResetStatus(SCNID.CHARA, info.vls_chara_id, SCN_ST.LOAD);
				ResetActive(SCNID.CHARA, info.vls_chara_id);
			}
		}

		return ret;
	}

	public void CancelLoadVillager() {
		for (int i = 0; i < VillagerMan.GetVillagerTotal(); i++) {
			CVillage_load_stateinfo		key		= VillagerMan.GetVillagerInfo(i);
			if (!key) {
				continue;
			}

			// Only records waiting on a background load are reset, so built villagers keep their
			// state.
			if (key.load_state == VILLAGER_LOAD_ST.VILLAGER_LOAD_ST_LOADBG) {
				key.load_adr			= (FileBytePtr)BytePtr.Null;
				key.load_state			= VILLAGER_LOAD_ST.VILLAGER_LOAD_ST_NONE;
			}
		}
	}

	public int BuildBGVillager(int build_type = 0) {

		// BG読み込み中だったら抜ける
		if (file.ReadBGSync()) {
			return 0;
		}

		int					total	= VillagerMan.GetVillagerTotal();
		for (int i = 0; i < total; i++) {
			//キーを検索する
			CVillage_load_stateinfo		key		= VillagerMan.GetVillagerInfo(i);

			// Handles only records with a loaded buffer, in the background-loaded state and with a
			// file path; the buffer is cleared at the end so a record is built once.
			if (key.load_adr.isNull) {
				continue;
			}

			//未読み込みなら抜ける
			if (key.GetLoadState() != VILLAGER_LOAD_ST.VILLAGER_LOAD_ST_LOADBG) {
				continue;
			}

			if (key.load_adr.filepath.CompareTo(string.Empty) == 0) {
				continue;
			}

			int				p_id		= key.vls_chara_id;

			if (build_type == VILLAGE_BUILD_FIELD) {
				//全部見ちゃいます。
				for (int id = 64; id < 96; id++) {
					//活性ならスキップ
					if ((GetStatus(SCNID.CHARA, id) & SCN_ST.ASSIGN) != 0) {	//既に割り当てられてるやつ
						// Field mode takes the first id from 64 to 95 that is neither assigned nor
						// loading; if none is free, the current id is kept.
						continue;
					}
					//ロードならスキップ
					if ((GetStatus(SCNID.CHARA, id) & SCN_ST.LOAD) != 0) {		//予約されてるやつ
						continue;
					}
					//FD指定は必ず頭から取る
					p_id			= id;
					key.vls_chara_id	= p_id;
					break;
				}
			} else {
				// Normal mode needs an id already given by AssignVillager.
				if (key.vls_chara_id < 0) {
					continue;
				}
			}
			//解析用のスタックを確保
			npcload.ClearVillagerVillageBuildStack(p_id);

			vill_manager.DeleteVillageModelInfo(key.vls_unique_id);

			VILLAGE_MEM_DATA	tmp = null;

			int				mapf	= 0;

			switch (build_type) {
			case VILLAGE_BUILD_FIELD:
				{
					// Field mode uses the first build stack with no character; normal mode asks
					// npcload for one by distance state, and without a stack the villager is
					// skipped.
					for (int j = 0; j < 32; j++) {
						VILLAGE_MEM_DATA	sub_key		= npcload.villager_build_stack[j];
						if (sub_key.chara_id < 0) {
							tmp						= sub_key;
							break;
						}
					}

					if (tmp) {
						dq_fieldmap.AllocFieldNPCMemory(key, tmp.stack, 0, out mapf);
						tmp.stack_type				= 1;
						tmp.not_used				= false;
					}

					break;
				}
			case VILLAGE_BUILD_NORMAL:
			default:
				{
					tmp							= npcload.SearchVillagerBuildStackSpaceDist(key.dist_now);
					break;
				}
			}

			if (!tmp) {
				continue;
			}

			// The character object is allocated in the build stack and assigned to the scene under
			// p_id.
			CCharacter2	pChara	= mg_memory.NEW<CCharacter2>(tmp.stack);
			pChara.Initialize(true);
			AssignChara(p_id, pChara);
			SetStatus(SCNID.CHARA, p_id, SCN_ST.ASSIGN);

			switch (build_type) {
			case VILLAGE_BUILD_FIELD:
				{
					{
						CNpcListInfo				info		= new CNpcListInfo();
						info.unique_id				= key.vls_unique_id;
						info.chara_id				= p_id;
						info.map_id					= mapf;

						key.npc_attrib				= 0;
						key.chara_type				= 0;

						// A party NPC entry marks the record with attribute bit 1 and chara type
						// 2.
						VILLAGE_PARTYNPC_INFO		pInfo		= npcload.GetPartyNPCVillagerInfo(key.vls_unique_id);
						if (pInfo) {
							key.SetCharaAttrib(1, true);
							key.chara_type				= 2;
						}

						//モデル情報の構築とバッファ確保
						mgCStack		model_stack		= new mgCStack();

						dq_fieldmap.AllocFieldNPCMemory(key, model_stack, 1, out mapf);

						mgCStack[]		stackArray	= new mgCStack[2];
						stackArray[0]	= model_stack;
						stackArray[1]	= tmp.stack;
						// The model stack and the build stack are passed together to BuildNpcList.
						npclist.BuildNpcList(stackArray, pChara, info, key.GetBaseModelInfo(), key.load_adr, GetWorkMemory());
	
						npcload.BuildNPCSub(this, key, tmp.stack, 0);
					}
					break;
				}
			case VILLAGE_BUILD_NORMAL:
			default:
				{
					BuildVillager(key.vls_unique_id, key.load_adr, tmp.stack);
					break;
				}
			}

			tmp.chara_id					= (short)p_id;

			CMotionManager		pMotMan		= pChara.GetMotionManager();
			string				p_name		= pMotMan.GetMotionName(0, 0);
			if (p_name != null) {
				pChara.SetMotion(p_name, MTN.NO_INT);
			}

			// Only a character still flagged for loading and already built is activated and shown.
			if ((GetStatus(SCNID.CHARA, key.vls_chara_id) & SCN_ST.LOAD) != 0 && key.build_state) {	//npctermでchara活性によるクラッシュに
				SetActive(SCNID.CHARA, key.vls_chara_id);	//読み込みが完了したらアクティブを開始する
				ResetStatus(SCNID.CHARA, key.vls_chara_id, SCN_ST.DRAW_OFF);
				pChara.SetFadeFlag(false);
				pChara.Show(true);
				SetWindChara(key.vls_chara_id);
			}

			//フィールド　NPC配置モード
			if (build_type == VILLAGE_BUILD_FIELD) {
				if (npcload.IsPlacedAnimal(key.vls_unique_id)) {
					FIELD_NPC_BASEINFO	npc_info	= field_sub.GetNpcFieldInfo(key.vls_unique_id);
					if (npc_info) {
						// The field info holds two coordinates, used as X and Z; height comes from
						// the probe below.
						key.m_pos[0]		= npc_info.pos[0];
						key.m_pos[2]		= npc_info.pos[1];
					}

					pChara.SetExSoundID(dq_fieldmap.GetFieldNPCSndID());
					pChara.SetFootSeID(dq_fieldmap.GetFieldNPCSndID());
					pChara.SetSoundNearDist(180);
					pChara.SetSoundFarDist(280);

					key.width_ext		= place_animal.GetFieldNPCWidth(key.vls_unique_id);
				}

				// The position is raised by 2, then CheckPositionY settles it on the ground.
				key.m_pos[1]			+= 2f;
				dq_move.CheckPositionY(this, ref key.m_pos, null, 2800f, 40f);//Y先調査処理
				pChara.SetPosition(key.m_pos);//キャラクター座標
				pChara.GetDrawFlag().InitDrawFlag();
				pChara.SetFadeFlag(true);
				pChara.SetDistClipFlag(true);
				// The near distance is 25 plus the character's height.
				float dist_value				= 25f + pChara.GetHeight();
				pChara.SetNearDist(dist_value);

				key.RotHeadEntry();

				if (IsPartyNPCChara(key.vls_unique_id)) {
					//動作するNPCで今のところ必要な処理
					dq_main.NpcTask[0].SetTraceStack(tmp.stack, 64);
					key.map_id				= -1;
				} else {
					key.map_id		= (sbyte)field_sub.GetPlacedNPCMapID(key.vls_unique_id);
					BG_READ_INFO	info	= file.GetReadBGFile(dq_fieldmap.GetFieldNPCScriptPath((int)dq_fieldmap.IsMapBGMode()));
					if (info) {
						int				mot_id		= key.vls_unique_id;

						//各地からあつめてくるNPC
						if (npcload.IsPlacedAnimal(key.vls_unique_id)) {
							// The move type indexes a four-entry table: type 0 gives motion id
							// 3603. Placed animals also get program number 100.
							sbyte[]  motiton	= new sbyte[]{3, 0, 1, 2};
							int			air		= place_animal.GetPlacedNPCMoveType(key.vls_unique_id);
							mot_id				= 3600 + motiton[air];
							key.spt_progno		= 100;
						}
						key.SetupScriptPack(tmp.stack, info.adr, mot_id);
					}
				}
			}

			//値の引き出し用
			key.script.chara_id	= tmp.chara_id;

			// The script runs once right away, so the villager starts in its scripted state.
			if (pChara != null && pChara.EnableData()) {
				CCharacter2		chara	= GetCharacter(key.script.chara_id);
				if (chara != null) {
					key.script.SetScene(this);
					key.script.Step();
				}
			}

			pChara.StepMotion();
			npcload.CheckNPCFoot(this, pChara, key);
			npcload.CheckNPCLight(this, pChara, key.fpoly);

			key.load_adr				= (FileBytePtr)BytePtr.Null;
		}

		return 1;
	}

	public bool BuildVillager(int unique_id, FileBytePtr load_adr, mgCStack stack, int bit = 0, int type = 0) {
		if (!(bool)load_adr || !stack) {
			return false;
		}

		CVillage_load_stateinfo		info	= VillagerMan.GetVillagerInfoUniqueID(unique_id);
		if (!info) {
			return false;
		}

		int		id	= info.vls_chara_id;

		CCharacter2		pChara	= GetCharacter(id);

		//その場で追加できるtableキー
		if (!pChara) {
			return false;
		}

		//データコードのときの書き換えをテクスチャ名だけ変えて解決する作戦
		mgCTextureManager	mgTexMan	= mglib.mgGetTextureManager();

		// Loaded textures get the suffix "_npc" plus the unique id, so each villager's textures
		// have their own names; the suffix is cleared with null after loading.
		string		cur				= "_npc" + unique_id;
		mgTexMan.TextureNameCat(cur);

		pChara.DeleteChara();
		pChara.Initialize(false);

		//Load_Npc用の関数
		dq_mainchara.EasyLoadChrFile(pChara, load_adr, stack);

		if (!String.IsNullOrEmpty(info.extmot_fname)) {
			dq_mainchara.EasyLoadChrFile(pChara, info.load_adr_ext, stack, false);
			type							= 1;
		}

		// An extra motion file or chara type 1 marks the character as preloaded.
		if (info.IsCharaType() == 1) {
			type							= 1;
		}

		if (type == 1) {
			pChara.SetPreLoadChrFile(true);

		} else {
			pChara.SetPreLoadChrFile(false);

		}

		mgTexMan.TextureNameCat(null);

		npcload.BuildNPCSub(this, info, stack, bit);

		// Party NPCs use a quieter distance range of 0 to 0.5.
		if (IsPartyNPCChara(info.vls_unique_id)) {
			pChara.SetSoundDistVolMinMax(0f, 0.5f);
		}

		if (info.spt_progno == 11 || info.spt_progno == 12) {
			SetStatus(SCNID.CHARA, id, SCN_ST.CHR_COL_2);
		}
		Debug.Log("BuildVillager() cid=" + info.vls_chara_id + " :uid=" + info.vls_unique_id);

		return true;
	}

	public void DeleteVillager(int unique_id) {
		CVillage_load_stateinfo		info	= VillagerMan.GetVillagerInfoUniqueID(unique_id);
		if (info) {
			DeleteChara(info.vls_chara_id);
		} else {
			return;
		}
	}

	public void DeleteVillagerMapID(int map_id) {
		for (int i = 0; i < 32; i++) {
			CVillage_load_stateinfo		info	= VillagerMan.GetVillagerInfo(i);
			if (!info) {
				continue;
			}

			if (map_id != info.map_id) {
				continue;
			}

			// Each villager on the map is reset without model deletion, then its character is
			// deleted.
			DeleteObjectNPC(info.vls_chara_id, 1);
			DeleteChara(info.vls_chara_id);
		}
	}

	public bool IsPlacedVillager(int cid) {
		CVillage_load_stateinfo		info	= VillagerMan.GetVillagerInfoCharaID(cid);
		if (!info) {
			return false;
		}

		if (info.vls_unique_id < 0) {
			return false;
		}

		return true;
	}

	public bool IsPlacedVillagerUniqueID(int unique_id) {
		CVillage_load_stateinfo		info	= VillagerMan.GetVillagerInfoUniqueID(unique_id);
		if (!info) {
			return false;
		}

		return true;
	}

	public bool IsBuildVillager(int unique_id) {
		CVillage_load_stateinfo		info	= VillagerMan.GetVillagerInfoUniqueID(unique_id);
		if (!info) {
			return false;
		}

		if (!info.build_state) {
			return false;
		}

		return true;
	}

	// シーンからの描画フラグチェック
	// 問題がなければ描画する
	public bool IsCheckNPCDraw(int chara_id, int bit) {
		//pstate検索
		CVillage_load_stateinfo		pVLState	= VillagerMan.GetVillagerInfoCharaID(chara_id);
		if (!pVLState) {
			return false;
		}

		if (pVLState.CheckDrawBit(bit)) {
			return true;
		}
		return false;
	}

	public void PauseNPCScript() {
		VillagerMan.PauseScript();
	}

	public void PlayNPCScript() {
		VillagerMan.PlayScript();
	}

	public bool IsNPCScriptPause() {
		return VillagerMan.IsPauseScript();
	}

	/* CHARA 追加処理 **************************** */
	// --------------------------------------------------------------//
	// @brief キャラクタを割り当てる
	// sceneに渡すnpcのid指定
	// --------------------------------------------------------------//
	public new int AssignChara(int id, CCharacter2 chara, string name = null) {
		int		ret		= base.AssignChara(id, chara, name);
	
		return ret;
	}

	//------------------------

	public int CopyChara(int id, int src_id, mgCStack main_stk) {
		CCharacter2 chara				= mg_memory.NEW<CCharacter2>(null);
		if (!chara) {
			return -1;
		}

		chara.Initialize(true);
		// Any character at id is deleted before the new one is assigned there.
		DeleteChara(id);

		int				ret		= AssignChara(id, chara, "chara");
		if (ret < 0) {
			return -1;
		}

		CSceneCharacter	schara		= GetSceneCharacter(ret);
		CSceneCharacter	schara_src	= GetSceneCharacter(src_id);

		// Returns the new id even when there is no source, leaving an empty character.
		if (schara == null || schara_src == null) {
			return ret;
		}

		schara.SetStatus(SCN_ST.LOAD);

		CCharacter2	from_chara	= schara_src.GetChara();
		if (from_chara == null) {
			return ret;
		}
		Vector3	prv_pos	= from_chara.GetPosition();
		Vector3	prv_rot	= from_chara.GetRotation();
		Vector3	prv_scl	= from_chara.GetScale();
		// The source is set to origin, no rotation and unit scale for the copy, then its own
		// transform is restored, so the copy does not carry the source transform.
		from_chara.SetPosition(0f, 0f, 0f);
		from_chara.SetRotation(0f, 0f, 0f);
		from_chara.SetScale(1f, 1f, 1f);
		from_chara.Copy(chara, main_stk);
		from_chara.SetPosition(prv_pos);
		from_chara.SetRotation(prv_rot);
		from_chara.SetScale(prv_scl);

		return ret;
	}

	public int LoadChara(int id, FileBytePtr chr, string cfg_name, mgCStack stack, bool no_line = false) {

		if (cfg_name == null) {
			// cfgファイルを取得して、そのファイル名を使用する
			const int												CFG_MAX = 1;
			FileBytePtr[]				cfg_p = new FileBytePtr[CFG_MAX];
			int[]						cfg_size = new int[CFG_MAX];
			string[]					cfg_name_buff = new string[CFG_MAX];

			// Without a config name, the name of the first cfg file in the pack is used.
			@file.GetPackFileExt(chr, "cfg", cfg_p, CFG_MAX, cfg_size, cfg_name_buff);

			cfg_name = cfg_name_buff[0];
		}

		btl_cmn.sLoadInfo.Init();
		btl_cmn.sLoadInfo.pack			= chr;
		btl_cmn.sLoadInfo.info			= cfg_name;
		btl_cmn.sLoadInfo.model_stack	= stack;
		btl_cmn.sLoadInfo.motion_stack	= stack;
		// ol_flag is the inverse of no_line.
		btl_cmn.sLoadInfo.ol_flag		= !no_line;	// ここは反転
		return LoadChara(id, stack, btl_cmn.sLoadInfo);
	}

	public int LoadChara(int id, mgCStack stack, LoadChrSndInfo info) {
		int		ret		= base.LoadChara(id, stack, info);

		// Loaded characters take the base-set footstep sound and the profile of the current build
		// mode.
		CCharacter2		chara	= GetCharacter(ret);	// Scen定義
		if (chara) {
			chara.SetFootSeID(GetSeFootID());
			SetCharaConfig(chara);
		}
		return ret;
	}

	public IEnumerator LoadDQNPC(int map_no) {
		// Clears NPC ids 64 to 127 and 40 to 55, then deactivates ids 0 to 19 except the
		// controlled character.
		App.assetManager.PushGroup(AssetManager.Group.MapJump);

		for (int i = 0; i < 32; i++) {
			DeleteChara(64 + i);
		}

		for (int i = 0; i < 32; i++) {
			DeleteChara(96 + i);
		}

		for (int i = 0; i < 16; i++) {
			DeleteChara(40 + i);
		}

		for (int i = 0; i < 20; i++) {
			if (GetControlCharaID() == i) {
				continue;
			}

			ResetActive(SCNID.CHARA, i);
		}

		DrawSkyReset();

		int						SCN_STACK_MAIN_CHARA		= MainMapStackID;

		mgCStack				cstack		= GetStack(SCN_STACK_MAIN_CHARA);

		BytePtr					read_buffer	= GetReadBufferEasy();

		int						ctrl_id		= GetControlCharaID();
		IEnumerator				it			= dq_mainchara.LoadControlCharaPack1(this, ctrl_id, map_no, cstack);
		while (it.MoveNext()) {
			yield return null;
		}

		//戦闘に入る仲間の解放
		MAPINFO_BTL				check_battle_bit	= dq_mapinfo.GetMapBattleInfo(map_no);
		// When the destination map's battle info has neither low bit set, battle data, battle
		// music and slot 1 are released; otherwise battle data and music are loaded.
		if (((int)check_battle_bit & 3) == 0) {
			dq_battle.LoadBattleDataFile((FileBytePtr)BytePtr.Null);
			InitBtlBgm();
			BGMStream[1].Delete();
			BGMStream[1].Init();
		}

		//SECTOR RESERVE により、まとめる。
		if (((int)check_battle_bit & 3) != 0) {
			FileBytePtr		read_buf		= (FileBytePtr)read_buffer;

			dq_mainchara.AllocMainCharaBtlInStack(cstack, true);
			dq_mainchara.AllocMainCharaShieldStack(cstack, true);

			@file.LoadFile2("chara/battle.pac", ref read_buf);

			//BGM************************* startA
			//----------------
			//BGMとwaveのロード
			int				bgm_no		= 31;//default
			BytePtr			bgm_buf		= BytePtr.Null;

			// The battle stream is created only once; SetActiveBGM switches back to slot 0 rather
			// than to the slot active before.
			if (!BGMStream[1].IsUsed()) {
				BGMStream[1].AllocStrmBuff(cstack.Alloc64(2), 2 * 8);
				BGMStream[1].Create(2);
				BGMStream[1].SetReadTiming(dq_main.test_stream_timing);
				SetActiveBGM(1);
				OpenStreamBGM(bgm_no, true);
				SetActiveBGM(0);
			}

			dq_sound.SoundPortVoiceVolUpdate();

			AssignBtlBgm(0, bgm_no, bgm_buf);
			ChangeActiveBtlBgm(0);

			//------------------------------------
			//バトル用のモーション再読み込み処理
			FileBytePtr[]	fileTmp		= new FileBytePtr[4];
			int				fileSize	= 0;
			bool[]			fileFlg		= new bool[4];

			// Battle-entry motions are loaded only for characters whose Unity asset lacks them,
			// then built once background reading finishes.
			for (int icnt = 0; icnt < 4; icnt++) {
				fileFlg[icnt]		= false;

				CCharacter2	chara		= GetCharacter(icnt);

				if (chara) {
					string			filepath;
					dq_mainchara.GetBattleInExtFile(icnt, out filepath, false);
					string			chk_p	= file.GetDevAssetPath("chara/" + Path.ChangeExtension(filepath, "unity3d"));

					if (!chara.unityCharacter.IsExistExMotion(chk_p)) {
						fileFlg[icnt] = file.LoadFile2("chara/" + filepath, ref fileTmp[icnt], out fileSize);
					}
				}
			}
			
			while (file.ReadBGSync()) {
				yield return null;
			}

			for (int icnt = 0; icnt < 4; icnt++) {
				if (fileFlg[icnt]) {
					dq_mainchara.BuildBtlInMotion(this, icnt, fileTmp[icnt]);
				}
			}

			fileTmp = null;
			fileFlg = null;

			dq_battle.LoadBattleDataFile(read_buf);

			CUserData				userData	= dq_main.SaveData.UserData;
			CPartyItemData			itemman		= userData.PartyItemData;

			//戦闘中に表示する予備の盾の読み込みだよ。
			for (int icnt = 0; icnt < 4; icnt++) {
				// The equipment in slot 2 gives the shield id; a different shield is detached and
				// the new one attached.
				int				shield_id				= itemman.GetItemListNo(icnt, itemman.SearchNowEquip(icnt, 2));

				CCharacter2		chr		= GetCharacter(icnt);
				if (chr && chr.ShieldId != shield_id) {
					dq_mainchara.DqDeAttachShield(this, icnt);
					IEnumerator		shield_it	= dq_mainchara.DqAttachShield(this, icnt, shield_id);
					while (shield_it.MoveNext()) {
						yield return null;
					}
				}
			}
		}

		// The controlled character is activated again and the first four get a standing motion and
		// reset equipment display.
		SetActive(SCNID.CHARA, GetControlCharaID());

		for (int icnt = 0; icnt < 4; icnt++) {
			CCharacter2			pChara		= GetCharacter(icnt);
			if (pChara) {
				pChara.ResetMotion();
				pChara.SetMotion(dq_ctrl.GetStandMotion(this), MTN.PLAY);
			}

			//剣描画場　設定
			dq_mainchara.SetReferenceCharaParts(this, icnt);
			dq_mainchara.EquipDrawOnOff(this, icnt, EQUIP_DRAW.EQUIP_DRAW_WEAPON);	//装備のオンオフ設定

			//tpose 描画座標戻し
			dq_mainchara.ResetMainCharaDAPosition(this, icnt);
			CTurnHead				p_head	= dq_mainchara.GetMainCharaHead(icnt);
			if (p_head) {
				p_head.SetAutoMode(CTurnHead.CTURN_TYPE.OFF);
				p_head.Step(this);
			}
		}

		// Releases assets loaded under the map-jump group before popping it.
		App.assetManager.RemoveAsset(AssetManager.Group.MapJump);

		App.assetManager.PopGroup();
	}

	//キャラクタ切り替え時の処理
	public void ChangeChara(int chara_no) {
		int				nwk_no		= GetControlCharaID();

		CCharacter2		old_chara	= GetControlChara();
		CCharacter2		new_chara	= GetCharacter(chara_no);	// Scen定義
		if (!old_chara || !new_chara) {
			return;
		}

		// Moves control only when the id changes; the new character takes the old one's position
		// and rotation.
		if (nwk_no != chara_no) {
			SetControlCharaID(chara_no);

			SetActive(SCNID.CHARA, chara_no);

			ResetActive(SCNID.CHARA, nwk_no);

			//HI 装備
			if (chara_no < 4) {
				dq_mainchara.EquipDrawOnOff(this, chara_no, EQUIP_DRAW.EQUIP_DRAW_WEAPON);
			}

			old_chara.SetChangeStep(0.2f);

			Vector3		nowPos	= old_chara.GetPosition();
			Vector3		nowRot	= old_chara.GetRotation();

			old_chara.SetCharaAlpha(1f);

			new_chara.SetPosition(nowPos);
			new_chara.SetRotation(nowRot);

			//キャラ切り替え時にプロトテクスチャが映り込む不具合の対策(枠線が白くなる)
			new_chara.TexAnimeOn(dq_ctrl.GetTexAnimeInfo(0));

			//切り替わったCharaはｔポーズは不要だよ
			dq_mainchara.ResetMainCharaDAPosition(this, chara_no);
		}
	}

	// --------------------------------------------------------------//
	// @brief キャラサウンド 初期化
	//        戻し処理
	// --------------------------------------------------------------//
	public void DefaultCharaSndDist(int scene_id) {
		CCharacter2		chara	= GetCharacter(scene_id);

		if (!chara) {
			return;
		}

		// The same near, far and volume range as the normal build profile in SetCharaConfig.
		chara.SetSoundNearDist(200);
		chara.SetSoundFarDist(260);
		chara.SetSoundDistVolMinMax(0f, 2f);
	}

	// sub function
	public void InitDrawSubFunc() {
		ex_draw_sub_func		= null;
	}

	public void SetSceneDrawSubFunc(SCENE_DRAWFUNC func) {
		ex_draw_sub_func		= func;
	}

	// synchro func
	public bool DrawCharaDQ(int chara_id, DQSCN_CHRDRAW mode, int level = 1, int alpha_check = 0) {
		// Saves the fade and distance settings, overrides them per status flags, draws, then
		// restores them and pops the light pushed by GetDrawCharaDQLight.
		if (!CheckDrawChara(chara_id)) {
			return	false;
		}

		CCharacter2	chara	= GetCharacter(chara_id);	// Scen定義
		if (!chara) {
			return	false;
		}

		SCN_ST		st		= GetStatus(SCNID.CHARA, chara_id);
		if ((st & SCN_ST.SHADOW_OFF) != 0) {
			chara.SetShadowModelEnable(false);
		} else {
			chara.SetShadowModelEnable(true);
		}
		//本当にアルファシーンが描けるかのチェック
		if (xscene.CheckDrawAlphaScene(chara, st, alpha_check)) {
			// Returning here comes before the light push, so nothing needs to be popped.
			return false;
		}

		//バックアップ
		bool			fade_flag		= chara.GetFadeFlag();		//フェードフラグ
		float			near_dist		= chara.GetNearDist();		//近距離
		float			far_dist		= chara.GetFarDist();		//遠距離

		mgCDrawManager	pDraw			= mglib.mgGetDrawManager();
		mgLightInfo		light_info		= new mgLightInfo();

		SCENE_DRAWFUNC_ARG				draw_arg;
		draw_arg.chara_id				= chara_id;
		draw_arg.light_info				= light_info;
		draw_arg.chara					= chara;
		draw_arg.callcase				= 0;

		mgLightInfo		pLgt			= GetDrawCharaDQLight(draw_arg, level);
		
		if ((st & SCN_ST.FADE_OFF) != 0) {
			chara.SetFadeFlag(false);
		}
		// Disabling distance clipping sets both distances to -1 during the draw.
		if ((st & SCN_ST.DIST_CLIP_OFF) != 0 || (SceneDrawAttr & 1) != 0) {
			chara.SetNearDist(-1f);
			chara.SetFarDist(-1f);
		}

		chara.DrawStep();

		switch (mode) {
		case DQSCN_CHRDRAW.DQSCN_CHRDRAW_NRL:
			chara.DrawDirect();
			break;

		case DQSCN_CHRDRAW.DQSCN_CHRDRAW_BTL:
			draw_arg.callcase					= 1;

			if (ex_draw_sub_func != null) {
				ex_draw_sub_func.Invoke(draw_arg);
			}

			chara.DrawDirect();

			if (chara_id < 4) {
				//武器//左手//右手
				for (int j = 0; j < 3; j++) {
					// Battle drawing includes three parts at ids 8 + id × 3 + j: party member 2
					// uses 14, 15 and 16, each with the member's alpha.
					int		chara_id_w	= 8 + (chara_id * 3) + j;
					if (IsActive(SCNID.CHARA, chara_id_w)) {
						CCharacter2	chara_p	= GetCharacter(chara_id_w);	// Scen定義

						chara_p.SetCharaAlpha(chara.GetCharaAlpha());
						chara_p.DrawStep();
						chara_p.DrawDirect();
					}
				}
			}

			draw_arg.callcase					= 2;

			if (ex_draw_sub_func != null) {
				ex_draw_sub_func.Invoke(draw_arg);
			}

			break;
		}

		//復帰
		if ((st & SCN_ST.FADE_OFF) != 0) {
			chara.SetFadeFlag(fade_flag);
		}
		if ((st & SCN_ST.DIST_CLIP_OFF) != 0 || (SceneDrawAttr & 1) != 0) {
			chara.SetNearDist(near_dist);
			chara.SetFarDist(far_dist);
		}

		//ライト復帰
		pDraw.PopLightInfo(pLgt);

		return	true;
	}

	// scene_effet:DrawCharaDQ起因
	public mgLightInfo GetDrawCharaDQLight(SCENE_DRAWFUNC_ARG draw_arg, int level) {
		mgCDrawManager		pDraw		= mglib.mgGetDrawManager();
		mgLightInfo			pLgt;

		CCharacter2			chara		= GetCharacter(draw_arg.chara_id);
		if (!chara) {
			return	null;
		}

		SCN_ST	st		= GetStatus(SCNID.CHARA, draw_arg.chara_id);
		// With CHR_LIGHT_ASSIGN the cached lighting for the character is reused. Otherwise fresh
		// lighting is pushed and, at level 1 or below without CHARA_LIGHT_OFF, computed from the
		// current lights. The caller must pop what is returned.
		if ((st & SCN_ST.CHR_LIGHT_ASSIGN) != 0) {
			//以前計算した環境光彩度を再利用
			pLgt						= pDraw.PushLightInfo(ref CharaLighting[draw_arg.chara_id], false);
		} else {
			//ライト変更
			pLgt						= pDraw.PushLightInfo(ref draw_arg.light_info, true);

			if (level <= 1 && (st & SCN_ST.CHARA_LIGHT_OFF) == 0) {
				//ライティングの取得(DQ用)
				DirLight[]		dlgt		= new DirLight[4];	// 特殊光源は対応しない（Maxは４）
				mglib.mgGetLight(ref dlgt);
				Color				col			= mglib.mgGetAmbient();

				GetCharaLightingDq(ref dlgt, ref col, xscene.check_mainchara_light_limmit(draw_arg.chara_id) ? 1 : 0);

				mglib.mgSetLight(dlgt);										//光源計算結果の代入
				mglib.mgSetAmbient(col);											//アンビエント計算結果の代入

				if (ex_draw_sub_func != null) {
					ex_draw_sub_func.Invoke(draw_arg);
				}
			}
		}

		return	pLgt;
	}

	/* scene初期化 **************************** */
	// --------------------------------------------------------------//
	// @brief シーンの初期化
	// --------------------------------------------------------------//
	public override void InitScene() {
		// The tables are created only on the first call, detected by Message being null.
		if (Message == null) {
			Message					= mg_memory.NEW_TABLE<CSceneMessage>(null, 9);

			btl_bgm_info			= mg_memory.NEW_TABLE<BTLBGM_INFO>(null, SCN_BTLBGM_NUM);

			LoadMapInfo				= new SCN_LOADMAP_INFO2();

			BgmInfo					= mg_memory.NEW_TABLE<BGM_INFO>(null, BGM_NUM);
			BGMStream				= mg_memory.NEW_TABLE<CStrmObj>(null, BGM_NUM);
			BgmStrmInfo				= mg_memory.NEW_sTABLE<BGMSTRM_INFO>(null, BGM_NUM);

			SeSrcStack				= new mgCStack();
			sound_src				= mg_memory.NEW_TABLE<SOUND_SRC_INFO>(null, SOUND_SRC_NUM);

			SeEnvStack				= new mgCStack();
			SeBasStack				= new mgCStack();
			SeFgStack				= new mgCStack();

			LoopSeStack				= new mgCStack();
			LoopSeMngr				= new CLoopSeMngr();

			SndCtrl					= new sndCSndControl();

			sndEventVolCtrl			= mg_memory.NEW_TABLE<CFadeVol>(null, 16);

			FadeInOut				= new CFadeInOut();
			col_filter_info			= new ColorFilterInfo();
			CharaBlurInfo			= new CChrBlurInfo();

			VillagerMan				= new CVillagerManager();

			SceneInfo				= mg_memory.NEW_TABLE<CSceneInfo>(null, 2);
		}

		base.InitScene();

		InitBtlBgm();

		BattleVictoryBGM			= BytePtr.Null;

		// The clock is stopped after every scene init until TimeStepEnable turns it on.
		TimeStepFlag				= false;

		InitExShadowLight();
	}

	public override void InitObject() {
		base.InitObject();

		HorseSndID					= snd_def.SND_ERROR;
		Conversion.memset<byte>(snd_buff.bytes, 0);
		SndStack.SetBuffer((Object)null, 0);

		// Resets per-object state. The order keeps memory before sound: InitSndMemory(null) runs
		// before any later effect-set reset so the stacks get empty buffers.
		MesNum						= 9;
		for (int i = 0; i < 9; i++) {
			Message[i].InitSceneData();
		}

		MainScnStackID					= -1;
		MainMapStackID					= -1;

		RideObjStackID				= -1;

		ExitFlag					= false;
		RulaFlag					= 0;

		dqSceneReadStack.Init();
		dqSceneReadStack_2.Init();

		m_ControlMode				= 0;

		InitSndMemory(null);

		CancelBtlBgmLoadCancel();

		SndCtrlMasterFadeOn();

		DrawSkyReset();
		DrawSunReset();

		ChangeCharaBuildMode(0);

		//Village 関係
		InitPartyNPCID();
		VillagerMan.InitAll();

		FireRaster.Initialize();

		//--effect 関係
		InitColorFilterInfo();
		InitCharaBlurInfo();
		SetSnowLevel(SnowLevel.SNOW_NOT);
		SetWeatherFlag(true);

		InitDrawSubFunc();
		InitReadStack();

		InitSceneInfo(-1);

		//----Component
		encount_flag				= true;

		// Map numbers start at -1, so the first SetNowMapNo records -1 as the old map.
		NowMapNo					= -1;
		NowSubMapNo					= -1;

		OldMapNo					= -1;
		OldSubMapNo					= -1;
		//-時間
		SetTime(12.0f);
	}

	public void InitExShadowLight() {
		ex_shadow_light				= -1;
		ex_shadow_light_func		= null;
	}

	public void SetExShadowLight(int lgtid, SCENE_EXSLIGHT_FUNC func) {
		ex_shadow_light				= lgtid;
		ex_shadow_light_func		= func;
	}
	public delegate int SCENE_EXSLIGHT_FUNC(dqCScene scene, int lgtid, out Vector3 slight);

	public int GetExShadowLight(out Vector3 light) {
		// Without a light id or function, returns 0 with a zero vector.
		if (ex_shadow_light < 0 || ex_shadow_light_func == null) {
			light					= Vector3.zero;
			return 0;
		}

		return ex_shadow_light_func(this, ex_shadow_light, out light);
	}

	/* 戦闘開始モーションの進行度合いを数える */
	public void InitBtlIn() {
		btl_in_motion				= 0;
	}

	//ノーマル開始
	public bool IsBootBtlInNormal() {
		if (btl_in_motion == 0) {
			return true;
		}
		return false;
	}
	//カウント進行
	public void CountBtlIn(int add = 1) {
		// Clamped to 0..10: 9 plus 3 gives 10.
		int			num				= btl_in_motion + add;
		
		if (num < 0) {
			num						= 0;
		}
		
		if (10 < num) {
			num						= 10;
		}

		btl_in_motion				= (sbyte)num;
	}

	// --------------------------------------------------------------//
	// @brief フィールドメニュー周り初期化
	// --------------------------------------------------------------//
	public void InitCmdSts() {
		field_cmd_on				= 1;
	}

	// --------------------------------------------------------------//
	// @brief フィールドメニュー周りの状態確認
	// --------------------------------------------------------------//
	public bool IsCmdStsBoot() {
		return (1 == field_cmd_on);
	}

	// --------------------------------------------------------------//
	// @brief フィールドメニュー周り起動状態のオン
	// --------------------------------------------------------------//
	public void CmdStsBoot() {
		field_cmd_on				= 0;
	}

	// --------------------------------------------------------------//
	// @brief フィールドメニュー周り起動状態のオン解除
	// --------------------------------------------------------------//
	public void CancelCmdStsBoot() {
		CmdStsBoot();
	}

	/* private function 実質的privateであって、privateでない */
	// --------------------------------------------------------------//
	// @brief ストリームバッファフラグの操作
	// --------------------------------------------------------------//
	private void InitStreamScene(bool strmInfoflg = true) {
		// Pending requests are always cleared; stream objects only when strmInfoflg is true.
		for (int i = 0; i < dqCScene.BGM_NUM; i++) {
			BgmStrmInfo[i].Init();
			if (strmInfoflg) {
				BGMStream[i].Init();
			}
		}
	}

	// --------------------------------------------------------------//
	// @brief サウンド再生状態の確認
	// @param 再生中なら1、新規に登録したら0、空きがなければ-1
	// --------------------------------------------------------------//
	private int check_se_play(int se) {
		// A negative number returns 0 without registering. A tracked number is marked seen and
		// returns 1, a new one takes the first free entry and returns 0, and with all 4 taken it
		// returns -1.
		if (se < 0) {
			return 0;
		}

		for (int i = 0; i < 4; i++) {
			if (se == now_play_se[i]) {
				now_play_se_flag[i]		= true;
				return 1;
			}
		}

		for (int i = 0; i < 4; i++) {
			if (now_play_se[i] < 0) {
				now_play_se[i]			= se;
				now_play_se_flag[i]		= true;
				return 0;
			}
		}

		return	-1;
	}

	// --------------------------------------------------------------//
	// @brief メッセージを設定
	// --------------------------------------------------------------//
	public void SetMessage(CMessage msg) {
		mMsg	= msg;
	}
}
