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
}
