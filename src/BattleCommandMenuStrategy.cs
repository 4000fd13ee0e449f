using UnityEngine;

// The battle command menu's tactics list: the member fights by the tactics chosen.
public class BattleCommandMenuStrategy : StateBattleFlowBase<BattleCommandMenuStrategy, BattleCommandMenuStrategyStatus>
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

	private void PressDecide()
	{
		BattleMenuProcess process = BattleGUIMenu.Get().Process;
		process.SetUseStrategy(BattleCommandMenu_V2.Get().listAndCharWindow.GetUseStrategy());
		process.EndProcess();
	}

	// 最後のキャラ：タイトルを下げる
	public void WhenDecide()
	{
		BattleCommandMenu_V2.Get().GetTitleScreen().EnableBattleCommandLabel(false);
	}
}
