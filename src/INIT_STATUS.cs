// Status a monster starts a battle with.
public enum INIT_STATUS
{
	NONE,
	SLEEP,
	MAHOKANTA,
	TENSION_LEVEL_1,
	TENSION_LEVEL_2,
}
