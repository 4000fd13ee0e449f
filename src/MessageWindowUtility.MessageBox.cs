// The rest of MessageWindowUtility: the message box calls that the rest and sell screens make with
// the message number alone (a fading window that waits for a click).
public static partial class MessageWindowUtility
{
	public static bool MessageBox(int msgNo)
	{
		return MessageBox(msgNo, true);
	}

	public static bool MessageBox(int[] msgNo)
	{
		return MessageBox(msgNo, true);
	}
}
