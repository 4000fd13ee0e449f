// State of a sound stream.
public enum STRM_STAT
{
	IDLE = 0,
	PLAY = 1,
	STOP = 2,
	ERR,
	BUSY,
	DEL,
}
