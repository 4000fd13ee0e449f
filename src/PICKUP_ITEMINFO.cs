/*
 * Search record for an item or a companion, holding an item number, a bag start position,
 * equipment bits and a count. A new record has list_pos -1 and every other field 0.
 */
using System;
using UnityEngine;

// アイテム・仲间 探索システム用の構造体
public class PICKUP_ITEMINFO
{
    public Int16			item_no;		//!< Item Number (character number when CHARA_ATHER_FLAG is ON)
	public Int16			list_pos;		//!< Start point on item bag
	public Int16			equip;			//!< Equipment Bit.
	public Int16			num;			//!< Number
    
	public PICKUP_ITEMINFO() {
		Init();
	}
	
    /// <summary>
    /// A single shared instance built through the constructor, so it starts with the Init values.
    /// </summary>
    public static PICKUP_ITEMINFO Zero = new PICKUP_ITEMINFO();


    public void Init()
    {
        item_no = 0;
        list_pos = -1;
        equip = 0;
        num = 0;
    }

    public void CopyTo(PICKUP_ITEMINFO dst)
    {
        dst.item_no = this.item_no;
        dst.list_pos = this.list_pos;
        dst.equip = this.equip;
        dst.num = this.num;
    }
}
