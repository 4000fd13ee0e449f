// States of the field spell menu flow.
public enum FieldMagicStatus
{
	Idling,
	Init,
	Begin,
	WaitCommand,
	UseMagic,
	LoadMagicRula,
	MagicRula,
	End,
	Finish,
	Exit,
}
