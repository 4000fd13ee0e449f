// Item collection menu helpers: how the collection draws its exit item, and the recipe look-up that the alchemy recipe list uses.
public static class item_collection
{
	public enum ITEM_DRAW_E
	{
	}

	public static class RecipeCmd
	{
		// レシピ番号から、レシピと覚えた／作った情報を取り出し、できる道具の番号を返す（なければ 0）
		public static int _get_recipe_info(int recipe_no, ref RENKIN_RECIPE_INFO info, out DQ_RECIPE_INFO data)
		{
			int index = -1;
			data = dq_renkin.RenkinRecipeInfo.GetRecipeInfo(recipe_no, ref index);
			if (data == null)
			{
				return 0;
			}
			RENKIN_RECIPE_INFO saved = dq_main.SaveData.RenkinData.GetRecipeArray(index);
			if (saved != null)
			{
				info = saved;
			}
			return data.item;
		}
	}
}
