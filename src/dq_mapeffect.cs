// Map effects: the distances at which trees shake, switch to their far model and are removed.
public static class dq_mapeffect
{
	public static float tree_dist_shake = 700f;
	public static float tree_dist_far = 1200f;
	public static float tree_dist_del = 11000f;

	public static void ChangeTreeLoadDist(float dist_shake, float dist_far, float dist_del)
	{
		tree_dist_shake = dist_shake;
		tree_dist_far = dist_far;
		tree_dist_del = dist_del;
	}
}
