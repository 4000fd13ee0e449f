// Shared by the skill point screens: the colour of newly allotted points and the level reached in a line.
public static class SkillDivideUpCommon
{
	// 分け合ったポイントの色(水色)
	public static string afterPointColor = "[33CCFF]";

	// 分け合った後のポイントで覚えている特技の数
	public static int GetSkillLevel(int partyOrder, SkillKindRecord record)
	{
		return SkillUtility.GetLearnedNum(partyOrder, SkillUtility.GetSkillIndexID(partyOrder, record.skillIndex), record.afterPoint);
	}
}
