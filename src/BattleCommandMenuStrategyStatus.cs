// States of the battle command strategy menu.
public enum BattleCommandMenuStrategyStatus
{
}
