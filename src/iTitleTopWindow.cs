/*
 * Drives the title screen window. Init binds eight menu buttons to press handlers by method name
 * and swaps in a language-specific logo and atlas, and PostCreate lays out two button labels and
 * starts with the title objects hidden. Open plays the title sequence, whose white fade-in and
 * fade-out tweens report back through named callbacks that set the two fade flags; PressStartBtn
 * is ignored until the fade-out flag is set. Each press handler only records the button in
 * pressBtn, which the caller polls through PressBtn and clears with PressBtnClear. For three
 * languages an extra atlas is requested by LoadLocalizeData, polled with IsLoadedLocalizeData,
 * used by Init and released when the window is destroyed.
 */
using UnityEngine;


public class iTitleTopWindow : ShopDelayWindow
{
	// ========================================================================	//
	// 定数.																	//

	public enum eChildListIndex{
		/// <summary>
		/// Values repeat across groups because each group indexes a different list of a
		/// PrefabChildTag: Text_ entries index textList, Tween_ entries tweenList and Invoke_
		/// entries setInvokeList, so the number 3 means the fourth label, the DQPortal tween or the
		/// fourth button depending on the list it is used with.
		/// </summary>
		Text_Label1 = 0,	//!<
		Text_Label2 = 1,	//!<
		Text_Label3 = 2,	//!<
		Text_Label4 = 3,	//!<
		Text_Label5 = 4,	//!<
		Text_Label6 = 5,	//!<
		Text_Label7 = 6,	//!<
		Tween_Buttons = 0,
		Tween_Retry = 1,
		Tween_Caution = 2,
		Tween_DQPortal = 3,
		Invoke_btn_02_1 = 0,
		Invoke_btn_02_2 = 1,
		Invoke_btn_02_3 = 2,
		Invoke_btn_02_4 = 3,
		Invoke_btn_02_5 = 4,
		Invoke_btn_02_6 = 5,
		Invoke_btn_02_7 = 6,
		Invoke_btn_02_8 = 7,
	}
	private enum eChildListScale{
		Sprite_Title_logo = 0,
	}
	private enum eChildListScaleStart{
		Sprite_TapToStart_logo = 0,
	}

	/// <summary>
	/// Same scheme for the window's own lists: Text_ indexes textList, Tween_ tweenList, Invoke_
	/// setInvokeList, Child_ prefabChildList and TweenSpecial_ tweenSpecialPlayList. The order from
	/// Tween_title_logo to Tween_BG_wmapB matters because SetActiveVarious loops over that numeric
	/// range.
	/// </summary>
	private enum eListIndex{
		Text_CopyRight = 0,
		Tween_title_logo = 0,
		Tween_TaptoStart = 1,
		Tween_CopyRight = 2,
		Tween_BG_WhiteFadeIn = 3,
		Tween_BG_wmapA = 4,
		Tween_BG_wmapB = 5,
		Tween_BG_WhiteFadeOut = 6,
		Tween_CopyRightNew = 7,
		Invoke_TaptoStart = 0,
		Child_Top_Buttons = 0,
		Child_Scale = 1,
		Child_Scale_Start = 2,
		TweenSpecial_Element0 = 0,
		TweenSpecial_Element1 = 1,
		TweenSpecial_Element2 = 2,
		TweenSpecial_Element3 = 3,
	}
	/// <summary>
	/// Positions inside the delayPlayTweenList of the TweenDelayPlay at TweenSpecial_Element2;
	/// TweenPlayMenu plays only the buttons entry.
	/// </summary>
	private enum eTweenDelayPlayListIndex{
		TSElm1_title_logo = 0,
		TSElm1_btns = 1,
	}

	/// <summary>
	/// Positions inside the delayPlayTweenList of the title sequence at TweenSpecial_Element3;
	/// TweenPlayTitle hooks two of them and TweenResetTitle walks all eight.
	/// </summary>
	private enum eTweenDelayTitleListIndex{
		TweenColor_logo = 0,
		TweenScale_logo = 1,
		TweenColor_bg_white = 2,
		TweenColor_bg_whiteFadeOut = 3,
		TweenColor_bg_wmapA = 4,
		TweenColor_bg_wmapB = 5,
		TweenColor_tap_start = 6,
		TweenColor_copyright = 7,
	}







	// ========================================================================	//
	// 変数.//
	private eTitlePressBtn	pressBtn;		//!< 押したボタン情報
	/// <summary>
	/// Set by TweenWhiteFadeInCallBack and cleared each time TweenPlayTitle plays forward.
	/// </summary>
	private bool			isTweenWhiteFadeEnd;	//!< タイトルアニメの白フェードが終わったか.
	public bool IsTweenWhiteFadeEnd{
		get{
			return isTweenWhiteFadeEnd;
		}
	}

	/// <summary>
	/// Set by TweenWhiteFadeOutCallBack and cleared by TweenPlayTitle; PressStartBtn ignores taps
	/// while it is false.
	/// </summary>
	private bool			isTweenWhiteFadeOutEnd;	//!< タイトルアニメの白フェードアウトが終わったか.
	public bool IsTweenWhiteFadeOutEnd{
		get{
			return isTweenWhiteFadeOutEnd;
		}
	}

	/// <summary>
	/// TapToStart object's local scale captured in PostCreate and restored by SetDisplayTapStart;
	/// before PostCreate runs it still holds Vector3.zero, which would shrink the object to
	/// nothing.
	/// </summary>
	private Vector3			mTaptoStartScale;

	// ========================================================================	//
	// 処理.	//

	//------------------------------------------------------------------------//
	// 言語ごとに異なるアセットの用意ここから.				//

	private static readonly string KAN_ATLAS_PATH = "NGUI/title_kan_Atlas";
	private static readonly string HAN_ATLAS_PATH = "NGUI/title_han_Atlas";
	private static readonly string KOR_ATLAS_PATH = "NGUI/title_kor_Atlas";
	/// <summary>
	/// Guards LoadLocalizeData so the atlas is requested once; UnloadLocalizeData releases only
	/// while it is set and clears it again.
	/// </summary>
	private bool m_bCallLoadLocalizeData = false;


	// 言語ごとに異なるアセットの用意ここまで.				//
	//------------------------------------------------------------------------//


	public override void Init()
	{
		// Invokeの登録.	 				//
		PrefabChildTag prefabChildTag = windowPrefabTag.prefabChildList[(int)eListIndex.Child_Top_Buttons];
		// Each button calls the named handler on this component through UIButtonInvoke with zero
		// delay; the names are plain strings, so they must match the public Press methods below
		// and a rename is not caught at compile time.
		UIButtonInvoke.SetInvokeParameter(prefabChildTag.setInvokeList[(int)eChildListIndex.Invoke_btn_02_1], this, "PressBeginInterruptBtn", 0.0f);
		UIButtonInvoke.SetInvokeParameter(prefabChildTag.setInvokeList[(int)eChildListIndex.Invoke_btn_02_2], this, "PressAdventureContinueBtn", 0.0f);
		UIButtonInvoke.SetInvokeParameter(prefabChildTag.setInvokeList[(int)eChildListIndex.Invoke_btn_02_3], this, "PressBeginAutoSavedataBtn", 0.0f);
		UIButtonInvoke.SetInvokeParameter(prefabChildTag.setInvokeList[(int)eChildListIndex.Invoke_btn_02_4], this, "PressVolumeSettingsBtn", 0.0f);
		UIButtonInvoke.SetInvokeParameter(prefabChildTag.setInvokeList[(int)eChildListIndex.Invoke_btn_02_5], this, "PressCommunicationBtn", 0.0f);
		UIButtonInvoke.SetInvokeParameter(prefabChildTag.setInvokeList[(int)eChildListIndex.Invoke_btn_02_6], this, "PressLicenseBtn", 0.0f);
		UIButtonInvoke.SetInvokeParameter(prefabChildTag.setInvokeList[(int)eChildListIndex.Invoke_btn_02_7], this, "PressDQPortalBtn", 0.0f);
		UIButtonInvoke.SetInvokeParameter(prefabChildTag.setInvokeList[(int)eChildListIndex.Invoke_btn_02_8], this, "PressAttentionBtn", 0.0f);
		
		UISprite sprite0 = windowPrefabTag.prefabChildList[(int)eListIndex.Child_Scale].spriteList[(int)eChildListScale.Sprite_Title_logo];
		UISprite sprite1 = windowPrefabTag.prefabChildList[(int)eListIndex.Child_Scale_Start].spriteList[(int)eChildListScaleStart.Sprite_TapToStart_logo];
		UISprite sprite2 = ((TweenSprite)windowPrefabTag.tweenList[(int)eListIndex.Tween_CopyRightNew]).gameObject.GetComponent<UISprite>();

		// Japanese, English and French only change the logo sprite name inside the prefab's own
		// atlas; simplified Chinese, traditional Chinese and Korean also move all three sprites
		// onto an atlas fetched through NGUIResource, the one LoadLocalizeData requests and
		// IsLoadedLocalizeData checks. Any other language keeps the prefab's sprite name.
		switch( lang_func.GetLanguageCode()){
		case eDQ_LANG_CODE.LANG_NIPPON:			// 日本語.
			sprite0.spriteName = "_title_logo_j";
			break;
		case eDQ_LANG_CODE.LANG_USA:			// 英語.
			sprite0.spriteName = "_title_logo_e";
			break;
		case eDQ_LANG_CODE.LANG_FRA:			// フランス語.
			sprite0.spriteName = "_title_logo_f";
			break;
		case eDQ_LANG_CODE.LANG_KAN:			// （簡体字）中国語．
			{
				UIAtlas atlas = NGUIResource.Instance.GetPrefabResource(KAN_ATLAS_PATH).GetComponent<UIAtlas>();
				sprite0.atlas = atlas;
				sprite1.atlas = atlas;
				sprite2.atlas = atlas;
			}
			sprite0.spriteName = "_title_logo_kan";
			break;
		case eDQ_LANG_CODE.LANG_HAN:			// （繁体字）中国語．
			{
				UIAtlas atlas = NGUIResource.Instance.GetPrefabResource(HAN_ATLAS_PATH).GetComponent<UIAtlas>();
				sprite0.atlas = atlas;
				sprite1.atlas = atlas;
				sprite2.atlas = atlas;
			}
			sprite0.spriteName = "_title_logo_han";
			break;
		case eDQ_LANG_CODE.LANG_KOR:			// （韓国語）.
			{
				UIAtlas atlas = NGUIResource.Instance.GetPrefabResource(KOR_ATLAS_PATH).GetComponent<UIAtlas>();
				sprite0.atlas = atlas;
				sprite1.atlas = atlas;
				sprite2.atlas = atlas;
			}
			sprite0.spriteName = "_title_logo_kor";
			break;
		}
	}

	/// <summary>
	/// Calls the base version first, then lays out the fourth and fifth top buttons, stores the
	/// TapToStart scale and leaves the tap target and title objects inactive until Open.
	/// </summary>
	protected override void PostCreate()
	{
		base.PostCreate();

		// メッセージボードのアイコン位置調整.	//
		PrefabChildTag prefabChildTag = windowPrefabTag.prefabChildList[(int)eListIndex.Child_Top_Buttons];
		// The fourth and fifth buttons (volume settings and communication) have their icon sprites
		// hidden; their labels switch to icon free position mode and are rebuilt with ReCreateText
		// after the mode change.
		GameObject sound_icon = prefabChildTag.setInvokeList[(int)eChildListIndex.Invoke_btn_02_4].gameObject;
		UISprite sound_icon_sprite = sound_icon.transform.FindChild( "Sprite (_sound)").GetComponent<UISprite>();
		sound_icon_sprite.enabled = false;
		GameObject alapha_icon = prefabChildTag.setInvokeList[(int)eChildListIndex.Invoke_btn_02_5].gameObject;
		UISprite alapha_icon_sprite = alapha_icon.transform.FindChild( "Sprite (_crown)").GetComponent<UISprite>();
		alapha_icon_sprite.enabled = false;

		UILabel label_sound = prefabChildTag.textList[(int)eChildListIndex.Text_Label4];
		CMessage msg_sound = LabelMsgDic.GetMessage(label_sound);
		msg_sound.IsIconFreePosMode = true;
		ReCreateText(label_sound);
		UILabel label_alpha = prefabChildTag.textList[(int)eChildListIndex.Text_Label5];
		CMessage msg_alpha = LabelMsgDic.GetMessage(label_alpha);
		msg_alpha.IsIconFreePosMode = true;
		ReCreateText(label_alpha);

		// Labels are moved to the button's centre, keeping their z, and given a centred pivot.
		label_sound.transform.localPosition = new Vector3( 0, 0, label_sound.transform.localPosition.z );
		label_sound.pivot = UIWidget.Pivot.Center;
		label_alpha.transform.localPosition = new Vector3( 0, 0, label_alpha.transform.localPosition.z );
		label_alpha.pivot = UIWidget.Pivot.Center;

		// メッセージボードに足りない分で幅調整.	//
		label_sound.lineWidth += (int)sound_icon_sprite.transform.localScale.x;
		label_alpha.lineWidth += (int)alapha_icon_sprite.transform.localScale.x;

		// TapToStartボタン取得.		//
		GameObject obj = windowPrefabTag.tweenList[(int)eListIndex.Tween_TaptoStart].gameObject;
		mTaptoStartScale = obj.transform.localScale;

 		// Starts with the tap target unclickable and all title objects, the top buttons included,
 		// inactive; Open reactivates the title objects but not the buttons.
 		SetEnableTapStart(false);
		SetActiveVarious(false);
	}

	//------------------------------------------------------------------------//

	public bool Open()
	{
		// Clears any pending press; only when the base Open(0) succeeds are the title objects
		// activated, the top buttons left inactive, and the title sequence started.
		pressBtn = eTitlePressBtn.None;
		if( Open(0) ){
			SetActiveVarious(true, false);
			TweenPlayTitle(true);	// タイトルアニメ.
			return true;
		}
		return false;
	}
	public bool Close()
	{
		// Clears any pending press and returns the base Close(0) result without touching tweens.
		pressBtn = eTitlePressBtn.None;
		bool ret = Close(0);
		return ret;
	}

//------------------------------------------------------------------------//
//	ボタン制御																//
//------------------------------------------------------------------------//

	public void PressStartBtn()
	{
		// Taps before the white fade-out callback has fired are ignored; after a valid tap the
		// collider is disabled so a second tap cannot arrive before the caller reads PressBtn.
		if (!IsTweenWhiteFadeOutEnd)
		{
			return;
		}

		pressBtn = eTitlePressBtn.TaptoStart;
		SetEnableTapStart(false);
	}

	/// <summary>
	/// Each handler below only overwrites pressBtn, so if several presses arrive before the caller
	/// polls PressBtn only the last one is seen.
	/// </summary>
	public void PressBeginInterruptBtn()	// 中断データから始める.
	{
		pressBtn = eTitlePressBtn.BeginInterrupt;
	}
	public void PressAdventureContinueBtn()	// 冒険を続ける.
	{
		pressBtn = eTitlePressBtn.AdventureContinue;
	}
	public void PressBeginAutoSavedataBtn()	// オートセーブデータから始める.
	{
		pressBtn = eTitlePressBtn.BeginAutoSavedata;
	}
	public void PressVolumeSettingsBtn()	// 音量設定.
	{
		pressBtn = eTitlePressBtn.VolumeSettings;
	}
	public void PressCommunicationBtn()	// 通信.
	{
		pressBtn = eTitlePressBtn.Communication;
	}
	public void PressLicenseBtn()				// ライセンス.
	{
		pressBtn = eTitlePressBtn.Lincense;
	}
	public void PressDQPortalBtn()		// ドラクエポータル.
	{
		pressBtn = eTitlePressBtn.DQPortal;
	}
	public void PressAttentionBtn()		// 注意事項.
	{
		pressBtn = eTitlePressBtn.Attention;
	}
	//------------------------------------------------------------------------//
	public eTitlePressBtn PressBtn{
		get{
			return pressBtn;
		}
	}
	/// <summary>
	/// Callers clear after handling a press; Open and Close also reset it.
	/// </summary>
	public void PressBtnClear()
	{
		pressBtn = eTitlePressBtn.None;
	}

	//------------------------------------------------------------------------//
	//	タイトル	
	//------------------------------------------------------------------------//
	
	public void TweenPlayTitle(bool enable)
	{
		// The entry at TweenSpecial_Element3 is expected to be a TweenDelayPlay, since its
		// delayPlayTweenList is read below.
		TweenDelayPlay tween = windowPrefabTag.tweenSpecialPlayList[(int)eListIndex.TweenSpecial_Element3] as TweenDelayPlay;		// タイトルシーン１.
		if( enable ){
			tween.PlayForward();	// エフェクト設定.
			SetEnableTapStart(false);
			// Flags are cleared before the callbacks are hooked, so they can only be set again by
			// the run just started; the receiver object and method name route each tween's finish
			// to the callbacks below.
			isTweenWhiteFadeEnd = false;
			TweenColor colTween = (TweenColor)tween.delayPlayTweenList[(int)eTweenDelayTitleListIndex.TweenColor_bg_white].tween;
			colTween.eventReceiver = gameObject;
			colTween.callWhenFinished = "TweenWhiteFadeInCallBack";

			isTweenWhiteFadeOutEnd = false;
			colTween = (TweenColor)tween.delayPlayTweenList[(int)eTweenDelayTitleListIndex.TweenColor_bg_whiteFadeOut].tween;
			colTween.eventReceiver = gameObject;
			colTween.callWhenFinished = "TweenWhiteFadeOutCallBack";
		}
		else
		{
			// Reverse playback leaves both flags and the hooked callbacks as they were.
			tween.PlayReverse();
		}
	}

	/// 白のタイトルアニメフェードイン終了.
	private void TweenWhiteFadeInCallBack()
	{
		// BGアニメーションを有効にする
		SetEnableBGAnimation(true);
		// The world map background animations start only once the white has fully faded in.
		isTweenWhiteFadeEnd = true;
	}

	/// 白のタイトルアニメフェードアウト終了.
	private void TweenWhiteFadeOutCallBack()
	{
		isTweenWhiteFadeOutEnd = true;
	}

	private void SetEnableBGAnimation( bool enable )
	{
		// Either background may lack an Animation component; a missing one is skipped.
		Animation bga = ((TweenSprite)windowPrefabTag.tweenList[(int)eListIndex.Tween_BG_wmapA]).gameObject.GetComponent<Animation>();
		if( bga != null ){
			bga.enabled = enable;
		}
		bga = ((TweenSprite)windowPrefabTag.tweenList[(int)eListIndex.Tween_BG_wmapB]).gameObject.GetComponent<Animation>();
		if( bga != null ){
			bga.enabled = enable;
		}
	}
	public void TweenResetTitle()
	{
		// Stops the background animation and calls PlayImmediate(false) on all eight title tweens
		// in the order listed; the fade flags are not touched here, only TweenPlayTitle clears
		// them.
		SetEnableBGAnimation(false);

		TweenDelayPlay tween = windowPrefabTag.tweenSpecialPlayList[(int)eListIndex.TweenSpecial_Element3] as TweenDelayPlay;		// タイトルシーン１.
		tween.delayPlayTweenList[(int)eTweenDelayTitleListIndex.TweenColor_logo].tween.PlayImmediate(false);
		tween.delayPlayTweenList[(int)eTweenDelayTitleListIndex.TweenScale_logo].tween.PlayImmediate(false);
		tween.delayPlayTweenList[(int)eTweenDelayTitleListIndex.TweenColor_bg_whiteFadeOut].tween.PlayImmediate(false);
		tween.delayPlayTweenList[(int)eTweenDelayTitleListIndex.TweenColor_bg_white].tween.PlayImmediate(false);
		tween.delayPlayTweenList[(int)eTweenDelayTitleListIndex.TweenColor_bg_wmapA].tween.PlayImmediate(false);
		tween.delayPlayTweenList[(int)eTweenDelayTitleListIndex.TweenColor_bg_wmapB].tween.PlayImmediate(false);
		tween.delayPlayTweenList[(int)eTweenDelayTitleListIndex.TweenColor_tap_start].tween.PlayImmediate(false);
		tween.delayPlayTweenList[(int)eTweenDelayTitleListIndex.TweenColor_copyright].tween.PlayImmediate(false);
	}

//------------------------------------------------------------------------//
//	TapToStart																//
//------------------------------------------------------------------------//
	
	// TapToStartボタンの押下制限.
	public void SetEnableTapStart( bool enable ){
		// Only the collider is switched, so the sprite stays visible while taps are blocked.
		GameObject obj = windowPrefabTag.tweenList[(int)eListIndex.Tween_TaptoStart].gameObject;	// TapToStart取得.
		EnableObjectCollider( obj, enable );
	}

	public void SetDisplayTapStart( bool display ){
		GameObject obj = windowPrefabTag.tweenList[(int)eListIndex.Tween_TaptoStart].gameObject;	// TapToStart取得.
		TweenColor color = obj.GetComponent<TweenColor>();
		// Showing or hiding toggles both the colour tween and the sprite, resets the tween and
		// restores the scale captured in PostCreate, undoing any scale change made while it was
		// shown.
		color.enabled = display;
		color.Reset();
		UISprite sprite = obj.GetComponent<UISprite>();
		sprite.enabled = display;
		obj.transform.localScale = mTaptoStartScale;
	}
	// タップ開始ボタン再生.
	public void TweenPlayTapStart( bool enable )
	{
		// Top buttons are activated whether playing forward or in reverse; forward also plays the
		// DQPortal tween on the button group, runs TweenSpecial_Element1 forward and blocks
		// further taps on TapToStart.
		SetActiveTopButtons(true);
		if( enable ){
			PrefabChildTag prefabChildTag = windowPrefabTag.prefabChildList[(int)eListIndex.Child_Top_Buttons];
			prefabChildTag.tweenList[(int)eChildListIndex.Tween_DQPortal].Play(true);
			windowPrefabTag.tweenSpecialPlayList[(int)eListIndex.TweenSpecial_Element1].PlayForward();
			SetEnableTapStart(false);
		}
		else{
			windowPrefabTag.tweenSpecialPlayList[(int)eListIndex.TweenSpecial_Element1].PlayReverse();
		}
	}

	// ボタンを表示します.
	public void TweenPlayMenu( bool enable )
	{
		// ボタンを表示.
		TweenDelayPlay td = windowPrefabTag.tweenSpecialPlayList[(int)eListIndex.TweenSpecial_Element2] as TweenDelayPlay;		// シーン１(起動画面) - ボタン押下.
		// The Unity null check skips the call when the entry is not a TweenDelayPlay; only the
		// buttons sub-tween is played, whereas TweenPlayTitleMenu runs the whole Element2
		// sequence.
		if( td ){
			td.delayPlayTweenList[(int)eTweenDelayPlayListIndex.TSElm1_btns].tween.Play( enable );	// ボタン揃いました.
		}
	}

	public void TweenPlayTitleMenu( bool enable )
	{
		// ロゴ表示.
		if( enable ){
			windowPrefabTag.tweenSpecialPlayList[(int)eListIndex.TweenSpecial_Element2].PlayForward();
		}
		else{
			windowPrefabTag.tweenSpecialPlayList[(int)eListIndex.TweenSpecial_Element2].PlayReverse();
		}
	}

//------------------------------------------------------------------------//
//	ボタン.																//
//------------------------------------------------------------------------//
	public void SetTopButtonEnable( int id, bool enable )
	{
		// id is zero-based from the first button, so id 3 selects the volume settings button; ids
		// 0 to 7 cover the eight buttons bound in Init.
		int invokeIndex = (int)eChildListIndex.Invoke_btn_02_1 + id;
		PrefabChildTag prefabChildTag = windowPrefabTag.prefabChildList[(int)eListIndex.Child_Top_Buttons];
		GameObject obj = prefabChildTag.setInvokeList[invokeIndex].gameObject;
		// Colour and collider get the same flag, so the button's look and its tap handling stay in
		// step.
		EnableObjectColor( obj, enable, null );
		EnableObjectCollider( obj, enable );
	}

	public void SetTopButtonActive( int id, bool enable )
	{
		int invokeIndex = (int)eChildListIndex.Invoke_btn_02_1 + id;
		PrefabChildTag prefabChildTag = windowPrefabTag.prefabChildList[(int)eListIndex.Child_Top_Buttons];
		GameObject obj = prefabChildTag.setInvokeList[invokeIndex].gameObject;
		// Unlike SetTopButtonEnable, this activates or deactivates the whole button object.
		obj.SetActive( enable );
	}

	//------------------------------------------------------------------------//
	/**
	 *	様々有効化.
	 *	@param enable 有効化するかどうか.
	 *	@param is_top_button ボタンのSetActiveも行うかどうか.
	 */
	public void SetActiveVarious( bool enable, bool is_top_button = true )
	{
		// Open passes false here so the buttons stay inactive while the title plays.
		if (is_top_button)
		{
			SetActiveTopButtons(enable);
		}

		for( int i=(int)eListIndex.Tween_title_logo; i<=(int)eListIndex.Tween_BG_wmapB; ++i ){
			GameObject obj = windowPrefabTag.tweenList[i].gameObject;
			GUIUtility.SetActiveRecursively( obj, enable );
		}
	}

	protected void SetActiveTopButtons( bool enable )
	{
		GameObject obj = windowPrefabTag.prefabChildList[(int)eListIndex.Child_Top_Buttons].gameObject;
		GUIUtility.SetActiveRecursively( obj, enable );
	}

//------------------------------------------------------------------------//
//	言語ごとに異なるアセットの用意ここから.	//
//------------------------------------------------------------------------//

	/**
	 *	ローカライズデータ読み込み.
	 */
	public void LoadLocalizeData()
	{
		// The flag is set for every language, even those with nothing to load, so later calls do
		// nothing until UnloadLocalizeData clears it.
		if (false == m_bCallLoadLocalizeData)
		{
			m_bCallLoadLocalizeData = true;
			switch( lang_func.GetLanguageCode()){
			case eDQ_LANG_CODE.LANG_KAN:			// （簡体字中国語）.
				NGUIResource.Instance.Load(NGUIResource.LoadType.AssetBundle, KAN_ATLAS_PATH);
				break;
			case eDQ_LANG_CODE.LANG_HAN:			// （中国語）.
				NGUIResource.Instance.Load(NGUIResource.LoadType.AssetBundle, HAN_ATLAS_PATH);
				break;
			case eDQ_LANG_CODE.LANG_KOR:			// （韓国語）.
				NGUIResource.Instance.Load(NGUIResource.LoadType.AssetBundle, KOR_ATLAS_PATH);
				break;
			}
		}
	}

	/**
	 * ローカライズデータ読み込み完了しているか.
	 */
	public bool IsLoadedLocalizeData()
	{
		bool ret = false;

		switch( lang_func.GetLanguageCode() ) {
		case eDQ_LANG_CODE.LANG_KAN:			// （簡体字中国語）.
			ret = NGUIResource.Instance.IsLoaded(KAN_ATLAS_PATH);
			break;
		case eDQ_LANG_CODE.LANG_HAN:			// （中国語）.
			ret = NGUIResource.Instance.IsLoaded(HAN_ATLAS_PATH);
			break;
		case eDQ_LANG_CODE.LANG_KOR:			// （韓国語）.
			ret = NGUIResource.Instance.IsLoaded(KOR_ATLAS_PATH);
			break;
		// Languages without their own atlas count as loaded at once, so a caller polling this
		// never waits for them.
		default :
			ret = true;
			break;
		}

		return ret;
	}

	/**
	 * ローカライズデータ削除.
	 */
	public void UnloadLocalizeData()
	{
		// Releases only what a prior LoadLocalizeData call requested; clearing the flag lets the
		// atlas be requested again.
		if (m_bCallLoadLocalizeData)
		{
			m_bCallLoadLocalizeData = false;
			switch( lang_func.GetLanguageCode() ) {
				case eDQ_LANG_CODE.LANG_KAN:			// （簡体字中国語）.
					NGUIResource.Instance.Unload(KAN_ATLAS_PATH);
					break;
				case eDQ_LANG_CODE.LANG_HAN:			// （中国語）.
					NGUIResource.Instance.Unload(HAN_ATLAS_PATH);
					break;
				case eDQ_LANG_CODE.LANG_KOR:			// （韓国語）.
					NGUIResource.Instance.Unload(KOR_ATLAS_PATH);
					break;
			}
		}
	}


//------------------------------------------------------------------------//
//	言語ごとに異なるアセットの用意ここまで.	//
//------------------------------------------------------------------------//

	protected override void OnDestroyInner()
	{
		// Releases the language atlas before the base class tears down the window.
		UnloadLocalizeData();
		base.OnDestroyInner();
	}
}
