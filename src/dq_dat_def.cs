// Battle data definitions.
public static class dq_dat_def
{
	// Result decided before the action is played.
	public enum RESERVED_RESULT_E
	{
		RESERVED_RESULT_NONE,
		RESERVED_RESULT_SUCCESS,
		RESERVED_RESULT_FAILURE,
	}
}
