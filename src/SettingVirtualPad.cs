// Strategy flow of the virtual pad settings: the menu engine runs it; this waits until the main menu key is back and reports the finish.
using UnityEngine;

public class SettingVirtualPad : StateFieldFlowBase<SettingVirtualPad, SettingVirtualPadStatus>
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

		oldStatus = SettingVirtualPadStatus.Idling;
		currentStatus = SettingVirtualPadStatus.Init;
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
			case SettingVirtualPadStatus.Init:
				SetNextStatus(SettingVirtualPadStatus.Begin);
				break;
			case SettingVirtualPadStatus.Begin:
				SetNextStatus(SettingVirtualPadStatus.WaitCommand);
				break;
			case SettingVirtualPadStatus.WaitCommand:
				// メニュー側の処理が終わるまで待つ
				if (dq_menu.GetMenuCtrlIF().IsActiveKeyReadyToUse("k_fld_main")) {
					SetNextStatus(SettingVirtualPadStatus.Finish);
				}
				break;
			case SettingVirtualPadStatus.Finish:
				SetNextStatus(SettingVirtualPadStatus.Exit);
				break;
			case SettingVirtualPadStatus.Exit:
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
