// Names of the characters in battle messages: a party member's name, or the monster's name (with
// its letter A, B... when several of the kind are out).
public static class btl_mess
{
	private const int PLAYER_UNIT_ID_BASE = 1000;

	public static void GetBtlCharaName(int unit_id, out string name, GROUP_ABSID side)
	{
		if (side == GROUP_ABSID.PLAYER && unit_id >= PLAYER_UNIT_ID_BASE) {
			name = GUIUtility.GetNameByUnitID(unit_id - PLAYER_UNIT_ID_BASE);
		}
		else {
			name = lang_func.GetSystemWordMonsterName(unit_id);
		}
		if (name == null) {
			name = string.Empty;
		}
	}

	public static void automake_chara_name(int unit_id, BTL_CHARA_INFO info, ref string name, bool withSubId)
	{
		GetBtlCharaName(unit_id, out name, info.IsSide());
		if (withSubId && info.IsSide() == GROUP_ABSID.MONSTER && 1 <= info.monster_sub_id) {
			name += (char)('A' + (info.monster_sub_id - 1));
		}
	}
}
