/*
 * Shows a single fixed bag entry. SetListDataOne ignores its source and sets item_no to 0 on a
 * LisItemForPassOne, while SetListDataNone gives blank entries item_no -1. Drawing shows the
 * FUKURO_NO_NAKA system string with the item-type icon for any item_no of 0 or more, and an empty,
 * disabled row for negative values.
 */
using UnityEngine;

public class ItemForPassToBagListPage : AbstractGetSetListPage
{
	public ItemForPassToBagListPage()
	: base()
	{}

	public override bool SetListDataOne(
		ListDataOne		orginalDat,
		GetSourceData	getDat,
		int				getDatIndex,
		int				currentIndex
	){
		LisItemForPassOne   setDat = orginalDat as LisItemForPassOne;
		if(setDat != null){
			// getDat is not called, so the entry is the same for every source index; when the cast
			// fails the entry is left unchanged and the method still returns true.
			setDat.item_no = 0;//ダミー
		}
		return true;
	}

	public override bool SetListDataNone(
		ListDataOne	orginalDat
	){
		orginalDat.Init();
		orginalDat.item_no  = -1;//1つ目の空きのみすぐ表示するのでNONEで検索
		
		return true;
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
		// The entry must be a LisItemForPassOne, and dat must be non-null, because the fields
		// below are read without a null check.
		LisItemForPassOne    targetDataDat = dat.GetData(dataIndex) as LisItemForPassOne;

		setArea.listItemsOpt[dataIndex]   = targetDataDat.item_no;
		setArea.listItemsIndex[dataIndex] = targetDataDat.optIndex;

		if( targetDataDat.item_no >= 0)
		{
			st.text         = GUIUtility.GetStringSystem(GUIUtility.GUIUtilityString.FUKURO_NO_NAKA, 0, 0);
			icon.spriteName = ItemUtility.GetIconNameByItemType(ITEMTYPE.ITEMTYPE_ITEM);
			icon.enabled    = true;
			setArea.ListItemEnable(dataIndex, true);
		}else{
			st.text         = string.Empty;
			icon.enabled    = false;
			setArea.ListItemEnable(dataIndex, false);
		}
		ret = true;

		return ret;
	}
}
