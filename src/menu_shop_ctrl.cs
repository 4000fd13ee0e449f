
/// <summary>
/// Holds shop list update data in three parallel 16-entry arrays, and declares two shop windows.
/// iTopMenuWindow records whether buy or sell was pressed and clears that on Open and Close;
/// iTitleWindow sets its title label before opening.
/// </summary>
public class SHOPLIST_UPDATEINFO
{
    public int mode;
    public int list_once;
    public int list_max;
    public int[] item_no;
    public int[] item_num;
    public int[] value;

	public SHOPLIST_UPDATEINFO()
    {
		this.item_no = new int[16];
		this.item_num = new int[16];
		this.value = new int[16];
	}
}

public class iTopMenuWindow : ShopDelayWindow
{
	/// <summary>
	/// Read through PressBtn; keeps the last pressed button until the window is opened or closed.
	/// </summary>
	private TopMenuPressBtn pressBtn = TopMenuPressBtn.None;

	////////////////////////////////////////////////////

	public void PressBuyBtn()
	{
		pressBtn = TopMenuPressBtn.Buy;
	}

	public void PressSellBtn()
	{
		pressBtn = TopMenuPressBtn.Sell;
	}

	public TopMenuPressBtn PressBtn
	{
		get { return pressBtn; }
    }

	////////////////////////////////////////////////////

	public bool Open()
	{
		pressBtn = TopMenuPressBtn.None;
		return base.Open(0);
	}

	public bool Close()
	{
		pressBtn = TopMenuPressBtn.None;
		return base.Close(0);
	}

};

public class iTitleWindow : ShopDelayWindow
{
	////////////////////////////////////////////////////
	
	public bool Open(string title)
	{
		windowPrefabTag.textList[0].text = title;
		
		return base.Open(1);
	}
};
