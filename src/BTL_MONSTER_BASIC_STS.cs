// Basic stats of a team monster at a level (computed by MONSTER_TEAM_INFO_EX.GetStsParam).
public class BTL_MONSTER_BASIC_STS
{
	public short	level;
	public int		hp;
	public short	mp;
	public short	agility;
	public int		power;
	public int		defence;
}
