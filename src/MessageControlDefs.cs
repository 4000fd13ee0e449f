// Definitions shared by the message controls.
public static class MessageControlDefs
{
	// 文字の出し方
	public enum DrawType
	{
		Immediate,		// 一度に全部
		Talk,			// 一文字ずつ
	}
}
