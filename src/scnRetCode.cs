// Results of the scene's calls: SUCCESS (nonzero: callers test `!= 0` and `< 0`), or a negative error.
public enum scnRetCode
{
	SUCCESS = 1,
	ERROR = -1,
	E_DUPULICATE_LOAD = -2,
	E_OUT_OF_MEMORY = -3,
	E_NO_CHR = -4,
}
