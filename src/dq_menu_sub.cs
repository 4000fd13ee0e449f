// Menu helpers shared by the battle and field menus: a member's tactics, cursed items.
public static class dq_menu_sub
{
	// whose item is checked
	public enum CHK_CURSE
	{
		PLAYER,
	}

	public static void ChangeBtlTactics(int order, PLAYER_AI_TYPE aiType)
	{
		GUIUtility.SetTacticsByOrder(order, aiType);
	}

	// sub_bit 1: 呪い
	public static bool IsCheckItemCurse(CHK_CURSE mode, int partyOrder, int itemId)
	{
		return itemdata.IsCheckItemBit(itemId, 1) != 0;
	}
}
