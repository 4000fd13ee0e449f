// A treasure of the map (chest, barrel, pot): its admin name, up to three items with their types
// (0 item, 1 gold, 2 glitter), the save flag that marks it taken, its key and state.
public class CTreasure : CppClass
{
	public enum STATUS
	{
		STATUS_NORMAL,
		STATUS_DESTROY,
	}

	public string	admin_id;
	public int[]	item_type = new int[3];
	public int[]	item_no = new int[3];
	public int		save_flag;
	public int		key;
	public int		stage;
	public STATUS	status;
}
