/*
 * Returns true only when itemdata reports type 1 for the given item number.
 */
using UnityEngine;

public static class ItemParamUtility
{
	public static bool	IsArms( int item_no )
	{
		bool ret = false;
		
		int type = itemdata.GetItemType( item_no );
		
		switch( type )
		{
		case 1:
			ret = true;
			break;
		}
		
		return ret;
	}
}
