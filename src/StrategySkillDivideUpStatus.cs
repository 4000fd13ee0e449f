// States of the skill point allotment flow.
public enum StrategySkillDivideUpStatus
{
	Idling,
	Init,
	Begin,
	WaitCommand,
	Finish,
	Exit,
}
