// The logos shown before the title: the maker's logo, then the engine's logo, each a tween that
// a tap on the skip button finishes at once.
using UnityEngine;

public class iDaltalorLogoWindow : ShopDelayWindow
{
	public enum ePressBtn
	{
		None,
		PressSkipBtn,
	}

	private enum eListIndex
	{
		Tween_MakerLogo = 0,
		Tween_UnityLogo = 1,
		/// <summary>
		/// Invoke_Skip shares the value 0 with Tween_MakerLogo because it indexes setInvokeList,
		/// not tweenList.
		/// </summary>
		Invoke_Skip = 0,
	}

	private ePressBtn	pressBtn;		//!< 押したボタン情報
	private bool		isTweenEnd;		//!< 再生中のロゴのTweenが終わったか
	private UITweener	playTween;		//!< 再生中のロゴ

	public override void Init()
	{
		// The skip button calls PressSkipBtn by name with no delay, and the caller reads PressBtn
		// and clears it with PressBtnClear.
		UIButtonInvoke.SetInvokeParameter(windowPrefabTag.setInvokeList[(int)eListIndex.Invoke_Skip], this, "PressSkipBtn", 0.0f);
	}

	public override bool Open(int move_no = 0)
	{
		// This is cleared before base.Open, so a skip from an earlier showing does not carry over,
		// even if opening fails.
		pressBtn = ePressBtn.None;
		if (!base.Open(move_no)) {
			return false;
		}
		TweenPlayLogo((int)eListIndex.Tween_MakerLogo);		// メーカーロゴ
		return true;
	}

	public ePressBtn PressBtn {
		get { return pressBtn; }
	}

	public void PressSkipBtn()
	{
		pressBtn = ePressBtn.PressSkipBtn;
	}

	public void PressBtnClear()
	{
		pressBtn = ePressBtn.None;
	}

	public void SetEnableCollider(bool enable)
	{
		EnableObjectCollider(windowPrefabTag.setInvokeList[(int)eListIndex.Invoke_Skip].gameObject, enable);
	}

	public bool IsTweenEnd()
	{
		return isTweenEnd;
	}

	public void TweenPlayUnityLogo()
	{
		TweenPlayLogo((int)eListIndex.Tween_UnityLogo);
	}

	public void LogoSkip()
	{
		// Acts on whichever tween TweenPlayLogo started last, just as UnityLogoSkip does.
		playTween.PlayImmediate(true);
	}

	public void UnityLogoSkip()
	{
		playTween.PlayImmediate(true);
	}

	private void TweenPlayLogo(int index)
	{
		isTweenEnd = false;
		playTween = windowPrefabTag.tweenList[index];
		// The finish callback is sent by name to this object, so TweenLogoEndCallBack sets
		// isTweenEnd when this logo ends, and Reset makes a replay start from the beginning.
		playTween.eventReceiver = gameObject;
		playTween.callWhenFinished = "TweenLogoEndCallBack";
		playTween.Reset();
		playTween.Play(true);
	}

	/// ロゴのTween終了.
	private void TweenLogoEndCallBack()
	{
		isTweenEnd = true;
	}
}
