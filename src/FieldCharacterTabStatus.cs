// States of the field menu's character tab.
public enum FieldCharacterTabStatus
{
	Idling,
	Init,
	Begin,
	WaitCommand,
	End,
	Finish,
	Exit,
}
