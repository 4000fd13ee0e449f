/*
 * ListItemOne entry that adds num and hukuroIndex, both reset to 0 by Init; Create returns an
 * initialised entry, and DebugDump logs the item name, its item_no, the type and hukuroIndex.
 */
using UnityEngine;

public class ListPartyBagItemOne : ListItemOne{
	public int			num = 0;
	public int			hukuroIndex = 0;

	public ListPartyBagItemOne()
	: base()
	{}

	public override void Init(){
		base.Init();
		
		num = 0;
		hukuroIndex = 0;
	}

	public override void DebugDump(){
		UIDebug.Log("ListPartyBagItemOne:" + MsgUtility.GetNameStringForItem(this.item_no) + "(" + 
		            this.item_no + "):" + this.itemType + ":hukuro[" + hukuroIndex + "]");
	}

	public static ListPartyBagItemOne Create(){
		ListPartyBagItemOne	item = new ListPartyBagItemOne();
		item.Init();
		return item;
	}

}
