// Save data of the game: the indices of the short flags that the town screens keep in it.
public class DQMSSaveData
{
	// ショートフラグの番号
	public static class eFlagShort
	{
		public const int Bank = 200;		// 銀行を一度使った
	}
}
