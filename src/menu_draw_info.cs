/// <summary>
/// Frame-rate scaling for menu animation. ChangeDefalutMenuDrawInfo reads the current loop rate and
/// sets a count multiplier and speed rates that the helpers apply.
/// </summary>
public static class menu_draw_info
{
	public const int PRIMG_MOVSTYLE_FLEX = 0;

	public const int PRIMG_MOVSTYLE_NORMAL = 1;

	public const int PRIMG_MOVSTYLE_DIV = 2;

	public const float PRIMG_MOVSPD_FLEXDEF = 0.5f;

	public const float PRIMG_MOVSPD_FLEXERRCHK = 0.3f;

	public const int DEF_MVINFO_USE_POS = 1;

	public const int DEF_MVINFO_USE_PALLET = 2;

	public const int DEF_MVINFO_USE_ALL = 65535;

	public const float MN_COLOR_ANIME_OFF = -1f;

	public const float MN_COLOR_RATE_DEF = 1f;

	public const int MN_COLOR_BASE_INT = 128;

	public static float menu_draw_info_move_def_speedrate = 1f;

	public static float menu_draw_info_move_def_animerate = 1f;

	public static short menu_draw_info_move_def_animecnt = 1;

	/// <summary>
	/// Scales a frame count by the current multiplier; 16 stays 16 at 30 fps and becomes 32 at 60
	/// fps.
	/// </summary>
	public static int DEFANIMECNT_INT(int _o)
	{
		return _o * menu_draw_info_move_def_animecnt;
	}

	/// <summary>
	/// Integer division truncates, so at 60 fps an input of 5 gives 2.
	/// </summary>
	public static int DEFANIMECNT_INT_DIV(int _o)
	{
		return _o / menu_draw_info_move_def_animecnt;
	}

	public static float DEFANIMECNT_FLT_DIV(float _o)
	{
		return _o / menu_draw_info_move_def_animecnt;
	}

	public static float DEFANIMECNT_FLT(float _o)
	{
		return _o * menu_draw_info_move_def_animecnt;
	}

	public static float DEFANIMECNT_FLTSPD(float _o)
	{
		return _o * menu_draw_info_move_def_speedrate;
	}

	public static void ChangeDefalutMenuDrawInfo()
	{
		// At 60 fps, frame counts double and per-frame speeds halve, so a motion lasts the same
		// real time as at 30 fps. Any other rate leaves the current values as they are.
		eFRAMERATE nowFrameRate = mloop.GetNowFrameRate();
		if (nowFrameRate == eFRAMERATE.FRMRATE_30)
		{
			menu_draw_info_move_def_speedrate = 1f;
			menu_draw_info_move_def_animerate = 1f;
			menu_draw_info_move_def_animecnt = 1;
		}
		if (nowFrameRate == eFRAMERATE.FRMRATE_60)
		{
			menu_draw_info_move_def_speedrate = 0.5f;
			menu_draw_info_move_def_animerate = 0.5f;
			menu_draw_info_move_def_animecnt = 2;
		}
	}
}
