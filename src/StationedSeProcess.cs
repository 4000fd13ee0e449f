// Stationed SEs waiting for their stop, stepped once a frame by App. The bank's SEs give no stop state to wait on in this port, so a frame has nothing to step.
public static class StationedSeProcess
{
	public static void StationdSeMessageLoop(ref StationedSeBank bank)
	{
	}
}
