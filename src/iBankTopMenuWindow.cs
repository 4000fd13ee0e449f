/*
 * Records which bank top-menu button was pressed so a caller can poll PressBtn. Open and Close
 * reset that choice to None before playing tween 0 of the base window, so a press never carries
 * over from an earlier showing.
 */
using UnityEngine;


public class iBankTopMenuWindow : ShopDelayWindow
{
	private eBankPressBtn	pressBtn;


	private enum eInvoke : int
	{
		DepositBtn = 0,
		WithdrawBtn,
	}


	private enum eText : int
	{
		DepositBtn = 0,
		WithdrawBtn,
	}


	public bool Open()
	{
		pressBtn = eBankPressBtn.None;
		if (base.Open(0))
		{
			return true;
		}
		return false;
	}


	public bool Close()
	{
		pressBtn = eBankPressBtn.None;
		return base.Close(0);
	}


	public void PressDepositBtn()
	{
		pressBtn = eBankPressBtn.Deposit;
	}


	public void PressWithdrawBtn()
	{
		pressBtn = eBankPressBtn.Withdraw;
	}


	public eBankPressBtn PressBtn
	{
		get
		{
			return pressBtn;
		}
	}
}
