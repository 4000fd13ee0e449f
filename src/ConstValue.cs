// パーティの定数
// Party constants: the number of party members (an order past them is the bag).
public static class ConstValue
{
	public const int MEMBER_MAX = 4;
}
