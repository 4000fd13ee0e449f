/*
 * Runs the shop's buy screen as a state machine that the shop UI calls once per frame through Update, as CtrlSell runs
 * the sell screen. The open shop's goods (the flag shop's goods of its number) are listed; the player picks one with
 * the buy button, sets how many in the count window (no more than the gold pays for and the bag takes, nine at most) and
 * decides: the price is taken from the gold, the items go into the bag and the gold display counts down to the new sum. Back
 * returns to the shop's menu (MsgElse), close leaves to the field (InitFin).
 */
using UnityEngine;

public class CtrlBuy
{
	private enum eBuyStatus
	{
		Init,
		InitSelectItem,
		UpdateSelectItem,
		InitSelectNum,
		UpdateSelectNum,
		Buy,
		UpdateFin,
		ReturnTopMenu,
		ReturnField,
	}

	private iItemBuyWindow pBuyWindow;
	private iIncDecWindow pIncDecWindow;
	private iMoneyWindow pMoneyWindow;
	private iBackBtnWindow pBackBtn;
	private iBackCloseBtnWindow pBackCloseBtn;
	private eBuyStatus buyStatus;
	private ShopListItemOne selectItemSet;
	private int selectNum;
	private CUserData pUserData;

	public CtrlBuy(iItemBuyWindow buyWindow, iIncDecWindow incDecWindow, iMoneyWindow moneyWindow, iBackBtnWindow backBtn, iBackCloseBtnWindow backCloseBtn)
	{
		pBuyWindow = buyWindow;
		pIncDecWindow = incDecWindow;
		pMoneyWindow = moneyWindow;
		pBackBtn = backBtn;
		pBackCloseBtn = backCloseBtn;
		pUserData = dq_main.SaveData.UserData;
	}

	public void Init()
	{
		pBuyWindow.Init();
		pIncDecWindow.SetCheckIncDelegate(CheckIncEnable);
		pIncDecWindow.SetCheckDecDelegate(CheckDecEnable);
		pIncDecWindow.SetGetMoneyDelegate(GetItemMoney);
		buyStatus = eBuyStatus.Init;
	}

	public eShopUIStatus Update()
	{
		if (pBackCloseBtn.PressBtn == nameShop.ePressCmnBtn.Close)
		{
			buyStatus = eBuyStatus.ReturnField;
		}
		while (true)
		{
			switch (buyStatus)
			{
			case eBuyStatus.Init:
				pBuyWindow.SetGoods(CFlagShop.GetGoods(dq_shop.shop_menu_info.id));
				buyStatus = eBuyStatus.InitSelectItem;
				break;
			case eBuyStatus.InitSelectItem:
				pBuyWindow.Open();
				pBuyWindow.SetEnable(true);
				pBackBtn.Close();
				pBackCloseBtn.Open();
				pIncDecWindow.Close();
				buyStatus = eBuyStatus.UpdateSelectItem;
				break;
			case eBuyStatus.UpdateSelectItem:
				if (pBackCloseBtn.PressBtn == nameShop.ePressCmnBtn.Back)
				{
					buyStatus = eBuyStatus.ReturnTopMenu;
				}
				else if (pBuyWindow.IsPressBuyBtn && pBuyWindow.GetSelectShopListItemOne().enable)
				{
					selectItemSet = pBuyWindow.GetSelectShopListItemOne();
					pBuyWindow.ClearBuyBtn();
					buyStatus = eBuyStatus.InitSelectNum;
				}
				return eShopUIStatus.None;
			case eBuyStatus.InitSelectNum:
				pIncDecWindow.SetEnable(true);
				pIncDecWindow.Open(selectItemSet.item_no);
				pBackCloseBtn.Close();
				pBackBtn.Open();
				pBuyWindow.SetEnable(false);
				buyStatus = eBuyStatus.UpdateSelectNum;
				break;
			case eBuyStatus.UpdateSelectNum:
				if (pBackBtn.PressBtn == nameShop.ePressCmnBtn.Back)
				{
					buyStatus = eBuyStatus.InitSelectItem;
				}
				else if (pIncDecWindow.IsPressDecideBtn)
				{
					pIncDecWindow.SetEnable(false);
					selectNum = pIncDecWindow.SelectNum;
					buyStatus = eBuyStatus.Buy;
				}
				return eShopUIStatus.None;
			case eBuyStatus.Buy:
				// the count window only lets the gold's worth be chosen
				pUserData.Money -= GetItemMoney(selectItemSet.item_no, selectNum);
				pUserData.PartyItemData.GetItemHukuro((short)selectItemSet.item_no, selectNum);
				pMoneyWindow.InitDispCount(pMoneyWindow.GetDispMoney(), Time.realtimeSinceStartup, 0f);
				buyStatus = eBuyStatus.UpdateFin;
				break;
			case eBuyStatus.UpdateFin:
				pMoneyWindow.UpdateDispCount();
				if (pMoneyWindow.IsFinishedDispCount())
				{
					buyStatus = eBuyStatus.InitSelectItem;
				}
				return eShopUIStatus.None;
			case eBuyStatus.ReturnTopMenu:
				return eShopUIStatus.MsgElse;
			default:
				return eShopUIStatus.InitFin;
			}
		}
	}

	public void Term()
	{
		pBuyWindow.Close();
		pIncDecWindow.Close();
	}

	// one more while it stays within max_num, the gold pays for it and the bag takes it
	public bool CheckIncEnable(int select_item, int num, int max_num)
	{
		return num + 1 <= max_num && GetItemMoney(select_item, num + 1) <= pUserData.Money && num + 1 <= pUserData.PartyItemData.GetHukuroSpace((short)select_item);
	}

	public bool CheckDecEnable(int select_item, int num)
	{
		return num - 1 >= 1;
	}

	public int GetItemMoney(int select_item, int num)
	{
		return shop_cmd_func.GetItemShopBuyMoney(select_item) * num;
	}
}
