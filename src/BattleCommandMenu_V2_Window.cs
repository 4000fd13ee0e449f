using UnityEngine;

// The battle command menu's window: the command buttons, the member's symbol and current order,
// moved in and out with its tweens.
[ExecuteInEditMode]
public class BattleCommandMenu_V2_Window : GUIDelayWindow
{
	// tween groups played as one
	public enum GroupIndex
	{
		CloseAction,
		OpenAction,
	}

	private enum ListIndex
	{
		Tween_Move = 0,
		Tween_DelayMove,
		Tween_Strategy,
		Tween_CloseAction,
		Tween_OpenAction,
		Tween_SymbolColor,		// + unit id
		Text_CurrentAction = 0,
	}

	private UITweener GetTween(ListIndex index)
	{
		return this.windowPrefabTag.tweenList[(int)index];
	}

	// 少し遅れて出入りする
	public void MoveDelayPlayWindow(bool sw)
	{
		this.MoveDelayPlayWindow(sw, null, string.Empty);
	}

	public void MoveDelayPlayWindow(bool sw, GameObject callTarget, string callMethod)
	{
		UITweener tween = this.GetTween(ListIndex.Tween_DelayMove);
		GUIWindow.SetTweenFinished(tween, callTarget, callMethod);
		tween.Play(sw);
	}

	// 作戦リスト用にパネルをずらす
	public void MovePanelStrategy(bool sw)
	{
		UITweener tween = this.GetTween(ListIndex.Tween_Strategy);
		GUIWindow.SetTweenFinished(tween, null, string.Empty);
		tween.Play(sw);
	}

	// callMethod is sent to the command menu when the group has played
	public void PlayGroup(bool forward, GroupIndex group, string callMethod)
	{
		ListIndex index = (group == GroupIndex.CloseAction) ? ListIndex.Tween_CloseAction : ListIndex.Tween_OpenAction;
		UITweener tween = this.GetTween(index);
		GUIWindow.SetTweenFinished(tween, BattleCommandMenu_V2.Get().gameObject, callMethod);
		tween.Reset();
		tween.Play(forward);
	}

	public void ResetCommandMenuBrightness()
	{
		UIWidget[] widgets = this.windowInstance.GetComponentsInChildren<UIWidget>();
		GUIUtility.SetUIWidgetColor(widgets, Color.white);
	}

	// at battle start the window is not built yet: the command menu's Begin sets the text again
	public void SetCharacterCurrentActionText(string text)
	{
		if (!this.IsCreateWindow) {
			return;
		}
		UILabel label = this.windowPrefabTag.textList[(int)ListIndex.Text_CurrentAction];
		this.SetLabelText(label, text);
	}

	// 命令するキャラの色
	public void SetCharacterSymbolColor(int order)
	{
		int unitId = GUIUtility.GetUnitIDByOrder(order);
		this.windowPrefabTag.tweenList[(int)ListIndex.Tween_SymbolColor + unitId].PlayImmediate(true);
	}
}
