// System messages: LoadSystemMes takes sysmes.txt out of the message pack, AssignSystemMessage makes its
// lines ("number<TAB>text") the table of the scene's system message, shown in the message window.
public static class sysmes
{
	private static BytePtr		mes_file = BytePtr.Null;
	private static int			mes_size = 0;

	public static void LoadSystemMes(FileBytePtr read_buff, mgCStack stack)
	{
		mes_file = (BytePtr)@file.GetPackFile(read_buff, "sysmes.txt", out mes_size);
	}

	public static void AssignSystemMessage(mgCStack stack)
	{
		if (!mes_file || mes_size <= 0) {
			return;
		}
		string[] lines = mes_file.GetFileString(mes_size).Replace("\r\n", "\n").Split('\n');
		System.Collections.Generic.List<CMsgString> table = new System.Collections.Generic.List<CMsgString>();
		foreach (string line in lines) {
			int tab = line.IndexOf('\t');
			int num;
			if (tab > 0 && int.TryParse(line.Substring(0, tab), out num)) {
				table.Add(new CMsgString(num, line.Substring(tab + 1)));
			}
		}
		IMessageControl ctrl;
		if (MessageWindowManager.Instance != null) {
			ctrl = MessageWindowManager.Instance.Controller;
		} else {
			ctrl = new NullMessageControl();
		}
		CMessage msg = dq_mes.CreateCMes(stack, 0, table.ToArray(), ctrl);
		mloop.GetMainScene().AssignMessage((int)CMessage.MESNO.SYSTEM, msg);
		// the villagers' talk in the same window: message 5, its text the town's (dq_mapjump.AssignNPCMessage)
		mloop.GetMainScene().AssignMessage(5, dq_mes.CreateCMes(stack, 0, new CMsgString[0], ctrl));
	}
}
