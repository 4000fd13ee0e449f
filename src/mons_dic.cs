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

	// the bestiary's monsters (those of the battle table that the slain list holds), in its order
	public static System.Collections.Generic.List<int> GetDicMonsterList()
	{
		System.Collections.Generic.List<int> ids = new System.Collections.Generic.List<int>();
		CMonsterParam param = dq_battle_data.btlMonsterParam;
		for (int i = 0; i < param.GetMonsterNum(); i++) {
			int unique_id = param.GetArrayData(i).unique_id;
			if (mons_dic_data.GetMonsterZukanInfo(unique_id) != null && !ids.Contains(unique_id)) {
				ids.Add(unique_id);
			}
		}
		ids.Sort((a, b) => mons_dic_data.GetMonsterZukanInfo(a).list_id - mons_dic_data.GetMonsterZukanInfo(b).list_id);
		return ids;
	}

	// the monsters shown: each one's kill count (the saved record at its bestiary place) and name
	public static void SetDispList(System.Collections.Generic.List<int> unique_ids)
	{
		SudueMonsterList.mDispNum = unique_ids.Count;
		SudueMonsterList.mpDispList = new CSudueMonster[unique_ids.Count];
		for (int i = 0; i < unique_ids.Count; i++) {
			SAVE_MONSTER_DATA save = dq_main.SaveData.BattleData.m_monster_data[mons_dic_data.GetMonsterZukanInfo(unique_ids[i]).list_id];
			SudueMonsterList.mpDispList[i] = new CSudueMonster();
			SudueMonsterList.mpDispList[i].kill = (save != null) ? save.kill_num : 0;
			SudueMonsterList.mpDispList[i].mons_name = dq_battle_data.btlMonsterParam.GetMonsterParam(unique_ids[i]).name;
		}
	}

	// 系統(図鑑データの type)
	public static int GetMonsterType(int unique_id)
	{
		MONC_DIC_LISTINFO info = mons_dic_data.GetMonsterZukanInfo(unique_id);
		return (info != null) ? info.type : -1;
	}
}
