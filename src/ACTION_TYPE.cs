// What an action uses: an item, a spell or a skill.
public enum ACTION_TYPE
{
	USE_ITEM,
	SPELL,
	SKILL,
}
