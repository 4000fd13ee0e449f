// Shop and inn menu data: the menu info of the shop now open (its id, message block, mode, people) and the inns' prices.
public static class dq_shop
{
	// 開いている店のメニュー情報
	public class SHOP_MENU_INFO
	{
		public int	id;				// 店（宿屋）の番号
		public int	mes_offset;		// 店のメッセージの先頭番号
		public int	now_mode;		// メニューのモード
		public int	people;			// 店員の種類（0：通常）
	}

	// 宿屋の情報
	public class INN_DATA
	{
		private int gold;			// 一人あたりの宿代

		public INN_DATA(int g)
		{
			gold = g;
		}

		public int GetGold()
		{
			return gold;
		}
	}

	public static SHOP_MENU_INFO shop_menu_info = new SHOP_MENU_INFO();

	// 宿屋ごとの一人あたりの宿代
	static readonly INN_DATA[] inn_data = {
		new INN_DATA(4),
		new INN_DATA(6),
		new INN_DATA(8),
		new INN_DATA(12),
		new INN_DATA(20),
	};

	public static INN_DATA GetInnData(int id)
	{
		if (id < 0 || id >= inn_data.Length)
		{
			id = 0;
		}
		return inn_data[id];
	}
}
