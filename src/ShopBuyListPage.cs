/*
 * Fills the rows of the shop's buy list with the shop's goods, as ShopSellListPage fills the sell list: each row the
 * item's name, its buy price and its icon; an empty row is drawn blank and disabled.
 */
using UnityEngine;

public class ShopBuyListPage : AbstractGetSetListPage
{
	ShopListItemOne[] pItemBuf;

	public void SetItemData(ShopListItemOne[] orgBuf)
	{
		pItemBuf = orgBuf;
	}

	public object GetGoodsData(int index)
	{
		return pItemBuf[index];
	}

	public override bool SetListDataOne(ListDataOne orginalDat, GetSourceData getDat, int getDatIndex, int currentIndex)
	{
		ShopListItemOne baseDat = orginalDat as ShopListItemOne;
		ShopListItemOne sourceDat = getDat(getDatIndex) as ShopListItemOne;
		if (baseDat == null || sourceDat == null)
		{
			return false;
		}
		baseDat.item_no = sourceDat.item_no;
		baseDat.optValue = sourceDat.item_no;
		baseDat.optIndex = currentIndex;
		baseDat.num = sourceDat.num;
		baseDat.enable = sourceDat.enable;
		return true;
	}

	public override bool SetListDataNone(ListDataOne orginalDat)
	{
		orginalDat.Init();
		return true;
	}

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
			guiWindow.SetLabelText(listItemTag.textList[(int)eListText.GPoint], 60138);
			guiWindow.SetTagValue(listItemTag.textList[(int)eListText.GPoint], 0, shop_cmd_func.GetItemShopBuyMoney(curDat.item_no));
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
