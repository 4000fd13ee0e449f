// States of the battle command tool menu.
public enum BattleCommandMenuToolStatus
{
}
