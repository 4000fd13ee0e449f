/*
 * Runs the church treatment menu as a per-frame state machine that charges a fee to revive, cure
 * poison or lift a curse for one party member. The owner calls Init with a treatment kind, then
 * calls Update once per frame. Update runs the handler for the current treatStatus, and each
 * handler does its work and sets the next status. Choosing a member leads to a fee confirmation, a
 * money check, the jingle and effect, then a money count-up. Backing out or refusing goes through
 * a message instead. Update returns None until the Term status returns termStatus to the caller.
 */
using UnityEngine;
using nsChurch;

public class ChurchCtrlTreat
{
	public	ChurchUI					pChurchUI;
	public	ChurchTreatWindow			pTreatWindow;
	public	ChurchTitleWindow			pTitleWindow;
	public	ChurchTopExpWindow			pTopExpWindow;
	public	ChurchMoneyWindow			pMoneyWindow;
	public	FieldBackCloseButtonWindow	pBackCloseBtn;

	/// <summary>
	/// Used to reset brightness on Init and Term and to fade the background behind message windows.
	/// </summary>
	private	ColorChanger				pColorChanger;
	
	/// <summary>
	/// Selects the fee formula in CalcPayGold, the message offsets added to msgPriestID, and the
	/// effect applied in Treat.
	/// </summary>
	public	enum eTreatKind
	{
		Death,
		Poison,
		Curse,
	}
	
	private	eTreatKind	treatKind;
	
	/// <summary>
	/// Most steps come as Init/Update/Term triples. Update runs exactly one handler per call, so
	/// each status change takes effect on the next frame.
	/// </summary>
	private	enum eTreatStatus
	{
		Init,
	    InitSelectChar,
		UpdateSelectChar,
		TermSelectChar,
		InitSelectCharBack,
		UpdateSelectCharBack,
		TermSelectCharBack,
		InitCheckPayGold,
		PreUpdateCheckPayGold,
		UpdateCheckPayGold,
		TermCheckPayGold,
		InitTreatMessage,
		UpdateTreatMessage,
		TermTreatMessage,
		InitDispMoney,
		UpdateDispMoney,
		TermDispMoney,
		InitNotPayGold,
		UpdateNotPayGold,
		TermNotPayGold,
		Term,
    }
	
	private eTreatStatus	treatStatus;
	/// <summary>
	/// Set before the machine reaches Term, because Term hands this value back to the caller.
	/// Selection-back, money display and refusal all set InitTopMenu.
	/// </summary>
	private	eChurchUIStatus	termStatus;
	
	/// <summary>
	/// Party slot 0–3 chosen from the list. It stays -1 from Init until a button is pressed.
	/// </summary>
	private	int			treatOrder;
	private	int			payGold;
	/// <summary>
	/// Fee per party slot, indexed like treatOrder and filled by CalcPayGoldParty.
	/// </summary>
	private	int[]		payGoldArray;
	
	/// <summary>
	/// Two phases of TreatStatusUpdateTreatMessage: Beg marks that audio was paused and the first
	/// timer started, End marks that the jingle has started.
	/// </summary>
	private	bool	healBegFlag;
	private	bool	healEndFlag;
	
	/// <summary>
	/// Times come from Time.realtimeSinceStartup. waitMeSecBeg is set once per treatment, and both
	/// waits of 0.85 and 3.05 seconds are measured from it.
	/// </summary>
	private	float	waitMeSec;
	private	float	waitMeSecBeg;
	private	float	waitMeSecCur;
	
	private	int		priestType;
	private	int		msgPriestID;
	
	public ChurchCtrlTreat(
		ChurchUI				churchUI,
		ChurchTreatWindow		treatWindow,
		ChurchTopExpWindow		topExpWindow,
		ChurchTitleWindow		titleWindow,
		ChurchMoneyWindow		moneyWindow,
		FieldBackCloseButtonWindow	backCloseBtn,
		int						argPriestType,
		int						argMsgPriestID,
		ColorChanger			colorChanger)
	{
		pChurchUI     = churchUI;
		pTreatWindow  = treatWindow;
		pTopExpWindow = topExpWindow;
		pTitleWindow  = titleWindow;
		pMoneyWindow  = moneyWindow;
		pBackCloseBtn = backCloseBtn;
		priestType    = argPriestType;
		msgPriestID	  = argMsgPriestID;
		pColorChanger = colorChanger;
		// Four entries, matching the four-slot loops used throughout.
		payGoldArray  = new int[4];
	}
	
	public void Init(eTreatKind kind)
	{
		treatKind   = kind;
		treatStatus = eTreatStatus.Init;
		
		pColorChanger.ChangeBrightnessAutoSearch(1.0f, false);
		
		healBegFlag = false;
		healEndFlag = false;
		waitMeSec = 0.0f;
		
		treatOrder = -1;
	}
	
	/// <summary>
	/// Character pack loaded before a Death treatment of slot 0. Treat passes it to
	/// change_control_chara and then resets it to Null.
	/// </summary>
	private	static	FileBytePtr	tmp_loadbuf = (FileBytePtr)BytePtr.Null;
	public eChurchUIStatus Update()
	{
		eChurchUIStatus	status = eChurchUIStatus.None;
		
		// Checked before the switch, so the close shortcut leaves the treatment flow from any
		// status.
		if (pChurchUI.PressCmnBtn == PressCmnBtn.Close)
		{	// 全ウインドウクローズ（ショートカット）
			return eChurchUIStatus.InitLeaveChurchMessage;
		}

		switch (treatStatus)
		{
		case eTreatStatus.Init:
			TreatStatusInit();
			break;
		
		case eTreatStatus.InitSelectChar:
			TreatStatusInitSelectChar();
			break;		
		case eTreatStatus.UpdateSelectChar:
			TreatStatusUpdateSelectChar();
			break;		
		case eTreatStatus.TermSelectChar:
			TreatStatusTermSelectChar();
			break;

		case eTreatStatus.InitSelectCharBack:
			TreatStatusInitSelectCharBack();
			break;		
		case eTreatStatus.UpdateSelectCharBack:
			TreatStatusUpdateSelectCharBack();
			break;		
		case eTreatStatus.TermSelectCharBack:
			TreatStatusTermSelectCharBack();
			break;
		
		case eTreatStatus.InitCheckPayGold:
			TreatStatusInitCheckPayGold();
			break;		
		case eTreatStatus.PreUpdateCheckPayGold:
			TreatStatusPreUpdateCheckPayGold();
			break;	
		case eTreatStatus.UpdateCheckPayGold:
			TreatStatusUpdateCheckPayGold();
			break;		
		case eTreatStatus.TermCheckPayGold:
			TreatStatusTermCheckPayGold();
			break;
		
		case eTreatStatus.InitTreatMessage:
			TreatStatusInitTreatMessage();
			break;		
		case eTreatStatus.UpdateTreatMessage:
			TreatStatusUpdateTreatMessage();
			break;		
		case eTreatStatus.TermTreatMessage:
			TreatStatusTermTreatMessage();
			break;
		
		case eTreatStatus.InitDispMoney:
			TreatStatusInitDispMoney();
			break;		
		case eTreatStatus.UpdateDispMoney:
			TreatStatusUpdateDispMoney();
			break;		
		case eTreatStatus.TermDispMoney:
			TreatStatusTermDispMoney();
			break;
		
		case eTreatStatus.InitNotPayGold:
			TreatStatusInitNotPayGold();
			break;		
		case eTreatStatus.UpdateNotPayGold:
			TreatStatusUpdateNotPayGold();
			break;		
		case eTreatStatus.TermNotPayGold:
			TreatStatusTermNotPayGold();
			break;
		
		case eTreatStatus.Term:
			status = Term();
			break;
		}
		
		return	status;
	}
	
	/// <summary>
	/// Resets brightness to full, then darkens the treat window and the back/close button widgets
	/// so the next menu shows over them. It returns termStatus.
	/// </summary>
	public eChurchUIStatus Term()
	{
		pColorChanger.ChangeBrightnessAutoSearch(1.0f, false);
		
		UIWidget[] widget;
		widget = pTreatWindow.GetComponentsInChildren<UIWidget>();
		pColorChanger.ChangeBrightness(widget, ColorChangerSettings.DEFAULT_DARKNESS_RATE);
		widget = pBackCloseBtn.GetComponentsInChildren<UIWidget>();
		pColorChanger.ChangeBrightness(widget, ColorChangerSettings.DEFAULT_DARKNESS_RATE);

		return	termStatus;
	}

	public void TreatStatusInit()
	{
		pTreatWindow.Open();
		
		pTopExpWindow.Close();
		
		pBackCloseBtn.MoveWindow(true);
		
		// Fees are computed before SetTreatList so the list can show them.
		CalcPayGoldParty(treatKind, payGoldArray);
		pTreatWindow.SetTreatList(payGoldArray, treatKind);
		
		treatStatus = eTreatStatus.InitSelectChar;
	}

	private	void	TreatStatusInitSelectChar()
	{
		// Per-kind offset added to msgPriestID to pick the prompt message.
		int		idDif = 0;
		switch (treatKind)
		{
		case eTreatKind.Death:	idDif = 55;	break;
		case eTreatKind.Poison:	idDif = 60;	break;
		case eTreatKind.Curse:	idDif = 65;	break;
		}
		MessageWindowUtility.Open
		(
			msgPriestID + idDif,
			MessageWindow.Style.Message,
			MessageWindow.Position.Upper,
			is_page_cursor: false,
			is_auto_close:	true		// メッセージ終端とみなす
		);
		
		treatStatus = eTreatStatus.UpdateSelectChar;
	}

	private	void	TreatStatusUpdateSelectChar()
	{
		if (pChurchUI.PressCmnBtn == PressCmnBtn.Back)
		{	// メニュー画面に戻る
			// Disables all four list entries and slides the back button away before the farewell
			// message.
			for (int i = 0; i < 4; ++i)
			{
				pTreatWindow.SetEnabledListWindow(false, i);
			}
			pBackCloseBtn.MoveWindow(false);
			
			termStatus = eChurchUIStatus.InitTopMenu;
			treatStatus = eTreatStatus.InitSelectCharBack;
			return;
		}

		TreatPressBtn	press = pTreatWindow.PressBtn;
		if (press != TreatPressBtn.None)
		{
			// The pressed button value is used directly as the party slot. Any value outside 0–3
			// would index past payGoldArray.
			treatOrder  = (int)press;
			treatStatus = eTreatStatus.TermSelectChar;
			payGold     = payGoldArray[treatOrder];
		}
	}

	private	void	TreatStatusTermSelectChar()
	{
		treatStatus = eTreatStatus.InitCheckPayGold;
	}

	private	void	TreatStatusInitSelectCharBack()
	{
		MessageWindowUtility.Open
		(
			msgPriestID + 70,
			MessageWindow.Style.MessageClick,
			MessageWindow.Position.Upper,
			is_page_cursor: false,
			is_auto_close:	true		// メッセージ終端とみなす
		);
		MessageWindowUtility.FadeBg(false, pColorChanger);
		
		treatStatus = eTreatStatus.UpdateSelectCharBack;
	}
	
	private	void	TreatStatusUpdateSelectCharBack()
	{
		// Advances only when the message window reports its input. Any other result keeps this
		// status.
		MessageWindowUtility.InputResult input = MessageWindowUtility.GetInputResult();
		if (input == MessageWindowUtility.InputResult.Window)
		{
			treatStatus = eTreatStatus.TermSelectCharBack;
		}
	}
	
	private	void	TreatStatusTermSelectCharBack()
	{
		treatStatus = eTreatStatus.Term;
	}
	
	private	void	TreatStatusInitCheckPayGold()
	{
		// Tag 0 is filled with the fee before Open so the confirmation message can show it.
		MessageWindowUtility.SetTagValue(0, payGold);
		MessageWindowUtility.Open
		(
			msgPriestID + 90,
			MessageWindow.Style.MessageWithSelect2,
			MessageWindow.Position.Upper,
			is_page_cursor: false,
			is_auto_close:	true		// メッセージ終端とみなす
		);
		MessageWindowUtility.FadeBg(false, pColorChanger);

		for (int i = 0; i < 4; ++i)
		{
			pTreatWindow.SetEnabledListWindow(false, i);
		}
		FieldCharacterTab tab = FieldCharacterTab.Get();
		// This slides the back button from FieldCharacterTab, not pBackCloseBtn.
		tab.backCloseBtn.MoveWindow(false);
		
		// A multi-page confirmation is shown click-through first. PreUpdateCheckPayGold switches
		// to the Yes/No style when one message remains.
		if (MessageWindowUtility.HasNextMessage())
		{
			MessageWindowUtility.ChangeStyle(MessageWindow.Style.MessageClick);
			treatStatus = eTreatStatus.PreUpdateCheckPayGold;
		}
		else
		{
			treatStatus = eTreatStatus.UpdateCheckPayGold;
		}
	}
	
	private	void	TreatStatusPreUpdateCheckPayGold()
	{
		MessageWindowUtility.InputResult	input = MessageWindowUtility.GetInputResult();
		if (input == MessageWindowUtility.InputResult.Window)
		{
			if (MessageWindowUtility.GetRemainingMessage() == 1)
			{
				MessageWindowUtility.ChangeStyle(MessageWindow.Style.MessageWithSelect2);
				treatStatus = eTreatStatus.UpdateCheckPayGold;
			}
		}
	}
	
	private	void	TreatStatusUpdateCheckPayGold()
	{
		MessageWindowUtility.InputResult	input = MessageWindowUtility.GetInputResult();
		// Yes goes to the money check and No goes to the refusal message. Any other input keeps
		// waiting.
		if (input == MessageWindowUtility.InputResult.Yes)
		{
			treatStatus = eTreatStatus.TermCheckPayGold;
		}
		else if (input == MessageWindowUtility.InputResult.No)
		{
			treatStatus = eTreatStatus.InitNotPayGold;
		}
	}

	private	void	TreatStatusTermCheckPayGold()
	{
		// Having exactly the fee is enough. With 60 gold and a fee of 60 the treatment proceeds,
		// while 59 leads to the refusal.
		treatStatus = (dq_main.SaveData.UserData.Money < payGold) ? eTreatStatus.InitNotPayGold : eTreatStatus.InitTreatMessage;
	}
	
	private	void	TreatStatusInitTreatMessage()
	{
		CUserData	pUserData = dq_main.SaveData.UserData;
		// Maps the chosen slot to the character index used for message tags and by Treat.
		int			orderInd = pUserData.GetPartyOrder(treatOrder);
		int			idDif = 0;
		switch (treatKind)
		{
		case eTreatKind.Death:	idDif = 57;	break;
		case eTreatKind.Poison:	idDif = 62;	break;
		case eTreatKind.Curse:	idDif = 67;	break;
		}
		MessageWindowUtility.SetTagItem(0, 60 + orderInd);
		MessageWindowUtility.Open
		(
			msgPriestID + idDif,
			MessageWindow.Style.MessageClick,
			MessageWindow.Position.Upper,
			is_page_cursor: false,
			is_auto_close:	true		// メッセージ終端とみなす
		);
		
		treatStatus = eTreatStatus.UpdateTreatMessage;
	}
	
	/// <summary>
	/// On the first pass after the last page, it pauses BGM, fades stream volume and starts a
	/// timer. After 0.85 s the jingle plays. Once 3.05 s have passed since that same start, the
	/// jingle has stopped and no background read is pending, it restores audio, applies the
	/// treatment and deducts the fee. Example: start at t=100.00, jingle after 100.85, effect no
	/// earlier than 103.05.
	/// </summary>
	private	void	TreatStatusUpdateTreatMessage()
	{
		waitMeSecCur = Time.realtimeSinceStartup;
		dqCScene scene = dq_menu.GetCmdEnvInfo().GetScene();
		
		if (healEndFlag)
		{
			if ((!@file.ReadBGSync()) && (waitMeSecCur - waitMeSecBeg > waitMeSec) && (!dq_sound.IsNowPlayingStreamingMe()))
			{	// 回復ジングルできるようになったので回復
				dq_sound.CloseStreamingMe();
				snd_strm.VolFadeIn(scene, 0.5f);
				scene.PlayEnvBGM(0, 1.0f);
				scene.SetActiveBgmStatus(dq_menu.save_bgm_state);
				
				Treat(treatKind);
				
				// The fee is deducted only here, after the effect, so backing out or refusing
				// never costs money.
				dq_main.SaveData.UserData.Money -= payGold;
				
				MessageWindowUtility.Close(true);
				healBegFlag = false;
				treatStatus = eTreatStatus.TermTreatMessage;
			}
		}
		else
		{
			if (!healBegFlag)
			{
				if (MessageWindowUtility.HasNextMessage())
				{
					// Waits until the treatment message has no further page.
					return;
				}
				
				// デスの場合は、先にロード
				if ((treatKind == ChurchCtrlTreat.eTreatKind.Death))
				{
					int charaID = dq_main.SaveData.UserData.GetPartyOrder(treatOrder);
					int	ctrlID  = scene.GetControlCharaID();
					// Only party slot 0 loads a pack. For other slots tmp_loadbuf stays as it is.
					if (treatOrder == 0)   // 主人公のみロードする
					{
						tmp_loadbuf = dq_mainchara.LoadControlCharaPack2(scene, charaID, ctrlID);
					}
				}
				
				snd_strm.VolFadeOut(scene, 0.6f);
				scene.GetActiveBgmStatus(dq_menu.save_bgm_state);
				scene.PauseBGM();
				scene.StopEnvBGM();
				waitMeSecBeg = Time.realtimeSinceStartup;
				waitMeSec = 0.85f;
				healBegFlag = true;
			}
			
			if (waitMeSecCur - waitMeSecBeg > waitMeSec)
			{
				scene.InitSeMe();
				dq_sound.OpenStreamingMe(62, false);
				dq_sound.PlayStreamingMe(true);
				healEndFlag = true;
				// waitMeSecBeg is not reset, so this wait counts from the same start as the 0.85 s
				// one.
				waitMeSec = 3.05f;
			}
		}
	}
	
	private	void	TreatStatusTermTreatMessage()
	{
		treatStatus = eTreatStatus.InitDispMoney;
	}

	private	void	TreatStatusInitDispMoney()
	{
		// Starts the counter from the amount currently displayed. UpdateDispCount advances it each
		// frame until IsFinishedDispCount.
		int money = pMoneyWindow.GetDispMoney();
		pMoneyWindow.InitDispCount(money, Time.realtimeSinceStartup, 0.0f);
		
		treatStatus = eTreatStatus.UpdateDispMoney;
	}
	
	private	void	TreatStatusUpdateDispMoney()
	{
		pMoneyWindow.UpdateDispCount();
		if (pMoneyWindow.IsFinishedDispCount())
		{
			treatStatus = eTreatStatus.TermDispMoney;
		}
	}
	
	private	void	TreatStatusTermDispMoney()
	{
		termStatus = eChurchUIStatus.InitTopMenu;
		treatStatus = eTreatStatus.Term;
	}
	
	private	void	TreatStatusInitNotPayGold()
	{
		MessageWindowUtility.Open
		(
			msgPriestID + 91,
			MessageWindow.Style.MessageClick,
			MessageWindow.Position.Upper,
			is_page_cursor: false,
			is_auto_close:	true		// メッセージ終端とみなす
		);
		
		treatStatus = eTreatStatus.UpdateNotPayGold;
	}
	
	private	void	TreatStatusUpdateNotPayGold()
	{
		// Non-Japanese builds wait for the window to close. The Japanese build waits for the
		// Window input result.
		if( lang_func.GetLanguageCode() != eDQ_LANG_CODE.LANG_NIPPON ){
			if( MessageWindowUtility.IsWindowClosed() == true )	treatStatus = eTreatStatus.TermNotPayGold;
		}else{
			MessageWindowUtility.InputResult	input = MessageWindowUtility.GetInputResult();
			if (input == MessageWindowUtility.InputResult.Window)	treatStatus = eTreatStatus.TermNotPayGold;
		}
	}

	private	void	TreatStatusTermNotPayGold()
	{
		termStatus = eChurchUIStatus.InitTopMenu;
		treatStatus = eTreatStatus.Term;
	}
	
	/// <summary>
	/// Fee for one member of level lv. Death: lv 10 gives (100+20)/20*10 = 60, and lv 7 gives 69/20
	/// = 3, times 10 = 30. Curse: lv 10 gives 300. Poison is always 5.
	/// </summary>
	private	int		CalcPayGold(ChurchCtrlTreat.eTreatKind kind, int lv)
	{
		int		payGold = 0;
		
		switch (kind)
		{
		case ChurchCtrlTreat.eTreatKind.Death:
			payGold = (lv * lv + 20) / 20 * 10;
			break;
		
		case ChurchCtrlTreat.eTreatKind.Poison:
			payGold = 5;
			break;
		
		case ChurchCtrlTreat.eTreatKind.Curse:
			payGold = lv * 30;
			break;
		}
		
		return	payGold;
	}
	
	/// <summary>
	/// Slots whose party order is outside 0–3 are skipped, leaving their entry in pay unchanged.
	/// </summary>
	private	void	CalcPayGoldParty(ChurchCtrlTreat.eTreatKind kind, int[] pay)
	{
		for (int i = 0; i < 4; ++i)
		{
			int		personOrder    = dq_main.SaveData.UserData.GetPartyOrder(i);
			bool	bAvailableData = ((0 <= personOrder) && (personOrder <= 3));
			if (!bAvailableData)
			{
				continue;
			}
			
			int	lv = dq_main.SaveData.UserData.GetLevel(personOrder, 1);
			pay[i] = CalcPayGold(kind, lv);
		}
	}
	
	/// <summary>
	/// Applies the chosen kind to the character in treatOrder's slot. It returns with no effect
	/// when that character has no status entry.
	/// </summary>
	private	void	Treat(ChurchCtrlTreat.eTreatKind kind)
	{
		CUserData	pUserData = dq_main.SaveData.UserData;
		int			orderInd = pUserData.GetPartyOrder(treatOrder);
		//  仲間になっていない場合は無視
		DQ_PERSON_STATUS_PARAM	pStat = pUserData.GetUnitParamCharaID(orderInd);
		if (pStat == null)
		{
			return;
		}
		
		dqCScene	scene = dq_menu.GetCmdEnvInfo().GetScene();
		
		switch (kind)
		{
		case	eTreatKind.Death:
				// Adds 999 HP, then swaps in the pack loaded earlier and clears the static buffer.
				pUserData.AddHp(orderInd, 999);
				dq_menu.change_control_chara(scene, tmp_loadbuf);
				tmp_loadbuf = (FileBytePtr)BytePtr.Null;
			break;
		
		case	eTreatKind.Poison:
				// Calls SetStatusInfo with a fixed mask and a value of 0 for the treated
				// character.
				pUserData.SetStatusInfo(orderInd, 0x600000L, 0);
			break;
		
		case	eTreatKind.Curse:
				pUserData.SetStatusInfo(orderInd, 0x2000000L, 0);
				// Checks equipment types 0–4 and removes any that NowCurseEquip reports. LoadCheck
				// then refreshes the character's equipment.
				for (int i_ = 0; i_ < 5; i_++) {
					if (user_param.NowCurseEquip(orderInd, (EQUIP_ITEM)i_, 0) != 0) {
						// 呪い装備を解除
						pUserData.RemoveEquipType(orderInd, i_);
					}
				}
				dq_mainchara.EquipListMan.LoadCheck(scene, orderInd, (mgCStack)(object)dq_menu.GetCmdEnvInfo().getStack(), true, false);
			break;
		}
	}
}
