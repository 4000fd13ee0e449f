// The loading slime shown while the game loads: whether it may be loaded, whether it is shown, and
// its language's picture, loaded again when the language changes.
public static class LoadingSlime
{
	private static bool	loaded;

	public static bool IsDisp { get; set; }		// 表示するか

	public static bool IsLoadOK { get; set; }	// ロードしてよいか

	public static void Load()
	{
		if (!IsLoadOK) {
			return;
		}
		loaded = true;
	}

	// 言語が変わったら読み直す
	public static void Reload()
	{
		if (loaded) {
			Load();
		}
	}
}
