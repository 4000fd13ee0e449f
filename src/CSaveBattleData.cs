// Saved battle record: how many times each party member has died, and the record of each monster.
public class CSaveBattleData
{
	public int[]	dead_count = new int[4];
	// 戦いの記録のモンスター (list_id順、nullは未記録)
	public SAVE_MONSTER_DATA[]	m_monster_data = new SAVE_MONSTER_DATA[MONSTER_DATA_MAX];
	public const int MONSTER_DATA_MAX = 512;

	public void AddDeadCount(int scene_id)
	{
		dead_count[scene_id]++;
	}
}
