// Field menu flow of talking with the party: the menu engine runs it; this waits until the main menu key is back and reports the finish.
using UnityEngine;

public class TalkPartyMember : StateFieldFlowBase<TalkPartyMember, TalkPartyMemberStatus>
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

		oldStatus = TalkPartyMemberStatus.Idling;
		currentStatus = TalkPartyMemberStatus.Init;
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
			case TalkPartyMemberStatus.Init:
				SetNextStatus(TalkPartyMemberStatus.Begin);
				break;
			case TalkPartyMemberStatus.Begin:
				SetNextStatus(TalkPartyMemberStatus.WaitCommand);
				break;
			case TalkPartyMemberStatus.WaitCommand:
				// メニュー側の処理が終わるまで待つ
				if (dq_menu.GetMenuCtrlIF().IsActiveKeyReadyToUse("k_fld_main")) {
					SetNextStatus(TalkPartyMemberStatus.Finish);
				}
				break;
			case TalkPartyMemberStatus.Finish:
				SetNextStatus(TalkPartyMemberStatus.Exit);
				break;
			case TalkPartyMemberStatus.Exit:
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
