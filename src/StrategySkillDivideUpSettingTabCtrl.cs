// Tabs of the skill point setting window: one tab a skill line with its name and points; tabs change
// by tap, by the page changer or by a flick.
using UnityEngine;

public class StrategySkillDivideUpSettingTabCtrl : TabControl
{
	/// <summary>
	/// Init sets TabNum to this count, and SetPrefabChildTag loops over TabNum to bind the tab
	/// buttons. So Init has to run before SetPrefabChildTag, and there must be one PressTab method
	/// for each tab.
	/// </summary>
	private const int TAB_NUM = 5;

	// タブの子: [0]スキル名 [1]ポイント
	private const int TextName = 0;
	private const int TextPoint = 1;

	public FlickArea Flick { get; set; }

	private PageCountManager pageCount;
	private int playerIndex;

	public override void Init()
	{
		base.Init();
		TabNum = TAB_NUM;
	}

	public override void SetPrefabChildTag(PrefabChildTag tag)
	{
		base.SetPrefabChildTag(tag);
		for (int i = 0; i < TabNum; i++) {
			// Each tab's button calls PressTab0 to PressTab4 on this object by name. Each of those
			// only sets SelectIndex.
			UIButtonInvoke.SetInvokeParameter(Tag.setInvokeList[i], this, "PressTab" + i, 0f);
		}
	}

	protected override void SetTabStatus(int tabIndex, int tabStatus)
	{
		// The base selection starts at -1, so the first selection change arrives here with -1 as
		// the tab to deactivate. That call is skipped.
		if (tabIndex < 0 || Tag == null) {
			return;
		}
		bool active = (tabStatus == TabStatus.ACTIVE);
		Tag.tweenList[tabIndex].Play(active);
		// The collider of the active tab is switched off, so tapping the tab that is already shown
		// does nothing.
		GUIUtility.SetEnableCollider(Tag.setInvokeList[tabIndex].gameObject, !active);
		if (active && pageCount != null) {
			pageCount.SetPageNum(tabIndex, TabNum);
		}
	}

	public void SetUICommonSpecification09(PageCountManager manager)
	{
		pageCount = manager;
	}

	public void InitPageNum()
	{
		if (pageCount != null) {
			pageCount.SetPageNum(SelectIndex, TabNum);
		}
	}

	public void ChangeTargetPlayer(int index)
	{
		playerIndex = index;
	}

	public int GetPlayerIndex()
	{
		return playerIndex;
	}

	public void SetSkillNameText(int tabIndex, string text)
	{
		Tag.prefabChildList[tabIndex].textList[TextName].text = text;
	}

	public void SetSkillKindPointText(int tabIndex, string text)
	{
		Tag.prefabChildList[tabIndex].textList[TextPoint].text = text;
	}

	private void PressTab0() { SelectIndex = 0; }
	private void PressTab1() { SelectIndex = 1; }
	private void PressTab2() { SelectIndex = 2; }
	private void PressTab3() { SelectIndex = 3; }
	private void PressTab4() { SelectIndex = 4; }

	// フリックで隣のタブへ
	private void Update()
	{
		if (Flick == null || TabNum == 0) {
			return;
		}
		if (Flick.Result == FlickArea.FlickDirection.Left) {
			// A left flick goes to the next tab and wraps around: with 5 tabs, 4 goes to 0. For a
			// right flick, TabNum is added before subtracting so the modulo never sees a negative
			// number: 0 becomes (0+5-1)%5 = 4. From -1, a right flick gives 3.
			SelectIndex = (SelectIndex + 1) % TabNum;
		}
		else if (Flick.Result == FlickArea.FlickDirection.Right) {
			SelectIndex = (SelectIndex + TabNum - 1) % TabNum;
		}
	}
}
