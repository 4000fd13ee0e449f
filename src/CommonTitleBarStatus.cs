// States of the common title bar flow.
public enum CommonTitleBarStatus
{
	Idling,
	Init,
	Begin,
	WaitCommand,
	Finish,
	Exit,
}
