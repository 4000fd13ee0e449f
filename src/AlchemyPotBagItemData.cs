// One row of the free alchemy bag list: the item and how many of it the party has.
public class AlchemyPotBagItemData : ListDataOne
{
	public int item_num;

	public override void Init()
	{
		base.Init();
		item_num = 0;
	}
}
