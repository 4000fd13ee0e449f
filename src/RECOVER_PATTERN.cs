// How a status wears off: never checked (NULL), by pattern A to C, or never (ETERNAL).
public enum RECOVER_PATTERN
{
	NULL,
	A,
	B,
	C,
	ETERNAL,
}
