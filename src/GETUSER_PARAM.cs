// Which value of a user parameter to read: current or maximum.
public enum GETUSER_PARAM
{
	GETUSER_PARAM_NOW,
	GETUSER_PARAM_MAX,
}
