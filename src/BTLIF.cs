// Battle message interface codes.
public enum BTLIF
{
	NONE,
}
