// States of the field menu's change-tactics flow (one member or the whole party).
public enum StrategyChangeStatus
{
	Idling,
	Init,
	Begin,
	WaitCommand,
	BeginChangeOfOne,
	ChangeOfOne,
	EndChangeOfOne,
	BeginChangeOfAll,
	ChangeOfAll,
	EndChangeOfAll,
	End,
	Finish,
	Exit,
}
