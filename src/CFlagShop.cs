using System.Collections.Generic;

// The flag shops: shops whose goods change with a story flag. The event script sets which flag
// set a shop uses and loads its goods from event/fs.cfg (an int32 count, then per entry: shop
// index, flag set, item count and that many item numbers, all int32).
public static class CFlagShop
{
	private static Dictionary<int, int>		flag_set = new Dictionary<int, int>();
	private static Dictionary<int, int[]>	goods = new Dictionary<int, int[]>();

	public static void SetFlagSet(int index, int flag)
	{
		flag_set[index] = flag;
	}

	public static void LoadFlagShop(BytePtr p, int size, int index, int flag)
	{
		SetFlagSet(index, flag);
		int num = p.GetInt32();
		for (int i = 0; i < num; i++) {
			int shop	= p.GetInt32();
			int set		= p.GetInt32();
			int[] items	= new int[p.GetInt32()];
			p.GetInt32Array(items);
			if (shop == index && set == flag) {
				goods[index] = items;
			}
		}
	}

	// the goods of shop index (null until loaded)
	public static int[] GetGoods(int index)
	{
		int[] items;
		goods.TryGetValue(index, out items);
		return items;
	}
}
