// Saved battle record: how many times each party member has died.
public class CSaveBattleData
{
	public int[]	dead_count = new int[4];

	public void AddDeadCount(int scene_id)
	{
		dead_count[scene_id]++;
	}
}
