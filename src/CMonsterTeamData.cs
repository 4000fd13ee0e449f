// Saved monster teams: the name of each team in the list.
using System.Collections.Generic;

public class CMonsterTeamData
{
	protected Dictionary<int, string>	m_team_name = new Dictionary<int, string>();

	public string GetTeamName(int list_id)
	{
		string name;
		return m_team_name.TryGetValue(list_id, out name) ? name : string.Empty;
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
}
