// Kind of a battle action: item, spell or skill (the byte of ACTION_DATA.actionType, compared as a number too).
public static class ACTION_LIST_E_TYPE_NUM
{
	public const sbyte ITEM = 0;
	public const sbyte MAGIC = 1;
	public const sbyte SKILL = 2;
}
