/*
 * Loads the window prefab in Start and calls CreateStart once it has loaded. PostCreate then binds
 * each of the prefab's other-objects to a Click method by its BtnIndex position, so a press
 * reaches the matching Press delegate unless InputLock is set. Showing or hiding a button records
 * its bit in enableBits and, where the object exists, sets its active state. The Loula and
 * god-bird shadow setters only store values in fields. Mirror flips every button object's
 * transform.
 */
using UnityEngine;

// The field's button panel: menu, map, mirror, ride, landing, help, eye, flick tab and first-person
// buttons, the Rula button and the god bird's shadow. Each button's object is the prefab's other-object
// of its index, whose click calls its Press delegate; FieldGUIManager hangs its handlers on them.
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
		Loula,
		ShinchoShadow,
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

	/// <summary>
	/// One bit per BtnIndex value, 13 in all. Every bit starts false, so IsEnabled answers false
	/// until a setter turns that button on.
	/// </summary>
	private System.Collections.BitArray enableBits = new System.Collections.BitArray((int)BtnIndex.ShinchoShadow + 1);
	private bool loulaEnabled;
	private bool shinchoShadowEnabled;
	private Vector3 shinchoShadowPos;
	private Vector2 shinchoShadowSize;

	// the window made as the pad's window makes its own
	protected override System.Collections.IEnumerator Start()
	{
		this.Load();
		// Checks once per frame. CreateStart needs the loaded prefab.
		while (!this.IsLoaded) {
			yield return 0;
		}
		this.CreateStart();
	}

	// each button's click goes to its Press delegate, as BackButtonWindow routes its click to WhenClick
	static readonly string[] ClickMethods = { "ClickMenu", "ClickMap", "ClickMap", "ClickMirror", "ClickKillerPanther", "ClickShincho", "ClickLanding", "ClickHelp", "ClickEye", null, "ClickOnePerson", "ClickLoula", "ClickShinchoShadow" };

	protected override void PostCreate()
	{
		base.PostCreate();
		GameObject[] buttons = this.windowPrefabTag.otherGameObjectList;
		// The loop stops at the shorter of ClickMethods and the prefab's object list, so a prefab
		// with fewer objects leaves the later indexes unbound. Map and DirectMap both call
		// ClickMap, so both run PressDirectMapDelegate.
		for (int i = 0; i < ClickMethods.Length && i < buttons.Length; i++) {
			// FlickTab's null name skips the component lookup. An object without a UIButtonInvoke
			// is also left unbound.
			UIButtonInvoke invoker = (ClickMethods[i] != null) ? buttons[i].GetComponent<UIButtonInvoke>() : null;
			if (invoker != null) {
				UIButtonInvoke.SetInvokeParameter(invoker, this, ClickMethods[i], 0.0f);
			}
		}
	}

	// a press while the input is locked does nothing
	private void Click(PressBtnDelegate press)
	{
		// An unassigned delegate is ignored, as is any press while InputLock is set.
		if (!InputLock && press != null) {
			press();
		}
	}

	private void ClickMenu()			{ Click(PressMenuDelegate); }
	private void ClickMap()				{ Click(PressDirectMapDelegate); }
	private void ClickMirror()			{ Click(PressMirrorDelegate); }
	private void ClickKillerPanther()	{ Click(PressKillerPantherDelegate); }
	private void ClickShincho()			{ Click(PressShinchoDelegate); }
	private void ClickLanding()			{ Click(PressLandingDelegate); }
	private void ClickHelp()			{ Click(PressHelpDelegate); }
	private void ClickEye()				{ Click(PressEyeDelegate); }
	private void ClickOnePerson()		{ Click(PressOnePersonDelegate); }
	private void ClickLoula()			{ Click(PressLoulaDelegate); }
	private void ClickShinchoShadow()	{ Click(PressShinchoShadowDelegate); }

	public bool IsEnabled(BtnIndex index)
	{
		// Reads the recorded bit, not the object's active state, so it can be true even when the
		// prefab has no object at that index.
		return enableBits[(int)index];
	}

	// ボタンの表示を切り替える
	private void SetButton(BtnIndex index, bool sw)
	{
		enableBits[(int)index] = sw;
		// The bit is stored first, so the state is kept even before the prefab exists or when it
		// has too few objects; only the object itself is left untouched then.
		if (this.windowPrefabTag != null && (int)index < this.windowPrefabTag.otherGameObjectList.Length)
		{
			GUIUtility.SetActiveRecursively(this.windowPrefabTag.otherGameObjectList[(int)index], sw);
		}
	}

	public void StartDisplayTransition(bool sw, bool quickFlg)
	{
		// Only the Menu button follows this switch; the other buttons keep their state.
		WithBgBtnEnabled = sw;
		SetButton(BtnIndex.Menu, sw);
	}

	/// <summary>
	/// Both map buttons are shown or hidden together.
	/// </summary>
	public void SetDispMapButton(bool sw)			{ SetButton(BtnIndex.Map, sw); SetButton(BtnIndex.DirectMap, sw); }
	public void SetDispMirrorButton(bool sw)		{ SetButton(BtnIndex.Mirror, sw); }
	public void SetDispKPButton(bool sw)			{ SetButton(BtnIndex.KillerPanther, sw); }
	public void SetDispShinchoButton(bool sw)		{ SetButton(BtnIndex.Shincho, sw); }
	public void SetDispLandingButton(bool sw)		{ SetButton(BtnIndex.Landing, sw); }
	public void SetDispHelpButton(bool sw)			{ SetButton(BtnIndex.Help, sw); }
	public void SetDispEyeButton(bool sw)			{ SetButton(BtnIndex.Eye, sw); }
	public void SetDispFlickTab(bool sw)			{ SetButton(BtnIndex.FlickTab, sw); }
	public void SetEnableOnePersonViewPointButton(bool sw)	{ SetButton(BtnIndex.OnePersonViewPoint, sw); }
	/// <summary>
	/// Records the flag only; no object is activated here.
	/// </summary>
	public void SetDispLoulaButton(bool sw)			{ loulaEnabled = sw; }

	public void SetEnableLandingButton(bool enable, bool quick, bool anim)
	{
		// Same effect as SetDispLandingButton.
		SetButton(BtnIndex.Landing, enable);
	}

	public void SetEnableShinchoShadowButton(bool enable)	{ shinchoShadowEnabled = enable; }
	public void SetShinchoShadowButtonPos(Vector3 pos)		{ shinchoShadowPos = pos; }
	public void SetShinchoShadowButtonSize(Vector2 size)	{ shinchoShadowSize = size; }

	public void Mirror()
	{
		// With no prefab there is nothing to mirror.
		if (this.windowPrefabTag == null)
			return;
		foreach (var obj in this.windowPrefabTag.otherGameObjectList)
		{
			// Applied to every object, hidden or not.
			TouchGUICommon.TransformMirror(obj.transform);
		}
	}
}
