// Field menu flow of talking with the party (see MenuKeyWaitFlow).
public class TalkPartyMember : MenuKeyWaitFlow<TalkPartyMember, TalkPartyMemberStatus>
{
}
