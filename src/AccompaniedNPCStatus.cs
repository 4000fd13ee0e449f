// States of the companion NPC talk button flow.
public enum AccompaniedNPCStatus
{
	Idling,
	Init,
	Begin,
	WaitCommand,
	End,
	Finish,
	Exit,
}
