/*
 * Bank keypad window for entering a gold amount to deposit or withdraw. Awake snapshots the bank
 * balance and the party's gold. The digit, back and all buttons edit mDispMoney through
 * SetDispMoney, which clamps it to 0..LIMMIT_MONEY, redraws the entry label and calls
 * GoldCheckUpdate to choose which buttons show and which sound the digits play. Clear and Fix only
 * record pressBtn, which a caller reads through PressBtn, and GoldCheckUpdate resets pressBtn to
 * None whenever the amount changes. Init must set the mode before input, because the checks
 * compare the amount against a different balance for each mode.
 */
using UnityEngine;

public class iBankColculatorWindow : ShopDelayWindow
{
	private enum eChild
	{
		BankGold,
		SetUpGold,
	}

	private enum eText{
		FixBtn,
		Label,
	}

	private enum eChildGoldText{
		GUnit,
		GoldPoint,
		LabelName
	}

	private enum eInvoke{
		BackBtn,
		ClearBtn,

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
		AllBtn,
		FixBtn,
	}

	private enum eSpecialTween{
		CalculatorBank,
	}

	/// <summary>
	/// Caps the entered amount and the sums tested in IsOverMoney and IsFixOn.
	/// </summary>
	private const int LIMMIT_MONEY = 99999999;

	private eBankColculatorPressBtn pressBtn;

	/// <summary>
	/// Party gold and bank balance are read once in Awake and are not reread anywhere in this
	/// class, so every check uses these snapshots.
	/// </summary>
	private int mCarryMoney;
	private int mDispBankMoney;
	private int mDispMoney;
	private CUserData pUserMan;

	private eBankMode mBankMode;

	public iBankColculatorWindow()
	{
	}

	protected override void Awake()
	{
		pUserMan = dq_main.SaveData.UserData;

		mDispBankMoney = pUserMan.BankMoney;

		// 持っているゴールドを取得
		mCarryMoney = user_param.GetPartyMoney();

		base.Awake();
	}

	/// <summary>
	/// The handler names are passed as strings, so each one must match a Press method of this class
	/// by name.
	/// </summary>
	protected override void PostCreate(){
		//ぬるぽ
		//ガッしないように遅延させる

		UIButtonInvoke.SetInvokeParameter( windowPrefabTag.setInvokeList[(int)eInvoke.btn_0], this, "Press0Btn", 0	);
		UIButtonInvoke.SetInvokeParameter( windowPrefabTag.setInvokeList[(int)eInvoke.btn_1], this, "Press1Btn", 0	);
		UIButtonInvoke.SetInvokeParameter( windowPrefabTag.setInvokeList[(int)eInvoke.btn_2], this, "Press2Btn", 0	);
		UIButtonInvoke.SetInvokeParameter( windowPrefabTag.setInvokeList[(int)eInvoke.btn_3], this, "Press3Btn", 0	);
		UIButtonInvoke.SetInvokeParameter( windowPrefabTag.setInvokeList[(int)eInvoke.btn_4], this, "Press4Btn", 0	);
		UIButtonInvoke.SetInvokeParameter( windowPrefabTag.setInvokeList[(int)eInvoke.btn_5], this, "Press5Btn", 0	);
		UIButtonInvoke.SetInvokeParameter( windowPrefabTag.setInvokeList[(int)eInvoke.btn_6], this, "Press6Btn", 0	);
		UIButtonInvoke.SetInvokeParameter( windowPrefabTag.setInvokeList[(int)eInvoke.btn_7], this, "Press7Btn", 0	);
		UIButtonInvoke.SetInvokeParameter( windowPrefabTag.setInvokeList[(int)eInvoke.btn_8], this, "Press8Btn", 0	);
		UIButtonInvoke.SetInvokeParameter( windowPrefabTag.setInvokeList[(int)eInvoke.btn_9], this, "Press9Btn", 0	);
		UIButtonInvoke.SetInvokeParameter( windowPrefabTag.setInvokeList[(int)eInvoke.BackBtn], this, "PressBackBtn", 0	);
		UIButtonInvoke.SetInvokeParameter( windowPrefabTag.setInvokeList[(int)eInvoke.ClearBtn], this, "PressClearBtn", 0	);
		UIButtonInvoke.SetInvokeParameter( windowPrefabTag.setInvokeList[(int)eInvoke.AllBtn], this, "PressAllBtn", 0	);
		UIButtonInvoke.SetInvokeParameter( windowPrefabTag.setInvokeList[(int)eInvoke.FixBtn], this, "PressFixBtn", 0	);
	}


	protected override void BeforeSetLabelTextAuto(){
		// Shows the bank balance snapshot in the GoldPoint label of the BankGold panel.
		SetTagValue( GetPrefabChildTextLabel( (int)eChild.BankGold, (int)eChildGoldText.GoldPoint	), 0, mDispBankMoney, false	);
	}


	// 初期化
	public void Init( eBankMode bankMode )
	{
		// The mode must be set before GoldCheckUpdate runs, because IsFixOn branches on it.
		mBankMode = bankMode;

		// ゴールド更新
		GoldCheckUpdate();

		// ラベルテキスト変更
		GetPrefabChildTextLabel( 1, 2 ).text = ( mBankMode == eBankMode.Deposit ) ?
			MessageManager.GetCommonMsgBody( ( int )eMessageCommonList.GET_COMMON_MSG_63204, true ) :
			MessageManager.GetCommonMsgBody( ( int )eMessageCommonList.GET_COMMON_MSG_63206, true );

		// Only the LANG_KAN and LANG_HAN codes play the special calculator tween; every other
		// language skips it.
		switch ( lang_func.GetLanguageCode() ) {
		case eDQ_LANG_CODE.LANG_KAN:
		case eDQ_LANG_CODE.LANG_HAN:
			windowPrefabTag.tweenSpecialPlayList[(int)eSpecialTween.CalculatorBank].PlayForward();
			break;
		}
	}

	public bool Open()
	{
		// Clears any Clear or Fix result left from an earlier use, then returns the result of
		// base.Open.
		pressBtn = eBankColculatorPressBtn.None;

		if( base.Open( 0 ) == true )
		{
			return true;
		}

		return false;
	}

	public bool Close()
	{
		pressBtn = eBankColculatorPressBtn.None;
		return base.Close( 0 );
	}

	public void Press0Btn()
	{
		SetNumDispMoney( 0 );
	}

	public void Press1Btn()
	{
		SetNumDispMoney( 1 );
	}

	public void Press2Btn()
	{
		SetNumDispMoney( 2 );
	}

	public void Press3Btn()
	{
		SetNumDispMoney( 3 );
	}

	public void Press4Btn()
	{
		SetNumDispMoney( 4 );
	}

	public void Press5Btn()
	{
		SetNumDispMoney( 5 );
	}

	public void Press6Btn()
	{
		SetNumDispMoney( 6 );
	}

	public void Press7Btn()
	{
		SetNumDispMoney( 7 );
	}

	public void Press8Btn()
	{
		SetNumDispMoney( 8 );
	}

	public void Press9Btn()
	{
		SetNumDispMoney( 9 );
	}

	public void PressBackBtn()
	{
		// Drops the last digit: 1234 becomes 123, and 0 stays 0.
		SetDispMoney( mDispMoney / 10 );
	}

	public void PressClearBtn()
	{
		// Only records the press; the amount is not reset inside this class.
		pressBtn = eBankColculatorPressBtn.Clear;
	}

	public void PressAllBtn()
	{
		// 数字変更
		switch( mBankMode )
		{
		case eBankMode.Deposit:

			// 持ち金(最高値)
			int num = user_param.GetPartyMoney();
			if( mDispMoney > mCarryMoney )
			{
				num = mCarryMoney;
			}
			SetDispMoney( num );

			// Deposit example: with a bank balance of 99,999,000 and party gold of 5,000, the
			// amount is first set to 5,000. The sum then exceeds 99,999,999, so the amount becomes
			// 999, which is the room left in the bank.
			if( IsOverMoney() == true )
			{
				num = LIMMIT_MONEY - mDispBankMoney;
			}

			SetDispMoney( num );

			break;
		case eBankMode.Withdraw:

			// 預け金(最高値)
			num = dq_main.SaveData.UserData.BankMoney;
			if( mDispMoney > mDispBankMoney )
			{
				mDispMoney = mDispBankMoney;
			}
			// Withdraw fills in the current saved bank balance, which SetDispMoney then clamps.
			SetDispMoney( num );
			break;
		}
	}

	public void PressFixBtn()
	{
		pressBtn = eBankColculatorPressBtn.Fix;
	}

	public eBankColculatorPressBtn PressBtn
	{
		get{ return pressBtn; }
	}

	public int GetDispMoney()
	{
		return mDispMoney;
	}

	public void SetDispMoney( int dm )
	{
		mDispMoney = dm;

		// 表示のリミット
		if( mDispMoney < 0 )
		{
			mDispMoney = 0;
		}
		if( mDispMoney > LIMMIT_MONEY )
		{
			mDispMoney = LIMMIT_MONEY;
		}

		// 数字再設定
		SetTagValue( GetPrefabChildTextLabel( (int)eChild.SetUpGold, (int)eChildGoldText.GoldPoint ), 1, mDispMoney, true );

		// ゴールド更新
		GoldCheckUpdate();
	}

	public void SetNumDispMoney( int num )
	{
		// A digit is appended only while the amount is at most 9,999,999. For example, 9,999,999
		// followed by a 9 gives 99,999,999, while at 10,000,000 any digit is ignored, so the int
		// never overflows.
		if( mDispMoney <= LIMMIT_MONEY / 10 )	// 桁あふれの前に止める
		{
			SetDispMoney( mDispMoney * 10 + num );
		}
	}

	/// <summary>
	/// Deposit tests the amount plus the bank snapshot, and withdraw tests the amount plus the
	/// carried gold; each is checked against the cap.
	/// </summary>
	public bool IsOverMoney()
	{
		bool flg = false;
		if( mBankMode == eBankMode.Deposit &&
				mDispMoney + mDispBankMoney > LIMMIT_MONEY
				)
		{
			flg = true;
		}
		else if( mBankMode == eBankMode.Withdraw &&
				mDispMoney + mCarryMoney > LIMMIT_MONEY
				)
		{
			flg = true;
		}

		return flg;
	}

	/* ラベル設定情報取得 */
	private UILabel GetPrefabChildTextLabel( int child_lno, int text_lno )
	{
		return windowPrefabTag.prefabChildList[child_lno].textList[text_lno];
	}

	private void GoldCheckUpdate()
	{
		bool minusOn = IsMinusOn();
		bool fixOn = IsFixOn();

		// Clear and Back show only while the amount is above zero, and Fix shows only when IsFixOn
		// allows it.
		EnableObject( GetInvoke( (int)eInvoke.ClearBtn ).gameObject, minusOn );
		EnableObject( GetInvoke( (int)eInvoke.BackBtn ).gameObject, minusOn );

		EnableObject( GetInvoke( (int)eInvoke.FixBtn ).gameObject, fixOn );

		// Once another digit no longer fits, the digit buttons play the disabled-button sound
		// instead.
		SystemSeCall.SystemSeId seId = ( IsNumOn() == true )? SystemSeCall.SystemSeId.SHOP_CALC_NUM: SystemSeCall.SystemSeId.DISABLE_BUTTON;

		int setInvokeIdx;
		// Relies on btn_0 through btn_9 being consecutive values in eInvoke.
		for( setInvokeIdx = (int)eInvoke.btn_0; setInvokeIdx <= (int)eInvoke.btn_9; ++setInvokeIdx ){
			UIButtonSound sound = windowPrefabTag.setInvokeList[setInvokeIdx].gameObject.GetComponent<UIButtonSound>();

			sound.seId = seId;
		}

		// Any change to the amount cancels a pending Clear or Fix press.
		pressBtn = eBankColculatorPressBtn.None;
	}

	private bool IsMinusOn()
	{
		if( mDispMoney > 0 )
		{
			return true;
		}

		return false;
	}

	private bool IsFixOn()
	{
		bool flg = true;
		switch( mBankMode )
		{
		case eBankMode.Deposit:
			// Deposit example: with 500 carried and an empty bank, 600 fails because it is more
			// than the party carries, and 500 passes. An amount of 0 is not rejected here.
			if( mDispMoney > LIMMIT_MONEY || mDispMoney > mCarryMoney || mDispMoney + mDispBankMoney > LIMMIT_MONEY )
			{
				flg = false;
			}
			break;
		case eBankMode.Withdraw:
			// Withdraw is checked only against the bank snapshot; the carrying cap is tested
			// separately by IsOverMoney.
			if( mDispMoney > LIMMIT_MONEY || mDispMoney > mDispBankMoney )
			{
				flg = false;
			}
			break;
		}

		return flg;
	}

	public bool IsNumOn()
	{
		// Uses the same threshold as SetNumDispMoney and is true while one more digit still fits.
		if( mDispMoney <= LIMMIT_MONEY / 10 )
		{
			return true;
		}

		return false;
	}
}
