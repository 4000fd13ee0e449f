using UnityEngine;

// The field menu's tactics window: each member's current tactics beside the "change one / all" buttons.
[ExecuteInEditMode]
public class StrategyChangeTopWindow : GUIDelayWindow
{
	// 各キャラの作戦名
	public void Init()
	{
		int num = GUIUtility.GetCurrentPartyPlayerNum();
		for (int i = 0; i < this.windowPrefabTag.textList.Length; i++) {
			UILabel label = this.windowPrefabTag.textList[i];
			label.gameObject.SetActive(i < num);
			if (i < num) {
				this.SetLabelText(label, GUIUtility.GetTacticsStringByOrder(i));
			}
		}
	}
}
