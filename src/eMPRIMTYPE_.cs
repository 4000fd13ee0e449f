// メニューパーツのプリミティブの種類（prim_addressの中身）
// What a menu part group's prim_address holds.
public enum eMPRIMTYPE_
{
	NORMAL,
	COLNORMAL,
	FONT,
	MESS,
	MESS2,
	ITEM,
	CURSOR_1,
	NONE,
	FONT2,
}
