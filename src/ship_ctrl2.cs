// Two-person ship control: whether it is steered, and the map functions for boarding and leaving it.
public static class ship_ctrl2
{
	static bool		ship_ctrl	= false;			// 2人乗り船を操作中
	static string	to_ship_func	= string.Empty;	// フィールドから船に乗った場所の関数
	static string	mapjump_func	= string.Empty;	// 船から降りる先の関数

	public static bool IsShipCtrl_2()
	{
		return ship_ctrl;
	}

	public static void GetFieldToShipFunc(out string func)
	{
		func = to_ship_func;
	}

	public static void GetShipMapjumpMapNo_2(out string func)
	{
		func = mapjump_func;
	}
}
