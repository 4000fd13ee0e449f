// Window of the strategy top menu: five fixed buttons, the optional ones (skills, alchemy pot, team) after them, return to title and settings.
using UnityEngine;

public class StrategyTopMenuWindow : GUIDelayWindow
{
	// 追加ボタン
	public enum Button
	{
		Skill,
		AlchemyPot,
		TeamOrganization,
	}

	// 追加ボタンが押されたときに呼ぶ StrategyTop のメソッド
	private readonly string[] addButtonMethod = new string[]
	{
		"PressSkill",
		"PressAlchemyPot",
		"PressTeamOrganization",
	};

	// 追加ボタンは固定ボタンの後ろ
	private const int AddButtonTop = 5;

	public void SetUpAddButton(int buttonNum, Button[] addButton)
	{
		for (int i = AddButtonTop; i < buttonNum; i++) {
			SetUpButton(i, addButtonMethod[(int)addButton[i - AddButtonTop]]);
		}
	}

	public void SetUpReturnToTitleButton(int index)
	{
		SetUpButton(index, "PressReturnToTitle");
	}

	public void SetUpSettingButton(int index)
	{
		SetUpButton(index, "PressSettingVirtualPad");
	}

	private void SetUpButton(int index, string method)
	{
		UIButtonInvoke.SetInvokeParameter(windowPrefabTag.setInvokeList[index], StateFlowBaseTemplate<StrategyTop, StrategyTopStatus>.Get(), method, 0f);
	}
}
