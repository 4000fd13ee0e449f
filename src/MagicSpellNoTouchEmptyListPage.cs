/*
 * Spell list variant that sets canTouchEmptyToolItem to false before each base draw, so NONE rows
 * are drawn disabled.
 */
using UnityEngine;

public class MagicSpellNoTouchEmptyListPage : MagicSpellListPage
{
	public MagicSpellNoTouchEmptyListPage()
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
