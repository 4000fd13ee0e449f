// Handle numbers of the stream manager's streams.
public enum eSTRMHDL_ID
{
	STRMHDL_ID_0	= 0,
	STRM_HDL_ID_0	= 0,
	STRM_HDL_ID_1	= 1,	// ME
	STRM_HDL_ID_5	= 5,
}
