// Short-flag numbers of the save data.
public static class SF_DQ
{
	public const int SF_DQ_x05map = 20;			// 暗黒魔城の階層
	public const int SF_DQ_x05map_last = 21;	// 暗黒魔城の前回の階層
}
