// 行動が使える場所（ビット）
// Where an action can be used, as bits: the field, the battle, or both.
public enum ACTION_RADIUS
{
	FIELD	= 1,
	BATTLE	= 2,
	ALL		= FIELD | BATTLE,
}
