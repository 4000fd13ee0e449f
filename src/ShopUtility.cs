/*
 * Shop helpers: one checks whether the menu mode is either shop command, and one blanks a money
 * label's text.
 */
using UnityEngine;

public static class ShopUtility
{
	public static bool IsShopMode()
	{
		bool result = false;
		if (dq_menu.menu_info.mode == DQ_CMD.DQ_CMD_SHOP || dq_menu.menu_info.mode == DQ_CMD.DQ_CMD_SHOP2)
		{
			result = true;
		}
		return result;
	}

	public static void SetNullMoneyText(GUIWindow guiWindow, UILabel label)
	{
		guiWindow.SetLabelText(label, 63072);
		label.text = string.Empty;
	}
}
