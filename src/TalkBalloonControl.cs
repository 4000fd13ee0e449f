/*
 * Drives up to eight field speech balloons, one per mParam slot, each with four window variants
 * from BalloonManager; targetObject is the variant in use. Callers take a free slot with
 * GetBalloonIndex, set its type and visibility, and feed distance ranks through UpdateNearNo.
 * Update then highlights the next balloon by player distance. A press records the slot, locks
 * balloon input and runs the slot's delegate after a short delay.
 */
using System;
using UnityEngine;


/**
 * 「話す」系のフキダシを制御するスクリプト
 */
public class TalkBalloonControl : MonoBehaviour
{
	[HideInInspector] public TalkBalloonWindow targetObjectTalkNormal;
	[HideInInspector] public TalkBalloonWindow targetObjectTalkActive;
	[HideInInspector] public TalkBalloonWindow targetObjectOther;
	[HideInInspector] public TalkBalloonWindow targetObjectOtherActive;

	/// <summary>
	/// Slot of the last recorded press; Update uses it to choose which delegate to call, and
	/// GetPosition() reads it.
	/// </summary>
	[HideInInspector] public int pressIndex { get; private set; }	// 押されたフキダシのINDEX


	/**
	 * バルーンが５つ以上出た場合に処理が曖昧になるのでそれを防止する為のスクリプト内からしか参照できない保存スロット
	 */
	public class SaveParam
	{
		public bool touchFlag;	// タッチされているかどうか
	}

	public float vibrateTime  = 0.1f;
	public float vibrateWidth = 8;
	public float vibrateSpeed = 720;

	/// <summary>
	/// Seconds between a press and its delegate call. For example, at 30 fps each frame adds about
	/// 0.033, so the delegate fires on the fifth frame (0.167) rather than the fourth (0.133).
	/// </summary>
	private const float CALL_DELAY_TIME = 0.15f;
	private class Param
	{
		public TalkBalloonWindow targetObjectTalkNormal;
		public TalkBalloonWindow targetObjectTalkActive;
		public TalkBalloonWindow targetObjectOther;
		public TalkBalloonWindow targetObjectOtherActive;
		public bool displayFlag;	// 表示されているかどうか
		public BalloonType balloonType;
		public BalloonPtn balloonPtn;
		public TalkBalloonWindow targetObject;
		public BalloonPressDelegate pressDelegate;
		/// <summary>
		/// Distance rank from the player. GetNextIndex sorts on it, and rank 0 combined with
		/// isNearestTouched marks the slot as touched.
		/// </summary>
		public int playerNearNo;	// 距離情報：主人公から
		public int cameraNearNo;	// 距離情報：カメラを中心
		public bool touchFlag;		// タッチされたかどうか
		/// <summary>
		/// When false, the slot is never picked as the highlight candidate and SettingWindowScale
		/// leaves its tween alone.
		/// </summary>
		public bool anyTouchReactionFlag;	// フロントのバルーンを連続でタッチして制御する場合にタッチによる反応のする・しないのフラグ
	}
	private struct sSortInfo
	{
		public int index;
		public int playerNearNo;
	}
	private Param[] mParam = new Param[8];
	/// <summary>
	/// Set by a manual press and cleared once the delegate runs. While it is set, further presses
	/// are not recorded and the highlight pass is skipped.
	/// </summary>
	private bool isCallDelegate;
	private float callDelayTime;
	/// <summary>
	/// Rank of the last recorded press; GetNextIndex's second pass uses it to prefer balloons
	/// farther away.
	/// </summary>
	private int pressPlayerNearNo;
	/// <summary>
	/// Set by any UpdateNearNo call and cleared by PressFromAnyTouch, so highlighting pauses after
	/// an automatic press until distances are updated again.
	/// </summary>
	private bool isUpdateNearNo;
	private int nextIndex;
	private bool isNearestTouched;
	/// <summary>
	/// Mirrors LockBalloon and UnlockBalloon on this instance; EnableDisplay reads it to release
	/// the lock when the pressed balloon is hidden.
	/// </summary>
	private bool isLocked;

	private void Awake()
	{
		// 設定格納AREAを事前に確保
		for (int i = 0; i < mParam.Length; i++) {
			mParam[i] = new Param();
		}

		isCallDelegate = false;
		isNearestTouched = false;
		isUpdateNearNo = false;
		nextIndex = -1;

	}


	private void Start()
	{
		// 構成の初期化
		StopAction();

		// テーブルの設定
		for (int i = 0; i < mParam.Length; i++) {
			mParam[i].displayFlag = false;
			mParam[i].touchFlag = false;
			mParam[i].anyTouchReactionFlag = true;
			mParam[i].playerNearNo = 8;
			// 状態遷移Objectの参照をとってくる
			mParam[i].targetObjectTalkNormal = BalloonManager.Get().targetSet[i].target[1].GetComponent<TalkBalloonWindow>();
			mParam[i].targetObjectTalkActive = BalloonManager.Get().targetSet[i].target[0].GetComponent<TalkBalloonWindow>();
			mParam[i].targetObjectOther = BalloonManager.Get().targetSet[i].target[2].GetComponent<TalkBalloonWindow>();
			mParam[i].targetObjectOtherActive = BalloonManager.Get().targetSet[i].target[3].GetComponent<TalkBalloonWindow>();
			mParam[i].targetObject = mParam[i].targetObjectTalkNormal;

			// 状態遷移Objectに登録しておく
			string setMethodName = "Press" + i;
			// The button invoke calls a method by this name, so a tap on slot i reaches Press0,
			// Press1 and so on, which forward to Press(i).
			mParam[i].targetObjectTalkNormal.invokeInf[0].invoke = setMethodName;
			mParam[i].targetObjectTalkActive.invokeInf[0].invoke = setMethodName;
			mParam[i].targetObjectOther.invokeInf[0].invoke = setMethodName;
			mParam[i].targetObjectOtherActive.invokeInf[0].invoke = setMethodName;
		}
	}


	private void Update()
	{
		if (isCallDelegate) {
			// The wait is timed with GameDeltaFrame's delta, so it follows that game clock.
			callDelayTime += GameDeltaFrame.GetDeltaTime();
			// The flag is cleared once the wait is over, whether or not a delegate is set.
			if (callDelayTime >= CALL_DELAY_TIME) {
				if (mParam[pressIndex].pressDelegate != null) {
					mParam[pressIndex].pressDelegate();
				}
				isCallDelegate = false;
			}
		}

		// Highlighting runs only after the delegate wait is over and once UpdateNearNo has been
		// called.
		if (!isCallDelegate && isUpdateNearNo) {
			ProcNextWindowScale();
		}
	}


	public void Reset(bool is_nearest_touched = false)
	{
		for (int i = 0; i < mParam.Length; i++) {
			// Only the talk and other variants lose their scale tween; the active variants are
			// left as they are.
			mParam[i].touchFlag = false;
			mParam[i].targetObjectTalkNormal.SetEnableTweenScale(false);
			mParam[i].targetObjectOther.SetEnableTweenScale(false);
		}
		this.isNearestTouched = is_nearest_touched;
		nextIndex = -1;
	}


	// フキダシのINDEXを取得
	public int GetBalloonIndex(int player_near_no = -1, int camera_near_no = -1)
	{
		int i = -1;
		// Takes the first slot whose displayFlag is clear. displayFlag is not set here, so a
		// second call before EnableDisplay(true) returns the same slot.
		for (i = 0; i < mParam.Length; i++) {
			if (mParam[i].displayFlag) {
				continue;
			}
			break;
		}

		// 設定SLOTへ格納
		mParam[i].playerNearNo = player_near_no;
		mParam[i].cameraNearNo = camera_near_no;
		mParam[i].touchFlag = false;

		SettingWindow(i);

		return i;
	}


	// 距離情報を更新
	public bool UpdateNearNo(int index, int player_near_no, int camera_near_no)
	{
		bool f = false;
		// This is set before the range check, so even a call with a bad index turns on the
		// highlight pass.
		isUpdateNearNo = true;

		// INDEX番号が範囲外の場合は処理をしない
		if (index < 0 || index >= mParam.Length) {
			return f;
		}

		// 距離情報が変更されていれば更新する
		if (mParam[index].playerNearNo != player_near_no || mParam[index].cameraNearNo != camera_near_no) {
			mParam[index].playerNearNo = player_near_no;
			mParam[index].cameraNearNo = camera_near_no;
			SettingWindow(index);
		}

		// タッチされたかどうかプレイヤーに一番近い物をタッチさせると他のバルーンも連動してタッチする
		if (isNearestTouched && player_near_no == 0) {
			mParam[index].touchFlag = true;
		}

		f = true;


		return f;
	}


	// ウィンドウパラメータの設定
	private void SettingWindow(int index)
	{
		// 奥行きの設定
		mParam[index].targetObjectTalkNormal.SetColliderPosZ(mParam[index].cameraNearNo);
		mParam[index].targetObjectTalkActive.SetColliderPosZ(mParam[index].cameraNearNo);
		mParam[index].targetObjectOther.SetColliderPosZ(mParam[index].cameraNearNo);
		mParam[index].targetObjectOtherActive.SetColliderPosZ(mParam[index].cameraNearNo);
		// Each variant gets its sprite depth relative to the base window of the same type and
		// pattern: the talk and other windows use pattern A, the active ones pattern B.
		mParam[index].targetObjectTalkNormal.SetUISpriteDepth(mParam[index].cameraNearNo, GetBaseWindow(BalloonType.Talk, BalloonPtn.A));
		mParam[index].targetObjectTalkActive.SetUISpriteDepth(mParam[index].cameraNearNo, GetBaseWindow(BalloonType.Talk, BalloonPtn.B));
		mParam[index].targetObjectOther.SetUISpriteDepth(mParam[index].cameraNearNo, GetBaseWindow(BalloonType.Other, BalloonPtn.A));
		mParam[index].targetObjectOtherActive.SetUISpriteDepth(mParam[index].cameraNearNo, GetBaseWindow(BalloonType.Other, BalloonPtn.B));
	}


	private TalkBalloonWindow GetBaseWindow(BalloonType type, BalloonPtn ptn)
	{
		TalkBalloonWindow w = null;
		switch (type) {
		case BalloonType.Talk:
			if (ptn == BalloonPtn.A) {
				w = targetObjectTalkNormal;
			} else if (ptn == BalloonPtn.B) {
				w = targetObjectTalkActive;
			}
			break;
		case BalloonType.Other:
			if (ptn == BalloonPtn.A) {
				w = targetObjectOther;
			} else if (ptn == BalloonPtn.B) {
				w = targetObjectOtherActive;
			}
			break;
		}
		return w;
	}


	private void ProcNextWindowScale()
	{
		// A candidate is kept until it leaves the any-touch screen area; its tween is then turned
		// off before a new candidate is picked.
		if (nextIndex == -1) {
			nextIndex = GetNextIndex();
		} else if (!BalloonManager.Get().IsBalloonInScreenAnyTouch(nextIndex)) {
			SettingWindowScale(nextIndex, false);
			nextIndex = GetNextIndex();
		}

		// オートスケール終了してたら大きくする
		if (nextIndex != -1 && !mParam[nextIndex].targetObject.IsEnableTweenScale()) {
			SettingWindowScale(nextIndex, true);
		}
	}


	private int GetNextIndex()
	{
		int res = -1;
		if (BalloonManager.Get().GetBalloonInScreenNum() >= 1) {
			sSortInfo[] sortInfo = new sSortInfo[mParam.Length];
			for (int i = 0; i < mParam.Length; i++) {
				sortInfo[i].index = i;
				sortInfo[i].playerNearNo = mParam[i].playerNearNo;
			}

			// Sorts slots by player rank, nearest first. Array.Sort is unstable, so slots with
			// equal ranks may come out in either order.
			Array.Sort(
				sortInfo,
				delegate(sSortInfo a, sSortInfo b) {
					return a.playerNearNo > b.playerNearNo ? +1
							: a.playerNearNo < b.playerNearNo ? -1
							: 0;
				}
			);

			// j runs from 0 to 24 while i wraps at 8, scanning the sorted list three times. Pass
			// one skips touched balloons. Pass two allows touched ones, but only beyond the last
			// pressed rank. Pass three takes the nearest eligible balloon. Example: with ranks 0,
			// 1 and 2 all touched, a last press at rank 1 gives rank 2, and a last press at rank 2
			// wraps back to rank 0.
			for (int i = 0, j = 0; j <= mParam.Length * 3; i++, j++) {
				if (i >= sortInfo.Length) {
					i = 0;
				}
				if (!mParam[sortInfo[i].index].displayFlag) {
					continue;
				}
				if (!mParam[sortInfo[i].index].anyTouchReactionFlag) {
					continue;
				}
				if (!BalloonManager.Get().IsBalloonInScreenAnyTouch(sortInfo[i].index)) {
					continue;
				}
				if (mParam[sortInfo[i].index].touchFlag && j < mParam.Length) {
					continue;
				}
				if (j >= mParam.Length && j < mParam.Length * 2 && sortInfo[i].playerNearNo <= pressPlayerNearNo) {
					continue;
				}
				res = sortInfo[i].index;
				break;
			}
		}
		return res;
	}

	private void SettingWindowScale(int index, bool enable)
	{
		// Pattern B windows and non-reactive balloons never get the scale tween.
		if (mParam[index].anyTouchReactionFlag && mParam[index].balloonPtn != BalloonPtn.B) {
			mParam[index].targetObject.SetEnableTweenScale(enable);
		}
	}


	/**
	 * フキダシの表示状態を返す
	 */
	public bool IsDisplay(int index)
	{
		return mParam[index].displayFlag;
	}


	/**
	 * フキダシが表示されているならば
	 */
	public bool IsActive()
	{
		bool res = false;
		for (int i = 0; i < mParam.Length; i++) {
			if (mParam[i].targetObject != null && mParam[i].targetObject.gameObject.activeInHierarchy) {
				res = true;
				break;
			}
		}
		return res;
	}


	public bool IsAnyTouchOk(int index)
	{
		return mParam[index].anyTouchReactionFlag;
	}


	// 押下された際に呼ばれるフキダシでの無名デリゲートを登録しておく
	public void SetPressDelegate(BalloonPressDelegate dFunc, int index)
	{
		mParam[index].pressDelegate = dFunc;
	}

	private void Press()
	{
	}


	// 各フキダシが押された時に呼ばれる機能
	public void Press(int index, bool fromAuto = false)
	{
		UIDebug.Log("Press() index=" + index);
		// While a delegate is pending, a new press does not replace the recorded slot, but its
		// tween and collider are still turned off below.
		if (!isCallDelegate) {
			pressIndex = index;
			pressPlayerNearNo = mParam[index].playerNearNo;
			mParam[index].touchFlag = true;
			// An automatic press records the slot and its rank but starts no delegate timer.
			if (!fromAuto) {
				isCallDelegate = true;
				callDelayTime = 0;
			}
		}
		mParam[index].targetObject.SetEnableTweenScale(false);
		mParam[index].targetObject.EnableCollider(false);

		// Every press, whether recorded or not, locks balloon input through
		// FieldGUIManager.GUIBalloon.
		FieldGUIManager.GUIBalloon.LockBalloon();
	}

	private void Press0() { Press(0); }
	private void Press1() { Press(1); }
	private void Press2() { Press(2); }
	private void Press3() { Press(3); }
	private void Press4() { Press(4); }
	private void Press5() { Press(5); }
	private void Press6() { Press(6); }
	private void Press7() { Press(7); }
	private void Press8() { Press(8); }
	private void Press9() { Press(9); }
	private void Press10() { Press(10); }
	private void Press11() { Press(11); }
	private void Press12() { Press(12); }
	private void Press13() { Press(13); }
	private void Press14() { Press(14); }
	private void Press15() { Press(15); }

	private void PressFromAnyTouch()
	{
		UIDebug.Log("Balloon:PressFromAnyTouch()");
		// Acts only on the highlighted slot, and only when no delegate is pending and the slot is
		// still inside the any-touch area.
		if (nextIndex != -1 && !isCallDelegate) {
			if (BalloonManager.Get().IsBalloonInScreenAnyTouch(nextIndex)) {
				mParam[nextIndex].targetObject.PlayClickAnimation();
				GUISound.PlaySystemSe(SystemSeCall.SystemSeId.SY_OK);
				Press(nextIndex);
				// Press has already started the delegate timer as a manual press. Clearing
				// isUpdateNearNo pauses highlighting until UpdateNearNo runs again.
				isUpdateNearNo = false;
				nextIndex = -1;
			}
		}
	}


	// フキダシの位置を更新
	public void SetPosition(Vector3 touch_gui_pos, int index)
	{
		Vector3 posWk = mParam[index].targetObject.transform.position;
		posWk.x = touch_gui_pos.x;
		posWk.y = touch_gui_pos.y;
		mParam[index].targetObject.transform.position = posWk;
	}


	// フキダシの位置を取得
	public Vector3 GetPosition()
	{
		return GetPosition(pressIndex);
	}


	public Vector3 GetPosition(int index)
	{
		return mParam[index].targetObject.transform.position;
	}


	/**
	 * 表示ウィンドウの切り替え
	 */
	public void SetDisplayType(BalloonType type, int index, bool is_any_touch_reaction = true)
	{
		// Hides the current variant, then switches to the pattern-A window of the given type and
		// resets the stored pattern to A.
		mParam[index].targetObject.gameObject.SetActive(false);
		mParam[index].targetObject = null;

		switch (type) {
		case BalloonType.Talk:
			mParam[index].targetObject = mParam[index].targetObjectTalkNormal;
			break;
		case BalloonType.Other:
			mParam[index].targetObject = mParam[index].targetObjectOther;
			break;
		}
		mParam[index].targetObject.gameObject.SetActive(true);

		// 設定格納
		mParam[index].balloonType = type;
		mParam[index].balloonPtn = BalloonPtn.A;
		mParam[index].anyTouchReactionFlag = is_any_touch_reaction;
	}


	// 表示状態を切り替え
	public void EnableDisplay(bool on, int index, bool isQuick=false)
	{
		// Repeated calls with the same state return early, so fades and the unlock run only on a
		// change.
		if (mParam[index].displayFlag == on) {
			return;
		} else {
			if (!on && pressIndex == index && isLocked)
				FieldGUIManager.GUIBalloon.UnlockBalloon();
		}

		mParam[index].displayFlag = on;

		// アクティブで非表示風にしてcolliderで判定を取っているので親のActiveを操作するのは間違い
		mParam[index].targetObject.gameObject.SetActive(true);

		if (mParam[index].displayFlag) {
			switch (mParam[index].balloonType) {
			case BalloonType.Talk:
				SetControlStateInChildren(mParam[index].targetObject, mParam[index].targetObjectTalkActive, true, false, isQuick);
				break;
			case BalloonType.Other:
				SetControlStateInChildrenOther(mParam[index].targetObject, mParam[index].targetObjectOtherActive, true, false);
				break;
			}
		} else {
			switch (mParam[index].balloonType) {
			case BalloonType.Talk:
				SetControlStateInChildren(mParam[index].targetObject, mParam[index].targetObjectTalkActive, false, false, isQuick);
				break;
			case BalloonType.Other:
				SetControlStateInChildrenOther(mParam[index].targetObject, mParam[index].targetObjectOtherActive, false, false);
				break;
			}
		}
		// The collider follows displayFlag, so a hidden balloon stops taking taps.
		mParam[index].targetObject.EnableCollider(mParam[index].displayFlag);
		if (!on && index == nextIndex) {
			UIDebug.Log("nextIndex=" + nextIndex);
			SettingWindowScale(nextIndex, false);
			nextIndex = -1;
		}
	}


	// 構成の管理(動いている間はバルーンを動かしてるのでアクション中は中身を動かす必要がある。その処理)
	public void StartAction()
	{
		// コール状態の取得
		for (int index = 0; index < mParam.Length; index++) {
			// Only talk balloons switch: to the active variant here, and back to the normal one in
			// StopAction. Other balloons keep their window.
			switch (mParam[index].balloonType) {
			case BalloonType.Talk:
				ChangeTalkObject(mParam[index].targetObjectTalkActive, index);
				break;
			default:
				continue;
			}
		}
	}


	public void StopAction()
	{
		// コール状態の取得
		for (int index = 0; index < mParam.Length; index++) {
			switch (mParam[index].balloonType) {
			case BalloonType.Talk:
				ChangeTalkObject(mParam[index].targetObjectTalkNormal, index);
				break;
			default:
				continue;
			}
		}
	}


	/**
	 * 斜めフキダシの構成設定
	 */
	public bool ChangeBalloonPtn(BalloonPtn ptn, int index)
	{
		bool f = false;
		switch (mParam[index].balloonType) {
		case BalloonType.Talk:
			if (ptn == BalloonPtn.A) {
				f = ChangeTalkObject(mParam[index].targetObjectTalkNormal, index);
			} else if (ptn == BalloonPtn.B) {
				f = ChangeTalkObject(mParam[index].targetObjectTalkActive, index);
			}
			break;
		case BalloonType.Other:
			if (ptn == BalloonPtn.A) {
				f = ChangeTalkObject(mParam[index].targetObjectOther, index);
			} else if (ptn == BalloonPtn.B) {
				f = ChangeTalkObject(mParam[index].targetObjectOtherActive, index);
			}
			break;
		}
		// The pattern is stored even when the variant was already current, so the return value
		// only tells whether a swap happened.
		mParam[index].balloonPtn = ptn;

		return f;
	}


	private bool ChangeTalkObject(TalkBalloonWindow setObject, int index)
	{
		bool f;



		// A swap copies the old window's local position, shows the new variant with transitions
		// suppressed, enables its collider, then deactivates the old one. Returns false without
		// changes when setObject is already current.
		if (mParam[index].targetObject != setObject) {

			setObject.gameObject.transform.localPosition = mParam[index].targetObject.gameObject.transform.localPosition;
			setObject.gameObject.SetActive(true);

			switch (mParam[index].balloonType) {
			case BalloonType.Talk:
				SetControlStateInChildren(setObject, mParam[index].targetObjectTalkActive, true, true);
				break;
			case BalloonType.Other:
				SetControlStateInChildrenOther(setObject, mParam[index].targetObjectOtherActive, true, true);
				break;
			}

			setObject.EnableCollider(true);


			// アクティブで非表示風にしてcolliderで判定を取っているので親のActiveを操作するのは間違い
			mParam[index].targetObject.gameObject.SetActive(false);

			mParam[index].targetObject = setObject;

			f = true;
		} else {
			f = false;
		}

		return f;
	}


	// 非表示切り替え時のトランジション状態が変更されたので対応
	private void SetControlStateInChildren(
		TalkBalloonWindow balloonObj,
		TalkBalloonWindow objActive,
		bool display,
		bool suppressTransitions,
		bool isQuick = false)
	{
		// With transitions allowed, the active variant uses SetFadeDisplayActive and any other
		// variant uses SetFadeDisplay with isQuick. With transitions suppressed, only showing the
		// active variant is applied, so a swap onto a normal variant gets no fade call.
		if (!suppressTransitions) {
			if (display) {
				if (balloonObj == objActive) {
					balloonObj.SetFadeDisplayActive(true);
				} else {
					balloonObj.SetFadeDisplay(true, isQuick);
				}
			} else {
				if (balloonObj == objActive) {
					balloonObj.SetFadeDisplayActive(false);
				} else {
					balloonObj.SetFadeDisplay(false, isQuick);
				}
			}
		} else if (display && balloonObj == objActive) {
			balloonObj.SetFadeDisplayActive(true);
		}
	}


	private void SetControlStateInChildrenOther(
		TalkBalloonWindow balloonObj,
		TalkBalloonWindow objActive,
		bool display,
		bool suppressTransitions
		)
	{
		if (!suppressTransitions) {
			if (display) {
				if (balloonObj == objActive) {
					balloonObj.SetFadeDisplayOtherActive(true);
				} else {
					balloonObj.SetFadeDisplay(true, false);
				}
			} else {
				if (balloonObj == objActive) {
					balloonObj.SetFadeDisplayOtherActive(false);
				} else {
					balloonObj.SetFadeDisplay(false, false);
				}
			}
		} else if (display && balloonObj == objActive) {
			balloonObj.SetFadeDisplayOtherActive(true);
		}
	}



	// 表示データの保存
	public void SaveSaveParam(ref SaveParam[] buf)
	{
		// Copies touchFlag for the first min(buf.Length, 8) slots; with a buffer of 10, entries 8
		// and 9 are left untouched. Each copied entry must already be allocated.
		if (buf != null) {
			// 指定のバッファへ格納
			for (int i = 0; i < buf.Length; i++) {
				// バルーンを出せる上限まで
				if (i >= mParam.Length) {
					continue;
				}

				// データの格納
				buf[i].touchFlag = mParam[i].touchFlag;
			}
		}
	}


	// 表示データの復帰
	public void RestoreSaveParam(ref SaveParam[] buf)
	{
		if (buf != null) {
			// バッファから設定へ格納
			for (int i = 0; i < buf.Length; i++) {
				// バルーンを出せる上限まで
				if (i >= mParam.Length) {
					continue;
				}

				// データの格納
				mParam[i].touchFlag = buf[i].touchFlag;
			}
		}
	}

	public void ResetForPartyTalk()
	{
		Reset(false);
	}

	public void LockBalloon()
	{
		UICamera.SystemLockInput(UICamera.SystemBlock.TouchBalloon);
		isLocked = true;
		Debug.Log("LockBalloon");
	}
	public void UnlockBalloon()
	{
		UICamera.SystemUnlockInput(UICamera.SystemBlock.TouchBalloon);
		isLocked = false;
		Debug.Log("UnlockBalloon");
	}
}
