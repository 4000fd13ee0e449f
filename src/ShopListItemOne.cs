// One row of the shop's sell list: the item, how many of it, its equip slot (0xFF: not equipped) and whether it can be sold.
public class ShopListItemOne : ListDataOne
{
	public int		num;
	public byte		equip;
	public bool		enable;

	public override void Init()
	{
		base.Init();
		num		= 0;
		equip	= 0xFF;
		enable	= true;
	}

	public static new ListDataOne Create()
	{
		ShopListItemOne item = new ShopListItemOne();
		item.Init();
		return item;
	}

	public static ShopListItemOne[] DimCreate(int length)
	{
		ShopListItemOne[] list = new ShopListItemOne[length];
		for (int i = 0; i < length; i++)
		{
			list[i] = new ShopListItemOne();
			list[i].Init();
		}
		return list;
	}
}
