// States of the alchemy pot screen flow.
public enum FieldAlchemyPotStatus
{
	Idling,
	Init,
	Begin,
	WaitCommand,
	End,
	Finish,
	Exit,
}
