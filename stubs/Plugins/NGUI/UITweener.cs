// Stand-in for NGUI's tweens (UITweener, TweenColor, TweenScale, TweenSprite): they advance with
// Time.deltaTime, sample between from and to, and on finishing send callWhenFinished to eventReceiver.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong, PingPong2 }

	public Style style = Style.Once;
	public float duration = 1f;
	public GameObject eventReceiver;
	public string callWhenFinished;

	float mAmountPerDelta = 1f;
	float mFactor;

	public float tweenFactor { get { return mFactor; } }

	float amountPerDelta
	{
		get
		{
			float amount = duration > 0f ? 1f / duration : 1000f;
			return mAmountPerDelta < 0f ? -amount : amount;
		}
	}

	protected virtual void OnEnable() { ChangeEnabled(); }
	protected virtual void OnDisable() { ChangeEnabled(); }

	// Called whenever the tween is switched on or off.
	protected virtual void ChangeEnabled() { }

	protected void SendBlockInputMessage(bool block)
	{
		BroadcastMessage("OnBlockInput", block, SendMessageOptions.DontRequireReceiver);
	}

	void Update()
	{
		mAmountPerDelta = amountPerDelta;
		mFactor += mAmountPerDelta * Time.deltaTime;

		if (style == Style.Loop)
		{
			if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
		}
		else if (style != Style.Once)
		{
			// PingPong and PingPong2 bounce between the ends.
			if (mFactor > 1f) { mFactor = 1f - (mFactor - 1f); mAmountPerDelta = -mAmountPerDelta; }
			else if (mFactor < 0f) { mFactor = -mFactor; mAmountPerDelta = -mAmountPerDelta; }
		}

		if (style == Style.Once && (mFactor > 1f || mFactor < 0f))
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor, true);
			enabled = false;
			Finished();
		}
		else
		{
			Sample(mFactor, false);
		}
	}

	void Finished()
	{
		if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
			eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
	}

	public void Sample(float factor, bool isFinished)
	{
		// The clamped factor goes to OnUpdate unchanged here, so every tween runs linearly; NGUI's
		// UITweener also shapes the factor by the tween's easing method and animation curve before
		// OnUpdate.
		OnUpdate(Mathf.Clamp01(factor), isFinished);
	}

	public void Play(bool forward)
	{
		mAmountPerDelta = Mathf.Abs(amountPerDelta);
		if (!forward) mAmountPerDelta = -mAmountPerDelta;
		enabled = true;
	}

	// Jumps straight to the end of the given direction and finishes there.
	public void PlayImmediate(bool isForward)
	{
		Play(isForward);
		mFactor = isForward ? 1f : 0f;
		Sample(mFactor, true);
		enabled = false;
		Finished();
	}

	public void Reset()
	{
		mFactor = mAmountPerDelta < 0f ? 1f : 0f;
		Sample(mFactor, false);
	}

	public void SetEnable(bool enable)
	{
		enabled = enable;
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.style = Style.Once;
		comp.duration = duration;
		comp.mFactor = 0f;
		comp.mAmountPerDelta = Mathf.Abs(comp.amountPerDelta);
		comp.enabled = true;
		return comp;
	}
}

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	// The colour of the widget on this object.
	public Color color
	{
		// Only a UIWidget on the same object is read or coloured here, with white when there is
		// none; NGUI's TweenColor also colours a Light or a renderer's material.
		get { UIWidget w = GetComponent<UIWidget>(); return w != null ? w.color : Color.white; }
		set { UIWidget w = GetComponent<UIWidget>(); if (w != null) w.color = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished) { color = Color.Lerp(from, to, factor); }
}

public class TweenScale : UITweener
{
	public enum BlockInputOnPlay { None, Children, All }

	public BlockInputOnPlay blockInputOnPlay = BlockInputOnPlay.All;
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float factor, bool isFinished) { transform.localScale = from * (1f - factor) + to * factor; }

	// Blocks input while playing, as TweenPosition does.
	protected override void ChangeEnabled()
	{
		if (blockInputOnPlay == BlockInputOnPlay.Children) SendBlockInputMessage(enabled);
		else if (blockInputOnPlay == BlockInputOnPlay.All)
		{
			if (enabled) UICamera.LockInput(gameObject.name);
			else UICamera.UnlockInput(gameObject.name);
		}
	}

	void OnDestroy()
	{
		if (enabled && blockInputOnPlay == BlockInputOnPlay.All) UICamera.UnlockInput(gameObject.name);
		else if (enabled && blockInputOnPlay == BlockInputOnPlay.Children) SendBlockInputMessage(false);
	}
}

// Drives a sprite object's own animation; the tween itself changes nothing.
public class TweenSprite : UITweener
{
	protected override void OnUpdate(float factor, bool isFinished) { }
}
