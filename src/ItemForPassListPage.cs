/*
 * Fills item rows that also carry num, using LisItemForPassOne, and draws them so that only the
 * first empty slot drawn is shown as a usable space. SetListDataOne copies the item number, type,
 * source position, equip flag and num from a PICKUP_ITEMINFO. SetListDataNone uses the inherited
 * setInvalidData flag so that the first blank entry keeps Init's values and later blank entries
 * get item_no -1. When drawing, item_no above 0 shows the item. The setValidSpace flag lets one
 * non-negative empty entry, or one missing entry, become a valid space, and the rest are drawn as
 * invalid.
 */
using UnityEngine;

public class ItemForPassListPage : ToolItemListPage
{
	/// <summary>
	/// Set after the first valid space is drawn by this instance; nothing in this class sets it
	/// back to false.
	/// </summary>
	protected bool  setValidSpace = false;

	public ItemForPassListPage()
	: base()
	{}

	public override bool SetListDataOne(
		ListDataOne		orginalDat,
		GetSourceData	getDat,
		int				getDatIndex,
		int				currentIndex
	){
		bool    ret = false;
		LisItemForPassOne   setDat = orginalDat as LisItemForPassOne;
		if(setDat != null){
			PICKUP_ITEMINFO sourceData = getDat(getDatIndex) as PICKUP_ITEMINFO;
			if(sourceData != null){
				setDat.item_no  = sourceData.item_no;
				setDat.itemType = itemdata.GetItemType(sourceData.item_no);
				setDat.optValue = sourceData.item_no;//itemMeで利用
				setDat.optIndex = sourceData.list_pos;//本物のアイテムインデクス
				// Only equip == 1 counts as equipped, so any other nonzero value is shown as not
				// equipped.
				setDat.equip    = (sourceData.equip == 1) ? true : false;
				setDat.num      = sourceData.num;
				ret = true;
			}
		}
		return ret;
	}

	public override bool SetListDataNone(
		ListDataOne	orginalDat
	){
		// For example, three blank slots with the flag false: the first gets Init only and sets
		// the flag, then the second and third get item_no -1.
		if(setInvalidData == true){
			orginalDat.Init();
			orginalDat.item_no  = -1;//1つ目の空きのみすぐ表示するのでINVALIDで検索
		}else{
			orginalDat.Init();
			setInvalidData = true;
		}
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

		UILabel      st   = listItemTag.textList[(int)PrefabChildTagIndex.Text_Name];
		UISprite     icon = listItemTag.spriteList[(int)PrefabChildTagIndex.Sprite_Icon];
		ListItemOne    targetDataDat = null;

		if( dat != null )
			targetDataDat = dat.GetData(dataIndex) as ListItemOne;

		if( targetDataDat != null ){
			setArea.listItemsOpt[dataIndex]   = targetDataDat.item_no;
			setArea.listItemsIndex[dataIndex] = targetDataDat.optIndex;

			if( targetDataDat.item_no >  0)
			{
				st.text         = MsgUtility.GetNameStringForItem(targetDataDat.item_no);
				// Equipped items use the equip icon in place of the icon for their item type.
				if(targetDataDat.equip)
				{
					icon.spriteName = ItemUtility.GetEquipIconName();
				}
				else
				{
					icon.spriteName = ItemUtility.GetIconNameByItemType((ITEMTYPE)(targetDataDat.itemType));
				}
				icon.enabled    = true;
				setArea.ListItemEnable(dataIndex, true);
			}
			//空きがなくなったので1つでも表示をするよう変更
			else if (targetDataDat.item_no >= 0 && setValidSpace == false)
			{//1つ目の空き
				SetValidSpace(ref st, ref icon, ref setArea, dataIndex);
				setValidSpace = true;
			}
			else
			{
				SetInvalidSpace(ref st, ref icon, ref setArea, dataIndex);
			}
			ret = true;
		}else{
			//空きがなくなったので1つでも表示をするよう変更
			if(setValidSpace == false)
			{
				SetValidSpace(ref st, ref icon, ref setArea, dataIndex);
				setValidSpace = true;
			}
			else
			{
				SetInvalidSpace(ref st, ref icon, ref setArea, dataIndex);			
			}
		
			ret = true;
		}

		return ret;
	}

}

/// <summary>
/// ListItemOne entry that also holds num, copied from PICKUP_ITEMINFO.num; Init resets num to 0,
/// and Create returns an entry that is already initialised.
/// </summary>
public class LisItemForPassOne : ListItemOne{
	public int			num = 0;

	public LisItemForPassOne()
	: base()
	{}

	public override void Init(){
		base.Init();

		num = 0;
	}

	public override void DebugDump(){
		UIDebug.Log("LisItemForPassOne:" + MsgUtility.GetNameStringForItem(this.item_no) + "(" + this.item_no + "):" + this.itemType );
	}

	public static LisItemForPassOne Create(){
		LisItemForPassOne	item = new LisItemForPassOne();
		item.Init();
		return item;
	}

}
