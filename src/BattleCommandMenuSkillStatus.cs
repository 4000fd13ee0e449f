// States of the battle command skill menu.
public enum BattleCommandMenuSkillStatus
{
}
