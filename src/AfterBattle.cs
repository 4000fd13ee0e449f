/*
 * Steps the after-battle level-up flow once per UpdateStatus call. Begin loads the window and
 * enters Init, and Init waits for the load and creates the window. Each party order is then
 * prepared and slid in, and held in WaitCommand until PressNext switches to Next, which slides the
 * window out and either loops or ends at Exit. At Exit, finishDelegate is called unless
 * isRunFinishDelegate is already set.
 */
using System.Collections.Generic;
using UnityEngine;

// After the battle: the level-up window is shown for each party member in turn (a tap goes on);
// after the last one the flow exits, which the battle waits for.
public class AfterBattle : StateBattleFlowBase<AfterBattle, AfterBattleStatus>
{
	public AfterBattleLevelUpWindow levelUpWindow;

	private int partyOrder;

	private void Awake()
	{
		InitInstance(this);
	}

	public override void StartMenu()
	{
		Begin();
	}

	public override void Begin()
	{
		base.Begin();
		levelUpWindow.Load();
		partyOrder = 0;
		oldStatus = AfterBattleStatus.Idling;
		currentStatus = AfterBattleStatus.Init;
		updateStatus = true;
		EnableUIPanel(true);
	}

	public override void End()
	{
		base.End();
		updateStatus = false;
	}

	public bool IsExit()
	{
		return currentStatus == AfterBattleStatus.Exit;
	}

	protected override void UpdateStatus()
	{
		switch (currentStatus) {
		case AfterBattleStatus.Init:
			// Returns before ChangeNextStatus, so Init is simply checked again on the next call
			// until the window has loaded.
			if (!levelUpWindow.IsLoaded) {
				return;
			}
			if (!levelUpWindow.IsCreateWindow) {
				levelUpWindow.CreateStart();
			}
			SetNextStatus(AfterBattleStatus.Begin);
			break;
		case AfterBattleStatus.Begin:
			levelUpWindow.Prepare(partyOrder, dq_main.BattleLevelUp[GUIUtility.GetUnitIDByOrder(partyOrder)]);
			levelUpWindow.MoveWindow(true);
			SetNextStatus(AfterBattleStatus.WaitCommand);
			break;
		case AfterBattleStatus.Next:
			levelUpWindow.MoveWindow(false);
			partyOrder++;
			// With 4 party players, partyOrder going from 3 to 4 fails the test, so Finish
			// follows.
			SetNextStatus(partyOrder < GUIUtility.GetCurrentPartyPlayerNum() ? AfterBattleStatus.Begin : AfterBattleStatus.Finish);
			break;
		case AfterBattleStatus.Finish:
			SetNextStatus(AfterBattleStatus.Exit);
			break;
		case AfterBattleStatus.Exit:
			if (!isRunFinishDelegate) {
				if (finishDelegate != null) {
					finishDelegate();
				}
				isRunFinishDelegate = true;
			}
			break;
		}
		ChangeNextStatus();
	}

	// 次のキャラへ
	private void PressNext()
	{
		if (currentStatus == AfterBattleStatus.WaitCommand) {
			SetNextStatus(AfterBattleStatus.Next);
		}
	}
}
