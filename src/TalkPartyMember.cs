// Field menu flow of talking with the party (see MenuKeyWaitFlow): it stands on the menu's flow stack as the other
// screens of the top do, and once the menu engine is back on the top key it steps back to the top menu, whose
// BringInBack brings in again the window and buttons that PressPartyTalk took out (as MorryMemo's finish does).
public class TalkPartyMember : MenuKeyWaitFlow<TalkPartyMember, TalkPartyMemberStatus>
{
	public override void StartMenu()
	{
		FieldGUIManager.GUIMenu.SetStateFlow(GetType().FullName, this, BackButton, CloseButton, BringInBack);
		base.StartMenu();
	}

	protected override void UpdateStatus()
	{
		if (currentStatus == TalkPartyMemberStatus.Finish) {
			FieldGUIManager.GUIMenu.BackStateFlow();
		}
		base.UpdateStatus();
	}
}
