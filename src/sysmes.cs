// System messages: LoadSystemMes takes sysmes.txt out of the message pack, AssignSystemMessage splits it into one message a line.
public static class sysmes
{
	private static BytePtr		mes_file = BytePtr.Null;
	private static int			mes_size = 0;
	private static string[]		messages = new string[0];

	public static void LoadSystemMes(FileBytePtr read_buff, mgCStack stack)
	{
		mes_file = (BytePtr)@file.GetPackFile(read_buff, "sysmes.txt", out mes_size);
	}

	public static void AssignSystemMessage(mgCStack stack)
	{
		if (!mes_file || mes_size <= 0) {
			messages = new string[0];
			return;
		}
		messages = mes_file.GetFileString(mes_size).Replace("\r\n", "\n").Split('\n');
	}
}
