// The alchemy pot screen, the root of its prefab: as it starts, a finished brew is taken out of the pot into the bag and
// its windows are made from their prefabs; then it runs the pot's top menu (CtrlAlchemyPotTop) and the mixing that the
// menu hands on to (CtrlAlchemyPotFree, CtrlAlchemyPotRecipe) once a frame; back from a mix takes the mix's windows out,
// and a closed screen goes back where the menu says. Its helpers: where the screen was opened from and returns to, and
// how a recipe is shown (name, colours, whether the pot can make it).
using UnityEngine;
using nsAlchemyPot;

public class AlchemyPotUI : MonoBehaviour
{
	static AlchemyPotUIEntrance	entrance	= AlchemyPotUIEntrance.FieldTopMenu;
	static AlchemyPotUIExit		exit		= AlchemyPotUIExit.Field;

	// 画面のウィンドウ（プレハブが持つ）
	public AlchemyPotTopWindow			topWindow;
	public AlchemyPotCandidateWindow	candidateWindow;
	public AlchemyPotFreePartyBagWindow	partyBagWindow;

	private CtrlAlchemyPotTop	ctrlTop;
	private CtrlAlchemyPotFree	ctrlFree;
	private CtrlAlchemyPotRecipe	ctrlRecipe;
	private eAlchemyPotUIStatus	status;

	void Start()
	{
		TakeOutRenkinItem();
		foreach (GUIDelayWindow win in new GUIDelayWindow[] { topWindow, candidateWindow, partyBagWindow })
		{
			win.CreateStart();
			win.Init();
		}
		ctrlTop = new CtrlAlchemyPotTop(topWindow, StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().backCloseBtn);
		ctrlFree = new CtrlAlchemyPotFree(candidateWindow, partyBagWindow);
		ctrlRecipe = new CtrlAlchemyPotRecipe(candidateWindow);
		ctrlTop.InitCommand();
	}

	void Update()
	{
		FieldAlchemyPot pot = StateFlowBaseTemplate<FieldAlchemyPot, FieldAlchemyPotStatus>.Get();
		switch (status)
		{
		case eAlchemyPotUIStatus.None:
			status = ctrlTop.UpdateCommand();
			if (status != eAlchemyPotUIStatus.None)
			{
				ctrlTop.TermCommand();
			}
			if (status == eAlchemyPotUIStatus.LoadFreeAlchemy)
			{
				ctrlFree.Init();
			}
			else if (status == eAlchemyPotUIStatus.LoadRecipeAlchemy)
			{
				ctrlRecipe.Init();
			}
			break;
		case eAlchemyPotUIStatus.LoadFreeAlchemy:
		case eAlchemyPotUIStatus.LoadRecipeAlchemy:
			// 戻る：トップメニューへ　閉じる：トップメニューが閉じる
			if (pot.PressBtn != PressCommonButton.None)
			{
				if (pot.PressBtn == PressCommonButton.Back)
				{
					pot.PressBtn = PressCommonButton.None;
					UICamera.UnlockInput(pot.GetType().FullName);
				}
				candidateWindow.Close();
				partyBagWindow.MoveWindow(false);
				status = eAlchemyPotUIStatus.None;
				ctrlTop.InitCommand();
			}
			else
			{
				eAlchemyPotUIStatus ret = (status == eAlchemyPotUIStatus.LoadFreeAlchemy) ? ctrlFree.Update() : ctrlRecipe.Update();
				status = (ret == eAlchemyPotUIStatus.Close) ? eAlchemyPotUIStatus.Close : status;
			}
			break;
		case eAlchemyPotUIStatus.Close:
			if (exit == AlchemyPotUIExit.Field)
			{
				pot.CloseToField();
			}
			else
			{
				pot.BackToMenu();
			}
			Destroy(gameObject);
			break;
		}
	}

	// できあがった道具を壺からふくろへ取り出す
	public static void TakeOutRenkinItem()
	{
		CRenkinData data = dq_main.SaveData.RenkinData;
		if (data.CheckRenkinState() != CRenkinData.RENKIN_MIX_ST.MAKED)
		{
			return;
		}
		RENKIN_MAKINF inf;
		data.GetRenkinInfo(out inf);
		int num = 0;
		while (num < inf.recipe_item_no.Length && inf.recipe_item_no[num] != 0)
		{
			num++;
		}
		DQ_RECIPE_INFO recipe = dq_renkin.RenkinRecipeInfo.GetCreationItem(inf.recipe_item_no, num);
		dq_main.SaveData.UserData.PartyItemData.GetItemHukuro((short)inf.item_no, 1);
		data.CompleteRenkin(recipe.no);
		data.EndRenkin();
	}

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
