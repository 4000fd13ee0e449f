/*
 * Drives the bank screen as a state machine. UpdateStatus dispatches on currentStatus each update,
 * each handler requests its successor with SetNextStatus, and ChangeNextStatus runs after every
 * dispatch. The flow loads and creates the child windows, shows a greeting, then waits on the top
 * menu. From there it either runs deposit or withdraw entry through CtrlColculator or skips to a
 * farewell message, and finally closes and destroys the windows and restores the field GUI.
 * nxtBankStatus carries the destination chosen in an Update state through its Term state. The
 * screen stays on UICamera's physical-button stack from Init to Term and decides when the quit
 * dialog may open.
 */
using System.Collections.Generic;
using UnityEngine;

// ========================================================
/* 銀行UI */
// ========================================================
[ExecuteInEditMode]
public class iBankUI : StateFlowBaseTemplate< iBankUI, eBankUIStatus >, IControlPhysicalButton, IPhysicalBackButton
{
	// ============================================================
	// メッセージ番号
	// ============================================================
	public enum eMES_NO
	{
		INTRO_FIRST				= 0,	// なにしに　きたの？　ゴールドを　あずかって　ほしいの？
		WHAT_DEPOSIT			= 1,	// ゴールドを　あずける？　ひきだす？
		WHAT_EMPTY				= 2,	// どうする？　　あんた　ゴールド　もって　いないじゃないか
		INTRO_SECOND			= 3,	// ゴールドを　あずかって　ほしいの？
		WHAT_FIRST				= 4,	// ゴールドを　あずける？　ひきだす？
		BYE_DEPOSIT				= 10,	// 毎度！　ご利用ありがとうございました　ゴールドを　あずかっておくよ！
		BYE_NO_DEPOSIT			= 11,	// あいよ　ゴールドを　あずかっていないよ

		HOW_MATCH_DEPOSIT		= 20,	// いくら　あずける？
		DEPOSIT					= 23,	// 預ける
		FULL					= 24,	// いっぱい　もっているゴールドより　たくさんあずけられないよ　わかってるくせに　もう
		HOW_MATCH_WITHDRAW		= 30,	// いくら　ひきだす？
		NO_DEPOSIT				= 31,	// あずけた　ゴールドが　ないよ
		CANCEL					= 33,	// やっぱり　やめておく
		CANNOT_HAVE				= 34,	// ゴールド　もちきれませんよ
		WITHDRAW				= 35		// おろす
	}

	// メッセージ番号の基準値
	private const int MES_NO_BASE = 11000;

	/// <summary>
	/// All five windows are loaded in the Load state, and Create does not start them until each
	/// reports IsLoaded.
	/// </summary>
	public iBankTopMenuWindow		topMenu;					// 銀行　トップメニュー
	public iCloseBtnWindow			closeBtn;					// 閉じるボタンウィンドウ
	public iMoneyWindow				moneyWindow;				// 金貨ウィンドウ
	public iBankColculatorWindow	colculatorWindow;			// 電卓ウィンドウ
	public iBackCloseBtnWindow		backCloseBtn;

	// メッセージ内容
	public int[] mMsgNo;					// 見せるメッセージ

	/// <summary>
	/// Messages queued for the farewell: CheckMoney may add a refusal, and InitFin appends the
	/// goodbye line and copies the list into mMsgNo.
	/// </summary>
	public List<int> mMsgNoList;

	private eBankUIStatus			nxtBankStatus;				// 次のステータス

	private eBankMode				mBankMode;
	private CtrlColculator			ctrlColculator;				// 電卓のコントローラ

	/// <summary>
	/// True only on the first visit, as decided in Start from the Bank short flag.
	/// </summary>
	private bool					mIsFirst;

	// ============================================================
	// start & destroy
	// ============================================================
	/* 起動 */
	// ============================================================
	private void Awake()
	{
		// インスタンス生成
		InitInstance( this );

		// Created once here; Init is called on it again each time deposit or withdraw entry
		// begins.
		ctrlColculator = new CtrlColculator( this );

		mMsgNoList = new List<int>();
	}

	// ============================================================
	/* 開始 */
	// ============================================================
	private void Start()
	{
		currentStatus	= eBankUIStatus.Init;
		updateStatus	= true;

		FieldGUIManager.Get().HideRequest( FieldGUIManager.HideRequestPatturn.HideAll );

		// A zero Bank flag marks a first visit. The flag is set to 1 in the save data right away,
		// so every later visit takes the returning greeting, even if this one ends early.
		int flg = dq_main.SaveData.GetShortFlag( DQMSSaveData.eFlagShort.Bank );
		if( flg == 0 )
		{
			mIsFirst = true;
			flg = 1;
			dq_main.SaveData.SetShortFlag( DQMSSaveData.eFlagShort.Bank, ( short )flg );
		}
		else
		{
			mIsFirst = false;
		}

		TalkMsgManager.Init( TalkMsgManager.PlaceID.Shop );
	}

	public eBankMode BankMode
	{
		get { return mBankMode; }
	}

	/* 預け金取得 */
	public string GetBankMoneyStr()
	{
		// Reads the live saved balance as plain digits, so 1500 gives "1500".
		return dq_main.SaveData.UserData.BankMoney.ToString();
	}

  // ============================================================
	/* アップデート用メソッド */
	// ============================================================
	protected override void UpdateStatus()
	{
		switch( currentStatus ){
		case eBankUIStatus.Init:						BankUIStatusInit();					break;
		case eBankUIStatus.Load:						BankUIStatusLoad();					break;
		case eBankUIStatus.Create:						BankUIStatusCreate();				break;

		case eBankUIStatus.InitBegin:					BankUIStatusInitBegin();			break;
		case eBankUIStatus.UpdateBegin:					BankUIStatusUpdateBegin();			break;
		case eBankUIStatus.TermBegin:					BankUIStatusTermBegin();			break;

		case eBankUIStatus.InitTopMenu:					BankUIStatusInitTopMenu();			break;
		case eBankUIStatus.UpdateTopMenu:				BankUIStatusUpdateTopMenu();		break;
		case eBankUIStatus.TermTopMenu:					BankUIStatusTermTopMenu();			break;

		case eBankUIStatus.InitCheckMoney:				BankUIStatusInitCheckMoney();		break;
		case eBankUIStatus.UpdateCheckMoney:			BankUIStatusUpdateCheckMoney();		break;
		case eBankUIStatus.TermCheckMoney:				BankUIStatusTermCheckMoney();		break;

		case eBankUIStatus.InitDeposit:					BankUIStatusInitDeposit();			break;
		case eBankUIStatus.UpdateDeposit:				BankUIStatusUpdateDeposit();		break;
		case eBankUIStatus.TermDeposit:					BankUIStatusTermDeposit();			break;

		case eBankUIStatus.InitWithdraw:				BankUIStatusInitWithdraw();			break;
		case eBankUIStatus.UpdateWithdraw:				BankUIStatusUpdateWithdraw();		break;
		case eBankUIStatus.TermWithdraw:				BankUIStatusTermWithdraw();			break;

		case eBankUIStatus.InitFin:						BankUIStatusInitFin();				break;
		case eBankUIStatus.UpdateFin:					BankUIStatusUpdateFin();			break;
		case eBankUIStatus.TermFin:						BankUIStatusTermFin();				break;

		case eBankUIStatus.Close:						BankUIStatusClose();				break;
		case eBankUIStatus.Destroy:						BankUIStatusDestroy();				break;
		case eBankUIStatus.Term:						BankUIStatusTerm();					break;
		}
		// Runs after every handler, including those that requested no change.
		ChangeNextStatus();
	}

	// ============================================================
	/* 初期化 */
	// ============================================================
	private void BankUIStatusInit()
	{
		InitPhysicalButtonManager();

		UnityEngine.Camera	c = App.cameraManager.GetActiveUnityCamera();
		// Calls captureNGUI.Enable on the active camera with false; BankUIStatusTerm calls Disable
		// on exit.
		App.captureNGUI.Enable( c, false );

		SetNextStatus( eBankUIStatus.Load );
	}

	// ============================================================
	/* ロード */
	// ============================================================
	private void BankUIStatusLoad()
	{
		topMenu.Load();
		moneyWindow.Load();
		closeBtn.Load();
		colculatorWindow.Load();
		backCloseBtn.Load();

		SetNextStatus( eBankUIStatus.Create );
	}
	// ============================================================
	/* クリエイト */
	// ============================================================
	private void BankUIStatusCreate()
	{
		// Returning without SetNextStatus keeps the state at Create, so this check repeats on
		// later updates until all five windows are loaded.
		if( topMenu.IsLoaded			== false )	return;
		if( moneyWindow.IsLoaded		== false )	return;
		if( closeBtn.IsLoaded			== false )	return;
		if( colculatorWindow.IsLoaded	== false )	return;
		if( backCloseBtn.IsLoaded		== false )	return;

		topMenu.CreateStart();
		moneyWindow.CreateStart();
		closeBtn.CreateStart();
		colculatorWindow.CreateStart();
		backCloseBtn.CreateStart();

		// 作成待ち
		while( topMenu.IsCreateWindow			== false )	{ }
		// These loops block the current update until each window reports IsCreateWindow.
		while( moneyWindow.IsCreateWindow		== false )	{ }
		while( closeBtn.IsCreateWindow			== false )	{ }
		while( colculatorWindow.IsCreateWindow	== false )	{ }
		while( backCloseBtn.IsCreateWindow		== false )	{ }

		SetNextStatus( eBankUIStatus.InitBegin );
	}

	// ============================================================
	/* 初期化 */
	// ============================================================
	private void BankUIStatusInitBegin()
	{
		moneyWindow.Open( 0 );
		// With auto off, the money window stops stepping its figure toward the live gold and keeps
		// the value it already shows.
		moneyWindow.SetAutoFlg( false );

		mMsgNo = new int[ 2 ];

		// First visit queues INTRO_FIRST and WHAT_FIRST, which are 11000 and 11004. A returning
		// visit queues INTRO_SECOND (11003), then WHAT_EMPTY (11002) for an empty bank or
		// WHAT_DEPOSIT (11001) otherwise.
		if( mIsFirst )
		{
			mMsgNo[ 0 ] = MES_NO_BASE + ( int )eMES_NO.INTRO_FIRST;
			mMsgNo[ 1 ] = MES_NO_BASE + ( int )eMES_NO.WHAT_FIRST;
		}
		else
		{
			mMsgNo[ 0 ] = MES_NO_BASE + ( int )eMES_NO.INTRO_SECOND;

			if( dq_main.SaveData.UserData.BankMoney == 0 )
			{
				mMsgNo[ 1 ] = MES_NO_BASE + ( int )eMES_NO.WHAT_EMPTY;
			}
			else
			{
				mMsgNo[ 1 ] = MES_NO_BASE + ( int )eMES_NO.WHAT_DEPOSIT;
				// Fills tag 0 with the balance before UpdateBegin shows the box.
				MessageWindowUtility.SetTagValue( 0, dq_main.SaveData.UserData.BankMoney );
			}
		}

		SetNextStatus( eBankUIStatus.UpdateBegin );
	}
	/* 更新 */
	// ============================================================
	private void BankUIStatusUpdateBegin()
	{
		// The state stays at UpdateBegin until MessageBox returns true, so the call repeats each
		// update.
		if( MessageWindowUtility.MessageBox( mMsgNo, false, MessageWindow.Style.MessageClick, MessageWindow.Style.Message, MessageWindow.Position.Upper, false, true, true ) == true )
		{
			topMenu.Open();

			SetNextStatus( eBankUIStatus.TermBegin );
		}
	}
	// ============================================================
	/* 終了 */
	// ============================================================
	private void BankUIStatusTermBegin()
	{
		SetNextStatus( eBankUIStatus.InitTopMenu );
	}

	// ============================================================
	/* 初期化 */
	// ============================================================
	private void BankUIStatusInitTopMenu()
	{
		moneyWindow.Open( 0 );
		topMenu.Open();
		closeBtn.Open( 0 );
		// The back/close window stays closed while the top menu is up.
		backCloseBtn.Close( 0 );

		// Starts a fresh message list each time the menu is entered.
		mMsgNoList.Clear();
		mMsgNoList.TrimExcess();

		SetNextStatus( eBankUIStatus.UpdateTopMenu );
	}
	/* 更新 */
	// ============================================================
	private void BankUIStatusUpdateTopMenu()
	{
		/* 戻るボタンをおした */
		if( closeBtn.PressBtn == nameShop.ePressCmnBtn.Close )
		{
			// The close button is checked first, so it wins over a menu choice seen in the same
			// update. Input stays locked under this object's name until TermTopMenu unlocks it.
			UICamera.LockInput( this.gameObject.name );
			nxtBankStatus = eBankUIStatus.InitFin;
			SetNextStatus( eBankUIStatus.TermTopMenu );
		}
		else if( topMenu.PressBtn == eBankPressBtn.Deposit )
		{
			UICamera.LockInput( this.gameObject.name );
			
			mBankMode = eBankMode.Deposit;

			nxtBankStatus = eBankUIStatus.InitCheckMoney;
			SetNextStatus( eBankUIStatus.TermTopMenu );
		}
		else if( topMenu.PressBtn == eBankPressBtn.Withdraw )
		{
			UICamera.LockInput( this.gameObject.name );
			
			mBankMode = eBankMode.Withdraw;

			nxtBankStatus = eBankUIStatus.InitCheckMoney;
			SetNextStatus( eBankUIStatus.TermTopMenu );
		}
	}
	// ============================================================
	/* 終了 */
	// ============================================================
	private void BankUIStatusTermTopMenu()
	{
		UICamera.UnlockInput( this.gameObject.name );

		topMenu.Close();
		closeBtn.Close( 0 );

		// Goes to the target chosen in UpdateTopMenu: InitFin after close, or InitCheckMoney after
		// deposit or withdraw.
		SetNextStatus( nxtBankStatus );
	}

	// ============================================================
	/* 初期化 */
	// ============================================================
	private void BankUIStatusInitCheckMoney()
	{
		mMsgNoList.Clear();
		mMsgNoList.TrimExcess();

		switch( mBankMode )
		{
		case eBankMode.Deposit:
			// A balance of 99,999,999 or more queues the FULL message (11024) and heads to the
			// farewell instead of the keypad.
			if( dq_main.SaveData.UserData.BankMoney < 99999999 )
			{
				SetNextStatus( eBankUIStatus.InitDeposit );
			}
			else
			{
				mMsgNoList.Add( MES_NO_BASE + ( int )eMES_NO.FULL );
				SetNextStatus( eBankUIStatus.UpdateCheckMoney );
			}
			break;
		case eBankMode.Withdraw:
			// A zero balance queues NO_DEPOSIT (11031) and heads to the farewell instead of the
			// keypad.
			if( dq_main.SaveData.UserData.BankMoney > 0 )
			{
				SetNextStatus( eBankUIStatus.InitWithdraw );
			}
			else
			{
				mMsgNoList.Add( MES_NO_BASE + ( int )eMES_NO.NO_DEPOSIT );
				SetNextStatus( eBankUIStatus.UpdateCheckMoney );
			}
			break;
		}
	}
	/* 更新 */
	// ============================================================
	private void BankUIStatusUpdateCheckMoney()
	{
		// Passes straight through; any queued message is shown together with the farewell built in
		// InitFin.
		SetNextStatus( eBankUIStatus.TermCheckMoney );
	}
	// ============================================================
	/* 終了 */
	// ============================================================
	private void BankUIStatusTermCheckMoney()
	{
		SetNextStatus( eBankUIStatus.InitFin );
	}

	// ============================================================
	/* 初期化 */
	// ============================================================
	private void BankUIStatusInitDeposit()
	{
		// ボタンウィンドウを消す
		topMenu.Close();
		// 閉じるボタンを消す
		closeBtn.Close( 0	);

		// Each entry into deposit reinitialises the shared controller.
		ctrlColculator.Init();

		SetNextStatus( eBankUIStatus.UpdateDeposit );
	}
	/* 更新 */
	// ============================================================
	private void BankUIStatusUpdateDeposit()
	{
		// 状態を受け取る
		nxtBankStatus = ctrlColculator.Update();

		// While Update returns None the keypad is still in use; any other value is the state to
		// enter after TermDeposit.
		if( nxtBankStatus != eBankUIStatus.None )
		{
			// 状態 : 終了へ
			SetNextStatus( eBankUIStatus.TermDeposit );
		}
	}
	// ============================================================
	/* 終了 */
	// ============================================================
	private void BankUIStatusTermDeposit()
	{
		SetNextStatus( nxtBankStatus );
	}

	// ============================================================
	/* 初期化 */
	// ============================================================
	private void BankUIStatusInitWithdraw()
	{
		// ボタンウィンドウを消す
		topMenu.Close();
		// 閉じるボタンを消す
		closeBtn.Close( 0	);

		// Uses the same controller as deposit; mBankMode, set in UpdateTopMenu, is what tells the
		// two apart.
		ctrlColculator.Init();

		SetNextStatus( eBankUIStatus.UpdateWithdraw );
	}
	/* 更新 */
	// ============================================================
	private void BankUIStatusUpdateWithdraw()
	{
		// 状態を受け取る
		nxtBankStatus = ctrlColculator.Update();

		// Works the same way as the deposit update, returning through TermWithdraw.
		if( nxtBankStatus != eBankUIStatus.None )
		{
			// 状態 : 終了へ
			SetNextStatus( eBankUIStatus.TermWithdraw );
		}
	}
	// ============================================================
	/* 終了 */
	// ============================================================
	private void BankUIStatusTermWithdraw()
	{
		SetNextStatus( nxtBankStatus );
	}


	// ============================================================
	/* 初期化 */
	// ============================================================
	private void BankUIStatusInitFin()
	{
		// Nothing waits for this close here; the Destroy state waits on the window's IsMove.
		moneyWindow.Close( 0 );

		// The goodbye line follows any queued refusal. For example, depositing into a full bank
		// shows 11024 and then 11010.
		if( dq_main.SaveData.UserData.BankMoney > 0 )
		{
			mMsgNoList.Add( MES_NO_BASE + ( int )eMES_NO.BYE_DEPOSIT );
			MessageWindowUtility.SetTagValue( 0, dq_main.SaveData.UserData.BankMoney );
		}
		else
		{
			mMsgNoList.Add( MES_NO_BASE + ( int )eMES_NO.BYE_NO_DEPOSIT );
		}

		// MessageBox reads this array in UpdateFin.
		mMsgNo = mMsgNoList.ToArray();

		SetNextStatus( eBankUIStatus.UpdateFin );
	}
	// ============================================================
	/* 更新 */
	// ============================================================
	private void BankUIStatusUpdateFin()
	{
		// Waits, as UpdateBegin does, until MessageBox reports done.
		if( MessageWindowUtility.MessageBox( mMsgNo, false, MessageWindow.Style.MessageClick, MessageWindow.Style.None, MessageWindow.Position.Upper, false, true, true ) == true )
		{
			SetNextStatus( eBankUIStatus.TermFin );
		}
	}
	// ============================================================
	/* 終了 */
	// ============================================================
	private void BankUIStatusTermFin()
	{
		SetNextStatus( eBankUIStatus.Close );
	}

	// ============================================================
	/* 閉じる */
	// ============================================================
	private void BankUIStatusClose()
	{
		// 閉じるボタンを消す
		closeBtn.Close( 0	);

		// ボタンウィンドウを消す
		topMenu.Close();

		// メッセージウィンドウを消す
		MessageWindowUtility.Close( true );

		SetNextStatus( eBankUIStatus.Destroy );
	}
	// ============================================================
	/* 破壊 */
	// ============================================================
	private void BankUIStatusDestroy()
	{
		// Returning leaves the state at Destroy, so these checks repeat until the closing tweens
		// of these four windows end.
		if( closeBtn.IsMove		== true )	{ return; }
		if( topMenu.IsMove		== true )	{ return; }
		if( moneyWindow.IsMove		== true )	{ return; }
		if( colculatorWindow.IsMove	== true )	{ return; }

		// 閉じるボタンを消す
		closeBtn.Destroy();
		// ボタンウィンドウを消す
		topMenu.Destroy();
		// 金貨を消す
		moneyWindow.Destroy();
		// 電卓を消す
		colculatorWindow.Destroy();
		
		// 完了待ち
		while( closeBtn.IsCreateWindow		== true )	{ }
		// Blocks until each destroyed window clears IsCreateWindow.
		while( topMenu.IsCreateWindow		== true )	{ }
		while( moneyWindow.IsCreateWindow		== true )	{ }
		while( colculatorWindow.IsCreateWindow	== true )	{ }

		SetNextStatus( eBankUIStatus.Term );
	}
	// ============================================================
	/* 終了 */
	// ============================================================
	private void BankUIStatusTerm()
	{
		// フィールドGUIを復帰
		FieldGUIManager.Get().RestoreRequest( FieldGUIManager.HideRequestPatturn.HideAll );
		// Restores everything Start hid, then hides the talk GUI.
		FieldGUIManager.Get().HideRequest( FieldGUIManager.HideRequestPatturn.Talk );
		// 銀行UIを破棄
		NGUITools.Destroy( this.gameObject );

		// The rest of the cleanup follows the destroy request within this same call, including
		// leaving UICamera's stack.
		App.captureNGUI.Disable();

		TalkMsgManager.Exit();

		TermPhysicalButtonManager();
	}

	// ============================================================
	/* バックキーが押された時に呼ばれるメソッド(インターフェース) */
	// ============================================================
	public void OnClickPhysicalBackButton()
	{
		// Only logs; the bank screen itself takes no action on the physical back key.
		UIDebug.Log( "Press Physical BackButton." );
	}

	/* 物理バックボタンを押してもいいかどうか判定メソッド */
	// ============================================================
	public bool CanOpenQuitDialog()
	{
		// The dialog is allowed only when the close button is neither open nor moving. During
		// deposit or withdraw entry the controller must also allow it, and the state's enum value
		// must be below InitFin.
		bool flg = true;

		if( closeBtn.IsOpen == true || closeBtn.IsMove == true )
		{
			return false;
		}

		if( ( currentStatus == eBankUIStatus.UpdateDeposit ) || ( currentStatus == eBankUIStatus.UpdateWithdraw ) )
		{
			if( !ctrlColculator.CanOpenQuitDialog() )
			{
				return false;
			}
		}

		if( currentStatus >= eBankUIStatus.InitFin )
		{
			return false;
		}

		return flg;
	}

	/// <summary>
	/// Called from the Init state and paired with the pop in BankUIStatusTerm.
	/// </summary>
	private void InitPhysicalButtonManager()
	{
		// ボタンの入力リストに挿入
		UICamera.PushInterface( this );
	}

	private void TermPhysicalButtonManager()
	{
		// ボタンの入力リストから削除
		UICamera.PopInterface( this );
	}
}
