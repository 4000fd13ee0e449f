// Strategy flow of the equipment: shows a member's equipment and the items of one kind they can
// equip; equip and remove change the member's equipment.
using UnityEngine;

public class StrategyEquip : StateFieldFlowBase<StrategyEquip, StrategyEquipStatus>
{
	public StrategyEquipWindow windowControl;

	// 表示しているキャラ(パーティ順)
	private int selectedTab;

	private ToolMethod toolMethod = new ToolMethod();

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
		// Input stays locked from here until the Begin state has the window ready and calls
		// UnlockInputFieldFlow.
		LockInputFieldFlow();
		windowControl.Load();
		oldStatus = StrategyEquipStatus.Idling;
		currentStatus = StrategyEquipStatus.Init;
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
		case StrategyEquipStatus.Init:
			// Stays in Init frame after frame until the window's load finishes; CreateStart runs
			// only if the window is not made yet.
			if (!windowControl.IsLoaded) {
				return;
			}
			if (!windowControl.IsCreateWindow) {
				windowControl.CreateStart();
			}
			selectedTab = 0;
			// Every entry starts on the first member's tab.
			charTab.ChangeTabKind(false, true);
			charTab.Selected(selectedTab);
			SetNextStatus(StrategyEquipStatus.Begin);
			break;
		case StrategyEquipStatus.Begin:
			// Waits here until the window is created, then fills the list, hooks tab taps and
			// slides the window in.
			if (windowControl.IsCreateWindow) {
				windowControl.Init();
				ChangeList();
				charTab.InputEnabled(true);
				charTab.SetTapCharacterTabDelegate(TapCharacterTab);
				windowControl.MoveWindow(true);
				UnlockInputFieldFlow();
				SetNextStatus(StrategyEquipStatus.WaitCommand);
			}
			break;
		case StrategyEquipStatus.Finish:
			SetNextStatus(StrategyEquipStatus.Exit);
			break;
		case StrategyEquipStatus.Exit:
			// isRunFinishDelegate, which Begin resets, makes finishDelegate run once however many
			// frames stay in Exit.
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

	private void ChangeList()
	{
		// the list the window shows: the member's weapons (the kind its Init sets; nothing picks another)
		fldcmd_item.set_equip_pickup_list(dq_main.SaveData.UserData.GetPartyOrder(selectedTab), (int)EQUIP_ITEM.EQUIP_ITEM_WEAPON);
		// fldcmd_item gets the member's party order through GetPartyOrder, while the window gets
		// the tab index itself.
		windowControl.ChangeList(selectedTab);
		windowControl.SetEquipmentItemList(selectedTab);
	}

	public void TapCharacterTab(UIRadioButton obj)
	{
		// Taps are ignored until the flow reaches WaitCommand.
		if (currentStatus == StrategyEquipStatus.WaitCommand) {
			selectedTab = obj.Data;
			ChangeList();
		}
	}

	// そうび / はずす / そのまま
	public void PressActionButton(FieldMenuCommand.Sub sub)
	{
		int insideIndex = windowControl.GetSelectedItemInsideIndex();
		// A negative index means no item is picked, so nothing changes and the list is not
		// refreshed.
		if (insideIndex < 0) {
			return;
		}
		switch (sub)
		{
		case FieldMenuCommand.Sub.Equip:
			toolMethod.UnEquipAndEquipPlayerCarryItem(selectedTab, insideIndex);
			break;
		case FieldMenuCommand.Sub.Remove:
			toolMethod.UnEquipPlayerCarryItem(selectedTab, insideIndex);
			break;
		}
		// Any other sub leaves the equipment as it is but still refreshes the list, so the window
		// shows the member's current state.
		ChangeList();
	}

	public override void BackButton()
	{
		// Unhooks the tab callback first, so later taps do not reach this flow after it leaves.
		StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().characterTab.SetTapCharacterTabDelegate(null);
		Quit();
		FieldGUIManager.GUIMenu.BackStateFlow();
	}

	public override void CloseButton()
	{
		base.CloseButton();
	}

	protected override void Quit()
	{
		windowControl.MoveWindowAndDestroy();
	}
}
