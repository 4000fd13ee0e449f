// The window of the three-choice (and more) selection opened by the message scripts.
public class iSelect3overWindow : ShopDelayWindow
{
	// 何の選択か
	public enum eSelectMode
	{
		RyujinohPresent,
		Select3,
	}
}
