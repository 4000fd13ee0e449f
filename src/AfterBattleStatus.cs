// States of the after-battle level-up flow.
public enum AfterBattleStatus
{
	Idling,
	Init,
	Begin,
	WaitCommand,
	Next,
	End,
	Finish,
	Exit,
}
