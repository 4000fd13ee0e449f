// Monster team arrangement of the battle road: ranks, their fees, and the fight the player chose at the reception.
using UnityEngine;

public static class mos_team_arange
{
	// Battle road ranks, lowest first.
	public enum BL_RANK
	{
		G,
		F,
		E,
		D,
		C,
		B,
		A,
		S,
		UNKNOWN,
	}

	// the reception's fee of a rank, G to S
	static readonly int[] RankFee = { 50, 100, 200, 400, 800, 1500, 3000, 5000 };

	public static int decided_team_id = -1;	// 対決に決めたチーム
	static EV_BTL decided_btl;				// the fight decided: the match against the team, or a rank's fight

	public static void DecideMyTeamBtl(int team_id)
	{
		decided_team_id = team_id;
		decided_btl = EV_BTL.EV_BTL_BTLLOAD_VS_MYTEAM;
	}

	// a rank picked and paid for: its first fight, the team fighting for the party
	public static void DecideRankBtl(BL_RANK rank, int team_id)
	{
		decided_team_id = team_id;
		decided_btl = EV_BTL.EV_BTL_BTLLOAD_G_1 + (int)rank * 3;
	}

	public static int GetRankFee(BL_RANK rank)
	{
		return RankFee[(int)rank];
	}

	// the match the reception decided starts: an event battle of the road, the party against the team, or the team
	// against the rank's monsters
	public static void StartMyTeamBtl()
	{
		if (decided_team_id < 0) {
			return;
		}
		EV_BTL_INFO_SET info = new EV_BTL_INFO_SET();
		info.tile_no = decided_btl;
		info.btl_type = (decided_btl == EV_BTL.EV_BTL_BTLLOAD_VS_MYTEAM) ? EVBTL.EVBTL_BTLLOAD_MYTEAM : EVBTL.EVBTL_BTLLOAD_ENEMY;
		info.val[0] = decided_team_id;
		dq_ctrl_ext.SetRunEventBattle(info);
		decided_team_id = -1;
	}

	// a road battle ends (its event battle still on): a rank's fight won leads to its next, the last one won records the
	// rank's victory (the scenario flag the reception reads, iBattleLoadReceptionUI.IsVictory)
	public static void EndBtl(BTL_ROUND_RESULT result)
	{
		CBattleConditionManager cond = dq_battle_cond.btlConditionMan;
		if (!cond.BattleLoadInMyTeam() || result != BTL_ROUND_RESULT.WIN) {
			return;
		}
		if (!cond.BattleLoadIsFinalBattle()) {
			decided_team_id = cond.GetBattleLoadTeamID();
			decided_btl = dq_ctrl_ext.GetEventBattleMonsterGroupID() + 1;
			return;
		}
		dq_main.SaveData.Scenario.SetBitFlag(Mathf.Abs((int)cond.GetBattleLoadRank() - 7) + 175, true);
	}
}
