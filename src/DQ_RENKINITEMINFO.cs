/// <summary>
/// Holds four public integer fields and has no behavior of its own.
/// </summary>
public class DQ_RENKINITEMINFO
{
	public int hi_idx;

	public int hi_num;

	public int item_id;

	public int sel_num;
}
