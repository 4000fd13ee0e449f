/*
 * One carried item in a list page, adding an equipped flag to ListDataOne. Create returns an
 * instance already reset through Init.
 */
using UnityEngine;

public class ListItemOne : ListDataOne {

	public bool equip;
	
	public ListItemOne() {
	}

	public override void Init()
	{
		base.Init();
		item_no = 0;
		itemType = 0;
		equip = false;
	}

	public override void DebugDump()
	{
		UIDebug.Log( "ListItemOne:" + item_no + ":" + itemType + ":" + optValue + ":" + optIndex);
	}

	public static ListItemOne Create()
	{
		ListItemOne ret = new ListItemOne();
		ret.Init();
		return ret;
	}
	
}
