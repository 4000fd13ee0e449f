/*
 * Keeps the alchemy save state: per-recipe "known" and "completed" flags, one mix in progress, and
 * counters of mixes started. Recipe numbers are mapped to slots in a 384-entry table through
 * dq_renkin.GetRecipeSaveDataElemNo. Setters ignore out-of-range slots and getters read them as
 * false. BeginRenkin stores a copy of the mix info and a distance, Step subtracts from that
 * distance until the mix turns MAKED, and EndRenkin clears it again. CopyTo duplicates every field
 * into another instance.
 */
using System;
using UnityEngine;
[Serializable]
public class CRenkinData : CppClass {
	public enum RENKIN_MIX_ST {
		NONE = 0,
		MAKING,
		MAKED
	}
	private const int RECIPI_TABLE_BIT_MAX = 512;
	private const int RECIPE_INFO_NUM = 384;
	protected float maked_dist;
	protected RENKIN_MIX_ST maked_status;
	/// <summary>
	/// 512 bits packed as 64 bytes; Initialize zeroes it and CopyTo copies it.
	/// </summary>
	protected sbyte[] bit_data = new sbyte[RECIPI_TABLE_BIT_MAX / 8];
	protected RENKIN_MAKINF maked_info = new RENKIN_MAKINF();
	/// <summary>
	/// Three counters indexed by renkin level minus one, clamped to 0..2 in BeginRenkin.
	/// </summary>
	protected int[] renkin_num = new int[3];
	protected RENKIN_RECIPE_INFO[] recipe_info;
	public CRenkinData() {
		Initialize();
	}
	/// <summary>
	/// Maps the recipe number to a table slot first. A slot outside 0..383 is a silent no-op; this
	/// includes -1, which comes back while recipe info is not loaded.
	/// </summary>
	public void CompleteRenkin(int recipe_no, bool flag = true) {
		int elem;
		elem = dq_renkin.GetRecipeSaveDataElemNo(recipe_no);
		if (elem < 0 || elem >= RECIPE_INFO_NUM) {
			return;
		}
		recipe_info[ elem].complete_bit = flag;
	}
	public bool IsCompleteRenkin(int recipe_no) {
		int elem;
		elem = dq_renkin.GetRecipeSaveDataElemNo(recipe_no);
		if (elem < 0 || elem >= RECIPE_INFO_NUM) {
			return false;
		}
		return recipe_info[ elem].complete_bit;
	}
	public void SetBitFlag(int table_no, bool flag) {
		CompleteRenkin(table_no, flag);
	}
	public bool GetBitFlag(int table_no) {
		return IsCompleteRenkin(table_no);
	}
	public void KnowRecipe(int recipe_no, bool flag = true) {
		int idx;
		idx = dq_renkin.GetRecipeSaveDataElemNo(recipe_no);
		if (idx < 0 || idx >= RECIPE_INFO_NUM) {
			return;
		}
		recipe_info[ idx].get_bit = flag;
	}
	public bool CheckKnowRecipe(int recipe_no) {
		int idx;
		idx = dq_renkin.GetRecipeSaveDataElemNo(recipe_no);
		if (idx < 0 || idx >= RECIPE_INFO_NUM) {
			return false;
		}
		return recipe_info[ idx].get_bit;
	}
	/// <summary>
	/// The incoming info is copied, so later changes to inf do not reach the stored mix.
	/// </summary>
	public void BeginRenkin(RENKIN_MAKINF inf, float dist) {
		inf.CopyTo(maked_info);
		maked_status = RENKIN_MIX_ST.MAKING;
		maked_dist = dist;
		// Level 1 maps to counter 0. Any level of 1 or less uses counter 0, and 3 or more uses
		// counter 2 (level 4 gives 3, which is clamped to 2).
		int idx = savedata.CheckRenkinLevel() - 1;
		idx = Mathf.Clamp(idx, 0, 2);
		int n = renkin_num[idx] + 1;
		// The counter saturates at 100000 instead of growing without limit.
		n = Mathf.Clamp(n, 0, 100000);
		renkin_num[idx] = n;
	}
	/// <summary>
	/// Zeroes the item and the three material slots by hand rather than calling Initialize, and
	/// leaves the counters untouched.
	/// </summary>
	public void EndRenkin() {
		maked_status = RENKIN_MIX_ST.NONE;
		maked_info.item_no = 0;
		maked_info.recipe_item_no[0] = 0;
		maked_info.recipe_item_no[1] = 0;
		maked_info.recipe_item_no[2] = 0;
		maked_dist = 0f;
	}
	public RENKIN_MIX_ST CheckRenkinState() {
		return maked_status;
	}
	public void SetRenkinState(RENKIN_MIX_ST status) {
		maked_status = status;
	}
	/// <summary>
	/// Only a MAKING mix counts down. With 5 remaining, Step(3) leaves 2 and stays MAKING; a second
	/// Step(3) gives -1, plays the sound and sets MAKED. A remainder of exactly 0 still counts as
	/// MAKING.
	/// </summary>
	public RENKIN_MIX_ST Step(float dist) {
		if (maked_status == RENKIN_MIX_ST.MAKING) {
			maked_dist -= dist;
			if (maked_dist < 0f) {
				dq_sound.SystemSePlay(30);
				maked_status = RENKIN_MIX_ST.MAKED;
			}
		}
		return CheckRenkinState();
	}
	/// <summary>
	/// Hands back a fresh copy, so callers cannot change the stored mix through it.
	/// </summary>
	public void GetRenkinInfo(out RENKIN_MAKINF inf) {
		inf = new RENKIN_MAKINF();
		maked_info.CopyTo(inf);
	}
	public void SetRenkinInfo(RENKIN_MAKINF inf) {
		inf.CopyTo(maked_info);
	}
	public float GetRemainDist() {
		return maked_dist;
	}
	public int GetRenkinAction(int version = -1) {
		int n = 0;
		for (int i = 0; i < 3; i++) {
			n += renkin_num[i];
		}
		return n;
	}
	/// <summary>
	/// Takes a raw slot index, not a recipe number, and returns null outside 0..383.
	/// </summary>
	public RENKIN_RECIPE_INFO GetRecipeArray(int recipe_index) {
		if (recipe_index < 0 || RECIPE_INFO_NUM <= recipe_index) {
			return null;
		}
		return recipe_info[ recipe_index];
	}
	public bool IsMaked(int recipe_index) {
		return IsCompleteRenkin(recipe_index);
	}
	/// <summary>
	/// The table is allocated only on the first call, so later calls reset the existing entries in
	/// place.
	/// </summary>
	public void Initialize() {
		if (recipe_info == null) {
			recipe_info = mg_memory.NEW_TABLE<RENKIN_RECIPE_INFO>(null, RECIPE_INFO_NUM);
		}
		Conversion.ZeroClear(bit_data);
		maked_info.Initialize();
		maked_dist = 0f;
		Conversion.ZeroClear(renkin_num);
		maked_status = RENKIN_MIX_ST.NONE;
		for (int i = 0; i < recipe_info.Length; i++) {
			recipe_info[ i].Initialize();
		}
		maked_status = RENKIN_MIX_ST.NONE;
		maked_dist = 0f;
	}
	/// <summary>
	/// other.recipe_info must be at least as long as this table.
	/// </summary>
	public void CopyTo(CRenkinData other) {
		bit_data.CopyTo(other.bit_data, 0);
		maked_info.CopyTo(other.maked_info);
		other.maked_dist = maked_dist;
		renkin_num.CopyTo(other.renkin_num, 0);
		other.maked_status = maked_status;
		for (int i = 0; i < recipe_info.Length; i++) {
			recipe_info[ i].CopyTo(other.recipe_info[ i]);
		}
	}
}
