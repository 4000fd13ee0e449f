//! バンク
using UnityEngine;

/// <summary>
/// 計算を行うことに特化したクラス
/// </summary>
public class CtrlColculator
{
	/// <summary>
	/// ステータス
	/// </summary>
	private enum eColculatorStatus
	{
		Init,				//初期化
		Start,				//計算開始
		InitMain,			//主画面生成
		UpdateMain,			//主画面更新
		TermMain,			//主画面
		OrverMessage,		//範囲オーバー通知
		CancelMessage,		//計算キャンセル
		InitOk,				//確認ウィンドウ生成
		UpdateOk,			//確認ウィンドウ更新
		TermOk,				//確認ウィンドウ破棄
		End,				//終了
		Term,				//完全破棄
		ReturnTopMenu,				// トップメニューへ戻る
	}
	//メンバ
	private iBankUI				piBankUI;				// インターフェイスポインタ
	/// <summary>
	/// The current step. Update dispatches on it on every call.
	/// </summary>
	private eColculatorStatus	mStatus;				//処理状態
	/// <summary>
	/// The step to take after TermMain has closed the main windows. It is always set together with
	/// mStatus = TermMain.
	/// </summary>
	private eColculatorStatus	mNextStatus;			//処理状態

	public CtrlColculator( iBankUI ibankUI )
	{
		piBankUI = ibankUI;
	}

	//各ステータスシーケンス処理
	public void Init()
	{
		// Empties the message list and resets the step, so the next Update starts again from the
		// opening prompt.
		piBankUI.mMsgNoList.Clear();
		piBankUI.mMsgNoList.TrimExcess();

		mStatus = eColculatorStatus.Init;
	}

	//! アップデート
	public eBankUIStatus Update()
	{
		// Steps that return true chain straight into the next step within the same call. Steps
		// that return false end the call, so the next step runs on a later Update. Only
		// ReturnTopMenu and Term return something other than None.
		bool IsLoop = true;
		eBankUIStatus IsReturn = eBankUIStatus.None;
		while ( IsLoop )
		{
			switch ( mStatus )
			{
				case eColculatorStatus.Init:
					IsLoop = StatusInit();
					break;

				case eColculatorStatus.Start:
					IsLoop = StatusStart();
					break;

				case eColculatorStatus.InitMain:
					IsLoop = StatusInitMain();
					break;

				case eColculatorStatus.UpdateMain:
					IsLoop = StatusUpdateMain();
					break;

				case eColculatorStatus.TermMain:
					IsLoop = StatusTermMain();
					break;

				case eColculatorStatus.OrverMessage:
					IsLoop = StatusOrverMessage();
					break;

				case eColculatorStatus.CancelMessage:
					IsLoop = StatusCancelMessage();
					break;

				case eColculatorStatus.InitOk:
					IsLoop = StatusInitOk();
					break;

				case eColculatorStatus.UpdateOk:
					IsLoop = StatusUpdateOk();
					break;

				case eColculatorStatus.TermOk:
					IsLoop = StatusTermOk();
					break;

				case eColculatorStatus.End:
					IsLoop = StatusEnd();
					break;

				// These two cases end the calculator and tell the caller which bank screen to go
				// to next.
				case eColculatorStatus.ReturnTopMenu:
					StatusTerm();
					IsReturn = eBankUIStatus.InitTopMenu;
					IsLoop = false;
					break;

				case eColculatorStatus.Term:
					StatusTerm();
					IsReturn = eBankUIStatus.InitFin;
					IsLoop = false;
					break;
			}
		}
		return IsReturn;
	}
	//! メッセージ用関数

	/// <summary>
	/// キャンセルメニューが開ける状態や否や
	/// </summary>
	/// <returns>開く</returns>
	public bool CanOpenQuitDialog()
	{
		// 計算機開始中
		if ( mStatus == eColculatorStatus.Start )
		{
			// True in the Start, OrverMessage, CancelMessage and UpdateOk steps and false in all
			// others, including while the calculator itself is on screen.
			return true;
		}

		// 計算機範囲オーバー中
		if ( mStatus == eColculatorStatus.OrverMessage )
		{
			return true;
		}

		// 計算機キャンセル中
		if ( mStatus == eColculatorStatus.CancelMessage )
		{
			return true;
		}

		// あずけた/ひき出した
		if ( mStatus == eColculatorStatus.UpdateOk )
		{
			return true;
		}

		return false;
	}

	//各ステータスシーケンス処理
	//! 初期化
	private bool StatusInit()
	{
		// Appends to the list rather than replacing it. A message queued by StatusOrverMessage is
		// therefore shown before this prompt.
		switch(piBankUI.BankMode)
		{
		case eBankMode.Deposit:
			piBankUI.mMsgNoList.Add( 11020 );
			// Tag 0 receives the bank balance for the deposit prompt, unless an over-limit notice in
			// front already holds the remaining room there. Withdrawal sets no tag here.
			if ( piBankUI.mMsgNoList.Count == 1 )
			{
				MessageWindowUtility.SetTagValue( 0, dq_main.SaveData.UserData.BankMoney );
			}
			break;
		case eBankMode.Withdraw:
			piBankUI.mMsgNoList.Add( 11030 );
			break;
		}
		// mMsgNo is the array that StatusStart actually shows.
		piBankUI.mMsgNo = piBankUI.mMsgNoList.ToArray();
		//次へ
		mStatus = eColculatorStatus.Start;
		return true;
	}

	//! 計算開始
	private bool StatusStart()
	{
		//メッセージ
		if ( MessageWindowUtility.MessageBox( piBankUI.mMsgNo, false, MessageWindow.Style.MessageClick, MessageWindow.Style.None, MessageWindow.Position.Upper, false, true, true ) == true )
		{
			//次へ
			mStatus = eColculatorStatus.InitMain;
		}
		// Returns false, so the box is polled once per Update until MessageBox reports true, and
		// the main screen opens on the following call.
		return false;
	}

	//! 主画面生成
	private bool StatusInitMain()
	{
		//GUI生成
		piBankUI.moneyWindow.Open(0);
		piBankUI.backCloseBtn.Open(0);

		//メインウィンドウを生成
		piBankUI.colculatorWindow.Init( piBankUI.BankMode );
		piBankUI.colculatorWindow.Open();
		// The calculator starts at zero each time it opens.
		piBankUI.colculatorWindow.SetDispMoney( 0 );

		//次へ
		mStatus = eColculatorStatus.UpdateMain;
		return false;
	}

	//! 主画面更新
	private bool StatusUpdateMain()
	{
		// Close leads to the cancel message and Back to the top menu. Both go through TermMain
		// first so the windows get closed.
		if ( piBankUI.backCloseBtn.PressBtn == nameShop.ePressCmnBtn.Close )
		{
			//次へ
			mNextStatus = eColculatorStatus.CancelMessage;
			mStatus = eColculatorStatus.TermMain;
		}
		else if ( piBankUI.backCloseBtn.PressBtn == nameShop.ePressCmnBtn.Back )
		{
			//トップメニューへ戻る
			mNextStatus = eColculatorStatus.ReturnTopMenu;
			mStatus = eColculatorStatus.TermMain;
		}
		else
		{
			//ボタンを押された
			switch( piBankUI.colculatorWindow.PressBtn )
			{
				case eBankColculatorPressBtn.Clear:
					piBankUI.colculatorWindow.SetDispMoney( 0 );
					break;

				// An over-limit amount goes to OrverMessage even when it is positive. A positive
				// amount within limits goes to InitOk, and zero leads to the cancel message.
				case eBankColculatorPressBtn.Fix:
					//所持金、容量を超えているかどうかでチェック
					if ( piBankUI.colculatorWindow.IsOverMoney() == true )
					{
						//オーバー
						mNextStatus = eColculatorStatus.OrverMessage;
						
					}
					else if ( piBankUI.colculatorWindow.GetDispMoney() > 0 )
					{
						//決定
						mNextStatus = eColculatorStatus.InitOk;
					}
					else
					{
						//値が無いので終了
						mNextStatus = eColculatorStatus.CancelMessage;
					}
					mStatus = eColculatorStatus.TermMain;
					break;

				case eBankColculatorPressBtn.None:
					break;
			}
		}

		return false;
	}

	//! 主画面破棄
	private bool StatusTermMain()
	{
		// Closes the calculator and the button bar but leaves moneyWindow open.
		piBankUI.colculatorWindow.Close();
		piBankUI.backCloseBtn.Close(0);

		//次へ
		mStatus = mNextStatus;
		return false;
	}	

	//! 範囲オーバー通知
	private bool StatusOrverMessage()
	{
		//メッセージを取得
		piBankUI.mMsgNoList.Clear();
		piBankUI.mMsgNoList.TrimExcess();
		switch(piBankUI.BankMode)
		{
			case eBankMode.Deposit:
				// The deposit over-limit message gets the remaining room as tag 0. Example: with a
				// bank balance of 99,999,000, the value is 999.
				piBankUI.mMsgNoList.Add( 11024 );
				//アズけられない額を
				MessageWindowUtility.SetTagValue( 0, GetSpaceMoney() );
				break;

			case eBankMode.Withdraw:
				piBankUI.mMsgNoList.Add( 11034 );
				break;
		}

		//次へ
		mStatus = eColculatorStatus.Init;
		// Returning to Init rebuilds the prompt with this notice in front, so the player sees the
		// limit message and then the calculator again.
		return false;
	}

	//! 確認ウィンドウ生成
	private bool StatusInitOk()
	{
		// mMsgNo is replaced by a one-element array holding the result message.
		piBankUI.mMsgNo = new int[1];
		piBankUI.mMsgNoList.Clear();
		piBankUI.mMsgNoList.TrimExcess();
		// The limit was already checked in StatusUpdateMain, so this step does no range check of
		// its own.
		int iConvert = piBankUI.colculatorWindow.GetDispMoney();
		CUserData userData = dq_main.SaveData.UserData;

		// Example: depositing 500 with 1,200 carried and 300 banked leaves 700 carried and 800
		// banked.
		switch(piBankUI.BankMode)
		{
		case eBankMode.Deposit:
			userData.BankMoney += iConvert;
			userData.Money 	   -= iConvert;
			piBankUI.mMsgNo[0]= 11023;//"お金を銀行に預けたよ。"
			break;
		
		case eBankMode.Withdraw:
			userData.BankMoney -= iConvert;
			userData.Money 	   += iConvert;
			piBankUI.mMsgNo[0]= 11035;
			break;
		}

		// Tag 0 carries the moved amount for the result message.
		MessageWindowUtility.SetTagValue( 0, iConvert );

		// Refreshes the money display after the balances change.
		piBankUI.moneyWindow.SetDispMoney();
		//次へ
		mStatus = eColculatorStatus.UpdateOk;
		return false;
	}

	//! 確認ウィンドウ更新
	private bool StatusUpdateOk()
	{
		//メッセージ
		if ( MessageWindowUtility.MessageBox( piBankUI.mMsgNo, false, MessageWindow.Style.MessageClick, MessageWindow.Style.None, MessageWindow.Position.Upper, true, true, true ) == true )
		{
			//次へ
			mStatus = eColculatorStatus.TermOk;
		}
		// Like StatusStart, this is polled each Update until the result box reports done.
		return false;
	}

	//!確認ウィンドウ破棄
	private bool StatusTermOk()
	{
		//次へ
		mStatus = eColculatorStatus.End;
		return false;
	}

	//! 計算キャンセル
	private bool StatusCancelMessage()
	{
		//メッセージを取得
		piBankUI.mMsgNoList.Clear();
		piBankUI.mMsgNoList.TrimExcess();
		//預ける/お金を引き出すをやめたよ。
		piBankUI.mMsgNoList.Add( 11033 );

		//次へ
		mStatus = eColculatorStatus.End;
		// Goes straight to End, which closes the calculator and finishes with InitFin.
		return false;
	}

	//! 終了
	private bool StatusEnd()
	{
		//計算機を終了
		piBankUI.colculatorWindow.Close();

		//次へ
		mStatus = eColculatorStatus.Term;
		// Returns true so Term is handled in the same Update call, which returns InitFin at once.
		return true;
	}

	private bool StatusTerm()
	{
		return false;
	}

	//破棄
	public void Term()
	{
	}

	// ---------

	// スペースがどれだけあるか取得(iBankUI_TopMenu.csと同じ)
	private int GetSpaceMoney()
	{
		int Val = 0;

		// Room left under the 99,999,999 cap, based on the bank balance for deposits and on
		// carried money for withdrawals. Example: 1,234 carried during a withdrawal gives
		// 99,998,765.
		if(piBankUI.BankMode == eBankMode.Deposit)
					    // 	                   "99,999,999"
			Val = 99999999 - dq_main.SaveData.UserData.BankMoney;
		else if(piBankUI.BankMode == eBankMode.Withdraw)
			Val = 99999999 - dq_main.SaveData.UserData.Money;

		return Val;
	}
}
