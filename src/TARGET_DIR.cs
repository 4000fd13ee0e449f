// Side an action aims at (0: unset).
public enum TARGET_DIR
{
	NONE,
	ENEMY,
	SIDE,
	ME,
	BOTH,
}
