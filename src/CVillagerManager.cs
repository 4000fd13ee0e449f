/*
 * Keeps a fixed pool of 32 villager records and finds one by its slot, its scene character id or
 * its unique id. The records are made once in the constructor and reused: Initialize and InitAll
 * only reset them through their Init, which sets both ids to -1. A record with vls_unique_id of -1
 * counts as unplaced, and the counts and character lookups skip it. PauseFlag is one switch for
 * the whole town and is separate from each record's own IsPauseScript.
 */
using UnityEngine;

// The villagers of the town: their 32 records, looked up by index, character id or unique id,
// and the switch that pauses their scripts.
public class CVillagerManager : CppClass
{
	public const int VILLAGER_MAX = 32;

	/// <summary>
	/// Never holds null after construction, so GetVillagerInfo returns a record for any slot 0..31,
	/// placed or not.
	/// </summary>
	private CVillage_load_stateinfo[]	Info = new CVillage_load_stateinfo[VILLAGER_MAX];
	private bool						PauseFlag;

	public CVillagerManager()
	{
		for (int i = 0; i < VILLAGER_MAX; i++) {
			Info[i] = new CVillage_load_stateinfo();
		}
	}

	public void InitAll()
	{
		Initialize();
		// Of the two resets, only this one also clears the pause switch; Initialize leaves it as
		// it was.
		PauseFlag = false;
	}

	public void Initialize()
	{
		for (int i = 0; i < VILLAGER_MAX; i++) {
			Info[i].Init();
		}
	}

	public int GetVillagerTotal()
	{
		return VILLAGER_MAX;
	}

	// the villagers placed (their records come first)
	public int GetVillagerNum()
	{
		// Scans all 32 slots rather than stopping at the first empty one, so placed records after
		// a gap are still counted.
		int num = 0;
		for (int i = 0; i < VILLAGER_MAX; i++) {
			if (Info[i].vls_unique_id >= 0) {
				num++;
			}
		}
		return num;
	}

	public CVillage_load_stateinfo GetVillagerInfo(int no)
	{
		if (no < 0 || no >= VILLAGER_MAX) {
			return null;
		}
		return Info[no];
	}

	public CVillage_load_stateinfo GetVillagerInfoCharaID(int chara_id)
	{
		if (chara_id < 0) {
			return null;
		}
		for (int i = 0; i < VILLAGER_MAX; i++) {
			// The unique id test keeps a reset slot from matching, because a reset slot still
			// holds chara id -1 or an old id.
			if (Info[i].vls_unique_id >= 0 && Info[i].vls_chara_id == chara_id) {
				return Info[i];
			}
		}
		return null;
	}

	public CVillage_load_stateinfo GetVillagerInfoUniqueID(int unique_id)
	{
		if (unique_id < 0) {
			return null;
		}
		for (int i = 0; i < VILLAGER_MAX; i++) {
			// The first record in slot order that matches wins; a negative id returns null at
			// once, so it never matches a reset slot's -1.
			if (Info[i].vls_unique_id == unique_id) {
				return Info[i];
			}
		}
		return null;
	}

	// the scene character of the villager unique_id (-1 : none)
	public int GetSceneCharaID(int unique_id)
	{
		CVillage_load_stateinfo info = GetVillagerInfoUniqueID(unique_id);
		return (info != null) ? info.vls_chara_id : -1;
	}

	public float GetDistVillagerToPoint(int chara_id, Vector3 pos)
	{
		CVillage_load_stateinfo info = GetVillagerInfoCharaID(chara_id);
		if (info == null) {
			// With no such villager, this value makes any "closer than" test against it fail.
			return float.MaxValue;
		}
		return Vector3.Distance(info.m_pos, pos);
	}

	public CCPoly GetFootPolyNPC(int chara_id)
	{
		CVillage_load_stateinfo info = GetVillagerInfoCharaID(chara_id);
		return (info != null) ? info.fpoly : null;
	}

	public void PauseScript()	{ PauseFlag = true; }
	public void PlayScript()	{ PauseFlag = false; }
	public bool IsPauseScript()	{ return PauseFlag; }
}
