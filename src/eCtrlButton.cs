// Key ids of the pad control (CPadControl.Btn) for the left and right buttons.
public static class eCtrlButton
{
	public const int LEFT	= 4;
	public const int RIGHT	= 5;
}
