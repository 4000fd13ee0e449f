// Numbers of the main loops: the index into mloop's init, loop and exit tables; None is the unset boot loop.
public enum DQLOOP
{
	None		= -1,
	MAIN		= 0,
	DBG_MENU	= 1,
	TITLE		= 4,
}
