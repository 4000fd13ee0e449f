using System.Collections.Generic;

// The monster team in battle: the team monsters that entered (friend or enemy side), whether the
// party's own team still fights, and what each member had left when it went back.
public static class btl_monsterteam
{
	private class TEAM_MEMBER
	{
		public int unit_id;
		public int scene_id;
		public TEAM_MONS_TYPE_E type;
		public int entry_round;
	}

	private static List<TEAM_MEMBER> members = new List<TEAM_MEMBER>();

	// hp / mp each member had when it left the battle, by unit
	private static Dictionary<int, int[]> savedHpMp = new Dictionary<int, int[]>();

	// a team monster enters the battle as scene_id of group_id
	public static void RegistBattleCharaInfo(CBattleCharaMan man, dq_battle_data.CMonsterID monsterID, CMonsterParam monsterParam, int unit_id, int scene_id, GROUP_ID group_id, int group_list_id, TEAM_MONS_TYPE_E type)
	{
		TEAM_MEMBER m = new TEAM_MEMBER();
		m.unit_id = unit_id;
		m.scene_id = scene_id;
		m.type = type;
		m.entry_round = dq_battle_cond.GetCurrentBattleRound();
		members.Add(m);
	}

	// the party's team has a member still alive in the battle
	public static bool IsMonsterTeamEnable()
	{
		foreach (TEAM_MEMBER m in members) {
			if (m.type != TEAM_MONS_TYPE_E.TEAM_MONS_TYPE_FRIEND) {
				continue;
			}
			BTL_CHARA_INFO info = dq_battle.btlChrMan.GetCharaInfoPtrScene(m.scene_id);
			if (info != null && info.IsAlive()) {
				return true;
			}
		}
		return false;
	}

	// the round the team came in
	public static bool MonsterTeamFirstTurn()
	{
		int round = dq_battle_cond.GetCurrentBattleRound();
		foreach (TEAM_MEMBER m in members) {
			if (m.type == TEAM_MONS_TYPE_E.TEAM_MONS_TYPE_FRIEND && m.entry_round == round) {
				return true;
			}
		}
		return false;
	}

	// the member leaves: its hp / mp are kept and it is taken off the team in battle
	public static void SaveMonsterTeamMemberInfo(BTL_CHARA_INFO info, bool leave)
	{
		savedHpMp[info.unit_id] = new int[] { info.sts_param.hp[1], info.sts_param.mp[1] };
		if (leave) {
			members.RemoveAll(m => m.scene_id == info.scene_id);
		}
	}

	// the same for the party's own team in a battle-road battle
	public static void SaveMonsterTeamMemberInfoDirect(BTL_CHARA_INFO info, bool leave)
	{
		SaveMonsterTeamMemberInfo(info, leave);
	}
}
