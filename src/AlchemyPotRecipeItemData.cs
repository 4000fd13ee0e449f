/// <summary>
/// List entry for one alchemy recipe row; Create returns a new instance already reset through the
/// base Init.
/// </summary>
public class AlchemyPotRecipeItemData : ListDataOne
{
	public AlchemyPotRecipeItemData()
	{
	}

	public override void Init()
	{
		base.Init();
	}

	public override void DebugDump()
	{
	}

	public static AlchemyPotRecipeItemData Create()
	{
		AlchemyPotRecipeItemData alchemyPotRecipeItemData = new AlchemyPotRecipeItemData();
		alchemyPotRecipeItemData.Init();
		return alchemyPotRecipeItemData;
	}
}
