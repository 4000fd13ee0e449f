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

	// Damage pops: a pop takes a free sprite with its value's digits, and counts the pops already on the same
	// character; a healed amount (below zero) shows as its size.
	[Fact]
	public void DamagePop_SetsDigitsAndCountsPopsOnOneCharacter()
	{
		UnityEngine.EngineHost.Reset();
		var pop = new UnityEngine.GameObject("BattleDamagePop").AddComponent<BattleDamagePop>();
		pop.InitDamageScore();

		pop.DQDamageScoreSet(UnityEngine.Vector3.zero, 3, 125, HITSCORE.DMG);
		DQ_DAMAGE_SPRITE first = System.Array.Find(pop.damage_sp, d => d.flag);
		Assert.Equal(125, first.val);
		Assert.Equal((sbyte)3, first.use_keta);
		Assert.Equal((sbyte)1, first.disp_flag[2]);
		Assert.Equal((sbyte)0, first.scene_cnt);

		pop.DQDamageScoreSet(UnityEngine.Vector3.zero, 3, -8, HITSCORE.HEAL);
		DQ_DAMAGE_SPRITE second = System.Array.FindLast(pop.damage_sp, d => d.flag);
		Assert.NotSame(first, second);
		Assert.Equal(8, second.val);
		Assert.Equal(HITSCORE.HEAL, second.vis_type);
		Assert.Equal((sbyte)1, second.scene_cnt);
		Assert.Equal(2, pop.CountSameDamageTarget(3));
	}

	// HP pops: one sprite a character (reused for the same one); it counts down from the HP by a tenth of the
	// damage a step (at least 1) to the HP left, never below 0.
	[Fact]
	public void HitPointPop_CountsDownToHpLeft()
	{
		UnityEngine.EngineHost.Reset();
		var pop = new UnityEngine.GameObject("BattleDamagePop").AddComponent<BattleDamagePop>();
		pop.InitHitPointScore();

		pop.DQHitPointScoreDraw(UnityEngine.Vector3.zero, 2, 40, 5);
		DQ_HITPOINT_SPRITE hp = pop.enable_same_hitpoint(2);
		Assert.True(hp.flag);
		Assert.Equal(-1, hp.add);
		Assert.Equal((short)1, hp.dmg_val);
		Assert.Equal((short)35, hp.end_val);

		pop.DQHitPointScoreDraw(UnityEngine.Vector3.zero, 2, 40, 90);
		Assert.Same(hp, pop.enable_same_hitpoint(2));
		Assert.Equal((short)9, hp.dmg_val);
		Assert.Equal((short)0, hp.end_val);
		Assert.NotSame(hp, pop.enable_same_hitpoint(1));
	}

	// The debug battle's order (BattleDebug, read by btl_cmn's encounter when EasyEncount and StartBattle are on):
	// clearing it before an encounter leaves one monster of no set kind in the first group, the others empty.
	[Fact]
	public void DebugBattle_ClearOrderLeavesOneMonsterInFirstGroup()
	{
		BattleDebug.MonsterNo[1] = 12;
		BattleDebug.MonsterNum[0] = 3;
		BattleDebug.MonsterNum[2] = 4;
		BattleDebug.MonsterActIdx[3] = 2;
		BattleDebug.PlayerLevel = 40;
		BattleDebug.MapName = "debug";

		BattleDebug.ClearOrderParameter();

		Assert.Equal(new[] { 1, 0, 0, 0 }, BattleDebug.MonsterNum);
		Assert.All(BattleDebug.MonsterNo, n => Assert.Equal(BattleDebug.MONS_ID_INVALID, n));
		Assert.All(BattleDebug.MonsterActIdx, n => Assert.Equal(-1, n));
		Assert.Equal(0, BattleDebug.PlayerLevel);
		Assert.Null(BattleDebug.MapName);
		Assert.Equal(-1.0f, BattleDebug.FieldAngleF);
	}
}
