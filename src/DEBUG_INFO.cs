// The debug settings of the main loop: the capture mode and the flags that stay on.
public class DEBUG_INFO
{
	public int	CaptureMode;

	private int	AlwaysFlag;		// bits of eDBG_VIEW_AL

	public void CtrlAlwaysFlag(eDBG_VIEW_AL flag, bool on)
	{
		if (on) {
			AlwaysFlag |= 1 << (int)flag;
		} else {
			AlwaysFlag &= ~(1 << (int)flag);
		}
	}

	public bool CheckAlwaysFlag(eDBG_VIEW_AL flag)
	{
		return (AlwaysFlag & (1 << (int)flag)) != 0;
	}
}
