// SE command messages, run once a frame by App after the sound step. No file of this port queues one (SeMessageCommand has no sender), so a frame has none to run.
public static class SeMessageProcess
{
	public static void SeMessageLoop()
	{
	}
}
