// Recipe alchemy controller: the known recipes, in the table's order, are the candidates of the candidate window; its
// decide button makes the chosen one when the pot's level allows it and the party holds every material: each material is
// taken from the first member (then the bag) that holds it, the brew begins and Update answers Close. A recipe that
// can't be made leaves the choice open.
public class CtrlAlchemyPotRecipe
{
	private AlchemyPotCandidateWindow pCandidateWindow;
	private DQ_RECIPE_INFO[] knownRecipe;

	public CtrlAlchemyPotRecipe(AlchemyPotCandidateWindow candidateWindow)
	{
		pCandidateWindow = candidateWindow;
	}

	public void Init()
	{
		CRenkinRecipeInfo info = dq_renkin.RenkinRecipeInfo;
		knownRecipe = new DQ_RECIPE_INFO[info.m_header.num];
		int n = 0;
		for (int i = 0; i < info.m_header.num; i++)
		{
			if (dq_main.SaveData.RenkinData.CheckKnowRecipe(info.m_header.dat[i].no))
			{
				knownRecipe[n++] = info.m_header.dat[i];
			}
		}
		pCandidateWindow.PressBtn = nsAlchemyPot.CandidatePressBtn.None;
	}

	public nsAlchemyPot.eAlchemyPotUIStatus Update()
	{
		if (pCandidateWindow.PressBtn != nsAlchemyPot.CandidatePressBtn.Decide)
		{
			return nsAlchemyPot.eAlchemyPotUIStatus.None;
		}
		pCandidateWindow.PressBtn = nsAlchemyPot.CandidatePressBtn.None;
		UICamera.UnlockInput(pCandidateWindow.GetType().FullName);
		DQ_RECIPE_INFO recipe = knownRecipe[pCandidateWindow.SelectCandidateRecipeIndex];
		if (!AlchemyPotUI.GetAlchemyEnableBelowVersion1(recipe))
		{
			return nsAlchemyPot.eAlchemyPotUIStatus.None;
		}
		CPartyItemData itemData = dq_main.SaveData.UserData.PartyItemData;
		int[] who = new int[CtrlAlchemyPotFree.POT_ITEM_MAX];
		for (int i = 0; i < who.Length && recipe.material[i] > 0; i++)
		{
			who[i] = -1;
			for (int cid = 0; cid <= CPartyItemData.HUKURO_WHO && who[i] < 0; cid++)
			{
				// 同じ材料を同じ人からもう取っていれば、その分を引いて数える
				int used = 0;
				for (int j = 0; j < i; j++)
				{
					if (who[j] == cid && recipe.material[j] == recipe.material[i])
					{
						used++;
					}
				}
				if (itemData.CountNumItemNo(cid, recipe.material[i]) > used)
				{
					who[i] = cid;
				}
			}
			if (who[i] < 0)
			{
				return nsAlchemyPot.eAlchemyPotUIStatus.None;
			}
		}
		CtrlAlchemyPotFree.BeginRenkin(recipe, who);
		return nsAlchemyPot.eAlchemyPotUIStatus.Close;
	}
}
