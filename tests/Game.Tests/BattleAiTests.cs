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

	// The monsters' AI loads btl_action_def_18.bin (CMonsterAI.Load): each table at its header offset, actions
	// indexed by ACTION_LIST_E, effects and statuses found by id.
	[Fact]
	public void MonsterAI_LoadsActionDefinitions()
	{
		var ai = new CMonsterAI();
		ai.Load(new BytePtr(), null);

		Assert.Equal(701, ai.getActionDataCount());		// every id the code names (the tactics name 75, 262, 612..)
		Assert.Equal(ACTION_EFFECT_E.DAMAGE, ai.getActionDataPtr((ACTION_LIST_E)75).effectType);	// the tactics' basic attack
		ACTION_DATA attack = ai.getActionDataPtr(ACTION_LIST_E.ATTACK);
		Assert.Equal(ACTION_EFFECT_E.DAMAGE, attack.effectType);
		Assert.Equal(TARGET_DIR.ENEMY, attack.direction);
		Assert.Equal(TARGET_RANGE.ONE, attack.range);
		Assert.Equal(dq_monster_ai.ACTION_PRIORITY_NORMAL, attack.priority);
		ACTION_DATA herb = ai.getActionDataPtr(ACTION_LIST_E.YAKUSOU);
		Assert.Equal(ACTION_LIST_E_TYPE_NUM.ITEM, herb.actionType);
		Assert.Equal(ACTION_EFFECT_E.KAIFUKU, herb.effectType);
		Assert.Equal((short)30, herb.general_parameter[0]);
		Assert.True(ai.getActionDataPtr(ACTION_LIST_E.GUARD).priority > dq_monster_ai.ACTION_PRIORITY_NORMAL);

		ACTION_STATUS sleep = ai.getActionStatusDataPtr(ACTION_STATUS_E.SLEEP);
		Assert.Equal(ACTION_SUBSTATUSTYPE_E.SKIPTURN, sleep.action_substatustype_id);
		Assert.Equal(RECOVER_PATTERN.A, sleep.recover_pattern_id);
		Assert.Equal(3, sleep.turn_count_max);
		Assert.Equal(ACTION_SUBSTATUSTYPE_E.SKIPTURN, ai.getActionSubStatusDataPtr(ACTION_SUBSTATUS_E.UTTORI).action_substatustype_id);
	}

	// Out-of-range and unknown ids: an action id out of 0..700 reads the NULL entry, a damage kind past the
	// table the NONE entry, a status that no record has null.
	[Fact]
	public void MonsterAI_LookupsOutOfRange()
	{
		var ai = new CMonsterAI();
		ai.Load(new BytePtr(), null);
		Assert.Same(ai.getActionDataPtr(ACTION_LIST_E.NULL), ai.getActionDataPtr(ACTION_LIST_E.NONE));
		Assert.Same(ai.getActionDataPtr(ACTION_LIST_E.NULL), ai.getActionDataPtr((ACTION_LIST_E)701));
		Assert.Same(ai.getDamageDataPtr(ACTION_DAMAGE_E.NONE), ai.getDamageDataPtr((ACTION_DAMAGE_E)5));
		Assert.Equal(12, ai.getDamageDataPtr(ACTION_DAMAGE_E.MERA).monster_max);
		Assert.Null(ai.getActionStatusDataPtr(ACTION_STATUS_E.CONFUSE));
	}

	// Attack-target markers (AttackHistory on a monster): Init hides the four party members' icons; a marker
	// asked for a monster that is not alive in the battle stays hidden and its flags are cleared.
	[Fact]
	public void AttackHistory_MarkersHiddenWithoutLivingTarget()
	{
		UnityEngine.EngineHost.Reset();
		var go = new UnityEngine.GameObject("AttackHistory");
		var tag = go.AddComponent<PrefabTag>();
		tag.otherGameObjectList = new UnityEngine.GameObject[4];
		tag.positionList = new UnityEngine.Transform[4];
		for (int i = 0; i < 4; i++) {
			tag.otherGameObjectList[i] = new UnityEngine.GameObject("icon" + i);
			tag.positionList[i] = new UnityEngine.GameObject("pos" + i).transform;
		}
		var history = go.AddComponent<AttackHistory>();

		history.Init(GROUP_ID.MONSTERS1, 0);
		Assert.Equal(GROUP_ID.MONSTERS1, history.groupId);
		Assert.All(tag.otherGameObjectList, o => Assert.False(o.activeSelf));

		history.StartDisp(0);
		Assert.All(tag.otherGameObjectList, o => Assert.False(o.activeSelf));

		history.Exit();
		Assert.Equal(GROUP_ID.NONE, history.groupId);
		Assert.Equal((short)-1, history.groupListId);
		Assert.False(go.activeSelf);
	}
}
