// Monster list of the battle record: the monsters shown with their kill count and name, each monster's family, and the habitats.
public static class mons_dic
{
	public class CSudueMonster
	{
		public int kill;
		public string mons_name;
	}

	public class CSudueMonsterList
	{
		public int mDispNum;
		public CSudueMonster[] mpDispList = new CSudueMonster[0];
	}

	public static CSudueMonsterList SudueMonsterList = new CSudueMonsterList();
	public static CMonsterHabitat MonsterHabitat = new CMonsterHabitat();	// the bestiary's habitats, read with the base data

	// 系統(図鑑データの type)
	public static int GetMonsterType(int unique_id)
	{
		MONC_DIC_LISTINFO info = mons_dic_data.GetMonsterZukanInfo(unique_id);
		return (info != null) ? info.type : -1;
	}
}
