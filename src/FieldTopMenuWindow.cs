/*
 * Enables or greys out the suspend-save entry of a menu window, reaching its collider and label by
 * index into the prefab tag's invoke and text lists.
 */
using UnityEngine;

[ExecuteInEditMode]
public class FieldTopMenuWindow : GUIDelayWindow
{
	/// <summary>
	/// Groups restart at zero because each one indexes its own list, so BtnLabel06 and BtnInvoke06
	/// are both 5.
	/// </summary>
	private enum ListIndex
	{
		BtnLabel01 = 0,
		BtnLabel02,
		BtnLabel03,
		BtnLabel04,
		BtnLabel05,
		BtnLabel06,
		BtnLabel07,
		BtnLabel08,
		
		ExLabel,
		TitleLabel,
		
		//Tween
		MoveTween = 0,
		
		Btn08RenkinTween,
		
		BtnInvoke01 = 0,
		BtnInvoke02,
		BtnInvoke03,
		BtnInvoke04,
		BtnInvoke05,
		BtnInvoke06,
		BtnInvoke07,
		BtnInvoke08,

	};
	
	
	public void EnableSuspendSaveButton( bool sw )
	{
		BoxCollider bc = windowPrefabTag.setInvokeList[(int)ListIndex.BtnInvoke06].collider as BoxCollider;
		UILabel l  = windowPrefabTag.textList[(int)ListIndex.BtnLabel06].GetComponent<UILabel>();
		
		if ( sw == true ) {
			bc.enabled = true;
			l.color = Color.white;
		}
		else {
			bc.enabled = false;
			l.color = Color.gray;
		}
	}
	
	public UIWidget[] GetSuspendSaveButtonWidget()
	{
		UILabel l  = windowPrefabTag.textList[(int)ListIndex.BtnLabel06];
		
		// The result includes the label's own widget as well as those below it.
		UIWidget[] w = l.GetComponentsInChildren<UIWidget>();
		
		return w;
	}
	
}
