// Tension level of a chara; values are the tame levels.
public enum TENSION_LEVEL
{
	NONE = 0,
	LV1 = 1,
	LV2 = 2,
	HIGH = 3,
	SUPER = 4,
	OVER_HIGH = 5,
	OVER_SUPER = 6,
	UNKNOWN = 7,
}
