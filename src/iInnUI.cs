/*
 * Drives the inn screen as a per-frame state machine. Start prices the visit from living party
 * members and hides the field GUI. UpdateStatus then dispatches the current status to its handler
 * and applies the status that handler requested. The normal path loads the menu, money window and
 * close button, greets, waits for Stay, Rest or Close, checks gold and runs CtrlRest. When the
 * shop mode is 52 or above, it instead plays a jingle, restarts scene music and characters, and
 * fades in. All branches lead to Close, Destroy and Term, which restore the field GUI and destroy
 * the object.
 */
using UnityEngine;

[ExecuteInEditMode]
public class iInnUI : StateFlowBaseTemplate<iInnUI, eInnUIStatus>, IControlPhysicalButton, IPhysicalBackButton
{
	/// <summary>
	/// Offsets added to 10000 to form message numbers; for example, MONEY_SHORT gives 10040 and BYE
	/// gives 10041.
	/// </summary>
	public enum eMES_NO
	{
		INTRO_DAY1 = 0, 
		INTRO_NIGHT1, 
		INTRO_DAY2 = 10, 
		INTRO_NIGHT2, 
		REST = 20, 
		STAYED = 30, 
		RESTED, 
		MONEY_SHORT = 40, 
		BYE = 41, 
	}
	
	/// <summary>
	/// Chooses the closing message; Thankyou is 0, so it holds unless the close button sets
	/// Goodbye.
	/// </summary>
	private enum eFinMode
	{
		Thankyou = 0,
		Goodbye
	}

	public const float FADE_TIME = 0.5f;

	public iInnTopMenu topMenu;
	public iCloseBtnWindow closeBtn;
	public iMoneyWindow moneyWindow;

	nameShop.ShopCharTab charTab;
	eInnUIStatus nxtInnStatus;

	/// <summary>
	/// Static, so the value carries over between inn instances; only UpdateTopMenu assigns it.
	/// </summary>
	static eInnMode innMode;
	eFinMode finMode;

	dqCScene pScene;
	dqCScene.NOW_SCN timeBand;

	CtrlRest ctrlRest;

	int innId;
	dq_shop.INN_DATA innData;
	/// <summary>
	/// Price per person times the number of members with HP above zero.
	/// </summary>
	int innMoneyAll;

	/// <summary>
	/// Message numbers handed to MessageBox; each stage replaces the contents, and InitFin
	/// reallocates the array with one element.
	/// </summary>
	int[] mMsgNo;

	void Awake()
	{
		InitInstance(this);

		charTab = new nameShop.ShopCharTab();
		ctrlRest = new CtrlRest();
	}

	void Start()
	{
		innId = dq_shop.shop_menu_info.id;
		innData = dq_shop.GetInnData(innId);

		int num = user_param.CheckNowPartyExistNum();
		int inn_num = 0;
		CUserData user_data = dq_main.SaveData.UserData;
		// For example, with 4 members, one at 0 HP, and a price of 10 gold, inn_num is 3 and the
		// total is 30.
		for(int i=0; i<num; ++i)
		{
			if(0 < user_data.GetHpNowEasy(i)) ++inn_num;
		}
		innMoneyAll = innData.GetGold() * inn_num;

		currentStatus = eInnUIStatus.Init;
		updateStatus = true;

		FieldGUIManager.Get().HideRequest(FieldGUIManager.HideRequestPatturn.HideAll);

        //ﾌﾟﾚｲﾔｰ訪問時の世界の状態を取得
        pScene = dq_main.GetActiveScene();
		// Captured once here and passed to every topMenu.Open call.
		timeBand = (dqCScene.NOW_SCN)pScene.GetNowTimeBand();

		TalkMsgManager.Init(TalkMsgManager.PlaceID.Shop);
	}

	protected override void UpdateStatus()
	{
		switch(currentStatus)
		{
			case eInnUIStatus.Init: InnUIStatusInit(); break;
			case eInnUIStatus.Load: InnUIStatusLoad(); break;
			case eInnUIStatus.Create: InnUIStatusCreate(); break;
			case eInnUIStatus.InitBegin: InnUIStatusInitBegin(); break;
			case eInnUIStatus.UpdateBegin: InnUIStatusUpdateBegin(); break;
			case eInnUIStatus.TermBegin: InnUIStatusTermBegin(); break;
			case eInnUIStatus.InitTopMenu: InnUIStatusInitTopMenu(); break;
			case eInnUIStatus.UpdateTopMenu: InnUIStatusUpdateTopMenu(); break;
			case eInnUIStatus.TermTopMenu: InnUIStatusTermTopMenu(); break;
			case eInnUIStatus.InitCheckMoney: InnUIStatusInitCheckMoney(); break;
			case eInnUIStatus.UpdateCheckMoney: InnUIStatusUpdateCheckMoney(); break;
			case eInnUIStatus.TermCheckMoney: InnUIStatusTermCheckMoney(); break;
			case eInnUIStatus.InitStay: InnUIStatusInitStay(); break;
			case eInnUIStatus.UpdateStay: InnUIStatusUpdateStay(); break;
			case eInnUIStatus.TermStay: InnUIStatusTermStay(); break;
			case eInnUIStatus.InitRest: InnUIStatusInitRest(); break;
			case eInnUIStatus.UpdateRest: InnUIStatusUpdateRest(); break;
			case eInnUIStatus.TermRest: InnUIStatusTermRest(); break;
			case eInnUIStatus.InitMePlay: InnUIStatusInitMePlay(); break;
			case eInnUIStatus.UpdateMePlay: InnUIStatusUpdateMePlay(); break;
			case eInnUIStatus.TermMePlay: InnUIStatusTermMePlay(); break;
			case eInnUIStatus.InitFadeIn: InnUIStatusInitFadeIn(); break;
			case eInnUIStatus.UpdateFadeIn: InnUIStatusUpdateFadeIn(); break;
			case eInnUIStatus.TermFadeIn: InnUIStatusTermFadeIn(); break;
			case eInnUIStatus.InitFin: InnUIStatusInitFin(); break;
			case eInnUIStatus.UpdateFin: InnUIStatusUpdateFin(); break;
			case eInnUIStatus.TermFin: InnUIStatusTermFin(); break;
			case eInnUIStatus.Close: InnUIStatusClose(); break;
			case eInnUIStatus.Destroy: InnUIStatusDestroy(); break;
			case eInnUIStatus.Term: InnUIStatusTerm(); break;
		}
		// Handlers only request a status; it is applied here after dispatch, so a handler that
		// requests none runs again on the next update.
		ChangeNextStatus();
	}

	private void InnUIStatusInit()
	{
		InitPhysicalButtonManager();

		// キャプチャビューを有効にします.
		UnityEngine.Camera camera = App.cameraManager.GetActiveUnityCamera();
		// The capture view stays enabled until Term disables it.
		App.captureNGUI.Enable(camera,false);

		SetNextStatus(eInnUIStatus.Load);
	}

	private void InnUIStatusLoad()
	{
		// Below mode 52 the full menu is shown; from 52 upward, loading is skipped and control
		// goes straight to the jingle and fade-in branch.
		if(dq_shop.shop_menu_info.now_mode < 52) {
		topMenu.Load();
		moneyWindow.Load();
		closeBtn.Load();
		SetNextStatus(eInnUIStatus.Create);
		} else {
			SetNextStatus(eInnUIStatus.InitMePlay);
		}
	}

	private void InnUIStatusCreate()
	{
		// Returning leaves the status at Create, so this waits across frames until all three
		// report loaded.
		if (!topMenu.IsLoaded) return;
		if (!moneyWindow.IsLoaded) return;
		if (!closeBtn.IsLoaded) return;

		topMenu.CreateStart();
		moneyWindow.CreateStart();
		closeBtn.CreateStart();

		// Spins within the same call until each window reports it was created.
		while(!topMenu.IsCreateWindow){;}
		while(!moneyWindow.IsCreateWindow){;}
		while(!closeBtn.IsCreateWindow){;}

		SetNextStatus(eInnUIStatus.InitBegin);
	}

	private void InnUIStatusInitBegin()
	{
		mMsgNo = new int[2];

		// people equal to 0 selects messages 10000 and 10010; any other value selects 10001 and
		// 10011.
		if(dq_shop.shop_menu_info.people == 0)
		{
			mMsgNo[0] = 10000;
			mMsgNo[1] = 10010;
		}
		else
		{
			mMsgNo[0] = 10001;
			mMsgNo[1] = 10011;
		}

		// Puts the total price into tag 0 for the greeting text.
		MessageWindowUtility.SetTagValue(0, innMoneyAll);

		SetNextStatus(eInnUIStatus.UpdateBegin);
	}

	private void InnUIStatusUpdateBegin()
	{
		if(MessageWindowUtility.MessageBox(
			mMsgNo,
			false,
			MessageWindow.Style.MessageClick,
			MessageWindow.Style.Message,
			position:MessageWindow.Position.Upper,
			false,
			true,
			true))
		{
			SetNextStatus(eInnUIStatus.TermBegin);
		}
		else
		{
            // While the greeting is still running, a click on message index 1 opens the money
            // window, top menu and character tab early; InitTopMenu opens them again.
            if (MessageWindowUtility.IsMessageClick(1))
            {
                moneyWindow.Open();
                topMenu.Open(timeBand);
                charTab.Open();
            }
        }
	}

	private void InnUIStatusTermBegin()
	{
		SetNextStatus(eInnUIStatus.InitTopMenu);
	}


	private void InnUIStatusInitTopMenu()
	{
		moneyWindow.Open();
		topMenu.Open(timeBand);
        moneyWindow.SetAutoFlg(false);
		closeBtn.Open();
		charTab.Open();

		SetNextStatus(eInnUIStatus.UpdateTopMenu);
	}

	private void InnUIStatusUpdateTopMenu()
	{
		// The close button is checked first, so it wins if a menu button is pressed in the same
		// update.
		if(closeBtn.PressBtn == nameShop.ePressCmnBtn.Close)
		{
			finMode = eFinMode.Goodbye;
			// TermTopMenu closes the menus and then jumps to this stored status.
			nxtInnStatus = eInnUIStatus.InitFin;
			SetNextStatus(eInnUIStatus.TermTopMenu);
		}
		else if(topMenu.PressBtn == eInnPressBtn.Stay)
		{
			innMode = eInnMode.Stay;
			nxtInnStatus = eInnUIStatus.InitCheckMoney;
			SetNextStatus(eInnUIStatus.TermTopMenu);
		}
		else if(topMenu.PressBtn == eInnPressBtn.Rest)
		{
			innMode = eInnMode.Rest;
			nxtInnStatus = eInnUIStatus.InitCheckMoney;
			SetNextStatus(eInnUIStatus.TermTopMenu);
		}
	}

	private void InnUIStatusTermTopMenu()
	{
		topMenu.Close();
		closeBtn.Close();
		charTab.Close();

		SetNextStatus(nxtInnStatus);
	}

	private void InnUIStatusInitCheckMoney()
	{
		// With enough gold, the mode picks Stay or Rest; otherwise messages 10040 and 10041 are
		// shown and the flow goes to Close.
		if(user_param.GetPartyMoney() >= innMoneyAll)
		{
			if(innMode == eInnMode.Stay)
			{
				SetNextStatus(eInnUIStatus.InitStay);
			}
			else
			{
				SetNextStatus(eInnUIStatus.InitRest);
			}
		}
		else
		{
			mMsgNo[0] = 10000 + (int)eMES_NO.MONEY_SHORT;
			mMsgNo[1] = 10000 + (int)eMES_NO.BYE;
			SetNextStatus(eInnUIStatus.UpdateCheckMoney);
		}
	}

	private void InnUIStatusUpdateCheckMoney()
	{
		if(MessageWindowUtility.MessageBox(
			mMsgNo,
			false,
			MessageWindow.Style.MessageClick,
			MessageWindow.Style.None,
			position:MessageWindow.Position.Upper,
			false,
			true,
			true))
		{
			SetNextStatus(eInnUIStatus.TermCheckMoney);
		}
	}

	private void InnUIStatusTermCheckMoney()
	{
		SetNextStatus(eInnUIStatus.Close);
	}

	private void InnUIStatusInitStay()
	{
		// The money window stays open; ctrlRest receives the mode and the total price, and its
		// Update returns true when it has finished.
		topMenu.Close();
		closeBtn.Close();
		charTab.Close();

		ctrlRest.Init(eInnMode.Stay, innMoneyAll);

		SetNextStatus(eInnUIStatus.UpdateStay);
	}

	private void InnUIStatusUpdateStay()
	{
		if(ctrlRest.Update())
		{
			SetNextStatus(eInnUIStatus.TermStay);
		}
	}

	private void InnUIStatusTermStay()
	{
		SetNextStatus(eInnUIStatus.Close);
	}

	private void InnUIStatusInitRest()
	{
		topMenu.Close();
		closeBtn.Close();
		charTab.Close();

		ctrlRest.Init(eInnMode.Rest, innMoneyAll);

		SetNextStatus(eInnUIStatus.UpdateRest);
	}

	private void InnUIStatusUpdateRest()
	{
		if(ctrlRest.Update())
		{
			SetNextStatus(eInnUIStatus.TermRest);
		}
	}

	private void InnUIStatusTermRest()
	{
		SetNextStatus(eInnUIStatus.Close);
	}

	private void InnUIStatusInitMePlay()
	{
		// Returns until the stream fade-out has completed, then starts the jingle once.
		if(!snd_strm.AfterFadeOutWait()) return;

		GUISound.PlayMe(52, true);

		SetNextStatus(eInnUIStatus.UpdateMePlay);
	}

	private void InnUIStatusUpdateMePlay()
	{
		// MonitorMe turning false means the jingle has ended.
		if(!GUISound.MonitorMe())
		{
			SetNextStatus(eInnUIStatus.TermMePlay);
		}
	}

	private void InnUIStatusTermMePlay()
	{
		SetNextStatus(eInnUIStatus.InitFadeIn);
	}

	private void InnUIStatusInitFadeIn()
	{
		pScene.PlayBGM(0);
		pScene.PlayEnvBGM(0);

		// Checks character slots 64 to 95 (32 slots) and reactivates each one whose status has the
		// LOAD bit set.
		for(int i=64; i<96; ++i)
		{
			if((pScene.GetStatus(SCNID.CHARA, i) & SCN_ST.LOAD) != 0)
			{
				pScene.SetActive(SCNID.CHARA, i);
			}
		}
		
		// フィールドBGMフェードイン
		dq_menu.GetCmdEnvInfo().GetScene().FadeIn(1);
		
		// Brightness goes from 0 to 1 over FADE_TIME (0.5 s); UpdateFadeIn advances it each frame
		// until it stops fading.
		FadeBrightness.Start(0.0f, 1.0f, FADE_TIME);
		
		SetNextStatus(eInnUIStatus.UpdateFadeIn);
	}
	
	private void InnUIStatusUpdateFadeIn()
	{
		FadeBrightness.Update();
		
		if(!FadeBrightness.IsFading())
		{
			SetNextStatus(eInnUIStatus.TermFadeIn);
		}
	}
	
	private void InnUIStatusTermFadeIn()
	{
		SetNextStatus(eInnUIStatus.InitFin);
	}

	private void InnUIStatusInitFin()
	{
		moneyWindow.Close();
		charTab.Close();

		mMsgNo = new int[1];

		// Thankyou picks 10031 after Rest or 10030 after Stay; Goodbye picks 10041.
		switch(finMode)
		{
			case eFinMode.Thankyou:
				switch(innMode)
				{
					case eInnMode.Rest: mMsgNo[0] = 10000 + (int)eMES_NO.RESTED; break;
					case eInnMode.Stay: mMsgNo[0] = 10000 + (int)eMES_NO.STAYED; break;
				}
			break;
			case eFinMode.Goodbye:
				mMsgNo[0] = 10000 + (int)eMES_NO.BYE;
			break;
		}

		SetNextStatus(eInnUIStatus.UpdateFin);
	}

	private void InnUIStatusUpdateFin()
	{
		if(MessageWindowUtility.MessageBox(
			mMsgNo,
			false,
			MessageWindow.Style.MessageClick,
			MessageWindow.Style.None,
			position:MessageWindow.Position.Upper,
			false,
			true,
			true))
		{
			SetNextStatus(eInnUIStatus.TermFin);
		}
	}

	private void InnUIStatusTermFin()
	{
		SetNextStatus(eInnUIStatus.Close);
	}

	private void InnUIStatusClose()
	{
		closeBtn.Close();
		topMenu.Close();

		charTab.Close();

		SetNextStatus(eInnUIStatus.Destroy);
	}

	private void InnUIStatusDestroy()
	{
		// Teardown waits until no window is moving, destroys all three, then spins until each
		// reports no window.
		if(closeBtn.IsMove) return;
		if(topMenu.IsMove) return;
		if(moneyWindow.IsMove) return;

		closeBtn.Destroy();
		topMenu.Destroy();
		moneyWindow.Destroy();

		while(closeBtn.IsCreateWindow){;}
		while(topMenu.IsCreateWindow){;}
		while(moneyWindow.IsCreateWindow){;}

		SetNextStatus(eInnUIStatus.Term);
	}

	private void InnUIStatusTerm()
	{
		// Restores everything hidden in Start, hides the talk group, and releases the capture
		// view, talk manager and button interface.
		FieldGUIManager.Get().RestoreRequest(FieldGUIManager.HideRequestPatturn.HideAll);
		FieldGUIManager.Get().HideRequest(FieldGUIManager.HideRequestPatturn.Talk);

		NGUITools.Destroy(gameObject);

		// キャプチャビューを解除します.
		App.captureNGUI.Disable();

		TalkMsgManager.Exit();

		TermPhysicalButtonManager();
	}

	/// <summary>
	/// Raises the click physical back button event.
	/// </summary>
	public void OnClickPhysicalBackButton()
	{
		UIDebug.Log("Press Physical BackButton.");
	}

	/// <summary>
	/// Called when this instance can open quit dialog.
	/// </summary>
	public bool CanOpenQuitDialog()
	{
		bool can_open = true;

		// Refuses while the close button is open or moving, or during Stay or Rest if ctrlRest
		// refuses.
		if(closeBtn.IsOpen || closeBtn.IsMove)
		{
			return false;
		}

		if(currentStatus == eInnUIStatus.UpdateStay || currentStatus == eInnUIStatus.UpdateRest)
		{
			if(!ctrlRest.CanOpenQuitDialog())
			{
				return false;
			}
		}

		// Also refuses for any status whose numeric value is at or beyond Close.
		if((int)currentStatus >= (int)eInnUIStatus.Close)
		{
			return false;
		}

		return can_open;
	}

	private void InitPhysicalButtonManager()
	{
		// Paired with the PopInterface in TermPhysicalButtonManager, which Term calls.
		UICamera.PushInterface(this);
	}

	private void TermPhysicalButtonManager()
	{
		UICamera.PopInterface(this);
	}

}
