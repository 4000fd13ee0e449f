/*
 * Lists destinations, six rows per page. GetRulaDestinationData forwards an index to
 * MagicSpellUtility.GetRulaDestination, and SetListDataOne unboxes that object to int and stores
 * it as item_no in a ListRulaDestinationOne. Drawing shows the map title and icon when item_no is
 * above 0, and an empty, disabled row otherwise, including for missing entries.
 */
using UnityEngine;

public class RulaDestinationListPage : AbstractGetSetListPage
{
	public const int	NumPerPage	= 6;

	public RulaDestinationListPage()
	: base()
	{}

	public object GetRulaDestinationData(int index) {
		return MagicSpellUtility.GetRulaDestination(index);
	}

	public override bool SetListDataOne(
		ListDataOne		orginalDat,
		GetSourceData	getDat,
		int				getDatIndex,
		int				currentIndex
	){
		bool	ret = false;
		// The unboxing happens before the type check, so getDat must yield a boxed int even when
		// orginalDat turns out to be the wrong type.
		int sourceData = (int)(getDat(getDatIndex));

		// When orginalDat is not a ListRulaDestinationOne, nothing is written and the method
		// returns false.
		ListRulaDestinationOne setDat = orginalDat as ListRulaDestinationOne;
		if(setDat != null){
			setDat.item_no  = sourceData;
			setDat.optValue = 0;//警告消し
			setDat.optIndex = currentIndex;
			ret = true;
		}
		return ret;
	}

	public override bool SetListDataNone(
		ListDataOne orginalDat
	){
		orginalDat.Init();
		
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
		ListRulaDestinationOne    targetDataDat = null;

		if( dat != null )
			targetDataDat = dat.GetData(dataIndex) as ListRulaDestinationOne;

		if( targetDataDat != null ){

			setArea.listItemsOpt[dataIndex]   = targetDataDat.item_no;
			setArea.listItemsIndex[dataIndex] = targetDataDat.optIndex;

			int actNo = targetDataDat.item_no;

			// For example, item_no 0 is drawn as an empty, disabled row, the same as a missing
			// entry.
			if( actNo > 0){
				st.text         = MagicSpellUtility.GetRulaMapTitle(actNo);
				icon.spriteName = MagicSpellUtility.GetLuraIconName(actNo); 
				icon.enabled    = true;
				setArea.ListItemEnable(dataIndex, true);
			}else{
				st.text = string.Empty;
				icon.enabled = false;
				setArea.ListItemEnable(dataIndex, false);
			}
			ret = true;
		}else{
			st.text         = string.Empty;
			icon.enabled    = false;
			setArea.ListItemEnable(dataIndex, false);
			ret = true;
		}

		return ret;
	}
}
