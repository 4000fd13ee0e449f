/*
 * Runs the field menu's item screen as a status machine stepped by UpdateStatus: it loads and
 * builds its windows, then idles in WaitCommand until the menu engine calls InvokeFieldTool. Each
 * command goes from a Start method reached by SendMessage, through WaitSyncFlow until the engine's
 * item-select key syncs, to a Run method that writes cursor and character values into key env
 * orders and sends OK. It then waits for the message window and restores the list once item select
 * is ready again. latestAction admits one command at a time; selectedTab and currentWindow track
 * the shown member or bag and its list.
 */
using System;
using UnityEngine;
using System.Collections.Generic;


/**
 *	@file	FieldMenuTool.cs
 *	@brief	フィールドメニュー＞道具画面
 */



/**
 *	@brief	FieldTool
 */
public class FieldTool : StateFieldFlowBase<FieldTool, FieldToolStatus>
{
	////////////////////////////////////////////////////////
	// ウィンドウを戻った時の種別
	/**
	 *	@brief	bringInBackType
	 */
	public enum BIB
	{
		/// <summary>
		/// BringInBack receives these values as a plain int: MorryMemo leads to BackFromMorryMemo,
		/// SkillDivideup to BackFromStrategySkillDivideUp, and any other int only logs a warning.
		/// </summary>
		MorryMemo			= 0,
		SkillDivideup		= 1,
	}


	/**
	 *	@brief	変数群
	 */
	#region VALUES
	public  FieldMagcLuraWindow	magicRulaWindow;
	/// <summary>
	/// Not loaded in Begin; StartTransferCmd loads it on the first transfer. It shows the receiving
	/// side of a transfer, and back or Quit destroys it when it exists.
	/// </summary>
	public FieldToolCharaSelectWindow				characterSelect;
	/// <summary>
	/// List window for the shared bag, shown when the tapped tab index is not a player index.
	/// SortCmdEnd always calls SortedItem on this window, whichever list is current.
	/// </summary>
	public FieldToolCommonItemWindows			commonItem;
	/// <summary>
	/// List window for a party member; the Begin status makes it currentWindow and fills it for
	/// selectedTab.
	/// </summary>
	public FieldToolPanel_TopWindow				panelTop;
	/// <summary>
	/// Target chooser for items that need a target. WaitUseCmdResult creates it on first need, and
	/// its result also supplies the skill-seed target index.
	/// </summary>
	public FieldMenuPartySelectWindow		partySelect;
	/// <summary>
	/// Whichever of panelTop or commonItem is on screen. Most flow methods act on it without
	/// checking which one it is, so it must be set before any command runs; the Begin status sets
	/// it to panelTop.
	/// </summary>
	FieldToolWindowBase		currentWindow;

	/// <summary>
	/// Index of the chosen tab: a player index selects a member, any other index selects the bag.
	/// It is written as the row of the main-character key and decides which list window shows.
	/// </summary>
	int						selectedTab;
	/// <summary>
	/// Reset to 0 together with selectedTab in Init, so the reselect check in the Begin status only
	/// fires if selectedTab changed between the two statuses.
	/// </summary>
	int						oldTargetPlayerIndex;
	/// <summary>
	/// The command in progress, or None when idle. InvokeFieldTool refuses a new command unless
	/// this is None, with TransferDone after Transfer as the one exception. Every path back to
	/// WaitCommand must clear it, or later commands are dropped.
	/// </summary>
	FieldMenuCommand.Sub		latestAction;

	/// <summary>
	/// True while the party target chooser is open for a use, so the end of the use knows to slide
	/// the list back and hide the chooser.
	/// </summary>
	bool					useTargetSelectWindow;


	/**
	 *	@brief	使用したアイテムID（これ重要）
	 */
	int					usedItemNo;
	
	/// <summary>
	/// Remembers the transfer receiver cursor between transfers within one opening; Begin creates
	/// it fresh and End drops it. SettingToPass clamps a negative value to 0.
	/// </summary>
	public CursorRecordData recordLastPassCursor;
	#endregion

	ToolMethod						toolMethod;
	/// <summary>
	/// Counts finish callbacks from the two list windows sliding out on back; EndProc proceeds only
	/// at 2 or more.
	/// </summary>
	int						UIMoveEndCount;

	/// <summary>
	/// Tab selected before jumping to the skill divide-up screen; BackFromStrategySkillDivideUp
	/// compares against it to restore the selection.
	/// </summary>
	int						tmpBeforeStrategySkillTab;
	int						skillSeedTargetIndex;

	/// <summary>
	/// Four handshake flags with the menu event driver, set through the public Set methods: the
	/// start pair brackets an event taking over, the end pair brackets it handing back. DriveEvent
	/// waits for start-end and DriveEventEnd waits for end-end. RunUseCmd clears all four before
	/// each use.
	/// </summary>
	bool					startMenuEventBegin;
	bool					startMenuEventEnd;
	bool					endMenuEventBegin;
	bool					endMenuEventEnd;

	/// <summary>
	/// When true at the end of a DispMessage, the message is not closed; instead the queued
	/// afterDispMessageProcess runs once and is cleared.
	/// </summary>
	bool					continueDispMessage;
	AfterDispMessageProcess			afterDispMessageProcess;
	/// <summary>
	/// One-shot handlers for two- and three-button message choices; UpdateStatus calls the matching
	/// one when input arrives and then nulls it.
	/// </summary>
	DispMessageSelect2Process		dispMessageSelect2Proces;
	DispMessageSelect3Process		dispMessageSelect3Proces;

	/// <summary>
	/// Set by DecideLura from the teleport window's decision before ToDecideMagicRulaLocation runs.
	/// </summary>
	[HideInInspector]
	public int				optionUsingMagic;

	/// <summary>
	/// Sort choice from the message buttons; RunSortCmd casts it to short as the row of the
	/// bag-sort key.
	/// </summary>
	HUKURO_SEIRI			selectedSortCategory;

	///
	/// state_actions.cs
	///
	public const int TYPE_TOOL_PASSCHAR = 1922;	// GUIType
	

	///
	/// state_functions.cs
	///
	#region GUI_STATE_FUNCTIONS
	private bool enableDisplayUI = true;

	/// <summary>
	/// Awake this instance.
	/// </summary>
	private void Awake() {
		InitInstance(this);
		// CreateToolMethod builds the instance only when none exists, so a repeated wake keeps the
		// same object.
		CreateToolMethod();
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	public override void StartMenu()
	{
/// ワークにコールバックを登録する
		FieldGUIManager.GUIMenu.SetStateFlow(	GetType().FullName,	this,
												new BackMethod(BackButton),
												new CloseMethod(CloseButton),
												new BringBackMethod(BringInBack) );

		// The back, close and return handlers are registered before Begin starts loading windows.
		Begin();
	}

	/// <summary>
	/// Raises the begin event.
	/// </summary>
	public override void Begin() {
		// A fresh record on each opening means the transfer cursor is only remembered until End.
		recordLastPassCursor = new CursorRecordData ();
		recordLastPassCursor.Reset ();

		// Input stays locked through loading and building; SyncWaitCommand unlocks it once the
		// engine's item-select key is ready.
		LockInputFieldFlow();
		usedItemNo	= 0;
		base.Begin();
		
		UIDebug.StartTimeMeasure(1);

		/// load UIPrefabs
		commonItem.Load();
		panelTop.Load();
		partySelect.Load();

		// Idling as the old status and Init as the current one, with updateStatus set, starts the
		// machine at Init on the next update.
		oldStatus		= FieldToolStatus.Idling;
		currentStatus	= FieldToolStatus.Init;
		updateStatus	= true;

		EnableUIPanel( true );
	}

	/// <summary>
	/// Raises the end event.
	/// </summary>
	public override void End() {
		// End only clears the cursor record and stops status updates; windows are removed by the
		// back path or Quit.
		recordLastPassCursor = null;

		base.End();
		updateStatus	= false;
	}


	#region INSTANCE_METHOD


	void CreateToolMethod()
	{
		if (toolMethod == null) {
		toolMethod	= new ToolMethod();
		}
	}
	#endregion

	/// <summary>
	/// State of the update.
	/// </summary>
	protected override void UpdateStatus() {
		// Most statuses poll a condition each call and use SetNextStatus when it holds;
		// ChangeNextStatus after the switch then applies the change.
		switch(currentStatus) {
		case FieldToolStatus.Idling:
			break;
		case FieldToolStatus.Init:
			// Returning here also skips ChangeNextStatus, so Init repeats until all three windows
			// have loaded.
			if (( commonItem.IsLoaded == false ) ||
			    ( panelTop.IsLoaded == false ) ||
			    ( partySelect.IsLoaded == false )) {
				return;
			}
			
			UIDebug.EndTimeMeasure	( "LoadEnd", 1 );
			UIDebug.StartTimeMeasure( 2 );
			
			/// ここで中身を用意しないといけない
			if (panelTop.IsCreateWindow == false) {
			panelTop.CreateStart();
		}

			if (commonItem.IsCreateWindow == false) {
			commonItem.CreateStart();
		}
			// Every opening starts on tab 0 with no command pending and no target chooser in use.
			selectedTab	= 0;
			oldTargetPlayerIndex = 0;
			latestAction		= FieldMenuCommand.Sub.None;
			useTargetSelectWindow	= false;
			
			// The tab strip is switched and tab 0 selected before SetPS2MainCharacterID, so the
			// engine gets the same index the tab shows.
			FieldCharacterTabWindow charTab	= (StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().characterTab);
			charTab.ChangeTabKind(false, true);
			charTab.Selected(selectedTab);

			SetPS2MainCharacterID();
			
			// The bag tab is shown and enabled but takes no input until the Begin status, after
			// the list windows are built.
			FieldPartyBagWindow partyBag	= (StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().partyBag);
			partyBag.ShowBag		( true );
			partyBag.Enabled		( true );
			partyBag.InputEnabled	( false );

			SetNextStatus(FieldToolStatus.Begin);
			break;
		case FieldToolStatus.Begin:
			// Waits for both list windows to finish building; partySelect is not needed here
			// because it is only built for a targeted use.
			if (((panelTop.IsCreateWindow == true) ) &&
			    ( commonItem.IsCreateWindow == true )
			    ) {

				UIDebug.EndTimeMeasure	( "CreateEnd", 2 );
				UIDebug.StartTimeMeasure( 3 );
				
				panelTop.Init();
				commonItem.Init();

				charTab	= (StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().characterTab);
				partyBag	= (StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().partyBag);

				charTab		.InputEnabled	( true );
				partyBag	.InputEnabled	( true );

				if (oldTargetPlayerIndex != selectedTab) {
					charTab.Selected( selectedTab );
				}

				// Taps on either the member tabs or the bag go to TapCharacterTab, which only acts
				// in WaitCommand.
				charTab		.SetTapCharacterTabDelegate( TapCharacterTab );
				partyBag	.SetTapCharacterTabDelegate( TapCharacterTab );

				panelTop.SetItemList( selectedTab );

				SetPS2MainCharacterID();

				panelTop.MoveWindow	( true );

				currentWindow	= panelTop;

				SettingWaitCommandDefault();
				
				StateFlowBaseTemplate<CommonTitleBar, CommonTitleBarStatus>.Get().GetBar().EnableCommonTitleBar( true );
				StateFlowBaseTemplate<CommonTitleBar, CommonTitleBarStatus>.Get().GetBar().SetCommonTitleBarText( 61000 );

				UIDebug.EndTimeMeasure	( "InitEnd", 3 );
				
				// SyncWaitCommand keeps input locked until the engine's item-select key is ready.
				SetNextStatus(FieldToolStatus.SyncWaitCommand);
			}
			break;
			
		case FieldToolStatus.SyncWaitCommand:
			SyncWaitCommand();
			break;
		
		case FieldToolStatus.WaitCommand:
			break;

		case FieldToolStatus.WaitSyncFlow:
			// Once WaitFlowSync reports the item-select key in sync, BranchFlow runs the Run
			// method for latestAction.
			if (WaitFlowSync(GetTargetActiveKey())) {
				BranchFlow();
			}
			break;

		case FieldToolStatus.WaitUseCmd:
			WaitUseCmdResult();
			break;

		// Waits on partySelect: UseCmdWithSelect moves on when a member is chosen, and BackButton
		// handles a cancel.
		case FieldToolStatus.UseCmdTargetSelect:
			break;

		case FieldToolStatus.UseCmd:
			UseCmdEnd();
			break;

		case FieldToolStatus.Equip:
			SetScreenEquipCmd();
			break;
		case FieldToolStatus.EquipEnd:
			EquipCmdEnd();
			break;
			
		case FieldToolStatus.Remove:
			SetScreenRemoveCmd();
			break;
		case FieldToolStatus.RemoveEnd:
			RemoveCmdEnd();
			break;

		case FieldToolStatus.Discard:
			SetScreenDiscardCmd();
			break;
		case FieldToolStatus.DiscardEnd:
			DiscardCmdEnd();
			break;
			
		// Transfer setup: PassLoad waits for characterSelect to load, then creates and inits it;
		// PassCreate waits for the window and hands off to SettingToPass, which enters Pass.
		case FieldToolStatus.PassLoad:
			if (characterSelect.IsLoaded) {
				characterSelect.CreateStart();
				characterSelect.Init();
				SetNextStatus(FieldToolStatus.PassCreate);
			}
			break;
		case FieldToolStatus.PassCreate:
			if (characterSelect.IsCreateWindow) {
				SettingToPass();
			}
			break;

		// Stays here until the engine calls InvokeFieldTool with TransferDone or back is pressed.
		case FieldToolStatus.Pass:
			break;

		case FieldToolStatus.PassEnd:
			TransferDoneCmdEnd();
			break;

		case FieldToolStatus.Dispose:
			SetScreenDisposeCmd();
			break;
		
		case FieldToolStatus.DisposeEnd:
			DisposeCmdEnd();
			break;

		case FieldToolStatus.Sort:
			SetScreenSortCmd();
			break;
		
		case FieldToolStatus.SortEnd:
			SortCmdEnd();
			break;

		case FieldToolStatus.SyncMessageWindowOpenStarted:
			SyncMessageWindowOpenStarted();
			break;
			
		case FieldToolStatus.DispMessage:
			// Once the message has drawn to the end, it is either closed with a return to
			// WaitCommand, or, when continueDispMessage is set, left open while the queued
			// follow-up runs once.
			if (IsEndMessage()) {
				if (continueDispMessage == false) {
					EndMessageFlow	();
				}
				else {
					continueDispMessage	= false;
					if (afterDispMessageProcess != null) {
						afterDispMessageProcess();
						afterDispMessageProcess	= null;
					}
				}
			}
			break;

		case FieldToolStatus.DispMessageSelect2:
			var 	msgCtrl2	= MessageWindowManager.Instance.Controller;
			// The handler runs once, because it is nulled after the first input arrives.
			if ((msgCtrl2.WindowControl.IsInput) && (dispMessageSelect2Proces != null)) {
				dispMessageSelect2Proces( msgCtrl2.WindowControl.InputType );
				dispMessageSelect2Proces	= null;
			}
			break;

		case FieldToolStatus.DispMessageSelect3:
			var 	msgCtrl3	= MessageWindowManager.Instance.Controller;
			if ((msgCtrl3.WindowControl.IsInput) && (dispMessageSelect3Proces != null)) {
				dispMessageSelect3Proces( msgCtrl3.WindowControl.InputType );
				dispMessageSelect3Proces	= null;
			}
			break;

		// Teleport path after a use: LoadMagicRula waits for loading, PreMagicRula for creation,
		// then the list is hidden, tabs darkened and the destination list for selectedTab shown
		// before input unlocks.
		case FieldToolStatus.LoadMagicRula:
			if (magicRulaWindow.IsLoaded) {
				magicRulaWindow.CreateStart();
				SetNextStatus(FieldToolStatus.PreMagicRula);
			}
			break;
		case FieldToolStatus.PreMagicRula:
			if (magicRulaWindow.IsCreateWindow) {
				currentWindow.MoveWindowImmediate	( false );
				StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().DisableAndDarknessCharacterTab();

				magicRulaWindow.SetEnable			( true );
				//	決定or戻る時のコールバック登録
				magicRulaWindow.SetDecideLuraDelegate( DecideLura );

				magicRulaWindow.ShowWhat				( true );
				magicRulaWindow.ShowHow					( false );
				magicRulaWindow.ShowWho					( false );
				magicRulaWindow.ShowDescriptionWindow	( false );
				magicRulaWindow.ShowButtonsWindow		( false );
				magicRulaWindow.TwichInfoClear			();

				magicRulaWindow.Init				();
				magicRulaWindow.ChangeList			( selectedTab );
				magicRulaWindow.MoveWindow			( true );

				UnlockInputFieldFlow				();
				SetNextStatus						(FieldToolStatus.MagicRula);
			}
			break;
		case FieldToolStatus.MagicRula:
			break;

		case FieldToolStatus.MagicRulaCmdEnd:
			MagicRulaCmdEnd();
			break;

		case FieldToolStatus.DriveEvent:
			SetScreenMenuEventDriven();
			break;
		case FieldToolStatus.DriveEventEnd:
			MenuEventDrivenEnd();
			break;
			
		case FieldToolStatus.End:
			EndProc();
			break;

		// Finish steps the GUI menu back with BackStateFlow and unlocks input; Exit then runs
		// finishDelegate at most once.
		case FieldToolStatus.Finish:
			FinishProc();
			SetNextStatus( FieldToolStatus.Exit );
			break;
			
		case FieldToolStatus.Exit:
			// Exit keeps being visited, so isRunFinishDelegate stops finishDelegate from being
			// called again.
			if (isRunFinishDelegate == false) {
				// 番兵
				if (finishDelegate != null) {
					finishDelegate();
				}
				isRunFinishDelegate	= true;
			}
			break;
		}
		
		ChangeNextStatus();
	}

	/// <summary>
	/// Raises the back button event.
	/// </summary>
	public override void BackButton() {

		UIDebug.Log ("PressBack:" + currentStatus);

		// Back is only acted on in the listed statuses; in WaitUseCmd and UseCmd it is ignored,
		// leaving the use to finish on its own path.
		switch(currentStatus) {
		case FieldToolStatus.WaitCommand:
		{
			// Closes the whole screen: input is locked, the move counter reset, the engine sent a
			// cancel, and every open window slid out or destroyed before the End status.
			LockInputFieldFlow();
			UIMoveEndCount	= 0;
			
			if(FieldMenuCommand.Get() != null) {
				FieldMenuCommand.Get().SendBtnCmdCancel2();
			}
			
			if (characterSelect.IsCreateWindow) {
			characterSelect.SetOnTriggerOnceTapAction( null	);
			characterSelect.MoveWindowAndDestroy		();
		}
			// Both list windows are given UIMoveFinished by name as their finish callback; EndProc
			// waits for two calls, so both must be moved out here.
			commonItem.MoveWindowAndFinished	( false, this.gameObject, "UIMoveFinished" );
			panelTop.MoveWindowAndFinished		( false, this.gameObject, "UIMoveFinished" );
			if (partySelect.IsCreateWindow) {
			partySelect.MoveWindowAndDestroy();
		}
			if (magicRulaWindow.windowInstance != null) {
				magicRulaWindow.SetDecideLuraDelegate	( null );
				magicRulaWindow.MoveWindowAndDestroy	();
			}
			
			SetNextStatus( FieldToolStatus.End );
			};
			break;

		case FieldToolStatus.WaitUseCmd:
			break;
		// Cancelling target choice restores the list and clears latestAction, so InvokeFieldTool
		// accepts the next command.
		case FieldToolStatus.UseCmdTargetSelect:
			SettingWhoToUse();
			FieldMenuCommand.Get().SendBtnCmdCancel2();
			latestAction	= FieldMenuCommand.Sub.None;
			SetNextStatus(FieldToolStatus.SyncWaitCommand);
			break;
		case FieldToolStatus.UseCmd:
			break;

		// Leaving the receiver chooser undoes SettingToPass and goes straight back to WaitCommand;
		// no cancel is sent to the engine on this path.
		case FieldToolStatus.Pass:
			SettingPassToHow();
			latestAction	= FieldMenuCommand.Sub.None;
			SetNextStatus(FieldToolStatus.WaitCommand);
			break;
			
		// While a message shows, back only restores the tab look and close/back state; the
		// DispMessage status still finishes the message.
		case FieldToolStatus.DispMessage:
			/// いまはここだけ
			StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().RevertCharacterTabStatus( selectedTab );
			StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().SetOutCloseInBackClose();
			break;
			
		// Cancelling the destination list tells the engine, slides the list out and clears
		// latestAction.
		case FieldToolStatus.MagicRula:
			{
			if(FieldMenuCommand.Get() != null) {
				FieldMenuCommand.Get().SendBtnCmdCancel2();
			}
			SettingRulaToUse	();
			latestAction	= FieldMenuCommand.Sub.None;
			SetNextStatus(FieldToolStatus.WaitCommand);
			};
			break;
		}
	}

	/// <summary>
	/// Runs when the flow is left abruptly. It restores brightness, raises the hand-back signal if
	/// a menu event is running, and destroys each window that exists, checking each one first.
	/// </summary>
	protected override void Quit()
	{/// なんか「抜けた」のでもとに戻す
		ForceResetScreenBrightness();
		if ((currentStatus == FieldToolStatus.DriveEvent) ||
			(currentStatus == FieldToolStatus.DriveEventEnd)) {
			SetEndMenuEventDrivenBegin();
		}
		if (characterSelect.IsCreateWindow) {
			characterSelect.SetOnTriggerOnceTapAction( null );
			characterSelect.MoveWindowAndDestroy();
		}
		if (commonItem.IsCreateWindow) {
			commonItem.MoveWindowAndDestroy();
		}
		if (panelTop.IsCreateWindow) {
			panelTop.MoveWindowAndDestroy();
		}
		if (partySelect.IsCreateWindow) {
			partySelect.MoveWindowAndDestroy();
		}
		if (magicRulaWindow.windowInstance != null) {
			magicRulaWindow.SetDecideLuraDelegate( null );
			magicRulaWindow.MoveWindowAndDestroy();
		}
	}

	public override void CloseButton()
	{
		base.CloseButton();	// 親に委譲
	}
	
	public override void BringInBack(int type)
	{	/// gui_stateで〆られた場合
		// The shared title bar is switched on and given the screen's title message before
		// dispatching, whatever the type.
		StateFlowBaseTemplate<CommonTitleBar, CommonTitleBarStatus>.Get().GetBar().EnableCommonTitleBar( true );
		StateFlowBaseTemplate<CommonTitleBar, CommonTitleBarStatus>.Get().GetBar().SetCommonTitleBarText( 61000 );

		switch (type) {
		case (int)BIB.MorryMemo:
			BackFromMorryMemo();
			break;
		case (int)BIB.SkillDivideup:
			BackFromStrategySkillDivideUp();
			break;
		default:
			UIDebug.LogWarning( "BringInBack:Unknown type:" + type );
			break;
		}
	}
	#endregion


	///
	/// state_update.cs
	///
	#region STATE_UPDATE_METHOD

	/// <summary>
	/// uis the move finished.
	/// </summary>
	void UIMoveFinished() {
		// Reached by name from the finish callbacks set up in BackButton, so renaming it stops the
		// screen from closing.
		UIDebug.Log( "Call UIMoveFinished." );
		UIMoveEndCount++;
	}

	/// <summary>
	/// ends the proc.
	/// </summary>
	void EndProc()
	{
		// All three of the teleport list, character chooser and party chooser instances must be
		// gone, and both list windows must have reported in; until then EndProc is simply polled
		// again.
		if (magicRulaWindow.windowInstance == null) {
		if (characterSelect.windowInstance == null) {
		if (partySelect.windowInstance == null) {
		if (UIMoveEndCount >= 2) {
			EnableUIPanel	( false );

			// The tab strip and bag are returned to their non-item state before Finish.
			StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().characterTab.ChangeTabKind( false, false );
			StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().partyBag.ShowBag(false );
			StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().partyBag.Enabled(false);
			StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().partyBag.InputEnabled(false);

			SetNextStatus(FieldToolStatus.Finish);
			}
		}
		}
		}
	}

	/// <summary>
	/// finishes the proc.
	/// </summary>
	void FinishProc()
	{
		FieldGUIManager.GUIMenu.BackStateFlow(1, false );

		UnlockInputFieldFlow();
	}
	#endregion

	///
	/// state_gui2menu.cs
	///
	#region STATE_TO_MENU_METHOD
	protected override string GetTargetActiveKey()
	{
		// The same key literal is polled in the End methods below, so a change here must be made
		// there too.
		return "k_fld_itemsel";
	}

	protected override void BranchFlow()
	{
		// Reached from WaitSyncFlow. Transfer itself is not listed: it is handled in Pass and only
		// arrives here as TransferDone.
		switch (latestAction) {
		case FieldMenuCommand.Sub.Use:
			RunUseCmd();
			break;
		case FieldMenuCommand.Sub.Equip:
			RunEquipCmd();
			break;
		case FieldMenuCommand.Sub.Remove:
			RunRemoveCmd();
			break;
		case FieldMenuCommand.Sub.Discard:
			RunDiscardCmd();
			break;
		case FieldMenuCommand.Sub.TransferDone:
			RunTransferDoneCmd();
			break;
		case FieldMenuCommand.Sub.Dispose:
			RunDisposeCmd();
			break;
		case FieldMenuCommand.Sub.Sort:
			RunSortCmd();
			break;
		default:
			UIDebug.LogWarning( "Unknown Command:" + latestAction );
			break;
		}
	}

	public void InvokeFieldTool(FieldMenuCommand.Sub nextAct)
	{
		// For example, latestAction Transfer with nextAct TransferDone passes the guard, while a
		// pending Use with Equip arriving logs a warning and is dropped.
		if (latestAction != FieldMenuCommand.Sub.None) {
			if ((latestAction != FieldMenuCommand.Sub.Transfer) || (nextAct != FieldMenuCommand.Sub.TransferDone)) {
				Debug.LogWarning("latestAction isnot None:" + nextAct);
				return;
			}
		}
		latestAction	= nextAct;
		
		switch (nextAct) {
		case FieldMenuCommand.Sub.Use:
			LockInputFieldFlow();
			// SendMessage calls the method by its string name, so StartUseCmd and the other
			// targets below must keep these exact names.
			StateFlowBaseTemplate<FieldTool, FieldToolStatus>.Get().SendMessage("StartUseCmd");
			break;
		case FieldMenuCommand.Sub.Equip:
			LockInputFieldFlow();
			StateFlowBaseTemplate<FieldTool, FieldToolStatus>.Get().SendMessage("StartEquipCmd");
			break;
		case FieldMenuCommand.Sub.Remove:
			LockInputFieldFlow();
			StateFlowBaseTemplate<FieldTool, FieldToolStatus>.Get().SendMessage("StartRemoveCmd");
			break;
		case FieldMenuCommand.Sub.Discard:
			LockInputFieldFlow();
			StateFlowBaseTemplate<FieldTool, FieldToolStatus>.Get().SendMessage("StartDiscardCmd");
			break;
		case FieldMenuCommand.Sub.Transfer:
			LockInputFieldFlow();
			StateFlowBaseTemplate<FieldTool, FieldToolStatus>.Get().SendMessage("StartTransferCmd");
			break;
		case FieldMenuCommand.Sub.Dispose:
			LockInputFieldFlow();
			StateFlowBaseTemplate<FieldTool, FieldToolStatus>.Get().SendMessage("StartDisposeCmd");
			break;
		case FieldMenuCommand.Sub.Sort:
			// Sort and TransferDone leave input as it is; sort locks input only after a button
			// choice in ToSortItemProcess.
			StateFlowBaseTemplate<FieldTool, FieldToolStatus>.Get().SendMessage("StartSortCmd");
			break;
		case FieldMenuCommand.Sub.TransferDone:
			StateFlowBaseTemplate<FieldTool, FieldToolStatus>.Get().SendMessage("SetScreenTransferCmd");
			break;
		default:
			// An unknown command clears latestAction again so the screen is not left blocked.
			latestAction	= FieldMenuCommand.Sub.None;
			Debug.AssertMsg(false, "InvokeFieldTool: {0}", nextAct );
			break;
		}
	}

	public void TapCharacterTab( UIRadioButton obj ) {
		// obj.Data is the tab index. A player index shows the member list and tells the engine the
		// new character; any other index shows the bag list and sends the bag command. Taps
		// outside WaitCommand are ignored.
		int		index		= obj.Data;

		switch(currentStatus) {
		case FieldToolStatus.WaitCommand:
		{
			selectedTab	= index;
			if (GUIUtility.IsPlayerIndex(index) == true) {
				commonItem.MoveWindow			( false );
				panelTop.MoveWindow				( true );
				
				// Both requestShowWindow and RestoreLastIndex are passed the current touch state
				// of the lists.
				panelTop.requestShowWindow	= IsTouchToolListItem();
				panelTop.ChangeList			( index );
				panelTop.RestoreLastIndex	( IsTouchToolListItem(), true );
				currentWindow	= panelTop;

				if (FieldMenuCommand.Get() != null) {
					FieldMenuCommand.MCParam	newMcParam = new FieldMenuCommand.MCParam();
					newMcParam.type							= FieldMenuCommand.MCType.Command;
					newMcParam.command.mainCmd				= FieldMenuCommand.Main.Tool;
					newMcParam.command.fromOrderIndex		= selectedTab;
					
					FieldMenuCommand.Get().SendChangeCharacter(ref newMcParam);
				}
			}
			else {
				commonItem.MoveWindow			( true );
				panelTop.MoveWindow				( false );
				
				commonItem.requestShowWindow	= IsTouchToolListItem();
				commonItem.ChangeList			( index );
				commonItem.RestoreLastIndex		( IsTouchToolListItem(), true );
				currentWindow	= commonItem;

				if (FieldMenuCommand.Get() != null) {
					FieldMenuCommand.Get().SendChangeHukuroCommand();
				}
			}

			// The main-character key is rewritten on every tap, so the next command acts on the
			// shown tab.
			SetPS2MainCharacterID();
			break;
		}
		}
	}

	public bool IsTouchToolListItem() {
		// The single | evaluates both windows' IsTouchListItem and is true if either list has an
		// item touched.
		return (panelTop.IsTouchListItem() | commonItem.IsTouchListItem());
	}


	void BackToPrevious()
	{
		// The SetScreen methods call this to reset the panel before a command goes to the engine;
		// TransferDone, Dispose and Sort change nothing here.
		switch (latestAction) {
		case FieldMenuCommand.Sub.Use:
			SettingUseToWaitCommand();
			break;
		case FieldMenuCommand.Sub.Equip:
			SettingDefaultToWaitCommand();
			break;
		case FieldMenuCommand.Sub.Remove:
			SettingDefaultToWaitCommand();
			break;
		case FieldMenuCommand.Sub.Discard:
			SettingDefaultToWaitCommand();
			break;
		case FieldMenuCommand.Sub.TransferDone:
			break;
		case FieldMenuCommand.Sub.Dispose:
			break;
		case FieldMenuCommand.Sub.Sort:
			break;
		}
	}

	void SyncWaitCommand() {
		var sub		=	dq_menu.GetMenuCtrlIF();
		// Polled until the engine's item-select key is ready; only then are input and the command
		// buttons enabled again.
		if( sub.IsActiveKeyReadyToUse( "k_fld_itemsel" ) )
		{
			UnlockInputFieldFlow();
			currentWindow.EnableActionCommandRadioButton	( true );
			SetNextStatus(FieldToolStatus.WaitCommand);
		}
	}

	/// <summary>
	/// Actions the end message flow.
	/// </summary>
	/// <param name="forceTakeOver">If set to <c>true</c> force take over.</param>
	void ActionEndMessageFlow( bool forceTakeOver = true ) {
		ResetScreenBrightness();
		StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().RevertCharacterTabStatus( selectedTab );
		StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().SetOutCloseInBackClose();
		currentWindow.RestartAnimation	();
		// The last cursor index is read before SetItemList rebuilds the list, then restored with
		// forceTakeOver unless the page now has no items, in which case description and buttons
		// are hidden instead.
		int		lastIndex	= currentWindow.GetLastIndex();
		currentWindow.SetItemList		( selectedTab );
		if (currentWindow.isPageNoItem)
		{
			currentWindow.ShowDescriptionWindow	( false );
			currentWindow.ShowButtonsWindow		( false );
		} else {
			currentWindow.RestoreLastIndex		( lastIndex, forceTakeOver );
		}
		// Clearing latestAction here is what lets the next command through after each normal end.
		latestAction	= FieldMenuCommand.Sub.None;
	}

	/// <summary>
	/// Ons the trigger tap action.
	/// </summary>
	void OnTriggerTapAction()
	{
		UIDebug.Log ("On TapAction.Lock Input.");
		// Given to characterSelect as its once-only tap action, so input locks as soon as a
		// receiver is tapped.
		LockInputFieldFlow();
	}
	#endregion

	///
	///	state_useflow.cs
	///
	#region STATE_FLOW_USE_METHOD
	/// <summary>
	/// Starts the use cmd.
	/// </summary>
	void StartUseCmd()
	{
		// Cleared so an item number from a previous use cannot drive UseCmdEnd's branches.
		usedItemNo		= 0;
		
		/// Dの操作はできないように
		currentWindow.ShowWhat					( false );
		currentWindow.ShowHow					( false );
		currentWindow.ShowWho					( false );

		StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().characterTab.InputEnabled( false );
		StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().partyBag.InputEnabled( false );
		StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().DisableAndDarknessCharacterTab();
		currentWindow.EnableActionCommandRadioButton	( false );

		// Use has no SetScreen status; it goes straight to waiting for the engine sync.
		SetNextStatus(FieldToolStatus.WaitSyncFlow);
	}

	/// <summary>
	/// Sets the screen use cmd.
	/// </summary>
	void SetScreenUseCmd( int itemNo ) {
		// Only item number 364 dims the screen and stops animation when the command is sent; every
		// other number changes nothing here.
		switch (itemNo) {
		case 364:
			DownScreenBrightness();
			currentWindow.StopAnimation		( false );
			break;
		}
	}


	/// <summary>
	/// Runs the use cmd.
	/// </summary>
	void RunUseCmd()
	{
		// Main character, page, cursor and the Use action are all written into the engine keys
		// before SendBtnCmdOK2.
		SetPS2MainCharacterID();
		SetPS2SelectItemID( currentWindow.GetCurrentPageNo(), currentWindow.GetCurrentSelectIndex() );
		SetPS2ActionCommand( FieldMenuCommand.Sub.Use );
		FieldMenuCommand.Get().SendBtnCmdOK2();

		// これ重要
		usedItemNo	= fldcmd_item.get_now_selected_itemsel_itemno();
		// usedItemNo, read just above after the OK, later picks the branch in UseCmdEnd and
		// decides whether SetStartMenuMapEventDrivenBegin unlocks input.
		SetScreenUseCmd( usedItemNo );
		
		// All event flags are cleared before each use, so flags left from a previous event cannot
		// end this one early.
		ResetMenuEventDriven();
		
		SetNextStatus(FieldToolStatus.WaitUseCmd);
	}

	/// <summary>
	/// Waits the use cmd result.
	/// </summary>
	void WaitUseCmdResult()
	{
		var sub		=	dq_menu.GetMenuCtrlIF();
		// The engine's active key after a use decides the route: item command, teleport
		// destination, target selection or direct use. Any other key logs a warning and is polled
		// again.
		string		stopKey	= sub.GetActiveKeyName();
		switch (stopKey) {
		case "k_fld_itemcmd":
			CMenuEventDriven evDr	= dq_menu.GetMenuDriver();
			// The list comes back with input and command buttons on only when the driver reports
			// the checked event.
			if (evDr.IsCheckDriveEvent(menu_drive_id.eMENU_EV_ID.MENUEVID_YAMABIKO_HUE)) {
				UnlockInputFieldFlow();
				currentWindow.EnableActionCommandRadioButton	( true );
				SetNextStatus(FieldToolStatus.WaitCommand);
			}
			break;
		case "k_field_jumpto":	// 魔法ルーラ
			// ToMagicRula is invoked by name once the jump key is ready.
			if (sub.IsActiveKeyReadyToUse(stopKey)) {
				StateFlowBaseTemplate<FieldTool, FieldToolStatus>.Get().SendMessage("ToMagicRula");
			}
			break;
		
		case "k_fld_itemcmd_target_sel":
		{
			if (sub.IsActiveKeyReadyToUse(stopKey)) {
				// partySelect is created on first need and reused after that.
				if (partySelect.IsCreateWindow == false) {
				partySelect.CreateStart();
				partySelect.Init();
				}
				// The carried item's id gives its normal action id, and both are passed to
				// partySelect.
				int								itemID			= currentWindow.GetSelectedCarryItemID();
				currentWindow.MoveWindowImmediate	( false );
				
				currentWindow.ShowWhat				( false );
				currentWindow.ShowHow				( false );
				currentWindow.ShowWho				( false );

				int								useID			= itemID;
				ACTION_LIST_E					actionNormalID	= (ACTION_LIST_E) itemdata.GetActionNormalID( useID );

				partySelect.SetDecidePartyMemberMethod( UseCmdWithSelect );
				partySelect.SetAction				( BattleCommand.Tools, actionNormalID, useID );
				partySelect.MoveWindow				( true );

				UnlockInputFieldFlow				();
				// Marks the chooser as open so UseCmdEnd and BackButton slide the list back.
				useTargetSelectWindow	= true;
				SetNextStatus						(FieldToolStatus.UseCmdTargetSelect);
			}
			break;
		}
		case "k_fld_itemcmd_use":
			if(sub.IsActiveKeyReadyToUse(stopKey))
			{
				StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().SetOutCloseOutBackClose();
				useTargetSelectWindow	= false;
				// With no menu event begun the use ends through the message path; once
				// startMenuEventBegin is set, the DriveEvent handshake takes over instead.
				if (IsEnableUseImmediate()) {
					// 即時に終わるならメッセージを出さない
					UseCmdImmediate();
				}
				else {
					SetNextStatus(FieldToolStatus.DriveEvent);
				}
			}
			break;
		default:
			Debug.LogWarning( "Unknown ActiveKey:" + stopKey );
			break;
		}
	}

	/// <summary>
	/// Uses the cmd immediate.
	/// </summary>
	void UseCmdImmediate() {
		// Restores the panel, dims and stops animation, then waits for the message window so the
		// UseCmd status only starts after it has opened.
		SettingUseToWaitCommand();
		DownScreenBrightness			();
		currentWindow.StopAnimation		( false );

		// メッセージウィンドウが開くまで待つ
		SetMessageWindowOpenStartedDelegate( SyncUseCmdStart );
		SetNextStatus					(FieldToolStatus.SyncMessageWindowOpenStarted);
	}

	/// <summary>
	/// Uses the index of the cmd with select.
	/// </summary>
	void UseCmdWithSelect()
	{
		LockInputFieldFlow();

		// Called by partySelect on a decision; the chosen TargetGroupListId is written as the
		// target key row, alongside character and item, before the OK.
		StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().SetOutCloseOutBackClose();
		DownScreenBrightness			();
		currentWindow.StopAnimation		( false );

		BattleListResult				result	= partySelect.GetResult();

		SetPS2MainCharacterID			();
		SetPS2SelectItemID				( currentWindow.GetCurrentPageNo(), currentWindow.GetCurrentSelectIndex() );
		SetPS2UseTargetCharacterID		( result.TargetGroupListId );

		SetPS2ActionCommand				( FieldMenuCommand.Sub.Use );
		FieldMenuCommand.Get().SendBtnCmdOK2();

		// メッセージウィンドウが開くまで待つ
		SetMessageWindowOpenStartedDelegate( SyncUseCmdStart );
		SetNextStatus					(FieldToolStatus.SyncMessageWindowOpenStarted);
	}

	void SyncUseCmdStart( int opt ) {
		UnlockInputFieldFlow();
		SetNextStatus(FieldToolStatus.UseCmd);
	}

	/// <summary>
	/// Uses the cmd end.
	/// </summary>
	void UseCmdEnd()
	{
		var sub		=	dq_menu.GetMenuCtrlIF();

		// Each poll has two outcomes: the engine is back on item select and the use ends normally,
		// or it is still busy and a per-item event check may hand off to another screen.
		if (sub.IsActiveKeyReadyToUse("k_fld_itemsel")) {
			currentWindow.EnableActionCommandRadioButton	( true );
			if (useTargetSelectWindow) {
				SettingUseTargetSelectToWaitCommand			();
				useTargetSelectWindow	= false;
			}
			currentWindow.ResetListTouch();
			ActionEndMessageFlow							();
			SetNextStatus(FieldToolStatus.SyncWaitCommand);
		}
		else {
			CMenuEventDriven evDr	= dq_menu.GetMenuDriver();
			// Branches on the item number stored by RunUseCmd; for numbers not listed, polling
			// simply repeats until item select is ready.
			switch (usedItemNo) {
			case 288:		// スキルの種1
			case 329:		// スキルの種2
				if (evDr.IsCheckDriveEvent(menu_drive_id.eMENU_EV_ID.MENUEVID_SKILL_SEED) == true) {
					// The first message window is closed before the skill divide-up screen opens.
					CDQMes mD = dq_menu.DqCommand.AnalyzeMes[0];
					mD.CloseMesWin();
					if (useTargetSelectWindow) {
						SettingUseTargetSelectToWaitCommand			();
						useTargetSelectWindow	= false;
					}
					ToUseSkillSeedFirstHalf();
					SetNextStatus(FieldToolStatus.DriveEvent);
				}
				break;
			case 369:	// モリーのメモ
			case 370:	// モリーのメモ
			case 371:	// モリーのメモ
				if (evDr.IsCheckDriveEvent(menu_drive_id.eMENU_EV_ID.MENUEVID_MORI_MEMO) == true) {
					// List and tabs are disabled while the event runs; BackFromMorryMemo turns
					// them back on.
					currentWindow.EnableList(false);
					currentWindow.SetEnable	(false);
					StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().characterTab.InputEnabled( false );
					StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().partyBag.InputEnabled( false );
					SetNextStatus(FieldToolStatus.DriveEvent);
				}
				break;
			case 357: // 世界地図
				if (evDr.IsCheckDriveEvent(menu_drive_id.eMENU_EV_ID.MENUEVID_WORLD_MAP) == true) {
				}
				break;
			}
		}
	}

	/// <summary>
	/// １枚目へ
	/// </summary>
	public void ToUseSkillSeedFirstHalf()
	{
		// Brightness and tab state are restored and the list hidden before the divide-up screen
		// starts.
		ResetScreenBrightness();
		currentWindow.MoveWindowImmediate	( false );
		StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().RevertCharacterTabStatus( selectedTab );
		StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().SetOutCloseInBackClose();
		ToStrategySkillDivideUp();
	}

	/// <summary>
	/// 2枚目へ
	/// </summary>
	public void ToUseSkillSeedSecondHalf()
	{
		// Restores brightness and restarts the animation of the divide-up screen's window control.
		ResetScreenBrightness();
		StrategySkillDivideUp		strategySkillDivideUp	= StateFlowBaseTemplate<StrategySkillDivideUp, StrategySkillDivideUpStatus>.Get();
		strategySkillDivideUp._windowControl.RestartAnim();
	}

	/// <summary>
	/// edu_skillへ飛ばす
	/// </summary>
	void ToStrategySkillDivideUp()
	{
		StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().partyBag.ShowBag(false);
		// Saves the current tab and selects the target member's tab when it differs; for example,
		// tab 0 current with target 2 selects tab 2.
		tmpBeforeStrategySkillTab		= selectedTab;
		BattleListResult				result	= partySelect.GetResult();

		skillSeedTargetIndex			= result.TargetGroupListId;
		if (skillSeedTargetIndex != tmpBeforeStrategySkillTab) {
			StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().characterTab.Selected( skillSeedTargetIndex );
		}
		StrategySkillDivideUp		strategySkillDivideUp	= StateFlowBaseTemplate<StrategySkillDivideUp, StrategySkillDivideUpStatus>.Get();
		// These three flags are set before StartMenu so the divide-up screen knows it was entered
		// from a skill seed.
		strategySkillDivideUp.enableState		= true;
		strategySkillDivideUp.mIsFromStrength	= true;
		strategySkillDivideUp.mIsFromSkillSeed	= true;
		strategySkillDivideUp.StartMenu();
	}

	void BackFromStrategySkillDivideUp()
	{
		FieldCharacterTabWindow charTab	= (StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().characterTab);
		FieldPartyBagWindow partyBag	= (StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().partyBag);

		// Signals hand-back to the event driver and reconnects tab taps to this screen before
		// restoring the selection.
		SetEndMenuEventDrivenBegin	();
		charTab.SetTapCharacterTabDelegate( TapCharacterTab );
		partyBag.SetTapCharacterTabDelegate( TapCharacterTab );
		partyBag.ShowBag			( true );

		// For example, saved tab 1 while tab 2 is selected: if 1 is a player index tab 1 is
		// selected again, otherwise bag entry 0. Equal indices change nothing.
		int		nowSelected		= charTab.GetSelectedIndex();
		if (nowSelected != tmpBeforeStrategySkillTab)
		{
			if (GUIUtility.IsPlayerIndex(tmpBeforeStrategySkillTab) == true) {
				charTab.Selected( tmpBeforeStrategySkillTab );
			}
			else {
				partyBag.Selected( 0 );
			}
		}

		currentWindow.ResetListTouch();
		currentWindow.MoveWindow					( true );
	}

	void BackFromMorryMemo()
	{
		// Undoes the disabling that UseCmdEnd did for the memo item numbers.
		currentWindow.ResetListTouch();
		currentWindow.EnableList					( true );
		currentWindow.SetEnable						( true );
		StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().characterTab.InputEnabled( true );
		StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().partyBag.InputEnabled( true );
	}

	bool IsEnableUseImmediate() {
		// Returns true unless a menu event has begun: startMenuEventBegin false gives true, true
		// gives false.
		bool		enableUseImmediate	= true;
		if (startMenuEventBegin) {
			enableUseImmediate	= false;
		}
		return enableUseImmediate;
	}

	/// <summary>
	/// Sets the screen driving cmd.
	/// </summary>
	void SetScreenMenuEventDriven()
	{
		// Waits for the event's start to be reported finished, then unlocks input.
		if (IsStartMenuEventDrivenEnd()) {
			UnlockInputFieldFlow();
			SetNextStatus(FieldToolStatus.DriveEventEnd);
		}
	}

	/// <summary>
	/// cmds the end.
	/// </summary>
	void MenuEventDrivenEnd()
	{
		// Once the event reports its end, the list is refreshed and the screen returns to syncing
		// with item select.
		if (IsEndMenuEventDrivenEnd()) {
			currentWindow.EnableActionCommandRadioButton	( true );
			currentWindow.ResetListTouch();
			ActionEndMessageFlow							();
			SetNextStatus(FieldToolStatus.SyncWaitCommand);
		}
	}

	void ResetMenuEventDriven() {
		startMenuEventBegin	= false;
		startMenuEventEnd	= false;
		endMenuEventBegin	= false;
		endMenuEventEnd		= false;
	}

	public void SetStartMenuEventDrivenBegin( bool resetUnlock = true ) {	// デフォ：リセット実行
		// Acts only on the first call after a reset: it optionally unlocks, sets the flag and
		// locks input, so later calls leave the lock alone.
		if (startMenuEventBegin == false) {
			if (resetUnlock) {
				UnlockInputFieldFlow();
			}
			startMenuEventBegin	= true;
			LockInputFieldFlow();
		}
	}

	public void SetStartMenuMapEventDrivenBegin() {
		/// 地図を使った場合のみ
		if (startMenuEventBegin == false) {
			// Same as the method above, but usedItemNo 357 skips the unlock; any other number
			// unlocks first, and both then set the flag and lock.
			bool		isReset		= true;
			switch(usedItemNo) {
			case 357:
				isReset	= false;
				break;
			}
			if (isReset) {
				UnlockInputFieldFlow();
			}
			startMenuEventBegin	= true;
			LockInputFieldFlow();
		}
	}

	public void SetStartMenuEventDrivenEnd() {
		startMenuEventEnd	= true;
	}

	public void SetEndMenuEventDrivenBegin() {
		// Locks input once, on the first hand-back signal.
		if (endMenuEventBegin == false) {
			endMenuEventBegin	= true;
			LockInputFieldFlow();
		}
	}

	public void SetEndMenuEventDrivenEnd() {
		endMenuEventEnd	= true;
	}

	public bool IsStartMenuEventDrivenBegin() {
		return startMenuEventBegin;
	}

	public bool IsStartMenuEventDrivenEnd() {
		return startMenuEventEnd;
	}

	public bool IsEndMenuEventDrivenBegin() {
		return endMenuEventBegin;
	}

	public bool IsEndMenuEventDrivenEnd() {
		return endMenuEventEnd;
	}
	#endregion

	///
	/// state_usemethod.cs
	///
	#region USE_METHOD
	/// <summary>
	/// Enables the display field tool.
	/// </summary>
	/// <param name="sw">If set to <c>true</c> sw.</param>
	private void EnableDisplayFieldTool( bool sw ) {
		// Acts only when sw differs from the stored state, so repeated calls with the same value
		// do nothing; list, character strip and bag are hidden or shown together.
		if (enableDisplayUI != sw) {
			if (sw == false) {
				currentWindow.MoveWindowImmediate	( false );
				StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().characterTab.ShowChar(false);
				StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().partyBag.ShowBag(false);
			}
			else {
				currentWindow.MoveWindowImmediate	( true );
				StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().characterTab.ShowChar(true);
				StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().partyBag.ShowBag(true);
			}
			enableDisplayUI	= sw;
		}
	}

	/// <summary>
	/// Enables the menu event driven.
	/// </summary>
	public void EnableFieldToolUI() {
		// Marks hand-back as begun, which locks input, and shows the screen again.
		SetEndMenuEventDrivenBegin();
		EnableDisplayFieldTool( true );
	}

	/// <summary>
	/// Disables the menu event driven.
	/// </summary>
	public void DisableFieldToolUI() {
		// Marks the event start as finished and hides the screen, which lets DriveEvent move on to
		// DriveEventEnd.
		SetStartMenuEventDrivenEnd();
		EnableDisplayFieldTool( false );
	}
	#endregion

	///
	///	state_equipflow.cs
	///
	#region STATE_FLOW_EQUIP_METHOD
	/// <summary>
	/// Starts the equip cmd.
	/// </summary>
	void StartEquipCmd()
	{
		/// Dの操作はできないように
		currentWindow.ShowWhat					( false );
		currentWindow.ShowHow					( false );
		currentWindow.ShowWho					( false );

		StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().characterTab.InputEnabled( false );
		StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().partyBag.InputEnabled( false );
		currentWindow.EnableActionCommandRadioButton	( false );

		// Equip, Remove and Discard share one shape: Start turns off tabs and buttons, SetScreen
		// resets the panel and dims, then WaitSyncFlow, and Run sends OK and waits for the message
		// window.
		SetNextStatus(FieldToolStatus.Equip);
	}

	/// <summary>
	/// Sets the screen equip cmd.
	/// </summary>
	void SetScreenEquipCmd()
	{
		// BackToPrevious returns the panel to its list state before the screen is dimmed.
		BackToPrevious();
		DownScreenBrightness();
		currentWindow.StopAnimation		( false );

		SetNextStatus(FieldToolStatus.WaitSyncFlow);
	}

	/// <summary>
	/// Runs the equip cmd.
	/// </summary>
	void RunEquipCmd()
	{
		// The tab strip goes to SetOutCloseOutBackClose while the engine shows its message;
		// ActionEndMessageFlow later switches it to SetOutCloseInBackClose.
		StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().SetOutCloseOutBackClose();

		SetPS2MainCharacterID();
		SetPS2SelectItemID( currentWindow.GetCurrentPageNo(), currentWindow.GetCurrentSelectIndex() );

		SetPS2ActionCommand( FieldMenuCommand.Sub.Equip );
		FieldMenuCommand.Get().SendBtnCmdOK2();
		SetMessageWindowOpenStartedDelegate( SyncEquipCmdStart );
		SetNextStatus(FieldToolStatus.SyncMessageWindowOpenStarted);
	}

	void SyncEquipCmdStart( int opt ) {
		UnlockInputFieldFlow();
		SetNextStatus(FieldToolStatus.EquipEnd);
	}

	/// <summary>
	/// Equips the cmd end.
	/// </summary>
	void EquipCmdEnd()
	{
		var sub		=	dq_menu.GetMenuCtrlIF();

		// Polled until item select is ready; then the buttons, list touch and list are restored.
		if (sub.IsActiveKeyReadyToUse("k_fld_itemsel")) {
			currentWindow.EnableActionCommandRadioButton		( true );
			currentWindow.ResetListTouch();
			ActionEndMessageFlow							();
			SetNextStatus(FieldToolStatus.SyncWaitCommand);
		}
	}
	#endregion

	///
	///	state_removeflow.cs
	///
	#region STATE_FLOW_REMOVE_METHOD
	/// <summary>
	/// Starts the remove cmd.
	/// </summary>
	void StartRemoveCmd()
	{
		/// Dの操作はできないように
		currentWindow.ShowWhat					( false );
		currentWindow.ShowHow					( false );
		currentWindow.ShowWho					( false );

		StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().characterTab.InputEnabled( false );
		StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().partyBag.InputEnabled( false );
		currentWindow.EnableActionCommandRadioButton	( false );

		SetNextStatus(FieldToolStatus.Remove);
	}

	/// <summary>
	/// Sets the screen remove cmd.
	/// </summary>
	void SetScreenRemoveCmd()
	{
		BackToPrevious();
		DownScreenBrightness();
		currentWindow.StopAnimation		( false );

		SetNextStatus(FieldToolStatus.WaitSyncFlow);
	}

	/// <summary>
	/// Runs the remove cmd.
	/// </summary>
	void RunRemoveCmd()
	{
		StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().SetOutCloseOutBackClose();

		SetPS2MainCharacterID();
		SetPS2SelectItemID( currentWindow.GetCurrentPageNo(), currentWindow.GetCurrentSelectIndex() );

		// The action row written into the item-command key is Remove.
		SetPS2ActionCommand( FieldMenuCommand.Sub.Remove );
		FieldMenuCommand.Get().SendBtnCmdOK2();
		SetMessageWindowOpenStartedDelegate( SyncRemoveCmdStart );
		SetNextStatus(FieldToolStatus.SyncMessageWindowOpenStarted);
	}

	void SyncRemoveCmdStart( int opt ) {
		UnlockInputFieldFlow();
		SetNextStatus(FieldToolStatus.RemoveEnd);
	}

	/// <summary>
	/// Removes the cmd end.
	/// </summary>
	void RemoveCmdEnd()
	{
		var sub		=	dq_menu.GetMenuCtrlIF();

		if (sub.IsActiveKeyReadyToUse("k_fld_itemsel")) {
			currentWindow.EnableActionCommandRadioButton		( true );
			currentWindow.ResetListTouch();
			ActionEndMessageFlow							();
			SetNextStatus(FieldToolStatus.SyncWaitCommand);
		}
	}
	#endregion

	///
	///	state_discardflow.cs
	///
	#region STATE_FLOW_DISCARD_METHOD
	/// <summary>
	/// Starts the discard cmd.
	/// </summary>
	void StartDiscardCmd()
	{
		/// Dの操作はできないように
		currentWindow.ShowWhat					( false );
		currentWindow.ShowHow					( false );
		currentWindow.ShowWho					( false );

		StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().characterTab.InputEnabled( false );
		StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().partyBag.InputEnabled( false );
		currentWindow.EnableActionCommandRadioButton	( false );

		SetNextStatus(FieldToolStatus.Discard);
	}

	/// <summary>
	/// Sets the screen discard cmd.
	/// </summary>
	void SetScreenDiscardCmd()
	{
		BackToPrevious();
		DownScreenBrightness();
		currentWindow.StopAnimation		( false );

		SetNextStatus(FieldToolStatus.WaitSyncFlow);
	}

	/// <summary>
	/// Runs the discard cmd.
	/// </summary>
	void RunDiscardCmd()
	{
		StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().SetOutCloseOutBackClose();

		SetPS2MainCharacterID();
		SetPS2SelectItemID( currentWindow.GetCurrentPageNo(), currentWindow.GetCurrentSelectIndex() );

		SetPS2ActionCommand( FieldMenuCommand.Sub.Discard );
		FieldMenuCommand.Get().SendBtnCmdOK2();
		SetMessageWindowOpenStartedDelegate( SyncDiscardCmdStart );
		SetNextStatus(FieldToolStatus.SyncMessageWindowOpenStarted);
	}


	void SyncDiscardCmdStart( int opt ) {
		UnlockInputFieldFlow();
		SetNextStatus(FieldToolStatus.DiscardEnd);
	}

	/// <summary>
	/// Discards the cmd end.
	/// </summary>
	void DiscardCmdEnd()
	{
		var sub		=	dq_menu.GetMenuCtrlIF();

		if (sub.IsActiveKeyReadyToUse("k_fld_itemsel")) {
			currentWindow.EnableActionCommandRadioButton		( true );
			currentWindow.ResetListTouch();
			ActionEndMessageFlow							();
			SetNextStatus(FieldToolStatus.SyncWaitCommand);
		}
	}
	#endregion

	///
	///	state_transferflow.cs
	///
	#region STATE_FLOW_PASS_METHOD
	/// <summary>
	/// Starts the transfer cmd.
	/// </summary>
	void StartTransferCmd()
	{
		// Tabs darken and command buttons turn off. An unloaded chooser is loaded and set up
		// through PassLoad and PassCreate; an already built one goes straight to SettingToPass.
		StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().DisableAndDarknessCharacterTab();
		currentWindow.EnableActionCommandRadioButton		( false );

		if (characterSelect.IsLoaded == false) {
			characterSelect.Load();
			SetNextStatus(FieldToolStatus.PassLoad);
		}
		else {
			if (characterSelect.IsCreateWindow) {
				SettingToPass();
			}
		}
	}

	/// <summary>
	/// Settings to pass.
	/// </summary>
	void SettingToPass()
	{
		// The giver is the selected tab, and the item is the carried item index under the cursor.
		characterSelect.passPlayerIndex		= selectedTab;
		characterSelect.passCarryItemIndex	= currentWindow.GetSelectedCarryItemIndex();

		int		lastPassCursorIndex			=	recordLastPassCursor.GetCursor ();
		// A negative recorded cursor is clamped to 0 before the chooser list opens there; for
		// example, -1 becomes 0.
		if (lastPassCursorIndex < 0)
		{
			lastPassCursorIndex	= 0;
		}

		// The list is disabled, so only the chooser takes input while in Pass.
		currentWindow.EnableList			( false );
		characterSelect.SetOnTriggerOnceTapAction( OnTriggerTapAction );
		characterSelect.GetComponentInChildren<TweenDelayPlay>().PlayForward();
		characterSelect.ChangeList			( lastPassCursorIndex );
		UnlockInputFieldFlow				();

		SetNextStatus						(FieldToolStatus.Pass);
	}

	/// <summary>
	/// Sets the screen transfer cmd.
	/// </summary>
	void SetScreenTransferCmd()
	{
		BackToPrevious();
		DownScreenBrightness();
		currentWindow.StopAnimation			( false );

		SetNextStatus(FieldToolStatus.WaitSyncFlow);
	}

	/// <summary>
	/// Runs the transfer done cmd.
	/// </summary>
	void RunTransferDoneCmd()
	{
		StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().SetOutCloseOutBackClose();

		// The receiver index and the receiver's page and cursor come from characterSelect; the
		// giver and item come from currentWindow.
		int		passCharIndex	= characterSelect.GetToCharIndex();

		SetPS2ActionCommand( FieldMenuCommand.Sub.Transfer );

		SetPS2MainCharacterID();
		SetPS2SelectItemID( currentWindow.GetCurrentPageNo(), currentWindow.GetCurrentSelectIndex() );

		SetPS2TarnsferCharacterID ( passCharIndex );
		SetPS2TransferItemID( characterSelect.GetCurrentPageNo(), characterSelect.GetCurrentSelectIndex() );
		FieldMenuCommand.Get().SendBtnCmdOK2();

		// SettingPassToWaitCommand runs before the message wait and disables the list colliders;
		// TransferDoneCmdEnd turns them back on.
		SettingPassToWaitCommand();

		// メッセージウィンドウが開くまで待つ
		SetMessageWindowOpenStartedDelegate( SyncTransferDoneCmdStart );
		SetNextStatus(FieldToolStatus.SyncMessageWindowOpenStarted);
	}

	void SyncTransferDoneCmdStart( int opt ) {
		UnlockInputFieldFlow();
		SetNextStatus(FieldToolStatus.PassEnd);
	}

	/// <summary>
	/// Transfers the done cmd end.
	/// </summary>
	void TransferDoneCmdEnd()
	{
		var sub		=	dq_menu.GetMenuCtrlIF();

		if (sub.IsActiveKeyReadyToUse("k_fld_itemsel")) {
			// Re-enables the list colliders that SettingPassToWaitCommand turned off.
			currentWindow.EnableListCollider			( true );
			currentWindow.EnableActionCommandRadioButton	( true );
			currentWindow.ResetListTouch();
			ActionEndMessageFlow							();
			SetNextStatus(FieldToolStatus.SyncWaitCommand);
		}
	}
	#endregion

	///
	///	state_selectflow.cs
	///
	#region STATE_FLOW_SELECT_METHOD

	/// <summary>
	/// Settings the wait command default.
	/// </summary>
	void SettingWaitCommandDefault() {
		currentWindow.SettingItemPanelDefault();
	}
	
	/// <summary>
	/// Settings the active list touch.
	/// </summary>
	public void SettingActiveListTouch() {
		// Shows description, buttons and the how panel for a touched list item, and moves to
		// WaitCommand.
		currentWindow.ShowDescriptionWindow	( true );
		currentWindow.ShowCharacterWindow	( false );
		currentWindow.ShowButtonsWindow		( true );
		currentWindow.ShowWhat				( false );
		currentWindow.ShowWho				( false );
		currentWindow.ShowHow				( true );

		SetNextStatus(FieldToolStatus.WaitCommand);
	}

	void SettingUseToHow() {
		currentWindow.ShowWhat				( false );
		currentWindow.ShowHow				( true );
		currentWindow.ShowWho				( false );
		currentWindow.ShowCharacterWindow	( false );
		currentWindow.ShowButtonsWindow		( true );
		StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().RevertCharacterTabStatus( selectedTab );
		currentWindow.TwichInfoClear		();
	}

	void SettingWhoToUse() {
		// Undoes the target chooser on cancel: the list is put back, the chooser slid out, the
		// buttons enabled and the how panel shown.
		currentWindow.MoveWindowImmediate	( true );
		partySelect.MoveWindow				( false );
		currentWindow.EnableActionCommandRadioButton	( true );
		currentWindow.ShowWhat				( false );
		currentWindow.ShowHow				( true );
		currentWindow.ShowWho				( false );
		currentWindow.ShowCharacterWindow	( false );
		currentWindow.ShowButtonsWindow		( true );
		StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().RevertCharacterTabStatus( selectedTab );
		currentWindow.TwichInfoClear		();
	}

	void SettingPassToHow() {
		// Undoes SettingToPass: list and buttons on, decision reset, chooser tween reversed and
		// the how panel shown.
		currentWindow.EnableList			( true );
		currentWindow.ResetListDecision		();
		currentWindow.EnableActionCommandRadioButton	( true );
		characterSelect.GetComponentInChildren<TweenDelayPlay>().PlayReverse();
		
		currentWindow.ShowWhat				( false );
		currentWindow.ShowHow				( true );
		currentWindow.ShowWho				( false );
		StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().RevertCharacterTabStatus( selectedTab );
	}

	void SettingUseToWaitCommand() {
		currentWindow.ShowWhat				( true );
		currentWindow.ShowHow				( false );
		currentWindow.ShowWho				( false );
		StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().RevertCharacterTabStatus( selectedTab );
	}

	void SettingUseTargetSelectToWaitCommand() {
		// Used after a targeted use; tab status is not reverted here, because ActionEndMessageFlow
		// does that afterwards.
		currentWindow.MoveWindowImmediate	( true );
		partySelect.MoveWindow				( false );
		currentWindow.ShowWhat				( true );
		currentWindow.ShowHow				( false );
		currentWindow.ShowWho				( false );
	}

	void SettingPassToWaitCommand() {
		currentWindow.EnableList			( true );
		currentWindow.ResetListDecision		();
		// With colliders off, the list cannot be touched under the engine message.
		currentWindow.EnableListCollider		( false );
		AddDownScreenBrightness				();
		characterSelect.GetComponentInChildren<TweenDelayPlay>().PlayReverse();
		currentWindow.ShowWhat				( true );
		currentWindow.ShowHow				( false );
		currentWindow.ShowWho				( false );
	}
	
	void SettingDefaultToWaitCommand() {
		currentWindow.ShowWhat				( true );
		currentWindow.ShowHow				( false );
		currentWindow.ShowWho				( false );
		StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().RevertCharacterTabStatus( selectedTab );
	}
	#endregion

		
	///
	/// state_sortflow.cs
	///
	#region STATE_FLOW_SORT_METHOD
	private delegate void DispMessageSelect2Process( MessageWindow.InputStyle inputResult );
	private delegate void DispMessageSelect3Process( MessageWindow.InputStyle inputResult );
	private delegate void AfterDispMessageProcess();
	private delegate void OpenStartedDelegate( int opt );

	private	void StartMessage(string msg, MessageWindow.Style style = MessageWindow.Style.MessageClick) {
		// The single-string form wraps the message in an array and always uses the upper position.
		StartMessage( new string[]{msg}, style, MessageWindow.Position.Upper );
	}

	private void StartMessage(string[] msgs, MessageWindow.Style style = MessageWindow.Style.MessageClick, MessageWindow.Position position = MessageWindow.Position.Upper) {
		MessageWindowUtility.Open( msgs, style, position, false, true );
		// After opening, the tab strip is put into its out state for the duration of the message.
		StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().SetOutCloseOutBackClose();
	}

	private void AddMessage(string msg) {
		MessageWindowControl	msgCtrl	= MessageWindowManager.Instance.Controller;
		msgCtrl.AddMessage( msg );
	}

	private void AddMessage(string[] msgs) {
		MessageWindowControl	msgCtrl	= MessageWindowManager.Instance.Controller;
		msgCtrl.AddMessage( msgs );
	}

	private void EndMessage() {
		MessageWindowControl	msgCtrl	= MessageWindowManager.Instance.Controller;
		msgCtrl.Close();
	}

	private bool IsEndMessage() {
		// A message counts as finished once the controller reports drawing done.
		return MessageWindowManager.Instance.Controller.IsDrawFinished();
	}

	private	void EndMessageFlow() {
		// Closes the message, restores brightness and tabs, rebuilds the list, clears latestAction
		// and returns to WaitCommand directly, without the SyncWaitCommand step.
		EndMessage();
		ResetScreenBrightness();
		StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().RevertCharacterTabStatus( selectedTab );
		StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().SetOutCloseInBackClose();
		currentWindow.RestartAnimation	();
		currentWindow.SetItemList		( selectedTab );
		latestAction	= FieldMenuCommand.Sub.None;
		SetNextStatus					(FieldToolStatus.WaitCommand);
	}

	OpenStartedDelegate				syncOpenStartedDelegate;
	private void SetMessageWindowOpenStartedDelegate(OpenStartedDelegate osdelg) {
		// Only one pending callback is kept; setting a new one replaces the old.
		syncOpenStartedDelegate	= osdelg;
	}

	private void SyncMessageWindowOpenStarted() {
		// メッセージウィンドウが開いているか判断
		if (TouchGameUtility.messageWindowOpened == true) {
			UIDebug.Log ("Sync.MessageWindow Open Started.");
			if (syncOpenStartedDelegate != null) {
				syncOpenStartedDelegate ( 0 );
				syncOpenStartedDelegate = null;
			}
		}
		else {
			// If the message window is not open, item select becoming ready also releases the
			// callback, so the flow moves on either way; the callback runs once and is then
			// cleared.
			var sub		=	dq_menu.GetMenuCtrlIF();

			if (sub.IsActiveKeyReadyToUse("k_fld_itemsel")) {
				UIDebug.Log("Sync. k_fld_itemsel Started.");
				if (syncOpenStartedDelegate != null) {
					syncOpenStartedDelegate ( 0 );
					syncOpenStartedDelegate = null;
				}
			}
			else {
				UIDebug.Log ("Wait.MessageWindow not Opened.");
			}
		}
	}
	#endregion


	///
	/// state_ruraflow.cs
	///
	#region STATE_FLOW_RULA_METHOD
	/// <summary>
	/// Tos the magic rula.
	/// </summary>
	void ToMagicRula()
	{
		// Loads the teleport window when needed; if it is already loaded it is created when
		// missing, and PreMagicRula finishes setup in both cases.
		if (magicRulaWindow.IsLoaded == false) {
			magicRulaWindow.Load();
			SetNextStatus( FieldToolStatus.LoadMagicRula );
		}
		else {
			if (magicRulaWindow.IsCreateWindow == false) {
				magicRulaWindow.CreateStart();
			}
			SetNextStatus( FieldToolStatus.PreMagicRula );
		}
	}

	/// <summary>
	/// Decides the lura.
	/// </summary>
	/// <param name="opt">Opt.</param>
	public void DecideLura(int opt) {
		// Called back by the teleport window; it stores opt and invokes ToDecideMagicRulaLocation
		// by name.
		StateFlowBaseTemplate<FieldTool, FieldToolStatus>.Get().optionUsingMagic	= opt;
		StateFlowBaseTemplate<FieldTool, FieldToolStatus>.Get().SendMessage		( "ToDecideMagicRulaLocation" );
	}

	/// <summary>
	/// Tos the decide magic rula location.
	/// </summary>
	void ToDecideMagicRulaLocation()
	{
		snd_mngr.sndSePlay(dq_menu.GetCmdEnvInfo().GetScene().GetSeBattleID(), 8, 0);

		// Sends a Magic action with Use as the sub-command. For example, the third destination
		// chosen from tab 1 gives objectIndex 2 and fromOrderIndex 1.
		int tabIndex = selectedTab;
		int listIndex = magicRulaWindow.GetListIndex();

		if (FieldMenuCommand.Get() != null) {
			FieldMenuCommand.MCParam	newMcParam;
			newMcParam = new FieldMenuCommand.MCParam();
			newMcParam.type							= FieldMenuCommand.MCType.Action;
			newMcParam.actionCmd.mainCmd			= FieldMenuCommand.Main.Magic;
			//	ここはどう行動するか
			newMcParam.actionCmd.subCmd				= FieldMenuCommand.Sub.Use;
			//	ここは魔法リストの中で0から何番目のデータが送られたか
			newMcParam.actionCmd.objectIndex		= listIndex;
			newMcParam.actionCmd.fromOrderIndex		= tabIndex;

			FieldMenuCommand.Get().SendBtnCmdOK2( ref newMcParam );
		}


		// The teleport list stops taking input and animating while the engine acts;
		// MagicRulaCmdEnd then waits for item select.
		StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().characterTab.InputEnabled(false);
		StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().SetOutCloseOutBackClose();
		DownScreenBrightness			();
		magicRulaWindow.SetEnable		( false );
		magicRulaWindow.StopAnimation	( false );
		SetNextStatus					(FieldToolStatus.MagicRulaCmdEnd);
	}

	/// <summary>
	/// Settings the rula to use.
	/// </summary>
	void SettingRulaToUse()
	{///// 決定を押したら	あるいは魔法ルーラ自体をキャンセルする
		currentWindow.EnableActionCommandRadioButton	( true );
		currentWindow.ResetListDecision		();
		currentWindow.MoveWindowImmediate	( true );
		// The teleport window may already be gone, so its instance is checked before moving it.
		if (magicRulaWindow.windowInstance != null) {
			magicRulaWindow.MoveWindow			( false );
		}
		StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().RevertCharacterTabStatus( selectedTab );
	}

	/// <summary>
	/// Magics the rula cmd end.
	/// </summary>
	void MagicRulaCmdEnd()
	{
		var sub		=	dq_menu.GetMenuCtrlIF();
		// Polled; once item select is ready, the teleport list slides out and the item list comes
		// back with the what panel shown.
		if (sub.IsActiveKeyReadyToUse("k_fld_itemsel")) {
			currentWindow.MoveWindowImmediate			( true );
			if (magicRulaWindow.windowInstance != null) {
				magicRulaWindow.MoveWindow				( false );
			}
			currentWindow.ShowWhat						( true );
			currentWindow.ShowHow						( false );
			currentWindow.ShowWho						( false );
			currentWindow.EnableActionCommandRadioButton( true );
			currentWindow.ResetListTouch();
			ActionEndMessageFlow						();
			SetNextStatus(FieldToolStatus.SyncWaitCommand);
		}
	}
	#endregion

	///
	/// state_disposeflow.cs
	///
	#region STATE_FLOW_DISPOSE_METHOD
	/// <summary>
	/// Starts the dispose cmd.
	/// </summary>
	void StartDisposeCmd()
	{
		// Dispose only turns off the command buttons before its screen status, leaving the tabs
		// enabled.
		currentWindow.EnableActionCommandRadioButton	( false );
		SetNextStatus(FieldToolStatus.Dispose);
	}

	/// <summary>
	/// Sets the screen dispose cmd.
	/// </summary>
	void SetScreenDisposeCmd()
	{
		BackToPrevious();
		DownScreenBrightness();
		currentWindow.StopAnimation		( false );

		SetNextStatus(FieldToolStatus.WaitSyncFlow);
	}

	/// <summary>
	/// Runs the dispose cmd.
	/// </summary>
	void RunDisposeCmd()
	{
		CMenuPartsCtrlIF sub = dq_menu.GetMenuCtrlIF();

		// Dispose sends no OK: it writes selectedTab as the row of the tidy-up character key and
		// activates that key directly.
		MKEY_CTRL_ENV	keyWork	= sub.GetEnvOrder( "k_fld_item_douguseiri_charasel" );
		keyWork.pos.y = (short)selectedTab;
		sub.SetActiveKey( "k_fld_item_douguseiri_charasel", false );

		UnlockInputFieldFlow();
		SetNextStatus(FieldToolStatus.DisposeEnd);
	}

	/// <summary>
	/// Disposes the cmd end.
	/// </summary>
	void DisposeCmdEnd()
	{
		var sub		=	dq_menu.GetMenuCtrlIF();

		if (sub.IsActiveKeyReadyToUse("k_fld_itemsel")) {
			currentWindow.EnableActionCommandRadioButton		( true );
			// forceTakeOver is false here, so the cursor is restored differently than after use,
			// equip, remove, discard or transfer.
			ActionEndMessageFlow							(false);
			SetNextStatus(FieldToolStatus.SyncWaitCommand);
		}
	}
	#endregion

	///
	/// state_sortflow.cs STATE_FLOW_SORT
	///
	#region STATE_FLOW_SORT_METHOD
	/// <summary>
	/// Starts the sort cmd.
	/// </summary>
	void StartSortCmd()
	{
		// Builds a choice message with three buttons, or with two and the alternate button table
		// for LANG_KAN and LANG_HAN, and sets the matching handler and status so the right poll
		// reads the answer.
		string[]			msgs			= SortItemMessage();
		MessageWindow.Style	style			= MessageWindow.Style.MessageWithSelect3;
		int[]				buttonNameMsgID	= MsgUtility.PartyBagSortButtonMsgIDTBL;
	
		eDQ_LANG_CODE		eLangCode		= lang_func.GetLanguageCode ();

		switch (eLangCode)
		{
		case eDQ_LANG_CODE.LANG_KAN:
		case eDQ_LANG_CODE.LANG_HAN:
			style			= MessageWindow.Style.MessageWithSelect2;
			buttonNameMsgID = MsgUtility.PartyBagSortButtonMsgIDChinaTBL;
			break;
		}

		StartMessage( msgs, style );
		MessageWindowUtility.SetButtonString( style, buttonNameMsgID );
		switch (eLangCode)
		{
		case eDQ_LANG_CODE.LANG_KAN:
		case eDQ_LANG_CODE.LANG_HAN:
			dispMessageSelect2Proces	= new DispMessageSelect2Process(ToSortItemProcess);
			break;
		default:	// 通常は３つ
			dispMessageSelect3Proces	= new DispMessageSelect3Process(ToSortItemProcess);
			break;
		}
		DownScreenBrightness			();
		currentWindow.StopAnimation		( false );
		FieldToolStatus			nextStatus;
		nextStatus	= FieldToolStatus.DispMessageSelect3;
		switch (eLangCode)
		{
			case eDQ_LANG_CODE.LANG_KAN:
			case eDQ_LANG_CODE.LANG_HAN:
				nextStatus					= FieldToolStatus.DispMessageSelect2;
				break;
		}
		SetNextStatus					(nextStatus);
	}

	/// <summary>
	/// Tos the sort item process.
	/// </summary>
	/// <param name="inputResult">Message Result.</param>
	void ToSortItemProcess(MessageWindow.InputStyle inputResult)
	{
		// Left sorts by category and center by name, each locking input and going to Sort; any
		// other result, such as the right button, ends the message and returns to WaitCommand.
		if (inputResult == MessageWindow.InputStyle.ButtonLeft) {
			selectedSortCategory	= HUKURO_SEIRI.HUKURO_SEIRI_CATEGORY;
			LockInputFieldFlow();
			currentWindow.EnableActionCommandRadioButton				( false );
			SetNextStatus						(FieldToolStatus.Sort);
		}
		else if (inputResult == MessageWindow.InputStyle.ButtonCenter) {
			selectedSortCategory	= HUKURO_SEIRI.HUKURO_SEIRI_NAME;
			LockInputFieldFlow();
			currentWindow.EnableActionCommandRadioButton				( false );
			SetNextStatus						(FieldToolStatus.Sort);
		}
		else {
			EndMessageFlow();
		}
	}

	/// <summary>
	/// Sorts the item message.
	/// </summary>
	/// <returns>The item message.</returns>
	string[] SortItemMessage()
	{
		string[] msgs = new string[1];

		// メッセージ：どのように整理しよう？
		msgs[0]	= TalkMsgManager.GetMsg(1260);
	
		return msgs;
	}

	/// <summary>
	/// Sets the screen sort cmd.
	/// </summary>
	void SetScreenSortCmd()
	{
		// Sorting needs no screen change, so it goes straight to the sync wait.
		SetNextStatus(FieldToolStatus.WaitSyncFlow);
	}

	/// <summary>
	/// Runs the sort cmd.
	/// </summary>
	void RunSortCmd()
	{
		CMenuPartsCtrlIF	sub		= dq_menu.GetMenuCtrlIF();

		// Like Dispose, sorting writes the category as the row of the bag-sort key and activates
		// that key instead of sending OK.
		MKEY_CTRL_ENV		keyWork	= sub.GetEnvOrder( "k_fld_item_hukuroseiri_select" );
		keyWork.pos.y	= (short)selectedSortCategory;

		sub.SetActiveKey( "k_fld_item_hukuroseiri_select", false );

		UnlockInputFieldFlow();
		SetNextStatus(FieldToolStatus.SortEnd);
	}

	/// <summary>
	/// Sorts the cmd end.
	/// </summary>
	void SortCmdEnd()
	{
		var sub		=	dq_menu.GetMenuCtrlIF();

		if (sub.IsActiveKeyReadyToUse("k_fld_itemsel")) {
			currentWindow.EnableActionCommandRadioButton		( true );
			// The bag window is told it was sorted before ActionEndMessageFlow rebuilds the list.
			commonItem.SortedItem	();
			ActionEndMessageFlow	(false);
			SetNextStatus(FieldToolStatus.SyncWaitCommand);
		}
	}
	#endregion




	///
	/// state_setps2data.cs
	///
	#region STATE_SET_PS2_DATA_METHOD
	void ResetSetPS2Data() {
	}

	void SetPS2ActionCommand(FieldMenuCommand.Sub actionCmd) {
		// The action enum's numeric value is cast to short and stored in pos.y of the item-command
		// key's env order.
		MKEY_CTRL_ENV		param	= dq_menu.GetMenuCtrlIF().GetEnvOrder( "k_fld_itemcmd" );
		param.pos.y		= (short)actionCmd;
	}
	
	void SetPS2MainCharacterID() {
		MKEY_CTRL_ENV		param	= dq_menu.GetMenuCtrlIF().GetEnvOrder( "k_fld_item_main" );
		param.pos.y		= (short)selectedTab;
	}
	
	void SetPS2SelectItemID(int pageNo, int cursorIndex) {
		// The page goes to normal_cmd and the cursor to pos.x of item select with row 0; for
		// example, page 1 and cursor 3 give item_page_no 1 and pos (3, 0).
		normal_cmd.item_page_no		= (short)pageNo;
		MKEY_CTRL_ENV		param	= dq_menu.GetMenuCtrlIF().GetEnvOrder( "k_fld_itemsel" );
		param.pos.x		= (short)cursorIndex;
		param.pos.y		= 0;
	}
	
	void SetPS2UseTargetCharacterID( int tabIndex ) {
		MKEY_CTRL_ENV		param	= dq_menu.GetMenuCtrlIF().GetEnvOrder( "k_fld_itemcmd_target_sel" );
		// wpos.y is zeroed along with setting the target row.
		param.wpos.y	= 0;
		param.pos.y		= (short)tabIndex;
	}

	void SetPS2TarnsferCharacterID( int tabIndex ) {
		MKEY_CTRL_ENV		keyParam = dq_menu.GetMenuCtrlIF().GetEnvOrder( "k_fld_itemcmd_transfer" );
		keyParam.pos.y = (short)tabIndex;
	}

	void SetPS2TransferItemID( int pageNo, int cursorIndex ) {
		// Same pattern as SetPS2SelectItemID, but for the receiver: the page goes into
		// fldcmd_item._transfer_item_page and the cursor into pos.x of the transfer position key.
		fldcmd_item._transfer_item_page = (short)pageNo;
		MKEY_CTRL_ENV		param	= dq_menu.GetMenuCtrlIF().GetEnvOrder( "k_field_itemcmd_transfer_possel" );
		param.pos.x		= (short)cursorIndex;
		param.pos.y		= 0;
	}
	#endregion
}
