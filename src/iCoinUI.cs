// The token counter, the root of the coin prefab (FieldGUIManager.OpenCoin), driven as the bank drives its calculator
// (CtrlColculator): the calculator (iCoinColculatorWindow) over the gold display and the close button; the tokens fixed
// on it are paid for in gold at its price and the counter closes, as its close button closes it.
using UnityEngine;

public class iCoinUI : MonoBehaviour
{
	// 両替のウィンドウ（プレハブが持つ）
	public iCoinColculatorWindow	colculatorWindow;
	public iMoneyWindow				moneyWindow;
	public iCloseBtnWindow			closeBtn;

	void Start()
	{
		FieldGUIManager.Get().HideRequest(FieldGUIManager.HideRequestPatturn.HideAll);
		foreach (GUIDelayWindow w in new GUIDelayWindow[] { colculatorWindow, moneyWindow, closeBtn }) {
			w.Load();
			w.CreateStart();
		}
		colculatorWindow.Init();
		colculatorWindow.Open();
		moneyWindow.Open();
		closeBtn.Open();
	}

	void Update()
	{
		CUserData ud = dq_main.SaveData.UserData;
		int coin = colculatorWindow.GetDispCoinBuy();
		int pay = colculatorWindow.GetDispPayMoney();
		if (colculatorWindow.PressBtn == eCoinColculatorPressBtn.Clear) {
			colculatorWindow.SetDispCoinBuy(0);
		} else if (colculatorWindow.PressBtn == eCoinColculatorPressBtn.Fix && 0 < coin && !colculatorWindow.IsOverCoin() && pay <= ud.Money) {
			ud.Money -= pay;
			dq_main.SaveData.CasinoData.Coin += coin;
			moneyWindow.SetDispMoney();
			Close();
		} else if (closeBtn.PressBtn == nameShop.ePressCmnBtn.Close) {
			Close();
		}
	}

	private void Close()
	{
		colculatorWindow.Close();
		moneyWindow.Close();
		closeBtn.Close();
		FieldGUIManager.Get().RestoreRequest(FieldGUIManager.HideRequestPatturn.HideAll);
		Destroy(gameObject);
	}
}
