/*
 * Each Init method fills one value array (items, actions or tactics) and a name array in the same
 * order, then hands the names to SetListText. The Get methods index that array with the panel's
 * selected row, so the row number is the array index. A Get reads only what its matching Init
 * filled; the other arrays keep their last contents.
 */
using UnityEngine;

// The battle command menu's list window: the member's items, spells, skills or the tactics, one a
// row; the row chosen is what the command uses.
[ExecuteInEditMode]
public class ListAndCharaSelectWindow : GUIDelayWindow
{
	private const int CARRY_ITEM_MAX = 12;

	private short[] toolList = new short[0];
	private ACTION_LIST_E[] actionList = new ACTION_LIST_E[0];
	private BattleTactics[] tacticsList = new BattleTactics[0];

	private UIAreaItemPanelRadioButton ListPanel
	{
		get { return this.windowPrefabTag.areaItemPanelList[0]; }
	}

	private int SelectIndex
	{
		get { return this.ListPanel.selectBtnIndex; }
	}

	// one name a row; rows past the names are emptied
	private void SetListText(string[] names, int select)
	{
		UIAreaItemPanelRadioButton panel = this.ListPanel;
		for (int i = 0; i < this.windowPrefabTag.textList.Length; i++) {
			bool valid = i < names.Length;
			this.SetLabelText(this.windowPrefabTag.textList[i], valid ? names[i] : MsgUtility.MarkNone);
			// Each row beyond the names shows MarkNone, and the panel is told whether the row
			// holds a name.
			panel.DisableListbaseItem(i, valid);
		}
		// The selected row is whatever SetFirstActiveRadioButton returns for the wished row.
		panel.selectBtnIndex = panel.SetFirstActiveRadioButton(select);
	}

	public void InitCharacterToolSelect(int order)
	{
		int num = 0;
		short[] items = new short[CARRY_ITEM_MAX];
		for (int i = 0; i < CARRY_ITEM_MAX; i++) {
			short itemNo = GUIUtility.GetPlayerCarryItem(order, i);
			// Only item numbers above zero are kept, packed to the front: carried slots 5, 0, 7
			// give the list 5, 7 with num 2.
			if (itemNo > 0) {
				items[num++] = itemNo;
			}
		}
		this.toolList = new short[num];
		string[] names = new string[num];
		for (int i = 0; i < num; i++) {
			this.toolList[i] = items[i];
			names[i] = MsgUtility.GetNameStringForItem(items[i]);
		}
		this.SetListText(names, 0);
	}

	private void InitActionSelect(ACTION_LIST_E[] list)
	{
		// A null list is treated as empty, which gives a list with every row emptied.
		this.actionList = (list != null) ? list : new ACTION_LIST_E[0];
		string[] names = new string[this.actionList.Length];
		for (int i = 0; i < names.Length; i++) {
			names[i] = MsgUtility.GetActionName(this.actionList[i]);
		}
		this.SetListText(names, 0);
	}

	public void InitCharacterMagicSelect(int order)
	{
		this.InitActionSelect(GUIUtility.GetUsableMagicList(order, ACTION_RADIUS.BATTLE));
	}

	public void InitCharacterSkillSelect(int order)
	{
		this.InitActionSelect(GUIUtility.GetUsableSkillList(order, ACTION_RADIUS.BATTLE));
	}

	// the AI tactics (not "follow orders"); the member's present one is lit
	public void InitStrategySelect(int order, BattleTactics now)
	{
		// The count is the integer value of PLAYER_AI_TYPE.NULL, so each type below it gets a row,
		// in enum order.
		int num = (int)PLAYER_AI_TYPE.NULL;
		this.tacticsList = new BattleTactics[num];
		string[] names = new string[num];
		int select = 0;
		for (int i = 0; i < num; i++) {
			this.tacticsList[i] = BattleUtility.ConvertTacticsType((PLAYER_AI_TYPE)i);
			names[i] = MsgUtility.GetBattleTacticsString(this.tacticsList[i]);
			if (this.tacticsList[i] == now) {
				// With no match, the first tactic stays lit.
				select = i;
			}
		}
		this.SetListText(names, select);
	}

	public short GetUseTool()
	{
		return this.toolList[this.SelectIndex];
	}

	public ACTION_LIST_E GetUseMagic()
	{
		return this.actionList[this.SelectIndex];
	}

	public ACTION_LIST_E GetUseSkill()
	{
		return this.actionList[this.SelectIndex];
	}

	public BattleTactics GetUseStrategy()
	{
		return this.tacticsList[this.SelectIndex];
	}
}
