// How a stream call waits for its read.
public enum eSTRM_SYNC_MODE
{
	STRM_SYNC_WAIT,		// wait until done
	STRM_SYNC_NWT,		// don't wait
	STRM_SYNC_IDLE,		// only ask whether it is idle
}
