/*
 * Holds one owned item number, which can be reset to zero or copied across.
 */
using System;

// ユーザーが所持しているアイテム情報
[Serializable]
public class USER_PERSON_ITEM_DATA
{
	public short	item_no;		// アイテムナンバー

	public USER_PERSON_ITEM_DATA()
	{
	}

	public void Init()
	{
		item_no = 0;
	}

	public void CopyTo( USER_PERSON_ITEM_DATA other )
	{
		other.item_no = item_no;
	}
}
