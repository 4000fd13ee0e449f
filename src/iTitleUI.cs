/*
 * Runs the title screen as a per-frame state machine. UpdateStatus dispatches on currentStatus to
 * one handler, each handler queues its successor with SetNextStatus, and ChangeNextStatus applies
 * it at the end of the frame, so a handler that simply returns is polled again next frame. Startup
 * loads windows, ensures a save file exists (or shows a storage message and heads to Close), scans
 * seven save files and deletes damaged ones one message at a time, then plays the logos, a movie
 * and a title loop until tap-to-start. Top-menu choices park their destination in nxtTitleStatus
 * and pass through TermTopMenu. Close, Destroy and Term tear everything down, and the app quits
 * when mIsSuccess is false.
 */
using UnityEngine;
using System;
using System.IO;

/**
 *  @brief タイトル画面UI クラス
 */
[ExecuteInEditMode]
public class iTitleUI : StateFlowBaseTemplate<iTitleUI, eTitleUIStatus>, IControlPhysicalButton, IPhysicalBackButton{

	// 変数定義

	// 黒フェード定数
	private const float BLACK_FADE_START = 1.0f;
	private const float BLACK_FADE_END = 0f;
	private const float BLACK_FADE_TIME = 1.5f;

	// 一番最初
	private const float STAT_FRM = -15f;					// スタート

	// 終了
	private const float END_FRM = 660f;					// 終わりのフレーム

	// 演出フレーム
	private const float PLAYBGM_FRM = 0f;

	private const float CUTCHNG_FRM = 415f;

	private const float TITLE_TIME = 640f;					// 演出時間
	private const float TITLE_TIME_M2 = TITLE_TIME - 2f;		// 演出時間 (2f)

	/// <summary>
	/// 638 / 30 ≈ 21.27 seconds. UpdateMovie compares it with mCmovie.GetNowTime(), so the movie
	/// phase ends at about that time.
	/// </summary>
	private const float TITLE_TIME_M2_S = TITLE_TIME_M2 / 30f;	// 演出時間 (2f) 秒換算 30fps

	/// <summary>
	/// Idle limits for the title loop, compared with mBGMWaitCount and mWaitCount in UpdateTitle;
	/// reaching either one fades the title out and replays the movie.
	/// </summary>
	private const float BGM_WAIT_COUNT = 3450f;	// 3450
	private const float LOGO_WAIT_COUNT = 4110f;	// 4110

	/// <summary>
	/// Awake passes several of these window references into the Ctrl helpers, so they must be set
	/// before Awake runs.
	/// </summary>
	public	iTitleTopWindow			mTopMenu;					// トップメニューウィンドウ
	public	iCloseBtnWindow			mCloseBtn;					// クローズボタンウィンドウ
	public	iBackBtnWindow			mBackBtn;					// バックボタンウィンドウ
	public	iTitleWritingOfAdventureWindow	mAdvWindow;			// 冒険の書ウィンドウ
	public	iNameInputWindow				mNameInputWindow;	// 名前入力ウィンドウ
	public	VolumeSettingsWindow			mVolumeSettingsWindow;		// 音量設定ウィンドウ
	public	CommunicationWindow				mCommunicationWindow;		// データ通信ウィンドウ
	public	iDaltalorLogoWindow			mDaltalorLogoWindow;			// メーカーロゴウィンドウ
	public	iLicenseWindow			mLicenseWindow;				// ライセンスウィンドウ
	public	AlphabetInputWindow		mAlphabetInputWindow;		// アルファベット入力ウィンドウ

	/// <summary>
	/// Destination remembered across a Term state. It is written by logo skip, top-menu choices and
	/// Ctrl Update results, and read by TermDaltalorLogo, TermTopMenu, TermAdventure and the other
	/// Term handlers.
	/// </summary>
	private eTitleUIStatus nxtTitleStatus;	// 次ステータス

	/// <summary>
	/// Sub-step used only by TitleUIStatusAutoSavedataEraseConfirm. OnClickPhysicalBackButton also
	/// checks it so the back key acts only while the dialog is up.
	/// </summary>
	enum eStep {	// ステップ
		Init,
		Update,
		Term,
	}
	private eStep meStep = eStep.Init;

	/// <summary>
	/// Holds 300 + CONFIRM_AUTO_SAVEDATA_ERASE (18) = 318 while the erase confirmation is shown.
	/// </summary>
	private int mMsgNo;				// dq_cmd_messageに指定するメッセージ番号

	private CtrlAdventure mCtrlAdventure;
	private CtrlNameInput mCtrlNameInput;
	private CtrlVolumeSettings mCtrlVolumeSettings;
	private CtrlCommunication mCtrlCommunication;
	private ColorChanger mColorChanger;
	/// <summary>
	/// False on the first pass through InitTopMenu, so the title-menu tween is skipped that once;
	/// InitTopMenu sets it true for every later visit.
	/// </summary>
	private bool	mIsTopMenuSecond;

	// プリロードを行うファイル名を順番に格納
	private static readonly string[] ASSET_CACHE_FILES = {
		"map/f01/c_22_f.unity3d",
		"map/f01/d_20_f.unity3d",
		"map/f01/d_21_f.unity3d",
		"map/f01/d_22_f.unity3d",
		"map/f01/d_23_f.unity3d",
		"map/f01/e_20_f.unity3d",
		"map/f01/e_21_f.unity3d",
		"map/f01/e_22_f.unity3d",
		"map/f01/e_23_f.unity3d",
		"map/f01/e_24_f.unity3d",
	};
	/// <summary>
	/// Preload cursor: mAssetCacheCnt indexes ASSET_CACHE_FILES and mAssetCacheAccessor holds the
	/// load in flight; preloading is done when the count reaches the array length (10).
	/// </summary>
	AssetAccessor 	mAssetCacheAccessor;
	private int 	mAssetCacheCnt = 0;

	// 動画
	private CMovie					mCmovie;
	/// <summary>
	/// Advances every update by GameDeltaFrame; reset to 0 in InitMovie, so each movie replay
	/// restarts the idle timer.
	/// </summary>
	private int						mWaitCount;
	/// <summary>
	/// Advances only while the scene BGM state is BGM_PLAY; also reset in InitMovie.
	/// </summary>
	private int						mBGMWaitCount;
	/// <summary>
	/// Gates PlayMovieStep. It is set true in InitMovie, turned false when Step reports the end,
	/// and forced false when WaitCacheTitle pauses the movie.
	/// </summary>
	private bool					mIsMoviePlaying;

	/// <summary>
	/// Set true once a save file exists or is created. TitleUIStatusTerm quits the app when it is
	/// still false.
	/// </summary>
	private bool					mIsSuccess;

	// 破損しているセーブファイル
	private bool[]					m_abBrokeSaveFile;

	/// <summary>
	/// Index into m_abBrokeSaveFile. System (0) uses the system file; 1 to 6 map to
	/// eSaveCommonProcess value index − 1 in IsBrokeSaveFile and DeleteSaveData. Num (7) sizes the
	/// array.
	/// </summary>
	private enum eSaveFile {
		System	= 0,
		Slot01	= 1,
		Slot02	= 2,
		Slot03	= 3,
		Suspend	= 4,
		Auto	= 5,
		ClearData	= 6,
		Num	= 7,
	};

	/// <summary>
	/// Offsets added to 65000 or 300 to form message IDs. DELETED_BROKEN_DATA_SYSTEM..AUTO
	/// (170–175) follow eSaveFile order 0–5, so 170 + i picks the text for file i.
	/// </summary>
	public enum eMES_NO {
		SAVING					= 0,
		SELECT_START_FILE		= 1,
		SELECT_CREATE_FILE		= 2,
		SELECT_DELETE_FILE		= 3,
		READING					= 4,
		DELETING				= 6,
		READ_FAILED_BROKEN		= 7,
		READ_FAILED				= 8,
		CONFIRM_CREATE			= 9,
		CONFIRM_UPDATE			= 10,
		CONFIRM_UPDATE_BROKEN	= 11,
		SAVE_FAILED				= 12,
		CREATED					= 13,
		CONFIRM_DELETE			= 14,
		CONFIRM_DELETE_BROKEN	= 15,
		DELETED					= 16,
		DELETE_FAILED			= 17,
		CONFIRM_AUTO_SAVEDATA_ERASE	= 18,
		CONFIRM_INTERRUPT_START	= 19,
		CONFIRM_AUTO_SAVEDATA_START	= 20,
		NAME_INPUT				= 30,
		NAME_UNUSABLE			= 31,
		FREE_SPACE_SHORT_IPHONE		= 160,
		FREE_SPACE_SHORT_ANDROID_SD		= 161,
		FREE_SPACE_SHORT_ANDROID_MAIN	= 162,
		DELETED_BROKEN_DATA_SYSTEM			= 170,
		DELETED_BROKEN_DATA_SLOT1			= 171,
		DELETED_BROKEN_DATA_SLOT2			= 172,
		DELETED_BROKEN_DATA_SLOT3			= 173,
		DELETED_BROKEN_DATA_SUSPEND			= 174,
		DELETED_BROKEN_DATA_AUTO			= 175,
	}

	/**
	 *	@brief 起動時の処理
	 */
	private void Awake() {
		// The class also runs in edit mode, so this return keeps controllers and fades from being
		// set up outside play mode.
		if (!Application.isPlaying) {
			return;
		}

		InitInstance(this);

		// メンバ変数の初期化
		mCtrlNameInput = new CtrlNameInput(mNameInputWindow, mCloseBtn);
		// CtrlNameInput is built first because CtrlAdventure takes it as a constructor argument.
		mCtrlAdventure = new CtrlAdventure(mCtrlNameInput, mAdvWindow, mCloseBtn, mBackBtn);
		mCtrlVolumeSettings = new CtrlVolumeSettings(mVolumeSettingsWindow, mCloseBtn);
		mCtrlCommunication = new CtrlCommunication(mCommunicationWindow, mBackBtn);
		mCtrlCommunication.SetAlphabetInputWindow(mAlphabetInputWindow);
		mColorChanger = new ColorChanger();

		mIsSuccess = false;

		// フェードアウトの初期化
		mloop.GetMainScene().FadeOut(0,BLACK_FADE_END,BLACK_FADE_END,BLACK_FADE_END);
	}
	/**
	 *	@brief 開始時の処理
	 */
	private void Start() {

		// 初期化
		currentStatus = eTitleUIStatus.Init;
		updateStatus = true;
		meStep = eStep.Init;
		mIsTopMenuSecond = false;

		// 会話テーブルデータ初期化
		TalkMsgManager.Init(TalkMsgManager.PlaceID.Church);
	}

	/**
	 *	@brief アップデート
	 */
	protected override void UpdateStatus() {	// MonoBehaviorから呼ぶこと

		// Runs before the switch on every frame, so the movie keeps stepping in whatever status is
		// current while mIsMoviePlaying is true, including title states up to WaitCacheTitle.
		PlayMovieStep();		// 動画のプレイ

		mWaitCount += GameDeltaFrame.GetDeltaFrame();

		// Only counts BGM time while it is actually playing, so a stalled or stopped BGM does not
		// use up BGM_WAIT_COUNT.
		if ( mloop.GetMainScene().GetBGMState() == dqCScene.BGM_STATE.BGM_PLAY ) {
			mBGMWaitCount += GameDeltaFrame.GetDeltaFrame();
		}

		// ステータスで分岐
		switch( currentStatus ){

		// イニシャライズ
		case eTitleUIStatus.Init:
			TitleUIStatusInit();
			break;
		// ロード
		case eTitleUIStatus.Load:
			TitleUIStatusLoad();
			break;

		// クリエイト
		case eTitleUIStatus.Create:
			TitleUIStatusCreate();
			break;

		// 帰ってきます
		case eTitleUIStatus.CheckSaveData:
			TitleUIStatusCheckSaveData();
			break;

		//##################################################
		// ここからセーブデータセッティング、エラー処理
		//##################################################

		// 初期化  セーフデータセットアップ
		case eTitleUIStatus.InitMsgSaveData:
			TitleUIStatusInitMsgSaveData();
			break;
		// アップデート  セーブデータセットアップ
		case eTitleUIStatus.UpdateMsgSaveData:
			TitleUIStatusUpdateMsgSaveData();
			break;
		// ターム  セーブデータセットアップ
		case eTitleUIStatus.TermMsgSaveData:
			TitleUIStatusTermMsgSaveData();
			break;
		// チェックセーブデータブローク
		case eTitleUIStatus.CheckSaveDataBroken:
			TitleUIStatusCheckSaveDataBroken();
			break;
		// 初期化  セーフデータセットアップ
		case eTitleUIStatus.InitMsgSaveDataBroken:
			TitleUIStatusInitMsgSaveDataBroken();
			break;
		// アップデート  セーブデータセットアップ
		case eTitleUIStatus.UpdateMsgSaveDataBroken:
			TitleUIStatusUpdateMsgSaveDataBroken();
			break;
		// ターム  セーブデータセットアップ
		case eTitleUIStatus.TermMsgSaveDataBroken:
			TitleUIStatusTermMsgSaveDataBroken();
			break;
		//##################################################
		// ここまでセーブデータセットアップ
		//##################################################

		// 初期化 メーカーロゴ
		case eTitleUIStatus.InitDaltalorLogo:
			TitleUIStatusInitDaltalorLogo();
			break;
		// アップデート メーカーロゴ
		case eTitleUIStatus.UpdateDaltalorLogo:
			TitleUIStatusUpdateDaltalorLogo();
			break;
		// ターム メーカーロゴ
		case eTitleUIStatus.TermDaltalorLogo:
			TitleUIStatusTermDaltalorLogo();
			break;
		// 初期化前　Unityロゴ
		case eTitleUIStatus.InitUnityLogo:
			TitleUIStatusInitUnityLogo();
			break;
		// アップデート Unityロゴ
		case eTitleUIStatus.UpdateUnityLogo:
			TitleUIStatusUpdateUnityLogo();
			break;
		// ターム Unityロゴ
		case eTitleUIStatus.TermUnityLogo:
			TitleUIStatusTermUnityLogo();
			break;
		// ターム (UnityLogo2) Unityロゴ
		case eTitleUIStatus.TermUnityLogo2:
			TitleUIStatusTermUnityLogo2();
			break;

		// 初期化 ムービー
		case eTitleUIStatus.InitMovie:
			TitleUIStatusInitMovie();
			break;
		// アップデート ムービー
		case eTitleUIStatus.UpdateMovie:
			TitleUIStatusUpdateMovie();
			break;
		// ターム ムービー
		case eTitleUIStatus.TermMovie:
			TitleUIStatusTermMovie();
			break;

		// 初期化 タイトル
		case eTitleUIStatus.InitTitle:
			TitleUIStatusInitTitle();
			break;
		// キャッシュが終わるまで 待機
		case eTitleUIStatus.WaitCacheTitle:
			TitleUIStatusWaitCacheTitle();
			break;
		// アップデート タイトル
		case eTitleUIStatus.UpdateTitle:
			TitleUIStatusUpdateTitle();
			break;
		// ターム タイトル
		case eTitleUIStatus.TermTitle:
			TitleUIStatusTermTitle();
			break;

		// BGMの終了待ち
		case eTitleUIStatus.WaitBGMEndFade:
			TitleUIStatusWaitBGMEndFade();
			break;

		// 初期化 トップメニュー
		case eTitleUIStatus.InitTopMenu:
			TitleUIStatusInitTopMenu();
			break;
		// アップデート トップメニュー
		case eTitleUIStatus.UpdateTopMenu:
			TitleUIStatusUpdateTopMenu();
			break;
		// ターム トップメニュー
		case eTitleUIStatus.TermTopMenu:
			TitleUIStatusTermTopMenu();
			break;

		// オート破棄確認
		case eTitleUIStatus.AutoSavedataEraseConfirm:
			TitleUIStatusAutoSavedataEraseConfirm();
			break;

		// 初期化 冒険の書
		case eTitleUIStatus.InitAdventure:
			TitleUIStatusInitAdventure();
			break;
		// アップデート 冒険の書
		case eTitleUIStatus.UpdateAdventure:
			TitleUIStatusUpdateAdventure();
			break;
		// ターム 冒険の書
		case eTitleUIStatus.TermAdventure:
			TitleUIStatusTermAdventure();
			break;

		// 初期化ボリューム設定
		case eTitleUIStatus.InitVolumeSettings:
			TitleUIStatusInitVolumeSettings();
			break;
		// アップデートボリューム設定
		case eTitleUIStatus.UpdateVolumeSettings:
			TitleUIStatusUpdateVolumeSettings();
			break;
		// タームボリューム設定
		case eTitleUIStatus.TermVolumeSettings:
			TitleUIStatusTermVolumeSettings();
			break;

		// 初期化データ通信
		case eTitleUIStatus.InitCommunication:
			TitleUIStatusInitCommunication();
			break;
		// アップデートデータ通信
		case eTitleUIStatus.UpdateCommunication:
			TitleUIStatusUpdateCommunication();
			break;
		// タームデータ通信
		case eTitleUIStatus.TermCommunication:
			TitleUIStatusTermCommunication();
			break;

		// 初期化 ライセンス
		case eTitleUIStatus.InitLicense:
			TitleUIStatusInitLicense();
			break;
		// アップデート ライセンス
		case eTitleUIStatus.UpdateLicense:
			TitleUIStatusUpdateLicense();
			break;
		// ターム ライセンス
		case eTitleUIStatus.TermLicense:
			TitleUIStatusTermLicense();
			break;

		// 初期化 DQポータル
		case eTitleUIStatus.InitDQPortal:
			TitleUIStatusInitDQPortal();
			break;
		// アップデート DQポータル
		case eTitleUIStatus.UpdateDQPortal:
			TitleUIStatusUpdateDQPortal();
			break;
		// ターム DQポータル
		case eTitleUIStatus.TermDQPortal:
			TitleUIStatusTermDQPortal();
			break;

		// 初期化 注意事項
		case eTitleUIStatus.InitAttention:
			TitleUIStatusInitAttention();
			break;
		// アップデート 注意事項
		case eTitleUIStatus.UpdateAttention:
			TitleUIStatusUpdateAttention();
			break;
		// ターム 注意事項
		case eTitleUIStatus.TermAttention:
			TitleUIStatusTermAttention();
			break;

		// 初期化 終了
		case eTitleUIStatus.InitFin:
			TitleUIStatusInitFin();
			break;
		// アップデート 終了
		case eTitleUIStatus.UpdateFin:
			TitleUIStatusUpdateFin();
			break;
		// ターム 終了
		case eTitleUIStatus.TermFin:
			TitleUIStatusTermFin();
			break;

		// クローズ
		case eTitleUIStatus.Close:
			TitleUIStatusClose();
			break;
		// デストロイ
		case eTitleUIStatus.Destroy:
			TitleUIStatusDestroy();
			break;
		// 削除
		case eTitleUIStatus.Term:
			TitleUIStatusTerm();
			break;
	}

		// 次ステータスに変更
		ChangeNextStatus();
	}

	private void TitleUIStatusInit() {

		// Pushes this object onto UICamera's interface stack so the physical back key reaches
		// OnClickPhysicalBackButton; TitleUIStatusTerm pops it.
		InitPhysicalButtonManager();

		// ムービー初期化
		mCmovie = new CMovie();
		// The movie is only prepared here. InitMovie starts it and PlayMovieStep drives it.
		mCmovie.Init("TAKA_N",false,false );
		SetNextStatus( eTitleUIStatus.Load );
	}

	private void TitleUIStatusLoad() {

		// 初期ロード
		mDaltalorLogoWindow.Load();
		// Load only starts loading; TitleUIStatusCreate polls IsLoaded before creating these
		// windows.
		mCommunicationWindow.Load();	// セーブデータチェックに必要なアセットをプリロードしておく
		SetNextStatus( eTitleUIStatus.Create );
	}

	private void TitleUIStatusCreate() {

		// Returning without SetNextStatus keeps the status at Create, so this check repeats each
		// frame until both loads finish.
		if( !mDaltalorLogoWindow.IsLoaded ) return;
		if( !mCommunicationWindow.IsLoaded ) return;
		mDaltalorLogoWindow.CreateStart();
		mCommunicationWindow.CreateStart();
		// Initialised here because TitleUIStatusCheckSaveData queries free space on a later frame.
		FreeSpaceAPI.InitFreeSpaceAPI();

		// データ作らないといけな〜いぃっ
		SetNextStatus( eTitleUIStatus.CheckSaveData );
	}

	// データをチェックしやす
	private void TitleUIStatusCheckSaveData() {

		// モードウィンドウが終わるまで待ちましょう!
		if(!mCommunicationWindow.IsCreateWindow) {
			return;
		}

		// データはあったか?
		bool us = SaveDataAccessor.is_created();	// セーブデータがあったか

		// An existing save counts as success and goes straight to the damage scan.
		if ( us == true )
		{
			// ちゃんとセーブデータを作ったら入れてあげましょう
			mIsSuccess = true;
			SetNextStatus( eTitleUIStatus.CheckSaveDataBroken );
			return;
		}
		else // セーブデータを作れるか
		{
			// 残容量を取得
			int free_space_kb = FreeSpaceAPI.GetAvailableFreeSpace();
			UIDebug.Log("free_space_kb="+free_space_kb);

			// 残容量チェックしましょう
			if( free_space_kb >= 500 ) {
				mIsSuccess = SaveDataAccessor.create();
				if(mIsSuccess) {
					SetNextStatus( eTitleUIStatus.CheckSaveDataBroken );
					return;
				}
			}

			mCommunicationWindow.Init();
			mIsSuccess = false;
			// Default is 65000 + 160 = 65160. On Android, a persistentDataPath starting with
			// "/mnt" selects 65161, otherwise 65162.
			int mes_no = 65000 + (int)eMES_NO.FREE_SPACE_SHORT_IPHONE;
			if ( Application.platform == RuntimePlatform.Android )	// Android
			{
				string path= Application.persistentDataPath;
				UIDebug.Log("path="+path);
				bool isDirectroyUnderSDCard = path.StartsWith("/mnt");
				if(isDirectroyUnderSDCard) {
					mes_no = 65000 + (int)eMES_NO.FREE_SPACE_SHORT_ANDROID_SD;
				}
				else {
					mes_no = 65000 + (int)eMES_NO.FREE_SPACE_SHORT_ANDROID_MAIN;
				}
			}
			UILabel comment_label = mCommunicationWindow.GetTagCommonWindow().textList[0];
			comment_label.messageId = mes_no;
			// The label gets the chosen message ID, and 500 is passed with it.
			mCommunicationWindow.SetTagValue(comment_label,0,500);

			// This message path ends in Close with mIsSuccess false, so TitleUIStatusTerm quits
			// the app after OK.
			SetNextStatus( eTitleUIStatus.InitMsgSaveData );
		}
	}

	// データセーブ初期化
	private void TitleUIStatusInitMsgSaveData() {

		mloop.GetMainScene().FadeIn(0);
		mCommunicationWindow.SetTypeCommonWindow(CommunicationWindow.eCommonWindowType.OK);
		mCommunicationWindow.MoveCommonWindow(true);

		SetNextStatus( eTitleUIStatus.UpdateMsgSaveData);
	}

	// データセーブ初期化
	private void TitleUIStatusUpdateMsgSaveData() {

		// Polled each frame until the OK button of the common window is reported.
		if( mCommunicationWindow.PressBtn == CommunicationWindow.ePressBtn.CommonOK ) {
			SetNextStatus( eTitleUIStatus.TermMsgSaveData );
		}
	}

	// データセーブ初期化
	private void TitleUIStatusTermMsgSaveData() {

		SetNextStatus( eTitleUIStatus.Close );
	}

	// ここからセーブデータ破損チェックして破損してたら削除で初期化
	// データを作らないといけない
	private void TitleUIStatusCheckSaveDataBroken() {

		// モードウィンドウが終わるまで待ちましょう!
		if(!mCommunicationWindow.IsCreateWindow) {
			return;
		}

		// 破損時
		bool us = false;

		// Rebuilt on every scan and indexed by eSaveFile. All seven files are checked.
		// IsBrokeSaveFile also flags a file that cannot be opened, so a slot with no file on disk
		// is marked too.
		m_abBrokeSaveFile = new bool[(int)eSaveFile.Num];
		for( int i = 0; i < (int)eSaveFile.Num; i++ )
		{
			bool bBroke = IsBrokeSaveFile( (eSaveFile)i );
			if(bBroke) {
				us = true;
				m_abBrokeSaveFile[i] = true;
			}
		}


		// Any flagged file enters the delete-and-report loop. With none flagged, the flow goes
		// straight to the maker logo.
		if (us)
		{
			// 破損時の処理
			mCommunicationWindow.Init();
			mCommunicationWindow.SetTypeCommonWindow(CommunicationWindow.eCommonWindowType.OK);
			mloop.GetMainScene().FadeIn(0);
			SetNextStatus( eTitleUIStatus.InitMsgSaveDataBroken );
		}
		else {
			// こっちのほうが安全。難しい話はしません
			SetNextStatus( eTitleUIStatus.InitDaltalorLogo );
		}
	}

	// データセーブ初期化
	private void TitleUIStatusInitMsgSaveDataBroken() {
		// モードウィンドウが終わるまで待ちましょう!
		if(!mCommunicationWindow.IsClosedWindowAll()) {
			return;
		}

		// Handles only the first flagged file from System to Suspend per pass, showing message
		// 65170 + i. For example, flags on Slot02 and Auto give a 65172 pass, then a 65175 pass,
		// then Term.
		for( int i = 0; i <= (int)eSaveFile.Suspend; i++ ) {
			if( m_abBrokeSaveFile[i] ) {
				DeleteSaveData( (eSaveFile)i );
				m_abBrokeSaveFile[i] = false;
				int mes_no = 65000 + (int)eMES_NO.DELETED_BROKEN_DATA_SYSTEM + i;
				UILabel comment_label = mCommunicationWindow.GetTagCommonWindow().textList[0];
				mCommunicationWindow.SetLabelText(comment_label,mes_no);
				mCommunicationWindow.MoveCommonWindow(true);
				SetNextStatus( eTitleUIStatus.UpdateMsgSaveDataBroken);
				return;
			}
		}
		// Auto and ClearData share one message (65175), and both are deleted if either one is
		// flagged.
		if( m_abBrokeSaveFile[(int)eSaveFile.Auto] || m_abBrokeSaveFile[(int)eSaveFile.ClearData] ) {
			DeleteSaveData( eSaveFile.Auto );
			DeleteSaveData( eSaveFile.ClearData );
			m_abBrokeSaveFile[(int)eSaveFile.Auto] = false;
			m_abBrokeSaveFile[(int)eSaveFile.ClearData] = false;
			int mes_no = 65000 + (int)eMES_NO.DELETED_BROKEN_DATA_AUTO;
			UILabel comment_label = mCommunicationWindow.GetTagCommonWindow().textList[0];
			mCommunicationWindow.SetLabelText(comment_label,mes_no);
			mCommunicationWindow.MoveCommonWindow(true);
			SetNextStatus( eTitleUIStatus.UpdateMsgSaveDataBroken);
		}
		else {
			SetNextStatus( eTitleUIStatus.TermMsgSaveDataBroken );
		}
	}

	// データセーブ初期化
	private void TitleUIStatusUpdateMsgSaveDataBroken() {
		if( mCommunicationWindow.PressBtn == CommunicationWindow.ePressBtn.CommonOK ) {
			// Clearing the press stops the same OK from being read again when
			// InitMsgSaveDataBroken shows the next message.
			mCommunicationWindow.ClearPressBtn();
			mCommunicationWindow.MoveCommonWindow(false);
			SetNextStatus( eTitleUIStatus.InitMsgSaveDataBroken );
		}
	}

	// データセーブ初期化
	private void TitleUIStatusTermMsgSaveDataBroken() {
		SetNextStatus( eTitleUIStatus.InitDaltalorLogo );
	}

	// 初期化 ロゴ
	private void TitleUIStatusInitDaltalorLogo() {

		// モードウィンドウが終わるまで待ちましょう!
		if(!mDaltalorLogoWindow.IsCreateWindow) {
			return;
		}
		// The logo opens while the remaining windows start loading in the background;
		// TitleUIStatusTermUnityLogo2 waits for these loads to finish.
		mDaltalorLogoWindow.Init();
		mDaltalorLogoWindow.Open();
		mTopMenu.Load();
		mTopMenu.LoadLocalizeData();
		mCloseBtn.Load();
		mBackBtn.Load();
		mAdvWindow.Load();
		mNameInputWindow.Load();
		mVolumeSettingsWindow.Load();
		mLicenseWindow.Load();
		mloop.GetMainScene().FadeIn(0);
		// After the logo the default is the Unity logo. A skip in UpdateDaltalorLogo replaces this
		// with TermUnityLogo, jumping past it.
		nxtTitleStatus = eTitleUIStatus.InitUnityLogo;
		SetNextStatus( eTitleUIStatus.UpdateDaltalorLogo );
	}

	// アップデート ロゴ
	private void TitleUIStatusUpdateDaltalorLogo() {

		if( mDaltalorLogoWindow.PressBtn == iDaltalorLogoWindow.ePressBtn.PressSkipBtn ) {
			mDaltalorLogoWindow.PressBtnClear();
			mDaltalorLogoWindow.LogoSkip();
			// Skipping the maker logo also skips the Unity logo, because TermDaltalorLogo jumps to
			// nxtTitleStatus.
			nxtTitleStatus = eTitleUIStatus.TermUnityLogo;
		}

		// ロゴじゃなくなった
		if( mDaltalorLogoWindow.IsTweenEnd() ) {
			SetNextStatus( eTitleUIStatus.TermDaltalorLogo );
		}
	}
	private void TitleUIStatusTermDaltalorLogo() {
		SetNextStatus( nxtTitleStatus );
	}

	private void TitleUIStatusInitUnityLogo() {

		mDaltalorLogoWindow.TweenPlayUnityLogo();

		SetNextStatus( eTitleUIStatus.UpdateUnityLogo );
	}

	private void TitleUIStatusUpdateUnityLogo() {

		// 最初に押されたのがスキップボタンだった
		if( mDaltalorLogoWindow.PressBtn == iDaltalorLogoWindow.ePressBtn.PressSkipBtn ) {
			mDaltalorLogoWindow.PressBtnClear();
			mDaltalorLogoWindow.UnityLogoSkip();
		}

		// ロゴじゃなくなった
		if( mDaltalorLogoWindow.IsTweenEnd() ) {
			SetNextStatus( eTitleUIStatus.TermUnityLogo );
		}
	}

	private void TitleUIStatusTermUnityLogo() {
		// Fades to black before waiting on the background loads, so the wait in TermUnityLogo2
		// happens on a dark screen.
		mloop.GetMainScene().FadeOut(0,BLACK_FADE_END,BLACK_FADE_END,BLACK_FADE_END);
		SetNextStatus( eTitleUIStatus.TermUnityLogo2 );
	}

	/// <summary>
	/// Polls eight load flags. Only the top menu, close button and back button are created here;
	/// the adventure window is created in TermTitle, and the others on demand from the top menu.
	/// </summary>
	private void TitleUIStatusTermUnityLogo2() {
		if( !mTopMenu.IsLoaded ) return;
		if( !mTopMenu.IsLoadedLocalizeData() ) return;
		if( !mCloseBtn.IsLoaded ) return;
		if( !mBackBtn.IsLoaded ) return;
		if( !mAdvWindow.IsLoaded ) return;
		if( !mNameInputWindow.IsLoaded ) return;
		if( !mVolumeSettingsWindow.IsLoaded ) return;
		if( !mLicenseWindow.IsLoaded ) return;
		mTopMenu.CreateStart();
		mCloseBtn.CreateStart();
		mBackBtn.CreateStart();
		mTopMenu.TweenResetTitle();
		// Hides the already-created communication window. TermTopMenu reactivates it before
		// entering communication.
		if(mCommunicationWindow.IsCreateWindow) {
			GUIUtility.SetActiveRecursively(mCommunicationWindow.gameObject, false);
		}

		SetNextStatus( eTitleUIStatus.InitMovie );
	}

	// テストムービー再生
	private void TitleUIStatusInitMovie() {

		mDaltalorLogoWindow.Close();
		// Enabling the logo window's collider lets a tap during the movie register as PressSkipBtn
		// in UpdateMovie.
		mDaltalorLogoWindow.SetEnableCollider(true);
		// フェードイン
		dq_menu.GetCmdEnvInfo().GetScene().FadeIn(10);

		// インターバル再生中は映像だけ再生しているので、このタイミングでサウンドの再生開始をします。
		// play in interval is playing only image. so I start to play sound at this timing.
		mloop.GetMainScene().PlayBGMVfWait(1f, 0, -1, 15);
		// InitMovie is entered both at first start and from WaitBGMEndFade, so the idle counters
		// restart on every replay.
		mWaitCount = 0;
		mBGMWaitCount = 0;

		mIsMoviePlaying = true;
		PlayMovieStep();
		mCmovie.Start();

		mTopMenu.SetActiveVarious(false,true);

		SetNextStatus( eTitleUIStatus.UpdateMovie );
	}

	// テストムービー再生中
	private void TitleUIStatusUpdateMovie() {

		if( mDaltalorLogoWindow.PressBtn == iDaltalorLogoWindow.ePressBtn.PressSkipBtn ) {
			mDaltalorLogoWindow.PressBtnClear();
			mDaltalorLogoWindow.SetEnableCollider(false);
			SetNextStatus( eTitleUIStatus.TermMovie );
			return;
		}

		// Leaves at about 21.27 s of movie time, or earlier if PlayMovieStep has seen the movie
		// stop. The collider is disabled so later taps no longer count as skips.
		if( mCmovie.GetNowTime() >= TITLE_TIME_M2_S || !mIsMoviePlaying ) {
			mDaltalorLogoWindow.SetEnableCollider(false);
			SetNextStatus( eTitleUIStatus.TermMovie );
		}
	}

	// テストムービー終了処理
	private void TitleUIStatusTermMovie() {
		SetNextStatus( eTitleUIStatus.InitTitle );
	}

	// タイトルが開く
	private void TitleUIStatusInitTitle() {

		// Waits for windows whose creation began in Create and TermUnityLogo2.
		if(!mTopMenu.IsCreateWindow) return;
		if(!mCloseBtn.IsCreateWindow) return;
		if(!mBackBtn.IsCreateWindow) return;
		if(!mCommunicationWindow.IsCreateWindow) return;

		// 画面のふわっ
		FadeBrightness.Revert();

		// トップメニューを開く
		mTopMenu.Init();
		mTopMenu.Open();
		mTopMenu.SetDisplayTapStart(false);

		SetNextStatus( eTitleUIStatus.WaitCacheTitle );
	}

	// キャッシュを待ってもらいましょう
	private void TitleUIStatusWaitCacheTitle() {

		// ムービーはいいからはやく
		if( mTopMenu.IsTweenWhiteFadeEnd ) {
			mCmovie.Pause();
			mCmovie.Visible(false);
			mIsMoviePlaying = false;
		}

		// Tap-to-start is shown and enabled only after the white fade-out finishes, so no tap is
		// taken earlier.
		if( mTopMenu.IsTweenWhiteFadeOutEnd ) {
			mTopMenu.SetDisplayTapStart(true);
			mTopMenu.SetEnableTapStart(true);
			SetNextStatus( eTitleUIStatus.UpdateTitle );
		}
	}

	// アップデートを仕事しよう
	private void TitleUIStatusUpdateTitle() {

		//    DebugDefs.SoundBgmMeOff が有効の場合は BGM 処理がスキップされて
		// BGM_PLAY へ遷移できずにループするので対処しています。
		if( ( !DebugDefs.SoundBgmMeOff && mloop.GetMainScene().GetBGMState() != dqCScene.BGM_STATE.BGM_PLAY ) || mBGMWaitCount >= BGM_WAIT_COUNT || mWaitCount >= LOGO_WAIT_COUNT ) {
			UIDebug.Log("@@@ mloop.GetMainScene().GetBGMState()="+mloop.GetMainScene().GetBGMState()+", mBGMWaitCount="+mBGMWaitCount+", mWaitCount"+mWaitCount);
			mTopMenu.SetDisplayTapStart(false);
			mTopMenu.SetEnableTapStart(false);
			mloop.GetMainScene().FadeOut(6*3+2);
			SetNextStatus( eTitleUIStatus.WaitBGMEndFade );
			return;
		}

		// イニシャライズ中はかってにはぢき出されるので判定を後に持ってくる
		if( mTopMenu.PressBtn == eTitlePressBtn.TaptoStart ) {
			// BGM再生、次步へ
			UIDebug.Log("@@@ mloop.GetMainScene().GetBGMState()="+mloop.GetMainScene().GetBGMState());
			dqCScene scene = mloop.GetMainScene();
			// BGM状態に関わらず、フェード値を元に戻しておく
			// フェードアウトが途中で中断されると、フェードパラメータがズレるので、それを考慮している
			snd_strm.VolFadeOut( scene, 0.3f );
			scene.StopBGM( 0 );
			snd_strm.VolFadeReset( scene );
			scene.CloseStreamBGM( eSTRM_SYNC_MODE.STRM_SYNC_WAIT, false );
			scene.OpenStreamBGM( 1, false );
			scene.PlayBGM( 0, -1 );

			// Plays the tap-start tween; TermTitle then prepares the adventure window and the save
			// flags for the top menu.
			mTopMenu.TweenPlayTapStart(true);
			SetNextStatus( eTitleUIStatus.TermTitle );
			return;
		}
	}

	// タームを仕事しよう
	private void TitleUIStatusTermTitle() {
		// 冒険の書
		mAdvWindow.CreateStart();
		// Cached save-presence flags, read by InitTopMenu and UpdateTopMenu and refreshed again in
		// TitleUIStatusTermCommunication.
		is_exist_interruption = SaveDataAccessor.ForNormal.exist( eSaveCommonProcess.SuspendSlot );
		is_exist_auto_savedata = SaveDataAccessor.ForNormal.exist( eSaveCommonProcess.AutoSlot );
		SetNextStatus( eTitleUIStatus.InitTopMenu );
	}

	// BGM終了待ち
	private void TitleUIStatusWaitBGMEndFade() {
		// Waits for the fade begun in UpdateTitle to finish, then resets and closes the title
		// before replaying the movie.
		if( mloop.GetMainScene().FadeCheck() ) {
			mTopMenu.TweenResetTitle();
			mTopMenu.Close();
			SetNextStatus( eTitleUIStatus.InitMovie );
		}
	}

	// 冒険の書初期化
	private bool is_exist_interruption;
	private bool is_exist_auto_savedata;

	// トップメニュー初期化
	private void TitleUIStatusInitTopMenu() {

		// ラベル名を変える
		if( mIsTopMenuSecond ) {

			// トップメニューだよ
			mTopMenu.TweenPlayTitleMenu(true);
		}

		mTopMenu.EnableObjectCollider(mTopMenu.gameObject,true);
		mTopMenu.SetEnableTapStart(false);

		// Continue is always enabled. Resume-from-suspend is enabled only when a suspend save
		// exists, while the auto-save button is shown or hidden through SetTopButtonActive.
		mTopMenu.SetTopButtonEnable((int)eTitlePressBtn.AdventureContinue,true);
		// 中断セーブの有無
		mTopMenu.SetTopButtonEnable((int)eTitlePressBtn.BeginInterrupt,is_exist_interruption);
		// 自動セーブの有無
		mTopMenu.SetTopButtonActive((int)eTitlePressBtn.BeginAutoSavedata,is_exist_auto_savedata);

		mIsTopMenuSecond = true;

		SetNextStatus( eTitleUIStatus.UpdateTopMenu );
	}

	// アップデート トップメニュー
	private void TitleUIStatusUpdateTopMenu() {

		// 押されたボタンで変更する
		switch( mTopMenu.PressBtn ){

		// 冒険の書(中断から始める)
		case eTitlePressBtn.BeginInterrupt:
			// Every case locks input under this object's name and clears the press so it is
			// handled once; TermTopMenu unlocks it.
			UICamera.LockInput(this.gameObject.name);
			mTopMenu.PressBtnClear();
			mCtrlAdventure.Init(CtrlAdventure.eMode.Interrupt);
			// When an auto save exists, starting from suspend or continuing first asks in
			// AutoSavedataEraseConfirm; starting from the auto save goes straight to the
			// adventure.
			nxtTitleStatus = (is_exist_auto_savedata ? eTitleUIStatus.AutoSavedataEraseConfirm : eTitleUIStatus.InitAdventure);
			SetNextStatus( eTitleUIStatus.TermTopMenu );
			break;

		// 冒険の書(自動記録から始める)
		case eTitlePressBtn.BeginAutoSavedata:
			UICamera.LockInput(this.gameObject.name);
			mTopMenu.PressBtnClear();
			mCtrlAdventure.Init(CtrlAdventure.eMode.AutoSavedata);
			nxtTitleStatus = eTitleUIStatus.InitAdventure;
			SetNextStatus( eTitleUIStatus.TermTopMenu );
			break;

		// 冒険を続ける
		case eTitlePressBtn.AdventureContinue:
			UICamera.LockInput(this.gameObject.name);
			mTopMenu.PressBtnClear();
			if( !mNameInputWindow.IsCreateWindow ) {
				mNameInputWindow.CreateStart();
			}
			mCtrlAdventure.Init(CtrlAdventure.eMode.Continue);
			nxtTitleStatus = (is_exist_auto_savedata ? eTitleUIStatus.AutoSavedataEraseConfirm : eTitleUIStatus.InitAdventure);
			SetNextStatus( eTitleUIStatus.TermTopMenu );
			break;


		// 音量設定
		case eTitlePressBtn.VolumeSettings:
			UICamera.LockInput(this.gameObject.name);
			mTopMenu.PressBtnClear();
			if( !mVolumeSettingsWindow.IsCreateWindow ) {
				mVolumeSettingsWindow.CreateStart();
			}
			mCtrlVolumeSettings.Init();
			nxtTitleStatus = eTitleUIStatus.InitVolumeSettings;
			SetNextStatus( eTitleUIStatus.TermTopMenu );
			break;

		// データ通信
		case eTitlePressBtn.Communication:
			UICamera.LockInput(this.gameObject.name);
			mTopMenu.PressBtnClear();
			// Android端末でのGetAccountsパーミッション関連
			// Checking and switching of GetAccounts permission of Android device.
			AndroidJavaClass cls = new AndroidJavaClass("com.lanritix.android_googleplay.dq8j.DQ8RuntimePermission");
			// Calls a static Java method through AndroidJavaClass to check the account permission
			// before the menu is left.
			cls.CallStatic("CheckPermissionGetAccounts");
			nxtTitleStatus = eTitleUIStatus.InitCommunication;
			SetNextStatus( eTitleUIStatus.TermTopMenu );
			break;

		// ライセンス
		case eTitlePressBtn.Lincense:
			UICamera.LockInput(this.gameObject.name);
			mTopMenu.PressBtnClear();
			// プールを作ってみる (あんまり意味ない)
			if( !mLicenseWindow.IsCreateWindow ) {
				mLicenseWindow.CreateStart();
			}
			nxtTitleStatus = eTitleUIStatus.InitLicense;
			SetNextStatus( eTitleUIStatus.TermTopMenu );
			break;

		// ドラクエポータルを開く
		case eTitlePressBtn.DQPortal:
			UICamera.LockInput(this.gameObject.name);
			mTopMenu.PressBtnClear();
			nxtTitleStatus = eTitleUIStatus.InitDQPortal;
			SetNextStatus( eTitleUIStatus.TermTopMenu );
			break;

		// 注意事項ページを開く
		case eTitlePressBtn.Attention:
			UICamera.LockInput(this.gameObject.name);
			mTopMenu.PressBtnClear();
			nxtTitleStatus = eTitleUIStatus.InitAttention;
			SetNextStatus( eTitleUIStatus.TermTopMenu );
			break;


		}

	}

	// ターム トップメニュー
	private void TitleUIStatusTermTopMenu() {

		UICamera.UnlockInput(this.gameObject.name);

		// For communication, a missing permission returns to UpdateTopMenu and skips the menu
		// tween and collider disable below, so the menu stays usable. If the permission can no
		// longer be requested, a dialog is shown first.
		if( nxtTitleStatus == eTitleUIStatus.InitCommunication ) {
			// Android端末でのGetAccountsパーミッション関連
			// Checking and switching of GetAccounts permission of Android device.
			AndroidJavaClass cls = new AndroidJavaClass("com.lanritix.android_googleplay.dq8j.DQ8RuntimePermission");
			if( !cls.CallStatic<bool>("IsPermissionGrantedGetAccounts") ) {
				if( cls.CallStatic<bool>("IsCannotRequestPermissionGetAccounts") ) {
					cls.CallStatic("ShowCannotUseCloudSaveDialog", lang_func.GetPermissionLanguageCode(), null, null);
				}
				SetNextStatus( eTitleUIStatus.UpdateTopMenu );
				return;
			}

			// アカウント管理パーミッションをもらっている場合は通常通り解析
			if( !mCommunicationWindow.IsCreateWindow ) {
				mCommunicationWindow.CreateStart();
			}
			// Reactivates the communication window that TermUnityLogo2 deactivated.
			GUIUtility.SetActiveRecursively(mCommunicationWindow.gameObject, true);
		}

		mTopMenu.TweenPlayTitleMenu(false);
		mTopMenu.EnableObjectCollider(mTopMenu.gameObject,false);
		SetNextStatus( nxtTitleStatus );
	}

	private void TitleUIStatusAutoSavedataEraseConfirm() {
		switch( meStep ) {
		case eStep.Init:
			mMsgNo = 300 + (int)eMES_NO.CONFIRM_AUTO_SAVEDATA_ERASE;
			meStep = eStep.Update;
			break;
		case eStep.Update:
			// MessageBox is called every frame and returns true once answered. Yes enters the
			// adventure, No returns to InitTopMenu, and meStep goes back to Init so the next visit
			// rebuilds the dialog.
			if( MessageWindowUtility.MessageBox(mMsgNo,false,MessageWindow.Style.MessageWithSelect2,
			 MessageWindow.Style.None,MessageWindow.Position.Upper,false) ) {
				if( MessageWindowUtility.GetMessageBoxResult() == MessageWindowUtility.InputResult.Yes ) {
					SetNextStatus( eTitleUIStatus.InitAdventure );
				}
				else {
					SetNextStatus( eTitleUIStatus.InitTopMenu );
				}
				meStep = eStep.Init;
			}
			break;
		case eStep.Term:
			break;
		}
	}

	private void TitleUIStatusInitAdventure() {
		SetNextStatus( eTitleUIStatus.UpdateAdventure );
	}

	private void TitleUIStatusUpdateAdventure() {
		// The controller returns None while it is still running. Any other value is both the
		// trigger to leave and the status TermAdventure switches to.
		nxtTitleStatus = mCtrlAdventure.Update();
		if( nxtTitleStatus != eTitleUIStatus.None ) {
			SetNextStatus( eTitleUIStatus.TermAdventure );
		}
	}

	private void TitleUIStatusTermAdventure() {
		SetNextStatus( nxtTitleStatus );
	}

	public void TitleUIStatusInitVolumeSettings() {
		mCtrlVolumeSettings.Init();
		SetNextStatus( eTitleUIStatus.UpdateVolumeSettings );
	}

	public void TitleUIStatusUpdateVolumeSettings() {
		// Same contract as the adventure: None keeps this state, and anything else becomes the
		// destination after Term.
		nxtTitleStatus = mCtrlVolumeSettings.Update();
		if( nxtTitleStatus != eTitleUIStatus.None ) {
			SetNextStatus( eTitleUIStatus.TermVolumeSettings );
		}
	}

	public void TitleUIStatusTermVolumeSettings() {
		mCtrlVolumeSettings.Term();
		SetNextStatus( nxtTitleStatus );
	}

	public void TitleUIStatusInitCommunication() {
		mCtrlCommunication.Init();
		SetNextStatus( eTitleUIStatus.UpdateCommunication );
	}

	public void TitleUIStatusUpdateCommunication() {
		nxtTitleStatus = mCtrlCommunication.Update();
		if( nxtTitleStatus != eTitleUIStatus.None ) {
			SetNextStatus( eTitleUIStatus.TermCommunication );
		}
	}

	public void TitleUIStatusTermCommunication() {
		// The save-presence flags are re-read here so the top-menu buttons match the files once
		// communication is finished.
		is_exist_interruption = SaveDataAccessor.ForNormal.exist( eSaveCommonProcess.SuspendSlot );
		is_exist_auto_savedata = SaveDataAccessor.ForNormal.exist( eSaveCommonProcess.AutoSlot );
		mCtrlCommunication.Term();
		SetNextStatus( nxtTitleStatus );
	}

	//ライセンス初期化
	public void TitleUIStatusInitLicense() {
		mLicenseWindow.Open();
		mCloseBtn.Open();
		SetNextStatus( eTitleUIStatus.UpdateLicense );
	}

	//ライセンスアップデート
	public void TitleUIStatusUpdateLicense() {

		// Only the close button leaves the license screen, and it always returns to the top menu.
		if( mCloseBtn.PressBtn == nameShop.ePressCmnBtn.Close ) {
			nxtTitleStatus = eTitleUIStatus.InitTopMenu;
			SetNextStatus ( eTitleUIStatus.TermLicense );
		}

	}
	//ライセンスターム
	public void TitleUIStatusTermLicense() {
		mLicenseWindow.Close();
		mCloseBtn.Close();
		SetNextStatus( nxtTitleStatus );
	}


	//ドラクエポータルを起動するときの処理 初期化
	public void TitleUIStatusInitDQPortal() {
		
		UIDebug.Log("TitleUIStatusInitDQPortal():" + Time.time);
		// The lock key "DQPortal" must match the UnlockInput string in TitleUIStatusTermDQPortal,
		// or input stays locked.
		UICamera.LockInput("DQPortal");
		SetNextStatus( eTitleUIStatus.UpdateDQPortal );
	}

	public void TitleUIStatusUpdateDQPortal() {
		
		UIDebug.Log("TitleUIStatusUpdateDQPortal():" + Time.time);
		
		// ポータルアプリが起動する
		if(!DQPortalUtility.CallApp()) {
			// アプリが未インストールであればストアに飛ぶ
			DQPortalUtility.CallStore();
		}
		
		nxtTitleStatus = eTitleUIStatus.InitTopMenu;
		SetNextStatus( eTitleUIStatus.TermDQPortal );
	}
	
	//ドラクエポータルターム
	public void TitleUIStatusTermDQPortal() {
		
		UIDebug.Log("TitleUIStatusTermDQPortal():" + Time.time);
		UICamera.UnlockInput("DQPortal");
		
		SetNextStatus( nxtTitleStatus );
	}

	//注意事項ページ（Webページへのリンク）を開く 初期化
	public void TitleUIStatusInitAttention() {
		UICamera.LockInput("Attention");
		SetNextStatus( eTitleUIStatus.UpdateAttention );
	}

	//注意事項ページ（Webページへのリンク）を開く アップデート
	public void TitleUIStatusUpdateAttention() {
		// Opens the attention page in the external browser for one frame, then returns to the top
		// menu; input stays locked under "Attention" until TermAttention.
		Application.OpenURL("http://www.publisher.example/dqsp/dq8/attention");
		nxtTitleStatus = eTitleUIStatus.InitTopMenu;
		SetNextStatus( eTitleUIStatus.TermAttention );
	}

	//注意事項ページ（Webページへのリンク）を開く ターム
	public void TitleUIStatusTermAttention() {
		UICamera.UnlockInput("Attention");
		SetNextStatus( nxtTitleStatus );
	}


	// 終了初期化
	private void TitleUIStatusInitFin() {
		// Fades out over 22 and waits for FadeCheck before going to Close.
		mloop.GetMainScene().FadeOut(22);
		SetNextStatus( eTitleUIStatus.UpdateFin );
	}
	// 終了アップデート
	private void TitleUIStatusUpdateFin() {
		if( mloop.GetMainScene().FadeCheck() ) {
			SetNextStatus( eTitleUIStatus.TermFin );
		}
	}
	// 終了ターム
	private void TitleUIStatusTermFin() {
		SetNextStatus( eTitleUIStatus.Close );
	}

	/**
	 *	@brief クローズを仕事しよう
	 */
	private void TitleUIStatusClose() {

		// These calls start the close movements; TitleUIStatusDestroy polls IsMove on each window
		// and waits before destroying.
		mCloseBtn.Close();
		mBackBtn.Close();
		mTopMenu.Close();
		mAdvWindow.Close();
		mNameInputWindow.Close();
		mVolumeSettingsWindow.Close();
		mCommunicationWindow.Close();
		MessageWindowUtility.Close(true);

		if(mCmovie != null) {
			mCmovie.Dispose();
		}

		// The alphabet input window is torn down only if it was created.
		if(mAlphabetInputWindow.IsCreateWindow) {
			mAlphabetInputWindow.MoveWindowAndDestroy();
		}

		SetNextStatus( eTitleUIStatus.Destroy );
	}

	/**
	 *	@brief デストロイを仕事しよう
	 */
	private void TitleUIStatusDestroy() {
		// ウィンドウが終わるまで待ちましょう!

		if(mCloseBtn.IsMove) {
			return;
		}
		if(mBackBtn.IsMove) {
			return;
		}
		// 仕事する
		if(mTopMenu.IsMove) {
			return;
		}

		if(mAdvWindow.IsMove) {
			return;
		}

		if(mNameInputWindow.IsMove) {
			return;
		}

		if(mVolumeSettingsWindow.IsMove) {
			return;
		}

		if(mCommunicationWindow.IsMove) {
			return;
		}

		// Destroy is called on the logo window and the seven other windows; the loops below wait
		// on IsCreateWindow, including the alphabet input window.
		mDaltalorLogoWindow.Destroy();
		mCloseBtn.Destroy();
		mBackBtn.Destroy();
		mTopMenu.Destroy();
		mAdvWindow.Destroy();
		mNameInputWindow.Destroy();
		mVolumeSettingsWindow.Destroy();
		mCommunicationWindow.Destroy();

		// モードウィンドウが終わるまで待ちましょう!
		while(mDaltalorLogoWindow.IsCreateWindow) {
			// noreturn
		}
		// モードウィンドウが終わるまで待ちましょう!
		while(mCloseBtn.IsCreateWindow) {
			// noreturn
		}
		// モードウィンドウが終わるまで待ちましょう!
		while(mBackBtn.IsCreateWindow) {
		// noreturn
		}
		// モードウィンドウが終わるまで待ちましょう!
		while(mTopMenu.IsCreateWindow) {
			// noreturn
		}
		// モードウィンドウが終わるまで待ちましょう!
		while(mAdvWindow.IsCreateWindow) {
			// noreturn
		}
		// モードウィンドウが終わるまで待ちましょう!
		while(mNameInputWindow.IsCreateWindow) {
			// noreturn
		}
		// モードウィンドウが終わるまで待ちましょう!
		while(mVolumeSettingsWindow.IsCreateWindow) {
			// noreturn
		}
		// モードウィンドウが終わるまで待ちましょう!
		while(mCommunicationWindow.IsCreateWindow) {
			// noreturn
		}
		// モードウィンドウが終わるまで待ちましょう!
		while(mAlphabetInputWindow.IsCreateWindow) {
			// noreturn
		}
		SetNextStatus( eTitleUIStatus.Term );
	}

	protected override void OnDestroyInner() {
		// References are dropped only when memory-leak measurement is on; otherwise
		// base.OnDestroyInner runs alone.
		if( UIDebug.IsMeasuresMemoryLeak ) {
			mTopMenu = null;
			mCloseBtn = null;
			mBackBtn = null;
			mAdvWindow = null;
			mNameInputWindow = null;
			mVolumeSettingsWindow = null;
			mCommunicationWindow = null;
			mDaltalorLogoWindow = null;
			mLicenseWindow = null;
			mAlphabetInputWindow = null;
			//
			mCtrlAdventure = null;
			mCtrlNameInput = null;
			mCtrlVolumeSettings = null;
			mCtrlCommunication = null;
			mColorChanger = null;
			mAssetCacheAccessor = null;
			mCmovie = null;
		}

		base.OnDestroyInner();
	}

	/**
	 *	@brief ターム
	 */
	private void TitleUIStatusTerm() {
		mCmovie = null;
		// Destroys this object, then restores brightness to 1.0, exits the talk tables and pops
		// the back-key interface pushed in TitleUIStatusInit.
		NGUITools.Destroy(gameObject);
		App.captureNGUI.Disable();

		mColorChanger.ChangeBrightnessAutoSearch(1.0f, false);
		TalkMsgManager.Exit();

		TermPhysicalButtonManager();

		// Reached with mIsSuccess false only after the storage-shortage path. QUIT is stored in
		// TitleGUIManager's ReturnCord before quitting.
		if( mIsSuccess == false ) {
			TitleGUIManager mgr = TitleGUIManager.Instance;
			mgr.ReturnCord = eTitleUIReturnCord.QUIT;
			App.Quit();	// タイトル作ってるからとりあえずやめる処理しとく
		}
	}

	// プリロードの更新処理
	private void AssetCacheUpdate()
	{
		// Loads one file at a time. A call with no accessor starts the next load, and a later call
		// that sees isLoaded advances the count and disposes the accessor. Each of the 10 files
		// therefore takes at least two calls.
		if (!AssetCacheIsEnd()) {
			if (mAssetCacheAccessor == null) {
				// ロードの開始
				mAssetCacheAccessor = App.assetManager.LoadDataAsync(ASSET_CACHE_FILES[mAssetCacheCnt]);
			} else if (mAssetCacheAccessor.isLoaded) {
				// ロード終了のチェック
				mAssetCacheCnt++;
				// アンロード
				AssetAccessor.Dispose(ref mAssetCacheAccessor);
			}
		}
	}

	// プリロードが終わっているかを返す
	private bool AssetCacheIsEnd()
	{
		// True only when the count equals ASSET_CACHE_FILES.Length (10), meaning every preload has
		// finished.
		return mAssetCacheCnt == ASSET_CACHE_FILES.Length;
	}


	//--------------------------------
	//	動画処理
	//--------------------------------

	private bool PlayMovieStep() {

		// Step returns non-zero while the movie plays. Once it returns 0, mIsMoviePlaying stays
		// false until InitMovie sets it again.
		if ( !mIsMoviePlaying )		return	false;

	// --- // --- // --- // --- // --- 読み込み -->

		mIsMoviePlaying		=	mCmovie.Step() != 0 ? true	:	false;	// 戻り値が1:再生中 0:違う

	// <-- // --- // --- // --- // --- 読み込み ---

		return mIsMoviePlaying;
	}


	// セーブデータが破損しているかを返す
	private static bool IsBrokeSaveFile( eSaveFile type )
	{
		// System uses the system binary file; other values map to a slot as index − 1. For
		// example, Slot01 (1) maps to slot value 0 and Auto (5) to 4.
		string filename = null;
		if( type == eSaveFile.System ) {
			filename = StorageAccessor.getBinaryFilename();
		}
		else if ( type < eSaveFile.Num ) {
			eSaveCommonProcess sc_type = (eSaveCommonProcess)((int)type-1);
			filename = StorageAccessor.getBinaryFilenameFromSlot( sc_type );
		}

		bool bResult = false;
		try{
			// A file that opens but fails StorageAccessor.CheckFile is broken. Any exception,
			// including a missing file, is logged and also reported as broken.
			using (FileStream fs = File.Open(filename,FileMode.Open)) {
				if(!StorageAccessor.CheckFile( fs )) {
					bResult = true;
				}
			}
		}
		catch( Exception e ) {
			Debug.Log(e);
			bResult = true;
		}
		return bResult;
	}

	// セーブデータ破損のデータを削除する
	private static bool DeleteSaveData( eSaveFile type )
	{
		bool bRet=false;
		if( type == eSaveFile.System )
		{
			// After the system file is deleted, the system save data is reloaded and the sound
			// port volume updated so the in-memory settings follow the now-absent file.
			bRet = SaveDataAccessor.ForSystem.delete();
			dq_main.SystemSaveData.Load(); // ファイルが消えたので更新しておく
			// 音量の設定は変更しておきましょう
			dq_sound.SoundPortVolUpdate();
		}
		else if ( type < eSaveFile.Num )
		{
			eSaveCommonProcess sc_type = (eSaveCommonProcess)((int)type-1);
			bRet = SaveDataAccessor.ForNormal.delete( sc_type );
		}
		return bRet;
	}

	//---------------------
	//	物理バックキー処理
	//---------------------

	public void OnClickPhysicalBackButton() {
		
		UIDebug.Log("Press Physical BackButton.");
		
		// The back key is routed by status: the communication or adventure controller while it
		// updates, or the erase dialog while its step is Update.
		if (currentStatus == eTitleUIStatus.UpdateCommunication) {
			mCtrlCommunication.OnClickPhysicalBackButton();
		}
		else if (currentStatus == eTitleUIStatus.UpdateAdventure) {
			mCtrlAdventure.OnClickPhysicalBackButton();
		}
		else if (currentStatus == eTitleUIStatus.AutoSavedataEraseConfirm
		 && meStep == eStep.Update) {
			MessageWindow msgWindow = MessageWindowManager.Instance.Controller.WindowControl;
			// Acts only when the current message window is the two-choice style, simulating its
			// first button.
			if(msgWindow != null && msgWindow.WindowStyle == MessageWindow.Style.MessageWithSelect2) {
				msgWindow.CallInputButton1();
			}
		}
	}

	/// <summary>
	/// Returns false while the close or back button is open or moving, in every confirmation state,
	/// and from Close onward. The last check depends on eTitleUIStatus values from Close onward
	/// comparing greater than the rest.
	/// </summary>
	public bool CanOpenQuitDialog() {
		bool result = true;

		if (mCloseBtn.IsOpen || mCloseBtn.IsMove) {
			// Adventure.Closeを打ち消した？
			return false;
		}

		if (mBackBtn.IsOpen || mBackBtn.IsMove) {
			// Communication.Close,Communication.HurryUpMove(CommonWindow.Close)を打ち消した？
			return false;
		}

		if (currentStatus == eTitleUIStatus.UpdateAdventure
		 && !mCtrlAdventure.CanOpenQuitDialog()) {
			// 確認ウィンドウ表示中には開かない
			// Adventure.Update
			return false;
		}

		if (currentStatus == eTitleUIStatus.UpdateVolumeSettings) {
			// 確認ウィンドウ表示中には開かない
			// VolumeSettings.Update
			return false;
		}

		if (currentStatus == eTitleUIStatus.UpdateCommunication
		 && !mCtrlCommunication.CanOpenQuitDialog()) {
			// 確認ウィンドウ表示中には開かない
			// Communication.Update
			return false;
		}

		if (currentStatus >= eTitleUIStatus.Close) {
			// Close, Destroy, Termで戻るのは不味い
			return false;
		}

		if (currentStatus == eTitleUIStatus.AutoSavedataEraseConfirm) {
			// 確認ウィンドウ表示中には開かない
			// AutoSavedataEraseConfrm
			return false;
		}

		return result;
	}

	//-------------------------
	//	物理インターフェース処理
	//-------------------------

	// マネージャ経由で投げてもらう
	private void InitPhysicalButtonManager() {
		// Paired with TermPhysicalButtonManager; push and pop must stay balanced on the UICamera
		// interface stack.
		UICamera.PushInterface(this);
	}

	// マネージャ経由で投げてもらう
	private void TermPhysicalButtonManager() {
		UICamera.PopInterface(this);
	}
}
