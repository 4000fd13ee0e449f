/*
 * Loads its prefab, yields one frame per check until IsLoaded, then calls CreateStart. Its getters
 * return the panel, label and close and OK buttons from the prefab tag lists.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class NavigationWindow : GUIDelayWindow {

	/// <summary>
	/// Values repeat because each one indexes a different list.
	/// </summary>
	private enum ListIndex {
		TextField = 0, // TextField参照用
		MoveTween = 0, // MoveTween参照用
		ButtonCloseObject = 0, // buttonClose参照用
		ButtonOKObject = 1, // buttonBO参照用
	}

	protected override IEnumerator Start() {
		Load();
		while (IsLoaded == false) { yield return 0; }
		CreateStart();
	}

	public GameObject GetPanelBase() {
		return windowInstance;
	}
	public UILabel GetTextField() {
		return windowPrefabTag.textList[(int)ListIndex.TextField];
	}

	public GameObject GetButtonClose() {
		return windowPrefabTag.otherGameObjectList[(int)ListIndex.ButtonCloseObject];
	}
	public GameObject GetButtonButtonOK() {
		return windowPrefabTag.otherGameObjectList[(int)ListIndex.ButtonOKObject];
	}
}
