// The pad's key ids that CPadControl.Btn and the game pad read (16: decide or cancel, which also
// pages the message window).
public static class CTRLTYPE
{
	public const int LEFT			= 0;
	public const int RETURN			= 1;
	public const int CANSEL			= 2;
	public const int RETURN_CANSEL	= 16;
}
