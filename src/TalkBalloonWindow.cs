// One talk balloon over a character on the field: its collider, its pulsing scale tween, its
// fade in and out, and the draw order and touch order by distance from the camera.
using UnityEngine;

public class TalkBalloonWindow : GUIWindow
{
	private const int	NEAR_NO_MAX = 8;			// バルーンの数
	private const int	DEPTH_STEP = 10;			// 距離順1つあたりの深度
	private const float	COLLIDER_Z_STEP = 1.0f;		// 距離順1つあたりのコライダーの奥行き

	private UISprite[]	mSprites;
	private int[]		mBaseDepth;

	protected override void Awake()
	{
		base.Awake();
		mSprites = GetComponentsInChildren<UISprite>(true);
		mBaseDepth = new int[mSprites.Length];
		for (int i = 0; i < mSprites.Length; i++) {
			mBaseDepth[i] = mSprites[i].depth;
		}
	}

	// a tap on its collider calls its slot's press (TalkBalloonControl.Start names it)
	void OnClick()
	{
		UIButtonInvoke.PlayButtonInvokeInf(invokeInf[0]);
	}

	public void EnableCollider(bool enable)
	{
		Collider col = GetComponent<Collider>();
		if (col != null) {
			col.enabled = enable;
		}
	}

	public bool IsEnableTweenScale()
	{
		TweenScale tween = GetComponent<TweenScale>();
		return tween != null && tween.enabled;
	}

	// 拡縮の点滅（止めるときは元の大きさに戻す）
	public void SetEnableTweenScale(bool enable)
	{
		TweenScale tween = GetComponent<TweenScale>();
		if (tween == null) {
			return;
		}
		if (enable) {
			tween.Play(true);
		} else {
			tween.enabled = false;
			tween.Reset();
		}
	}

	// 押したときの拡縮
	public void PlayClickAnimation()
	{
		TweenScale tween = GetComponent<TweenScale>();
		if (tween != null) {
			tween.Reset();
			tween.Play(true);
		}
	}

	// 近いものほど手前で当たる
	public void SetColliderPosZ(int near_no)
	{
		BoxCollider col = GetComponent<BoxCollider>();
		if (col != null) {
			Vector3 center = col.center;
			center.z = near_no * COLLIDER_Z_STEP;
			col.center = center;
		}
	}

	// 近いものほど手前に描く（深度は基準のバルーンから）
	public void SetUISpriteDepth(int near_no, TalkBalloonWindow base_window)
	{
		for (int i = 0; i < mSprites.Length && i < base_window.mBaseDepth.Length; i++) {
			mSprites[i].depth = base_window.mBaseDepth[i] + (NEAR_NO_MAX - near_no) * DEPTH_STEP;
		}
	}

	// フェードで出し入れする（isQuickはすぐに）
	public void SetFadeDisplay(bool display, bool isQuick)
	{
		TweenColor tween = GetComponent<TweenColor>();
		if (tween == null) {
			SetAlpha(display ? 1f : 0f);
		} else if (isQuick) {
			tween.PlayImmediate(display);
		} else {
			tween.Play(display);
		}
	}

	// アクティブなバルーンはすぐに出し入れする
	public void SetFadeDisplayActive(bool display)
	{
		SetFadeDisplay(display, true);
	}

	public void SetFadeDisplayOtherActive(bool display)
	{
		SetFadeDisplay(display, true);
	}

	private void SetAlpha(float alpha)
	{
		foreach (UISprite sprite in mSprites) {
			Color c = sprite.color;
			c.a = alpha;
			sprite.color = c;
		}
	}
}
