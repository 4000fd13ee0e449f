// Free alchemy controller: keeps the items put into the pot (up to three) and tells whether and how often an item is in it.
// Begun, it opens the candidate window and the bag window with the bag's items. The pot screen runs it once a frame: a
// tapped bag row puts its item in (PutItem: an item some recipe takes, while the bag holds more of it than the pot) and
// the bag's rows are shown again; the candidate window's decide button mixes them: the recipe the items make
// (CRenkinRecipeInfo.GetCreationItem) begins to brew (the items taken from the bag, the recipe's walk to go, the recipe
// known) and Update answers Close; items that make nothing are given back to the list.
public class CtrlAlchemyPotFree
{
	public const int POT_ITEM_MAX = 3;

	// 壺に入れた道具（0：空き）
	static short[] potItemList = new short[POT_ITEM_MAX];

	private AlchemyPotCandidateWindow pCandidateWindow;
	private AlchemyPotFreePartyBagWindow pPartyBagWindow;
	private int potItemNum;

	public CtrlAlchemyPotFree(AlchemyPotCandidateWindow candidateWindow, AlchemyPotFreePartyBagWindow partyBagWindow)
	{
		pCandidateWindow = candidateWindow;
		pPartyBagWindow = partyBagWindow;
	}

	public static bool IsExistItemInAlchemyPot(short item_no)
	{
		return GetExistItemNumInAlchemyPot(item_no, null) > 0;
	}

	// items が null なら今の壺の中を数える
	public static int GetExistItemNumInAlchemyPot(short item_no, short[] items)
	{
		if (items == null)
		{
			items = potItemList;
		}
		int num = 0;
		for (int i = 0; i < items.Length; i++)
		{
			if (item_no != 0 && items[i] == item_no)
			{
				num++;
			}
		}
		return num;
	}

	// 壺を空にして、候補とふくろのウィンドウを出す
	public void Init()
	{
		Conversion.ZeroClear(potItemList);
		potItemNum = 0;
		pCandidateWindow.PressBtn = nsAlchemyPot.CandidatePressBtn.None;
		pCandidateWindow.Open();
		pCandidateWindow.EnableObject(pCandidateWindow.windowPrefabTag.setInvokeList[0].gameObject, true);
		pPartyBagWindow.MoveWindow(true);
		pPartyBagWindow.SetItemList(CPartyItemData.HUKURO_WHO);
	}

	// ふくろの道具を壺に入れる
	public bool PutItem(short item_no)
	{
		int have = dq_main.SaveData.UserData.PartyItemData.CountNumItemNo(CPartyItemData.HUKURO_WHO, item_no);
		if (potItemNum >= POT_ITEM_MAX || !dq_renkin.IsCheckEnableRecipeItem(item_no) || GetExistItemNumInAlchemyPot(item_no, null) >= have)
		{
			return false;
		}
		potItemList[potItemNum++] = item_no;
		return true;
	}

	public nsAlchemyPot.eAlchemyPotUIStatus Update()
	{
		if (pPartyBagWindow.IsTouchListItem())
		{
			PutItem((short)pPartyBagWindow.GetSelectedCarryItemID());
			pPartyBagWindow.ResetListDecision();
			pPartyBagWindow.SetItemList(CPartyItemData.HUKURO_WHO);
		}
		if (pCandidateWindow.PressBtn != nsAlchemyPot.CandidatePressBtn.Decide)
		{
			return nsAlchemyPot.eAlchemyPotUIStatus.None;
		}
		UICamera.UnlockInput(pCandidateWindow.GetType().FullName);
		int[] items = new int[POT_ITEM_MAX];
		for (int i = 0; i < POT_ITEM_MAX; i++)
		{
			items[i] = potItemList[i];
		}
		DQ_RECIPE_INFO recipe = (potItemNum >= 2) ? dq_renkin.RenkinRecipeInfo.GetCreationItem(items, potItemNum) : null;
		if (recipe == null)
		{
			Init();
			return nsAlchemyPot.eAlchemyPotUIStatus.None;
		}
		int[] who = { CPartyItemData.HUKURO_WHO, CPartyItemData.HUKURO_WHO, CPartyItemData.HUKURO_WHO };
		BeginRenkin(recipe, who);
		Init();
		return nsAlchemyPot.eAlchemyPotUIStatus.Close;
	}

	// レシピの材料を who[i] の持ち物から取り、できるまでの歩数で錬金をはじめる（レシピは知っているものになる）
	public static void BeginRenkin(DQ_RECIPE_INFO recipe, int[] who)
	{
		RENKIN_MAKINF inf = new RENKIN_MAKINF();
		inf.item_no = recipe.item;
		for (int i = 0; i < POT_ITEM_MAX && recipe.material[i] > 0; i++)
		{
			inf.recipe_item_no[i] = recipe.material[i];
			inf.recipe_item_who[i] = who[i];
			dq_main.SaveData.UserData.PartyItemData.DeleteItem(who[i], recipe.material[i], 1);
		}
		CRenkinData data = dq_main.SaveData.RenkinData;
		data.BeginRenkin(inf, recipe.walk);
		data.KnowRecipe(recipe.no);
	}
}
