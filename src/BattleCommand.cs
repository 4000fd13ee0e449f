// The commands of the battle command menu that a party member can be given.
public enum BattleCommand
{
	None,
	Attack,
	Spell,
	Ability,
	Guard = 4,	// message 62100 + command
	Tools,
	Store = 6,
	Strategy,
}
