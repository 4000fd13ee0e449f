// A monster's reaction to being threatened.
public enum THREATEN
{
	NONE,
	NOREACTION,
	SURPRISED,
	ATTACK,
	RUNAWAY,
}
