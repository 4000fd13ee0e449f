// States of the FieldReturnTitle flow.
public enum FieldReturnTitleStatus
{
	Idling,
	Init,
	Begin,
	WaitCommand,
	Finish,
	Exit,
}
