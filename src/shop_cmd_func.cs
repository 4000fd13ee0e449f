// Shop prices of an item: the buy price is the item's value, the sell price half of it.
public static class shop_cmd_func
{
	public static int GetItemShopBuyMoney(int item_no)
	{
		int cost;
		itemdata.GetItemValue(item_no, out cost);
		return cost;
	}

	// sell_count 個目を売るときの一個の値段
	public static int GetItemShopSellMoney(int item_no, int sell_count)
	{
		return GetItemShopBuyMoney(item_no) / 2;
	}
}
