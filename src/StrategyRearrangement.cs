/*
 * Lets the player build a new party order in the field menu through one window. StartMenu
 * registers the back, close and bring-back handlers and calls Begin, which loads the window,
 * clears both pending targets and restarts at Init. UpdateStatus creates and shows the window,
 * then idles in WaitCommand. Slot and restore buttons store a pending index and queue
 * Rearrangement or RestoreRearrangement; those states apply the index to the window and return to
 * WaitCommand. When the window reports the order complete, the chosen unit IDs are saved as the
 * party line and the menu is driven closed.
 */
using UnityEngine;


/// <summary>
/// フィールド作戦状態組込みコンポーネント(並び替え).
/// </summary>
public class StrategyRearrangement : StateFieldFlowBase<StrategyRearrangement, StrategyRearrangementStatus>
{
	/// <summary>
	/// Marks "no pending target". The press handlers accept a new target only while the field holds
	/// this value, so one press is processed at a time.
	/// </summary>
	private const int INVALID_INDEX = -1;

	public StrategyRearrangementWindow windowControl;

	public float waitingTime = 0.5f;

	private int targetRestoreValue = INVALID_INDEX;
	private int targetDeleteValue = INVALID_INDEX;
	
	private void Awake()
	{
		InitInstance(this);
	}

	public override void StartMenu()
	{
		FieldGUIManager.GUIMenu.SetStateFlow(GetType().FullName, this,
			new BackMethod(BackButton),
			new CloseMethod(CloseButton),
			new BringBackMethod(BringInBack));

		Begin();
	}

	public override void Begin()
	{
		base.Begin();

		LockInputFieldFlow();

		windowControl.Load();

		// Cleared on each opening, so a target left over from an earlier session cannot block the
		// press handlers.
		targetDeleteValue = INVALID_INDEX;
		targetRestoreValue = INVALID_INDEX;

		oldStatus = StrategyRearrangementStatus.Idling;
		currentStatus = StrategyRearrangementStatus.Init;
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
			case StrategyRearrangementStatus.Idling: { break; }
			case StrategyRearrangementStatus.Init:
				{
					// Returning skips ChangeNextStatus, so Init polls again on the next update
					// until the window reports loaded.
					if (!windowControl.IsLoaded)
					{
						return;
					}

					if (!windowControl.IsCreateWindow)
					{
						windowControl.CreateStart();
					}

					SetNextStatus(StrategyRearrangementStatus.Begin);
				}
				break;

			case StrategyRearrangementStatus.Begin:
				{
					if (windowControl.IsCreateWindow)
					{
						FieldCharacterTab.Get().characterTab.ChangeTabKind( false, false );
						FieldCharacterTab.Get().characterTab.ShowChar( false );	// スクロールビュー使用するときだけ非表示で大丈夫

						// The window is told how many members to arrange, using the current party
						// size.
						windowControl.rearrangementNum = TouchGameUtility.GetCurrentPartyPlayerNum();
						windowControl.Init();
						windowControl.MoveWindow(true);

						CommonTitleBar.Get().GetBar().EnableCommonTitleBar(true);
						CommonTitleBar.Get().GetBar().SetCommonTitleBarText(61021);

						UnlockInputFieldFlow();

						SetNextStatus(StrategyRearrangementStatus.WaitCommand);
					}
				}
				break;

			case StrategyRearrangementStatus.WaitCommand: break;

			case StrategyRearrangementStatus.Rearrangement:
				{
					// Applies the pending pick, then resets the target so the next slot press is
					// accepted again.
					windowControl.DeleteListItem(targetDeleteValue);
					targetDeleteValue = INVALID_INDEX;

					if (windowControl.IsEndRearrangement())
					{
						// Builds a fixed four-slot line in which each decided order maps to a unit
						// ID and a negative order stays INVALID_INDEX. For example, orders
						// {2,0,1,-1} give {ID of 2, ID of 0, ID of 1, -1}.
						int[] arrayPlayerData = new int[4];
						for (int index = 0; index < 4; ++index)
						{
							int order = windowControl.GetDecideOrder(index);
							int playerOrder = INVALID_INDEX;
							if (order >= 0)
							{
								playerOrder = GUIUtility.GetUnitIDByOrder(order);
							}

							arrayPlayerData[index] = playerOrder;
						}

						CUserData userData = dq_main.SaveData.UserData;
						userData.SetPartyLine_New(arrayPlayerData);

						// 並び替えの際、メニューを閉じる
						dq_menu.GetMenuDriver().Drive(5, true);

						FieldCharacterTab.Get().SetOutCloseOutBackClose();

						// EndRearrangement does no per-frame work, and BackButton ignores it, so
						// nothing in this class moves the flow on after saving.
						SetNextStatus(StrategyRearrangementStatus.EndRearrangement);
					}
					else
					{
						// The order is not complete yet, so input is unlocked and the screen waits
						// for the next pick.
						UnlockInputFieldFlow();

						SetNextStatus(StrategyRearrangementStatus.WaitCommand);
					}
				}
				break;

			case StrategyRearrangementStatus.EndRearrangement: break;

			case StrategyRearrangementStatus.UndoRearrangement:
				{
					// When UndoListItem returns false, back leaves the screen: the window is
					// hidden, characters are shown again and control returns to the previous flow.
					// Otherwise input is unlocked and the screen waits in WaitCommand.
					if (!windowControl.UndoListItem())
					{
						windowControl.MoveWindowAndDisablePanel(false);
						FieldCharacterTab.Get().characterTab.ChangeTabKind( false, false );
						FieldCharacterTab.Get().characterTab.ShowChar( true );
						FieldGUIManager.GUIMenu.BackStateFlow();

						UnlockInputFieldFlow();

						SetNextStatus(StrategyRearrangementStatus.End);
					}
					else
					{
						UnlockInputFieldFlow();

						SetNextStatus(StrategyRearrangementStatus.WaitCommand);
					}
				}
				break;

			case StrategyRearrangementStatus.RestoreRearrangement:
				{
					// Applies the pending restore and clears it so a later restore press is
					// accepted.
					windowControl.RestoreListItem(targetRestoreValue);
					targetRestoreValue = INVALID_INDEX;

					UnlockInputFieldFlow();

					SetNextStatus(StrategyRearrangementStatus.WaitCommand);
				}
				break;

			case StrategyRearrangementStatus.End: break;

			case StrategyRearrangementStatus.Finish:
				{
					// Restores the character display that Begin hid before the window slides out.
					FieldCharacterTab.Get().characterTab.ChangeTabKind( false, false );
					FieldCharacterTab.Get().characterTab.ShowChar( true );
					windowControl.MoveWindow(false);

					SetNextStatus(StrategyRearrangementStatus.Exit);
				}
				break;

			case StrategyRearrangementStatus.Exit:
				{
					if (!isRunFinishDelegate)
					{
						if (finishDelegate != null)
						{
							finishDelegate.Invoke();
						}

						isRunFinishDelegate = true;
					}
				}
				break;
		}

		ChangeNextStatus();
	}

	public override void BackButton()
	{
		// Back is accepted only in WaitCommand. Locking input first keeps other presses out until
		// the undo state unlocks it.
		StrategyRearrangementStatus state = currentStatus;
		switch (state)
		{
			case StrategyRearrangementStatus.WaitCommand:
				{
					LockInputFieldFlow();

					SetNextStatus(StrategyRearrangementStatus.UndoRearrangement);
				}
				break;
		}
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
		// When this flow is brought back to the front, the window slides in again; type is not
		// used.
		windowControl.MoveWindow(true);
	}

	#region 復元イベント
	/// <summary>
	/// 復元ボタン先頭の復元が押されました.
	/// </summary>
	private void PressRestoreIdx0()
	{
		RestoreRearrangementTarget(0);
	}

	/// <summary>
	/// 復元ボタン2番目の復元が押されました.
	/// </summary>
	private void PressRestoreIdx1()
	{
		RestoreRearrangementTarget(1);
	}

	/// <summary>
	/// 復元ボタン3番目の復元が押されました.
	/// </summary>
	private void PressRestoreIdx2()
	{
		RestoreRearrangementTarget(2);
	}

	/// <summary>
	/// 復元ボタン4番目の復元が押されました.
	/// </summary>
	private void PressRestoreIdx3()
	{
		RestoreRearrangementTarget(3);
	}

	/// <summary>
	/// 復元の目標を設定します.
	/// </summary>
	/// <param name="target">対象の値.</param>
	private void RestoreRearrangementTarget(int target)
	{
		// Presses outside WaitCommand, or while a restore is already pending, are dropped. An
		// example is a second press before UpdateStatus has run.
		if (currentStatus == StrategyRearrangementStatus.WaitCommand && targetRestoreValue == INVALID_INDEX)
		{
			targetRestoreValue = target;

			LockInputFieldFlow();

			SetNextStatus(StrategyRearrangementStatus.RestoreRearrangement);
		}
	}
	#endregion

	#region 削除イベント
	/// <summary>
	/// 決定ボタン先頭が押されました.
	/// </summary>
	private void PressIndex0()
	{
		SetRearrangementTarget(0);
	}

	/// <summary>
	/// 決定ボタン2番目が押されました.
	/// </summary>
	private void PressIndex1()
	{
		SetRearrangementTarget(1);
	}

	/// <summary>
	/// 決定ボタン3番目が押されました.
	/// </summary>
	private void PressIndex2()
	{
		SetRearrangementTarget(2);
	}

	/// <summary>
	/// 決定ボタン4番目が押されました.
	/// </summary>
	private void PressIndex3()
	{
		SetRearrangementTarget(3);
	}

	/// <summary>
	/// 削除の目標を設定します.
	/// </summary>
	/// <param name="target">対象の値.</param>
	private void SetRearrangementTarget(int target)
	{
		// The same guard applies to slot picks, so a pick cannot overwrite one that has not yet
		// been applied.
		if (currentStatus == StrategyRearrangementStatus.WaitCommand && targetDeleteValue == INVALID_INDEX)
		{
			targetDeleteValue = target;

			LockInputFieldFlow();

			SetNextStatus(StrategyRearrangementStatus.Rearrangement);
		}
	}
	#endregion
}
