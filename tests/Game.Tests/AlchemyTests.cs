// Tests of the alchemy part: the recipe table and hints (renkin_recipe5_touch.bin, rkn.txt) and brewing while walking (CRenkinData).
using Xunit;

namespace GameTests;

using Assert = Xunit.Assert;

public class AlchemyTests
{
	static void LoadRecipes()
	{
		Assert.True(dq_renkin.LoadRenkinRecipeInfo((FileBytePtr)BytePtr.Null, null));
	}

	static RENKIN_MAKINF Pot(int item, int a, int b)
	{
		RENKIN_MAKINF inf = new RENKIN_MAKINF();
		inf.item_no = item;
		inf.recipe_item_no[0] = a;
		inf.recipe_item_no[1] = b;
		return inf;
	}

	[Fact]
	public void BrewWhileWalking_BeginStepsDownTheDistanceThenEnds()
	{
		LoadRecipes();
		CRenkinData data = new CRenkinData();
		data.BeginRenkin(Pot(3, 1, 1), 100f);
		Assert.Equal(CRenkinData.RENKIN_MIX_ST.MAKING, data.Step(60f));
		Assert.Equal(40f, data.GetRemainDist());
		Assert.Equal(CRenkinData.RENKIN_MIX_ST.MAKING, data.Step(40f));	// done only once below zero
		Assert.Equal(CRenkinData.RENKIN_MIX_ST.MAKED, data.Step(1f));
		Assert.Equal(CRenkinData.RENKIN_MIX_ST.MAKED, data.Step(50f));	// no more steps once made
		RENKIN_MAKINF made;
		data.GetRenkinInfo(out made);
		Assert.Equal(3, made.item_no);
		Assert.Equal(1, data.GetRenkinAction());

		data.EndRenkin();
		Assert.Equal(CRenkinData.RENKIN_MIX_ST.NONE, data.CheckRenkinState());
		data.GetRenkinInfo(out made);
		Assert.Equal(0, made.item_no);
		Assert.Equal(0, made.recipe_item_no[0]);
		Assert.Equal(CRenkinData.RENKIN_MIX_ST.NONE, data.Step(10f));	// not brewing: nothing moves
	}

	[Fact]
	public void RecipeTable_ReadsTheRecordsAndHintsAndFindsByRecipeNumber()
	{
		LoadRecipes();
		DQ_RECIPE_INFO_HEADER h = dq_renkin.RenkinRecipeInfo.m_header;
		Assert.Equal(3, h.num);
		int index = 0;
		DQ_RECIPE_INFO r = dq_renkin.RenkinRecipeInfo.GetRecipeInfo(3, ref index);
		Assert.Equal(2, index);
		Assert.Equal(8, r.item);
		Assert.Equal(new short[] { 3, 5, 6 }, r.material);
		Assert.Equal(300, r.walk);
		Assert.Equal(new short[] { 3, 4, 0, 0 }, r.hint_id);
		Assert.Null(dq_renkin.RenkinRecipeInfo.GetRecipeInfo(9, ref index));
		Assert.Equal(-1, index);

		// hint level 1 gives the hint text of rkn.txt; level 0 the text of a row not known yet
		string buff = null;
		dq_renkin.GetRenkinRecipeString(ref buff, 2, 5, 1);
		Assert.Equal("Something stronger from what heals", buff);
		dq_renkin.GetRenkinRecipeString(ref buff, 2, 5, 0);
		Assert.Equal(MsgUtility.GetInvalidListItemString(), buff);
		Assert.False(dq_renkin.GetRenkinHintString(99, ref buff));
	}

	[Fact]
	public void RecipesKnownAndMade_KeptByRecipeNumberAndUnknownNumbersRefused()
	{
		LoadRecipes();
		CRenkinData data = new CRenkinData();
		data.KnowRecipe(2);
		data.CompleteRenkin(3);
		Assert.True(data.CheckKnowRecipe(2));
		Assert.False(data.CheckKnowRecipe(3));
		Assert.True(data.IsCompleteRenkin(3));
		Assert.False(data.IsMaked(2));
		data.KnowRecipe(2, false);
		Assert.False(data.CheckKnowRecipe(2));

		// a number that is not in the table is neither kept nor found
		data.KnowRecipe(42);
		Assert.False(data.CheckKnowRecipe(42));
		Assert.Null(data.GetRecipeArray(-1));

		// a new record forgets it all
		data.Initialize();
		Assert.False(data.IsCompleteRenkin(3));
	}
}
