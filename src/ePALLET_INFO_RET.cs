// メニューのパレット情報の使われ方：テーブル・関数・なし
// How a menu pallet info is used: a colour table, a function, or neither.
public enum ePALLET_INFO_RET
{
	PALLET_INFO_DATA,
	PALLET_INFO_FUNC,
	PALLET_INFO_NONE,
}
