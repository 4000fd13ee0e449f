/*
 * Runs a calculator-style window for buying casino coins with party gold at 20 gold per coin.
 * PostCreate wires the buttons to methods. The digit, back and max buttons edit the purchase count
 * through SetDispCoinBuy, which refreshes the pay and count labels. GoldCheckUpdate then shows or
 * hides buttons and sets the digit sounds. Clear and Fix only record a press, which the caller
 * polls through PressBtn. Opening, closing and any later edit reset that press to None.
 */
using UnityEngine;

public class iCoinColculatorWindow : ShopDelayWindow
{
	// メンバ
	private eCoinColculatorPressBtn		pressBtn;			// 押されたボタン情報

	private int mCarryMoney;					// 持ち金
	private int mDispCoinNow;					// 現在のコイン数
	private int mDispCoinBuy;					// 数値表示用コイン購入数
	private int mDispPayMoney;					// 数値表示用支払い額

	private const int CASINO_COIN_MAX = 99999999;	// カジノコイン最大量

	enum eChild
	{
		CoinNow = 0,
		PayMoney,
		CoinBuy,
	}

	enum eChildClearMaxText
	{
		Clear = 0,
		Max,
	}

	enum eChildGoldText
	{
		GoldPoint = 0,
		Label1,
		Label2,
	}

	enum eText
	{
		FixBtn = 0,
	}

	enum eInvoke
	{
		BackBtn = 0,
		ClearBtn,

		// 0 ～ 9
		btn_0,
		btn_1,
		btn_2,
		btn_3,
		btn_4,
		btn_5,
		btn_6,
		btn_7,
		btn_8,
		btn_9,

		MaxBtn,
		FixBtn,
	}

	enum eSpecialTween
	{
		CalculatorCoin = 0,
	}

	// コンストラクタ
	public iCoinColculatorWindow()
		: base()
	{
	}

	// 初期設定
	protected override void Awake()
	{
		// 最初に使用する　持ち金の数値確認
		mDispCoinNow = dq_main.SaveData.CasinoData.Coin;
		// Read before base.Awake and not re-read anywhere in this class, so the limits use the
		// gold held when the window was created.
		mCarryMoney = user_param.GetPartyMoney();

		base.Awake();
	}

	// 生成後
	protected override void PostCreate()
	{
		// ボタンにコールバック関数を設定
		UIButtonInvoke.SetInvokeParameter(windowPrefabTag.setInvokeList[(int)eInvoke.btn_0], this, "Press0Btn", 0.0f);
		UIButtonInvoke.SetInvokeParameter(windowPrefabTag.setInvokeList[(int)eInvoke.btn_1], this, "Press1Btn", 0.0f);
		UIButtonInvoke.SetInvokeParameter(windowPrefabTag.setInvokeList[(int)eInvoke.btn_2], this, "Press2Btn", 0.0f);
		UIButtonInvoke.SetInvokeParameter(windowPrefabTag.setInvokeList[(int)eInvoke.btn_3], this, "Press3Btn", 0.0f);
		UIButtonInvoke.SetInvokeParameter(windowPrefabTag.setInvokeList[(int)eInvoke.btn_4], this, "Press4Btn", 0.0f);
		UIButtonInvoke.SetInvokeParameter(windowPrefabTag.setInvokeList[(int)eInvoke.btn_5], this, "Press5Btn", 0.0f);
		UIButtonInvoke.SetInvokeParameter(windowPrefabTag.setInvokeList[(int)eInvoke.btn_6], this, "Press6Btn", 0.0f);
		UIButtonInvoke.SetInvokeParameter(windowPrefabTag.setInvokeList[(int)eInvoke.btn_7], this, "Press7Btn", 0.0f);
		UIButtonInvoke.SetInvokeParameter(windowPrefabTag.setInvokeList[(int)eInvoke.btn_8], this, "Press8Btn", 0.0f);
		UIButtonInvoke.SetInvokeParameter(windowPrefabTag.setInvokeList[(int)eInvoke.btn_9], this, "Press9Btn", 0.0f);
		UIButtonInvoke.SetInvokeParameter(windowPrefabTag.setInvokeList[(int)eInvoke.BackBtn], this, "PressBackBtn", 0.0f);
		UIButtonInvoke.SetInvokeParameter(windowPrefabTag.setInvokeList[(int)eInvoke.ClearBtn], this, "PressClearBtn", 0.0f);
		UIButtonInvoke.SetInvokeParameter(windowPrefabTag.setInvokeList[(int)eInvoke.MaxBtn], this, "PressMaxBtn", 0.0f);
		UIButtonInvoke.SetInvokeParameter(windowPrefabTag.setInvokeList[(int)eInvoke.FixBtn], this, "PressFixBtn", 0.0f);
	}

	// ラベル表示用テキストパターンとテキストの指定以前にしたい処理
	protected override void BeforeSetLabelTextAuto()
	{
		// Shows the coin count read in Awake in the first text of the CoinNow child.
		SetTagValue(GetPrefabChildTextLabel((int)eChild.CoinNow, 0), (int)eChild.CoinNow, mDispCoinNow, false);
	}

	// 初期化
	public override void Init()
	{
		GoldCheckUpdate();

		// For these two language codes the coin tween is played forward at init. Other codes leave
		// it as it is.
		switch (lang_func.GetLanguageCode())
		{
		case eDQ_LANG_CODE.LANG_KAN:
		case eDQ_LANG_CODE.LANG_HAN:
			windowPrefabTag.tweenSpecialPlayList[(int)eSpecialTween.CalculatorCoin].PlayForward();
			break;
		}
	}

	// 開く
	public new bool Open()
	{
		// Cleared before opening so that a press from an earlier use is not seen again.
		pressBtn = eCoinColculatorPressBtn.None;

		if(base.Open((int)eSpecialTween.CalculatorCoin) == true)
		{
			return true;
		}

		return false;
	}

	// 閉じる
	public new bool Close()
	{
		pressBtn = eCoinColculatorPressBtn.None;

		return base.Close((int)eSpecialTween.CalculatorCoin);
	}

	// 番号入力
	public void Press0Btn()
	{
		SetNumDispCoinBuy(0);
	}
	public void Press1Btn()
	{
		SetNumDispCoinBuy(1);
	}
	public void Press2Btn()
	{
		SetNumDispCoinBuy(2);
	}
	public void Press3Btn()
	{
		SetNumDispCoinBuy(3);
	}
	public void Press4Btn()
	{
		SetNumDispCoinBuy(4);
	}
	public void Press5Btn()
	{
		SetNumDispCoinBuy(5);
	}
	public void Press6Btn()
	{
		SetNumDispCoinBuy(6);
	}
	public void Press7Btn()
	{
		SetNumDispCoinBuy(7);
	}
	public void Press8Btn()
	{
		SetNumDispCoinBuy(8);
	}
	public void Press9Btn()
	{
		SetNumDispCoinBuy(9);
	}

	// Back
	public void PressBackBtn()
	{
		// Drops the last digit by integer division, so 123 becomes 12 and 7 becomes 0.
		SetDispCoinBuy(mDispCoinBuy / 10);
	}

	// クリアボタン
	public void PressClearBtn()
	{
		pressBtn = eCoinColculatorPressBtn.Clear;
	}

	// 最大購入ボタン
	public void PressMaxBtn()
	{
		// Buys as many coins as the gold covers, rounding down: 1,234 gold gives 61 coins and
		// 1,220 to pay.
		SetDispCoinBuy(mCarryMoney / 20);
	}
	
	// これでOK
	public void PressFixBtn()
	{
		pressBtn = eCoinColculatorPressBtn.Fix;
	}

	// プロパティ
	public eCoinColculatorPressBtn PressBtn
	{
		get
		{
			return pressBtn;
		}
	}

	// ゲッター
	public int GetDispCoinBuy()
	{
		return mDispCoinBuy;
	}
	public int GetDispPayMoney()
	{
		return mDispPayMoney;
	}

	// セッター
	public void SetDispCoinBuy(int value)
	{
		mDispCoinBuy = value;
		if(mDispCoinBuy < 0)
		{
			mDispCoinBuy = 0;
		}

		// Price is fixed at 20 gold per coin, so 15 coins cost 300.
		mDispPayMoney = mDispCoinBuy * 20;

		SetTagValue(GetPrefabChildTextLabel((int)eChild.PayMoney, 0), (int)eChild.PayMoney, mDispPayMoney, true);
		SetTagValue(GetPrefabChildTextLabel((int)eChild.CoinBuy, 0), (int)eChild.CoinBuy, mDispCoinBuy, true);

		// Also resets pressBtn to None, so any edit drops a pending Clear or Fix.
		GoldCheckUpdate();
	}
	public void SetNumDispCoinBuy(int num)
	{
		// A digit is appended only while the count has at most 7 digits. The count therefore tops
		// out at 8 digits: 9,999,999 followed by a 9 gives 99,999,999, which equals
		// CASINO_COIN_MAX.
		if(mDispCoinBuy <= 9999999)
		{
			SetDispCoinBuy((mDispCoinBuy * 10) + num);
		}
	}

	// 規定の数を超えているか？
	public bool IsOverCoin()
	{
		bool ret = false;

		// Compares the coins held plus the coins being bought with the cap. IsFixOn does not use
		// this check.
		if((mDispCoinBuy + mDispCoinNow) > CASINO_COIN_MAX)
		{
			ret = true;
		}

		return ret;
	}

	// プレハブ子供のテキストラベルを取得する
	UILabel GetPrefabChildTextLabel(int child_lno, int text_lno)
	{
		return windowPrefabTag.prefabChildList[child_lno].textList[text_lno];
	}

	// ローカルメソッド ---------------------------------------------------------
	// ゴールドチェック更新
	private void GoldCheckUpdate()
	{
		// Back and Clear are shown only while the count is above zero.
		if(IsMinusOn() == true)
		{
			EnableObject(GetInvoke((int)eInvoke.ClearBtn).gameObject, true);
			EnableObject(GetInvoke((int)eInvoke.BackBtn).gameObject, true);
		}
		else
		{
			EnableObject(GetInvoke((int)eInvoke.ClearBtn).gameObject, false);
			EnableObject(GetInvoke((int)eInvoke.BackBtn).gameObject, false);
		}

		if(IsFixOn() == true)
		{
			EnableObject(GetInvoke((int)eInvoke.FixBtn).gameObject, true);
		}
		else
		{
			EnableObject(GetInvoke((int)eInvoke.FixBtn).gameObject, false);
		}

		{
			UIButtonSound button_sound;
			// Digits play the APPLY sound while another digit can still be appended. Once the
			// count passes 9,999,999 they play the NO sound, and SetNumDispCoinBuy ignores them.
			SystemSeCall.SystemSeId se_id = (IsNumOn() == true) ? SystemSeCall.SystemSeId.APPLY : SystemSeCall.SystemSeId.NO;

			// Relies on btn_0 to btn_9 being consecutive in eInvoke, so no entries may be placed
			// between them.
			for(int loop = (int)eInvoke.btn_0; loop <= (int)eInvoke.btn_9; loop++)
			{
				button_sound = windowPrefabTag.setInvokeList[loop].gameObject.GetComponent<UIButtonSound>();
				button_sound.seId = se_id;
			}
		}

		pressBtn = eCoinColculatorPressBtn.None;
	}

	// ーが押せる状態にある
	private bool IsMinusOn()
	{
		bool ret = false;

		if(mDispCoinBuy > 0)
		{
			ret = true;
		}

		return ret;
	}

	// フィックスボタンが押せる状態にある
	private bool IsFixOn()
	{
		bool ret = false;

		// Fix needs the count within the cap and the price within the gold. With 1,234 gold, 61
		// coins pass and 62 (1,240) fail. For up to 99,999,999 coins the price is at most
		// 1,999,999,980 and fits in an int.
		if((mDispCoinBuy <= CASINO_COIN_MAX)
		&& ((mDispCoinBuy * 20) <= mCarryMoney))
		{
			ret = true;
		}

		return ret;
	}

	// 数値が押せる状態にある
	public bool IsNumOn()
	{
		bool ret = false;

		if(mDispCoinBuy <= 9999999)
		{
			ret = true;
		}

		return ret;
	}
}
