// Whole-party view of the field status screen: each member's name, level, HP and MP; tapping one opens that member.
using UnityEngine;

public class FieldStrengthStatusAll : GUIDelayWindow
{
	private const int PartyMax = 4;

	public override void Init()
	{
		base.Init();
		int num = GUIUtility.GetCurrentPartyPlayerNum();
		for (int i = 0; i < PartyMax; i++) {
			PrefabChildTag child = windowPrefabTag.prefabChildList[i];
			child.gameObject.SetActive(i < num);
			if (i < num) {
				FieldStrengthStatusSingle.SetStatusLabels(child.textList, i);
				UIButtonInvoke.SetInvokeParameter(windowPrefabTag.setInvokeList[i], StateFlowBaseTemplate<FieldStrength, FieldStrengthStatus>.Get(), "PressChangePersonalToP" + (i + 1), 0f);
			}
		}
	}
}
