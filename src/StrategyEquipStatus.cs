// States of the strategy equipment flow.
public enum StrategyEquipStatus
{
	Idling,
	Init,
	Begin,
	WaitCommand,
	Finish,
	Exit,
}
