// State of the touch game UI shared by the field windows: which full-screen windows are open.
public static class TouchGameUtility
{
	public static bool fieldMenuOpened;
	public static bool mapWindowOpened;

	public static bool messageWindowOpened {
		get { return MessageWindowManager.IsOpened(); }
	}

	public static void Init()
	{
		fieldMenuOpened = false;
		mapWindowOpened = false;
	}

	public static int GetCurrentPartyPlayerNum()
	{
		return GUIUtility.GetCurrentPartyPlayerNum();
	}
}
