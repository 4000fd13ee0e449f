/*
 * Manages monster reinforcements and per-round turn order for a battle. CanCallMonsters checks
 * requested reinforcements against a total cap, a memory check and a formation-width check, then
 * reserves character slots for them. Each round, _beginRound resets 32 pooled nodes and relinks
 * two lists that share the same head and tail sentinels: action order (next/prev) and formation
 * order (nextQueue/prevQueue). _makeChara inserts a node into both lists and _killList removes it
 * from both. The alive/dead tests and the target helpers read those lists, the player AI methods
 * fill ai_params from tactic settings, and the print methods log slots and lists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class CMonsterAI : CppClass
{
	/// <summary>
	/// Returns how many of the requested monsters can be called and reserves a free character
	/// record for each one. Each record is flagged call_reserved_tmp and its entry's result_num is
	/// counted up. When more than one kind is requested, the call is all-or-nothing: any shortfall
	/// from the memory or width check returns 0. The requested total and the granted count are kept
	/// in m_cCallMonsters and m_cAllowCallMonsters.
	/// </summary>
	public int CanCallMonsters(ACTION_LIST_E action_id, int my_unit_id, GROUP_ID my_group_id, int my_group_list_id, int num_of_array, CALL_UNIT_INFO[] call_monster, bool memory_check_enabled = true, bool width_check_enabled = true)
	{
		// Both counters are cleared up front, so every early return of 0 leaves them at zero.
		this.m_cCallMonsters = 0;
		this.m_cAllowCallMonsters = 0;
		int monsterCount = dq_battle.btlChrMan.ChooseSide(GROUP_ABSID.MONSTER, null, 32, true, false, false, -1, false);
		int defeatedCount = dq_battle.BtlResult.GetDefeatedCount();
		// Remaining budget under the cap of 99 for live monsters plus defeated ones. For example,
		// 5 on the field and 90 defeated leave 4.
		int restCount = 99 - monsterCount - defeatedCount;
		int[] callUnitIds = new int[12];
		int callCount = 0;
		// Flattens the request into one unit id per monster, so two entries of 2 and 3 give five
		// ids. Both loops stop once the running total reaches 8.
		for (int i = 0; i < num_of_array && callCount < 8; i++)
		{
			int unit_id = call_monster[i].unit_id;
			for (int j = 0; j < call_monster[i].num; j++)
			{
				callUnitIds[callCount++] = unit_id;
				if (callCount >= 8)
				{
					break;
				}
			}
		}
		int memoryAllowed = 0;
		if (memory_check_enabled)
		{
			// The memory check receives the flattened ids and returns how many of them are
			// allowed.
			memoryAllowed = buildMonster.btlBuildMonster.MemoryCheck2(callUnitIds, callCount);
		}
		else
		{
			memoryAllowed = callCount;
		}
		if (memoryAllowed <= 0)
		{
			return 0;
		}
		// With several kinds, anything short of the full count rejects the whole call. A single
		// kind keeps the partial allowance.
		if (num_of_array > 1 && memoryAllowed < callCount)
		{
			return 0;
		}
		int widthAllowed = 0;
		if (width_check_enabled)
		{
			widthAllowed = buildMonster.btlBuildMonster.PartyWidthCheck(my_unit_id, my_group_id, callUnitIds, callCount);
		}
		else
		{
			// Without the width check, the limit comes from the encounter tile's maximum monster
			// count. Zero and values above 12 both become 12.
			int maxMonster = dq_battle.EncountMonsters.TileInfo().cMaxMonster;
			if (maxMonster == 0)
			{
				maxMonster = 12;
			}
			if (maxMonster > 12)
			{
				maxMonster = 12;
			}
			int currentMonsters = dq_battle.btlChrMan.ChooseSide(GROUP_ABSID.MONSTER, null, 32, true, false, false, -1, false);
			widthAllowed = callCount;
			// The request is clipped to the free places. For example, a maximum of 8 with 5
			// present allows 3 of 4 requested. A single kind gets 3, while two kinds return 0 at
			// the check below.
			if (widthAllowed > maxMonster - currentMonsters)
			{
				widthAllowed = maxMonster - currentMonsters;
			}
		}
		if (widthAllowed <= 0)
		{
			return 0;
		}
		if (num_of_array > 1 && widthAllowed < callCount)
		{
			return 0;
		}
		// The smaller of the two allowances becomes the shared budget for the allocation loop.
		if (widthAllowed < memoryAllowed)
		{
			if (widthAllowed <= 0)
			{
				return 0;
			}
			if (num_of_array > 1 && widthAllowed < callCount)
			{
				return 0;
			}
			memoryAllowed = widthAllowed;
		}
		int allowedCount = 0;
		BTL_CHARA_INFO[] calledCharas = new BTL_CHARA_INFO[32];
		int calledIndex = 0;
		// The counters are cleared again before the loop totals them.
		this.m_cCallMonsters = 0;
		this.m_cAllowCallMonsters = 0;
		for (int k = 0; k < num_of_array; k++)
		{
			int callUnitId = call_monster[k].unit_id;
			int callNum = call_monster[k].num;
			call_monster[k].result_num = 0;
			// m_cCallMonsters counts every requested monster, including ones that end up not
			// granted.
			this.m_cCallMonsters += callNum;
			GROUP_ID groupId = GROUP_ID.NONE;
			if (restCount > 0 && memoryAllowed > 0)
			{
				// Picks the group for this entry, subject to the entry's deny flags for free and
				// already used groups. Any result outside groups 2–5 is treated as no group.
				groupId = dq_battle.btlChrMan.GetProperGroupIDForMonster(callUnitId, my_group_id, call_monster[k].deny_to_call_to_free_group, call_monster[k].deny_to_call_to_used_group);
				if ((int)groupId < 2 || (int)groupId > 5)
				{
					groupId = GROUP_ID.NONE;
				}
			}
			for (int l = 0; l < callNum; l++)
			{
				int sceneId = -1;
				int groupListId = -1;
				int subId = -1;
				// Scene, group-list and sub ids are only requested while a group was found and
				// both the cap and the memory budget remain.
				if ((int)groupId > 0 && restCount > 0 && memoryAllowed > 0)
				{
					sceneId = dq_battle.btlChrMan.GetFreeSceneIDForMonster();
					groupListId = dq_battle.btlChrMan.GetFreeGroupListIDForMonster(groupId);
					subId = dq_battle.btlChrMan.GetFreeSubIDForMonster(callUnitId, SUBID_CONTROL_MODE_E.SUBID_CONTROL_MODE_NORMAL);
				}
				// A record is claimed only when all three ids are valid: scene id above 0, the
				// other two 0 or more.
				if (sceneId > 0 && subId >= 0 && groupListId >= 0 && restCount > 0 && memoryAllowed > 0)
				{
					BTL_CHARA_INFO freeCharaInfoForMonster = dq_battle.btlChrMan.GetFreeCharaInfoForMonster(-1, -1);
					if (freeCharaInfoForMonster)
					{
						freeCharaInfoForMonster.unit_id = callUnitId;
						freeCharaInfoForMonster.first_unit_id = callUnitId;
						freeCharaInfoForMonster.scene_id = (short)sceneId;
						freeCharaInfoForMonster.group_id = groupId;
						freeCharaInfoForMonster.group_list_id = (short)groupListId;
						freeCharaInfoForMonster.monster_sub_id = (short)subId;
						calledCharas[calledIndex++] = freeCharaInfoForMonster;
						freeCharaInfoForMonster.call_reserved_tmp = true;
						call_monster[k].result_num++;
						// Each granted monster uses up one unit of both the cap budget and the
						// memory-and-width budget. The loop stops granting once either budget
						// reaches zero.
						restCount--;
						memoryAllowed--;
						allowedCount++;
					}
				}
			}
			// This is checked only after an entry finishes, so the entry that reaches 8
			// reservations is still completed.
			if (calledIndex >= 8)
			{
				break;
			}
		}
		this.m_cAllowCallMonsters = allowedCount;

		return allowedCount;
	}
    
	/// <summary>
	/// Clears only the requested-count counter. The granted count has its own reset.
	/// </summary>
	public void ResetCallMonsters()
	{
		this.m_cCallMonsters = 0;
	}

	public void ResetAllowCallMonsters()
	{
		this.m_cAllowCallMonsters = 0;
	}

	public int GetCallMonsters()
	{
		return this.m_cCallMonsters;
	}

	public int GetAllowCallMonsters()
	{
		return this.m_cAllowCallMonsters;
	}

	public void ResetTeamTechCount()
	{
		// team_tech_count is static, so its value is shared by every CMonsterAI instance.
		CMonsterAI.team_tech_count = 0;
	}

	public int CountupTeamTechCount()
	{
		// Increments first and returns the new value, so the first call after a reset returns 1.
		return CMonsterAI.team_tech_count = CMonsterAI.team_tech_count + 1;
	}

	public int GetTeamTechCount()
	{
		return CMonsterAI.team_tech_count;
	}

	/// <summary>
	/// Only acts while an event battle runs with the EV_BTL_BOSS_RAPUSON_01 monster group. It
	/// searches for unit 441 and applies status 38 to it, with the unit as both source and target.
	/// </summary>
	public void SetSpecialCondtion()
	{
		if (dq_ctrl_ext.IsRunEventBattle())
		{
			EV_BTL eventBattleMonsterGroupID = dq_ctrl_ext.GetEventBattleMonsterGroupID();
			if (eventBattleMonsterGroupID == EV_BTL.EV_BTL_BOSS_RAPUSON_01)
			{
				BTL_CHARA_INFO bossChara = dq_battle.btlChrMan.SearchUnit(441, true, false, -1, false);
				if (bossChara)
				{
					this.statTurnOn(bossChara, 38, ACTION_LIST_E.NULL, bossChara, STATUS_EFFECT_TYPE.SELF);
				}
			}
		}
	}

	public void printCharacterList()
	{
        // Builds a three-part dump into one debug string and prints it once at the end. The parts
        // are every character slot, the action-order list, and the formation-order list.
        BattleDebugString debugString = new BattleDebugString();
        BTL_CHARA_INFO[] charaInfos = dq_battle.btlChrMan.GetCharaInfoPtr();
        debugString.Add(string.Format("=========== [ Round : {0} ] ===========\n", this.getRoundCount()));
        debugString.Add("- Character List for All -\n");
        string allList = String.Empty;
        for (int i = 0; i < 32; i++)
        {
            BTL_CHARA_INFO charaInfo = charaInfos[i];
            int identification = -1;
            int unit_id = -1;
            int first_unit_id = -1;
            int begin_unit_id = -1;
            int monster_sub_id = -1;
            int metamorphose_unit_id = -1;
            int scene_id = -1;
            GROUP_ID groupId = GROUP_ID.NONE;
            int group_list_id = -1;
            int hp = -1;
            int action_count = -1;
            int action_count_max = -1;
            ACTION_LIST_E action_id = ACTION_LIST_E.NONE;
            int appear_round = -1;
            int dead_round = -1;
            bool extinction = false;
            bool standby = false;
            // A slot without character info keeps every field at -1. The check below then skips
            // it.
            if (charaInfo)
            {
                identification = charaInfo.identification;
                unit_id = charaInfo.unit_id;
                first_unit_id = charaInfo.first_unit_id;
                begin_unit_id = charaInfo.begin_unit_id;
                monster_sub_id = charaInfo.monster_sub_id;
                metamorphose_unit_id = charaInfo.metamorphose_unit_id;
                scene_id = charaInfo.scene_id;
                groupId = charaInfo.group_id;
                group_list_id = charaInfo.group_list_id;
                hp = charaInfo.GetHp();
                action_count = charaInfo.ai_params.action_count;
                action_count_max = charaInfo.ai_params.action_count_max;
                action_id = charaInfo.ai_params.action_id;
                appear_round = charaInfo.appear_round;
                dead_round = charaInfo.dead_round;
                extinction = charaInfo.extinction;
                // The standby flag is only read for slots whose unit id is above 0.
                if (unit_id > 0)
                {
                    standby = charaInfo.is_standby;
                }
            }
            // Slots where both the scene id and the unit id are -1 count as empty and are left out
            // of the listing.
            if (scene_id == -1 && unit_id == -1)
            {
                continue;
            }
            allList += string.Format("[{0:d}]sid={1:d},uid[{2:d}(<{3:d}<{4:d}):{5:d}](m:{6:d}),grp[id={7:d}:listid={8:d}],act[id={9:d},cnt={10:d}/{11:d}],id={12:d},hp={13:d},Appear={14:d},Die={15:d}{16}{17}\n", new object[]
			{
				i,
				scene_id,
				unit_id,
				begin_unit_id,
				first_unit_id,
				monster_sub_id,
				metamorphose_unit_id,
				groupId,
				group_list_id,
				action_id,
				action_count,
				action_count_max,
				identification,
				hp,
				appear_round,
				dead_round,
				(!extinction) ? string.Empty : "del",
				(!standby) ? string.Empty : "<Stay>"
			});
        }
        debugString.Add(allList);
        ACTION_CHAR_LIST node = this.m_head;
        int index = 0;
        debugString.Add("- Character List for Action Order -\n");
        // Walks the action-order links from the head sentinel, listing each node with its priority
        // in hex and its alive flag.
        while (node.next)
        {
            node = node.next;
            BTL_CHARA_INFO pCharInfo = node.pCharInfo;
            int unitId = -1;
            int subId = -1;
            int sceneId = -1;
            GROUP_ID groupId2 = GROUP_ID.NONE;
            int groupListId = -1;
            if (pCharInfo)
            {
                unitId = pCharInfo.unit_id;
                subId = pCharInfo.monster_sub_id;
                sceneId = pCharInfo.scene_id;
                groupId2 = pCharInfo.group_id;
                groupListId = pCharInfo.group_list_id;
            }
            debugString.Add(string.Format("[{0:d}]sid={1:d},uid[{2:d}:{3:d}],grp[{4:d}:{5:d}],prio={6:x}H,alive={7:d}\n", new object[]
			{
				index,
				sceneId,
				unitId,
				subId,
				groupId2,
				groupListId,
				node.priority,
				node.alive
			}));
            index++;
        }
        ACTION_CHAR_LIST queueNode = this.m_head;
        int queueIndex = 0;
        debugString.Add("- Character List for Arrangement -");
        string arrangement = String.Empty;
        // Walks the formation-order links. It stops at the tail sentinel, whose priorityQueue is
        // 65535.
        while (queueNode.nextQueue)
        {
            queueNode = queueNode.nextQueue;
            if (queueNode.priorityQueue == ACTION_PRIORITY.END)
            {
                break;
            }
            BTL_CHARA_INFO queueCharInfo = queueNode.pCharInfo;
            int queueUnitId = -1;
            int queueSubId = -1;
            int queueSceneId = -1;
            GROUP_ID queueGroupId = GROUP_ID.NONE;
            int queueGroupListId = -1;
            if (queueCharInfo)
            {
                queueUnitId = queueCharInfo.unit_id;
                queueSubId = queueCharInfo.monster_sub_id;
                queueSceneId = queueCharInfo.scene_id;
                queueGroupId = queueCharInfo.group_id;
                queueGroupListId = queueCharInfo.group_list_id;
            }
            arrangement += string.Format("[{0:d}]sid={1:d},uid[{2:d}:{3:d}],grp[{4:d}:{5:d}],prioQ={6:x}H,alive={7:d}\n", new object[]
			{
				queueIndex,
				queueSceneId,
				queueUnitId,
				queueSubId,
				queueGroupId,
				queueGroupListId,
				queueNode.priorityQueue,
				queueNode.alive
			});
            queueIndex++;
        }
        debugString.Add(arrangement);
        debugString.Add("===========================================\n");
        debugString.Print();
	}

	/// <summary>
	/// Logs the action-order list with each character's name, status marks and stats, three lines
	/// per character.
	/// </summary>
	public void printCharacterList2()
	{
		BattleDebug.Log(string.Format("========== StartStatus Action Order:Round={0} ============\n", dq_battle_cond.GetCurrentBattleRound()));
		ACTION_CHAR_LIST node = this.m_head;
		// The walk starts at the head sentinel and moves to the next node before reading it. The
		// head itself is never printed.
		while (node.next)
		{
			node = node.next;
			BTL_CHARA_INFO pCharInfo = node.pCharInfo;
			int unitId = -1;
			int monster_sub_id = -1;
			int scene_id = -1;
			GROUP_ID groupId = GROUP_ID.NONE;
			int group_list_id = -1;
			int level = -1;
			int hp = -1;
			int hpMax = -1;
			int mp = -1;
			int mpMax = -1;
			int power = -1;
			int defence = -1;
			int baseDefence = -1;
			int agility = -1;
			int baseAgility = -1;
			long state = 0L;
			ACTION_SUBSTATUS_E subState = ACTION_SUBSTATUS_E.NULL;
			int tameLevel = 0;
			int tameLevelLimit = 0;
			int action_count = -1;
			int action_count_max = -1;
			ACTION_LIST_E action_id = ACTION_LIST_E.NONE;
			int appear_round = -1;
			int dead_round = -1;
			bool extinction = false;
			bool standby = false;
			string name = string.Empty;
			string statusText = string.Empty;
			string statusMark = null;
			string substatusName = null;
			if (pCharInfo)
			{
				unitId = pCharInfo.unit_id;
				monster_sub_id = pCharInfo.monster_sub_id;
				scene_id = pCharInfo.scene_id;
				groupId = pCharInfo.group_id;
				group_list_id = pCharInfo.group_list_id;
				level = pCharInfo.sts_param.level;
				hp = pCharInfo.GetHp();
				hpMax = pCharInfo.GetHpMax();
				mp = pCharInfo.GetMp();
				mpMax = pCharInfo.GetMpMax();
				power = pCharInfo.sts_param.power[1];
				defence = pCharInfo.sts_param.defence[1];
				baseDefence = pCharInfo.sts_param.defence[0];
				agility = pCharInfo.sts_param.agility[1];
				baseAgility = pCharInfo.sts_param.agility[0];
				state = pCharInfo.GetState();
				subState = pCharInfo.GetSubState(19);
				tameLevel = pCharInfo.GetTameLevel();
				tameLevelLimit = pCharInfo.GetTameLevelLimit();
				action_count = pCharInfo.ai_params.action_count;
				action_count_max = pCharInfo.ai_params.action_count_max;
				action_id = pCharInfo.ai_params.action_id;
				appear_round = pCharInfo.appear_round;
				dead_round = pCharInfo.dead_round;
				extinction = pCharInfo.extinction;
				if (unitId > 0)
				{
					standby = pCharInfo.is_standby;
				}
				btl_mess.automake_chara_name(unitId, pCharInfo, ref name, true);
				// The status mark is built from the state bits and status timers, and the
				// sub-status from sub-state slot 19. An empty mark is replaced by a fixed label.
				statusMark = dq_battle.monsterAI.GetStatusMarkAll(state, pCharInfo.ai_params.status_timer);
				substatusName = dq_battle.monsterAI.GetSubstatusName(ACTION_STATUS_E.SKIPTURN, subState);
				if (string.IsNullOrEmpty(statusMark))
				{
					statusMark = "正常";
				}
				if (!string.IsNullOrEmpty(substatusName))
				{
					statusText = string.Format("{0} [{1}]", statusMark, substatusName);
				}
				else
				{
					statusText = statusMark;
				}
			}
			if (scene_id == -1 && unitId == -1)
			{
				continue;
			}
			// Empty marks become empty strings so the format calls below never receive null.
			if (string.IsNullOrEmpty(statusMark))
			{
				statusMark = string.Empty;
			}
			if (string.IsNullOrEmpty(substatusName))
			{
				substatusName = string.Empty;
			}
			string line = string.Empty;
			line += string.Format("{0:}:{1}  状態={2}{3}\n", new object[]
			{
				scene_id,
				name,
				statusText,
				(!standby) ? string.Empty : "<待機>"
			});
			line += string.Format("    LV{0},HP{1}/{2},MP{3}/{4},AT{5},DF{6}/{7},AG{8}/{9}\n", new object[]
			{
				level,
				hp,
				hpMax,
				mp,
				mpMax,
				power,
				defence,
				baseDefence,
				agility,
				baseAgility
			});
			line += string.Format("    TAME{0}/{1},UID{2}:{3},GID{4}:{5},ACT{6}:{7}/{8},始R{9},終R{10}{11}\n", new object[]
			{
				tameLevel,
				tameLevelLimit,
				unitId,
				monster_sub_id,
				groupId,
				group_list_id,
				action_id,
				action_count,
				action_count_max,
				appear_round,
				dead_round,
				(!extinction) ? string.Empty : "<消>"
			});
			BattleDebug.Log(line);
		}
		BattleDebug.Log("==========================================\n");
	}

	/// <summary>
	/// Logs every character slot with full stats, headed by the defeated count against the cap of
	/// 99 that CanCallMonsters also uses.
	/// </summary>
	public void printCharacterList3()
	{
		BattleDebug.Log(string.Format("============= Finish：Defeated={0}/{1}MAX =============\n", dq_battle.BtlResult.GetDefeatedCount(), 99));
		BTL_CHARA_INFO[] charaInfos = dq_battle.btlChrMan.GetCharaInfoPtr();
		// Walks all 32 slots directly rather than either linked list, so characters that were
		// unlinked still appear.
		for (int i = 0; i < 32; i++)
		{
			BTL_CHARA_INFO charaInfo = charaInfos[i];
			int unit_id = -1;
			int first_unit_id = -1;
			int begin_unit_id = -1;
			int monster_sub_id = -1;
			int scene_id = -1;
			GROUP_ID groupId = GROUP_ID.NONE;
			int group_list_id = -1;
			int level = -1;
			int hp = -1;
			int hpMax = -1;
			int mp = -1;
			int mpMax = -1;
			int power = -1;
			int defence = -1;
			int baseDefence = -1;
			int agility = -1;
			int baseAgility = -1;
			long state = 0L;
			ACTION_SUBSTATUS_E subState = ACTION_SUBSTATUS_E.NULL;
			int tameLevel = 0;
			int tameLevelLimit = 0;
			int action_count = -1;
			int action_count_max = -1;
			ACTION_LIST_E action_id = ACTION_LIST_E.NONE;
			int appear_round = -1;
			int dead_round = -1;
			bool extinction = false;
			bool standby = false;
			string name = string.Empty;
			string statusText = string.Empty;
			string statusMark = null;
			string substatusName = null;
			if (charaInfo)
			{
				unit_id = charaInfo.unit_id;
				first_unit_id = charaInfo.first_unit_id;
				begin_unit_id = charaInfo.begin_unit_id;
				monster_sub_id = charaInfo.monster_sub_id;
				scene_id = charaInfo.scene_id;
				groupId = charaInfo.group_id;
				group_list_id = charaInfo.group_list_id;
				level = charaInfo.sts_param.level;
				hp = charaInfo.GetHp();
				hpMax = charaInfo.GetHpMax();
				mp = charaInfo.GetMp();
				mpMax = charaInfo.GetMpMax();
				power = charaInfo.sts_param.power[1];
				defence = charaInfo.sts_param.defence[1];
				baseDefence = charaInfo.sts_param.defence[0];
				agility = charaInfo.sts_param.agility[1];
				baseAgility = charaInfo.sts_param.agility[0];
				state = charaInfo.GetState();
				subState = charaInfo.GetSubState(19);
				tameLevel = charaInfo.GetTameLevel();
				tameLevelLimit = charaInfo.GetTameLevelLimit();
				action_count = charaInfo.ai_params.action_count;
				action_count_max = charaInfo.ai_params.action_count_max;
				action_id = charaInfo.ai_params.action_id;
				appear_round = charaInfo.appear_round;
				dead_round = charaInfo.dead_round;
				extinction = charaInfo.extinction;
				if (unit_id > 0)
				{
					standby = charaInfo.is_standby;
				}
				btl_mess.automake_chara_name(unit_id, charaInfo, ref name, true);
				statusMark = dq_battle.monsterAI.GetStatusMarkAll(state, charaInfo.ai_params.status_timer);
				substatusName = dq_battle.monsterAI.GetSubstatusName(ACTION_STATUS_E.SKIPTURN, subState);
				if (string.IsNullOrEmpty(statusMark))
				{
					statusMark = "Normal";
				}
				if (!string.IsNullOrEmpty(substatusName))
				{
					statusText = string.Format("{0} [{1}]", statusMark, substatusName);
				}
				else
				{
					statusText = statusMark;
				}
			}
			if (scene_id == -1 && unit_id == -1)
			{
				continue;
			}
			if (string.IsNullOrEmpty(statusMark))
			{
				statusMark = string.Empty;
			}
			if (string.IsNullOrEmpty(substatusName))
			{
				substatusName = string.Empty;
			}
			string line = string.Empty;
			line += string.Format("{0}:{1} Status={2}{3}\n", new object[]
			{
				scene_id,
				name,
				statusText,
				(!standby) ? string.Empty : "<Stay>"
			});
			line += string.Format("    LV{0}, HP{1}/{2}, MP{3}/{4}, AT{5}, DF{6}/{7}, AG{8}/{9}\n", new object[]
			{
				level,
				hp,
				hpMax,
				mp,
				mpMax,
				power,
				defence,
				baseDefence,
				agility,
				baseAgility
			});
			line += string.Format("    TAME{0}/{1}, UID{2}:{3}, GID{4}:{5}, ACT{6}:{7}/{8}, 始R{9}, 終R{10}{11}\n", new object[]
			{
				tameLevel,
				tameLevelLimit,
				unit_id,
				monster_sub_id,
				groupId,
				group_list_id,
				action_id,
				action_count,
				action_count_max,
				appear_round,
				dead_round,
				(!extinction) ? string.Empty : "<消>"
			});
			// An extra line is added only when the current unit id differs from the first or
			// round-start unit id. It shows all three ids.
			if (unit_id != first_unit_id || unit_id != begin_unit_id)
			{
				line += string.Format("      UIDChng：Init={0} . Rstart={1} . Rend={2}\n", first_unit_id, begin_unit_id, unit_id);
			}
			BattleDebug.Log(line);
		}
		BattleDebug.Log("===========================================\n");
	}

	public bool GetExecWholeAction()
	{
		return this.m_ExecWholeAction;
	}

	/// <summary>
	/// Takes the first pooled node that has no character and links it into both lists. Returns
	/// null, after a failed assert, when all 32 nodes are in use.
	/// </summary>
	protected ACTION_CHAR_LIST _makeChara(BTL_CHARA_INFO pCharInfo, int priority)
	{
		int i = 0;
		ACTION_CHAR_LIST node = null;
		ACTION_CHAR_LIST entry = null;
       
        for (i= 0; i < 32; i++)
        {
            entry = this.m_aCharList[i];
            if (!entry.pCharInfo)
            {
                break;
            }
        }
        if (i >= 32)
        {
            Debug.Assert(false);
            return null;
        }
        
        // The action-order walk stops at the first node whose priority is strictly greater. An
        // equal priority therefore goes after the existing ones. The tail's 65535 ends the walk
        // when no node is greater.
        node = this.m_head;
        while (node.next)
        {
            node = node.next;
            if (node.priority > priority)
            {
                break;
            }
        }
        // The new node is linked before the stop node. Its prev link must be read before node.prev
        // is overwritten.
        entry.prev = node.prev;
        entry.next = node;
        node.prev.next = entry;
        node.prev = entry;


        // The formation key is the group id in the high byte and the group-list id in the low
        // byte. For example, group 2, list 3 gives 0x0203.
        ushort queuePriority = (ushort)((((int)pCharInfo.group_id & 255) << 8) | (pCharInfo.group_list_id & 255));
        node = this.m_head;
        while (node.nextQueue)
        {
            node = node.nextQueue;
            if (node.priorityQueue == ACTION_PRIORITY.END)
            {
                break;
            }
            if (node.priorityQueue == queuePriority)
            {
                // Nodes with an equal key are ordered at random: about half the time the new node
                // goes before an equal node, otherwise the walk continues past it.
                if (Conversion.rand() % 256 < 128)
                {
                    break;
                }
            }
            else if (node.priorityQueue > queuePriority)
            {
                break;
            }
        }
        entry.prevQueue = node.prevQueue;
        entry.nextQueue = node;
        node.prevQueue.nextQueue = entry;
        node.prevQueue = entry;
        // Node fields are reset after linking because pooled nodes keep values from earlier use.
        entry.alive = true;
        entry.killRequest = false;
        entry.firstPriority = false;
        entry.priority = (ushort)priority;
        entry.priorityQueue = queuePriority;
        entry.pCharInfo = pCharInfo;
        return entry;
	}

	/// <summary>
	/// Starts a new round. It advances the round counter, marks every group entry true, rebuilds
	/// both lists empty, and records default target candidates for each side.
	/// </summary>
	protected void _beginRound()
	{
		// If the increment makes the round counter negative, it restarts at 0.
		if ((this.m_cRound += 1) < 0)
		{
			this.m_cRound = 0;
		}
		for (int i = 0; i < 6; i++)
		{
			for (int j = 0; j < 6; j++)
			{
				this.m_aGroup[i, j] = true;
			}
		}
		for (int k = 0; k < 32; k++)
		{
			this.m_aCharList[k].ZeroClear();
		}
		// Head and tail sentinels are linked directly in both lists. The tail's 65535 priorities
		// make every ordered walk stop at it.
		this.m_head.ZeroClear();
		this.m_head.prev = null;
		this.m_head.prevQueue = null;
		this.m_head.next = this.m_tail;
		this.m_head.nextQueue = this.m_tail;
		this.m_tail.ZeroClear();
		this.m_tail.prev = this.m_head;
		this.m_tail.prevQueue = this.m_head;
		this.m_tail.priority = ACTION_PRIORITY.END;
		this.m_tail.priorityQueue = ACTION_PRIORITY.END;
		// Row 0 of the target tables is filled from side absId 1 and row 1 from absId 0. Within
		// each row, slots 2 and 3 are computed and every other slot is -1.
		for (int l = 0; l <= 1; l++)
		{
			BTL_CHARA_INFO[] sideCharas = new BTL_CHARA_INFO[32];
			int absId;
			if (l == 0)
			{
				absId = 1;
			}
			else
			{
				absId = 0;
			}
			GROUP_ABSID grp_abs = (GROUP_ABSID)absId;
			int sideCount = dq_battle.btlChrMan.ChooseSide(grp_abs, sideCharas, 32, true, false, false, -1, false);
			for (int m = 0; m < 4; m++)
			{
				if (m == 2)
				{
					this.m_ca_target_scene_id[l, m] = -1;
					this.m_ca_target_identification[l, m] = -1;
					int lowestHp = -1;
					for (int n = 0; n < sideCount; n++)
					{
						BTL_CHARA_INFO charaInfo = sideCharas[n];
						// Slot 2 takes the lowest-HP character. Only a strictly lower HP replaces
						// it, so ties keep the earlier character.
						if (charaInfo.GetHp() < lowestHp || lowestHp < 0)
						{
							this.m_ca_target_scene_id[l, m] = charaInfo.scene_id;
							this.m_ca_target_identification[l, m] = charaInfo.identification;
							lowestHp = charaInfo.GetHp();
						}
					}
				}
				else if (m == 3)
				{
					this.m_ca_target_scene_id[l, m] = -1;
					this.m_ca_target_identification[l, m] = -1;
					GROUP_ID lastGroupId = GROUP_ID.NONE;
					int lastGroupListId = -1;
					for (int idx = 0; idx < sideCount; idx++)
					{
						BTL_CHARA_INFO charaInfo2 = sideCharas[idx];
						bool isLater = false;
						// Slot 3 keeps the character furthest along in group, then list, order.
						// The first candidate always qualifies because lastGroupListId starts at
						// -1.
						if ((int)lastGroupId < 0 || lastGroupListId < 0)
						{
							isLater = true;
						}
						else
						{
							if ((int)charaInfo2.group_id > (int)lastGroupId)
							{
								isLater = true;
							}
							if (charaInfo2.group_id == lastGroupId && charaInfo2.group_list_id > lastGroupListId)
							{
								isLater = true;
							}
						}
						if (isLater)
						{
							this.m_ca_target_scene_id[l, m] = charaInfo2.scene_id;
							this.m_ca_target_identification[l, m] = charaInfo2.identification;
							lastGroupId = charaInfo2.group_id;
							lastGroupListId = charaInfo2.group_list_id;
						}
					}
				}
				else
				{
					this.m_ca_target_scene_id[l, m] = -1;
					this.m_ca_target_identification[l, m] = -1;
				}
			}
		}
		// Iteration starts at the head sentinel. m_pCurrent must be moved to a real node before
		// the checks below read its pCharInfo.
		this.m_pCurrent = this.m_head;
	}

	/// <summary>
	/// True when the current node is still linked, not marked for removal, and below its action
	/// count limit. HP is not checked.
	/// </summary>
	protected bool _isActiveChar()
	{
		if (!this.m_pCurrent.alive)
		{
			return false;
		}
		if (this.m_pCurrent.killRequest)
		{
			return false;
		}
		if (this.m_pCurrent.pCharInfo.ai_params.action_count >= this.m_pCurrent.pCharInfo.ai_params.action_count_max)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// The same test as _isActiveChar with an added HP check, so a character at 0 HP counts as not
	/// alive.
	/// </summary>
	protected bool _isAliveChar()
	{
		if (!this.m_pCurrent.alive)
		{
			return false;
		}
		if (this.m_pCurrent.killRequest)
		{
			return false;
		}
		if (this.m_pCurrent.pCharInfo.ai_params.action_count >= this.m_pCurrent.pCharInfo.ai_params.action_count_max)
		{
			return false;
		}
		if (dq_monster_ai._g_getCurrentHP(this.m_pCurrent.pCharInfo) <= 0)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Alive means linked, not marked for removal, without firstPriority set, in groups 2–5, and
	/// above 0 HP.
	/// </summary>
	protected bool _isAliveMonsterSide(ACTION_CHAR_LIST pList)
	{
		if (!pList.alive)
		{
			return false;
		}
		if (pList.killRequest)
		{
			return false;
		}
		if (pList.firstPriority)
		{
			return false;
		}
		if ((int)pList.pCharInfo.group_id < 2)
		{
			return false;
		}
		if ((int)pList.pCharInfo.group_id > 5)
		{
			return false;
		}
		if (dq_monster_ai._g_getCurrentHP(pList.pCharInfo) <= 0)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Same rules as the groups 2–5 test, but for groups 0 and 1.
	/// </summary>
	protected bool _isAlivePlayerSide(ACTION_CHAR_LIST pList)
	{
		if (!pList.alive)
		{
			return false;
		}
		if (pList.killRequest)
		{
			return false;
		}
		if (pList.firstPriority)
		{
			return false;
		}
		if ((int)pList.pCharInfo.group_id < 0)
		{
			return false;
		}
		if ((int)pList.pCharInfo.group_id > 1)
		{
			return false;
		}
		if (dq_monster_ai._g_getCurrentHP(pList.pCharInfo) <= 0)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Same rules, limited to group 0.
	/// </summary>
	protected bool _isAlivePlayer(ACTION_CHAR_LIST pList)
	{
		if (!pList.alive)
		{
			return false;
		}
		if (pList.killRequest)
		{
			return false;
		}
		if (pList.firstPriority)
		{
			return false;
		}
		if (pList.pCharInfo.group_id != 0)
		{
			return false;
		}
		if (dq_monster_ai._g_getCurrentHP(pList.pCharInfo) <= 0)
		{
			return false;
		}
		return true;
	}

	protected bool _isAliveNPC(ACTION_CHAR_LIST pList)
	{
		if (!pList.alive)
		{
			return false;
		}
		if (pList.killRequest)
		{
			return false;
		}
		if (pList.firstPriority)
		{
			return false;
		}
		if (pList.pCharInfo.group_id != GROUP_ID.NPC)
		{
			return false;
		}
		if (dq_monster_ai._g_getCurrentHP(pList.pCharInfo) <= 0)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Empty nodes and negative unit ids are never counted as dead. For groups 2–5, dead means
	/// unlinked, marked for removal, or at 0 HP or below.
	/// </summary>
	protected bool _isDeadMonsterSide(ACTION_CHAR_LIST pList)
	{
		if (!pList.pCharInfo)
		{
			return false;
		}
		if (pList.pCharInfo.unit_id < 0)
		{
			return false;
		}
		if ((int)pList.pCharInfo.group_id < 2)
		{
			return false;
		}
		if ((int)pList.pCharInfo.group_id > 5)
		{
			return false;
		}
		if (!pList.alive)
		{
			return true;
		}
		if (pList.killRequest)
		{
			return true;
		}
		if (dq_monster_ai._g_getCurrentHP(pList.pCharInfo) > 0)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Same dead rule as the groups 2–5 test, applied to groups 0 and 1.
	/// </summary>
	protected bool _isDeadPlayerSide(ACTION_CHAR_LIST pList)
	{
		if (!pList.pCharInfo)
		{
			return false;
		}
		if (pList.pCharInfo.unit_id < 0)
		{
			return false;
		}
		if ((int)pList.pCharInfo.group_id < 0)
		{
			return false;
		}
		if ((int)pList.pCharInfo.group_id > 1)
		{
			return false;
		}
		if (!pList.alive)
		{
			return true;
		}
		if (pList.killRequest)
		{
			return true;
		}
		if (dq_monster_ai._g_getCurrentHP(pList.pCharInfo) > 0)
		{
			return false;
		}
		return true;
	}

	protected bool _isMonsterNPC(BTL_CHARA_INFO pCharInfo)
	{
		// True for every group except HEROES.
		return pCharInfo.group_id != GROUP_ID.HEROES;
	}

	/// <summary>
	/// Counts living characters per group into m_cCharAlive[0..5], walking the formation list up to
	/// the tail.
	/// </summary>
	protected void _countAliveChar()
	{
		for (int i = 0; i < 6; i++)
		{
			this.m_cCharAlive[i] = 0;
		}
		ACTION_CHAR_LIST node = this.m_head;
		while (node.nextQueue)
		{
			node = node.nextQueue;
			if (node.priorityQueue == ACTION_PRIORITY.END)
			{
				break;
			}
			if (this._isAlivePlayerSide(node) || this._isAliveMonsterSide(node))
			{
				// The high byte of the formation key is the group id, so for example key 0x0301
				// adds to group 3.
				this.m_cCharAlive[node.priorityQueue >> 8]++;
			}
		}
	}

	protected void _killList()
	{
		ACTION_CHAR_LIST node = this.m_head;
		ACTION_CHAR_LIST next = null;
		// The next link is saved first because ZeroClear wipes the node's links. The walk ends
		// when a null next is reached.
		for (; node; node = next)
		{
			next = node.next;
			if (node.killRequest)
			{
				// Marked nodes are unlinked from both lists before clearing. Clearing frees them
				// for _makeChara to reuse.
				node.prev.next = node.next;
				node.next.prev = node.prev;
				node.prevQueue.nextQueue = node.nextQueue;
				node.nextQueue.prevQueue = node.prevQueue;
				node.ZeroClear();
			}
		}
	}

	/// <summary>
	/// Uses the same packing as the formation key in _makeChara: group id in the high byte, list id
	/// in the low byte.
	/// </summary>
	private int MAKE_PRIORITY(GROUP_ID gid, int glid)
	{
		return ((int)gid & 255) << 8 | (glid & 255);
	}

	/// <summary>
	/// Returns the living, non-standby character whose packed key is closest to the given group and
	/// list. Only characters on the same side of the group-0/NPC split are considered. Returns null
	/// when none qualify, after a failed assert.
	/// </summary>
	protected BTL_CHARA_INFO _getNearestChar(GROUP_ID group_id, int group_list_id, bool confused = false)
	{
		int basePriority = this.MAKE_PRIORITY(group_id, group_list_id);
		BTL_CHARA_INFO result = null;
		int minDistance = -1;
		BTL_CHARA_INFO[] charaInfos = dq_battle.btlChrMan.GetCharaInfoPtr();
		for (int i = 0; i < 32; i++)
		{
			BTL_CHARA_INFO charaInfo = charaInfos[i];
			if (((int)group_id == 0 || group_id == GROUP_ID.NPC) && ((int)charaInfo.group_id != 0 && charaInfo.group_id != GROUP_ID.NPC))
			{
				continue;
			}
			if ((int)group_id != 0 && group_id != GROUP_ID.NPC && ((int)charaInfo.group_id == 0 || charaInfo.group_id == GROUP_ID.NPC))
			{
				continue;
			}
			if (charaInfo.GetHp() <= 0)
			{
				continue;
			}
			if (charaInfo.IsStandby())
			{
				continue;
			}
			// When confused, the character at the given group and list position itself is
			// excluded.
			if (confused && charaInfo.group_id == group_id && charaInfo.group_list_id == group_list_id)
			{
				continue;
			}
			int charaPriority = this.MAKE_PRIORITY(charaInfo.group_id, charaInfo.group_list_id);
			// For example, from group 3 list 1 (0x301), group 3 list 4 is 3 away and group 2 list
			// 0 is 257 away. Same-group characters therefore win first. On ties the lower slot
			// index is kept.
			int distance = Conversion.abs(basePriority - charaPriority);
			if (minDistance > distance || minDistance < 0)
			{
				result = charaInfo;
				minDistance = distance;
			}
		}
		Debug.Assert(result);
		return result;
	}

	/// <summary>
	/// Asks the tactic AI, via CalcReserveAct, for a reserved action. ai_params changes only when
	/// the returned action id is above 0, and then the action is set for one use.
	/// </summary>
	protected void _execPlayerAIReserve(BTL_CHARA_INFO pCharInfo)
	{
		if (!pCharInfo.CanAction(false, false))
		{
			return;
		}
		CPlayerAI2 playerAI = new CPlayerAI2();
		BTL_AI_PARAM ai_params = pCharInfo.ai_params;
		user_param.DQ_AI_PARAM aiParam = new user_param.DQ_AI_PARAM();
		// The last argument is false here and true in _execPlayerAI. Otherwise the two methods
		// load the tactic parameters the same way.
		user_param.GetPlayerAiActionParam(pCharInfo.scene_id, aiParam, (int)pCharInfo.ai_params.playerAIType, false);
		playerAI.SetArgs(null, this.m_head, aiParam);
		DQ_AI_THINK_PARAM thinkResult = playerAI.CalcReserveAct(pCharInfo);
		if ((int)thinkResult.action_id > 0)
		{
			ai_params.action_id = thinkResult.action_id;
			ai_params.target_group_id = thinkResult.target_group_id;
			ai_params.target_group_list_id = thinkResult.target_group_list_id;
			ai_params.p_action_data = this.getActionDataPtr(ai_params.action_id);
			if (ai_params.p_action_data)
			{
				ai_params.direction = ai_params.p_action_data.direction;
				ai_params.range = ai_params.p_action_data.range;
			}
			ai_params.action_count = 0;
			ai_params.action_count_max = 1;
			ai_params.action_deny_metamorphose = false;
			dq_player_ai.AI_PRINTF(string.Format("AI予約系行動確認：アクションID = {0}({1}) スコア = {2:F2}\n", ai_params.action_id, action_name.GetActionNameEx(ai_params.action_id), thinkResult.score));
		}
	}

	/// <summary>
	/// Picks the best action for a character with CalcBestAct2 and writes it into ai_params.
	/// Characters that cannot act are left unchanged.
	/// </summary>
	protected void _execPlayerAI(BTL_CHARA_INFO pCharInfo)
	{
		if (!pCharInfo.CanAction(false, false))
		{
			return;
		}
		CPlayerAI2 playerAI = new CPlayerAI2();
		BTL_AI_PARAM ai_params = pCharInfo.ai_params;
		DQ_AI_THINK_PARAM thinkResult = new DQ_AI_THINK_PARAM();
		user_param.DQ_AI_PARAM aiParam = new user_param.DQ_AI_PARAM();
		user_param.GetPlayerAiActionParam(pCharInfo.scene_id, aiParam, (int)pCharInfo.ai_params.playerAIType, true);
		playerAI.SetArgs(null, this.m_head, aiParam);
		thinkResult = playerAI.CalcBestAct2(pCharInfo);
		// A negative action id means no action was chosen. The fallback has no target and depends
		// on the tactic type.
		if ((int)thinkResult.action_id < 0)
		{
			thinkResult.target_group_id = GROUP_ID.NONE;
			thinkResult.target_group_list_id = -1;
			switch (pCharInfo.ai_params.playerAIType)
			{
			case PLAYER_AI_TYPE.GANGAN:
			case PLAYER_AI_TYPE.LIFE:
			case PLAYER_AI_TYPE.BALANCE:
			case PLAYER_AI_TYPE.NOSPELL:
				thinkResult.action_id = (ACTION_LIST_E)aiParam.action_id[0];
				break;
			case PLAYER_AI_TYPE.TENSION:
				thinkResult.action_id = ACTION_LIST_E.ACCMULATE;
				// The tension tactic uses ACCMULATE until the tame level reaches the tension
				// limit, then uses the first configured action.
				if (btl_chrinfo.getTensionLimit() <= pCharInfo.GetTameLevel())
				{
					thinkResult.action_id = (ACTION_LIST_E)aiParam.action_id[0];
				}
				break;
			default:
				// For an unknown tactic type the method asserts and returns without writing any
				// action.
				Debug.Assert(false);
				return;
			}
		}
		ai_params.action_id = thinkResult.action_id;
		ai_params.target_group_id = thinkResult.target_group_id;
		ai_params.target_group_list_id = thinkResult.target_group_list_id;
		ai_params.p_action_data = this.getActionDataPtr(ai_params.action_id);
		if (ai_params.p_action_data)
		{
			ai_params.direction = ai_params.p_action_data.direction;
			ai_params.range = ai_params.p_action_data.range;
		}
		ai_params.action_count = 0;
		ai_params.action_count_max = 1;
		ai_params.action_deny_metamorphose = false;
		// When an item was chosen, its number, the user and the held-item position are stored. The
		// user is the unit id minus 1000, so unit 1002 is stored as 2.
		if (thinkResult.use_item_id != 0)
		{
			pCharInfo.sts_param.use_item_no = (short)thinkResult.use_item_id;
			pCharInfo.sts_param.use_item_who = (short)(pCharInfo.unit_id - 1000);
			pCharInfo.sts_param.use_item_pos = (short)thinkResult.use_have_item_id;
		}
		dq_player_ai.AI_PRINTF(string.Format("行動確認：アクションID = {0}({1}) スコア = {2:F2}\n", ai_params.action_id, action_name.GetActionNameEx(ai_params.action_id), thinkResult.score));
	}
}
