// Helpers of the battle menus: tactics conversion, the attack a party member's weapon makes, monster counts.
public static class BattleUtility
{
	// menu tactics -> party AI type (BattleTactics keeps PLAYER_AI_TYPE's order; MeireiSasero is the player's command)
	public static PLAYER_AI_TYPE ConvertTacticsType(BattleTactics tactics)
	{
		if (tactics == BattleTactics.MeireiSasero) {
			return PLAYER_AI_TYPE.NULL;
		}
		return (PLAYER_AI_TYPE)(int)tactics;
	}

	public static BattleTactics ConvertTacticsType(PLAYER_AI_TYPE aiType)
	{
		if (aiType == PLAYER_AI_TYPE.NULL) {
			return BattleTactics.MeireiSasero;
		}
		return (BattleTactics)(int)aiType;
	}

	// the attack of the party member at order, by the reach of the weapon held
	public static ACTION_LIST_E GetAttackActionID(int order)
	{
		int unitId = GUIUtility.GetUnitIDByOrder(order);
		switch ((defbtlitem_param.WEPITEM_MUTI_RANGE_)dq_main.SaveData.UserData.BtlActionRange(unitId)) {
		case defbtlitem_param.WEPITEM_MUTI_RANGE_.WEPITEM_MUTI_RANGE_GROUP:
			return ACTION_LIST_E.ATTACK_WHIP;
		case defbtlitem_param.WEPITEM_MUTI_RANGE_.WEPITEM_MUTI_RANGE_ALL:
			return ACTION_LIST_E.ATTACK_WHIP_ALL;
		case defbtlitem_param.WEPITEM_MUTI_RANGE_.WEPITEM_BOOMERANG_RANGE_ALL:
			return ACTION_LIST_E.ATTACK_BOOMERANG;
		case defbtlitem_param.WEPITEM_MUTI_RANGE_.WEPITEM_TEKKYUU_RANGE_GROUP:
			return ACTION_LIST_E.ATTACK_TEKKYUU_GROUP;
		case defbtlitem_param.WEPITEM_MUTI_RANGE_.WEPITEM_TEKKYUU_RANGE_ALL:
			return ACTION_LIST_E.ATTACK_TEKKYUU_ALL;
		}
		return ACTION_LIST_E.ATTACK;
	}

	// the live count shown after a monster group's name
	public static string GetMonsterNumString(int num)
	{
		return " " + num.ToString();
	}

	public static bool IsLivingTargetMonster(GROUP_ID groupId, short groupListId)
	{
		BTL_CHARA_INFO charInfo = dq_battle.btlChrMan.GetCharaInfoPtrGroupList(groupId, groupListId);
		return charInfo != null && charInfo.IsAlive();
	}
}
