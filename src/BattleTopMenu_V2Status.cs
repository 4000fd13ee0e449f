// States of the battle top menu (fight, run, intimidate, command one member).
public enum BattleTopMenu_V2Status
{
	Idling,
	Init,
	Begin,
	WaitCommand,
	BattleCommandMenu,
	WaitingTopMenu1,
	WaitingTopMenu2,
	WaitingStartBattle,
	InBattle,
	End,
	WaitingStartRun,
	Run,
	WaitingStartThreaten,
	Threaten,
	AfterBattle,
	Finish,
	Exit,
}
