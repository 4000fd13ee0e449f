// What the whole party does this turn, chosen on the battle top menu.
public enum BattleMenu
{
	Battle,
	TeamBack,
	Escape,
	Threaten,
}
