/// <summary>
/// Latches common shop buttons: callers write dataBtn, and each UpdateInner turns it into pressBtn,
/// which lasts one update, then clears dataBtn.
/// </summary>
public class ShopCmnBtnWindow : ShopDelayWindow{
	protected nameShop.ePressCmnBtn pressBtn;
	protected nameShop.ePressCmnBtn dataBtn;
	protected nameShop.ePressCmnBtn oldBtn;

	public ShopCmnBtnWindow(){
		pressBtn = nameShop.ePressCmnBtn.None;
		dataBtn = nameShop.ePressCmnBtn.None;
		oldBtn = nameShop.ePressCmnBtn.None;
	}

	// 呼ばれる間隔は初期化の項を参照
	protected override void UpdateInner(){
		// Keeps only what is set now but was not set last update: old Back with data Back gives
		// None, and old None with data Back gives Back.
		pressBtn = ( (oldBtn ^ dataBtn) & dataBtn );

		oldBtn = dataBtn;

		dataBtn = nameShop.ePressCmnBtn.None;
	}

	public nameShop.ePressCmnBtn GetPressBtn(){
		return pressBtn;
	}

	public nameShop.ePressCmnBtn PressBtn
	{
		get{ return GetPressBtn(); }
	}

	public bool IsPressBackBtn
	{
		get{ return PressBtn == nameShop.ePressCmnBtn.Back; }
	}

	public bool IsPressCloseBtn
	{
		get{ return PressBtn == nameShop.ePressCmnBtn.Close; }
	}

}
