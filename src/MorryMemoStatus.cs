// States of the memo screen flow.
public enum MorryMemoStatus
{
	Idling,
	Init,
	Begin,
	WaitCommand,
	End,
	Finish,
	Exit,
}
