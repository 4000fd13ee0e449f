using UnityEngine;

// The field's button panel: menu, map, mirror, ride, landing, help, eye, flick tab and first-person
// buttons. Each button's object is the prefab's other-object of its index; FieldGUIManager hangs its
// handlers on the Press delegates.
public class ButtonPanelWindow : GUIDelayWindow
{
	public enum BtnIndex
	{
		Menu,
		Map,
		DirectMap,
		Mirror,
		KillerPanther,
		Shincho,
		Landing,
		Help,
		Eye,
		FlickTab,
		OnePersonViewPoint,
	}

	public delegate void PressBtnDelegate();

	public PressBtnDelegate PressMenuDelegate;
	public PressBtnDelegate PressDirectMapDelegate;
	public PressBtnDelegate PressMirrorDelegate;
	public PressBtnDelegate PressLandingDelegate;
	public PressBtnDelegate PressShinchoDelegate;
	public PressBtnDelegate PressShinchoShadowDelegate;
	public PressBtnDelegate PressHelpDelegate;
	public PressBtnDelegate PressLoulaDelegate;
	public PressBtnDelegate PressKillerPantherDelegate;
	public PressBtnDelegate PressEyeDelegate;
	public PressBtnDelegate PressOnePersonDelegate;

	public bool WithBgBtnEnabled { get; private set; }	// メニューボタンを背景付きで出している
	public bool InputLock { get; set; }

	private System.Collections.BitArray enableBits = new System.Collections.BitArray((int)BtnIndex.OnePersonViewPoint + 1);
	private bool loulaEnabled;
	private bool shinchoShadowEnabled;
	private Vector3 shinchoShadowPos;
	private Vector2 shinchoShadowSize;

	public bool IsEnabled(BtnIndex index)
	{
		return enableBits[(int)index];
	}

	// ボタンの表示を切り替える
	private void SetButton(BtnIndex index, bool sw)
	{
		enableBits[(int)index] = sw;
		if (this.windowPrefabTag != null && (int)index < this.windowPrefabTag.otherGameObjectList.Length)
		{
			GUIUtility.SetActiveRecursively(this.windowPrefabTag.otherGameObjectList[(int)index], sw);
		}
	}

	public void StartDisplayTransition(bool sw, bool quickFlg)
	{
		WithBgBtnEnabled = sw;
		SetButton(BtnIndex.Menu, sw);
	}

	public void SetDispMapButton(bool sw)			{ SetButton(BtnIndex.Map, sw); SetButton(BtnIndex.DirectMap, sw); }
	public void SetDispMirrorButton(bool sw)		{ SetButton(BtnIndex.Mirror, sw); }
	public void SetDispKPButton(bool sw)			{ SetButton(BtnIndex.KillerPanther, sw); }
	public void SetDispShinchoButton(bool sw)		{ SetButton(BtnIndex.Shincho, sw); }
	public void SetDispLandingButton(bool sw)		{ SetButton(BtnIndex.Landing, sw); }
	public void SetDispHelpButton(bool sw)			{ SetButton(BtnIndex.Help, sw); }
	public void SetDispEyeButton(bool sw)			{ SetButton(BtnIndex.Eye, sw); }
	public void SetDispFlickTab(bool sw)			{ SetButton(BtnIndex.FlickTab, sw); }
	public void SetEnableOnePersonViewPointButton(bool sw)	{ SetButton(BtnIndex.OnePersonViewPoint, sw); }
	public void SetDispLoulaButton(bool sw)			{ loulaEnabled = sw; }

	public void SetEnableLandingButton(bool enable, bool quick, bool anim)
	{
		SetButton(BtnIndex.Landing, enable);
	}

	public void SetEnableShinchoShadowButton(bool enable)	{ shinchoShadowEnabled = enable; }
	public void SetShinchoShadowButtonPos(Vector3 pos)		{ shinchoShadowPos = pos; }
	public void SetShinchoShadowButtonSize(Vector2 size)	{ shinchoShadowSize = size; }

	public void Mirror()
	{
		if (this.windowPrefabTag == null)
			return;
		foreach (var obj in this.windowPrefabTag.otherGameObjectList)
		{
			TouchGUICommon.TransformMirror(obj.transform);
		}
	}
}
