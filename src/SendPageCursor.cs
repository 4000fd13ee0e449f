// The cursor at the corner of the message window that shows more pages follow.
using UnityEngine;

public class SendPageCursor
{
	private GameObject mInstance;

	public void Make(GameObject parent, string filename)
	{
		GameObject prefab = NGUIResource.Instance.GetPrefabResource(NGUIResource.ReplacePath(filename));
		mInstance = NGUITools.AddChild(parent, prefab, false);
	}

	public void SetActive(bool active)
	{
		mInstance.SetActive(active);
	}

	public bool IsActive()
	{
		return mInstance.activeSelf;
	}
}
