// States of the battle command magic menu.
public enum BattleCommandMenuMagicStatus
{
}
