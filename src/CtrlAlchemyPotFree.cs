// Free alchemy controller: keeps the items put into the pot (up to three) and tells whether and how often an item is in it.
public class CtrlAlchemyPotFree
{
	public const int POT_ITEM_MAX = 3;

	// 壺に入れた道具（0：空き）
	static short[] potItemList = new short[POT_ITEM_MAX];

	public static bool IsExistItemInAlchemyPot(short item_no)
	{
		return GetExistItemNumInAlchemyPot(item_no, null) > 0;
	}

	// items が null なら今の壺の中を数える
	public static int GetExistItemNumInAlchemyPot(short item_no, short[] items)
	{
		if (items == null)
		{
			items = potItemList;
		}
		int num = 0;
		for (int i = 0; i < items.Length; i++)
		{
			if (item_no != 0 && items[i] == item_no)
			{
				num++;
			}
		}
		return num;
	}
}
