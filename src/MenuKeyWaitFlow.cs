// Base of the menu flows that the menu engine runs: each waits until the main menu key is back and
// reports the finish. TStatus lists Idling, Init, Begin, WaitCommand, Finish, Exit in that order.
// A flow that StepsBack stands on the menu's flow stack as the other screens do and at its finish steps back
// (BackStateFlow), so the screen under it brings in again what its press took out.
using System;
using UnityEngine;

public class MenuKeyWaitFlow<TClass, TStatus> : StateFieldFlowBase<TClass, TStatus>
	where TClass : MenuKeyWaitFlow<TClass, TStatus>
	where TStatus : struct, Enum
{
	enum Step { Idling, Init, Begin, WaitCommand, Finish, Exit }

	static TStatus Status(Step s) { return (TStatus)Enum.ToObject(typeof(TStatus), (int)s); }

	private void Awake()
	{
		InitInstance((TClass)this);
	}

	protected virtual bool StepsBack { get { return false; } }

	public override void StartMenu()
	{
		if (StepsBack) {
			FieldGUIManager.GUIMenu.SetStateFlow(GetType().FullName, this, BackButton, CloseButton, BringInBack);
		}
		Begin();
	}

	public override void Begin()
	{
		base.Begin();

		oldStatus = Status(Step.Idling);
		currentStatus = Status(Step.Init);
		updateStatus = true;
	}

	public override void End()
	{
		base.End();

		updateStatus = false;
	}

	protected override void UpdateStatus()
	{
		switch ((Step)Convert.ToInt32(currentStatus))
		{
			case Step.Init:
				SetNextStatus(Status(Step.Begin));
				break;
			case Step.Begin:
				SetNextStatus(Status(Step.WaitCommand));
				break;
			case Step.WaitCommand:
				// メニュー側の処理が終わるまで待つ
				if (dq_menu.GetMenuCtrlIF().IsActiveKeyReadyToUse("k_fld_main")) {
					SetNextStatus(Status(Step.Finish));
				}
				break;
			case Step.Finish:
				if (StepsBack) {
					FieldGUIManager.GUIMenu.BackStateFlow();
				}
				SetNextStatus(Status(Step.Exit));
				break;
			case Step.Exit:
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
}
