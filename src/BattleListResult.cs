// Target picked in a party/monster select list: the group (heroes or monsters) and the index in that group.
public class BattleListResult
{
	public GROUP_ID TargetGroupId;
	public short TargetGroupListId;
}
