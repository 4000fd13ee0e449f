// States of the field status (strength) flow: one member or all members.
public enum FieldStrengthStatus
{
	Idling,
	Init,
	Begin,
	Single,
	AllLoad,
	AllCreate,
	AllStart,
	All,
	End,
	Finish,
	Exit,
}
