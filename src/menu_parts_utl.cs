// Menu parts utilities: the sorted ability list of a party member, and visibility and effects of menu parts.
using System;

public static class menu_parts_utl
{
	/// <summary>
	/// Shared by all callers. GetAbilityListSort hands out this same array, so a caller that keeps
	/// it sees the next UpdateAbilityList.
	/// </summary>
	static int[]				ability_list	= new int[128];		// ソート済み特技・呪文リスト
	static int					ability_num		= 0;
	static eFACE_EFFECT_MODE	face_effect_mode;
	static int[]				draw_btl_member	= new int[4];		// 表示枠ごとの戦闘メンバー

	// mode 0:フィールドの呪文 1:戦闘の呪文 2:戦闘の特技
	public static void UpdateAbilityList(int order, int mode)
	{
		ACTION_RADIUS	radius	= (mode == 0) ? ACTION_RADIUS.FIELD : ACTION_RADIUS.BATTLE;
		ACTION_TYPE		type	= (mode == 2) ? ACTION_TYPE.SKILL : ACTION_TYPE.SPELL;
		// Cleared first so entries past the new count read 0 instead of the previous member's IDs.
		Array.Clear(ability_list, 0, ability_list.Length);
		ability_num = user_param.GetUseableActMagicList(order, radius, ability_list, 0, ability_list.Length, type, 0);
		// Only the first ability_num entries are sorted. The zeroed tail stays after them.
		Array.Sort(ability_list, 0, ability_num);
	}

	public static int GetAblilityNum(int type)
	{
		return ability_num;
	}

	public static int[] GetAbilityListSort()
	{
		return ability_list;
	}

	// -1 までの ID のパーツの表示を切り替える
	public static void MenuPartsVisibilityFlag(int[] ids, bool flag)
	{
		CMenuPartsGroupManager man = menu_base.GetMenuPartsMan();
		// Stops at the first -1 or at the array end, so a table without -1 is walked in full.
		for (int i = 0; i < ids.Length && ids[i] != -1; i++) {
			man.SetVisibilityEx((eMPTS_UNIQUE_ID)ids[i], flag, (int)CMenuPartsGroupManager.AME_VISIBILITY.VISIBLE_ALL);
		}
	}

	public static void MenuPartsEasyAnimeBlink1(CMenuPartsGroupManager man, eMPTS_UNIQUE_ID id, bool flag)
	{
		man.SetVisibilityEx(id, flag, (int)CMenuPartsGroupManager.AME_VISIBILITY.VISIBLE_ALL);
	}

	public static void UpdateDrawPartyFaceEffect(eFACE_EFFECT_MODE mode, int member)
	{
		face_effect_mode = mode;
	}

	// 表示枠 draw_no に戦闘メンバー member（-1 は空き）の状態を出す
	public static void UpdateDrawPersonBtlSts(int draw_no, int member)
	{
		// draw_no must be 0 to 3, the size of draw_btl_member.
		draw_btl_member[draw_no] = member;
	}
}
