/*
 * Fills the rows of a shop sell list with one party member's items. SetItemData stores the source
 * buffer, and GetPersonItemData serves it back by index as the getter that
 * ShopListUtility.ApplyItemList hands to SetListPageData. SetListDataOne copies each source entry
 * into a list slot. SetUIRadioButtonFromListDataOne then loads the item's info into the shared
 * nameShop.sItemInfo and writes the name, the sale price or a can't-sell label, the count and the
 * icon. Last, it tints every label and sprite of the row with HPColor.
 */
using UnityEngine;

public class ShopSellListPage : AbstractGetSetListPage
{
    /// <summary>
    /// Buffer set by SetItemData and read by GetPersonItemData; it must be set before the list page
    /// asks for data, and indexes must fall inside it.
    /// </summary>
    ShopListItemOne[] pItemBuf;

    public void SetItemData(ShopListItemOne[] orgBuf)
    {
        pItemBuf = orgBuf;
    }

    /// <summary>
    /// Applied to every label and sprite of each row, empty rows included; until set it is the
    /// default Color, all components zero.
    /// </summary>
    Color mHPColor;
    public Color HPColor
    {
        get
        {
            return mHPColor;
        }
        set
        {
            mHPColor = value;
        }
    }

    public object GetPersonItemData(int index)
    {
        return pItemBuf[index];
    }

    public override bool SetListDataOne(ListDataOne orginalDat, GetSourceData getDat, int getDatIndex, int currentIndex)
    {
        bool isRet = false;
        // The as-casts mean a slot or source of another type is left untouched and the method
        // returns false.
        ShopListItemOne baseDat = orginalDat as ShopListItemOne;
        if (baseDat != null)
        {
            ShopListItemOne sourceDat = getDat(getDatIndex) as ShopListItemOne;
            if (sourceDat != null)
            {
                baseDat.item_no = sourceDat.item_no;
                baseDat.itemType = sourceDat.itemType;

                // optValue receives the item number too, so it always equals item_no after a copy.
                baseDat.optValue = sourceDat.item_no;
                baseDat.num = sourceDat.num;
                baseDat.equip = sourceDat.equip;
                baseDat.optIndex = sourceDat.optIndex;

                baseDat.enable = sourceDat.enable;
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

    public override bool SetUIRadioButtonFromListDataOne(UIAreaItemPanelRadioButton setArea, ListItemTag listItemTag, ListPageOne dat,int dataIndex)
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
            // Records the item number and optIndex for this row in the area's arrays, and loads
            // the item into nameShop.sItemInfo; every sItemInfo read below depends on this GetInfo
            // call.
            setArea.listItemsOpt[dataIndex] = curDat.item_no;
            setArea.listItemsIndex[dataIndex] = curDat.optIndex;
            nameShop.sItemInfo.GetInfo(curDat.item_no);
        }
        // An item number of 0 is drawn as an empty, disabled row, just like a missing entry.
        if ((curDat != null) && (curDat.item_no != 0))
        {
            listItemTag.textList[(int)eListText.Name].text = nameShop.sItemInfo.itemName;

            //大事なものなら売ることはできない
            if(nameShop.sItemInfo.IsImportant)
            {
                // The checks run in order: an important item is never priced; a cursed item gets
                // its own label only when equip is not 0xFF; every other item shows its sellMoney
                // through the tag value.
                guiWindow.SetLabelText(listItemTag.textList[(int)eListText.GPoint], 63070);
            }
            else if(nameShop.sItemInfo.IsCurse && curDat.equip != 0xFF )
            {
                guiWindow.SetLabelText(listItemTag.textList[(int)eListText.GPoint], 63071);
            }
            else
            {
                guiWindow.SetLabelText(listItemTag.textList[(int)eListText.GPoint], 60138);
                guiWindow.SetTagValue(listItemTag.textList[(int)eListText.GPoint], 0, nameShop.sItemInfo.sellMoney);
            }

            guiWindow.SetLabelText(listItemTag.textList[(int)eListText.Point], 60144);
            guiWindow.SetTagValue(listItemTag.textList[(int)eListText.Point], 0, curDat.num);

            //武器かどうかの判定
            if (curDat.equip == 0xFF)
            {
                listItemTag.spriteList[0].spriteName = nameShop.sItemInfo.iconName;
            }
            else
            {
                listItemTag.spriteList[0].spriteName = ItemUtility.GetEquipIconName();
            }
            listItemTag.spriteList[0].enabled = true;
            
            setArea.ListItemEnable(dataIndex, true);
        }
        else
        {
            listItemTag.textList[(int)eListText.Name].text = string.Empty;
            ShopUtility.SetNullMoneyText(guiWindow, listItemTag.textList[(int)eListText.GPoint]);
            listItemTag.textList[(int)eListText.Point].text = string.Empty;
            // The sprite is disabled on the next line, so whatever icon name sItemInfo still holds
            // is never shown.
            listItemTag.spriteList[0].spriteName = nameShop.sItemInfo.iconName;
            listItemTag.spriteList[0].enabled = false;

            setArea.ListItemEnable(dataIndex, false);

        }

        //色変え
        foreach (UILabel one in listItemTag.textList)
        {
            one.color = mHPColor;
        }
        foreach (UISprite oneSc in listItemTag.spriteList)
        {
            oneSc.color = mHPColor;
        }

        isRet = true;
        return isRet;
    }


    /// <summary>
    /// Indexes into textList, so the prefab's labels must run Name, GPoint, Point;
    /// ShopSellBagListPage expects Point before GPoint.
    /// </summary>
    enum eListText
    {
        Name = 0,
        GPoint,
        Point
    }
}
