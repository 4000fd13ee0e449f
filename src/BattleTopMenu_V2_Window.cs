using UnityEngine;

// The battle top menu's window: fight / run / intimidate buttons, each member's order balloon,
// the character tab's anchor and the idle help hint, moved in and out with its tweens.
[ExecuteInEditMode]
public class BattleTopMenu_V2_Window : GUIDelayWindow
{
	private const int ACTION_TEXT_NUM = 4;

	private enum ListIndex
	{
		Tween_Move = 0,
		Tween_MoveDelay,
		Tween_Run,
		Tween_Surprise,
		Tween_CharacterTab,
		Tween_Help,
		Text_Action1 = 0,		// 4人分の吹き出し
		Other_CharacterTabLink = 0,
		Other_RunLabel,
		Other_TeamBackLabel,
	}

	// the character tab is built under this
	public GameObject charcterTabLink
	{
		get { return this.windowPrefabTag.otherGameObjectList[(int)ListIndex.Other_CharacterTabLink]; }
	}

	private void PlayTween(ListIndex index, bool sw, GameObject callTarget, string callMethod)
	{
		UITweener tween = this.windowPrefabTag.tweenList[(int)index];
		GUIWindow.SetTweenFinished(tween, callTarget, callMethod);
		tween.Play(sw);
	}

	public UILabel[] GetActionText()
	{
		UILabel[] labels = new UILabel[ACTION_TEXT_NUM];
		for (int i = 0; i < ACTION_TEXT_NUM; i++) {
			labels[i] = this.windowPrefabTag.textList[(int)ListIndex.Text_Action1 + i];
		}
		return labels;
	}

	// 吹き出しはパーティの人数分
	public void UpdateDisp()
	{
		int num = GUIUtility.GetCurrentPartyPlayerNum();
		for (int i = 0; i < ACTION_TEXT_NUM; i++) {
			this.windowPrefabTag.textList[(int)ListIndex.Text_Action1 + i].gameObject.SetActive(i < num);
		}
	}

	// true: にげる, false: モンスターチームを戻す
	public void ChangeLabelRunButton(bool run)
	{
		this.windowPrefabTag.otherGameObjectList[(int)ListIndex.Other_RunLabel].SetActive(run);
		this.windowPrefabTag.otherGameObjectList[(int)ListIndex.Other_TeamBackLabel].SetActive(!run);
	}

	public void DispHelpMessage(bool sw)
	{
		this.PlayTween(ListIndex.Tween_Help, sw, null, string.Empty);
	}

	public void MoveWindowDelay(bool sw)
	{
		this.PlayTween(ListIndex.Tween_MoveDelay, sw, null, string.Empty);
	}

	// callMethod is sent to callTarget when the windows are out
	public void MoveOutWindowDelay(GameObject callTarget, string callMethod)
	{
		this.PlayTween(ListIndex.Tween_MoveDelay, false, callTarget, callMethod);
	}

	public void MoveRunWindow(bool sw)
	{
		this.PlayTween(ListIndex.Tween_Run, sw, null, string.Empty);
	}

	public void MoveSurpriseWindow(bool sw)
	{
		this.PlayTween(ListIndex.Tween_Surprise, sw, null, string.Empty);
	}

	public void MoveCharacterTab(bool sw)
	{
		this.PlayTween(ListIndex.Tween_CharacterTab, sw, null, string.Empty);
	}
}
