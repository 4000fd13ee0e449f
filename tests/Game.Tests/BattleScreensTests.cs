// Tests of the battle screens' rules that build today: the party's command records that the command menu fills and the repeat of last turn reads.
using Xunit;

namespace GameTests;

using Assert = Xunit.Assert;

public class BattleScreensTests
{
	// BattleMenuProcess keeps, per party member, the order being input, the decided one and the last one (NotSet);
	// CopyInputingToDecide / FillNoInputMoves copy Inputing into Decide, and IsDecide reads the Decide slot.
	[Fact]
	public void CommandRecords_InputingCopiedToDecide_OnlyForThatMember()
	{
		var mngr = new BattlePlayerCommandManager();
		mngr.Init();
		BattlePlayerCommand input = mngr.GetCommand(1, BattlePlayerCommandManager.InputMoves.Inputing);
		input.operation = BattleTactics.MeireiSasero;
		input.command = BattleCommand.Spell;
		input.subject = 12;
		input.targetGroupId = GROUP_ID.MONSTERS2;
		input.targetGroupListId = 2;
		input.isSetted = true;
		Assert.False(mngr.IsDecide(1));

		mngr.Copy(1, BattlePlayerCommandManager.InputMoves.Inputing, BattlePlayerCommandManager.InputMoves.Decide);

		BattlePlayerCommand decide = mngr.GetCommand(1, BattlePlayerCommandManager.InputMoves.Decide);
		Assert.NotSame(input, decide);
		Assert.True(mngr.IsDecide(1));
		Assert.Equal(BattleCommand.Spell, decide.command);
		Assert.Equal(12, decide.subject);
		Assert.Equal(GROUP_ID.MONSTERS2, decide.targetGroupId);
		Assert.Equal((short)2, decide.targetGroupListId);
		Assert.False(mngr.IsDecide(0));
		Assert.False(mngr.IsDecide(2));
	}

	// Clear(moves) empties that slot for the four members and leaves the other slots; an emptied order has
	// no command, no tactics chosen and no target.
	[Fact]
	public void CommandRecords_ClearEmptiesOneSlotOfEveryMember()
	{
		var mngr = new BattlePlayerCommandManager();
		mngr.Init();
		for (int i = 0; i < 4; i++) {
			BattlePlayerCommand c = mngr.GetCommand(i, BattlePlayerCommandManager.InputMoves.Inputing);
			c.command = BattleCommand.Attack;
			c.isSetted = true;
			c.Copy(mngr.GetCommand(i, BattlePlayerCommandManager.InputMoves.Decide));
		}

		mngr.Clear(BattlePlayerCommandManager.InputMoves.Inputing);

		for (int i = 0; i < 4; i++) {
			BattlePlayerCommand c = mngr.GetCommand(i, BattlePlayerCommandManager.InputMoves.Inputing);
			Assert.Equal(i, c.partyOrder);
			Assert.False(c.isSetted);
			Assert.Equal(BattleCommand.None, c.command);
			Assert.Equal(BattleTactics.BTACT_NONE, c.operation);
			Assert.Equal(GROUP_ID.NONE, c.targetGroupId);
			Assert.Equal(-1, c.targetIndexInAll);
			Assert.True(mngr.IsDecide(i));
		}

		mngr.Clear(2, BattlePlayerCommandManager.InputMoves.Decide);
		Assert.False(mngr.IsDecide(2));
		Assert.True(mngr.IsDecide(3));
	}
}
