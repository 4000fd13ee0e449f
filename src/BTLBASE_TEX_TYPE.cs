// Base texture kind of a battle chara.
public enum BTLBASE_TEX_TYPE
{
	BTLBASE_TEX_BASE,
	BTLBASE_TEX_NONCTRL,
}
