// States of the strategy top menu flow and the sub menus it opens.
public enum StrategyTopStatus
{
	Idling,
	Init,
	Begin,
	WaitCommand,
	End,
	Finish,
	Exit,
	Change,
	Rearrangement,
	Equip,
	HpFull,
	Record,
	Skill,
	AlchemyPot,
	TeamOrganization,
	ReturnToTitle,
	InterruptAlchemy,
	SettingVirtualPad,
}
