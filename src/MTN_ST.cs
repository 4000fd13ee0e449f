// State of a motion: MTN_ST_NOT when no motion is set.
public enum MTN_ST
{
	MTN_ST_NOT,
}
