using UnityEngine;

// The list of tactics to choose from in the field menu, for one member or the whole party.
[ExecuteInEditMode]
public class StrategyChangeWindow : GUIDelayWindow
{
	public enum Mode
	{
		One,
		All,
	}

	private const int ROW_NUM = 6;

	public Mode changeMode;

	private UIAreaItemPanelRadioButton ListPanel
	{
		get { return this.windowPrefabTag.areaItemPanelList[0]; }
	}

	public void Init()
	{
		this.changeMode = Mode.One;
	}

	// order: the member, or the party size and over for everyone (the first member's tactics is lit)
	public void ChangeList(int order)
	{
		ListPageOne page = new ListUtility().ApplyBattleTacticsList(ROW_NUM).GetPage(0);
		BattleTacticsListPage setter = new BattleTacticsListPage();
		for (int i = 0; i < this.windowPrefabTag.listItemTagList.Length; i++) {
			setter.SetUIRadioButtonFromListDataOne(this.ListPanel, this.windowPrefabTag.listItemTagList[i], page, i);
		}
		if (order >= GUIUtility.GetCurrentPartyPlayerNum()) {
			order = 0;
		}
		this.ListPanel.SetFirstActiveRadioButton((int)GUIUtility.GetTacticsByOrder(order));
	}

	public PLAYER_AI_TYPE GetDecideTactics()
	{
		return (PLAYER_AI_TYPE)this.ListPanel.listItemsOpt[this.ListPanel.selectBtnIndex];
	}
}
