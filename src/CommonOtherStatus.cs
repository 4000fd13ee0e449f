// States of the common other-buttons flow.
public enum CommonOtherStatus
{
	Idling,
	Init,
	Begin,
	WaitCommand,
	End,
	Finish,
	Exit,
}
