// Helpers of the main loop: event skip switches, event view flags and the step rate for the current frame rate.
public static class mloop_sub
{
	static bool		event_skip		= false;	// イベントスキップ有効
	static bool		event_skip_auto	= false;	// 自動スキップ
	static int		event_view		= 0;		// EVVIEW ごとの表示フラグ

	public static void EventSkipSwitch(bool sw)
	{
		event_skip = sw;
	}

	public static void EventSkipFuncAuto(bool sw)
	{
		event_skip_auto = sw;
	}

	public static void SetEventViewInfo(EVVIEW view, bool sw)
	{
		if (sw) {
			event_view |= (int)view;
		} else {
			event_view &= ~(int)view;
		}
	}

	// 30fps を 1 とした 1 フレームの進み
	public static float GetStepRateByFrameRate()
	{
		if (mglib.mgGetDrawManager().GetFrameRate60() == eFRAMERATE.FRMRATE_60) {
			return 0.5f;
		}
		return 1f;
	}
}
