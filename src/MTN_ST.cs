// State of a motion: none set, playing, or at its end.
public enum MTN_ST
{
	MTN_ST_NOT,
	MTN_ST_PLAY,
	MTN_ST_END,
}
