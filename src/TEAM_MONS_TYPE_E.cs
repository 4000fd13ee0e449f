// Whether a team monster is an enemy or a friend.
public enum TEAM_MONS_TYPE_E
{
	TEAM_MONS_TYPE_ENEMY,
	TEAM_MONS_TYPE_FRIEND,
}
