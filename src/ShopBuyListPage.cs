/*
 * Fills the rows of the shop's buy list with the shop's goods, kept and copied as ShopSellListPage keeps a member's items:
 * each row the item's name, its buy price and its icon; an empty row is drawn blank and disabled.
 */
using UnityEngine;

public class ShopBuyListPage : ShopSellListPage
{
	public override bool SetUIRadioButtonFromListDataOne(UIAreaItemPanelRadioButton setArea, ListItemTag listItemTag, ListPageOne dat, int dataIndex)
	{
		if (listItemTag == null)
		{
			return false;
		}
		ShopListItemOne curDat = (dat != null) ? dat.GetData(dataIndex) as ShopListItemOne : null;
		if (curDat != null && curDat.item_no != 0)
		{
			setArea.listItemsOpt[dataIndex] = curDat.item_no;
			setArea.listItemsIndex[dataIndex] = curDat.optIndex;
			nameShop.sItemInfo.GetInfo(curDat.item_no);
			listItemTag.textList[(int)eListText.Name].text = nameShop.sItemInfo.itemName;
			guiWindow.SetTagValue(listItemTag.textList[(int)eListText.GPoint], 0, shop_cmd_func.GetItemShopBuyMoney(curDat.item_no));
			guiWindow.SetLabelText(listItemTag.textList[(int)eListText.GPoint], 60138);	// made with the price set
			listItemTag.spriteList[0].spriteName = nameShop.sItemInfo.iconName;
			listItemTag.spriteList[0].enabled = true;
			setArea.ListItemEnable(dataIndex, true);
		}
		else
		{
			listItemTag.textList[(int)eListText.Name].text = string.Empty;
			ShopUtility.SetNullMoneyText(guiWindow, listItemTag.textList[(int)eListText.GPoint]);
			listItemTag.spriteList[0].enabled = false;
			setArea.ListItemEnable(dataIndex, false);
		}
		return true;
	}

	enum eListText
	{
		Name = 0,
		GPoint,
	}
}
