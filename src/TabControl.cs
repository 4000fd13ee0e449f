// Base of the tab strips: holds the tab set's prefab tag and the selected tab, shows each tab
// active or not and tells the window when the selection changes.
using UnityEngine;

public class TabControl : MonoBehaviour
{
	// タブの表示状態
	public static class TabStatus
	{
		public const int INACTIVE = 0;
		public const int ACTIVE = 1;
	}

	public delegate void ChangeSelectTab(int tabIndex);

	// タブが変わったときに呼ばれる
	public ChangeSelectTab ChangeSelectTabMethod;

	private int selectIndex = -1;

	public int TabNum { get; protected set; }

	protected PrefabChildTag Tag { get; private set; }

	public int SelectIndex
	{
		get {
			return selectIndex;
		}
		set {
			SetTabStatus(selectIndex, TabStatus.INACTIVE);
			selectIndex = value;
			SetTabStatus(selectIndex, TabStatus.ACTIVE);
			if (ChangeSelectTabMethod != null) {
				ChangeSelectTabMethod(selectIndex);
			}
		}
	}

	public virtual void Init()
	{
		selectIndex = -1;
		TabNum = 0;
	}

	public virtual void SetPrefabChildTag(PrefabChildTag tag)
	{
		Tag = tag;
	}

	// tag の setInvokeList[startIndex..lastIndex] にメソッドを順に設定
	protected void SetTabInvoke(int startIndex, int lastIndex, MonoBehaviour target, string[] methodNames, float delay)
	{
		for (int i = startIndex; i <= lastIndex; ++i) {
			UIButtonInvoke.SetInvokeParameter(Tag.setInvokeList[i], target, methodNames[i - startIndex], delay);
		}
	}

	protected virtual void SetTabStatus(int tabIndex, int tabStatus)
	{
	}
}
