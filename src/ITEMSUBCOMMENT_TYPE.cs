// アイテム説明の種類（どの能力値を上げるか）
// The kind of an item's sub comment: which ability it raises.
public enum ITEMSUBCOMMENT_TYPE
{
	ITEMSUBCOMMENT_TYPE_ATK,
	ITEMSUBCOMMENT_TYPE_DEF,
	ITEMSUBCOMMENT_TYPE_SPD,
	ITEMSUBCOMMENT_TYPE_IQ,
}
