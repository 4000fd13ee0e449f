/*
 * Window that shows the party's gold, or the casino coin count in casino shop mode, as a counter.
 * Open and Close play a tween and set moveFlg until MoveFinishCallback clears it, and openFlg
 * makes a repeated call return false. In auto mode each UpdateInner steps the shown figure one
 * unit toward the live amount. Callers can instead drive a timed linear count with InitDispCount
 * and UpdateDispCount. The label is rewritten only when the shown figure changes.
 */
using UnityEngine;

public class iMoneyWindow : GUIDelayWindow{
	private enum eMoneyWindowText
	{
		GPoint,
		GUnit,
		Label,
	}

	enum ListIndex
	{
		TweenSpecialPlay_Money,
	}

	int dispMoney;
	bool autoFlg;
	bool openFlg;
	bool moveFlg;

	float countSec;
	float countSecBeg;
	float finishCountSec;


	int countBeforeMoney;

	int setTagMoney;

	public iMoneyWindow()
	{
		autoFlg = true;
		openFlg = false;
		moveFlg = false;

		setTagMoney = 0;

		countSec = 0;
		countSecBeg = 0;
		finishCountSec = 0;

		countBeforeMoney = 0;
	}

	protected override void Awake()
	{
		// Seeds the figure with the live amount so the first display does not count up from an
		// arbitrary start.
		dispMoney = GetDispNum();

		base.Awake();
	}

	public override void Init()
	{
		base.Init();

		setTagMoney = 0;
	}

	public bool Open( int move_no = 0 )
	{
		bool ret;


		SetLabelMessageText();


		//カジノ時専用TWEEN
		if( dq_menu.menu_info.mode == DQ_CMD.DQ_CMD_CASINO_SHOP ) {
			TweenDelayPlay	twn = windowPrefabTag.tweenSpecialPlayList[ (int)ListIndex.TweenSpecialPlay_Money] as TweenDelayPlay;

			if( twn != null ){
				twn.PlayForward();
			}
		}


		// When the window is already open, nothing plays and the call returns false. moveFlg stays
		// true until MoveFinishCallback runs.
		if( !openFlg ){
			moveFlg = true;
			MoveWindowAndFinished( true, gameObject, "MoveFinishCallback", move_no	);

			openFlg = true;

			ret = true;
		}else{
			ret = false;
		}

		return ret;
	}

	public void OpenImmediate(){
		SetLabelMessageText();

		//カジノ時専用TWEEN
		if( dq_menu.menu_info.mode == DQ_CMD.DQ_CMD_CASINO_SHOP ) {
			TweenDelayPlay	twn = windowPrefabTag.tweenSpecialPlayList[ (int)ListIndex.TweenSpecialPlay_Money] as TweenDelayPlay;

			if( twn != null ){
				twn.PlayForwardImmediate();
			}
		}


		if( !openFlg ){
			// The override below also sets openFlg and clears moveFlg.
			MoveWindowImmediate( true );

			openFlg = true;
		}
	}

	public bool Close( int move_no = 0 ){

		bool ret;
		if( openFlg ){
			moveFlg = true;

			MoveWindowAndFinished( false, gameObject, "MoveFinishCallback", move_no	);

			openFlg = false;

			ret = true;
		}else{
			ret = false;
		}
		return ret;
	}

	public void CloseImmediate(){
		if( openFlg ){
			MoveWindowImmediate( false );

			openFlg = false;
		}
	}

	public override void MoveWindowImmediate( bool sw ){
		base.MoveWindowImmediate( sw );
		moveFlg = false;
		openFlg = sw;
	}

	public override void MoveWindowAndDestroy(){
		base.MoveWindowAndDestroy();
		moveFlg = false;
		openFlg = false;
	}


	void MoveFinishCallback(){
		moveFlg = false;
	}

	public void MoveWindowAndFinished( bool sw, GameObject callTarget, string callMethod, int twn_list_id	){
		// Registers the named callback on tween twn_list_id before playing it, so the tween's
		// completion can reach MoveFinishCallback.
		SetPrefabTagTweenWhinished( twn_list_id, callTarget, callMethod	);
		windowPrefabTag.tweenList[twn_list_id].Play( sw );
	}

	public void Destroy(){
		TweenFinished();
	}


	// 呼ばれる間隔は初期化の項を参照
	protected override void UpdateInner()
	{
		if( IsCreateWindow && windowPrefabTag != null && IsOpen ){

			// Steps one unit per update: with 100 shown and 103 live, it takes three updates to
			// reach 103.
			if( autoFlg ){
				int next = GetDispNum();
				const int COEFFICIENT = 1;

				if( dispMoney > next ){
					dispMoney -=COEFFICIENT;
				}else if( dispMoney < next ){
					dispMoney +=COEFFICIENT;
				}
			}

			// Avoids rewriting the label when the value is unchanged.
			if( setTagMoney != dispMoney ){
				SetTagValue( windowPrefabTag.textList[(int)eMoneyWindowText.GPoint], 0, dispMoney, true );
				setTagMoney = dispMoney;
			}
		}
	}

	public void InitDispCount( int beforeMoney, float secBeg, float sec ){
		// secBeg is a Time.realtimeSinceStartup timestamp and sec the length in seconds. A sec of
		// 0 makes the count finish on the first update, so the division is never reached.
		Debug.Assert( sec >= 0 );

		countSecBeg = secBeg;
		finishCountSec = sec;

		countBeforeMoney = beforeMoney;
	}

	public void UpdateDispCount(){
		countSec = Time.realtimeSinceStartup - countSecBeg;

		if( IsFinishedDispCount() ){
			dispMoney = GetDispNum();
		}else{
			// Linear interpolation: going from 1000 to 2000 over 2 s, 0.5 s elapsed gives 1000 +
			// (int)(1000 * 0.25) = 1250.
			float perSec = countSec/finishCountSec;

			int next = GetDispNum();
			dispMoney = countBeforeMoney + (int)( (next - countBeforeMoney) * perSec );
		}
	}

	public bool IsFinishedDispCount(){
		bool ret;

		if( countSec >= finishCountSec ){
			ret = true;
		}else{
			ret = false;
		}

		return ret;
	}

	public bool IsFinishedAutoCount(){
		// Returns false whenever auto mode is off, even if the figures match.
		return autoFlg && GetDispNum() == dispMoney;
	}


	public bool IsMove{
		get { return moveFlg; }
	}

	public bool IsOpen{
		get { return openFlg; }
	}

	public bool IsAuto{
		get { return autoFlg; }
	}


	/// <summary>
	/// Returns the previous setting so a caller can restore it.
	/// </summary>
	public bool SetAutoFlg( bool af ){
		bool autoFlgTmp = autoFlg;
		autoFlg = af;
		return autoFlgTmp;
	}


	public int GetDispMoney(){
		return dispMoney;
	}

	public int SetDispMoney( int dm ){
		int oldDispMoney = dispMoney;
		dispMoney = dm;

		return oldDispMoney;
	}

	public int SetDispMoney(){
		return SetDispMoney( GetDispNum() );
	}

	int GetDispNum(){
		int num;
		// Casino shop mode shows the saved coin count, and every other mode shows party gold.
		switch( dq_menu.menu_info.mode ){
		case DQ_CMD.DQ_CMD_CASINO_SHOP:
			num = dq_main.SaveData.CasinoData.Coin;
			break;
		default:
			num = user_param.GetPartyMoney();
			break;
		}
		return num;
	}

	private void SetLabelMessageText()
	//ラベルのメッセージを呼んで、置き換えて、格納
	{
		UILabel tagLabel = windowPrefabTag.textList[(int)eMoneyWindowText.GPoint];

		// Clears the label and loads the common message buffer into it before setting the message
		// id for the current mode.
		SetLabelText( tagLabel, string.Empty );

		LabelMsgDic.GetMessage( tagLabel ).SetBuff( MessageManager.GetCommonMsg() );

		switch ( dq_menu.menu_info.mode ) {
			case DQ_CMD.DQ_CMD_CASINO_SHOP: {
				SetLabelText( tagLabel, 63501 );
			}
			break;
			default: {
				SetLabelText( tagLabel, 61011 );
			}
			break;
		}
	}
}
