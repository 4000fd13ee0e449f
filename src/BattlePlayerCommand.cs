// One party member's order for the turn: the tactics or command, what it uses and whom it targets.
public class BattlePlayerCommand
{
	public int partyOrder;
	public BattleTactics operation;	// 作戦 (MeireiSasero: command below)
	public BattleTactics last_op;	// 前回の作戦
	public BattleCommand command;
	public int subject;				// action id, item no or tactics
	public GROUP_ID targetGroupId;
	public short targetGroupListId;
	public int targetIndexInAll;
	public int targetIndexOfGroup;
	public bool isSetted;

	public BattlePlayerCommand(int order)
	{
		Init(order, false);
	}

	public void Init(int order, bool setted)
	{
		partyOrder = order;
		operation = BattleTactics.BTACT_NONE;
		last_op = BattleTactics.Invalid;
		command = BattleCommand.None;
		subject = 0;
		targetGroupId = GROUP_ID.NONE;
		targetGroupListId = -1;
		targetIndexInAll = -1;
		targetIndexOfGroup = -1;
		isSetted = setted;
	}

	// copies this order into dest
	public void Copy(BattlePlayerCommand dest)
	{
		dest.partyOrder = partyOrder;
		dest.operation = operation;
		dest.last_op = last_op;
		dest.command = command;
		dest.subject = subject;
		dest.targetGroupId = targetGroupId;
		dest.targetGroupListId = targetGroupListId;
		dest.targetIndexInAll = targetIndexInAll;
		dest.targetIndexOfGroup = targetIndexOfGroup;
		dest.isSetted = isSetted;
	}
}
