// The name tab on the message window's frame: the speaker's name, shown only with a name and a
// frame, and shaken with the window.
using UnityEngine;

/// <summary>
/// Init must run before the other methods, since it fills the label and tab fields. The tab is
/// shown only when mDispLabel is on and the name is not empty.
/// </summary>
public class NameTab
{
	private enum ListIndex
	{
		NameLabel = 0,
		TabGameObject = 0,
	}

	private UILabel		mLabel;
	private GameObject	mTab;
	private TweenScale	mShakeTween;
	private bool		mDispLabel = true;

	public void Init(PrefabChildTag tag)
	{
		mLabel = tag.textList[(int)ListIndex.NameLabel];
		mTab = tag.otherGameObjectList[(int)ListIndex.TabGameObject];
		// Starts with an empty name, so the tab starts hidden.
		SetName(string.Empty);
	}

	public void SetName(string name)
	{
		mLabel.text = name;
		mTab.SetActive(mDispLabel && !string.IsNullOrEmpty(name));
	}

	// 枠と一緒に出し入れする
	public void SetDispLabel(bool sw)
	{
		mDispLabel = sw;
		// Re-checks against the current text, so hiding and showing the frame again brings back a
		// name already set.
		mTab.SetActive(mDispLabel && !string.IsNullOrEmpty(mLabel.text));
	}

	public void ShakeNameTab(PrefabChildTag tag)
	{
		GameObject tab = tag.otherGameObjectList[(int)ListIndex.TabGameObject];
		// Each call adds a new TweenScale; mShakeTween holds the last one added, which is the one
		// ResetShakeNameTab removes.
		mShakeTween = tab.AddComponent<TweenScale>();
		Vector3 baseScale = tab.transform.localScale;
		mShakeTween.to = baseScale;
		// Shrinks or grows x and y by SHAKE_SCALE and keeps z; PingPong2 moves between that scale
		// and the base scale.
		mShakeTween.from = new Vector3(baseScale.x * MessageWindow.SHAKE_SCALE, baseScale.y * MessageWindow.SHAKE_SCALE, baseScale.z);
		mShakeTween.style = UITweener.Style.PingPong2;
		mShakeTween.duration = MessageWindow.SHAKE_SPEED;
		mShakeTween.Play(true);
	}

	public void ResetShakeNameTab()
	{
		if (mShakeTween != null) {
			// Sampling at 1 puts the tab back at the tween's target, its base scale, before the
			// tween is destroyed, so it does not stay mid-shake.
			mShakeTween.Sample(1.0f, false);
			Object.Destroy(mShakeTween);
			mShakeTween = null;
		}
	}
}
