// State of the field jump command (Rula): how many destinations, and whether a spell or an item started it.
public static class fldcmd_tactics
{
	// 行き先の数
	public static int _rula_map_num = 0;

	// 0:アイテムから 1:呪文から
	public static int jumpto_ability = 0;

	// 起動したアイテム番号
	public static int jumpto_itemno = 0;
}
