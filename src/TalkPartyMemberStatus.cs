// States of the TalkPartyMember flow.
public enum TalkPartyMemberStatus
{
	Idling,
	Init,
	Begin,
	WaitCommand,
	Finish,
	Exit,
}
