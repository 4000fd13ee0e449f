/*
 * Item side of a tap-twice-to-confirm list. On Call, the item reports its index and value to the
 * manager on its parent object and marks a tap.
 */
using UnityEngine;

public class UITwiceTap : MonoBehaviour
{
	public int uniqueIndex;
	protected UITwiceTapManager twiceTapManager;
	public int targetValue = -1;

	/***/
	public virtual UITwiceTapManager GetTwiceTapManager()
	{
		Transform parent = gameObject.transform.parent;
		// This must run before Call or SetInitValue, which use the cached manager.
		twiceTapManager = parent.gameObject.GetComponent<UITwiceTapManager>();
		return twiceTapManager;
	}

	/***/
	public virtual void Call()
	{
		twiceTapManager.SetCurrentTapItem(uniqueIndex);
		twiceTapManager.SetCurrentTapValue(targetValue);
		twiceTapManager.TppItemTapped();
	}

	/***/
	public void SetUniqueIndex(int index)
	{
		uniqueIndex = index;
	}

	/***/
	public void SetInitValue(int value)
	{
		twiceTapManager.SetCurrentTapValue(value);
	}
}
