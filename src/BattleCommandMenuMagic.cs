using UnityEngine;

// The battle command menu's spell list for one member.
public class BattleCommandMenuMagic : StateBattleFlowBase<BattleCommandMenuMagic, BattleCommandMenuMagicStatus>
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
		ACTION_LIST_E id = BattleCommandMenu_V2.Get().listAndCharWindow.GetUseMagic();
		if (btl_act.bactGetActionData(id).direction == TARGET_DIR.ENEMY) {
			process.BattleCommandMagicAttackEnemy(TargetMoveWindow, WhenEndSelect);
			return;
		}
		process.SetUseMagic(id, GROUP_ID.HEROES, (short)order);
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

	// 最後のキャラ：タイトルを下げる
	public void WhenDecide()
	{
		BattleCommandMenu_V2.Get().GetTitleScreen().EnableBattleCommandLabel(false);
	}
}
