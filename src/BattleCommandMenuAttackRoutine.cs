// What the battle command menu does around "attack": the target selector comes in over the command
// window and goes back out when the target is chosen or the choice is cancelled.
public class BattleCommandMenuAttackRoutine
{
	public void AttackActionMoveWindow(bool forward)
	{
		BattleCommandMenu_V2 menu = BattleCommandMenu_V2.Get();
		menu.monsterSelectWindow.MoveWindow(forward);
		if (!forward) {
			menu.windowControl.MoveWindow(true);
		}
	}

	public void WhenAttackDecide()
	{
		UIDebug.Log("WhenAttackDecide()");
	}

	// 最後のキャラ：タイトルを下げる
	public void WhenAttackDecideLastPlayer()
	{
		BattleCommandMenu_V2.Get().GetTitleScreen().EnableBattleCommandLabel(false);
	}
}
