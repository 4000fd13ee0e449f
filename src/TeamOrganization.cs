// Strategy flow of the team organisation: the menu engine runs it; this waits until the main menu key is back and reports the finish.
using UnityEngine;

public class TeamOrganization : StateFieldFlowBase<TeamOrganization, TeamOrganizationStatus>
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

		oldStatus = TeamOrganizationStatus.Idling;
		currentStatus = TeamOrganizationStatus.Init;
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
			case TeamOrganizationStatus.Init:
				SetNextStatus(TeamOrganizationStatus.Begin);
				break;
			case TeamOrganizationStatus.Begin:
				SetNextStatus(TeamOrganizationStatus.WaitCommand);
				break;
			case TeamOrganizationStatus.WaitCommand:
				// メニュー側の処理が終わるまで待つ
				if (dq_menu.GetMenuCtrlIF().IsActiveKeyReadyToUse("k_fld_main")) {
					SetNextStatus(TeamOrganizationStatus.Finish);
				}
				break;
			case TeamOrganizationStatus.Finish:
				SetNextStatus(TeamOrganizationStatus.Exit);
				break;
			case TeamOrganizationStatus.Exit:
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
