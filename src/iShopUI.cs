// The shop screen, the root of the shop's prefab (FieldGUIManager.OpenShop), as iInnUI and iBankUI run theirs: it loads
// and creates its windows and begins the member tabs (the field menu's, which sell shows), then once a frame it runs the
// top menu (CtrlTopMenu) and the buy or sell screen the menu hands on to (CtrlBuy, CtrlSell); back from either returns
// to the top menu, the close button closes the shop.
using UnityEngine;

public class iShopUI : MonoBehaviour
{
	// 店のウィンドウ（プレハブが持つ）
	public iTopMenuWindow		topMenu;
	public iCloseBtnWindow		closeBtn;
	public iItemBuyWindow		buyWindow;
	public iItemSellWindow		sellWindow;
	public iItemSellBagWindow	sellBagWindow;
	public iIncDecWindow		incDecWindow;
	public iMoneyWindow			moneyWindow;
	public iBackBtnWindow		backBtn;
	public iBackCloseBtnWindow	backCloseBtn;

	private CtrlTopMenu		ctrlTopMenu;
	private CtrlBuy			ctrlBuy;
	private CtrlSell		ctrlSell;
	private eShopUIStatus	status;
	private GUIDelayWindow[]	windows;
	private nameShop.ShopCharTab	charTab = new nameShop.ShopCharTab();

	void Start()
	{
		FieldGUIManager.Get().HideRequest(FieldGUIManager.HideRequestPatturn.HideAll);
		TalkMsgManager.Init(TalkMsgManager.PlaceID.Shop);
		ctrlTopMenu = new CtrlTopMenu(topMenu, closeBtn);
		ctrlBuy = new CtrlBuy(buyWindow, incDecWindow, moneyWindow, backBtn, backCloseBtn);
		ctrlSell = new CtrlSell(sellWindow, sellBagWindow, incDecWindow, moneyWindow, backBtn, backCloseBtn);
		windows = new GUIDelayWindow[] { topMenu, closeBtn, buyWindow, sellWindow, sellBagWindow, incDecWindow, moneyWindow, backBtn, backCloseBtn };
		foreach (GUIDelayWindow w in windows)
		{
			w.Load();
		}
		charTab.Open();
		status = eShopUIStatus.Create;
	}

	void Update()
	{
		eShopUIStatus ret;
		switch (status)
		{
		case eShopUIStatus.Create:
			foreach (GUIDelayWindow w in windows)
			{
				if (!w.IsLoaded) return;
			}
			foreach (GUIDelayWindow w in windows)
			{
				w.CreateStart();
				while (!w.IsCreateWindow) { }
			}
			ctrlTopMenu.InitCommand();
			moneyWindow.Open();
			status = eShopUIStatus.MsgElse;
			break;
		case eShopUIStatus.MsgElse:
			// トップメニューへ
			backBtn.Close();
			backCloseBtn.Close();
			topMenu.Open();
			closeBtn.Open();
			status = eShopUIStatus.None;
			break;
		case eShopUIStatus.None:
			status = ctrlTopMenu.UpdateCommand();
			if (status == eShopUIStatus.LoadBuy)
			{
				topMenu.Close();
				closeBtn.Close();
				ctrlBuy.Init();
			}
			else if (status == eShopUIStatus.LoadSell)
			{
				topMenu.Close();
				closeBtn.Close();
				ctrlSell.Init();
			}
			break;
		case eShopUIStatus.LoadBuy:
			ret = ctrlBuy.Update();
			if (ret != eShopUIStatus.None)
			{
				ctrlBuy.Term();
				status = ret;
			}
			break;
		case eShopUIStatus.LoadSell:
			ret = ctrlSell.Update();
			if (ret != eShopUIStatus.None)
			{
				ctrlSell.Term();
				sellWindow.Close();
				sellBagWindow.Close();
				status = ret;
			}
			break;
		case eShopUIStatus.InitFin:
			ctrlTopMenu.TermCommand();
			topMenu.Close();
			closeBtn.Close();
			backBtn.Close();
			backCloseBtn.Close();
			moneyWindow.Close();
			charTab.Close();
			FieldGUIManager.Get().RestoreRequest(FieldGUIManager.HideRequestPatturn.HideAll);
			TalkMsgManager.Exit();
			Destroy(gameObject);
			break;
		}
	}
}
