using UnityEngine;

// The battle command menu's item list for one member.
public class BattleCommandMenuTool : StateBattleFlowBase<BattleCommandMenuTool, BattleCommandMenuToolStatus>
{
	private void Awake()
	{
		InitInstance(this);
	}

	// the list comes in over the command window, or goes back
	public void ActionMoveWindow(bool forward)
	{
		BattleCommandMenu_V2.Get().MoveWindowCommonForProcess(forward);
	}

	// a row of the list was chosen: an action on enemies goes on to the target selector
	private void PressDecide()
	{
		BattleMenuProcess process = BattleGUIMenu.Get().Process;
		int order = BattleCommandMenu_V2.Get().targetPlayerOrder;
		short id = BattleCommandMenu_V2.Get().listAndCharWindow.GetUseTool();
		if (btl_act.bactGetActionData((ACTION_LIST_E)itemdata.GetActionBattleID(id)).direction == TARGET_DIR.ENEMY) {
			process.BattleCommandToolUseEnemy(TargetMoveWindow, WhenEndSelect);
			return;
		}
		process.SetUseTool(id, GROUP_ID.HEROES, (short)order);
		process.EndProcess();
	}

	// the target selector comes in over the list, or goes back
	private void TargetMoveWindow(bool forward)
	{
		BattleCommandMenu_V2 menu = BattleCommandMenu_V2.Get();
		menu.listAndCharWindow.MoveWindow(!forward);
		menu.monsterSelectWindow.MoveWindow(forward);
	}

	private void WhenEndSelect()
	{
		BattleGUIMenu.Get().Process.EndProcess();
	}
}
