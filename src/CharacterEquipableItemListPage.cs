/// <summary>
/// Fills and draws the rows of a list of a character's pickup items, six rows per page.
/// SetUserItemList stores the item array, and GetPickUpItemData reads entries from it by index.
/// SetListDataOne copies one PICKUP_ITEMINFO into a ListItemOne. SetUIRadioButtonFromListDataOne
/// then draws that entry on a radio-button row, choosing by item_no between a named item, an empty
/// slot and a blank disabled slot. SetListDataNone clears an entry and raises setInvalidData, and
/// SetUserItemList lowers that flag again.
/// </summary>
public class CharacterEquipableItemListPage : AbstractGetSetListPage
{
	public const int NumPerPage = 6;	//１ページ当たりの表示アイテム数.
	
	protected PICKUP_ITEMINFO[] userlist = null;
	protected bool setInvalidData = false;
	protected bool canTouchEmptyToolItem = true;
	
	//それぞれのリストを受け取る
	public void SetUserItemList(int charIndex, PICKUP_ITEMINFO[] list)
	{
		userlist = list;
		setInvalidData = false;
	}
	
	public object GetPickUpItemData(int index)
	{
		// index must lie within the array passed to SetUserItemList; nothing here checks the
		// range.
		return userlist[index];
	}

	public override bool SetListDataOne(ListDataOne orginalDat, AbstractGetSetListPage.GetSourceData getDat, int getDatIndex, int currentIndex)
	{
		bool result = false;
		ListItemOne targetDataDat = orginalDat as ListItemOne;
		if(targetDataDat != null)
		{
			// The getter's result is cast with as, so a missing entry or one of another type
			// leaves the row untouched and returns false.
			PICKUP_ITEMINFO item = getDat(getDatIndex) as PICKUP_ITEMINFO;
			if(item != null)
			{
				targetDataDat.item_no = item.item_no;
				targetDataDat.itemType = itemdata.GetItemType(item.item_no);
				// optValue holds the item number again, while optIndex keeps the item's position
				// in the list.
				targetDataDat.optValue = item.item_no;
				targetDataDat.optIndex = item.list_pos;
				// Only the value 1 counts as equipped; any other value gives false.
				targetDataDat.equip = (item.equip == 1)? true:false;
				result = true;
			}
		}
		return result;
	}

	public override bool SetListDataNone(ListDataOne orginalDat)
	{
		orginalDat.Init();
		// The row is reset, and the flag records that at least one row was filled with no data.
		setInvalidData = true;
		return true;
	}

	//UIRadioButtonのListItemTagに、情報を送る.
	public override bool SetUIRadioButtonFromListDataOne(UIAreaItemPanelRadioButton setArea, ListItemTag listItemTag, ListPageOne dat, int dataIndex)
	{
		bool result = false;
		if(listItemTag==null)
		{
			return result;
		}

		// Only the first label and the first sprite of the tag are used, so the tag must hold at
		// least one of each.
		UILabel atLabel = listItemTag.textList[0];
		UISprite atSprite = listItemTag.spriteList[0];
		ListItemOne targetDataList = null;
		if(dat !=null)
		{
			targetDataList = dat.GetData(dataIndex) as ListItemOne;
		}
		if(targetDataList !=null)
		{
			// The item number and list position are recorded for the row before the code decides
			// how to draw it.
			setArea.listItemsOpt[dataIndex] = targetDataList.item_no;
			setArea.listItemsIndex[dataIndex] = targetDataList.optIndex;
			// For example, item_no 12 shows its name and icon, 0 shows an empty slot, and -1 shows
			// a blank disabled slot.
			if(targetDataList.item_no > 0)
			{
				SetValidNameItem(ref atLabel, ref atSprite, ref setArea, targetDataList, dataIndex);
			}
			else if(targetDataList.item_no >= 0)
			{
				SetValidSpace(ref atLabel, ref atSprite, ref setArea, dataIndex);
			}
			else
			{
				SetInvalidSpace(ref atLabel, ref atSprite, ref setArea, dataIndex);
			}
			result = true;
		}
		else
		{
			// A missing page or entry is drawn as a blank disabled slot and still reports success.
			SetInvalidSpace(ref atLabel, ref atSprite, ref setArea, dataIndex);
			result = true;
		}
		return result;
	}
	
	protected void SetValidNameItem(ref UILabel st, ref UISprite icon, ref UIAreaItemPanelRadioButton setArea, ListItemOne targetDataDat, int dataIndex)
	{
        st.text = MsgUtility.GetNameStringForItem(targetDataDat.item_no);

		if (targetDataDat.equip)
        {
            // 装備中の場合は装備アイコン
			icon.spriteName = ItemUtility.GetEquipIconName();
		}
		else
        {
            // それ以外はアイテム種別のアイコン
            icon.spriteName = ItemUtility.GetIconNameByItemType((ITEMTYPE)targetDataDat.itemType);
        }

		icon.enabled = true;
		setArea.ListItemEnable(dataIndex, true);
	}
	
	protected void SetValidSpace(ref UILabel st, ref UISprite icon, ref UIAreaItemPanelRadioButton setArea, int dataIndex)
	{
		st.text = MsgUtility.MarkNone;
     	icon.enabled = false;
		// Whether an empty slot can be touched follows canTouchEmptyToolItem, which starts as
		// true.
		setArea.ListItemEnable(dataIndex, canTouchEmptyToolItem);
	}
	
	protected void SetInvalidSpace(ref UILabel st, ref UISprite icon, ref UIAreaItemPanelRadioButton setArea, int dataIndex)
	{
		st.text = string.Empty;
		icon.enabled = false;
		setArea.ListItemEnable(dataIndex, false);
	}
}
