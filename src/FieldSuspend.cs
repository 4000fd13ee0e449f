// Field menu flow of the suspend command: the menu engine runs it; this waits until the main menu key is back and reports the finish.
using UnityEngine;

public class FieldSuspend : StateFieldFlowBase<FieldSuspend, FieldSuspendStatus>
{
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

		oldStatus = FieldSuspendStatus.Idling;
		currentStatus = FieldSuspendStatus.Init;
		updateStatus = true;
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
			case FieldSuspendStatus.Init:
				SetNextStatus(FieldSuspendStatus.Begin);
				break;
			case FieldSuspendStatus.Begin:
				SetNextStatus(FieldSuspendStatus.WaitCommand);
				break;
			case FieldSuspendStatus.WaitCommand:
				// メニュー側の処理が終わるまで待つ
				if (dq_menu.GetMenuCtrlIF().IsActiveKeyReadyToUse("k_fld_main")) {
					SetNextStatus(FieldSuspendStatus.Finish);
				}
				break;
			case FieldSuspendStatus.Finish:
				SetNextStatus(FieldSuspendStatus.Exit);
				break;
			case FieldSuspendStatus.Exit:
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
