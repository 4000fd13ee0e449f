// States of the party rearrangement flow.
public enum StrategyRearrangementStatus
{
	Idling,
	Init,
	Begin,
	WaitCommand,
	Rearrangement,
	EndRearrangement,
	UndoRearrangement,
	End,
	RestoreRearrangement,
	Finish,
	Exit,
}
