// States of the FieldSuspend flow.
public enum FieldSuspendStatus
{
	Idling,
	Init,
	Begin,
	WaitCommand,
	Finish,
	Exit,
}
