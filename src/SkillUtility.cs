// Skill lines of the party members: points in each line, the points a level needs, the points left
// to allot and the limit of a line.
public static class SkillUtility
{
	public const int SKILL_KIND_NUM = 5;
	private const int LIMIT_SKILL_POINT = 100;
	private const int LEARN_TYPE = 3;

	// まだ分け合っていないポイント(キャラID順)
	private static int[] remainSkillPoint = new int[4];

	public static SKILL_INDEX_ID GetSkillIndexID(int partyOrder, int skillIndex)
	{
		return player_grow.get_personal_skill_id(GUIUtility.GetUnitIDByOrder(partyOrder), skillIndex);
	}

	public static int GetSkillKindCurrentPoint(int partyOrder, int skillIndex)
	{
		return GetStatus(partyOrder).GetSkillParam(skillIndex);
	}

	public static int GetRemainSkillPointByOrder(int partyOrder)
	{
		return remainSkillPoint[GUIUtility.GetUnitIDByOrder(partyOrder)];
	}

	public static void AddRemainSkillPoint(int unitId, int point)
	{
		remainSkillPoint[unitId] += point;
	}

	/// <summary>
	/// Every member gets the same limit; partyOrder is not read.
	/// </summary>
	public static int GetLimitSkillPoint(int partyOrder)
	{
		return LIMIT_SKILL_POINT;
	}

	// levelIndex 番目の特技に必要なポイント
	public static int GetNeedSkillPoint(int partyOrder, SKILL_INDEX_ID skillId, int levelIndex)
	{
		// Takes the whole learn list up to the limit. When levelIndex is past the end of the list,
		// the limit itself is returned: a list of three entries with levelIndex 3 gives 100.
		LEARN_SKILL_INFO[] list = GetLearnList(partyOrder, skillId, LIMIT_SKILL_POINT);
		return (levelIndex < list.Length) ? list[levelIndex].point : LIMIT_SKILL_POINT;
	}

	// 今のポイントで覚えている特技の数
	public static int GetGetSkillLevel(int partyOrder, int skillIndex)
	{
		return GetLearnedNum(partyOrder, GetSkillIndexID(partyOrder, skillIndex), GetSkillKindCurrentPoint(partyOrder, skillIndex));
	}

	// point で覚えている特技の数
	public static int GetLearnedNum(int partyOrder, SKILL_INDEX_ID skillId, int point)
	{
		return GetLearnList(partyOrder, skillId, point).Length;
	}

	public static string GetIconName(SKILL_INDEX_ID skillId)
	{
		return "_iconArms";
	}

	private static LEARN_SKILL_INFO[] GetLearnList(int partyOrder, SKILL_INDEX_ID skillId, int point)
	{
		// GetLearningSkill fills this buffer and returns how many entries it wrote. The array is
		// then cut to that count, so Length is the learned count that GetLearnedNum returns.
		LEARN_SKILL_INFO[] list = new LEARN_SKILL_INFO[128];
		int num = player_grow.GetLearningSkill(GUIUtility.GetUnitIDByOrder(partyOrder), skillId, point, GetStatus(partyOrder).GetLevel(), list, LEARN_TYPE);
		System.Array.Resize(ref list, num);
		return list;
	}

	private static DQ_PERSON_STATUS_PARAM GetStatus(int partyOrder)
	{
		return dq_main.SaveData.UserData.GetUnitParamCharaID(GUIUtility.GetUnitIDByOrder(partyOrder));
	}
}
