// アイテムの種類（装備を付けて見せるかどうかの判定用）
// Item kinds that menuutil checks to know whether an item is shown attached to the character.
public enum itemdef
{
	ITEMTYPE6_U_HEAD,
	ITEMTYPE6_EQUIP,
}
