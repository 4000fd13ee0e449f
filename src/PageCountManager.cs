// Page changer of a tabbed window: the back/next buttons and the "page/total" label.
using UnityEngine;

public class PageCountManager : MonoBehaviour, IUICommonSpecification09
{
	public void EnablePageChanger(bool sw)
	{
		GUIUtility.EnableObjectCollider(gameObject, sw);
	}

	// current は 0 から
	public void SetPageNum(int current, int total)
	{
		UILabel label = GetComponentInChildren<UILabel>();
		if (label != null) {
			label.text = (current + 1) + "/" + total;
		}
	}
}
