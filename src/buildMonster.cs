// Checks before monsters are called into a battle: how many of them the monster models loaded
// in memory (kinds at once) and the row of their group (monsters a group) leave room for.
public class buildMonster
{
	public const int MONSTER_KIND_MAX = 4;		// 一度に読み込めるモンスターの種類
	public const int GROUP_MONSTER_MAX = 8;		// 1グループの数

	public static buildMonster btlBuildMonster = new buildMonster();

	// how many of unitIds[0..num) can come, in order, while the kinds in battle stay within the limit
	public int MemoryCheck2(int[] unitIds, int num)
	{
		System.Collections.Generic.List<int> kinds = new System.Collections.Generic.List<int>();
		foreach (BTL_CHARA_INFO info in dq_battle.btlChrMan.GetAliveMonsters()) {
			if (!kinds.Contains(info.unit_id)) kinds.Add(info.unit_id);
		}
		for (int i = 0; i < num; i++) {
			if (kinds.Contains(unitIds[i])) continue;
			if (kinds.Count >= MONSTER_KIND_MAX) return i;
			kinds.Add(unitIds[i]);
		}
		return num;
	}

	// how many can join the caller's group
	public int PartyWidthCheck(int my_unit_id, GROUP_ID my_group_id, int[] unitIds, int num)
	{
		int room = GROUP_MONSTER_MAX - dq_battle.btlChrMan.GetAliveNumInGroup(my_group_id);
		if (room < 0) room = 0;
		return (num < room) ? num : room;
	}
}
