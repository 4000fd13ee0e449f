/// <summary>
/// Class: CtrlVolumeSettings
/// Desc : 音量設定メニューの管理クラス
/// </summary>
using UnityEngine;

public class CtrlVolumeSettings
{
	public enum eVolumeSettingsStatus
	{
		None = 0,
		Init,
		Update,
		Term,
		SettingsInit,		// 設定画面初期化
		SettingsUpdate,		// 設定画面更新
		SettingsTerm,		// 設定画面終了
		SaveInit,
		SaveUpdate,			// 設定内容保存
		SaveTerm,
	};

	/// <summary>
	/// The +/- handlers keep each volume in VOLUME_MIN..VOLUME_MAX; muting uses the switch fields
	/// instead.
	/// </summary>
	public const int VOLUME_OFF = 0;		// 音量 OFF
	public const int VOLUME_MIN = 1;		// 音量 小
	public const int VOLUME_MAX = 5;		// 音量 大

	// ウィンドウ・コントローラー
	private VolumeSettingsWindow	mpVolumeSettingsWindow;
	private iCloseBtnWindow			mpCloseBtn;

	// 制御変数
	private eVolumeSettingsStatus mStatus;
	/// <summary>
	/// Target that SettingsTerm and SaveTerm copy into mStatus.
	/// </summary>
	private eVolumeSettingsStatus mNextStatus;

	// セーブオブジェクト退避用
	private SvSoundOption mLoadOption;

	/// <summary>
	/// Constructor
	/// </summary>
	public CtrlVolumeSettings(			
		VolumeSettingsWindow	volumeSettingsWindow,
		iCloseBtnWindow			closeBtn
		)
	{
		mpVolumeSettingsWindow	= volumeSettingsWindow;
		mpCloseBtn				= closeBtn;
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void Init()
	{
		// 退避セーブオブジェクトを初期化
		mLoadOption = new SvSoundOption();
		// Snapshot of the options on entry; VolumeSettings edits the live save object, so
		// RevertOptionData restores this copy when the menu is closed without deciding.
		user_conf.CopySoundOption( mLoadOption, dq_main.SystemSaveData.SoundOption );

		mStatus = eVolumeSettingsStatus.Init;
		mNextStatus = eVolumeSettingsStatus.None;
	}

	/// <summary>
	/// 更新
	/// </summary>
	public eTitleUIStatus Update()
	{
		eTitleUIStatus	retStatus = eTitleUIStatus.None;

        // Runs states while they return true, and returns None until StatusTerm sets InitTopMenu.
        // mStatus then stays Term, so further calls keep returning InitTopMenu until Init or Term
        // resets it.
        bool isLoop = true;
		while( isLoop )
		{
			switch( mStatus )
			{
                case eVolumeSettingsStatus.Init:
					isLoop = StatusInit();
					break;

                case eVolumeSettingsStatus.SettingsInit:			// 設定画面初期化
					isLoop = StatusSettingsInit();
					break;

                case eVolumeSettingsStatus.SettingsUpdate:			// 設定画面更新
					isLoop = StatusSettingsUpdate();
					break;

                case eVolumeSettingsStatus.SettingsTerm:			// 設定画面終了
					isLoop = StatusSettingsTerm();
					break;

                case eVolumeSettingsStatus.SaveInit:
					isLoop = StatusSaveInit();
					break;

                case eVolumeSettingsStatus.SaveUpdate:				// 設定内容保存
					isLoop = StatusSaveUpdate();
					break;

                case eVolumeSettingsStatus.SaveTerm:
					isLoop = StatusSaveTerm();
					break;

                case eVolumeSettingsStatus.Term:
					isLoop = StatusTerm( ref retStatus );
					break;

                default:
					isLoop = false;
					break;
			}
		}

		return retStatus;
	}

	/// <summary>
	/// 終了処理
	/// </summary>
	public void Term()
	{
		mpVolumeSettingsWindow.Close();
		mpCloseBtn.Close( 0 );

		// None falls to default in Update, so Update does nothing until Init runs again.
		mStatus		= eVolumeSettingsStatus.None;
		mNextStatus	= eVolumeSettingsStatus.None;
	}

	// Init処理
	public bool StatusInit()
	{
		mpVolumeSettingsWindow.RefrectPressOnDisp();
		mpVolumeSettingsWindow.RefrectVolumeDisp();

        mStatus = eVolumeSettingsStatus.SettingsInit;		// 設定画面初期化へ遷移させる

		// True lets StatusSettingsInit open the windows in the same call.
		return true;
	}

	// ステータス遷移終了
	public bool StatusTerm( ref eTitleUIStatus	termStatus )
	{
		termStatus = eTitleUIStatus.InitTopMenu;		// 呼び出し側の終了ステータス

		return false;
	}

	// 設定画面初期化
	public bool StatusSettingsInit()
	{
		mpVolumeSettingsWindow.Open();
		mpCloseBtn.Open( 0 );

        mStatus = eVolumeSettingsStatus.SettingsUpdate;		// 設定画面更新へ遷移させる

		return false;
	}

	// 設定画面更新
	public bool StatusSettingsUpdate()
	{
		// 閉じるボタンを押下した
		if( mpCloseBtn.PressBtn == nameShop.ePressCmnBtn.Close )
		{
			// Input stays locked under this class name until StatusSettingsTerm unlocks it on the
			// next call.
			UICamera.LockInput( GetType().FullName );

			RevertOptionData();

			mStatus			= eVolumeSettingsStatus.SettingsTerm;		// 「設定画面終了」へ遷移させる
			mNextStatus		= eVolumeSettingsStatus.Term;				// 終了へ
			// Returning early skips VolumeSettings, so a pending volume press cannot change the
			// options after they are reverted.
			return false;
		}
		else if( mpVolumeSettingsWindow.PressBtn == VolumeSettingsWindow.ePressBtn.Decide )
		{
            // Clearing Decide means VolumeSettings below finds no button and returns false.
            mpVolumeSettingsWindow.PressBtn = VolumeSettingsWindow.ePressBtn.None;

			UICamera.LockInput( GetType().FullName );

			mStatus		= eVolumeSettingsStatus.SettingsTerm;		// 「設定画面終了」へ遷移させる
            mNextStatus = eVolumeSettingsStatus.SaveInit;			// 「設定内容保存」へ遷移させる
		}

		// 音量変更処理
		if( VolumeSettings() )
		{
			// Sound output and both displays are refreshed only when a volume button was handled.
			dq_sound.SoundPortVolUpdate();

			mpVolumeSettingsWindow.RefrectPressOnDisp();
			mpVolumeSettingsWindow.RefrectVolumeDisp();
		}

		return false;
	}

	// 設定画面終了
	public bool StatusSettingsTerm()
	{
		UICamera.UnlockInput( GetType().FullName );

		mpVolumeSettingsWindow.Close();
		mpCloseBtn.Close( 0 );

		mStatus = mNextStatus;

		return false;
	}

	// 音量変更処理
	public bool VolumeSettings()
	{
		SvSoundOption	soundOpt	= dq_main.SystemSaveData.SoundOption;
		bool			ret			= true;

		switch( mpVolumeSettingsWindow.PressBtn )
		{
		// BGMon
		case VolumeSettingsWindow.ePressBtn.BgmOn:
			// Toggles between 1 and 0; any value other than 1 becomes 1.
			soundOpt.BgmSw = ( soundOpt.BgmSw == 1 ) ? 0 : 1;
			break;

		// BGM音量+
		case VolumeSettingsWindow.ePressBtn.BgmVolumeUp:
			// Example: at 5 the press leaves 5 but still sets BgmSw to 1, so + or - while muted
			// turns sound back on.
			if( soundOpt.BgmVol < VOLUME_MAX )
			{
				soundOpt.BgmVol++;
			}
			soundOpt.BgmSw = 1;
			break;

		// BGM音量-
		case VolumeSettingsWindow.ePressBtn.BgmVolumeDown:
			if( soundOpt.BgmVol > VOLUME_MIN )
			{
				soundOpt.BgmVol--;
			}
			soundOpt.BgmSw = 1;
			break;

		// SEon
		case VolumeSettingsWindow.ePressBtn.SeOn:
			soundOpt.SeSw = ( soundOpt.SeSw == 1 ) ? 0 : 1;
			break;

		// SE音量+
		case VolumeSettingsWindow.ePressBtn.SeVolumeUp:
			if( soundOpt.SeVol < VOLUME_MAX )
			{
				soundOpt.SeVol++;
			}
			soundOpt.SeSw = 1;
			break;

		// SE音量-
		case VolumeSettingsWindow.ePressBtn.SeVolumeDown:
			if( soundOpt.SeVol > VOLUME_MIN )
			{
				soundOpt.SeVol--;
			}
			soundOpt.SeSw = 1;
			break;

		default:
			// Unhandled buttons are left in PressBtn so the close and decide checks can still see
			// them.
			ret = false;
			break;
		}

		if( ret )
		{
			// Consumes the press so it is not applied again on the next call.
			mpVolumeSettingsWindow.PressBtn = VolumeSettingsWindow.ePressBtn.None;
		}

		return ret;
	}

	// 設定内容保存開始
	public bool StatusSaveInit()
	{
		mStatus = eVolumeSettingsStatus.SaveUpdate;		// 「設定内容保存 保存処理」へ遷移させる

		SysSaveDataManager	saveMgr	= dq_main.SystemSaveData;
		// StatusSaveUpdate does not check the save; it only routes to SaveTerm and then Term.
		saveMgr.Save();

		return true;
	}

	// 設定内容保存処理
	public bool StatusSaveUpdate()
	{
        mStatus = eVolumeSettingsStatus.SaveTerm;		// 「設定内容保存 保存処理終了」へ遷移させる
        mNextStatus = eVolumeSettingsStatus.Term;		// 終了へ

		return false;
	}

	// 設定内容保存処理終了
	public bool StatusSaveTerm()
	{
		mStatus = mNextStatus;

		return false;
	}

	// 変更していないオプションデータを復帰する
	public void RevertOptionData()
	{
		SvSoundOption	soundOpt	= dq_main.SystemSaveData.SoundOption;

		// Restores the snapshot into the live options, then reapplies the volumes.
		user_conf.CopySoundOption( soundOpt, mLoadOption );

		dq_sound.SoundPortVolUpdate();
	}
}
