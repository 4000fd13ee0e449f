// Strategy flow of returning to the title: the menu engine runs it; this waits until the main menu key is back and reports the finish.
using UnityEngine;

public class FieldReturnTitle : StateFieldFlowBase<FieldReturnTitle, FieldReturnTitleStatus>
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

		oldStatus = FieldReturnTitleStatus.Idling;
		currentStatus = FieldReturnTitleStatus.Init;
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
			case FieldReturnTitleStatus.Init:
				SetNextStatus(FieldReturnTitleStatus.Begin);
				break;
			case FieldReturnTitleStatus.Begin:
				SetNextStatus(FieldReturnTitleStatus.WaitCommand);
				break;
			case FieldReturnTitleStatus.WaitCommand:
				// メニュー側の処理が終わるまで待つ
				if (dq_menu.GetMenuCtrlIF().IsActiveKeyReadyToUse("k_fld_main")) {
					SetNextStatus(FieldReturnTitleStatus.Finish);
				}
				break;
			case FieldReturnTitleStatus.Finish:
				SetNextStatus(FieldReturnTitleStatus.Exit);
				break;
			case FieldReturnTitleStatus.Exit:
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
