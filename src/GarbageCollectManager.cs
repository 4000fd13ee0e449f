// Runs the garbage collector: on request at once (CollectDirect), and from App's Update every COLLECT_INTERVAL frames.
public class GarbageCollectManager
{
	private const int COLLECT_INTERVAL = 600;	// 30fps で 20 秒

	private int frame;

	public void Initialize()
	{
		frame = 0;
	}

	public void Main()
	{
		if (++frame >= COLLECT_INTERVAL) {
			frame = 0;
			System.GC.Collect();
		}
	}

	public static void CollectDirect()
	{
		System.GC.Collect();
		System.GC.WaitForPendingFinalizers();
	}
}
