// Battle motion names of a chara.
public enum BTL_MOT_NAME
{
	WEAK,
	SHIELD,
	PARALYZE,
	SLEEP,
	DEAD,
	GUARD,
	DANCE,
	LAUGH,
	DOWN,
	STAND,
	DOWN2,
}
