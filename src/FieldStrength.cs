/*
 * Runs a field menu screen that shows one character's status window and a button window, with an
 * optional party-wide window, as a status machine polled through UpdateStatus. Begin starts
 * loading the single and button windows and sets the status to Init. Init and Begin then wait for
 * loading and creation, set up the character tab, unlock input and settle in Single. From Single,
 * a skill press hands control to the StrategySkillDivideUp menu, and BringInBack restores the
 * single view when that menu comes back. ToAll brings in the party window through AllLoad,
 * AllCreate and AllStart, and BackButton steps from All back to Single, or from Single out of the
 * menu.
 */
using System;
using UnityEngine;

public class FieldStrength : StateFieldFlowBase<FieldStrength, FieldStrengthStatus>
{
	public FieldStrengthStatusSingle singleCharcterWindow;

	public FieldStrengthStatusAll partyAllWindow;

	public FieldStrengthButtonAll buttonAllWindow;

	/// <summary>
	/// Tab index passed to ChangeList on the single window. Init resets it to 0, and the P1 to P4
	/// handlers set it to 0 to 3.
	/// </summary>
	private int selectedTab;

	private void Awake()
	{
		InitInstance(this);
	}

	public override void StartMenu()
	{
		// Routes back, close and bring-back events from the GUI menu to this flow before Begin
		// starts loading.
		FieldGUIManager.GUIMenu.SetStateFlow(base.GetType().FullName, this, new BackMethod(this.BackButton), new CloseMethod(base.CloseButton), new BringBackMethod(this.BringInBack));
		Begin();
	}

	public override void Begin()
	{
		base.Begin();
		// Input stays locked until the Begin status has finished creating both windows and calls
		// UnlockInputFieldFlow.
		LockInputFieldFlow();
		// For the USA and French language codes the single window uses a different prefab. The
		// filename has to be swapped before Load below, or the default prefab is loaded.
		switch (lang_func.GetLanguageCode())
		{
		case eDQ_LANG_CODE.LANG_USA:
		case eDQ_LANG_CODE.LANG_FRA:
			singleCharcterWindow.windowPrefabFilename = "Field/Strength/StatusSingle_localise";
			singleCharcterWindow.UpdateRealWindowPrefabFilename();
			break;
		}
		singleCharcterWindow.Load();
		buttonAllWindow.Load();
		oldStatus = FieldStrengthStatus.Idling;
		currentStatus = FieldStrengthStatus.Init;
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
		switch (currentStatus)
		{
		case FieldStrengthStatus.Idling:
			break;
		case FieldStrengthStatus.Init:
			// Returns without reaching ChangeNextStatus, so Init is polled again on each update
			// until both windows have loaded.
			if (!singleCharcterWindow.IsLoaded || !buttonAllWindow.IsLoaded)
			{
				return;
			}
			// The IsCreateWindow guards keep creation from starting twice when the windows already
			// exist.
			if (!singleCharcterWindow.IsCreateWindow)
			{
				singleCharcterWindow.CreateStart();
			}
			if (!buttonAllWindow.IsCreateWindow)
			{
				buttonAllWindow.CreateStart();
			}
			selectedTab = 0;
			StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().characterTab.ChangeTabKind(false, true);
			StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().characterTab.Selected(selectedTab);
			StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().partyBag.ShowBag(false);
			StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().characterTab.MoveWindow(true);
			SetNextStatus(FieldStrengthStatus.Begin);
			break;
		case FieldStrengthStatus.Begin:
			// Stays in Begin until both windows report they are created, and only then runs Init
			// on them and shows them.
			if (singleCharcterWindow.IsCreateWindow && buttonAllWindow.IsCreateWindow)
			{
				singleCharcterWindow.Init();
				buttonAllWindow.Init();
				StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().characterTab.InputEnabled(true);
				StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().characterTab.SetTapCharacterTabDelegate(TapCharacterTab);
				StateFlowBaseTemplate<CommonTitleBar, CommonTitleBarStatus>.Get().GetBar().EnableCommonTitleBar(true);
				StateFlowBaseTemplate<CommonTitleBar, CommonTitleBarStatus>.Get().GetBar().SetCommonTitleBarText(61001);
				singleCharcterWindow.MoveWindow(true);
				buttonAllWindow.MoveWindow(true);
				UnlockInputFieldFlow();
				SetNextStatus(FieldStrengthStatus.Single);
			}
			break;
		case FieldStrengthStatus.Single:
			// The flag is cleared before the skill menu opens, so one press opens that menu only
			// once.
			if (singleCharcterWindow.mIsPressSkill)
			{
				singleCharcterWindow.mIsPressSkill = false;
				ToStrategySkillDivideUp();
			}
			break;
		// Entered from ToAll after partyAllWindow.Load has been called. This status polls until
		// the load is done, then starts creation.
		case FieldStrengthStatus.AllLoad:
			if (partyAllWindow.IsLoaded)
			{
				if (!partyAllWindow.IsCreateWindow)
				{
					partyAllWindow.CreateStart();
				}
				SetNextStatus(FieldStrengthStatus.AllCreate);
			}
			break;
		case FieldStrengthStatus.AllCreate:
			if (partyAllWindow.IsCreateWindow)
			{
				partyAllWindow.Init();
				SetNextStatus(FieldStrengthStatus.AllStart);
			}
			break;
		// Swaps the layout to the party view: it hides the single and button windows and the
		// character tab, and turns off tab input. It also unlocks the input that ToAll locked.
		case FieldStrengthStatus.AllStart:
			singleCharcterWindow.MoveWindow(false);
			buttonAllWindow.MoveWindow(false);
			partyAllWindow.MoveWindow(true);
			StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().characterTab.InputEnabled(false);
			StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().characterTab.MoveWindow(false);
			StateFlowBaseTemplate<CommonTitleBar, CommonTitleBarStatus>.Get().GetBar().SetCommonTitleBarText(61300);
			UnlockInputFieldFlow();
			SetNextStatus(FieldStrengthStatus.All);
			break;
		case FieldStrengthStatus.All:
			break;
		case FieldStrengthStatus.End:
			break;
		case FieldStrengthStatus.Finish:
			SetNextStatus(FieldStrengthStatus.Exit);
			break;
		case FieldStrengthStatus.Exit:
			// isRunFinishDelegate makes the finish delegate run at most once while the status
			// stays at Exit.
			if (!isRunFinishDelegate)
			{
				if (finishDelegate != null)
				{
					finishDelegate();
				}
				isRunFinishDelegate = true;
			}
			break;
		}
		ChangeNextStatus();
	}

	public override void BackButton()
	{
		UIDebug.Log("PressBack:" + currentStatus);
		switch (currentStatus)
		{
		// From Single, all windows are dismissed (the party window only if it was created), the
		// tab is restored and the menu flow is popped. From All, the screen returns to the single
		// layout. Any other status ignores back.
		case FieldStrengthStatus.Single:
			singleCharcterWindow.MoveWindowAndDestroy();
			if (partyAllWindow.IsCreateWindow)
			{
				partyAllWindow.MoveWindowAndDestroy();
			}
			buttonAllWindow.MoveWindowAndDestroy();
			StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().characterTab.ChangeTabKind(false, false);
			StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().characterTab.MoveWindow(true);
			FieldGUIManager.GUIMenu.BackStateFlow();
			SetNextStatus(FieldStrengthStatus.End);
			break;
		case FieldStrengthStatus.All:
			SettingSingle();
			SetNextStatus(FieldStrengthStatus.Single);
			break;
		}
	}

	protected override void Quit()
	{
		// Each window is destroyed only if it was created, so quitting before creation finishes
		// does not touch missing windows.
		if (singleCharcterWindow.IsCreateWindow)
		{
			singleCharcterWindow.MoveWindowAndDestroy();
		}
		if (partyAllWindow.IsCreateWindow)
		{
			partyAllWindow.MoveWindowAndDestroy();
		}
		if (buttonAllWindow.IsCreateWindow)
		{
			buttonAllWindow.MoveWindowAndDestroy();
		}
	}

	public override void CloseButton()
	{
		base.CloseButton();
	}

	public override void BringInBack(int type)
	{
		// The type argument is ignored. Whatever menu was stacked above, returning shows the
		// single window again and restores the tab through BackFromStrategySkillDivideUp.
		singleCharcterWindow.MoveWindow(true);
		BackFromStrategySkillDivideUp();
	}

	public void TapCharacterTab(UIRadioButton obj)
	{
		int data = obj.Data;
		// Tabs are handled only in Single. selectedTab is updated for any tab, but the list
		// changes only when GUIUtility.IsPlayerIndex accepts the index.
		switch (currentStatus)
		{
		case FieldStrengthStatus.Single:
			selectedTab = data;
			if (GUIUtility.IsPlayerIndex(selectedTab))
			{
				singleCharcterWindow.ChangeList(selectedTab);
			}
			break;
		}
	}

	private void ToSingle()
	{
		SettingSingle();
	}

	/// <summary>
	/// Restores the single layout. It hides the party window if it exists, shows the single and
	/// button windows, and re-enables the tab with title 61001.
	/// </summary>
	private void SettingSingle()
	{
		if (partyAllWindow.IsCreateWindow)
		{
			partyAllWindow.MoveWindow(false);
		}
		singleCharcterWindow.MoveWindow(true);
		buttonAllWindow.MoveWindow(true);
		StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().characterTab.InputEnabled(true);
		StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().characterTab.MoveWindow(true);
		StateFlowBaseTemplate<CommonTitleBar, CommonTitleBarStatus>.Get().GetBar().SetCommonTitleBarText(61001);
	}

	private void ToAll()
	{
		// If the party window already exists, the flow jumps straight to AllStart. Otherwise, if
		// it is not loaded yet, it loads first through AllLoad.
		LockInputFieldFlow();
		if (partyAllWindow.IsCreateWindow)
		{
			SetNextStatus(FieldStrengthStatus.AllStart);
		}
		else if (!partyAllWindow.IsLoaded)
		{
			partyAllWindow.Load();
			SetNextStatus(FieldStrengthStatus.AllLoad);
		}
	}

	/// <summary>
	/// The P1 to P4 handlers differ only in the tab index, 0 to 3. Each one selects that tab,
	/// restores the single layout and refreshes the list.
	/// </summary>
	private void PressChangePersonalToP1()
	{
		selectedTab = 0;
		StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().characterTab.Selected(selectedTab);
		ToSingle();
		singleCharcterWindow.ChangeList(selectedTab);
		SetNextStatus(FieldStrengthStatus.Single);
	}

	private void PressChangePersonalToP2()
	{
		selectedTab = 1;
		StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().characterTab.Selected(selectedTab);
		ToSingle();
		singleCharcterWindow.ChangeList(selectedTab);
		SetNextStatus(FieldStrengthStatus.Single);
	}

	private void PressChangePersonalToP3()
	{
		selectedTab = 2;
		StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().characterTab.Selected(selectedTab);
		ToSingle();
		singleCharcterWindow.ChangeList(selectedTab);
		SetNextStatus(FieldStrengthStatus.Single);
	}

	private void PressChangePersonalToP4()
	{
		selectedTab = 3;
		StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().characterTab.Selected(selectedTab);
		ToSingle();
		singleCharcterWindow.ChangeList(selectedTab);
		SetNextStatus(FieldStrengthStatus.Single);
	}

	private void ToStrategySkillDivideUp()
	{
		// All three windows of this screen are hidden before the skill menu starts, and
		// mIsFromStrength is set on that menu.
		singleCharcterWindow.MoveWindow(false);
		buttonAllWindow.MoveWindow(false);
		if (partyAllWindow.IsCreateWindow)
		{
			partyAllWindow.MoveWindow(false);
		}
		StrategySkillDivideUp strategySkillDivideUp = StateFlowBaseTemplate<StrategySkillDivideUp, StrategySkillDivideUpStatus>.Get();
		strategySkillDivideUp.enableState = true;
		strategySkillDivideUp.mIsFromStrength = true;
		strategySkillDivideUp.StartMenu();
	}

	private void BackFromStrategySkillDivideUp()
	{
		StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().characterTab.InputEnabled(true);
		StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().characterTab.SetTapCharacterTabDelegate(TapCharacterTab);
		// The tab index is read back from the tab control rather than kept, so the list follows
		// whatever tab it now reports.
		selectedTab = StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().characterTab.GetSelectedIndex();
		ToSingle();
		singleCharcterWindow.ChangeList(selectedTab);
	}
}
