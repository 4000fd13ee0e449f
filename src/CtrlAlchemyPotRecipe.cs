// Recipe alchemy controller: the known recipes, in the table's order, are the candidates of the candidate window (its
// rows show a recipe's materials and result, written again as the list scrolls); a tapped candidate is chosen, and the
// decide button (on once one is chosen) or a second tap makes it when the pot's level allows it and the party holds
// every material: each material is taken from the first member (then the bag) that holds it, the brew begins and Update
// answers Close. A recipe that can't be made leaves the choice open.
using UnityEngine;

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
		pCandidateWindow.Open();
		pCandidateWindow.EnableObject(pCandidateWindow.windowPrefabTag.setInvokeList[0].gameObject, false);
		pCandidateWindow.SetDraggablePanel(n);
		for (int i = 0; i < n && i < AlchemyPotCandidateWindow.INIT_LIST_ITEM_NUM; i++)
		{
			SetCandidate(i, i);
		}
	}

	// 候補の行 row に index 番のレシピ（材料と、できる道具）を書く
	private void SetCandidate(int row, int index)
	{
		if (index < 0 || index >= knownRecipe.Length || knownRecipe[index] == null)
		{
			return;
		}
		DQ_RECIPE_INFO recipe = knownRecipe[index];
		string[] names = new string[CtrlAlchemyPotFree.POT_ITEM_MAX];
		Color[] colors = new Color[CtrlAlchemyPotFree.POT_ITEM_MAX];
		for (int i = 0; i < names.Length; i++)
		{
			names[i] = (recipe.material[i] > 0) ? MsgUtility.GetNameStringForItem(recipe.material[i]) : string.Empty;
		}
		AlchemyPotUI.GetRecipeMaterialColor(colors, recipe);
		string name = string.Empty;
		Color color = Color.white;
		AlchemyPotUI.GetRecipeResultName(ref name, recipe);
		AlchemyPotUI.GetRecipeResultColor(ref color, recipe);
		pCandidateWindow.SetCandidateRecipe(row, 0, new short[0], recipe.material, names, colors, name, color);
	}

	public nsAlchemyPot.eAlchemyPotUIStatus Update()
	{
		// 上へ送った行には下の続きを、下へ送った行には上の続きを書く
		pCandidateWindow.UpdateItem(
			() => SetCandidate(pCandidateWindow.DownItemIndex, pCandidateWindow.ScrollItemNum - 1),
			() => SetCandidate(pCandidateWindow.UpItemIndex, pCandidateWindow.ScrollItemNum + pCandidateWindow.DrawCandidateNum));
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
