/// <summary>
/// Tracks loading-screen drawing state in static fields. LoadingDrawInit resets the position and
/// the progress. CreateLoadingDrawThread sets StepFlag, clears EndFlag and the step rate, and keeps
/// the given info. DeleteLoadingDrawThread clears StepFlag only when TheadID is positive.
/// </summary>
public enum LoadDraw {
	INIT,
	TEX_DRAWED,
	FINISHED,
};
public partial class LOADING_DRAW_INFO{
	public LoadDraw progress;
};
public static class loaddraw{

	private static int TheadID = -1;
	private static int StepFlag;
	private static int EndFlag;

	private static LOADING_DRAW_INFO DrawInfo;

	public static void LoadingDrawInit()
	{
		s_pos_x = 0;
		s_progress = LoadDraw.INIT;
	}

	public static void LoadingDrawExit()
	{

	}
	
	public static bool CreateLoadingDrawThread( LOADING_DRAW_INFO info )
	{
		StepFlag = 1;
		EndFlag = 0;

		draw_step_rate = 0.0f;

		DrawInfo = info;
	
		return true;
	}

	public static void DeleteLoadingDrawThread(  )
	{
		if ( TheadID <= 0) return;
		
		StepFlag = 0;
		TheadID = -1;
	}
		
	private static int s_pos_x;

	private static LoadDraw s_progress;
	private static float fade_cnt;

	private static float draw_step_rate;
}
