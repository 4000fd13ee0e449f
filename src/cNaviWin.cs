// The navigation (guide) window of the field: which guide is shown, and the first-move flag.
public static class cNaviWin
{
	public static int	fst_move;		// 1 : the player has moved since the map was entered
	public static int	navi_use;		// guide number shown (0 : none)

	public static void Init()
	{
		fst_move = 0;
		navi_use = 0;
	}

	// anim : close with the window's closing motion
	public static void CloseNaviWindow(bool anim)
	{
		navi_use = 0;
	}

	public static void Destroy()
	{
		CloseNaviWindow(false);
	}

	public static void NaviWinClean()
	{
		Init();
	}
}
