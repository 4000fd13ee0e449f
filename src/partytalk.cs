// Party talk: whether the talk command is ready and whether the horse data it needs is loaded.
public static class partytalk
{
	// 会話コマンドの準備ができているか
	public static bool ReadyPartyTalk = false;

	// 馬のデータが読み込み済みなら 1（読み込みはその場で終わる）
	public static int IsLoadHorseData()
	{
		return 1;
	}
}
