// リストをパネルに適用した結果（全ページ数）
// What applying a list to its panels gives back: the total page count.
public class ListApplyResult
{
	public int totalPage;
}
