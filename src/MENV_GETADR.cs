// Which address StkGetAddress returns: current or bottom of the stack.
public enum MENV_GETADR
{
	MENV_GETADR_NOW,
	MENV_GETADR_BTM,
}
