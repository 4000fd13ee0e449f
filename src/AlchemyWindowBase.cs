// Base of the alchemy pot windows: a shop-style window that opens and closes by tween and can be shown or hidden whole.
public class AlchemyWindowBase : ShopDelayWindow
{
	// ウィンドウの表示を切り替える
	public void SetActivity(bool sw)
	{
		if (windowInstance != null)
		{
			windowInstance.SetActive(sw);
		}
	}
}
