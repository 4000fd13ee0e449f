// Hit attribute of a collision polygon; values from 1000 up are area codes.
public enum COLATR_CHARA_ATARI
{
	NONE,
	SHIP_TARAP,
	WATER,
	STOPSLIP,
	CHRDARK,
}
