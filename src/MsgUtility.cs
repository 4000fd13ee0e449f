// Display strings of the menus: names and descriptions of items and actions, play time.
public static class MsgUtility
{
	public static string GetNameStringForItem(int item_no)
	{
		string name = string.Empty;
		itemdata.GetItemNameString(item_no, ref name, 0);
		return name;
	}

	public static string GetItemDescriptionLine(int item_no)
	{
		string comment = string.Empty;
		itemdata.GetItemCommentString(item_no, ref comment, 0);
		return comment;
	}

	public static string GetActionName(ACTION_LIST_E action_id)
	{
		return action_name.GetActionNameEx(action_id);
	}

	public static string GetMagicName(ACTION_LIST_E action_id)
	{
		return GetActionName(action_id);
	}

	public static string GetAbilityName(ACTION_LIST_E action_id)
	{
		return GetActionName(action_id);
	}

	public static string GetSpellDescpriton(ACTION_LIST_E action_id)
	{
		return MessageManager.GetActionDescMsg(action_id);
	}

	public static string GetAbilityDescpritonString(ACTION_LIST_E action_id)
	{
		return MessageManager.GetActionDescMsg(action_id);
	}

	// 時間:分
	public static string GetHourMinString(ulong sec)
	{
		ulong min = sec / 60;
		return string.Format("{0}:{1:D2}", min / 60, min % 60);
	}

	// 記号
	public const string MarkRArrow = "\u2192";
	public const string MarkNone = "\uFF0D";

	// 無効な項目 (a list row that is not known yet: an unknown recipe, an undefeated monster)
	public static string GetInvalidListItemString()
	{
		return "\uFF1F\uFF1F\uFF1F\uFF1F\uFF1F\uFF1F";
	}

	// ふくろが空 : the empty-bag message of a bag tab, after the equipment ones (61693..61697);
	// -1 (no party member) gives the plain one
	public static int GetMsgIDPartyBagIsEmpty(int tabIndex)
	{
		return (tabIndex < 0) ? 61698 : 61699 + tabIndex;
	}

	// 作戦名 (after the tactics menus' titles 61020, 61021 and the auto panel's 61030..61033)
	private const int MSG_ID_TACTICS_HEAD = 61040;
	public static string GetBattleTacticsString(PLAYER_AI_TYPE aiType)
	{
		return MessageManager.GetCommonMsgBody(MSG_ID_TACTICS_HEAD + (int)aiType, true);
	}

	public static string GetBattleTacticsString(BattleTactics tactics)
	{
		return GetBattleTacticsString(BattleUtility.ConvertTacticsType(tactics));
	}

	// 作戦の説明 (the descriptions follow the names, in the same order)
	public static string GetBattleTacticsDescpriton(PLAYER_AI_TYPE aiType)
	{
		return MessageManager.GetCommonMsgBody(MSG_ID_TACTICS_HEAD + (int)PLAYER_AI_TYPE.NULL + 1 + (int)aiType, true);
	}

	// とくぎが使えない理由：MP不足か装備 (empty when the member can use it; after the description templates 60200..60208)
	public static string GetCantUseAbilityReasonString(int order, ACTION_LIST_E action_id)
	{
		int unit_id = dq_main.SaveData.UserData.GetPartyOrder(order);
		if (!MagicSpellUtility.CheckUseActionMP(unit_id, (int)action_id)) {
			return MessageManager.GetCommonMsgBody(60210, true);
		}
		if (!AbilityUtility.CheckUseActionEquip(unit_id, action_id)) {
			return MessageManager.GetCommonMsgBody(60211, true);
		}
		return string.Empty;
	}

	// 状態異常の名前 (common messages, in the order of the status list)
	private const int MSG_ID_STATUS_HEAD = 60280;
	public static string GetDeadString()		{ return MessageManager.GetCommonMsgBody(MSG_ID_STATUS_HEAD + 0, true); }
	public static string GetPoisonString()		{ return MessageManager.GetCommonMsgBody(MSG_ID_STATUS_HEAD + 1, true); }
	public static string GetPoisonHighString()	{ return MessageManager.GetCommonMsgBody(MSG_ID_STATUS_HEAD + 2, true); }
	public static string GetParalysisString()	{ return MessageManager.GetCommonMsgBody(MSG_ID_STATUS_HEAD + 3, true); }
	public static string GetSleepString()		{ return MessageManager.GetCommonMsgBody(MSG_ID_STATUS_HEAD + 4, true); }
	public static string GetConfuseString()		{ return MessageManager.GetCommonMsgBody(MSG_ID_STATUS_HEAD + 5, true); }
	public static string GetManusaString()		{ return MessageManager.GetCommonMsgBody(MSG_ID_STATUS_HEAD + 6, true); }
	public static string GetMahotonString()		{ return MessageManager.GetCommonMsgBody(MSG_ID_STATUS_HEAD + 7, true); }
	public static string GetCurseEquipString()	{ return MessageManager.GetCommonMsgBody(MSG_ID_STATUS_HEAD + 8, true); }

	// ふくろ整理の選択ボタン：種類順・名前順・やめる (中国語は種類順・やめる)
	public static readonly int[] PartyBagSortButtonMsgIDTBL = new int[] { 60406, 60407, 60402 };
	public static readonly int[] PartyBagSortButtonMsgIDChinaTBL = new int[] { 60406, 60402 };

	// スキルの名前 (SKILL_INDEX_ID順)、略称
	private const int MSG_ID_SKILL_KIND_HEAD = 61060;
	private const int MSG_ID_SKILL_KIND_EASY_HEAD = 61070;

	public static string GetSkillKindName(int partyOrder, int skillIndex)
	{
		return MessageManager.GetCommonMsgBody(MSG_ID_SKILL_KIND_HEAD + (int)SkillUtility.GetSkillIndexID(partyOrder, skillIndex), true);
	}

	public static string GetEasySkillKindName(int partyOrder, int skillIndex)
	{
		return MessageManager.GetCommonMsgBody(MSG_ID_SKILL_KIND_EASY_HEAD + (int)SkillUtility.GetSkillIndexID(partyOrder, skillIndex), true);
	}

	// スキル line の level 番目に覚える特技の名前 (isReplace: まだ伏せる)
	public static string GetSkillTypeNameForDivideUpList(int unitCharaID, int line, int level, bool isReplace)
	{
		if (isReplace) {
			return GetInvalidListItemString();
		}
		LEARN_SKILL_INFO[] list = new LEARN_SKILL_INFO[128];
		int num = player_grow.GetLearningSkill(unitCharaID, player_grow.get_personal_skill_id(unitCharaID, line), int.MaxValue, 0, list, 3);
		if (level < 1 || num < level || list[level - 1].action_id <= 0) {
			return MarkNone;
		}
		return GetActionName((ACTION_LIST_E)list[level - 1].action_id);
	}
}
