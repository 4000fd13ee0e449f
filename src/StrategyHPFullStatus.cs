// States of the strategy HP-full flow.
public enum StrategyHPFullStatus
{
	Idling,
	Init,
	Begin,
	WaitCommand,
	Finish,
	End,
	Exit,
}
