/// <summary>
/// State for an item-collection list menu: mode and progress, eight-entry completion and count
/// arrays, three message objects, a cursor and a stack.
/// </summary>
public class CITEM_COLLECTION : C_LISTMENU
{
	public int mode = 0;
	public int progress = 0;
	public bool[] p_colleted_complete = new bool[8];
	public int[] p_collected_num = new int[8];
	public int[] p_collected_total = new int[8];
	public CDQMes[] m_mes = new CDQMes[3];
	public item_collection.ITEM_DRAW_E draw_exit_item;
	public int list_type = 0;
	public CDQCursor m_cursor;
	public int end_mode = 0;
	public mgCStack stack;
}
