// Pass bits of a collision polygon: a mover whose bit the polygon carries goes through it.
// NOT_MOVE_CHARA is negative, all bits set (the upper digits don't matter).
[System.Flags]
public enum COLATR_CHARA_PASS
{
	NONE = 0,
	CTRLCHR = 1 << 0,
	CTRLCHRONLY = 1 << 1,
	THROWOBJ = 1 << 2,
	RULA_HEAD = 1 << 3,
	NOT_RILEMITO = 1 << 4,
	NOT_MOVE_CHARA = -1,
}
