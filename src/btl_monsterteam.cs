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

	// a new battle: no team monster in it, no team called
	public static void Initialize()
	{
		members.Clear();
		System.Array.Clear(user_monsteam.GetMonsterTeamInfo().unique_id, 0, user_monsteam.DEF_MONSTEAM_PARTY_MEMNUM);
		battle_cmd.DQCmdBattleMan.now_monsteam_called = false;
		battle_cmd.DQCmdBattleMan.Initialize();
	}

	// a team monster enters the battle as scene_id of group_id, in the chara info that CBattleCharaMan's
	// MakeCharaInfoForMonster found free: its stats from the monster table, as a monster of the encounter's
	public static void RegistBattleCharaInfo(CBattleCharaMan man, dq_battle_data.CMonsterID monsterID, CMonsterParam monsterParam, int unit_id, int scene_id, GROUP_ID group_id, int group_list_id, TEAM_MONS_TYPE_E type)
	{
		BTL_CHARA_INFO c = man.GetFreeCharaInfoForMonster();
		BTL_MONSTER_PARAM p = monsterParam.GetMonsterParam(unit_id);
		BTL_STS_PARAM sts = c.sts_param;
		c.unit_id = c.first_unit_id = c.begin_unit_id = unit_id;
		c.scene_id = (short)scene_id;
		c.group_id = group_id;
		c.group_list_id = (short)group_list_id;
		c.mons_dat = monsterID.GetData(unit_id);
		c.act_param = dq_battle_data.btlActParam.GetBattleActionParam(unit_id);
		c.extinction = c.is_standby = c.had_been_dead = false;
		c.appear_round = dq_battle_cond.GetCurrentBattleRound();
		sts.level = p.level;
		sts.hp[0] = sts.hp[1] = System.Math.Max(1, p.maxHP);
		sts.mp[0] = sts.mp[1] = (short)p.maxMP;
		sts.agility[0] = sts.agility[1] = (short)p.agility;
		sts.tikara[0] = sts.tikara[1] = sts.power[0] = sts.power[1] = p.power;
		sts.stamina[0] = sts.stamina[1] = sts.defence[0] = sts.defence[1] = p.defence;
		sts.current_id = unit_id;
		sts.p_current_param = p;
		c.ai_params.p_monster_data = p;	// as a metamorphose sets it: a member called mid-round may be hit before its first decision
		c.SetInitialState();
		TEAM_MEMBER m = new TEAM_MEMBER();
		m.unit_id = unit_id;
		m.scene_id = scene_id;
		m.type = type;
		m.entry_round = dq_battle_cond.GetCurrentBattleRound();
		members.Add(m);
	}

	// the team's living members (the save's, by monster id) enter the battle in group_id, their unique ids kept as
	// the team's in battle (MONSTER_EX units): the called team, or the party's own team in the road's match
	public static void EnterTeam(int team, GROUP_ID group_id)
	{
		int[] unique_id = user_monsteam.GetMonsterTeamInfo().unique_id;
		for (int i = 0; 0 <= team && i < user_monsteam.DEF_MONSTEAM_PARTY_MEMNUM; i++) {
			user_monsteam.MONSTER_TEAM_MEMBER_INFO m = dq_main.SaveData.MonsterTeam.GetTeamMember(team, i);
			unique_id[i] = (m.IsExist() && !m.IsDead()) ? dq_battle_data.btlMonsterParam.GetMonsterParamByMonsterId(m.GetMonsID()).unique_id : 0;
			if (0 < unique_id[i]) {
				dq_battle.btlChrMan.MakeCharaInfoForMonster(unique_id[i], group_id, i);
			}
		}
	}

	// the party's team has a member still alive in the battle, on the party's side (the called team; in the road's
	// battle of the party against its own team, that team stands on the monsters' side)
	public static bool IsMonsterTeamEnable()
	{
		foreach (TEAM_MEMBER m in members) {
			BTL_CHARA_INFO info = dq_battle.btlChrMan.GetCharaInfoPtrScene(m.scene_id);
			if (info != null && info.IsSide() == GROUP_ABSID.PLAYER && info.IsAlive() && 0 < info.GetHp()) {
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
			BTL_CHARA_INFO info = dq_battle.btlChrMan.GetCharaInfoPtrScene(m.scene_id);
			if (info != null && info.IsSide() == GROUP_ABSID.PLAYER && m.entry_round == round) {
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
