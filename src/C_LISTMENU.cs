// Base of the list menus: the orders a list can be sorted in.
public class C_LISTMENU
{
	public enum MSORT
	{
		ID,
		READ,
	}
}
