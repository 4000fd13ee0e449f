/*
 * Drives a pop-up dialog whose layout switches between OK, yes/no, loading and top button sets.
 * Init must run first, because it binds the buttons and creates the message formatter and the
 * slider that the setters use. Open and Close play the window tween and keep IsMove true until the
 * tween calls MoveFinishCallback by name. Clicks only store a value in PressBtn, which the owner
 * polls, so the owner clears it before waiting for a choice.
 */
using UnityEngine;

public class iDownloadWindow : GUIWindow
{
	public enum ePressBtn
	{
		None = 0,
		CommonOK,
		CommonYes,
		CommonNo,
		CommonTopInput,
		CommonTopGet,
	}
	
	// 動作に関する変数はここに
	private ePressBtn m_pressBtn;
	private bool	openFlg;
	private bool	moveFlg;
	
	/// <summary>
	/// Written by the button callbacks and read by the owner each frame; it keeps the last press
	/// until it is cleared.
	/// </summary>
	public ePressBtn PressBtn
	{
		get	{ return m_pressBtn; }
		set	{ m_pressBtn = value; }
	}

	public iDownloadWindow()	: base()
	{
		openFlg = false;
		moveFlg = false;
	}
	
	/// <summary>
	/// Values restart at zero per group because the Text, Tween, Invoke and GameObject entries
	/// index separate lists of the common window tag.
	/// </summary>
	private enum eCommonListIndex
	{
		Text_Message = 0,
		Text_BtnOK,
		Text_BtnYes,
		Text_BtnNo,
		Text_NowLoading,
		Text_None,
		Text_BtnTopInput,
		Text_BtnTopGet,
		
		Tween_In_BtnOK = 0,
		Tween_In_BtnYesNo,
		Tween_In_NowLoading,
		Tween_In_BtnTop,
		
		Invoke_BtnOK = 0,
		Invoke_BtnYes,
		Invoke_BtnNo,
		Invoke_None,
		Invoke_BtnTopInput,
		Invoke_BtnTopGet,
		
		GameObject_ProgressBarLoad = 0,
	};
	
	/// <summary>
	/// OK through Top equal the Tween_In_* indices, which SetTypeCommonWindow relies on; None
	/// matches no tween.
	/// </summary>
	public enum eCommonWindowType
	{
		None = -1,
		OK = 0,
		YesNo,
		Load,
		Top,
	};

	public override void Init()
	{
		CMessage msg = LabelMsgDic.GetMessage( GetTagCommonWindow().textList[(int)eCommonListIndex.Text_Message] );
		msg.SetBuff( TalkMsgManager.GetMsgData() );

		//呼び出し関数
		UIButtonInvoke.SetInvokeParameter( GetTagCommonWindow().setInvokeList[(int)eCommonListIndex.Invoke_BtnOK],       this, "PressCommonOK", 0.0f );
		// Buttons reach these methods through name strings, so renaming a Press method breaks its
		// binding.
		UIButtonInvoke.SetInvokeParameter( GetTagCommonWindow().setInvokeList[(int)eCommonListIndex.Invoke_BtnYes],      this, "PressCommonYes", 0.0f );
		UIButtonInvoke.SetInvokeParameter( GetTagCommonWindow().setInvokeList[(int)eCommonListIndex.Invoke_BtnNo],       this, "PressCommonNo", 0.0f );
		UIButtonInvoke.SetInvokeParameter( GetTagCommonWindow().setInvokeList[(int)eCommonListIndex.Invoke_BtnTopInput], this, "PressCommonTopInput", 0.0f );
		UIButtonInvoke.SetInvokeParameter( GetTagCommonWindow().setInvokeList[(int)eCommonListIndex.Invoke_BtnTopGet],   this, "PressCommonTopGet", 0.0f );

		PrefabChildTag tag = GetTagCommonWindow();
		// Slot 0 is GameObject_ProgressBarLoad, and SetProgressBar depends on this slider.
		mpUISlider = tag.otherGameObjectList[0].GetComponent<UISlider>();
		
		mMsgCtrl = new TempMessageControl();
		mMsg = new CMessage(mMsgCtrl);
	}
	
	private enum eListIndex
	{
		Tween_In_CommonWindow = 0,
		
		GameObject_BlackBG = 0,

		Child_CommonWindow = 0,
	};

	public bool Open()
	{
		PressBtn = ePressBtn.None;
		bool ret = false;
		// A second Open on a window that is already open plays nothing and returns false; Close
		// behaves the same way on a closed window.
		if( !openFlg ){
			moveFlg = true;
			// moveFlg stays true until the tween's finish callback clears it, and callers read it
			// through IsMove.
			MoveWindowAndFinished( true, gameObject, "MoveFinishCallback", (int)eListIndex.Tween_In_CommonWindow );
			openFlg = true;
			ret = true;
		}
		else {
			ret = false;
		}
		return ret;
	}
	
	public bool Close()
	{
		PressBtn = ePressBtn.None;
		bool ret = false;
		if( openFlg ){
			moveFlg = true;
			MoveWindowAndFinished( false, gameObject, "MoveFinishCallback", (int)eListIndex.Tween_In_CommonWindow );
			openFlg = false;
			ret = true;
		}
		else {
			ret = false;
		}
		return ret;
	}
	
	public void Destroy()
	{
		DestroyInstanceDelay();
		// After this mMsg is null, so SetText shows raw text and the tag setters do nothing.
		IsCreateWindow = false;
		mMsgCtrl = null;
		mMsg = null;
	}
	
	
	//ウインドウが開ききったらtransitionIDで呼ばれる関数
	private void MoveFinishCallback()
	{
		moveFlg = false;
	}
	
	//動く
	public virtual void MoveWindowAndFinished( bool sw, GameObject callTarget, string callMethod, int twn_list_id )
	{
		// The finish callback is attached before playing; true plays the tween forward and false
		// plays it in reverse.
		SetPrefabTagTweenWhinished( twn_list_id, callTarget, callMethod );
		windowPrefabTag.tweenList[twn_list_id].Play( sw );
	}
	
	public bool IsMove
	{
		get { return moveFlg; }
	}


	//入力
	public void PressCommonOK()
	{
		PressBtn = ePressBtn.CommonOK;
	}
	
	public void PressCommonYes()
	{
		PressBtn = ePressBtn.CommonYes;
	}
	
	public void PressCommonNo()
	{
		PressBtn = ePressBtn.CommonNo;
	}
	
	public void PressCommonTopInput()
	{
		PressBtn = ePressBtn.CommonTopInput;
	}
	
	public void PressCommonTopGet()
	{
		PressBtn = ePressBtn.CommonTopGet;
	}

	public void ClearPressBtn()
	{
		PressBtn = ePressBtn.None;
	}

	public void SetText( int msgNo )
	{
	}
	
	public void SetText( string msg )
	{
		UILabel label = GetTagCommonWindow().textList[(int)eCommonListIndex.Text_Message];
		// With a formatter, MakeMesWin expands the text and the first line of the control's output
		// replaces it.
		if(mMsg != null) {
			mMsg.MakeMesWin(msg);
			msg = mMsgCtrl.Text[0];
			UIDebug.Log(msg);
		}
		label.text = msg;
	}

	public void SetTagStr( int no, string str ) {
		if(mMsg != null) {
			mMsg.SetStr(no, str);
		}
	}
	
	public void SetTagVal( int no, int val ) {
		if(mMsg != null) {
			mMsg.SetValue(no, val, 0);
		}
	}
	
	public void SetProgressBar( long progress, long total )
	{
		float rate = GUIUtility.CalcRate( progress, total );
		mpUISlider.sliderValue = rate;
	}
	
	public void SetProgressBarLabel( string text )
	{
		PrefabChildTag tag = GetTagCommonWindow();
		tag.textList[(int)eCommonListIndex.Text_NowLoading].text = text;
	}
	public void SetTextBtnOK( string text )
	{
		PrefabChildTag tag = GetTagCommonWindow();
		tag.textList[(int)eCommonListIndex.Text_BtnOK].text = text;
	}
	public void SetTextBtnYes( string text )
	{
		PrefabChildTag tag = GetTagCommonWindow();
		tag.textList[(int)eCommonListIndex.Text_BtnYes].text = text;
	}
	public void SetTextBtnNo( string text )
	{
		PrefabChildTag tag = GetTagCommonWindow();
		tag.textList[(int)eCommonListIndex.Text_BtnNo].text = text;
	}


	public void SetFont( UIFont font )
	{
		PrefabChildTag tag = GetTagCommonWindow();
		// Sets the replacement on the message label's font asset instead of swapping the label's
		// font.
		tag.textList[(int)eCommonListIndex.Text_Message].font.replacement = font;
	}

	public void SetTypeCommonWindow( eCommonWindowType type )
	{
		PrefabChildTag tag = GetTagCommonWindow();
		
		// For example, type YesNo (1) plays tween 1 forward and the rest backward immediately;
		// None (-1) plays every tween backward.
		for( int i=0; i<tag.tweenList.Length; i++ ){
			if( i == (int)type ){
				tag.tweenList[i].PlayImmediate( true );
			}
			else {
				tag.tweenList[i].PlayImmediate( false );
			}
		}
	}

	

	//ウィンドウの選択肢タグを率先して得たければこのメソッドを呼びます
	public PrefabChildTag GetTagCommonWindow()
	{
		// Child 0 holds every text, tween, invoke and slider list this class indexes.
		return windowPrefabTag.prefabChildList[ (int)eListIndex.Child_CommonWindow ];
	}
	
	private UISlider mpUISlider;
	private TempMessageControl mMsgCtrl;
	private CMessage mMsg;
}
