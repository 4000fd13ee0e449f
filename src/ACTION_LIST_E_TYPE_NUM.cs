// Kind of a battle action: item, spell or skill.
public enum ACTION_LIST_E_TYPE_NUM
{
	ITEM,
	MAGIC,
	SKILL,
}
