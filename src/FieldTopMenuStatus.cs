// States of the field top menu flow.
public enum FieldTopMenuStatus
{
	Idling,
	Init,
	Begin,
	WaitCommand,
	WaitSyncFlow,
	InitInvalidMsg,
	WaitInvalidMsg,
	End,
	Finish,
	Exit,
}
