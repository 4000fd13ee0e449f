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
}
