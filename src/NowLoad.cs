/// <summary>
/// Static state for a loading thread; SetEnableNowLoading is the one method here that changes any
/// of it.
/// </summary>
public static class nowload
{
	const int STACK_SIZE = 4 * 1024;				//4K
	static sbyte[]	ThreadStack = new sbyte[STACK_SIZE];
	static int		TheadID = -1;
	static int		StepSema = -1;
	static int		StepFlag = 0;
	static int		EndFlag = 0;
	static bool		EnableFlag = false;

	public static void bss_align<T>(T val) { }

	public static void SetEnableNowLoading( bool flag )
	{
		EnableFlag = flag;
	}
}
