// Field menu flow of talking with the party (see MenuKeyWaitFlow): it stands on the menu's flow stack as the other
// screens of the top do, and once the menu engine is back on the top key it steps back to the top menu, whose
// BringInBack brings in again the window and buttons that PressPartyTalk took out (as MorryMemo's finish does).
public class TalkPartyMember : MenuKeyWaitFlow<TalkPartyMember, TalkPartyMemberStatus>
{
	protected override bool StepsBack { get { return true; } }
}
