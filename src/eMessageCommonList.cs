// Common message ids named by their number (GET_COMMON_MSG_n is message n).
public enum eMessageCommonList
{
	GET_COMMON_MSG_63204 = 63204,
	GET_COMMON_MSG_63206 = 63206,
}
