// States of the enemy-name window flow in battle.
public enum BattleMonsterNameStatus
{
	Idling,
	Init,
	Begin,
	Wait,
	End,
	Finish,
	Exit,
}
