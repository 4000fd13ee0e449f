/*
 * Fills the rows of the shop sell list with items from the shared bag. It follows the same order
 * of calls as ShopSellListPage: SetItemData stores the buffer, and GetBagItemData serves it to the
 * base page. Here the item type and equip value are worked out from the item number instead of
 * copied. Only important items are refused. The item's own icon is always shown, and no tint is
 * applied.
 */
using UnityEngine;

public class ShopSellBagListPage : AbstractGetSetListPage
{
    /// <summary>
    /// Set by SetItemData before the list page reads it through GetBagItemData.
    /// </summary>
    PARTYBAG_USER_ITEM_DATA[] pItemBuf;

    public void SetItemData(PARTYBAG_USER_ITEM_DATA[] orgBuf)
    {
        pItemBuf = orgBuf;
    }

    public object GetBagItemData(int index)
    {
        return pItemBuf[index];
    }

    public override bool SetListDataOne(ListDataOne orginalDat, GetSourceData getDat, int getDatIndex, int currentIndex)
    {
        bool isRet = false;
        ShopListItemOne baseDat = orginalDat as ShopListItemOne;
        if (baseDat != null)
        {
            // A source of another type leaves the slot as it was and makes the method return
            // false.
            PARTYBAG_USER_ITEM_DATA sourceDat = getDat(getDatIndex) as PARTYBAG_USER_ITEM_DATA;
            if (sourceDat != null)
            {
                baseDat.item_no = sourceDat.item_no;
                // Type and equip come from lookups on the item number; enable is not assigned
                // here, so it keeps its earlier value.
                baseDat.itemType = itemdata.GetItemType(sourceDat.item_no);
                baseDat.optValue = sourceDat.item_no;
                baseDat.num = sourceDat.num;
                baseDat.equip = (byte)user_param.equip_type_convert2(sourceDat.item_no);
                isRet = true;
            }
        }
        return isRet;
    }

    public override bool SetListDataNone(ListDataOne orginalDat)
    {
        //とくになにもしない
        orginalDat.Init();

        return true;
    }

    public override bool SetUIRadioButtonFromListDataOne(UIAreaItemPanelRadioButton setArea, ListItemTag listItemTag, ListPageOne dat, int dataIndex)
    {
        bool isRet = false;
        if (listItemTag == null)
        {
            //ここがnullだったらもうどうしようもない
            return isRet;
        }
        ShopListItemOne curDat = null;
        if (dat != null)
        {
            curDat = dat.GetData(dataIndex) as ShopListItemOne;
        }
        if (curDat != null)
        {
            setArea.listItemsOpt[dataIndex] = curDat.item_no;
            setArea.listItemsIndex[dataIndex] = curDat.optIndex;
            // Loads the item into the shared nameShop.sItemInfo; the name, price and icon reads
            // below depend on it.
            nameShop.sItemInfo.GetInfo(curDat.item_no);
        }
        if ((curDat != null) && (curDat.item_no != 0))
        {
            listItemTag.textList[(int)eListText.Name].text = nameShop.sItemInfo.itemName;

            //大事なものなら売ることはできない
            if(nameShop.sItemInfo.IsImportant)
            {
                guiWindow.SetLabelText(listItemTag.textList[(int)eListText.GPoint], 63070);
            }
            else
            {
                guiWindow.SetLabelText(listItemTag.textList[(int)eListText.GPoint], 60138);
                guiWindow.SetTagValue(listItemTag.textList[(int)eListText.GPoint], 0, nameShop.sItemInfo.sellMoney);
            }
            guiWindow.SetLabelText(listItemTag.textList[(int)eListText.Point], 60144);
            guiWindow.SetTagValue(listItemTag.textList[(int)eListText.Point], 0, curDat.num);

            // Bag rows always use the item's own icon, even for equipment.
            listItemTag.spriteList[0].spriteName = nameShop.sItemInfo.iconName;
            listItemTag.spriteList[0].enabled = true;

            setArea.ListItemEnable(dataIndex, true);
        }
        else
        {
            listItemTag.textList[(int)eListText.Name].text = string.Empty;
            ShopUtility.SetNullMoneyText(guiWindow, listItemTag.textList[(int)eListText.GPoint]);
            listItemTag.textList[(int)eListText.Point].text = string.Empty;
            listItemTag.spriteList[0].spriteName = nameShop.sItemInfo.iconName;
            // Hidden, so the leftover icon name is never shown.
            listItemTag.spriteList[0].enabled = false;

            setArea.ListItemEnable(dataIndex, false);
        }

        isRet = true;
        return isRet;
    }


    /// <summary>
    /// Indexes into textList, so this prefab's labels must run Name, Point, GPoint, unlike the
    /// member page.
    /// </summary>
    enum eListText
    {
        Name = 0,
        Point,
        GPoint
    }
}
