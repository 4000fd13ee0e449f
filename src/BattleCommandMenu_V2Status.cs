// States of the battle command menu (one party member's command at a time).
public enum BattleCommandMenu_V2Status
{
	Idling,
	Init,
	Init2,
	Begin,
	WaitCommand,
	WindowClose,
	WindowOpen,
	WaitWindow,
	ForAttack,
	ForListSel,
	SetNext,
	End,
	Attack,
	Defence,
	Tool,
	Magic,
	Strategy,
	Skill,
	Finish,
	Exit,
}
