// Button window of the field status screen that switches to the whole-party view.
using UnityEngine;

public class FieldStrengthButtonAll : GUIDelayWindow
{
	public override void Init()
	{
		base.Init();
		UIButtonInvoke.SetInvokeParameter(windowPrefabTag.setInvokeList[0], StateFlowBaseTemplate<FieldStrength, FieldStrengthStatus>.Get(), "ToAll", 0f);
	}
}
