// The monsters placed on the field map: their order sequence stops while an event runs.
public static class place_mons
{
	public static bool seq_stop;

	public static void SeqPlaceMonsterOrder(bool stop)
	{
		seq_stop = stop;
	}
}
