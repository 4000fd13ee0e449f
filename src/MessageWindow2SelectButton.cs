// The two choice buttons under the message window: made from their prefab, each with a label and
// a tap that calls a method by name.
using UnityEngine;

public class MessageWindow2SelectButton
{
	protected GameObject	mInstance;
	protected PrefabTag		mPrefabTag;

	public virtual int ButtonNum {
		get { return 2; }
	}

	public void Make(GameObject parent, string filename)
	{
		GameObject prefab = NGUIResource.Instance.GetPrefabResource(NGUIResource.ReplacePath(filename));
		mInstance = NGUITools.AddChild(parent, prefab, false);
		mPrefabTag = mInstance.GetComponent<PrefabTag>();
	}

	public void SetActive(bool active)
	{
		mInstance.SetActive(active);
	}

	public void SetText(int index, string str)
	{
		mPrefabTag.textList[index].text = str;
	}

	public void SetTapInvoke(int index, MonoBehaviour target, string method)
	{
		UIButtonInvoke.SetInvokeParameter(mPrefabTag.setInvokeList[index], target, method, 0.0f);
	}

	public void SetEnableCollider(bool enable)
	{
		for (int i = 0; i < ButtonNum; i++) {
			Collider col = mPrefabTag.setInvokeList[i].GetComponent<Collider>();
			if (col != null) {
				col.enabled = enable;
			}
		}
	}
}
