/*
 * Runs the strategy top menu. It picks one of two menu prefabs by counting the enabled buttons,
 * loads and shows the menu, then waits while button handlers hand off to sub-menus. StartMenu
 * applies debug save-data flags, registers the back, close and bring-back callbacks, and chooses
 * the prefab before Begin loads it. UpdateStatus polls loading and creation, then sets up the
 * extra buttons and title, unlocks input and enters WaitCommand. Most Press handlers hide the menu
 * window and start a sub-flow, and some record a status that BringInBack reads to end the right
 * sub-flow. When alchemy is disabled, PressAlchemyPot instead runs a message sequence in
 * InterruptAlchemyStep.
 */
using UnityEngine;

public class StrategyTop : StateFieldFlowBase<StrategyTop, StrategyTopStatus>
{
	/// <summary>
	/// Same values as the literals 8 and 9 passed in SetUpAddButton.
	/// </summary>
	private const int InvokeInfIndexReturnToTitle = 8;

	private const int InvokeInfIndexSetting = 9;

	private const int FirstSkillDivLevel = 4;

	public StrategyTopMenuWindow windowControl;

	/// <summary>
	/// Step counter for InterruptAlchemyStep, running 0 to 2. It is set to 0 when the sequence
	/// starts and again when it ends.
	/// </summary>
	public int interruptAlchemyStep;

	/// <summary>
	/// Index 0 is used for up to 6 buttons, index 1 for 7 or 8.
	/// </summary>
	private readonly string[] menuFilenameTBL = new string[2]
	{
		"Field/Strategy/StrategyTop_4ver",
		"Field/Strategy/StrategyTop_6ver"
	};

	/// <summary>
	/// Optional buttons in the order Skill, AlchemyPot, TeamOrganization. Each pass writes only the
	/// first useButtonNum minus 5 entries.
	/// </summary>
	private StrategyTopMenuWindow.Button[] addButton = new StrategyTopMenuWindow.Button[3];

	private int useMenuIndex;

	private int useButtonNum;

	private void Awake()
	{
		InitInstance(this);
	}

	public override void StartMenu()
	{
		// Runs before DecideStrategyTopMenu, so the debug save-data changes are in place when the
		// enabled buttons are counted.
		SetDebugDefsFlg();
		FieldGUIManager.GUIMenu.SetStateFlow(base.GetType().FullName, this, new BackMethod(this.BackButton), new CloseMethod(base.CloseButton), new BringBackMethod(this.BringInBack));
		// The prefab must be chosen here, before Begin calls Load on windowControl.
		DecideStrategyTopMenu();
		Begin();
	}

	public override void Begin()
	{
		base.Begin();
		LockInputFieldFlow();
		windowControl.Load();
		oldStatus = StrategyTopStatus.Idling;
		currentStatus = StrategyTopStatus.Init;
		updateStatus = true;
		EnableUIPanel(true);
	}

	public override void End()
	{
		base.End();
		updateStatus = false;
	}

	private void DecideStrategyTopMenu()
	{
		GetUseStrategyTopMenuIndex(ref useMenuIndex, ref useButtonNum, ref addButton);
		// Destroys and swaps the window only when the needed prefab differs from the current one,
		// so an existing window with the right layout is kept.
		if (windowControl.windowPrefabFilename != menuFilenameTBL[useMenuIndex])
		{
			windowControl.DestroyWindow();
			windowControl.windowPrefabFilename = menuFilenameTBL[useMenuIndex];
			windowControl.UpdateRealWindowPrefabFilename();
		}
	}

	private void GetUseStrategyTopMenuIndex(ref int useIndex, ref int buttonNum, ref StrategyTopMenuWindow.Button[] addBtn)
	{
		bool flag = IsEnableSkill();
		bool flag2 = IsEnableAlchemyPot();
		bool flag3 = IsEnableTeamOrganization();
		// Example: Skill and AlchemyPot are enabled and TeamOrganization is not. Then num = 2,
		// buttonNum = 7 and useIndex = 1, which selects the 6ver prefab. With only Skill,
		// buttonNum = 6 and useIndex = 0.
		int num = 0;
		if (flag)
		{
			addBtn[num] = StrategyTopMenuWindow.Button.Skill;
			num++;
		}
		if (flag2)
		{
			addBtn[num] = StrategyTopMenuWindow.Button.AlchemyPot;
			num++;
		}
		if (flag3)
		{
			addBtn[num] = StrategyTopMenuWindow.Button.TeamOrganization;
			num++;
		}
		// Five buttons are always present, and the optional ones are added to them.
		buttonNum = num + 5;
		if (buttonNum <= 6)
		{
			useIndex = 0;
		}
		else if (buttonNum <= 8)
		{
			useIndex = 1;
		}
		else
		{
			useIndex = -1;
		}
	}

	private void SetUpAddButton()
	{
		// Passes the count and the optional list, then sets up the return-to-title and settings
		// buttons with indexes 8 and 9.
		windowControl.SetUpAddButton(useButtonNum, addButton);
		windowControl.SetUpReturnToTitleButton(8);
		windowControl.SetUpSettingButton(9);
	}

	private bool IsEnableSkill()
	{
		// Returns true whether or not the debug flag is set.
		bool result = true;
		if (DebugDefs.UI_DISP_BTN_SKILLDIV)
		{
			result = true;
		}
		return result;
	}

	private bool IsEnableAlchemyPot()
	{
		bool result = false;
		// Enabled when CheckRenkinLevel returns more than 0, or when the debug flag forces it.
		if (0 < savedata.CheckRenkinLevel())
		{
			result = true;
		}
		if (DebugDefs.UI_DISP_BTN_ALCHEMYPOT)
		{
			result = true;
		}
		return result;
	}

	private bool IsEnableTeamOrganization()
	{
		bool result = false;
		// Enabled only when the team progress equals TEAM1, or when the debug flag forces it.
		if (user_monsteam.CheckMonsterTeamProgress() == user_monsteam.MONS_STORY_PROG.TEAM1)
		{
			result = true;
		}
		if (DebugDefs.UI_DISP_BTN_TEAMORG)
		{
			result = true;
		}
		return result;
	}

	protected override void UpdateStatus()
	{
		switch (currentStatus)
		{
		case StrategyTopStatus.Idling:
			break;
		case StrategyTopStatus.Init:
			// Init returns early and skips ChangeNextStatus until the window has loaded.
			if (!windowControl.IsLoaded)
			{
				return;
			}
			if (!windowControl.IsCreateWindow)
			{
				windowControl.CreateStart();
			}
			SetNextStatus(StrategyTopStatus.Begin);
			break;
		case StrategyTopStatus.Begin:
			if (windowControl.IsCreateWindow)
			{
				// SetUpAddButton runs after windowControl.Init and before the window is shown.
				windowControl.Init();
				SetUpAddButton();
				windowControl.MoveWindow(true);
				StateFlowBaseTemplate<CommonTitleBar, CommonTitleBarStatus>.Get().GetBar().EnableCommonTitleBar(true);
				StateFlowBaseTemplate<CommonTitleBar, CommonTitleBarStatus>.Get().GetBar().SetCommonTitleBarText(61004);
				UnlockInputFieldFlow();
				SetNextStatus(StrategyTopStatus.WaitCommand);
			}
			break;
		case StrategyTopStatus.WaitCommand:
			break;
		case StrategyTopStatus.End:
			break;
		case StrategyTopStatus.Finish:
			SetNextStatus(StrategyTopStatus.Exit);
			break;
		case StrategyTopStatus.Exit:
			if (!isRunFinishDelegate)
			{
				if (finishDelegate != null)
				{
					finishDelegate();
				}
				isRunFinishDelegate = true;
			}
			break;
		// These statuses wait while a sub-menu runs. BringInBack reads them when control returns.
		case StrategyTopStatus.Change:
			break;
		case StrategyTopStatus.Rearrangement:
			break;
		case StrategyTopStatus.Equip:
			break;
		case StrategyTopStatus.HpFull:
			break;
		case StrategyTopStatus.Record:
			break;
		case StrategyTopStatus.Skill:
			break;
		case StrategyTopStatus.AlchemyPot:
			break;
		case StrategyTopStatus.TeamOrganization:
			break;
		case StrategyTopStatus.ReturnToTitle:
			break;
		case StrategyTopStatus.InterruptAlchemy:
			// Advances the alchemy message sequence by at most one step per update.
			InterruptAlchemyStep();
			break;
		case StrategyTopStatus.SettingVirtualPad:
			break;
		}
		ChangeNextStatus();
	}

	public override void BackButton()
	{
		// The window is hidden and its panel disabled but it is not destroyed. Quit is what
		// destroys it.
		windowControl.MoveWindowAndDisablePanel(false);
		FieldGUIManager.GUIMenu.BackStateFlow();
	}

	protected override void Quit()
	{
		windowControl.MoveWindowAndDestroy();
	}

	public override void CloseButton()
	{
		base.CloseButton();
	}

	public override void BringInBack(int type)
	{
		// Only the Change, Equip and Skill sub-flows are ended here. Every status then falls
		// through to the same restore steps.
		switch (currentStatus)
		{
		case StrategyTopStatus.Change:
			StateFlowBaseTemplate<StrategyChange, StrategyChangeStatus>.Get().End();
			break;
		case StrategyTopStatus.Rearrangement:
			break;
		case StrategyTopStatus.Equip:
			StateFlowBaseTemplate<StrategyEquip, StrategyEquipStatus>.Get().End();
			break;
		case StrategyTopStatus.HpFull:
			break;
		case StrategyTopStatus.Record:
			break;
		case StrategyTopStatus.Skill:
			StateFlowBaseTemplate<StrategySkillDivideUp, StrategySkillDivideUpStatus>.Get().End();
			break;
		case StrategyTopStatus.AlchemyPot:
			break;
		case StrategyTopStatus.TeamOrganization:
			break;
		}
		// Clears any tab tap delegate a sub-menu installed, for example the one FieldStrength
		// sets, so taps no longer reach it.
		StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().characterTab.SetTapCharacterTabDelegate(null);
		windowControl.MoveWindow(true);
		StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().SetOutCloseInBackClose();
		StateFlowBaseTemplate<CommonTitleBar, CommonTitleBarStatus>.Get().GetBar().EnableCommonTitleBar(true);
		StateFlowBaseTemplate<CommonTitleBar, CommonTitleBarStatus>.Get().GetBar().SetCommonTitleBarText(61004);
		// Types 10, 8 and 13 reset the tab kind. Any other type leaves it as the sub-menu left it.
		switch (type)
		{
		case 10:
			StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().characterTab.ChangeTabKind(false, false);
			break;
		case 8:
			StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().characterTab.ChangeTabKind(false, false);
			break;
		case 13:
			StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().characterTab.ChangeTabKind(false, false);
			break;
		}
		SetNextStatus(StrategyTopStatus.WaitCommand);
	}

	private void PressChange()
	{
		windowControl.MoveWindow(false);
		StateFlowBaseTemplate<StrategyChange, StrategyChangeStatus>.Get().enableState = true;
		StateFlowBaseTemplate<StrategyChange, StrategyChangeStatus>.Get().StartMenu();
		SetNextStatus(StrategyTopStatus.Change);
	}

	private void PressRearrangement()
	{
		windowControl.MoveWindow(false);
		StateFlowBaseTemplate<StrategyRearrangement, StrategyRearrangementStatus>.Get().enableState = true;
		StateFlowBaseTemplate<StrategyRearrangement, StrategyRearrangementStatus>.Get().StartMenu();
		SetNextStatus(StrategyTopStatus.Rearrangement);
	}

	private void PressEquip()
	{
		windowControl.MoveWindow(false);
		StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().SetOutCloseInBackClose();
		StateFlowBaseTemplate<StrategyEquip, StrategyEquipStatus>.Get().enableState = true;
		StateFlowBaseTemplate<StrategyEquip, StrategyEquipStatus>.Get().StartMenu();
		SetNextStatus(StrategyTopStatus.Equip);
	}

	private void PressHPFull()
	{
		// Does not hide the menu window or change status, so the flow stays in WaitCommand.
		StateFlowBaseTemplate<StrategyHPFull, StrategyHPFullStatus>.Get().enableState = true;
		StateFlowBaseTemplate<StrategyHPFull, StrategyHPFullStatus>.Get().StartMenu();
	}

	private void PressRecord()
	{
		windowControl.MoveWindow(false);
		StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().SetOutCloseOutBackClose();
		StateFlowBaseTemplate<CommonOther, CommonOtherStatus>.Get().GetOther().EnalbeAll(false);
		FieldGUIManager.GUIMenu.SetMenuCommand(FieldMenuCommand.Main.Record);
		StateFlowBaseTemplate<FieldRecordOfBattle, FieldRecordOfBattleStatus>.Get().enableState = true;
		StateFlowBaseTemplate<FieldRecordOfBattle, FieldRecordOfBattleStatus>.Get().StartMenu();
	}

	private void PressSkill()
	{
		windowControl.MoveWindow(false);
		StateFlowBaseTemplate<StrategySkillDivideUp, StrategySkillDivideUpStatus>.Get().enableState = true;
		StateFlowBaseTemplate<StrategySkillDivideUp, StrategySkillDivideUpStatus>.Get().StartMenu();
		SetNextStatus(StrategyTopStatus.Skill);
	}

	private void PressAlchemyPot()
	{
		// The debug flag forces entry. Otherwise the message sequence starts at step 0 whenever
		// IsDisableRenkin reports true.
		if (DebugDefs.UI_DEBUG_ALCHEMY_ENTER_CERTAINLY || !normal_cmd.IsDisableRenkin())
		{
			windowControl.MoveWindow(false);
			StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().SetOutCloseOutBackClose();
			StateFlowBaseTemplate<CommonOther, CommonOtherStatus>.Get().GetOther().EnalbeAll(false);
			FieldGUIManager.GUIMenu.SetMenuCommand(FieldMenuCommand.Main.AlchemyPot);
			StateFlowBaseTemplate<FieldAlchemyPot, FieldAlchemyPotStatus>.Get().enableState = true;
			StateFlowBaseTemplate<FieldAlchemyPot, FieldAlchemyPotStatus>.Get().StartMenu();
			return;
		}
		interruptAlchemyStep = 0;
		SetNextStatus(StrategyTopStatus.InterruptAlchemy);
	}

	private void PressTeamOrganization()
	{
		windowControl.MoveWindow(false);
		StateFlowBaseTemplate<CommonOther, CommonOtherStatus>.Get().GetOther().EnalbeAll(false);
		StateFlowBaseTemplate<TeamOrganization, TeamOrganizationStatus>.Get().enableState = true;
		StateFlowBaseTemplate<TeamOrganization, TeamOrganizationStatus>.Get().StartMenu();
	}

	private void PressReturnToTitle()
	{
		UIDebug.Log("PressReturnToTitle");
		StateFlowBaseTemplate<FieldReturnTitle, FieldReturnTitleStatus>.Get().enableState = true;
		StateFlowBaseTemplate<FieldReturnTitle, FieldReturnTitleStatus>.Get().StartMenu();
		SetNextStatus(StrategyTopStatus.ReturnToTitle);
	}

	private void PressSettingVirtualPad()
	{
		UIDebug.Log("PressSettingVirtualPad");
		windowControl.MoveWindow(false);
		StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().SetOutCloseInBackClose();
		StateFlowBaseTemplate<CommonOther, CommonOtherStatus>.Get().GetOther().EnalbeAll(false);
		FieldGUIManager.GUIMenu.SetMenuCommand(FieldMenuCommand.Main.Record);
		StateFlowBaseTemplate<SettingVirtualPad, SettingVirtualPadStatus>.Get().enableState = true;
		StateFlowBaseTemplate<SettingVirtualPad, SettingVirtualPadStatus>.Get().StartMenu();
		SetNextStatus(StrategyTopStatus.SettingVirtualPad);
	}

	private void InterruptAlchemyStep()
	{
		MessageWindowUtility.InputResult inputResult;
		// Runs through the steps in order. Step 0 opens message 1009 and moves on. Step 1 is
		// polled each update until the input result is Window. Step 2 restores the tab mode,
		// returns to WaitCommand and resets the counter.
		switch (interruptAlchemyStep)
		{
		case 0:
			MessageWindowUtility.Open(1009, MessageWindow.Style.MessageClick, MessageWindow.Position.Upper);
			interruptAlchemyStep++;
			// Both checks are needed because FieldTopMenu or its window may be null. In that case
			// the background fade is skipped, but the steps continue.
			if (StateFlowBaseTemplate<FieldTopMenu, FieldTopMenuStatus>.Get() != null && StateFlowBaseTemplate<FieldTopMenu, FieldTopMenuStatus>.Get().windowControl != null)
			{
				UIWidget[] suspendSaveButtonWidget = StateFlowBaseTemplate<FieldTopMenu, FieldTopMenuStatus>.Get().windowControl.GetSuspendSaveButtonWidget();
				MessageWindowUtility.FadeBg(false, suspendSaveButtonWidget);
			}
			StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().SetOutCloseOutBackClose();
			break;
		case 1:
			inputResult = MessageWindowUtility.GetInputResult();
			if (inputResult == MessageWindowUtility.InputResult.Window)
			{
				interruptAlchemyStep++;
			}
			break;
		case 2:
			if (StateFlowBaseTemplate<FieldTopMenu, FieldTopMenuStatus>.Get() != null && StateFlowBaseTemplate<FieldTopMenu, FieldTopMenuStatus>.Get().windowControl != null)
			{
				UIWidget[] suspendSaveButtonWidget2 = StateFlowBaseTemplate<FieldTopMenu, FieldTopMenuStatus>.Get().windowControl.GetSuspendSaveButtonWidget();
				MessageWindowUtility.FadeBg(true, suspendSaveButtonWidget2);
			}
			StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().SetOutCloseInBackClose();
			SetNextStatus(StrategyTopStatus.WaitCommand);
			interruptAlchemyStep = 0;
			break;
		}
	}

	private void SetDebugDefsFlg()
	{
		// Only with the recipe debug flag set, all 384 recipes become known. They are all
		// completed, none are completed, or only odd indexes are completed (1, 3 and 5 but not 0,
		// 2 and 4), depending on the other flags.
		if (DebugDefs.UI_DEBUG_ALCHEMY_RECIPE_STATE)
		{
			CRenkinData renkinData = dq_main.SaveData.RenkinData;
			if (DebugDefs.UI_DEBUG_ALCHEMY_ALL_RECIPE_CREATED)
			{
				for (int i = 0; i < 384; i++)
				{
					renkinData.KnowRecipe(i, true);
					renkinData.CompleteRenkin(i, true);
				}
			}
			else if (DebugDefs.UI_DEBUG_ALCHEMY_ALL_RECIPE_KNOWN)
			{
				for (int j = 0; j < 384; j++)
				{
					renkinData.KnowRecipe(j, true);
				}
			}
			else
			{
				for (int k = 0; k < 384; k++)
				{
					bool flag = (k & 1) == 1;
					renkinData.KnowRecipe(k, true);
					renkinData.CompleteRenkin(k, flag);
				}
			}
		}
		// The highest version flag wins: 3 is checked before 2, and 2 before 1. If none is set,
		// short flag 7 is left unchanged.
		if (DebugDefs.UI_DEBUG_ALCHEMY_VERSION3)
		{
			dq_main.SaveData.SetShortFlag(7, 3);
		}
		else if (DebugDefs.UI_DEBUG_ALCHEMY_VERSION2)
		{
			dq_main.SaveData.SetShortFlag(7, 2);
		}
		else if (DebugDefs.UI_DEBUG_ALCHEMY_VERSION1)
		{
			dq_main.SaveData.SetShortFlag(7, 1);
		}
	}
}
