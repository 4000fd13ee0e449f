using UnityEngine;

// The title over the target selector: the action being aimed and the monster groups with their counts.
[ExecuteInEditMode]
public class AttackTargetSelectWindow : GUIDelayWindow
{
	private enum ListIndex
	{
		Text_Command = 0,
		Text_Group1,			// + group no
	}

	private TARGET_RANGE range = TARGET_RANGE.ONE;

	public void Clear()
	{
		for (int i = 0; i < this.windowPrefabTag.textList.Length; i++) {
			this.SetLabelText(this.windowPrefabTag.textList[i], string.Empty);
		}
		this.Reset();
	}

	public void Reset()
	{
		this.range = TARGET_RANGE.ONE;
	}

	public void SetBattleCommand(BattleCommand cmd, ACTION_LIST_E actionId)
	{
		string name = (cmd == BattleCommand.Tools) ? MsgUtility.GetNameStringForItem(itemdata.GetItemNoFromActionID(actionId)) : MsgUtility.GetActionName(actionId);
		this.SetLabelText(this.windowPrefabTag.textList[(int)ListIndex.Text_Command], name);
	}

	public void SetTargetGroup(int groupNo, string text, int num)
	{
		this.SetLabelText(this.windowPrefabTag.textList[(int)ListIndex.Text_Group1 + groupNo], text + BattleUtility.GetMonsterNumString(num));
	}

	// the range the selector aims with
	public void SetTargetRange(TARGET_RANGE range)
	{
		this.range = range;
	}
}
