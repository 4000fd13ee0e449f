/*
 * Item records held by a character, storing an item number and a count as 16-bit fields, plus a
 * party-bag variant that also stores a bag index.
 */
using System;

/**
 * Definition of item structure possessed by a person
 */
		
[Serializable]
public class USER_ITEM_DATA
{
	public Int16			item_no;		// Item number
	public Int16			num;			// Number of possessions

	public void Init()
	{
		item_no   = 0;
		num       = 0;
	}

	public void CopyTo(USER_ITEM_DATA other)
	{
		other.item_no = this.item_no;
		other.num     = this.num;
	}
}


		
/**
 * PARTY BAG UI USE
 */
public class PARTYBAG_USER_ITEM_DATA : USER_ITEM_DATA
{
	public Int32			hukuroIdx;	// Bag index
		
	/// <summary>
	/// The 'new' modifier hides the base Init, so calling Init through a USER_ITEM_DATA reference
	/// leaves hukuroIdx unchanged. CopyTo does not copy it either.
	/// </summary>
	public new void Init()
	{
		base.Init();
		hukuroIdx = 0;
	}
}
