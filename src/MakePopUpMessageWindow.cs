// The sub window that pops up from the message window to hold the choice buttons: made from its
// prefab, it slides in with its position tween and scales with its scale tweens.
using UnityEngine;

public class MakePopUpMessageWindow
{
	private enum ListIndex
	{
		MoveTween = 0,
		SubFrameGameObject = 0,
	}

	private GameObject	mInstance;
	private PrefabTag	mPrefabTag;

	public void Make(GameObject parent, string filename)
	{
		GameObject prefab = NGUIResource.Instance.GetPrefabResource(NGUIResource.ReplacePath(filename));
		mInstance = NGUITools.AddChild(parent, prefab, false);
		mPrefabTag = mInstance.GetComponent<PrefabTag>();
	}

	public PrefabTag GetComponentPrefabTag()
	{
		return mPrefabTag;
	}

	// 画面外から始める
	public void Init(PrefabTag tag)
	{
		mPrefabTag = tag;
		GetComponentTweenPosition().Reset();
	}

	public void SetActive(bool active)
	{
		mInstance.SetActive(active);
	}

	public bool GetActive()
	{
		return mInstance.activeSelf;
	}

	public TweenPosition GetComponentTweenPosition()
	{
		return mPrefabTag.tweenList[(int)ListIndex.MoveTween] as TweenPosition;
	}

	// index 番目の拡縮Tween
	public TweenScale GetComponentTweenScale(int index)
	{
		TweenScale[] tweens = mInstance.GetComponentsInChildren<TweenScale>(true);
		return index < tweens.Length ? tweens[index] : null;
	}

	public void SetDispSubFrame(bool disp)
	{
		UISprite frame = mPrefabTag.otherGameObjectList[(int)ListIndex.SubFrameGameObject].GetComponent<UISprite>();
		frame.enabled = disp;
	}
}
