/*
 * Equipable item list variant that sets the inherited canTouchEmptyToolItem to false before each
 * base draw call, so empty rows cannot be touched.
 */
using UnityEngine;

public class CharacterEquipableItemNoTouchEmptyListPage : CharacterEquipableItemListPage
{
	public CharacterEquipableItemNoTouchEmptyListPage()
	: base()
	{}
	
	public override bool SetUIRadioButtonFromListDataOne(
		UIAreaItemPanelRadioButton	setArea,
		ListItemTag					listItemTag,
		ListPageOne					dat,
		int							dataIndex
	){
		canTouchEmptyToolItem = false;
		return base.SetUIRadioButtonFromListDataOne(setArea, listItemTag, dat, dataIndex);
	}
}
