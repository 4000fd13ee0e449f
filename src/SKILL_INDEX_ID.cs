// Skill kinds of a player (weapon skills and the like); items name the skill of their weapon.
public enum SKILL_INDEX_ID
{
	SKILL_ID_FIGHT,
	SKILL_ID_SWORD,
	SKILL_ID_SHORT_SWORD,
	SKILL_ID_BRAVE,
}
