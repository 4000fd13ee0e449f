// Saved monster teams: the name and members of each team in the list, and whether a team can be called.
public class CMonsterTeamData
{
	protected string[]	m_team_name = new string[user_monsteam.DEF_MONSTEAM_NUM];
	protected user_monsteam.MONSTER_TEAM_MEMBER_INFO[,]	m_team_member = new user_monsteam.MONSTER_TEAM_MEMBER_INFO[user_monsteam.DEF_MONSTEAM_NUM, user_monsteam.DEF_MONSTEAM_PARTY_MEMNUM];

	// a member of a team (its monster id, MP and life)
	public user_monsteam.MONSTER_TEAM_MEMBER_INFO GetTeamMember(int list_id, int no)
	{
		return m_team_member[list_id, no] ?? (m_team_member[list_id, no] = new user_monsteam.MONSTER_TEAM_MEMBER_INFO());
	}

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
