// Kind of a map function point.
public enum FP_TYPE
{
	NOT,
	EVENT,
	FIRE,
	SOUND,
	POS,
}
