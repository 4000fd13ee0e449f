// States of the field battle record flow.
public enum FieldRecordOfBattleStatus
{
	Idling,
	Init,
	Begin,
	WaitCommand,
	End,
	Finish,
	Exit,
}
