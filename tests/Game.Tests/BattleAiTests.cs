// Tests of the battle AI's rules that build today: the player AI file (bin/playerai02.bin) that the party's tactics read.
using System.Collections.Generic;
using Xunit;

namespace GameTests;

using Assert = Xunit.Assert;

public class BattleAiTests
{
	static byte[] AiFile()
	{
		var b = new List<byte>();
		void I16(int v) { b.Add((byte)v); b.Add((byte)(v >> 8)); }
		void I32(int v) { I16(v); I16(v >> 16); }
		I32(2);				// action_num
		I32(1);				// calc_num
		// actions: ID, action_type, second_check, UseMP, demerit, AllowScore
		I16(7); b.Add(1); b.Add(0); b.Add(4); b.Add(0xFF); I16(300);
		I16(9); b.Add(2); b.Add(3); b.Add(0); b.Add(0); I16(-5);
		// calc list: one CPlayerAIJudge (8 bytes)
		I16(1); I16(0); I32(100);
		b.Add(0x5A);		// flow data
		return b.ToArray();
	}

	// The header's counts place the action table, then the calc list, then the flow; each action is eight bytes.
	[Fact]
	public void PlayerAiFile_ActionsCalcListAndFlow()
	{
		var p = new BytePtr(AiFile());
		var header = new CPlayerAIFileHeader();
		header.Load(ref p);
		Assert.Equal(2, header.action_num);
		Assert.Equal(1, header.calc_num);

		CPlayerAIAction a = header.GetPlayerAIAction(1);
		Assert.Equal((short)9, a.ID);
		Assert.Equal((sbyte)2, a.action_type);
		Assert.Equal((sbyte)3, a.second_check);
		Assert.Equal((short)-5, a.AllowScore);
		CPlayerAIAction first = header.GetPlayerAIAction(0);
		Assert.Equal((sbyte)4, first.UseMP);
		Assert.Equal((sbyte)-1, first.demerit);
		Assert.Equal((short)300, first.AllowScore);

		BytePtr calc = header.GetCalcListHead();
		Assert.Equal((short)1, calc.GetInt16());
		Assert.Equal((byte)0x5A, header.GetFlowTop().GetByte());
	}

	[Fact]
	public void PlayerAiFile_ActionOutOfRangeIsNull()
	{
		var p = new BytePtr(AiFile());
		var header = new CPlayerAIFileHeader();
		header.Load(ref p);
		Assert.Null(header.GetPlayerAIAction(2));
		Assert.Null(header.GetPlayerAIAction(-1));
	}

	// The shipped bin/playerai02.bin, read as playerai_data.LoadAIFile reads it: attack, medicinal herb and guard
	// with their least scores.
	[Fact]
	public void PlayerAiFile_ShippedFileListsAllowScores()
	{
		BytePtr buff = new BytePtr();
		int size;
		Assert.True(file.LoadFileLocal(playerai_data_file, ref buff, out size));
		var header = new CPlayerAIFileHeader();
		header.Load(ref buff);
		Assert.Equal(3, header.action_num);
		Assert.Equal((short)ACTION_LIST_E.ATTACK, header.GetPlayerAIAction(0).ID);
		Assert.Equal((short)ACTION_LIST_E.YAKUSOU, header.GetPlayerAIAction(1).ID);
		Assert.Equal((short)10, header.GetPlayerAIAction(1).AllowScore);
	}

	const string playerai_data_file = "bin/playerai02.bin";	// playerai_data.AI_FILE_NAME

	// The shipped btl_action_def_18.bin, read as CMonsterAI.Load reads it: each table at its header offset,
	// actions indexed by ACTION_LIST_E.
	[Fact]
	public void ActionDefFile_TablesAtHeaderOffsets()
	{
		BytePtr buff = new BytePtr();
		int size;
		Assert.True(file.LoadFileLocal("btl_action_def_18.bin", ref buff, out size));
		int pos = buff.pos;
		var header = new ACTION_DATA_HEADER();
		header.Load(ref buff);
		Assert.True(header.action_num > (int)ACTION_LIST_E.YAKUSOU);
		Assert.Equal(1, header.table_num);

		buff.pos = pos + header.action_offset + (int)ACTION_LIST_E.ATTACK * 37;
		var attack = new ACTION_DATA();
		attack.Load(ref buff);
		Assert.Equal(ACTION_EFFECT_E.DAMAGE, attack.effectType);
		Assert.Equal(TARGET_DIR.ENEMY, attack.direction);
		Assert.Equal(TARGET_RANGE.ONE, attack.range);
		Assert.Equal(dq_monster_ai_priority_normal, attack.priority);
		var next = new ACTION_DATA();
		next.Load(ref buff);	// ATTACK_2 follows: all zero
		Assert.Equal(ACTION_EFFECT_E.NULL, next.effectType);

		buff.pos = pos + header.action_offset + (int)ACTION_LIST_E.YAKUSOU * 37;
		var herb = new ACTION_DATA();
		herb.Load(ref buff);
		Assert.Equal(ACTION_LIST_E_TYPE_NUM.ITEM, herb.actionType);
		Assert.Equal(ACTION_EFFECT_E.KAIFUKU, herb.effectType);
		Assert.Equal((short)30, herb.general_parameter[0]);

		buff.pos = pos + header.status_offset;
		var sleep = new ACTION_STATUS();
		sleep.Load(ref buff);
		Assert.Equal(ACTION_STATUS_E.SLEEP, sleep.action_status_id);
		Assert.Equal(ACTION_SUBSTATUSTYPE_E.SKIPTURN, sleep.action_substatustype_id);
		Assert.Equal(RECOVER_PATTERN.A, sleep.recover_pattern_id);
		Assert.Equal(pos + header.substatus_offset, buff.pos);
	}

	const ushort dq_monster_ai_priority_normal = 50;	// dq_monster_ai.ACTION_PRIORITY_NORMAL
}
