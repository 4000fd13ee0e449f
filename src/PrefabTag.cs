/*
 * Holds references, set in the inspector, for the root of a window prefab instance. The owning
 * GUIWindow reads them for labels, buttons and tweens.
 */
using UnityEngine;

public class PrefabTag : TagBase
{
	private GUIWindow parentGuiWindow;

	public UILabel[]			textList				= new UILabel[0];
	public UITweener[] 			tweenList 				= new UITweener[0];
	public Transform[] 			positionList 			= new Transform[0];
	public UIButtonInvoke[] 	setInvokeList 			= new UIButtonInvoke[0];
	public GameObject[] 		otherGameObjectList 	= new GameObject[0];
	public PrefabChildTag[] 	prefabChildList 		= new PrefabChildTag[0];
	public ListItemTag[] 		listItemTagList 		= new ListItemTag[0];
	public UIAreaItemPanelRadioButton[] areaItemPanelList = new UIAreaItemPanelRadioButton[0];
	public NGUICircularListManager[] circularList = new NGUICircularListManager[0];
	public TweenPlayBase[] tweenSpecialPlayList = new TweenPlayBase[0];

	public void SetCallParent(GUIWindow t)
	{
		this.parentGuiWindow = t;
	}

	void OnDestroy()
	{
		// When the instance is destroyed by any route, an owner that is a GUIDelayWindow unloads
		// its prefab resource and disposes. Other owners are left alone. Unload returns early if
		// the owner did not issue the load.
		if (this.parentGuiWindow != null) {
			GUIDelayWindow parent = this.parentGuiWindow as GUIDelayWindow;
			if (parent != null) {
				UIDebug.Log("OnDestroy windowInstace and Unload:" + this.gameObject.name);
				parent.Unload();
				parent.Dispose();
			}
		}
	}
}
