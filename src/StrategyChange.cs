/*
 * Runs the field menu screen for changing party tactics as a per-frame state machine over two
 * windows: a top window and a change window. StartMenu registers the back, close and bring-back
 * handlers with the GUI menu and calls Begin, which locks input, loads both windows and restarts
 * the machine at Init. UpdateStatus waits for loading and creation, then shows the top window,
 * unlocks input and idles in WaitCommand. Press handlers lock input and queue BeginChangeOfOne or
 * BeginChangeOfAll, which swap the top window for the change window. Back returns through
 * EndChangeOfOne or EndChangeOfAll to Begin, and PressDecide writes the chosen tactic to one
 * member or the whole party.
 */
using UnityEngine;


public class StrategyChange : StateFieldFlowBase<StrategyChange, StrategyChangeStatus>
{
	public StrategyChangeTopWindow windowControl;
	public StrategyChangeWindow changeWindowControl;

	/// <summary>
	/// Party position 0–3 set by PressChangeOfIndex0..3. BeginChangeOfOne reads it, and so does
	/// PressDecide in single mode, so it must be set before BeginChangeOfOne is queued.
	/// </summary>
	private int targetPlayer;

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

		// Input stays locked until the Begin state has created and shown both windows, so no press
		// handler can queue a state while the windows are missing.
		LockInputFieldFlow();

		windowControl.Load();
		changeWindowControl.Load();

		// Each opening restarts the machine at Init, so a reopened menu goes through loading and
		// creation checks again.
		oldStatus = StrategyChangeStatus.Idling;
		currentStatus = StrategyChangeStatus.Init;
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
			case StrategyChangeStatus.Idling: { break; }
			case StrategyChangeStatus.Init:
				{
					// Returning here skips ChangeNextStatus, so the machine stays in Init and
					// polls again on the next update until both windows report loaded.
					if (!windowControl.IsLoaded || !changeWindowControl.IsLoaded)
					{
						return;
					}

					// A window already created on an earlier pass is not created a second time.
					if (!windowControl.IsCreateWindow)
					{
						windowControl.CreateStart();
					}

					if (!changeWindowControl.IsCreateWindow)
					{
						changeWindowControl.CreateStart();
					}

					SetNextStatus(StrategyChangeStatus.Begin);
				}
				break;

			case StrategyChangeStatus.Begin:
				{
					// Begin is also re-entered from EndChangeOfOne and EndChangeOfAll, so each
					// return re-inits both windows and slides the top window back in. Until both
					// windows are created, no status is queued and the check repeats.
					if (windowControl.IsCreateWindow && changeWindowControl.IsCreateWindow)
					{
						windowControl.Init();
						changeWindowControl.Init();
						windowControl.MoveWindow(true);

						FieldCharacterTab.Get().characterTab.InputEnabled(false);

						CommonTitleBar.Get().GetBar().EnableCommonTitleBar(true);
						CommonTitleBar.Get().GetBar().SetCommonTitleBarText(61020);

						UnlockInputFieldFlow();

						SetNextStatus(StrategyChangeStatus.WaitCommand);
					}
				}
				break;

			// Waiting states do no per-frame work; a press handler or BackButton queues the next
			// state.
			case StrategyChangeStatus.WaitCommand: break;

			case StrategyChangeStatus.BeginChangeOfOne:
				{
					// Highlights the chosen member's tab, then fills the change window for that
					// member in single mode.
					SetCharacterTab(targetPlayer);

					windowControl.MoveWindow(false);
					
					changeWindowControl.changeMode = StrategyChangeWindow.Mode.One;
					changeWindowControl.ChangeList(targetPlayer);
					changeWindowControl.MoveWindow(true);

					UnlockInputFieldFlow();

					SetNextStatus(StrategyChangeStatus.ChangeOfOne);
				}
				break;
			case StrategyChangeStatus.ChangeOfOne: break;
			case StrategyChangeStatus.EndChangeOfOne:
				{
					UnSetCharacterTab();

					changeWindowControl.MoveWindow(false);

					UICamera.UnlockInput("SetStrategy");

					// Going back to Begin re-inits the windows, shows the top list again and ends
					// in WaitCommand.
					SetNextStatus(StrategyChangeStatus.Begin);
				}
				break;
			case StrategyChangeStatus.BeginChangeOfAll:
				{
					//全員
					SetCharacterTabAll();

					windowControl.MoveWindow(false);

					changeWindowControl.changeMode = StrategyChangeWindow.Mode.All;
					// Mode.All is set before the list is filled, and the argument 4 lies outside
					// the 0–3 range used for single members.
					changeWindowControl.ChangeList(4);
					changeWindowControl.MoveWindow(true);
					
					UnlockInputFieldFlow();
					
					SetNextStatus(StrategyChangeStatus.ChangeOfAll);
				}
				break;
			case StrategyChangeStatus.ChangeOfAll: break;
			case StrategyChangeStatus.EndChangeOfAll:
				{
					UnSetCharacterTabAll();

					changeWindowControl.MoveWindow(false);
					
					UICamera.UnlockInput("SetStrategy");
					
					SetNextStatus(StrategyChangeStatus.Begin);
				}
				break;

			case StrategyChangeStatus.End: break;

			case StrategyChangeStatus.Finish:
				{
					windowControl.MoveWindow(false);

					SetNextStatus(StrategyChangeStatus.Exit);
				}
				break;

			case StrategyChangeStatus.Exit:
				{
					// Exit stays current and runs on every update, so this flag makes
					// finishDelegate fire at most once.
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

		// Runs after every case except Init's early return and applies whatever SetNextStatus
		// queued during this update.
		ChangeNextStatus();
	}

	public override void BackButton()
	{
		// Back acts only in the three waiting states and is ignored during transitions. From
		// WaitCommand it hides the top window and hands control back to the previous flow; from a
		// change state it queues the matching End state.
		switch (currentStatus)
		{
			case StrategyChangeStatus.WaitCommand:
				{
					windowControl.MoveWindowAndDisablePanel(false);
					FieldGUIManager.GUIMenu.BackStateFlow();

				}
				break;
			case StrategyChangeStatus.ChangeOfOne:
				{
					SetNextStatus(StrategyChangeStatus.EndChangeOfOne);
				}
				break;
			case StrategyChangeStatus.ChangeOfAll:
				{
					SetNextStatus(StrategyChangeStatus.EndChangeOfAll);
				}
				break;
		}
	}

	protected override void Quit()
	{
		windowControl.MoveWindowAndDestroy();
		changeWindowControl.MoveWindowAndDestroy();
	}

	public override void CloseButton()
	{
		base.CloseButton();
	}

	public override void BringInBack(int type)
	{
		// When this flow is brought back to the front, the top window slides in again; type is not
		// used.
		windowControl.MoveWindow(true);
	}

	#region プレスイベント
	/// <summary>
	/// 全員の作戦を変更ボタンが押されました.
	/// </summary>
	private void PressChangeOfAll()
	{
		UIDebug.Log("All");

		// Locking before queuing keeps a second press from queuing another state before this one
		// is handled; the Begin state of the change unlocks input.
		LockInputFieldFlow();

		SetNextStatus(StrategyChangeStatus.BeginChangeOfAll);
	}
	/// <summary>
	/// 1番目の仲間の作戦を変更ボタンが押されました.
	/// </summary>
	private void PressChangeOfIndex0()
	{
		UIDebug.Log("Index0");

		LockInputFieldFlow();

		targetPlayer = 0;

		SetNextStatus(StrategyChangeStatus.BeginChangeOfOne);
	}
	/// <summary>
	/// 2番目の仲間の作戦を変更ボタンが押されました.
	/// </summary>
	private void PressChangeOfIndex1()
	{
		UIDebug.Log("Index1");

		LockInputFieldFlow();

		targetPlayer = 1;

		SetNextStatus(StrategyChangeStatus.BeginChangeOfOne);
	}
	/// <summary>
	/// 3番目の仲間の作戦を変更ボタンが押されました.
	/// </summary>
	private void PressChangeOfIndex2()
	{
		UIDebug.Log("Index2");

		LockInputFieldFlow();

		targetPlayer = 2;

		SetNextStatus(StrategyChangeStatus.BeginChangeOfOne);
	}
	/// <summary>
	/// 4番目の仲間の作戦を変更ボタンが押されました.
	/// </summary>
	private void PressChangeOfIndex3()
	{
		UIDebug.Log("Index3");

		LockInputFieldFlow();

		targetPlayer = 3;

		SetNextStatus(StrategyChangeStatus.BeginChangeOfOne);
	}
	/// <summary>
	/// 作戦変更の決定ボタンが押されました.
	/// </summary>
	private void PressDecide()
	{
		UIDebug.Log("Decide");

		PLAYER_AI_TYPE type = changeWindowControl.GetDecideTactics();
		if (changeWindowControl.changeMode == StrategyChangeWindow.Mode.One)
		{
			GUIUtility.SetTacticsByOrder(targetPlayer, type);
		}
		else if(changeWindowControl.changeMode == StrategyChangeWindow.Mode.All)
		{
			// In All mode the tactic is written for positions 0 to playerNum−1. For example, 3
			// members write orders 0, 1 and 2, and a playerNum of 0 writes nothing.
			int playerNum = GUIUtility.GetCurrentPartyPlayerNum();
			for (int i = 0; i < playerNum; ++i)
			{
				GUIUtility.SetTacticsByOrder(i, type);
			}
		}

		// Moves to the status declared right after the current one in StrategyChangeStatus, so
		// reordering that enum changes where a decision leads.
		SetNextStatus(currentStatus + 1);
	}
	#endregion

	private void SetCharacterTab(int index)
	{
		FieldCharacterTab.Get().characterTab.InputEnabled(false);
		FieldCharacterTab.Get().characterTab.EnableCharacterTab(index);
	}
	/// <summary>
	/// Undoes SetCharacterTab by turning the highlighted tab off and restoring the tabs' default
	/// colours.
	/// </summary>
	private void UnSetCharacterTab()
	{
		FieldCharacterTab.Get().characterTab.InputEnabled(false);

		FieldCharacterTab.Get().characterTab.DisableCharacterTab();

		//元の色に戻す
		FieldCharacterTab.Get().characterTab.ResetCharacterTabDefaultColor();
	}

	/// <summary>
	/// On/off pair used by BeginChangeOfAll and EndChangeOfAll to mark every tab at once.
	/// </summary>
	private void SetCharacterTabAll()
	{
		FieldCharacterTab.Get().characterTab.EnableAllModeOn();
	}
	private void UnSetCharacterTabAll()
	{
		FieldCharacterTab.Get().characterTab.EnableAllModeOff();
	}
}
