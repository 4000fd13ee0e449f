/*
 * Turns a character's PICKUP_ITEMINFO array into list entries and paints them either onto
 * radio-button rows or onto separate PrefabChildTag widgets. SetUserItemList stores the array and
 * clears setInvalidData, and SetListDataNone sets it again. Both drawing paths sort each entry the
 * same way. An item number that GUIUtility.IsValidNameItemID accepts shows the item name with the
 * equip icon; any other non-negative number shows MarkNone with that icon; a negative number or a
 * missing entry blanks the label and hides the icon. SetTacticsEquipmentFromListPageData walks one
 * page and applies this to each non-null tag by position.
 */
using System;
using UnityEngine;

public class CharacterEquipmentList : AbstractGetSetListPage
{
	/// <summary>
	/// Text_Name and Sprite_Icon are both 0 because they index different arrays, textList and
	/// spriteList; Text_Semicolon is index 1 in textList.
	/// </summary>
	protected enum PrefabChildTagIndex{
		Text_Name = 0,
		Text_Semicolon,

		Sprite_Icon = 0,
	};

	protected PICKUP_ITEMINFO[]   userlist;
	/// <summary>
	/// SetUserItemList clears this and SetListDataNone sets it; this class only writes it and never
	/// reads it.
	/// </summary>
	protected bool setInvalidData = false;

	public CharacterEquipmentList()
	: base()
	{}

	
	/// <summary>
	/// Only the array reference is stored, so later changes the caller makes to it are seen through
	/// GetPickUpItemData.
	/// </summary>
	public void SetUserItemList(int charIndex, PICKUP_ITEMINFO[] list){
		userlist = list;
		setInvalidData = false;
	}

	public object GetPickUpItemData(int index) {
		return userlist[index];
	}

	public override bool SetListDataOne(
		ListDataOne		orginalDat,
		GetSourceData	getDat,
		int				getDatIndex,
		int				currentIndex
	){
		bool	ret = false;
		// Both checks use as-casts, so the method returns false without writing anything when
		// orginalDat is not a ListItemOne or getDat yields no PICKUP_ITEMINFO.
		ListItemOne	setDat = orginalDat as ListItemOne;
		if(setDat != null){
			PICKUP_ITEMINFO sourceData = getDat(getDatIndex) as PICKUP_ITEMINFO;
			if(sourceData != null){
				if(sourceData.item_no > 0){
					setDat.item_no  = sourceData.item_no;
					setDat.itemType = itemdata.GetItemType(sourceData.item_no);
					setDat.optValue = sourceData.item_no;//itemMeで利用
					setDat.optIndex = sourceData.list_pos;//本物のアイテムインデクス
					// Any nonzero equip value counts as equipped here, whereas ItemForPassListPage
					// accepts only 1.
					setDat.equip    = (sourceData.equip != 0) ? true : false;
				}else{
					setDat.item_no  = sourceData.item_no;
					setDat.itemType = itemdata.GetItemType(sourceData.item_no);
					setDat.optValue = sourceData.item_no;//itemMeで利用
					setDat.optIndex = sourceData.list_pos;//本物のアイテムインデクス
					setDat.equip    = (sourceData.equip != 0) ? true : false;
				}
				ret = true;
			}
		}
		return ret;
	}

	public override bool SetListDataNone(
		ListDataOne	orginalDat
	){
		// Unlike the ability page, blank entries here are reset with Init, and setInvalidData is
		// turned on.
		orginalDat.Init();
		setInvalidData = true;
		return true;
	}

	/**
	 * PageOne中の特定indexのListPageDataをCommonItemAreaに反映
	 */
	public bool SetTacticsEquipmentFromListPageData(PrefabChildTag[] childTagList, ListPageData dat, int setPageNo){
		bool ret = false;
		int len = 0;
		
		len = childTagList.Length;
		// The page is fetched once, and the tag at position i shows entry i of page setPageNo;
		// null tags are skipped.
		ListPageOne onePage = dat.GetPage(setPageNo);
		for(int i=0; i<len; i++){
			if(childTagList[i] != null){
				SetTacticsEquipmentFromListDataOne(
					childTagList[i],
					onePage,
					i
				);
			}
		}
		return ret;
	}
	
	public bool SetTacticsEquipmentFromListDataOne(
		PrefabChildTag	childTag,
		ListPageOne  	dat,
		int			    dataIndex
	){
		bool	ret = false;

		// Only a null tag returns false; a null page or a missing entry still blanks the widgets
		// and returns true.
		if(childTag == null) return ret;

		UILabel      st   = GetItemNameUILabel(childTag);
		UISprite     icon = GetItemIconUISprite(childTag);
		ListItemOne    targetDataDat = null;

		//ListDataOneから読み書き場合、そのidxのListDataOneのtypeによって処理すること
		if( dat != null )
			targetDataDat = dat.GetData(dataIndex) as ListItemOne;

		if( targetDataDat != null ){

			// The name check runs first, so any number it accepts shows its name; only numbers it
			// rejects reach the non-negative and negative cases. For example, item_no -1 ends in
			// SetInvalidSpace.
			if(GUIUtility.IsValidNameItemID(targetDataDat.item_no))
			{
				SetValidNameItem(ref st, ref icon, targetDataDat, dataIndex);
			}
			else if(targetDataDat.item_no >= 0)
			{
				SetValidSpace(ref st, ref icon, dataIndex);			
			}
			else
			{
				SetInvalidSpace(ref st, ref icon, dataIndex);			
			}


			ret = true;
		}else{
			SetInvalidSpace(ref st, ref icon, dataIndex);			
			ret = true;
		}
		
		return ret;
	}

	/// <summary>
	/// These static accessors read the widgets by the same enum layout that the drawing methods
	/// use.
	/// </summary>
	public static UILabel GetItemNameUILabel(PrefabChildTag childTag) {
		return childTag.textList[(int)PrefabChildTagIndex.Text_Name];
	}
	public static UILabel GetSemicolonUILabel(PrefabChildTag childTag) {
		return childTag.textList[(int)PrefabChildTagIndex.Text_Semicolon];
	}
	public static UISprite GetItemIconUISprite(PrefabChildTag childTag) {
		return childTag.spriteList[(int)PrefabChildTagIndex.Sprite_Icon];
	}
	
	/// <summary>
	/// Only properties of the passed widgets change here; the ref parameters are never reassigned.
	/// </summary>
	protected void SetValidNameItem(ref UILabel st, ref UISprite icon, ListItemOne targetDataDat, int dataIndex)
	{
		st.text         = MsgUtility.GetNameStringForItem(targetDataDat.item_no);
		icon.spriteName = ItemUtility.GetEquipIconName();
		icon.enabled    = true;
	}


	protected void SetValidSpace(ref UILabel st, ref UISprite icon, int dataIndex)
	{
		st.text         = MsgUtility.MarkNone;
		icon.spriteName = ItemUtility.GetEquipIconName();
		icon.enabled    = true;
	}

	protected void SetInvalidSpace(ref UILabel st, ref UISprite icon, int dataIndex)
	{
		st.text         = String.Empty;
		icon.enabled    = false;
	}

	public override bool SetUIRadioButtonFromListDataOne(
		UIAreaItemPanelRadioButton	setArea,
		ListItemTag					listItemTag,
		ListPageOne					dat,
		int							dataIndex
	){
		bool    ret = false;

		if( listItemTag == null ) return ret;

		UILabel      st        = listItemTag.textList[(int)PrefabChildTagIndex.Text_Name];
		UISprite     icon      = listItemTag.spriteList[(int)PrefabChildTagIndex.Sprite_Icon];
		ListItemOne    targetDataDat = null;

		//ListDataOneから読み書き場合、そのidxのListDataOneのtypeによって処理すること
		if( dat != null )
			targetDataDat = dat.GetData(dataIndex) as ListItemOne;
		
		if( targetDataDat != null ){
			// Unlike the tag path, this one also records item_no and optIndex on setArea, but it
			// never calls ListItemEnable, so row enablement is left unchanged.
			setArea.listItemsOpt[dataIndex]   = targetDataDat.item_no;
			setArea.listItemsIndex[dataIndex] = targetDataDat.optIndex;

			if(GUIUtility.IsValidNameItemID(targetDataDat.item_no))
			{
				SetValidNameItem(ref st, ref icon, targetDataDat, dataIndex);
			}
			else if(targetDataDat.item_no >= 0)
			{
				SetValidSpace(ref st, ref icon, dataIndex);			
			}
			else
			{
				SetInvalidSpace(ref st, ref icon, dataIndex);			
			}


			ret = true;
		}else{
			SetInvalidSpace(ref st, ref icon, dataIndex);			
			ret = true;
		}

		return ret;
	}
}
