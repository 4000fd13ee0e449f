// Field menu flow of the spells: shows the chosen member's spell list, picks the target member and
// hands the spell to the menu engine, which casts it.
using UnityEngine;

/// <summary>
/// The states run Init (load the windows), then Begin (set them up), then WaitCommand. Using a
/// spell goes to UseMagic, from which Rula goes through LoadMagicRula to MagicRula and back. Back,
/// or the end of the shortcut, goes through Finish to Exit.
/// </summary>
public class FieldMagic : StateFieldFlowBase<FieldMagic, FieldMagicStatus>
{
	public FieldMagicTopWindow windowControl;
	public FieldMenuPartySelectWindow partySelect;
	public FieldMagcLuraWindow magicRulaWindow;	// ルーラの行き先

	// 表示しているキャラ(パーティ順)
	public int selectedTab;
	// 呪文を使うキャラ(パーティ順)
	public int playerUsingMagic;
	/// <summary>
	/// Read by ToUseMagic: RULA needs no target member, while any other spell opens the party
	/// select first.
	/// </summary>
	public ACTION_LIST_E useMagicId;
	// the Loura button's shortcut (FieldGUIManager.PressLoura): Rula's destinations alone, no spell list
	private bool shortcutLoura;

	private void Awake()
	{
		InitInstance(this);
	}

	public override void StartMenu()
	{
		FieldGUIManager.GUIMenu.SetStateFlow(GetType().FullName, this, new BackMethod(BackButton), new CloseMethod(CloseButton), new BringBackMethod(BringInBack));
		Begin();
	}

	public override void Begin()
	{
		base.Begin();
		LockInputFieldFlow();
		// With the shortcut, the spell list and party windows aren't loaded here, so the flow
		// skips Init and Begin, which wait on those windows.
		shortcutLoura = FieldGUIManager.Get().IsRequestShortcutLoura();
		if (!shortcutLoura) {
			windowControl.Load();
			partySelect.Load();
		}
		oldStatus = FieldMagicStatus.Idling;
		currentStatus = shortcutLoura ? FieldMagicStatus.UseMagic : FieldMagicStatus.Init;	// the shortcut: the engine waits on the jump key
		updateStatus = true;
		EnableUIPanel(true);
	}

	public override void End()
	{
		base.End();
		updateStatus = false;
	}

	protected override void UpdateStatus()
	{
		FieldCharacterTabWindow charTab = StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().characterTab;
		switch (currentStatus)
		{
		case FieldMagicStatus.Init:
			// Init waits frame after frame for both windows to load; the IsCreateWindow checks
			// keep CreateStart to one call for each window.
			if (!windowControl.IsLoaded || !partySelect.IsLoaded) {
				return;
			}
			if (!windowControl.IsCreateWindow) {
				windowControl.CreateStart();
			}
			if (!partySelect.IsCreateWindow) {
				partySelect.CreateStart();
			}
			selectedTab = 0;
			charTab.ChangeTabKind(false, true);
			charTab.Selected(selectedTab);
			SetNextStatus(FieldMagicStatus.Begin);
			break;
		case FieldMagicStatus.Begin:
			// The input lock set in Begin() is released only once both windows are made and set
			// up.
			if (windowControl.IsCreateWindow && partySelect.IsCreateWindow) {
				windowControl.Init();
				partySelect.Init();
				charTab.InputEnabled(true);
				charTab.SetTapCharacterTabDelegate(TapCharacterTab);
				windowControl.MoveWindow(true);
				windowControl.SettingItemPanelDefault();
				StateFlowBaseTemplate<CommonTitleBar, CommonTitleBarStatus>.Get().GetBar().EnableCommonTitleBar(true);
				StateFlowBaseTemplate<CommonTitleBar, CommonTitleBarStatus>.Get().GetBar().SetCommonTitleBarText(61002);
				UnlockInputFieldFlow();
				SetNextStatus(FieldMagicStatus.WaitCommand);
			}
			break;
		case FieldMagicStatus.UseMagic:
			// ルーラ: the engine waits on the jump key with the destinations, their list comes up (as FieldTool.ToMagicRula)
			if (dq_menu.GetMenuCtrlIF().IsActiveKeyReadyToUse("k_field_jumpto")) {
				if (!magicRulaWindow.IsLoaded) {
					magicRulaWindow.Load();
				}
				SetNextStatus(FieldMagicStatus.LoadMagicRula);
			}
			// メニュー側で呪文を使い終わるまで待つ
			if (dq_menu.GetMenuCtrlIF().IsActiveKeyReadyToUse(GetTargetActiveKey())) {
				// Ends the input lock and screen dimming that SendUseMagic set while the engine
				// ran the spell.
				UnlockInputFieldFlow();
				ResetScreenBrightness();
				if (shortcutLoura) {
					// the shortcut's pick or back is done: back to the top menu
					FieldGUIManager.GUIMenu.BackStateFlow();
					SetNextStatus(FieldMagicStatus.Finish);
					break;
				}
				// Redraws the shown member's list once the spell is done.
				windowControl.ChangeList(selectedTab);
				SetNextStatus(FieldMagicStatus.WaitCommand);
			}
			break;
		case FieldMagicStatus.LoadMagicRula:
			// Waits across frames: CreateStart runs once the window has loaded, then the setup
			// runs once it is made, so each step happens once.
			if (magicRulaWindow.IsLoaded && !magicRulaWindow.IsCreateWindow) {
				magicRulaWindow.CreateStart();
			}
			if (magicRulaWindow.IsCreateWindow) {
				magicRulaWindow.SetDecideLuraDelegate(DecideLura);
				magicRulaWindow.Init();
				// The destinations listed are the caster's.
				magicRulaWindow.ChangeList(playerUsingMagic);
				magicRulaWindow.MoveWindow(true);
				UnlockInputFieldFlow();
				if (shortcutLoura) {
					FieldGUIManager.Get().AfterPressLoura();	// the Loura button's input lock let go: the list takes the pick
				}
				SetNextStatus(FieldMagicStatus.MagicRula);
			}
			break;
		case FieldMagicStatus.Finish:
			SetNextStatus(FieldMagicStatus.Exit);
			break;
		case FieldMagicStatus.Exit:
			// The flag limits the finish delegate to one call, even though Exit runs every frame.
			if (!isRunFinishDelegate) {
				if (finishDelegate != null) {
					finishDelegate.Invoke();
				}
				isRunFinishDelegate = true;
			}
			break;
		}
		ChangeNextStatus();
	}

	public void TapCharacterTab(UIRadioButton obj)
	{
		// Tab taps count only in WaitCommand, and are ignored while a spell is being chosen or
		// used or the Rula list is open.
		if (currentStatus == FieldMagicStatus.WaitCommand) {
			selectedTab = obj.Data;
			windowControl.SettingItemPanelDefault();	// the chosen spell's description and use button down (as the tool screen on an empty page); ChangeList brings them back on a spell
			windowControl.ChangeList(selectedTab);
		}
	}

	// リストの呪文が選ばれた
	public void SettingActiveListTouch()
	{
		windowControl.ShowDescriptionWindow(true);
		windowControl.ShowButtonsWindow(true);
		windowControl.ShowWhat(false);
		windowControl.ShowHow(true);
	}

	// 呪文を使う。だれに使うかを選ぶ
	private void ToUseMagic()
	{
		// Rula needs no target: the caster is sent as its own target, and UseMagic then waits for
		// the engine's destination list.
		if (useMagicId == ACTION_LIST_E.RULA) {
			SendUseMagic(playerUsingMagic);
			return;
		}
		windowControl.ShowWhat(false);
		windowControl.ShowHow(false);
		windowControl.ShowWho(true);
		partySelect.SetDecidePartyMemberMethod(UseMagicWithSelect);
		partySelect.SetAction(BattleCommand.Spell, useMagicId);
		partySelect.MoveWindow(true);
	}

	// 呪文の窓の横のボタンから
	private void ToUseMagicWithSide()
	{
		ToUseMagic();
	}

	private void UseMagicWithSelect()
	{
		partySelect.MoveWindow(false);
		// The chosen member's group list id is sent as its party order.
		SendUseMagic(partySelect.GetResult().TargetGroupListId);
	}

	private void SendUseMagic(int targetOrder)
	{
		// Input stays locked and the screen stays dim until UseMagic sees the main key ready
		// again.
		LockInputFieldFlow();
		DownScreenBrightness();
		FieldMenuCommand.MCParam param = new FieldMenuCommand.MCParam();
		param.type = FieldMenuCommand.MCType.Action;
		param.actionCmd.mainCmd = FieldMenuCommand.Main.Magic;
		param.actionCmd.fromOrderIndex = playerUsingMagic;
		param.actionCmd.subCmd = FieldMenuCommand.Sub.Use;
		param.actionCmd.objectIndex = playerUsingMagic;
		// The page and index tell the engine which spell of the caster's list is used.
		param.actionCmd.logicalPageNo = windowControl.GetCurrentPageNo();
		param.actionCmd.selectIndex = windowControl.GetCurrentSelectIndex();
		param.actionCmd.toOrderIndex = targetOrder;
		FieldMenuCommand.Get().SendBtnCmdOK2(ref param);
		SetNextStatus(FieldMagicStatus.UseMagic);
	}

	// ルーラの行き先が選ばれた: its place in the list to the engine (as FieldTool.ToDecideMagicRulaLocation)
	public void DecideLura(int opt)
	{
		LockInputFieldFlow();
		FieldMenuCommand.MCParam param = new FieldMenuCommand.MCParam();
		param.type = FieldMenuCommand.MCType.Action;
		param.actionCmd.mainCmd = FieldMenuCommand.Main.Magic;
		param.actionCmd.subCmd = FieldMenuCommand.Sub.Use;
		// Here objectIndex is the destination's place in the list, not the caster as it is in
		// SendUseMagic.
		param.actionCmd.objectIndex = magicRulaWindow.GetListIndex();
		param.actionCmd.fromOrderIndex = playerUsingMagic;
		FieldMenuCommand.Get().SendBtnCmdOK2(ref param);
		CloseMagicRula();
	}

	private void CloseMagicRula()
	{
		// The delegate is cleared first, so a pick can't reach DecideLura while the window moves
		// out.
		magicRulaWindow.SetDecideLuraDelegate(null);
		magicRulaWindow.MoveWindowAndDestroy();
		SetNextStatus(FieldMagicStatus.UseMagic);
	}

	protected override string GetTargetActiveKey()
	{
		return "k_fld_main";
	}

	public override void BackButton()
	{
		// In WaitCommand, Back leaves the spell menu. In MagicRula it drops the Rula pick and
		// tells the engine with a cancel. Other states ignore it.
		if (currentStatus == FieldMagicStatus.WaitCommand) {
			Quit();
			FieldGUIManager.GUIMenu.BackStateFlow();
			SetNextStatus(FieldMagicStatus.Finish);
		} else if (currentStatus == FieldMagicStatus.MagicRula) {
			// ルーラをやめる
			FieldMenuCommand.Get().SendBtnCmdCancel2();
			CloseMagicRula();
		}
	}

	public override void CloseButton()
	{
		base.CloseButton();
	}

	public override void BringInBack(int type)
	{
		// Whatever the type, the flow comes back to waiting for a command.
		SetNextStatus(FieldMagicStatus.WaitCommand);
	}

	protected override void Quit()
	{
		// The tab delegate is cleared so later tab taps don't reach this flow.
		StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().characterTab.SetTapCharacterTabDelegate(null);
		if (partySelect.IsCreateWindow) {
			partySelect.MoveWindowAndDestroy();
		}
		if (windowControl.IsCreateWindow) {	// not made for the Loura shortcut
			windowControl.MoveWindowAndDestroy();
		}
		// The Rula window is moved out only when it has an instance, since only the Rula path in
		// this flow creates one.
		if (magicRulaWindow.windowInstance != null) {
			magicRulaWindow.MoveWindowAndDestroy();
		}
	}
}
