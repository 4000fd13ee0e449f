// State of a target that made an action fail on it.
public enum BTL_TARGET_STAT
{
	NOT_EXIST,
	DEAD,
	ASTRON,
	KABAU_YANGASU,
	MAHOKANTA,
	MIKAWASHI,
	MISS,
	DARK_BARRIER,
	JUDGE,
}
