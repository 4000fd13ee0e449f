// Which equipment models of a chara are drawn.
public enum EQUIP_DRAW
{
	EQUIP_DRAW_ALL,
	EQUIP_DRAW_WEAPON,
}
