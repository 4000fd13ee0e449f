// State of the field menu's normal commands: the item page shown, the Rula destinations and whether alchemy can be used.
public static class normal_cmd
{
	// どうぐ一覧のページ
	public static short item_page_no = 0;

	// ルーラの行き先(マップ番号)
	public static int[] _rula_map_no = new int[0];

	// 錬金釜をまだ持っていなければ使えない
	public static bool IsDisableRenkin()
	{
		return savedata.CheckRenkinLevel() == 0;
	}
}
