/// <summary>
/// Runs the player-name entry sequence as a state machine that the caller advances by calling
/// Update repeatedly. Init resets the save data, map number and scenario bit 21, then Update moves
/// mStatus from an opening message to the input window. Deciding a name leads either to a
/// prohibited-word message that returns to input, or to a Yes/No confirmation whose Yes leaves with
/// RestartWithCreateMode. The close button leaves with RestartWithContinueMode. Each Status method
/// returns whether Update should run the next state in the same call, meStep splits each message
/// state into setup and polling, and the Term states copy mNextStatus into mStatus.
/// </summary>
public class CtrlNameInput
{
	// ローカル情報
	private eNameStatus mStatus;
	/// <summary>
	/// Exit target picked by an Update state and applied by the following Term state.
	/// </summary>
	private eNameStatus mNextStatus;
	/// <summary>
	/// Sub-step of the message states: Init sets the message and moves to Update, and Update polls
	/// until the box closes, then resets to Init for the next message state.
	/// </summary>
	private eStep meStep;
	private int mMsgNo;

	private iNameInputWindow mpNameWindow;
	private iCloseBtnWindow mpCloseBtn;

	/// <summary>
	/// Name read on decide; inserted as tag 0 into the prohibited-word and confirmation messages.
	/// </summary>
	private string mStrName;
	/// <summary>
	/// When false, StatusInit skips mpNameWindow.Init; the confirmation's non-Yes answer passes
	/// false.
	/// </summary>
	private bool mIsInitInputWindow;

	public CtrlNameInput(
		iNameInputWindow nameWindow,
		iCloseBtnWindow closeBtn
		)
	{
		mpNameWindow = nameWindow;
		mpCloseBtn = closeBtn;
	}

	public void Init(eNameStatus begStatus = eNameStatus.Init, bool is_init_input_window = true)
	{
		mStatus = begStatus;

		// The game save data is reset and given the BEGIN preset on every call, including the
		// rerun after the confirmation is declined.
		dq_main.SaveData.Initialize();
		savedata.SaveDataCtrl(dq_main.SaveData, SVCTRL_PRESET.BEGIN);

		dq_mapjump.SetMainMapNo(0);

		CScenario scenario = dq_main.SaveData.Scenario;
		scenario.SetBitFlag(21, true);

		// meStep must start at Init so the first message state sets mMsgNo before it polls.
		meStep = eStep.Init;
		mIsInitInputWindow = is_init_input_window;
	}

	public CtrlAdventure.eAdventureStatus Update()
	{
		// Keeps running states while they return true, so instant states chain within one call.
		// Example: after Init, one call runs StatusInit, then the Init step of Start (message
		// 330), then polls that message once and stops.
		bool isLoop = true;
		CtrlAdventure.eAdventureStatus returnStatus = CtrlAdventure.eAdventureStatus.None;
		while (isLoop)
		{
			switch (mStatus)
			{
				case eNameStatus.Init:
					isLoop = StatusInit(mIsInitInputWindow);
					break;
				case eNameStatus.Start:
					isLoop = StatusStart();
					break;
				case eNameStatus.InitInput:
					isLoop = StatusInitInput();
					break;
				case eNameStatus.UpdateInput:
					isLoop = StatusUpdateInput();
					break;
				case eNameStatus.TermInput:
					isLoop = StatusTermInput();
					break;
				case eNameStatus.InitProhibitWord:
					isLoop = StatusInitProhibitWord();
					break;
				case eNameStatus.UpdateProhibitWord:
					isLoop = StatusUpdateProhibitWord();
					break;
				case eNameStatus.TermProhibitWord:
					isLoop = StatusTermProhibitWord();
					break;
				case eNameStatus.InitAdventureCreate:
					isLoop = StatusInitAdventureCreate();
					break;
				case eNameStatus.UpdateAdventureCreate:
					isLoop = StatusUpdateAdventureCreate();
					break;
				case eNameStatus.TermAdventureCreate:
					isLoop = StatusTermAdventureCreate();
					break;
				case eNameStatus.ReturnTopMenu:
					// mStatus stays on this Return state, so later calls repeat End and the same
					// result until Init is called again.
					End();
					returnStatus = CtrlAdventure.eAdventureStatus.RestartWithContinueMode;
					isLoop = false;
					break;
				case eNameStatus.ReturnAdventureCreate:
					End();
					returnStatus = CtrlAdventure.eAdventureStatus.RestartWithCreateMode;
					isLoop = false;
					break;
				case eNameStatus.ReturnEnd:
					End();
					returnStatus = CtrlAdventure.eAdventureStatus.ReturnEnd;
					isLoop = false;
					break;
				// An unknown status stops the loop and returns None.
				default:
					isLoop = false;
					break;
			}
		}

		return returnStatus;
	}

	public void OnClickPhysicalBackButton()
	{
		// The back button only answers the two-choice confirmation, by pressing its button 1 while
		// that message is waiting.
		if (mStatus == eNameStatus.UpdateAdventureCreate
		 && meStep == eStep.Update)
		{
			MessageWindow messageWindow	= MessageWindowManager.Instance.Controller.WindowControl;
			if (messageWindow != null
			 && messageWindow.WindowStyle == MessageWindow.Style.MessageWithSelect2)
			{
				messageWindow.CallInputButton1();
			}
		}
	}

	public bool CanOpenQuitDialog()
	{
		if (mStatus == eNameStatus.Start)
		{
			// A quit dialog is allowed only while the opening or the prohibited-word message is
			// up, not during typing or the confirmation.
			return true;
		}
		
		if (mStatus == eNameStatus.UpdateProhibitWord)
		{
			return true;
		}

		return false;
	}

	#region // 状態遷移処理
	private bool StatusInit(bool is_init_input_window)
	{
		if (is_init_input_window)
		{
			mpNameWindow.Init(iNameInputWindow.eMode.Player);
		}
		
		// The window is shown disabled so it takes no input under the opening message;
		// StatusInitInput enables it.
		mpNameWindow.SetEnable(false);
		mpNameWindow.Open();

		// 名前入力状態へ遷移
		mStatus = eNameStatus.Start;

		return true;
	}

	private bool StatusStart()
	{
		bool isLoop = false;

		#region 名前入力へ入ったときの文章
		switch (meStep)
		{
			case eStep.Init: 
				mMsgNo = 330;
				meStep = eStep.Update;
				// Returning true lets the Update step poll MessageBox in the same pass.
				isLoop = true;
				break;
			case eStep.Update :
				// MessageBox returns true once the click-through message ends; only then does
				// input begin.
				if (MessageWindowUtility.MessageBox(mMsgNo, false, MessageWindow.Style.MessageClick))
				{
					mStatus = eNameStatus.InitInput;
					meStep = eStep.Init;
				}
				break;
			case eStep.Term: break;
		}
		#endregion

		return isLoop;
	}
	
	private bool StatusInitInput()
	{
		mpCloseBtn.Open(0);
		mpNameWindow.SetEnable(true);
		mpNameWindow.Open();
		mpNameWindow.SetButtonState();

		mStatus = eNameStatus.UpdateInput;
		// Returns false, so button presses are first checked on the next call.
		return false;
	}

	private bool StatusUpdateInput()
	{
		//「つぎへ」を押下した
		if (mpCloseBtn.PressBtn == nameShop.ePressCmnBtn.Close)
		{
			mNextStatus = eNameStatus.ReturnTopMenu;
			mStatus = eNameStatus.TermInput;
		}
		//「けってい」を押下した
		else if (mpNameWindow.PressBtn == eNameInputPressBtn.DesideBtn)
		{
			// A true prohibited-word result goes to the warning; SetDesideName commits the name
			// only when the check passes.
			mpNameWindow.GetName(ref mStrName);

			if (mpNameWindow.IsCheckProhibitWord(iNameInputWindow.eWordCheckType.KINSHI))
			{
				mNextStatus = eNameStatus.InitProhibitWord;
				mStatus = eNameStatus.TermInput;
			}
			else
			{
				mpNameWindow.SetDesideName();
				mNextStatus = eNameStatus.InitAdventureCreate;
				mStatus = eNameStatus.TermInput;
			}
		}


		return false;
	}

	private bool StatusTermInput()
	{
		// Term states end the call, so the chosen next state runs on the following Update.
		mStatus = mNextStatus;
		return false;
	}

	private bool StatusInitProhibitWord()
	{
		// Disabling the window and hiding the close button keeps both from being pressed while the
		// warning shows.
		mpNameWindow.SetEnable(false);
		mpCloseBtn.Close(0);
		mStatus = eNameStatus.UpdateProhibitWord;
		return false;
	}

	private bool StatusUpdateProhibitWord()
	{
		bool isLoop = false;
		
		#region 入力禁止な文字列が入ったときの文章
		switch (meStep)
		{
			case eStep.Init:
				mMsgNo = 331;
				MessageWindowUtility.SetTagString(0,  mStrName);
				meStep = eStep.Update;
				isLoop = true;
				break;
			case eStep.Update :
				if (MessageWindowUtility.MessageBox(mMsgNo, false, MessageWindow.Style.MessageClick))
				{
					// The flow returns to InitInput, which re-enables and reopens the window and
					// close button.
					mNextStatus = eNameStatus.InitInput;
					mStatus = eNameStatus.TermProhibitWord;
					meStep = eStep.Init;
				}
				break;
			case eStep.Term: break;
		}
		#endregion

		return isLoop;
	}

	private bool StatusTermProhibitWord()
	{
		mStatus = mNextStatus;
		return false;
	}

	private bool StatusInitAdventureCreate()
	{
		mpNameWindow.Close();
		mpCloseBtn.Close(0);
		mStatus = eNameStatus.UpdateAdventureCreate;
		return false;
	}
	
	private bool StatusUpdateAdventureCreate()
	{
		bool isLoop = false;

		switch(meStep)
		{
			case eStep.Init:
			{
				mMsgNo = 309;
				MessageWindowUtility.SetTagString(0, mStrName);
				meStep = eStep.Update;
				isLoop = true;
				break;
			}
			case eStep.Update:
			{
				if(MessageWindowUtility.MessageBox(mMsgNo, false, MessageWindow.Style.MessageWithSelect2))
				{
					// A non-Yes answer reruns Init, resetting the save data again and restarting
					// at the opening message. On both answers ReturnCord becomes CREATE and meStep
					// resets.
					if(MessageWindowUtility.GetMessageBoxResult() == MessageWindowUtility.InputResult.Yes)
					{
						mNextStatus = eNameStatus.ReturnAdventureCreate;
						mStatus = eNameStatus.TermAdventureCreate;
					}
					else
					{
						Init(eNameStatus.Init, false);
					}
					var ins = TitleGUIManager.Instance;
					ins.ReturnCord = eTitleUIReturnCord.CREATE;
					meStep = eStep.Init;
				}
				break;
			}
			case eStep.Term: break;
		}
		
		return isLoop;
	}

	private bool StatusTermAdventureCreate()
	{
		mStatus = mNextStatus;
		return false;
	}

	private void End()
	{
		// Closes the name window, the close button and the message window before a result is
		// returned.
		mpNameWindow.Close();
		mpCloseBtn.Close(0);
		MessageWindowUtility.Close();
	}

	#endregion

	#region // クラス定義
	public enum eNameStatus
	{
		Init,						// 初期化
		Start,						// スタート
		InitInput,					// 名前入力処理
		UpdateInput,
		TermInput,
		InitProhibitWord,			// 使用不可能単語処理
		UpdateProhibitWord,
		TermProhibitWord,
		InitAdventureCreate,		// 「冒険をつくろう」問い合わせ
		UpdateAdventureCreate,		
		TermAdventureCreate,		
		ReturnTopMenu,				// トップメニューへ戻る
		ReturnAdventureCreate,		// 「冒険をつくろう」へ戻る
		ReturnEnd,
	}
	
	private enum eStep
	{
		Init,
		Update,
		Term,
	}
	#endregion
}
