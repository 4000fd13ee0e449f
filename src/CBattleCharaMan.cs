/*
 * Keeps a fixed table of 32 battle character records and hands out the record, scene id (128 to
 * 143), group, place in group and per-type sub id that a newly called monster needs. Each
 * allocator tries unused values first, then takes one held by a dead, unreserved monster, marking
 * that holder extinct with a recycle flag until ResetReservedFlags clears it.
 * MakeCharaInfoForMonster chains these lookups and fills the stats; PushCharaInfo and PopCharaInfo
 * snapshot and restore identifiers, with sub id state kept in static tables. The rest filters the
 * table by group, side, unit and HP, and drives positions, angles, motions and visibility of scene
 * characters.
 */
using System.Collections.Generic;
using UnityEngine;

public class CBattleCharaMan : CppClass
{
	/// <summary>
	/// Equals the length of both sub id tables; the loops below use the literal 8 instead.
	/// </summary>
	private const int subid_info_num = 8;

	/// <summary>
	/// Set to 0 by ResetBasePosCmdAll and to 1 by ResetBasePosAtKAll; each of them returns early
	/// when the value already matches, unless forced with flg.
	/// </summary>
	public int now_arrange;

	/// <summary>
	/// Every loop in this class walks indexes 0 to 31 of this table. GetFreeCharaInfo treats a
	/// record with unit_id at or below zero as unused, while several lookups below accept unit_id
	/// zero and skip only negative ones.
	/// </summary>
	public BTL_CHARA_INFO[] battle_chara = mg_memory.NEW_TABLE<BTL_CHARA_INFO>(null, 32);

	/// <summary>
	/// One entry per monster type: the type id and the last sub id handed out for it. Entries with
	/// monster_type_id at or below zero are free to be claimed; being static, the tables are shared
	/// by every instance.
	/// </summary>
	private static CBattleCharaMan.T_SUBID_INFO[] subid_info = mg_memory.NEW_TABLE<CBattleCharaMan.T_SUBID_INFO>(null, 8);

	/// <summary>
	/// Snapshot of subid_info, written on initialize and push and copied back on pop; the normal
	/// path also reads it when all 16 sub ids of a type are taken.
	/// </summary>
	private static CBattleCharaMan.T_SUBID_INFO[] subid_info_mem = mg_memory.NEW_TABLE<CBattleCharaMan.T_SUBID_INFO>(null, 8);

	/// <summary>
	/// When this is 4, the fallback group search in GetProperGroupIDForMonster runs up to MONSTERS4
	/// instead of MONSTERS3.
	/// </summary>
	public int initial_group_num;

	/// <summary>
	/// UpdateGroupPoseInfo fills index 0 from the player side's records and index 1 from
	/// btl_putmons; the getters below index these arrays with (int)side.
	/// </summary>
	public Vector3[] center_side = new Vector3[2];

	public float[] width_side = new float[2];

	public float[] height_side = new float[2];

	/// <summary>
	/// One entry per group id 0 to 5, refreshed by UpdateGroupPoseInfo.
	/// </summary>
	public Vector3[] center_group = new Vector3[6];

	public float[] width_group = new float[6];

	public float[] height_group = new float[6];

	/// <summary>
	/// Counter stamped on each record GetFreeCharaInfo returns.
	/// </summary>
	public int current_identification;

	public BTL_CHARA_INFO[] GetCharaInfoPtr()
	{
		return this.battle_chara;
	}

	/// <summary>
	/// Searches in four passes and stops at the first hit: pass 1 takes any slot whose unit_id is
	/// at or below zero; passes 2 to 4 only consider monsters with HP at or below zero that died in
	/// an earlier round and carry no reserve or recycle_object flag. Pass 2 wants first_unit_id
	/// equal to primary_search_unit_id, pass 3 any first_unit_id other than avoid_search_unit_id,
	/// pass 4 any such record; passes 2 and 3 never match when their id is not positive. Returns
	/// null when all passes fail.
	/// </summary>
	public BTL_CHARA_INFO GetFreeCharaInfo(int primary_search_unit_id = -1, int avoid_search_unit_id = -1)
	{
		// A monster that died during the current round is not reused yet, because its dead_round
		// is not below this value.
		int currentBattleRound = dq_battle_cond.GetCurrentBattleRound();
		BTL_CHARA_INFO btl_CHARA_INFO = null;
		for (int i = 1; i <= 4; i++)
		{
			for (int j = 0; j < 32; j++)
			{
				BTL_CHARA_INFO btl_CHARA_INFO2 = this.battle_chara[j];
				if (i == 1)
				{
					if (btl_CHARA_INFO2.unit_id <= 0)
					{
						btl_CHARA_INFO = btl_CHARA_INFO2;
						break;
					}
				}
				else if (btl_CHARA_INFO2.IsSide() == GROUP_ABSID.MONSTER && btl_CHARA_INFO2.GetHp() <= 0 && btl_CHARA_INFO2.dead_round < currentBattleRound && !btl_CHARA_INFO2.call_reserved && !btl_CHARA_INFO2.call_reserved_tmp && !btl_CHARA_INFO2.recycle_object)
				{
					if (i == 2)
					{
						if (0 < primary_search_unit_id && btl_CHARA_INFO2.first_unit_id == primary_search_unit_id)
						{
							btl_CHARA_INFO = btl_CHARA_INFO2;
							break;
						}
					}
					else if (i == 3)
					{
						if (0 < avoid_search_unit_id && btl_CHARA_INFO2.first_unit_id != avoid_search_unit_id)
						{
							btl_CHARA_INFO = btl_CHARA_INFO2;
							break;
						}
					}
					else
					{
						btl_CHARA_INFO = btl_CHARA_INFO2;
						break;
					}
				}
				if (btl_CHARA_INFO)
				{
					break;
				}
			}
			// The breaks above only leave the slot loop; this check stops the remaining passes
			// once a record is found.
			if (btl_CHARA_INFO)
			{
				break;
			}
		}
		if (btl_CHARA_INFO)
		{
			btl_CHARA_INFO.Initialize();
			this.current_identification++;
			// Keeps the stamp within 0 to 9999: after 9999 the increment gives 10000, which wraps
			// to 0.
			this.current_identification %= 10000;
			btl_CHARA_INFO.identification = this.current_identification;
		}
		return btl_CHARA_INFO;
	}

	/// <summary>
	/// Refuses a new record when 12 or more monster records with a positive unit_id are alive or
	/// reserved for calling (call_reserved or call_reserved_tmp); dead, unreserved monsters do not
	/// count toward the limit. Otherwise defers to GetFreeCharaInfo with the same search ids.
	/// </summary>
	public BTL_CHARA_INFO GetFreeCharaInfoForMonster(int primary_search_unit_id = -1, int avoid_search_unit_id = -1)
	{
		int num = 0;
		for (int i = 0; i < 32; i++)
		{
			BTL_CHARA_INFO btl_CHARA_INFO = this.battle_chara[i];
			if (0 < btl_CHARA_INFO.unit_id && btl_CHARA_INFO.IsSide() == GROUP_ABSID.MONSTER && (btl_CHARA_INFO.GetHp() > 0 || btl_CHARA_INFO.call_reserved || btl_CHARA_INFO.call_reserved_tmp))
			{
				num++;
			}
		}
		if (num >= 12)
		{
			return null;
		}
		return this.GetFreeCharaInfo(primary_search_unit_id, avoid_search_unit_id);
	}

	/// <summary>
	/// Finds a scene id in 128 to 143 for a monster. Pass 1 returns the lowest id no record with a
	/// positive unit_id holds. Pass 2 accepts an id only if every holder died in an earlier round,
	/// is unreserved and is not already marked recycle_scene_id; any other holder disqualifies it.
	/// Of the accepted holders, the one with the lowest dead_round is cleared and marked extinct
	/// and recycle_scene_id. Returns -1 when no id qualifies. Example: in round 5, id 131 held only
	/// by records that died in rounds 2 and 4 yields 131 and clears the round-2 record.
	/// </summary>
	public int GetFreeSceneIDForMonster()
	{
		int currentBattleRound = dq_battle_cond.GetCurrentBattleRound();
		int result = -1;
		for (int i = 1; i <= 2; i++)
		{
			for (int j = 128; j < 144; j++)
			{
				BTL_CHARA_INFO btl_CHARA_INFO = null;
				// Pass 1 presumes the id free until a holder turns up; pass 2 needs at least one
				// recyclable holder before the id counts.
				bool flag = (i == 1) ? true : false;
				for (int k = 0; k < 32; k++)
				{
					BTL_CHARA_INFO btl_CHARA_INFO2 = this.battle_chara[k];
					if (0 < btl_CHARA_INFO2.unit_id)
					{
						if (btl_CHARA_INFO2.scene_id == j)
						{
							if (i == 1)
							{
								flag = false;
								break;
							}
							if (btl_CHARA_INFO2.GetHp() <= 0 && btl_CHARA_INFO2.dead_round < currentBattleRound && !btl_CHARA_INFO2.call_reserved && !btl_CHARA_INFO2.call_reserved_tmp && !btl_CHARA_INFO2.recycle_scene_id)
							{
								flag = true;
								if (btl_CHARA_INFO)
								{
									if (btl_CHARA_INFO.dead_round > btl_CHARA_INFO2.dead_round)
									{
										btl_CHARA_INFO = btl_CHARA_INFO2;
									}
								}
								else
								{
									btl_CHARA_INFO = btl_CHARA_INFO2;
								}
							}
							else
							{
								flag = false;
								btl_CHARA_INFO = null;
								break;
							}
						}
					}
				}
				if (flag)
				{
					result = j;
					if (btl_CHARA_INFO)
					{
						btl_CHARA_INFO.ClearUnitInfo(true);
						btl_CHARA_INFO.extinction = true;
						btl_CHARA_INFO.recycle_scene_id = true;
						break;
					}
					break;
				}
			}
			// Leaves the pass loop once an id in range was found; a result of -1 falls through to
			// the next pass.
			if (128 <= result && result < 144)
			{
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Copies the two fields entry by entry, so dst keeps its own entry objects; dst's length
	/// drives the loop and both tables have 8 entries.
	/// </summary>
	private void T_SUBID_INFO_Copy(CBattleCharaMan.T_SUBID_INFO[] dst, CBattleCharaMan.T_SUBID_INFO[] src)
	{
		for (int i = 0; i < dst.Length; i++)
		{
			dst[i].Copy(src[i]);
		}
	}

	/// <summary>
	/// Keeps the per-type sub id state. INITIALIZE sets every entry to type -1 and last sub id -1
	/// and snapshots it; PUSH copies the live table to the snapshot and POP copies it back; these
	/// three return 0. In the normal mode a negative unit_id gives -1; otherwise the result is 0
	/// when no other record of the same monster type carries a sub id of 0 or more, a free number
	/// from 1 to 16 when one does, or, with all 16 taken, the sub id of the earliest-dead reusable
	/// record of that type, else -1.
	/// </summary>
	public int GetFreeSubIDForMonster(int unit_id, SUBID_CONTROL_MODE_E mode = SUBID_CONTROL_MODE_E.SUBID_CONTROL_MODE_NORMAL)
	{
		if (mode == SUBID_CONTROL_MODE_E.SUBID_CONTROL_MODE_INITIALIZE)
		{
			for (int i = 0; i < 8; i++)
			{
				CBattleCharaMan.subid_info[i].monster_type_id = -1;
				CBattleCharaMan.subid_info[i].last_sub_id = -1;
			}
			this.T_SUBID_INFO_Copy(CBattleCharaMan.subid_info_mem, CBattleCharaMan.subid_info);
			return 0;
		}
		if (mode == SUBID_CONTROL_MODE_E.SUBID_CONTROL_MODE_PUSH)
		{
			this.T_SUBID_INFO_Copy(CBattleCharaMan.subid_info_mem, CBattleCharaMan.subid_info);
			return 0;
		}
		if (mode == SUBID_CONTROL_MODE_E.SUBID_CONTROL_MODE_POP)
		{
			this.T_SUBID_INFO_Copy(CBattleCharaMan.subid_info, CBattleCharaMan.subid_info_mem);
			return 0;
		}
		// The control modes, which callers invoke with unit_id -1, have already returned above.
		if (unit_id < 0)
		{
			return -1;
		}
		int result = -1;
		// Sub ids are shared by all unit ids that map to the same monster type.
		int num = btl_chrinfo._unitid_to_monstertypeid(unit_id);
		CBattleCharaMan.T_SUBID_INFO t_SUBID_INFO = null;
		CBattleCharaMan.T_SUBID_INFO t_SUBID_INFO2 = null;
		for (int j = 0; j < 8; j++)
		{
			if (CBattleCharaMan.subid_info[j].monster_type_id == num)
			{
				t_SUBID_INFO = CBattleCharaMan.subid_info[j];
				t_SUBID_INFO2 = CBattleCharaMan.subid_info_mem[j];
				break;
			}
		}
		// No entry for this type yet: the first entry whose type id is at or below zero is claimed
		// and restarted at 0. After INITIALIZE every entry is -1, so all eight are claimable; the
		// snapshot partner stays null for a newly claimed entry.
		if (t_SUBID_INFO == null)
		{
			for (int k = 0; k < 8; k++)
			{
				if (CBattleCharaMan.subid_info[k].monster_type_id <= 0)
				{
					t_SUBID_INFO = CBattleCharaMan.subid_info[k];
					t_SUBID_INFO.monster_type_id = num;
					t_SUBID_INFO.last_sub_id = 0;
					t_SUBID_INFO2 = null;
					break;
				}
			}
		}
		// Looks for another record of the same type that already carries a sub id of 0 or more. A
		// record prepared by MakeCharaInfoForMonster has -1 at this point, so it does not find
		// itself. If the first match has sub id 0 it is renumbered to 1, so once a second monster
		// of the type appears the numbering starts at 1.
		bool flag = false;
		for (int l = 0; l < 32; l++)
		{
			BTL_CHARA_INFO btl_CHARA_INFO = this.battle_chara[l];
			if (btl_CHARA_INFO)
			{
				if (0 < btl_CHARA_INFO.unit_id)
				{
					if (0 <= btl_CHARA_INFO.monster_sub_id)
					{
						int num2 = btl_chrinfo._unitid_to_monstertypeid(btl_CHARA_INFO.unit_id);
						if (num == num2)
						{
							flag = true;
							if (btl_CHARA_INFO.monster_sub_id == 0)
							{
								btl_CHARA_INFO.monster_sub_id = 1;
							}
							break;
						}
					}
				}
			}
		}
		// A lone monster of its type gets 0 and the counter restarts, so the next one of the type
		// begins numbering from 1.
		if (!flag)
		{
			t_SUBID_INFO.last_sub_id = 0;
			return 0;
		}
		if (t_SUBID_INFO.last_sub_id < 0)
		{
			t_SUBID_INFO.last_sub_id = 0;
		}
		bool flag2 = false;
		// Tries up to 16 numbers, advancing last_sub_id and wrapping from 17 back to 1; a number
		// counts as taken if any record of this type holds it, dead or alive. Example: with
		// last_sub_id 15 and 16 held, the tries are 16 (taken), then 1.
		for (int m = 0; m < 16; m++)
		{
			t_SUBID_INFO.last_sub_id++;
			if (t_SUBID_INFO.last_sub_id > 16)
			{
				t_SUBID_INFO.last_sub_id = 1;
			}
			bool flag3 = false;
			for (int n = 0; n < 32; n++)
			{
				BTL_CHARA_INFO btl_CHARA_INFO2 = this.battle_chara[n];
				if (btl_CHARA_INFO2)
				{
					if (0 < btl_CHARA_INFO2.unit_id)
					{
						int num3 = btl_chrinfo._unitid_to_monstertypeid(btl_CHARA_INFO2.unit_id);
						if (num == num3 && t_SUBID_INFO.last_sub_id == btl_CHARA_INFO2.monster_sub_id)
						{
							flag3 = true;
							break;
						}
					}
				}
			}
			if (!flag3)
			{
				flag2 = true;
				result = t_SUBID_INFO.last_sub_id;
				break;
			}
		}
		// All 16 numbers are held. last_sub_id is restored from the snapshot, and the dead,
		// non-extinct, unreserved record of the type with the lowest dead_round gives up its sub
		// id; it is marked extinct and recycle_monster_sub_id so the next search skips it.
		if (!flag2)
		{
			BTL_CHARA_INFO btl_CHARA_INFO3 = null;
			t_SUBID_INFO.last_sub_id = t_SUBID_INFO2.last_sub_id;
			for (int num4 = 0; num4 < 32; num4++)
			{
				BTL_CHARA_INFO btl_CHARA_INFO4 = this.battle_chara[num4];
				if (btl_CHARA_INFO4)
				{
					if (0 < btl_CHARA_INFO4.unit_id)
					{
						if (btl_CHARA_INFO4.GetHp() <= 0 && !btl_CHARA_INFO4.extinction && !btl_CHARA_INFO4.call_reserved && !btl_CHARA_INFO4.call_reserved_tmp && !btl_CHARA_INFO4.recycle_monster_sub_id)
						{
							int num5 = btl_chrinfo._unitid_to_monstertypeid(btl_CHARA_INFO4.unit_id);
							if (t_SUBID_INFO.monster_type_id == num5)
							{
								if (btl_CHARA_INFO3 == null)
								{
									btl_CHARA_INFO3 = btl_CHARA_INFO4;
								}
								else if (btl_CHARA_INFO3.dead_round > btl_CHARA_INFO4.dead_round)
								{
									btl_CHARA_INFO3 = btl_CHARA_INFO4;
								}
							}
						}
					}
				}
			}
			if (btl_CHARA_INFO3 != null)
			{
				btl_CHARA_INFO3.extinction = true;
				btl_CHARA_INFO3.recycle_monster_sub_id = true;
				result = btl_CHARA_INFO3.monster_sub_id;
			}
		}
		return result;
	}

	/// <summary>
	/// Chooses a monster group for a call. With both deny flags set it returns NONE at once. A
	/// hinted group is checked first against the hint unit and the deny flags; with only a hint
	/// unit, the group of the first record with that first_unit_id is reused. Any pick from those
	/// steps is dropped if it holds a non-extinct record of another first_unit_id or 8 or more
	/// alive or reserved members. Failing all that, it scans the monster groups in three passes.
	/// </summary>
	public GROUP_ID GetProperGroupIDForMonster(int hint_unit_id = -1, GROUP_ID hint_group_id = GROUP_ID.NONE, bool deny_to_call_to_free_group = false, bool deny_to_call_to_used_group = false)
	{
		if (deny_to_call_to_free_group && deny_to_call_to_used_group)
		{
			return GROUP_ID.NONE;
		}
		GROUP_ID result = GROUP_ID.NONE;
		bool flag = false;
		bool flag2 = true;
		// Both hints given: the hinted group passes only if every record with a positive unit_id
		// in it came from hint_unit_id; flag2 records whether it has any such record at all. A
		// used group is then refused under deny_to_call_to_used_group and an empty one under
		// deny_to_call_to_free_group.
		if (0 < hint_unit_id && 0 < (int)hint_group_id)
		{
			flag = true;
			flag2 = false;
			for (int i = 0; i < 32; i++)
			{
				BTL_CHARA_INFO btl_CHARA_INFO = this.battle_chara[i];
				if (0 < btl_CHARA_INFO.unit_id)
				{
					if (btl_CHARA_INFO.group_id == hint_group_id)
					{
						flag2 = true;
						if (btl_CHARA_INFO.first_unit_id != hint_unit_id)
						{
							flag = false;
							break;
						}
					}
				}
			}
			if (flag)
			{
				if (flag2)
				{
					if (deny_to_call_to_used_group)
					{
						flag = false;
					}
				}
				else if (deny_to_call_to_free_group)
				{
					flag = false;
				}
			}
			if (flag)
			{
				result = hint_group_id;
			}
			else
			{
				// A refused hint is replaced by NONE before the later checks read hint_group_id.
				hint_group_id = GROUP_ID.NONE;
			}
		}
		// Group hint without a unit: the group is taken only if no record with a positive unit_id
		// sits in it and free groups are not denied.
		if (hint_unit_id <= 0 && 0 < (int)hint_group_id && !deny_to_call_to_free_group)
		{
			flag = true;
			for (int j = 0; j < 32; j++)
			{
				BTL_CHARA_INFO btl_CHARA_INFO2 = this.battle_chara[j];
				if (0 < btl_CHARA_INFO2.unit_id)
				{
					if (btl_CHARA_INFO2.group_id == hint_group_id)
					{
						flag = false;
						break;
					}
				}
			}
			if (flag)
			{
				result = hint_group_id;
			}
		}
		// Unit hint without a group: reuse the group of the first record whose first_unit_id
		// matches, in table order; this scan does not look at unit_id or HP.
		if ((int)hint_group_id <= 0 && !deny_to_call_to_used_group && 0 < hint_unit_id)
		{
			flag = false;
			for (int k = 0; k < 32; k++)
			{
				BTL_CHARA_INFO btl_CHARA_INFO3 = this.battle_chara[k];
				if (btl_CHARA_INFO3.first_unit_id == hint_unit_id)
				{
					flag = true;
					result = btl_CHARA_INFO3.group_id;
					break;
				}
			}
		}
		// Final check on whatever the earlier steps picked. Example: with 8 members of the group
		// alive, the pick is dropped even if all of them came from the hint unit.
		if (flag)
		{
			int num = 0;
			for (int l = 0; l < 32; l++)
			{
				BTL_CHARA_INFO btl_CHARA_INFO4 = this.battle_chara[l];
				if (btl_CHARA_INFO4.group_id == result)
				{
					if (0 < hint_unit_id && !btl_CHARA_INFO4.extinction && btl_CHARA_INFO4.first_unit_id != hint_unit_id)
					{
						flag = false;
						result = GROUP_ID.NONE;
						break;
					}
					if (btl_CHARA_INFO4.GetHp() > 0 || btl_CHARA_INFO4.call_reserved || btl_CHARA_INFO4.call_reserved_tmp)
					{
						num++;
					}
				}
			}
			if (num >= 8)
			{
				flag = false;
				result = GROUP_ID.NONE;
			}
		}
		// Fallback over MONSTERS1 to MONSTERS3, or to MONSTERS4 when initial_group_num is 4, in
		// enum order. Pass 1 (skipped under deny_to_call_to_used_group) joins a group whose living
		// members all came from hint_unit_id and number fewer than 8; without a positive hint unit
		// it never matches. Pass 2 takes a group with no record of positive unit_id, and pass 3 a
		// group whose every such record is dead, unreserved and not yet recycle_group_id; both are
		// skipped under deny_to_call_to_free_group.
		if (!flag)
		{
			GROUP_ID group_ID = GROUP_ID.MONSTERS1;
			GROUP_ID group_ID2 = GROUP_ID.MONSTERS3;
			if (this.initial_group_num == 4)
			{
				group_ID2 = GROUP_ID.MONSTERS4;
			}
			for (int m = 1; m <= 3; m++)
			{
				if (m == 1 && deny_to_call_to_used_group)
				{
					continue;
				}
				if (m == 2 && deny_to_call_to_free_group)
				{
					continue;
				}
				if (m == 3 && deny_to_call_to_free_group)
				{
					continue;
				}
				for (GROUP_ID group_ID3 = group_ID; group_ID3 <= group_ID2; group_ID3++)
				{
					int num2 = 0;
					bool flag3 = false;
					bool flag4 = false;
					// Pass 2 starts with the group counted free and fails on its first member;
					// pass 3 starts false and needs at least one recyclable member.
					flag = (m == 2);
					for (int n = 0; n < 32; n++)
					{
						BTL_CHARA_INFO btl_CHARA_INFO5 = this.battle_chara[n];
						if (btl_CHARA_INFO5.group_id == group_ID3 && 0 < btl_CHARA_INFO5.unit_id)
						{
							if (m == 1)
							{
								if (0 < hint_unit_id && btl_CHARA_INFO5.GetHp() > 0)
								{
									num2++;
									if (btl_CHARA_INFO5.first_unit_id == hint_unit_id)
									{
										flag3 = true;
									}
									else
									{
										flag4 = true;
									}
								}
							}
							else
							{
								if (m == 2)
								{
									flag = false;
									break;
								}
								if (btl_CHARA_INFO5.GetHp() <= 0 && !btl_CHARA_INFO5.call_reserved && !btl_CHARA_INFO5.call_reserved_tmp && !btl_CHARA_INFO5.recycle_group_id)
								{
									flag = true;
								}
								else
								{
									flag = false;
									break;
								}
							}
						}
					}
					// Example for pass 1 with hint 40: three living members all from 40 pass; a
					// single living member from 41 sets flag4 and fails the group.
					if (m == 1)
					{
						flag = false;
						if (flag3 && !flag4 && num2 < 8)
						{
							flag = true;
						}
					}
					if (flag)
					{
						result = group_ID3;
						if (m == 3)
						{
							// A recycled group has every record in it marked extinct and
							// recycle_group_id, including ones without a positive unit_id, so pass
							// 3 skips it until ResetReservedFlags runs.
							for (int num3 = 0; num3 < 32; num3++)
							{
								BTL_CHARA_INFO btl_CHARA_INFO6 = this.battle_chara[num3];
								if (btl_CHARA_INFO6.group_id == result)
								{
									btl_CHARA_INFO6.extinction = true;
									btl_CHARA_INFO6.recycle_group_id = true;
								}
							}
						}
						break;
					}
				}
				// Stops at the first pass that found a group inside the searched range; otherwise
				// the next pass runs.
				if ((int)result >= (int)group_ID && (int)result <= (int)group_ID2)
				{
					break;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Finds a place number 0 to 7 in group_id, ignoring extinct records and those without a
	/// positive unit_id. Pass 1 returns the lowest number no such record holds. Pass 2 accepts a
	/// number only when all its holders are dead, unreserved and not yet recycle_group_list_id,
	/// then marks the earliest-dead holder extinct and recycle_group_list_id. A negative group_id
	/// or no match gives -1. Unlike the scene id search, the old holder is not cleared and its
	/// death round is not compared with the current round.
	/// </summary>
	public int GetFreeGroupListIDForMonster(GROUP_ID group_id)
	{
		if ((int)group_id < 0)
		{
			return -1;
		}
		int result = -1;
		for (int i = 1; i <= 2; i++)
		{
			for (int j = 0; j < 8; j++)
			{
				BTL_CHARA_INFO btl_CHARA_INFO = null;
				bool flag = (i == 1) ? true : false;
				for (int k = 0; k < 32; k++)
				{
					BTL_CHARA_INFO btl_CHARA_INFO2 = this.battle_chara[k];
					if (0 < btl_CHARA_INFO2.unit_id)
					{
						if (!btl_CHARA_INFO2.extinction)
						{
							if (btl_CHARA_INFO2.group_id == group_id)
							{
								if (btl_CHARA_INFO2.group_list_id == j)
								{
									if (i == 1)
									{
										flag = false;
										break;
									}
									if (btl_CHARA_INFO2.GetHp() <= 0 && !btl_CHARA_INFO2.call_reserved && !btl_CHARA_INFO2.call_reserved_tmp && !btl_CHARA_INFO2.recycle_group_list_id)
									{
										flag = true;
										if (btl_CHARA_INFO)
										{
											if (btl_CHARA_INFO.dead_round > btl_CHARA_INFO2.dead_round)
											{
												btl_CHARA_INFO = btl_CHARA_INFO2;
											}
										}
										else
										{
											btl_CHARA_INFO = btl_CHARA_INFO2;
										}
									}
									else
									{
										flag = false;
										break;
									}
								}
							}
						}
					}
				}
				if (flag)
				{
					result = j;
					if (btl_CHARA_INFO)
					{
						btl_CHARA_INFO.extinction = true;
						btl_CHARA_INFO.recycle_group_list_id = true;
						break;
					}
					break;
				}
			}
			if (0 <= result && result < 8)
			{
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Builds a monster record for unit_id in the group and place the caller supplies. It takes a
	/// free record, then a scene id, then a sub id, in that order; any failure returns null.
	/// Recycle marks already set by these lookups stay until ResetReservedFlags.
	/// </summary>
	public BTL_CHARA_INFO MakeCharaInfoForMonster(int unit_id, GROUP_ID group_id, int group_list_id, int primary_search_unit_id = -1, int avoid_search_unit_id = -1)
	{
		if (btl_chrinfo.get_unit_category(unit_id) == UNIT_CATEGORY.UNKNOWN)
		{
			return null;
		}
		BTL_CHARA_INFO freeCharaInfoForMonster = this.GetFreeCharaInfoForMonster(primary_search_unit_id, avoid_search_unit_id);
		if (freeCharaInfoForMonster == null)
		{
			return null;
		}
		int freeSceneIDForMonster = this.GetFreeSceneIDForMonster();
		if (freeSceneIDForMonster < 128 || 144 <= freeSceneIDForMonster)
		{
			return null;
		}
		// Setting -1 first keeps this record out of GetFreeSubIDForMonster's search for others of
		// the same type and keeps it from blocking any number.
		freeCharaInfoForMonster.monster_sub_id = -1;
		int freeSubIDForMonster = this.GetFreeSubIDForMonster(unit_id, SUBID_CONTROL_MODE_E.SUBID_CONTROL_MODE_NORMAL);
		if (freeSubIDForMonster < 0)
		{
			return null;
		}
		int currentBattleRound = dq_battle_cond.GetCurrentBattleRound();
		// Ordinary monsters get their stats from the monster parameter table here; MONSTER_EX
		// units are registered through btl_monsterteam instead, as enemy or, in battle load with
		// the player's party, as friend.
		if (btl_chrinfo.get_unit_category(unit_id) != UNIT_CATEGORY.MONSTER_EX)
		{
			BTL_MONSTER_PARAM monsterParam = dq_battle_data.btlMonsterParam.GetMonsterParam(unit_id);
			if (monsterParam == null)
			{
				return null;
			}
			BTL_STS_PARAM sts_param = freeCharaInfoForMonster.sts_param;
			freeCharaInfoForMonster.unit_id = unit_id;
			freeCharaInfoForMonster.first_unit_id = unit_id;
			freeCharaInfoForMonster.begin_unit_id = unit_id;
			freeCharaInfoForMonster.scene_id = (short)freeSceneIDForMonster;
			freeCharaInfoForMonster.group_id = group_id;
			freeCharaInfoForMonster.group_list_id = (short)group_list_id;
			freeCharaInfoForMonster.monster_sub_id = (short)freeSubIDForMonster;
			freeCharaInfoForMonster.mons_dat = dq_battle_data.btlMonsterID.GetData(unit_id);
			freeCharaInfoForMonster.act_param = dq_battle_data.btlActParam.GetBattleActionParam(unit_id);
			freeCharaInfoForMonster.charadata_bit = 0;
			freeCharaInfoForMonster.extinction = false;
			freeCharaInfoForMonster.is_standby = false;
			freeCharaInfoForMonster.had_been_dead = false;
			freeCharaInfoForMonster.appear_round = currentBattleRound;
			freeCharaInfoForMonster.dead_round = 0;
			freeCharaInfoForMonster.dead_turn = 0;
			sts_param.level = monsterParam.level;
			// Index 0 of each stat is filled from the adjusted parameter and index 1 is copied
			// from it below; tikara and power both come from power, stamina and defence both from
			// defence.
			sts_param.hp[0] = dq_battle.AdjustMonsterParam(monsterParam.maxHP);
			sts_param.mp[0] = (short)dq_battle.AdjustMonsterParam(monsterParam.maxMP);
			sts_param.agility[0] = (short)dq_battle.AdjustMonsterParam(monsterParam.agility);
			sts_param.tikara[0] = dq_battle.AdjustMonsterParam(monsterParam.power);
			sts_param.power[0] = dq_battle.AdjustMonsterParam(monsterParam.power);
			sts_param.stamina[0] = dq_battle.AdjustMonsterParam(monsterParam.defence);
			sts_param.defence[0] = dq_battle.AdjustMonsterParam(monsterParam.defence);
			sts_param.tame_level = 0;
			sts_param.tame_before = 0;
			sts_param.tame_count = 0;
			sts_param.tame_total = 0;
			sts_param.current_id = unit_id;
			sts_param.p_current_param = monsterParam;
			freeCharaInfoForMonster.ai_params.p_monster_data = monsterParam;
			sts_param.exp = dq_battle.AdjustMonsterParam(monsterParam.exp);
			sts_param.gold = dq_battle.AdjustMonsterParam(monsterParam.gold);
			// HP is raised to at least 1 before the copy into index 1.
			if (sts_param.hp[0] < 1)
			{
				sts_param.hp[0] = 1;
			}
			sts_param.hp[1] = sts_param.hp[0];
			sts_param.mp[1] = sts_param.mp[0];
			sts_param.agility[1] = sts_param.agility[0];
			sts_param.tikara[1] = sts_param.tikara[0];
			sts_param.power[1] = sts_param.power[0];
			sts_param.stamina[1] = sts_param.stamina[0];
			sts_param.defence[1] = sts_param.defence[0];
			sts_param.is_extended_range_of_attack = false;
			sts_param.is_equipped_shield = false;
			sts_param.agility_mod = 0;
			sts_param.defence_mod = 0;
			// Outside event battles HP is cut by a random 0 to 20 percent of itself, kept at 1 or
			// more, and both slots take the result. Example: 150 HP with a roll of 13 loses 150 *
			// 13 / 100 = 19 in integer math, leaving 131.
			if (!dq_ctrl_ext.IsRunEventBattle())
			{
				sts_param.hp[1] -= sts_param.hp[0] * (int)(Conversion.rand() % 21U) / 100;
				if (sts_param.hp[1] < 1)
				{
					sts_param.hp[1] = 1;
				}
				sts_param.hp[0] = sts_param.hp[1];
			}
			freeCharaInfoForMonster.SetInitialState();
		}
		else
		{
			TEAM_MONS_TYPE_E team_mons_type = TEAM_MONS_TYPE_E.TEAM_MONS_TYPE_ENEMY;
			if (dq_battle_cond.btlConditionMan.IsInBattleLoad() && dq_battle_cond.btlConditionMan.BattleLoadInMyParty())
			{
				team_mons_type = TEAM_MONS_TYPE_E.TEAM_MONS_TYPE_FRIEND;
			}
			btl_monsterteam.RegistBattleCharaInfo(dq_battle.btlChrMan, dq_battle_data.btlMonsterID, dq_battle_data.btlMonsterParam, unit_id, freeSceneIDForMonster, group_id, group_list_id, team_mons_type);
		}
		return freeCharaInfoForMonster;
	}

	/// <summary>
	/// Returns the first record in table order whose scene_id matches and whose unit_id is 0 or
	/// more; null if none.
	/// </summary>
	public BTL_CHARA_INFO GetCharaInfoPtrScene(int scene_id)
	{
		for (int i = 0; i < 32; i++)
		{
			if (0 <= this.battle_chara[i].unit_id)
			{
				if (this.battle_chara[i].scene_id == scene_id)
				{
					return this.battle_chara[i];
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Same scan, matching both group_id and group_list_id.
	/// </summary>
	public BTL_CHARA_INFO GetCharaInfoPtrGroupList(GROUP_ID group_id, int group_list_id)
	{
		for (int i = 0; i < 32; i++)
		{
			if (0 <= this.battle_chara[i].unit_id)
			{
				if (this.battle_chara[i].group_id == group_id)
				{
					if (this.battle_chara[i].group_list_id == group_list_id)
					{
						return this.battle_chara[i];
					}
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Matches unit_id with no other filter, so a non-positive id can match an unused slot.
	/// </summary>
	public BTL_CHARA_INFO GetCharaInfoPtrUnitId(int unit_id)
	{
		for (int i = 0; i < 32; i++)
		{
			if (this.battle_chara[i].unit_id == unit_id)
			{
				return this.battle_chara[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Writes up to max_num records of group_id into tbl in table order and returns how many
	/// matched; tbl may be null to count only, otherwise it needs max_num slots. Alive and dead
	/// records are taken per their flags; with choose_standby_chara a standby record is taken
	/// whatever its HP, without it standby records are always left out. Example: alive false, dead
	/// true, standby false picks dead, non-standby members only. Records with negative unit_id are
	/// skipped.
	/// </summary>
	public int ChooseGroup(GROUP_ID group_id, BTL_CHARA_INFO[] tbl, int max_num, bool choose_alive_chara = true, bool choose_dead_chara = true, bool choose_standby_chara = false, int omit_scene_id = -1, bool choose_extinction_chara = true)
	{
		if (max_num < 1)
		{
			return 0;
		}
		BTL_CHARA_INFO[] charaInfoPtr = this.GetCharaInfoPtr();
		int num = 0;
		for (int i = 0; i < 32; i++)
		{
			BTL_CHARA_INFO btl_CHARA_INFO = charaInfoPtr[i];
			if (0 <= btl_CHARA_INFO.unit_id)
			{
				if (choose_extinction_chara || !btl_CHARA_INFO.extinction)
				{
					if (btl_CHARA_INFO.group_id == group_id)
					{
						if (btl_CHARA_INFO.scene_id != omit_scene_id)
						{
							bool flag = false;
							if (choose_alive_chara)
							{
								if (btl_CHARA_INFO.GetHp() > 0)
								{
									flag = true;
								}
							}
							if (choose_dead_chara)
							{
								if (btl_CHARA_INFO.GetHp() <= 0)
								{
									flag = true;
								}
							}
							if (choose_standby_chara)
							{
								if (btl_CHARA_INFO.IsStandby())
								{
									flag = true;
								}
							}
							if (!choose_standby_chara)
							{
								if (btl_CHARA_INFO.IsStandby())
								{
									flag = false;
								}
							}
							if (flag)
							{
								if (tbl != null)
								{
									tbl[num] = btl_CHARA_INFO;
								}
								num++;
								if (max_num <= num)
								{
									break;
								}
							}
						}
					}
				}
			}
		}
		return num;
	}

	/// <summary>
	/// Same output contract as ChooseGroup, matching unit_id only, with no HP, standby or
	/// extinction filter.
	/// </summary>
	public int ChooseUnit(int unit_id, BTL_CHARA_INFO[] tbl, int max_num)
	{
		if (max_num < 1)
		{
			return 0;
		}
		BTL_CHARA_INFO[] charaInfoPtr = this.GetCharaInfoPtr();
		int num = 0;
		for (int i = 0; i < 32; i++)
		{
			if (charaInfoPtr[i].unit_id == unit_id)
			{
				if (tbl != null)
				{
					tbl[num] = charaInfoPtr[i];
				}
				num++;
				if (max_num <= num)
				{
					break;
				}
			}
		}
		return num;
	}

	/// <summary>
	/// Same rules as ChooseGroup, selecting by IsSide() among records that report IsEnable(),
	/// instead of by group and unit_id.
	/// </summary>
	public int ChooseSide(GROUP_ABSID side, BTL_CHARA_INFO[] tbl, int max_num, bool choose_alive_chara = true, bool choose_dead_chara = true, bool choose_standby_chara = false, int omit_scene_id = -1, bool choose_extinction_chara = true)
	{
		if (max_num < 1)
		{
			return 0;
		}
		BTL_CHARA_INFO[] charaInfoPtr = this.GetCharaInfoPtr();
		int num = 0;
		for (int i = 0; i < 32; i++)
		{
			BTL_CHARA_INFO btl_CHARA_INFO = charaInfoPtr[i];
			if (btl_CHARA_INFO.IsEnable())
			{
				if (btl_CHARA_INFO.IsSide() == side)
				{
					if (choose_extinction_chara || !btl_CHARA_INFO.extinction)
					{
						if (btl_CHARA_INFO.scene_id != omit_scene_id)
						{
							bool flag = false;
							if (choose_alive_chara)
							{
								if (btl_CHARA_INFO.GetHp() > 0)
								{
									flag = true;
								}
							}
							if (choose_dead_chara)
							{
								if (btl_CHARA_INFO.GetHp() <= 0)
								{
									flag = true;
								}
							}
							if (choose_standby_chara)
							{
								if (btl_CHARA_INFO.IsStandby())
								{
									flag = true;
								}
							}
							if (!choose_standby_chara)
							{
								if (btl_CHARA_INFO.IsStandby())
								{
									flag = false;
								}
							}
							if (flag)
							{
								if (tbl != null)
								{
									tbl[num] = btl_CHARA_INFO;
								}
								num++;
								if (max_num <= num)
								{
									break;
								}
							}
						}
					}
				}
			}
		}
		return num;
	}

	/// <summary>
	/// Counts records of unit_id, or of first_unit_id when search_first_unit is set, skipping
	/// standby ones and omit_scene_id when that is 0 or more. A dead record counts with
	/// count_in_dead, or with count_in_dead_same_round when its dead_round is at or after the AI
	/// round count. num_in_group, if given, is zeroed for 6 entries and then bumped at each counted
	/// record's group id, so it needs an entry for every group id in use.
	/// </summary>
	public int CountUnit(int unit_id, int[] num_in_group, bool search_first_unit = false, bool count_in_dead = false, bool count_in_dead_same_round = true, int omit_scene_id = -1, bool choose_extinction_chara = true)
	{
		int num = 0;
		if (num_in_group != null)
		{
			for (int i = 0; i < 6; i++)
			{
				num_in_group[i] = 0;
			}
		}
		int roundCount = dq_battle.monsterAI.getRoundCount();
		for (int j = 0; j < 32; j++)
		{
			BTL_CHARA_INFO btl_CHARA_INFO = this.battle_chara[j];
			if (choose_extinction_chara || !btl_CHARA_INFO.extinction)
			{
				bool flag = false;
				if (search_first_unit)
				{
					if (btl_CHARA_INFO.first_unit_id == unit_id)
					{
						flag = true;
					}
				}
				else if (btl_CHARA_INFO.unit_id == unit_id)
				{
					flag = true;
				}
				if (flag && !count_in_dead && btl_CHARA_INFO.GetHp() <= 0)
				{
					flag = false;
					if (count_in_dead_same_round && btl_CHARA_INFO.dead_round >= roundCount)
					{
						flag = true;
					}
				}
				if (flag && 0 <= omit_scene_id && btl_CHARA_INFO.scene_id == omit_scene_id)
				{
					flag = false;
				}
				if (flag)
				{
					if (btl_CHARA_INFO.IsStandby())
					{
						flag = false;
					}
				}
				if (flag)
				{
					num++;
					if (num_in_group != null)
					{
						num_in_group[(int)btl_CHARA_INFO.group_id]++;
					}
				}
			}
		}
		return num;
	}

	/// <summary>
	/// Clears max_array entries, then fills chara_info_array with up to max_array matches in table
	/// order and returns the count. Matching is on unit_id or first_unit_id as in CountUnit;
	/// for_dead true keeps only records with HP at or below zero, false only those above, and
	/// standby records and omit_scene_id are left out.
	/// </summary>
	public int SearchUnits(int unit_id, BTL_CHARA_INFO[] chara_info_array, int max_array, bool search_first_unit = false, bool for_dead = true, int omit_scene_id = -1, bool choose_extinction_chara = true)
	{
		for (int i = 0; i < max_array; i++)
		{
			chara_info_array[i] = null;
		}
		int num = 0;
		for (int j = 0; j < 32; j++)
		{
			BTL_CHARA_INFO btl_CHARA_INFO = this.battle_chara[j];
			if (choose_extinction_chara || !btl_CHARA_INFO.extinction)
			{
				bool flag = false;
				if (search_first_unit)
				{
					if (btl_CHARA_INFO.first_unit_id == unit_id)
					{
						flag = true;
					}
				}
				else if (btl_CHARA_INFO.unit_id == unit_id)
				{
					flag = true;
				}
				if (flag)
				{
					if ((!for_dead && btl_CHARA_INFO.GetHp() <= 0) || (for_dead && 0 < btl_CHARA_INFO.GetHp()))
					{
						flag = false;
					}
				}
				if (flag && 0 <= omit_scene_id && btl_CHARA_INFO.scene_id == omit_scene_id)
				{
					flag = false;
				}
				if (flag)
				{
					if (btl_CHARA_INFO.IsStandby())
					{
						flag = false;
					}
				}
				if (flag)
				{
					chara_info_array[num++] = btl_CHARA_INFO;
					if (max_array <= num)
					{
						break;
					}
				}
			}
		}
		return num;
	}

	/// <summary>
	/// Matches on unit_id and returns the first record in table order, with no HP, standby or
	/// extinction filter.
	/// </summary>
	public BTL_CHARA_INFO SearchFirstUnit(int unit_id)
	{
		foreach (BTL_CHARA_INFO btl_CHARA_INFO in this.battle_chara)
		{
			if (btl_CHARA_INFO.unit_id == unit_id)
			{
				return btl_CHARA_INFO;
			}
		}
		return null;
	}

	/// <summary>
	/// Applies the SearchUnits filters, but for_dead defaults to false, so by default only living
	/// matches qualify. Among matches it returns the one with the lowest group_id, then lowest
	/// group_list_id, then lowest monster_sub_id; on a full tie the later record in the table wins.
	/// Example: matches in group 3 place 0 and group 2 place 5 give the group 2 record.
	/// </summary>
	public BTL_CHARA_INFO SearchUnit(int unit_id, bool search_first_unit = false, bool for_dead = false, int omit_scene_id = -1, bool choose_extinction_chara = true)
	{
		BTL_CHARA_INFO btl_CHARA_INFO = null;
		for (int i = 0; i < 32; i++)
		{
			BTL_CHARA_INFO btl_CHARA_INFO2 = this.battle_chara[i];
			if (choose_extinction_chara || !btl_CHARA_INFO2.extinction)
			{
				bool flag = false;
				if (search_first_unit)
				{
					if (btl_CHARA_INFO2.first_unit_id == unit_id)
					{
						flag = true;
					}
				}
				else if (btl_CHARA_INFO2.unit_id == unit_id)
				{
					flag = true;
				}
				if (flag)
				{
					if ((!for_dead && btl_CHARA_INFO2.GetHp() <= 0) || (for_dead && 0 < btl_CHARA_INFO2.GetHp()))
					{
						flag = false;
					}
				}
				if (flag && 0 <= omit_scene_id && btl_CHARA_INFO2.scene_id == omit_scene_id)
				{
					flag = false;
				}
				if (flag)
				{
					if (btl_CHARA_INFO2.IsStandby())
					{
						flag = false;
					}
				}
				if (flag)
				{
					if (btl_CHARA_INFO)
					{
						if (btl_CHARA_INFO.group_id < btl_CHARA_INFO2.group_id)
						{
							flag = false;
						}
						else if (btl_CHARA_INFO.group_id == btl_CHARA_INFO2.group_id)
						{
							if ((int)btl_CHARA_INFO.group_list_id < (int)btl_CHARA_INFO2.group_list_id)
							{
								flag = false;
							}
							else if ((int)btl_CHARA_INFO.group_list_id == (int)btl_CHARA_INFO2.group_list_id && btl_CHARA_INFO.monster_sub_id < btl_CHARA_INFO2.monster_sub_id)
							{
								flag = false;
							}
						}
					}
				}
				if (flag)
				{
					btl_CHARA_INFO = btl_CHARA_INFO2;
				}
			}
		}
		return btl_CHARA_INFO;
	}

	/// <summary>
	/// Marks every record of group ids 2 to 5 with HP at or below zero as extinct and takes it off
	/// standby; other records are left as they are.
	/// </summary>
	public void PurgeDeadMonstersAll()
	{
		for (int i = 0; i < 32; i++)
		{
			BTL_CHARA_INFO btl_CHARA_INFO = this.battle_chara[i];
			if (2 <= (int)btl_CHARA_INFO.group_id && (int)btl_CHARA_INFO.group_id <= 5 && btl_CHARA_INFO.GetHp() <= 0)
			{
				btl_CHARA_INFO.extinction = true;
				btl_CHARA_INFO.is_standby = false;
			}
		}
	}

	/// <summary>
	/// Puts unit_id back to begin_unit_id, which AdjustForBeginRound sets at the start of each
	/// round, undoing any unit_id change made since.
	/// </summary>
	public void PrepareForVisualProcess()
	{
		for (int i = 0; i < 32; i++)
		{
			BTL_CHARA_INFO btl_CHARA_INFO = this.battle_chara[i];
			if (btl_CHARA_INFO.unit_id != btl_CHARA_INFO.begin_unit_id)
			{
				btl_CHARA_INFO.unit_id = btl_CHARA_INFO.begin_unit_id;
			}
		}
	}

	/// <summary>
	/// Same as GetCharaInfoPtrUnitId but skips records with negative unit_id; it does not check the
	/// side.
	/// </summary>
	public BTL_CHARA_INFO GetPartyCharaInfoPtrByUnit(int unit_id)
	{
		for (int i = 0; i < 32; i++)
		{
			if (0 <= this.battle_chara[i].unit_id)
			{
				if (this.battle_chara[i].unit_id == unit_id)
				{
					return this.battle_chara[i];
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Accepts order 0 to 3 only and looks the record up by the scene id the save data gives for
	/// that party slot.
	/// </summary>
	public BTL_CHARA_INFO GetPartyCharaInfoPtrByOrder(int order_no)
	{
		if (order_no < 0 || 4 <= order_no)
		{
			return null;
		}
		return this.GetCharaInfoPtrScene(dq_main.SaveData.UserData.GetPartyOrder(order_no));
	}

	/// <summary>
	/// Fills tbl with the targets src_chr's ai_params describe and returns how many were written. A
	/// default range becomes ME with ONE, and a default direction becomes ME; ME yields src_chr
	/// alone and points the target group and place at it. The count only grows when tbl is
	/// non-null, so a null tbl always gives 0. Only non-extinct records with unit_id 0 or more are
	/// looked at.
	/// </summary>
	public int ChooseTarget(BTL_CHARA_INFO src_chr, BTL_CHARA_INFO[] tbl, int max_num, bool no_sindan = false)
	{
		if (!src_chr || max_num < 1)
		{
			return 0;
		}
		BTL_CHARA_INFO[] charaInfoPtr = this.GetCharaInfoPtr();
		BTL_AI_PARAM ai_params = src_chr.ai_params;
		ACTION_DATA actionDataPtr = dq_battle.monsterAI.getActionDataPtr(ai_params.action_id);
		int num = 0;
		if (ai_params.range == default(TARGET_RANGE))
		{
			ai_params.direction = TARGET_DIR.ME;
			ai_params.range = TARGET_RANGE.ONE;
		}
		if (ai_params.direction == default(TARGET_DIR))
		{
			ai_params.direction = TARGET_DIR.ME;
		}
		if (ai_params.direction == TARGET_DIR.ME)
		{
			ai_params.range = TARGET_RANGE.ONE;
			if (tbl != null)
			{
				tbl[num++] = src_chr;
			}
			ai_params.target_group_id = src_chr.group_id;
			ai_params.target_group_list_id = src_chr.group_list_id;
			return num;
		}
		for (int i = 0; i < 32; i++)
		{
			BTL_CHARA_INFO btl_CHARA_INFO = charaInfoPtr[i];
			if (0 <= btl_CHARA_INFO.unit_id)
			{
				if (!btl_CHARA_INFO.extinction)
				{
					// ONE takes the single record at the target group and place and stops, without
					// a max_num check.
					if (ai_params.range == TARGET_RANGE.ONE)
					{
						if (ai_params.target_group_id == btl_CHARA_INFO.group_id && ai_params.target_group_list_id == btl_CHARA_INFO.group_list_id)
						{
							if (tbl != null)
							{
								tbl[num++] = btl_CHARA_INFO;
							}
							break;
						}
					}
					else if (ai_params.range == TARGET_RANGE.ALL || ai_params.range == TARGET_RANGE.ALL_OMIT_SELF)
					{
						// Unless direction is BOTH, records for which check_same_btlgroup returns
						// nonzero are skipped. A standby hero is skipped unless bit value 1 of the
						// action's specialSelect is set; ALL_OMIT_SELF also leaves out src_chr,
						// compared by reference.
						if (ai_params.direction != TARGET_DIR.BOTH)
						{
							if (btl_chrinfo.check_same_btlgroup(ai_params.target_group_id, btl_CHARA_INFO.group_id) != 0)
							{
								continue;
							}
						}
						if (btl_CHARA_INFO.IsStandby())
						{
							if (btl_CHARA_INFO.GetUnitCategory() == UNIT_CATEGORY.HERO)
							{
								if ((actionDataPtr.specialSelect & 1U) == 0U)
								{
									continue;
								}
							}
						}
						if (ai_params.range != TARGET_RANGE.ALL_OMIT_SELF || (object)src_chr != (object)btl_CHARA_INFO)
						{
							if (tbl != null)
							{
								tbl[num++] = btl_CHARA_INFO;
							}
							if (max_num <= num)
							{
								break;
							}
						}
					}
					else if (ai_params.range == TARGET_RANGE.GROUP || ai_params.range == TARGET_RANGE.GROUP_OMIT_SELF)
					{
						// GROUP and GROUP_OMIT_SELF take every record in target_group_id, the
						// latter without src_chr.
						if (ai_params.target_group_id != btl_CHARA_INFO.group_id)
						{
							continue;
						}
						if (ai_params.range != TARGET_RANGE.GROUP_OMIT_SELF || (object)src_chr != (object)btl_CHARA_INFO)
						{
							if (tbl != null)
							{
								tbl[num++] = btl_CHARA_INFO;
							}
							if (max_num <= num)
							{
								break;
							}
						}
					}
				}
			}
		}
		return num;
	}

	/// <summary>
	/// Returns the act_param of the record at scene_id, or null when no record holds it.
	/// </summary>
	public BTL_MOTION_PARAM GetCharacterActionParamInfo(int scene_id)
	{
		if (this.GetCharaInfoPtrScene(scene_id))
		{
			return this.GetCharaInfoPtrScene(scene_id).act_param;
		}
		return null;
	}

	/// <summary>
	/// Counts how many of group ids 2 to 7 hold at least one non-extinct member that is alive or on
	/// standby.
	/// </summary>
	public int GetEnemyGroup()
	{
		int num = 0;
		for (int i = 0; i < 6; i++)
		{
			int num2 = this.ChooseGroup((GROUP_ID)(2 + i), null, 32, true, false, true, -1, false);
			if (0 < num2)
			{
				num++;
			}
		}
		return num;
	}

	/// <summary>
	/// Saves identifiers with a nesting count: only the outermost push, when the count becomes 1,
	/// clears reserved and recycle flags, snapshots the sub id table and copies scene id, unit ids,
	/// sub id, group and place of all 32 records into btl_chrinfo. Stats such as HP are not saved.
	/// Example: push, push, pop, pop takes the snapshot at the first push and restores it at the
	/// last pop.
	/// </summary>
	public void PushCharaInfo()
	{
		btl_chrinfo.mem_chara_pushed_count++;
		if (btl_chrinfo.mem_chara_pushed_count != 1)
		{
			return;
		}
		dq_battle.btlChrMan.ResetReservedFlags();
		this.GetFreeSubIDForMonster(-1, SUBID_CONTROL_MODE_E.SUBID_CONTROL_MODE_PUSH);
		for (int i = 0; i < 32; i++)
		{
			BTL_CHARA_INFO btl_CHARA_INFO = this.battle_chara[i];
			btl_chrinfo.mem_chara_scene_id[i] = btl_CHARA_INFO.scene_id;
			btl_chrinfo.mem_chara_unit_id[i] = btl_CHARA_INFO.unit_id;
			btl_chrinfo.mem_chara_first_unit_id[i] = btl_CHARA_INFO.first_unit_id;
			btl_chrinfo.mem_chara_begin_unit_id[i] = btl_CHARA_INFO.begin_unit_id;
			btl_chrinfo.mem_chara_monster_sub_id[i] = btl_CHARA_INFO.monster_sub_id;
			btl_chrinfo.mem_chara_group_id[i] = (int)btl_CHARA_INFO.group_id;
			btl_chrinfo.mem_chara_group_list_id[i] = btl_CHARA_INFO.group_list_id;
		}
	}

	/// <summary>
	/// Restores only when the count falls back to 0, then restores the sub id table and clears
	/// reserved and recycle flags again, so marks set between push and pop do not outlive it.
	/// </summary>
	public void PopCharaInfo()
	{
		btl_chrinfo.mem_chara_pushed_count--;
		if (btl_chrinfo.mem_chara_pushed_count != 0)
		{
			return;
		}
		for (int i = 0; i < 32; i++)
		{
			BTL_CHARA_INFO btl_CHARA_INFO = this.battle_chara[i];
			btl_CHARA_INFO.scene_id = (short)btl_chrinfo.mem_chara_scene_id[i];
			btl_CHARA_INFO.unit_id = btl_chrinfo.mem_chara_unit_id[i];
			btl_CHARA_INFO.first_unit_id = btl_chrinfo.mem_chara_first_unit_id[i];
			btl_CHARA_INFO.begin_unit_id = btl_chrinfo.mem_chara_begin_unit_id[i];
			btl_CHARA_INFO.monster_sub_id = (short)btl_chrinfo.mem_chara_monster_sub_id[i];
			btl_CHARA_INFO.group_id = (GROUP_ID)btl_chrinfo.mem_chara_group_id[i];
			btl_CHARA_INFO.group_list_id = (short)btl_chrinfo.mem_chara_group_list_id[i];
		}
		this.GetFreeSubIDForMonster(-1, SUBID_CONTROL_MODE_E.SUBID_CONTROL_MODE_POP);
		dq_battle.btlChrMan.ResetReservedFlags();
	}

	/// <summary>
	/// Clears call_reserved_tmp and every recycle mark the allocators set; call_reserved is left
	/// for AdjustForBeginRound to clear.
	/// </summary>
	public void ResetReservedFlags()
	{
		for (int i = 0; i < 32; i++)
		{
			BTL_CHARA_INFO btl_CHARA_INFO = this.battle_chara[i];
			btl_CHARA_INFO.call_reserved_tmp = false;
			btl_CHARA_INFO.recycle_object = false;
			btl_CHARA_INFO.recycle_scene_id = false;
			btl_CHARA_INFO.recycle_group_id = false;
			btl_CHARA_INFO.recycle_group_list_id = false;
			btl_CHARA_INFO.recycle_monster_sub_id = false;
		}
	}

	/// <summary>
	/// For scene ids 0 to 3, resets use_item_no and use_item_who to -1 on records that exist.
	/// </summary>
	public void ParamRoundInit()
	{
		for (int i = 0; i < 4; i++)
		{
			BTL_CHARA_INFO charaInfoPtrScene = this.GetCharaInfoPtrScene(i);
			if (charaInfoPtrScene)
			{
				charaInfoPtrScene.sts_param.use_item_no = -1;
				charaInfoPtrScene.sts_param.use_item_who = -1;
			}
		}
	}

	/// <summary>
	/// Resets the sub id table, then for each record with a positive unit_id sets status_flag bit
	/// value 2 when HP is at or below zero and clears it otherwise, before calling AdjustStatusAll.
	/// In battle load with the player's team, heroes are put on standby.
	/// </summary>
	public void AdjustForBeginBattle()
	{
		this.GetFreeSubIDForMonster(-1, SUBID_CONTROL_MODE_E.SUBID_CONTROL_MODE_INITIALIZE);
		for (int i = 0; i < 32; i++)
		{
			BTL_CHARA_INFO btl_CHARA_INFO = this.battle_chara[i];
			if (btl_CHARA_INFO)
			{
				if (0 < btl_CHARA_INFO.unit_id)
				{
					long num = btl_CHARA_INFO.ai_params.status_flag;
					if (btl_CHARA_INFO.GetHp() > 0)
					{
						num &= -3L;
					}
					else
					{
						num |= 2L;
					}
					btl_CHARA_INFO.ai_params.status_flag = num;
					btl_CHARA_INFO.AdjustStatusAll(2147483647L, false, false, false);
					if (dq_battle_cond.btlConditionMan.IsInBattleLoad() && dq_battle_cond.btlConditionMan.BattleLoadInMyTeam())
					{
						if (btl_CHARA_INFO.GetUnitCategory() == UNIT_CATEGORY.HERO)
						{
							btl_CHARA_INFO.is_standby = true;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Prepares every record with a positive unit_id for a new round and ends by renumbering sub
	/// ids through AdjustMonsterSubID.
	/// </summary>
	public void AdjustForBeginRound()
	{
		for (int i = 0; i < 32; i++)
		{
			BTL_CHARA_INFO btl_CHARA_INFO = this.battle_chara[i];
			if (btl_CHARA_INFO)
			{
				if (0 < btl_CHARA_INFO.unit_id)
				{
					bool flag = false;
					bool flag2 = false;
					// flag marks a MONSTER_EX record whose data is saved back to the monster team:
					// on the player side when a team is called or in battle load with the player's
					// team, or on the monster side in battle load with the player's party. flag2
					// marks any other monster-side record.
					if (btl_CHARA_INFO.GetUnitCategory() == UNIT_CATEGORY.MONSTER_EX)
					{
						if (battle_cmd.DQCmdBattleMan.IsNowTeamCalled() || dq_battle_cond.btlConditionMan.BattleLoadInMyTeam())
						{
							if (btl_CHARA_INFO.IsSide() == GROUP_ABSID.PLAYER)
							{
								flag = true;
							}
						}
						if (dq_battle_cond.btlConditionMan.BattleLoadInMyParty() && btl_CHARA_INFO.IsSide() == GROUP_ABSID.MONSTER)
						{
							flag = true;
						}
					}
					if (!flag && btl_CHARA_INFO.IsSide() == GROUP_ABSID.MONSTER)
					{
						flag2 = true;
					}
					// A pending metamorphosis replaces unit_id, its data and action parameters
					// here, before begin_unit_id is reset below.
					if (btl_CHARA_INFO.metamorphose_unit_id > 0)
					{
						int metamorphose_unit_id = btl_CHARA_INFO.metamorphose_unit_id;
						btl_CHARA_INFO.unit_id = metamorphose_unit_id;
						btl_CHARA_INFO.mons_dat = dq_battle_data.btlMonsterID.GetData(metamorphose_unit_id);
						btl_CHARA_INFO.act_param = dq_battle_data.btlActParam.GetBattleActionParam(metamorphose_unit_id);
						btl_CHARA_INFO.charadata_bit = 0;
					}
					if (flag)
					{
						// Standby team members get HP slot 1 set to 9999, MP slot 1 to 255 and
						// status_flag cleared before saving; the save happens before ClearUnitInfo
						// below empties extinct records.
						if (btl_CHARA_INFO.extinction || btl_CHARA_INFO.extinct_for_join || btl_CHARA_INFO.IsStandby())
						{
							if (btl_CHARA_INFO.IsStandby())
							{
								btl_CHARA_INFO.sts_param.hp[1] = 9999;
								btl_CHARA_INFO.sts_param.mp[1] = 255;
								btl_CHARA_INFO.ai_params.status_flag = 0L;
							}
							if (dq_battle_cond.btlConditionMan.IsInBattleLoad() && dq_battle_cond.btlConditionMan.BattleLoadInMyParty())
							{
								btl_monsterteam.SaveMonsterTeamMemberInfoDirect(btl_CHARA_INFO, true);
							}
							else
							{
								btl_monsterteam.SaveMonsterTeamMemberInfo(btl_CHARA_INFO, true);
							}
						}
					}
					// Standby records on the monster side that are not team members, and standby
					// records of unit 901, are made extinct and so cleared just below.
					if (flag2 && btl_CHARA_INFO.IsStandby())
					{
						btl_CHARA_INFO.extinction = true;
					}
					if (btl_CHARA_INFO.unit_id == 901)
					{
						if (btl_CHARA_INFO.IsStandby())
						{
							btl_CHARA_INFO.extinction = true;
						}
					}
					if (btl_CHARA_INFO.extinction || btl_CHARA_INFO.extinct_for_join)
					{
						btl_CHARA_INFO.ClearUnitInfo(true);
					}
					// Per-round flags are cleared for all occupied records, and begin_unit_id is
					// taken from the possibly changed unit_id so PrepareForVisualProcess returns
					// to it.
					btl_CHARA_INFO.call_reserved = false;
					btl_CHARA_INFO.interrupt = false;
					btl_CHARA_INFO.revival = false;
					btl_CHARA_INFO.extinct_for_join = false;
					btl_CHARA_INFO.metamorphose_unit_id = -1;
					btl_CHARA_INFO.before_unit_id = -1;
					btl_CHARA_INFO.tmp_migawari_to = null;
					btl_CHARA_INFO.tmp_migawari_from = null;
					btl_CHARA_INFO.ai_params.is_confused_action = false;
					btl_CHARA_INFO.begin_unit_id = btl_CHARA_INFO.unit_id;
					// On the player side, during a team call or in BATTLEROAD mode, group 0
					// records go on standby unless in battle load with the player's team;
					// otherwise group 0 leaves standby and MONSTER_EX or SPECIAL records in the
					// NPC group are cleared.
					if (btl_CHARA_INFO.IsSide() == GROUP_ABSID.PLAYER)
					{
						if (battle_cmd.DQCmdBattleMan.IsNowTeamCalled() || dq_battle.btlMainInfo.btl_mode == DQ_BATTLE_MODE.BATTLEROAD)
						{
							if (btl_CHARA_INFO.group_id == 0)
							{
								if (!dq_battle_cond.btlConditionMan.BattleLoadInMyTeam())
								{
									btl_CHARA_INFO.is_standby = true;
								}
							}
						}
						else if (btl_CHARA_INFO.group_id == 0)
						{
							btl_CHARA_INFO.is_standby = false;
						}
						else if (btl_CHARA_INFO.group_id == GROUP_ID.NPC)
						{
							if (btl_CHARA_INFO.GetUnitCategory() == UNIT_CATEGORY.MONSTER_EX || btl_CHARA_INFO.GetUnitCategory() == UNIT_CATEGORY.SPECIAL)
							{
								btl_CHARA_INFO.ClearUnitInfo(true);
							}
						}
					}
				}
			}
		}
		this.AdjustMonsterSubID();
	}

	/// <summary>
	/// Renumbers records flagged refresh_monster_sub_id in two passes. Pass 1 turns sub id -2 into
	/// 1 and drops its flag; every other flagged record gets -1 so it neither counts as an existing
	/// member of its type nor blocks a number. Pass 2 asks GetFreeSubIDForMonster for each
	/// remaining flagged record in table order and clears all flags. Example: two flagged records
	/// of one type and no others: the first gets 0, then the second call moves the first to 1 and
	/// gives the second 2.
	/// </summary>
	public void AdjustMonsterSubID()
	{
		for (int i = 1; i <= 2; i++)
		{
			for (int j = 0; j < 32; j++)
			{
				BTL_CHARA_INFO btl_CHARA_INFO = this.battle_chara[j];
				if (btl_CHARA_INFO)
				{
					if (btl_CHARA_INFO.refresh_monster_sub_id)
					{
						if (0 < btl_CHARA_INFO.unit_id)
						{
							if (i == 1)
							{
								if (btl_CHARA_INFO.monster_sub_id == -2)
								{
									btl_CHARA_INFO.monster_sub_id = 1;
									btl_CHARA_INFO.refresh_monster_sub_id = false;
								}
								else
								{
									btl_CHARA_INFO.monster_sub_id = -1;
								}
							}
							else
							{
								btl_CHARA_INFO.monster_sub_id = (short)this.GetFreeSubIDForMonster(btl_CHARA_INFO.unit_id, SUBID_CONTROL_MODE_E.SUBID_CONTROL_MODE_NORMAL);
							}
						}
						if (i == 2)
						{
							btl_CHARA_INFO.refresh_monster_sub_id = false;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Decides how many dead monsters stay and marks the rest extinct, earliest dead_round first.
	/// Per group 2 to 5 it keeps at most the lesser of its dead count and 8 minus its living; the
	/// total kept is capped by 12 and by the encounter's cMaxMonster (12 when that is 0), each
	/// minus the living total, and by 99 minus living and defeated counts. Example: groups with 6
	/// alive, 4 dead and 2 alive, 3 dead keep 2 and 3; 8 living caps the total at 4, cMaxMonster 10
	/// at 2, so 5 of the 7 dead are marked extinct.
	/// </summary>
	public void PurgeDeadCharaInfo()
	{
		int num = dq_battle.EncountMonsters.TileInfo().cMaxMonster;
		if (num == 0)
		{
			num = 12;
		}
		int num2 = dq_battle.btlChrMan.ChooseSide(GROUP_ABSID.MONSTER, null, 32, true, false, false, -1, false);
		int defeatedCount = dq_battle.BtlResult.GetDefeatedCount();
		int num3 = 99 - num2 - defeatedCount;
		int num4 = 0;
		int[] array = new int[4];
		int num5 = 0;
		int[] array2 = new int[4];
		int num6 = 0;
		int[] array3 = new int[4];
		for (int i = 2; i <= 5; i++)
		{
			int num7 = i - 2;
			array[num7] = this.ChooseGroup((GROUP_ID)i, null, 32, true, false, false, -1, false);
			num4 += array[num7];
			array2[num7] = this.ChooseGroup((GROUP_ID)i, null, 32, false, true, false, -1, false);
			num5 += array2[num7];
			array3[num7] = 8 - array[num7];
			if (array3[num7] > array2[num7])
			{
				array3[num7] = array2[num7];
			}
			num6 += array3[num7];
		}
		if (num6 > 12 - num4)
		{
			num6 = 12 - num4;
		}
		if (num6 > num - num4)
		{
			num6 = num - num4;
		}
		if (num6 > num3)
		{
			num6 = num3;
		}
		BTL_CHARA_INFO[] tbl = new BTL_CHARA_INFO[32];
		num5 = this.ChooseSide(GROUP_ABSID.MONSTER, tbl, 32, false, true, false, -1, false);
		int num8 = num5 - num6;
		// Each pass rescans the list for the non-extinct record with the lowest dead_round, so
		// marking it extinct moves the next pick on; when the count to remove is zero or negative
		// nothing is marked.
		for (int j = 0; j < num8; j++)
		{
			BTL_CHARA_INFO btl_CHARA_INFO = null;
			for (int k = 0; k < num5; k++)
			{
				BTL_CHARA_INFO btl_CHARA_INFO2 = tbl[k];
				if (!btl_CHARA_INFO2.extinction)
				{
					if (btl_CHARA_INFO == null)
					{
						btl_CHARA_INFO = btl_CHARA_INFO2;
					}
					else if (btl_CHARA_INFO.dead_round > btl_CHARA_INFO2.dead_round)
					{
						btl_CHARA_INFO = btl_CHARA_INFO2;
					}
				}
			}
			if (btl_CHARA_INFO)
			{
				btl_CHARA_INFO.extinction = true;
				int num9 = (int)btl_CHARA_INFO.group_id - 2;
				array2[num9]--;
				num5--;
			}
		}
		// Second trim per group, recounting dead members without the ones just marked, so no group
		// keeps more dead than its own share.
		for (int l = 2; l <= 5; l++)
		{
			int num10 = l - 2;
			BTL_CHARA_INFO[] tbl2 = new BTL_CHARA_INFO[32];
			array2[num10] = this.ChooseGroup((GROUP_ID)l, tbl2, 32, false, true, false, -1, false);
			int num11 = array2[num10] - array3[num10];
			for (int m = 0; m < num11; m++)
			{
				BTL_CHARA_INFO btl_CHARA_INFO3 = null;
				for (int n = 0; n < array2[num10]; n++)
				{
					BTL_CHARA_INFO btl_CHARA_INFO4 = tbl2[n];
					if (!btl_CHARA_INFO4.extinction)
					{
						if (btl_CHARA_INFO3 == null)
						{
							btl_CHARA_INFO3 = btl_CHARA_INFO4;
						}
						else if (btl_CHARA_INFO3.dead_round > btl_CHARA_INFO4.dead_round)
						{
							btl_CHARA_INFO3 = btl_CHARA_INFO4;
						}
					}
				}
				if (btl_CHARA_INFO3)
				{
					btl_CHARA_INFO3.extinction = true;
					array2[num10]--;
					num5--;
				}
			}
		}
	}

	/// <summary>
	/// Table size read by callers such as ResetAngleAll; the loops here use the literal 32.
	/// </summary>
	public int GetCharaInfoNum()
	{
		return 32;
	}

	/// <summary>
	/// Sets or clears bit in the charadata_bit of the record at scene_id; does nothing when no
	/// record holds that scene id.
	/// </summary>
	public void SetCharaDataBit(int scene_id, int bit, bool flag)
	{
		BTL_CHARA_INFO charaInfoPtrScene = this.GetCharaInfoPtrScene(scene_id);
		if (charaInfoPtrScene == null)
		{
			return;
		}
		if (flag)
		{
			charaInfoPtrScene.charadata_bit |= bit;
		}
		else
		{
			charaInfoPtrScene.charadata_bit &= ~bit;
		}
	}

	public int GetCharaDataBit(int scene_id)
	{
		BTL_CHARA_INFO charaInfoPtrScene = this.GetCharaInfoPtrScene(scene_id);
		if (charaInfoPtrScene == null)
		{
			return 0;
		}
		return charaInfoPtrScene.charadata_bit;
	}

	/// <summary>
	/// True only when bit value 1 of the record's data bits is set and its tame_level is 0; a
	/// missing record gives false, since GetCharaDataBit then returns 0.
	/// </summary>
	public bool CheckLoadBaseSkin(int scene_id)
	{
		return (this.GetCharaDataBit(scene_id) & 1) != 0 && !(this.GetCharaInfoPtrScene(scene_id) == null) && this.GetCharaInfoPtrScene(scene_id).sts_param.tame_level == 0;
	}

	/// <summary>
	/// Calls InitEohMother once before ResetSeq on each enabled record.
	/// </summary>
	public void CharaSyncObjSeqAll(dqCScene scene)
	{
		btl_script2.InitEohMother();
		for (int i = 0; i < 32; i++)
		{
			if (this.battle_chara[i].IsEnable())
			{
				this.battle_chara[i].ResetSeq(scene);
			}
		}
	}

	/// <summary>
	/// Recomputes side and group extents: the player side from every player record, including dead
	/// and extinct ones, the monster side from btl_putmons, and each group 0 to 5 from its members.
	/// tbl is reused and only its first num entries are passed on. It then sets scale_atkput[1]
	/// from the monster side width: 1.5 minus 0.0025 per unit above 150, clamped to 1 through 1.5.
	/// Example: width 250 gives 1.25, width 100 gives 1.5, width 350 or more gives 1.
	/// </summary>
	public void UpdateGroupPoseInfo(ref Matrix4x4 fwmat, ref Matrix4x4 wfmat)
	{
		BTL_CHARA_INFO[] tbl = new BTL_CHARA_INFO[32];
		int num = this.ChooseSide(GROUP_ABSID.PLAYER, tbl, 32, true, true, false, -1, true);
		btl_ext_func.GetGroupCenter(ref wfmat, ref fwmat, ref tbl, num, ref this.width_side[0], ref this.height_side[0], ref this.center_side[0], 2, false);
		dqCScene currentBattleScene = mloop.GetMainScene();
		btl_putmons.btlPutMons.GetWHC(currentBattleScene, ref this.width_side[1], ref this.height_side[1], ref this.center_side[1]);
		for (int i = 0; i < 6; i++)
		{
			num = this.ChooseGroup((GROUP_ID)(0 + i), tbl, 32, true, true, false, -1, true);
			btl_ext_func.GetGroupCenter(ref wfmat, ref fwmat, ref tbl, num, ref this.width_group[i], ref this.height_group[i], ref this.center_group[i], 2, false);
		}
		float num2 = dq_battle.btlChrMan.GetSideWidth(GROUP_ABSID.MONSTER);
		num2 -= 150f;
		float num3 = 1.5f - num2 * 0.0025f;
		if (num3 < 1f)
		{
			num3 = 1f;
		}
		if (num3 > 1.5f)
		{
			num3 = 1.5f;
		}
		dq_battle.btlMainInfo.scale_atkput[1] = num3;
		// The logs report the values just computed and change nothing.
		BattleDebug.Log(string.Format("Player's\n   Center Point : {0:F5}, {1:F5}, {2:F5}\n   Width : {3:F5}   Height : {4:F5}   \n", new object[]
		{
			this.center_side[0][0],
			this.center_side[0][1],
			this.center_side[0][2],
			this.width_side[0],
			this.height_side[0]
		}));
		BattleDebug.Log(string.Format("Enemy's\n   Center Point : {0:F5}, {1:F5}, {2:F5}\n   Width : {3:F5}   Height : {4:F5}   \n", new object[]
		{
			this.center_side[1][0],
			this.center_side[1][1],
			this.center_side[1][2],
			this.width_side[1],
			this.height_side[1]
		}));
		for (int j = 0; j < 6; j++)
		{
			BattleDebug.Log(string.Format("Group ID = {0} \n   Center Point : {1:F5}, {2:F5}, {3:F5}\n   Width : {4:F5}   Height : {5:F5}   \n", new object[]
			{
				(GROUP_ID)j,
				this.center_group[j].x,
				this.center_group[j].y,
				this.center_group[j].z,
				this.width_group[j],
				this.height_group[j]
			}));
		}
	}

	/// <summary>
	/// Moves the scene character of every enabled record to its GetBasePosCmd position and sets
	/// now_arrange to 0; without flg it returns at once when now_arrange is already 0.
	/// </summary>
	public void ResetBasePosCmdAll(dqCScene scene, bool flg = false)
	{
		if (!flg)
		{
			if (this.now_arrange == 0)
			{
				return;
			}
		}
		this.now_arrange = 0;
		for (int i = 0; i < 32; i++)
		{
			if (this.battle_chara[i].IsEnable())
			{
				Vector3 pos;
				this.battle_chara[i].GetBasePosCmd(out pos);
				CCharacter2 character = this.battle_chara[i].GetCharacter(scene);
				if (character != null)
				{
					character.SetPosition(pos);
				}
			}
		}
	}

	/// <summary>
	/// Same as ResetBasePosCmdAll with GetBasePosAtk positions and now_arrange 1.
	/// </summary>
	public void ResetBasePosAtKAll(dqCScene scene, bool flg = false)
	{
		if (!flg)
		{
			if (this.now_arrange == 1)
			{
				return;
			}
		}
		this.now_arrange = 1;
		for (int i = 0; i < 32; i++)
		{
			if (this.battle_chara[i].IsEnable())
			{
				Vector3 pos;
				this.battle_chara[i].GetBasePosAtk(out pos);
				CCharacter2 character = this.battle_chara[i].GetCharacter(scene);
				if (character != null)
				{
					character.SetPosition(pos);
				}
			}
		}
	}

	/// <summary>
	/// Copies each enabled record's character position in the main scene into its base position,
	/// the reverse of the two reset methods.
	/// </summary>
	public void SaveBasePosAll()
	{
		BTL_CHARA_INFO[] charaInfoPtr = this.GetCharaInfoPtr();
		dqCScene currentBattleScene = mloop.GetMainScene();
		for (int i = 0; i < 32; i++)
		{
			if (charaInfoPtr[i].IsEnable())
			{
				CCharacter2 character;
				if ((character = charaInfoPtr[i].GetCharacter(currentBattleScene)) != null)
				{
					Vector3 pos = character.GetPosition();
					charaInfoPtr[i].SetBasePos(pos);
				}
			}
		}
	}

	/// <summary>
	/// These getters read the arrays UpdateGroupPoseInfo fills, indexing them directly: side by
	/// (int)side into 2 entries, group_id into 6, with no range check.
	/// </summary>
	public void GetSideCenterPos(GROUP_ABSID side, out Vector3 pos)
	{
		pos = this.center_side[(int)side];
	}

	public Vector3 pGetSideCenterPos(int side)
	{
		return this.center_side[side];
	}

	public void GetGroupCenterPos(int group_id, out Vector3 pos)
	{
		pos = this.center_group[group_id];
	}

	public float pGetGroupCenterPos(int group_id)
	{
		return 0f;
	}

	public float GetSideHeight(GROUP_ABSID side)
	{
		return this.height_side[(int)side];
	}

	public float GetGroupHeight(int group_id)
	{
		return this.height_group[group_id];
	}

	public float GetSideWidth(GROUP_ABSID side)
	{
		return this.width_side[(int)side];
	}

	public float GetGroupWidth(int group_id)
	{
		return this.width_group[group_id];
	}

	/// <summary>
	/// Sets the draw flag for every record on side by scene_id, with no IsEnable check. For the
	/// player side it also shows or hides rethis_parts when rethis is nonzero and tue_piece when
	/// present, the latter also setting shincho on btlCamera2.
	/// </summary>
	public void SetCharaDrawSide(dqCScene scene, GROUP_ABSID side, bool flg)
	{
		BTL_CHARA_INFO[] charaInfoPtr = this.GetCharaInfoPtr();
		for (int i = 0; i < 32; i++)
		{
			if (charaInfoPtr[i].IsSide() == side)
			{
				btl_ext_func.SetCharaDrawFlag(scene, charaInfoPtr[i].scene_id, flg, false);
			}
		}
		if (side == GROUP_ABSID.PLAYER)
		{
			if (dq_battle.btlMainInfo.rethis != 0)
			{
				dq_battle.btlMainInfo.rethis_parts.Show(flg);
			}
		}
		if (side == GROUP_ABSID.PLAYER)
		{
			if (dq_battle.btlMainInfo.tue_piece != null)
			{
				dq_battle.btlMainInfo.tue_piece.Show(flg);
				if (btl_script2.btlCamera2 != null)
				{
					btl_script2.btlCamera2.shincho = true;
				}
			}
		}
	}

	public void SetCharaDrawAll(dqCScene scene, bool flg)
	{
		this.SetCharaDrawSide(scene, GROUP_ABSID.PLAYER, flg);
		this.SetCharaDrawSide(scene, GROUP_ABSID.MONSTER, flg);
	}

	/// <summary>
	/// Copies field_angle into baserot for records at scene ids 0 to 3 that exist and are enabled.
	/// </summary>
	public void UpdateAngleAll(dqCScene scene)
	{
		for (int i = 0; i < 4; i++)
		{
			BTL_CHARA_INFO charaInfoPtrScene = dq_battle.btlChrMan.GetCharaInfoPtrScene(i);
			if (!(charaInfoPtrScene == null))
			{
				if (charaInfoPtrScene.IsEnable())
				{
					charaInfoPtrScene.pos_info.baserot = dq_battle.btlMainInfo.field_angle;
				}
			}
		}
	}

	/// <summary>
	/// Applies each enabled record's baserot as the Y rotation of its scene character.
	/// </summary>
	public void ResetAngleAll(dqCScene scene)
	{
		BTL_CHARA_INFO[] charaInfoPtr = dq_battle.btlChrMan.GetCharaInfoPtr();
		CCharacter2 character = null;
		for (int i = 0; i < dq_battle.btlChrMan.GetCharaInfoNum(); i++)
		{
			if (charaInfoPtr[i].IsEnable())
			{
				character = scene.GetCharacter(charaInfoPtr[i].scene_id);
				if (character != null)
				{
					character.SetRotation(0f, (float)charaInfoPtr[i].pos_info.baserot, 0f);
				}
			}
		}
	}

	/// <summary>
	/// Does the same for one scene id and returns quietly when the scene, character or record is
	/// missing.
	/// </summary>
	public void ResetAngle(dqCScene scene, int scene_id)
	{
		if (!scene)
		{
			return;
		}
		CCharacter2 character = scene.GetCharacter(scene_id);
		BTL_CHARA_INFO charaInfoPtrScene = dq_battle.btlChrMan.GetCharaInfoPtrScene(scene_id);
		if (!character)
		{
			return;
		}
		if (!charaInfoPtrScene)
		{
			return;
		}
		character.SetRotation(0f, (float)charaInfoPtrScene.pos_info.baserot, 0f);
	}

	public void ResetAngleGroup(dqCScene scene, int group_id)
	{
	}

	public void ResetAngleSide(dqCScene scene, int side)
	{
	}

	/// <summary>
	/// Unlike CharaSyncObjSeqAll, calls ResetSeq on all 32 records without an IsEnable check.
	/// </summary>
	public void ResetSeqAll(dqCScene scene)
	{
		for (int i = 0; i < 32; i++)
		{
			this.battle_chara[i].ResetSeq(scene);
		}
	}

	/// <summary>
	/// Sets base motion MTN.NO_INT for enabled, living records.
	/// </summary>
	public void SetBaseMotionAll(dqCScene scene)
	{
		for (int i = 0; i < 32; i++)
		{
			if (this.battle_chara[i].IsEnable())
			{
				if (this.battle_chara[i].IsAlive())
				{
					btl_ext_func.SetBaseMotion(scene, this.battle_chara[i].scene_id, MTN.NO_INT);
				}
			}
		}
	}

	/// <summary>
	/// Uses SetBaseMotion2 and also skips records for which IsEscape() is true.
	/// </summary>
	public void ResetBaseMotionAll(dqCScene scene)
	{
		for (int i = 0; i < 32; i++)
		{
			BTL_CHARA_INFO btl_CHARA_INFO = this.battle_chara[i];
			if (btl_CHARA_INFO.IsEnable())
			{
				if (btl_CHARA_INFO.IsAlive())
				{
					if (!btl_CHARA_INFO.IsEscape())
					{
						btl_ext_func.SetBaseMotion2(scene, btl_CHARA_INFO.scene_id, MTN.NO_INT);
					}
				}
			}
		}
	}

	/// <summary>
	/// Resets all 32 records and the identification counter, so the next record GetFreeCharaInfo
	/// hands out is stamped 1.
	/// </summary>
	public void Initialize()
	{
		BTL_CHARA_INFO[] charaInfoPtr = this.GetCharaInfoPtr();
		for (int i = 0; i < 32; i++)
		{
			charaInfoPtr[i].Initialize();
		}
		this.current_identification = 0;
	}

	/// <summary>
	/// True when no record in groupId passes IsValidCharaInfo, including when the group is empty.
	/// </summary>
	public bool IsAllDeadInGroup(GROUP_ID groupId)
	{
		BTL_CHARA_INFO[] charaInfoPtr = this.GetCharaInfoPtr();
		foreach (BTL_CHARA_INFO btl_CHARA_INFO in charaInfoPtr)
		{
			if (btl_CHARA_INFO.group_id == groupId && this.IsValidCharaInfo(btl_CHARA_INFO))
			{
				return false;
			}
		}
		return true;
	}

	public int GetAliveNumInGroup(GROUP_ID groupId)
	{
		int num = 0;
		BTL_CHARA_INFO[] charaInfoPtr = this.GetCharaInfoPtr();
		foreach (BTL_CHARA_INFO btl_CHARA_INFO in charaInfoPtr)
		{
			if (btl_CHARA_INFO.group_id == groupId && this.IsValidCharaInfo(btl_CHARA_INFO))
			{
				num++;
			}
		}
		return num;
	}

	/// <summary>
	/// Lazy: the table is read while the caller enumerates, so changes made during enumeration can
	/// show up in the results.
	/// </summary>
	public IEnumerable<BTL_CHARA_INFO> GetAliveMonsters()
	{
		foreach (BTL_CHARA_INFO info in this.GetCharaInfoPtr())
		{
			if (info.IsSide() != GROUP_ABSID.MONSTER)
			{
				continue;
			}
			if (!this.IsValidCharaInfo(info))
			{
				continue;
			}
			yield return info;
		}
		yield break;
	}

	/// <summary>
	/// A record counts as valid when it is non-null, enabled, not escaped, alive and not extinct;
	/// the group and monster queries above rely on this.
	/// </summary>
	public bool IsValidCharaInfo(BTL_CHARA_INFO info)
	{
		return info != null && info.IsEnable() && !info.IsEscape() && info.IsAlive() && !info.IsExtinct();
	}

	/// <summary>
	/// Holds one monster type's sub id counter; Copy takes both values from src.
	/// </summary>
	private class T_SUBID_INFO
	{
		public T_SUBID_INFO()
		{
		}

		public void Copy(CBattleCharaMan.T_SUBID_INFO src)
		{
			this.monster_type_id = src.monster_type_id;
			this.last_sub_id = src.last_sub_id;
		}

		public int monster_type_id;

		public int last_sub_id;
	}
}
