// One entry of a list page: the item (or action) number shown, its kind, and optional values.
public class ListDataOne
{
	public int		item_no;
	public int		itemType;
	public int		optIndex;
	public int		optValue;

	public ListDataOne()
	{
	}

	public virtual void Init()
	{
		item_no		= 0;
		itemType	= 0;
		optIndex	= -1;		// an empty row has no place (the pages test optIndex != -1)
		optValue	= 0;
	}

	public virtual void DebugDump()
	{
		UIDebug.Log("ListDataOne:" + item_no + ":" + itemType + ":" + optIndex + ":" + optValue);
	}

	public static ListDataOne Create()
	{
		ListDataOne item = new ListDataOne();
		item.Init();
		return item;
	}
}
