// What a monster team shows: the icon sprite of each monster.
public static class TeamInfomation
{
	public static string GetMonsterIconNameFromMonsterId(int monster_id)
	{
		return "_mons_" + monster_id.ToString("D3");
	}
}
