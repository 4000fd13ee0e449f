/*
 * Turns presses on the shop's top menu and close button into the next shop UI state, which the
 * caller gets by polling UpdateCommand.
 */
using UnityEngine;

/// <summary>
/// トップメニュー
/// </summary>
public class CtrlTopMenu
{
	private iCloseBtnWindow pCloseBtn;		//クローズボタン
	private iTopMenuWindow pTopMenu;	//トップメニュー

	public CtrlTopMenu(iTopMenuWindow topMenu, iCloseBtnWindow closeBtn)
	{
		pTopMenu = topMenu;
		pCloseBtn = closeBtn;
	}
	//-----------------------------------------
	//生成時処理
	public void InitCommand()
	{
	}
	//---------------------------------------
	//更新時処理
	public eShopUIStatus UpdateCommand()
	{
		eShopUIStatus ret = eShopUIStatus.None;
		//クローズボタンが押された場合
		if (pCloseBtn.PressBtn == nameShop.ePressCmnBtn.Close)
		{
			// UIを終了
			ret = eShopUIStatus.InitFin;
		}
		//購入ボタンが押された場合
		else if (pTopMenu.PressBtn == TopMenuPressBtn.Buy)
		{
			//商品状態に移行
			ret = eShopUIStatus.LoadBuy;
		}
		//打ち売りボタンが押された場合
		else if (pTopMenu.PressBtn == TopMenuPressBtn.Sell)
		{
			//打ち売り状態に移行
			ret = eShopUIStatus.LoadSell;
		}
		else
		{
			ret = eShopUIStatus.None;
		}
		return ret;
	}
	//---------------------------------------
	//破棄時処理
	public void TermCommand()
	{
	}
}
