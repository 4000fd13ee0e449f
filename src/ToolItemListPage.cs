/*
 * Fills the rows of a tool item page from PICKUP_ITEMINFO entries and draws each row as a radio
 * button. SetListDataOne copies one source entry into a ListItemOne, and
 * SetUIRadioButtonFromListDataOne turns that row into a label, an icon and an enabled state.
 * DecideInitialCursorPosition picks where the cursor starts on page 0.
 */
using UnityEngine;

public class ToolItemListPage : AbstractGetSetListPage {

	public const int FieldNumPerPage = 12;

	protected PICKUP_ITEMINFO[] userlist;

	protected bool setInvalidData = false;
	protected bool canTouchEmptyToolItem = true;

	public ToolItemListPage() {
	}

	public void SetUserItemList( int charIndex, PICKUP_ITEMINFO[] list )
	{
		userlist = list;
		setInvalidData = false;
	}

	public object GetPickUpItemData( int index )
	{
		return userlist[index];
	}

	public override bool SetListDataOne(ListDataOne orginalDat, AbstractGetSetListPage.GetSourceData getDat, int getDatIndex, int currentIndex)
	{
		bool ret = false;
		
		ListItemOne dat = orginalDat as ListItemOne;
		if( dat != null )
		{
			// If the source returns null or something other than a PICKUP_ITEMINFO, dat stays
			// untouched and the method returns false.
			PICKUP_ITEMINFO itemDat = getDat(getDatIndex) as PICKUP_ITEMINFO;
			if( itemDat != null )
			{
				dat.item_no = itemDat.item_no;
				dat.itemType = itemdata.GetItemType( itemDat.item_no );
				dat.optValue = itemDat.item_no;
				dat.optIndex = itemDat.list_pos;
				// Only an equip value of exactly 1 counts as equipped.
				dat.equip = (itemDat.equip == 1) ? true : false;
				ret = true;
			}
		}
		
		
		return ret;
	}

	/// <summary>
	/// Resets the row and records that an empty row was written. SetUserItemList clears this flag
	/// again.
	/// </summary>
	public override bool SetListDataNone(ListDataOne orginalDat)
	{
		orginalDat.Init();
		setInvalidData = true;
		return true;
	}

	public override bool SetUIRadioButtonFromListDataOne(UIAreaItemPanelRadioButton setArea, ListItemTag listItemTag, ListPageOne dat, int dataIndex )
	{
		bool ret = false;

		if( listItemTag == null ) return ret;

		UILabel st = listItemTag.textList[0];
		UISprite icon = listItemTag.spriteList[0];

		ListItemOne itemDat = null;
		if( dat != null )
		{
			itemDat = dat.GetData(dataIndex) as ListItemOne;
		}

		if( itemDat != null )
		{
			setArea.listItemsOpt[dataIndex] = itemDat.item_no;
			setArea.listItemsIndex[dataIndex] = itemDat.optIndex;

			// item_no decides how the row looks. Above 0 shows the name and icon. Exactly 0 shows
			// MarkNone with the icon hidden, and whether the row can be touched comes from
			// canTouchEmptyToolItem. Negative values give a blank, disabled row.
			if( itemDat.item_no > 0 )
			{
				st.text = MsgUtility.GetNameStringForItem(itemDat.item_no);
				// An equipped item shows the common equip icon instead of its item-type icon.
				if (itemDat.equip)
				{
					icon.spriteName = ItemUtility.GetEquipIconName();
				}
				else
				{
					icon.spriteName = ItemUtility.GetIconNameByItemType((ITEMTYPE)itemDat.itemType);
				}
				icon.enabled = true;
				
				setArea.listItems[dataIndex].SetSeTwiceTap(true, SystemSeCall.SystemSeId.SY_OK, SystemSeCall.SystemSeId.SY_NG);
				setArea.ListItemEnable(dataIndex, true);
			}
			else if( itemDat.item_no >= 0 )
			{
				SetValidSpace(ref st, ref icon, ref setArea, dataIndex);
			}
			else    // -1
			{
				SetInvalidSpace(ref st, ref icon, ref setArea, dataIndex);
			}
			ret = true;
		}
		else
		{
			// no have..
			SetInvalidSpace(ref st, ref icon, ref setArea, dataIndex);
			ret = true;
		}


		return ret;
	}

	protected void SetValidSpace(ref UILabel st, ref UISprite icon, ref UIAreaItemPanelRadioButton setArea, int dataIndex)
	{
		st.text = MsgUtility.MarkNone;
		icon.enabled = false;
		setArea.ListItemEnable(dataIndex, canTouchEmptyToolItem);
	}
	
	protected void SetInvalidSpace(ref UILabel st, ref UISprite icon, ref UIAreaItemPanelRadioButton setArea, int dataIndex)
	{
		st.text = string.Empty;
		icon.enabled = false;
		setArea.ListItemEnable(dataIndex, false);
	}
	
	/// <summary>
	/// Puts the cursor on the first non-equipped item of page 0, or on 0 if there is none. For
	/// example, rows [equipped, equipped, not equipped] give cursor 2. With no pages, or an empty
	/// page 0, cursorDat is left unchanged. ret stays false on every path.
	/// </summary>
	public override bool DecideInitialCursorPosition(ListPageData dat, CursorRecordData cursorDat )
	{
		bool ret = false;
		
		if( dat.totalPageNum >= 1 )
		{
			int page = 0;
			ListPageOne pageOne = dat.GetPage(page);
			if( pageOne.totalDataNum >= 1 )
			{
				int idealCursor = -1;
				ListItemOne item = null;
				for( int i=0; i<pageOne.totalDataNum; i++ )
				{
					item = pageOne.GetData(i) as ListItemOne;
					if( item != null && !item.equip )
					{	// 見つかった
						idealCursor = i;
						break;
					}
				}
				
				int initialCursor = -1;
				if( idealCursor >= 0 )
				{
					initialCursor = idealCursor;
				}
				else
				{
					initialCursor = 0;
				}
				cursorDat.SetPage( page );
				cursorDat.SetCursor( initialCursor );
			}
		}
		
		return ret;
	}
}
