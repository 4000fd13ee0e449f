// Monster team arrangement of the battle road: ranks, and the team the player chose to fight.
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

	public static int decided_team_id = -1;	// 対決に決めたチーム

	public static void DecideMyTeamBtl(int team_id)
	{
		decided_team_id = team_id;
	}

	// the match the reception decided starts: an event battle of the road, the party against the team
	public static void StartMyTeamBtl()
	{
		if (decided_team_id < 0) {
			return;
		}
		EV_BTL_INFO_SET info = new EV_BTL_INFO_SET();
		info.tile_no = EV_BTL.EV_BTL_BTLLOAD_VS_MYTEAM;
		info.btl_type = EVBTL.EVBTL_BTLLOAD_MYTEAM;
		info.val[0] = decided_team_id;
		dq_ctrl_ext.SetRunEventBattle(info);
		decided_team_id = -1;
	}
}
