/*
 * Lists the live monsters as rows of the selector panel and passes taps on them to the battle GUI.
 * StartEnemySelector has to run first: it stores the member's order and command, which
 * GetAttackAttr and both tap handlers read. It also hooks one tap to WhenTapMonster, which points
 * the target window at that row, and a second tap to WhenDecideMonster, which hands the row's
 * group and list id to the battle GUI and starts the deciding step. SetInitialMonsterSelect then
 * marks last turn's target, and SetSelectMonster only stores a choice that the two getters return.
 */
using UnityEngine;

// Picks the monster a member's action aims at: the live monsters (one a row, or one a group, by the
// action's range) are put on the selector panel; a tap moves the marker, a second tap decides.
public class EnemySelectManager : MonoBehaviour
{
	public UIAreaItemPanelRadioButton areaItemPanel;

	private int _order;
	private BattleCommand _command = BattleCommand.Attack;
	private GROUP_ID _selectGroupId = GROUP_ID.NONE;
	private short _selectGroupListId = -1;

	// the range of the action the member at order is aiming
	public TARGET_RANGE GetAttackAttr(int order)
	{
		ACTION_LIST_E actId;
		ListAndCharaSelectWindow list = BattleCommandMenu_V2.Get().listAndCharWindow;
		// Tools use the tool's battle action, Spell and Ability use the list window's current
		// choice, and any other command uses the member's attack action.
		switch (_command) {
		case BattleCommand.Tools:	actId = (ACTION_LIST_E)itemdata.GetActionBattleID(list.GetUseTool());	break;
		case BattleCommand.Spell:	actId = list.GetUseMagic();	break;
		case BattleCommand.Ability:	actId = list.GetUseSkill();	break;
		default:					actId = BattleUtility.GetAttackActionID(order);	break;
		}
		return btl_act.bactGetActionData(actId).range;
	}

	private UITwiceTapMonster GetRow(int index)
	{
		return areaItemPanel.listItems[index].gameObject.GetComponent<UITwiceTapMonster>();
	}

	// fills the rows; returns their count
	public int StartEnemySelector(int order, BattleCommand cmd)
	{
		_order = order;
		_command = cmd;
		TARGET_RANGE range = GetAttackAttr(order);
		int num = 0;
		foreach (BTL_CHARA_INFO info in dq_battle.btlChrMan.GetAliveMonsters()) {
			// Rows are capped at the panel's row count; later monsters get no row.
			if (num >= areaItemPanel.listItems.Length) {
				break;
			}
			// The first live monster always gets a row. For ALL and ALL_OMIT_SELF no other monster
			// does. For any range other than ONE, a monster is skipped when its group already has
			// a row. Example: with a group range, monsters A1, A2 and B1 give rows A1 and B1.
			if (range != TARGET_RANGE.ONE && num > 0) {
				// 全体は1行、グループは1グループ1行
				if (range == TARGET_RANGE.ALL || range == TARGET_RANGE.ALL_OMIT_SELF || IsListedGroup(info.group_id, num)) {
					continue;
				}
			}
			UITwiceTapMonster row = GetRow(num);
			row.MonsterGroupId = info.group_id;
			row.MonsterGroupListId = info.group_list_id;
			areaItemPanel.DisableListbaseItem(num, true);
			num++;
		}
		for (int i = num; i < areaItemPanel.listItems.Length; i++) {
			areaItemPanel.DisableListbaseItem(i, false);
		}
		areaItemPanel.SetOnceTapDelegate(WhenTapMonster);
		areaItemPanel.SetTwiceTapDelegate(WhenDecideMonster);
		return num;
	}

	private bool IsListedGroup(GROUP_ID groupId, int num)
	{
		// Only rows filled in this call are checked, so ids left from an earlier fill don't count.
		for (int i = 0; i < num; i++) {
			if (GetRow(i).MonsterGroupId == groupId) {
				return true;
			}
		}
		return false;
	}

	// last turn's target while it lives, else the first live monster
	public void GetInitialTargetMonsterIndex(int order, out GROUP_ID groupId, out short groupListId)
	{
		BattlePlayerCommand prev = BattleGUIMenu.Get().Process.GetDecidePlayerMovesExt(order);
		groupId = prev.targetGroupId;
		groupListId = prev.targetGroupListId;
		// A group id below MONSTERS1, or a target that is no longer alive, is not kept.
		if (groupId >= GROUP_ID.MONSTERS1 && BattleUtility.IsLivingTargetMonster(groupId, groupListId)) {
			return;
		}
		groupId = GROUP_ID.NONE;
		groupListId = -1;
		// The loop returns on the first live monster; with none alive, NONE and -1 stay.
		foreach (BTL_CHARA_INFO info in dq_battle.btlChrMan.GetAliveMonsters()) {
			groupId = info.group_id;
			groupListId = info.group_list_id;
			return;
		}
	}

	// the marker starts on the initial target's row
	public void SetInitialMonsterSelect(BattleCommand cmd)
	{
		GROUP_ID groupId;
		short groupListId;
		GetInitialTargetMonsterIndex(_order, out groupId, out groupListId);
		int select = 0;
		for (int i = 0; i < areaItemPanel.listItems.Length; i++) {
			UITwiceTapMonster row = GetRow(i);
			// For a range other than ONE the group alone has to match, because a group row holds
			// only its first monster's list id; with no match the first row is used.
			if (row.MonsterGroupId == groupId && (row.MonsterGroupListId == groupListId || GetAttackAttr(_order) != TARGET_RANGE.ONE)) {
				select = i;
				break;
			}
		}
		areaItemPanel.selectBtnIndex = areaItemPanel.SetFirstActiveRadioButton(select);
		// Called directly so the target window shows the initial target the same way a tap would.
		WhenTapMonster();
	}

	private void WhenTapMonster()
	{
		UITwiceTapMonster row = GetRow(areaItemPanel.selectBtnIndex);
		BattleCommandMenu_V2.Get().GetMonsterSelectWindow().StartMonsterSelect(_order, row.MonsterGroupId, row.MonsterGroupListId, GetAttackAttr(_order));
	}

	private void WhenDecideMonster()
	{
		UITwiceTapMonster row = GetRow(areaItemPanel.selectBtnIndex);
		BattleGUIMain.Instance.EnemySetSelector(row.MonsterGroupId, row.MonsterGroupListId, GetAttackAttr(_order));
		BattleGUIMenu.Get().Process.StartMonsterDeciding();
	}

	public void SetSelectMonster(GROUP_ID groupId, short groupListId)
	{
		_selectGroupId = groupId;
		_selectGroupListId = groupListId;
	}

	public GROUP_ID GetCurrentMonsterGroupID()
	{
		return _selectGroupId;
	}

	public short GetCurrentMonsterGroupListID()
	{
		return _selectGroupListId;
	}
}
