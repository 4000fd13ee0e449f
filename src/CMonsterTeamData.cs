// Saved monster teams: the name of each team in the list, and whether a team can be called.
public class CMonsterTeamData
{
	protected string[]	m_team_name = new string[user_monsteam.DEF_MONSTEAM_NUM];

	public string GetTeamName(int list_id)
	{
		string name = m_team_name[list_id];
		return name ?? string.Empty;
	}

	// the caption the battle road program shows for the team: its registered name
	public string GetTeamCaption(int list_id)
	{
		return GetTeamName(list_id);
	}

	public string GetTeamNamePtr(int list_id)
	{
		return GetTeamName(list_id);
	}

	public void SetTeamName(int list_id, string name)
	{
		m_team_name[list_id] = name;
	}

	// 使えるチーム枠の中で、名前を登録したチームなら呼べる
	public bool EnableCallTeam(int list_id)
	{
		return list_id < user_monsteam.get_now_enable_teamnum() && GetTeamName(list_id) != string.Empty;
	}
}
