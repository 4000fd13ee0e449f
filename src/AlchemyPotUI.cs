// Alchemy pot screen helpers: where the screen was opened from and returns to, and how a recipe is shown (name, colours, whether the pot can make it).
using UnityEngine;

public static class AlchemyPotUI
{
	static AlchemyPotUIEntrance	entrance	= AlchemyPotUIEntrance.FieldTopMenu;
	static AlchemyPotUIExit		exit		= AlchemyPotUIExit.Field;

	public static void SetAlchemyPotUIEntrance(AlchemyPotUIEntrance ent)
	{
		entrance = ent;
	}

	public static AlchemyPotUIEntrance GetAlchemyPotUIEntrance()
	{
		return entrance;
	}

	public static void SetAlchemyPotUIExit(AlchemyPotUIExit ext)
	{
		exit = ext;
	}

	// できあがる道具の名前
	public static void GetRecipeResultName(ref string name, DQ_RECIPE_INFO data)
	{
		name = MsgUtility.GetNameStringForItem(data.item);
	}

	public static void GetRecipeResultColor(ref Color color, DQ_RECIPE_INFO data)
	{
		color = Color.white;
	}

	// 材料ごとの色：パーティが持っていれば白、持っていなければ灰色
	public static void GetRecipeMaterialColor(Color[] colors, DQ_RECIPE_INFO data)
	{
		CPartyItemData itemData = dq_main.SaveData.UserData.PartyItemData;
		for (int i = 0; i < colors.Length; i++)
		{
			int num = 0;
			if (data.material[i] > 0)
			{
				for (int cid = 0; cid <= CPartyItemData.HUKURO_WHO; cid++)
				{
					num += itemData.CountNumItemNo(cid, data.material[i]);
				}
			}
			colors[i] = (num > 0) ? Color.white : Color.gray;
		}
	}

	// 材料２つのレシピは最初の釜で、３つのレシピは釜が２段階目から作れる
	public static bool GetAlchemyEnableBelowVersion1(DQ_RECIPE_INFO data)
	{
		int num = 0;
		for (int i = 0; i < data.material.Length; i++)
		{
			if (data.material[i] > 0)
			{
				num++;
			}
		}
		return num <= 2 || savedata.CheckRenkinLevel() >= (int)nsAlchemyPot.AlchemyPotVersion.Version2;
	}
}
