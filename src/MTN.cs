// Motion play flags.
[System.Flags]
public enum MTN
{
	/// <summary>
	/// Both are zero, so no bit is set and neither can be tested.
	/// </summary>
	PLAY	= 0,
	REPEAT	= 0,
	NO_INT	= 1 << 0,
	NO_LOOP	= 1 << 1,
	CONT	= 1 << 2,
	STOP	= 1 << 3,
	RESTART	= 1 << 4,
}
