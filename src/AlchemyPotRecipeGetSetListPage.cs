/*
 * Turns a buffer of bag items into alchemy-pot recipe list entries and draws those entries into
 * radio-button rows. SetItemData stores the array that GetBagItemData and GetPersonItemData index
 * into. SetListDataOne reads one source item, looks up its recipe, and keeps two numbers: the item
 * the recipe produces and the bag item's own number. SetUIRadioButtonFromListDataOne later uses
 * the bag number to look the recipe up again and paint the row. SearchItemInList finds the first
 * page and slot whose produced item matches a given id.
 */
using UnityEngine;

public class AlchemyPotRecipeGetSetListPage : AbstractGetSetListPage
{
	private PARTYBAG_USER_ITEM_DATA[] pItemBuf;

	public AlchemyPotRecipeGetSetListPage()
	{
	}

	/// <summary>
	/// Keeps a reference to the caller's array, not a copy, so later changes to that array show
	/// through both getters.
	/// </summary>
	public void SetItemData(PARTYBAG_USER_ITEM_DATA[] orgBuf)
	{
		pItemBuf = orgBuf;
	}

	public PARTYBAG_USER_ITEM_DATA GetBagItemData(int index)
	{
		return pItemBuf[index];
	}

	/// <summary>
	/// Returns the same entry as GetBagItemData, typed as object.
	/// </summary>
	public object GetPersonItemData(int index)
	{
		return pItemBuf[index];
	}

	public override bool SetListDataOne(ListDataOne orginalDat, GetSourceData getDat, int getDatIndex, int currentIndex)
	{
		bool result = false;
		AlchemyPotRecipeItemData alchemyPotRecipeItemData = orginalDat as AlchemyPotRecipeItemData;
		if (alchemyPotRecipeItemData != null)
		{
			PARTYBAG_USER_ITEM_DATA bagItem = getDat(getDatIndex) as PARTYBAG_USER_ITEM_DATA;
			Debug.Assert(bagItem != null);
			RENKIN_RECIPE_INFO info = new RENKIN_RECIPE_INFO();
			DQ_RECIPE_INFO data;
			// The returned id is the item the recipe produces, which is what the row's icon and
			// search use; the bag item's own number is kept separately in optValue.
			int item_id = item_collection.RecipeCmd._get_recipe_info(bagItem.item_no, ref info, out data);
			alchemyPotRecipeItemData.item_no = item_id;
			alchemyPotRecipeItemData.itemType = itemdata.GetItemType(alchemyPotRecipeItemData.item_no);
			alchemyPotRecipeItemData.optValue = bagItem.item_no;
			alchemyPotRecipeItemData.optIndex = currentIndex;
			result = true;
		}
		return result;
	}

	public override bool SetListDataNone(ListDataOne orginalDat)
	{
		orginalDat.Init();
		return true;
	}

	public override bool SetUIRadioButtonFromListDataOne(UIAreaItemPanelRadioButton setArea, ListItemTag listItemTag, ListPageOne dat, int dataIndex)
	{
		bool result = false;
		// With no tag there is no label or sprite to fill, so the call reports false and leaves
		// the row untouched.
		if (listItemTag == null)
		{
			return result;
		}
		AlchemyPotRecipeItemData alchemyPotRecipeItemData = null;
		if (dat != null)
		{
			alchemyPotRecipeItemData = (dat.GetData(dataIndex) as AlchemyPotRecipeItemData);
		}
		if (alchemyPotRecipeItemData != null)
		{
			setArea.listItemsOpt[dataIndex] = alchemyPotRecipeItemData.item_no;
			setArea.listItemsIndex[dataIndex] = alchemyPotRecipeItemData.optIndex;
		}
		UILabel label = listItemTag.textList[0];
		UISprite icon = listItemTag.spriteList[0];
		int itemNo = 0;
		int optValue = 0;
		if (alchemyPotRecipeItemData != null)
		{
			itemNo = alchemyPotRecipeItemData.item_no;
			optValue = alchemyPotRecipeItemData.optValue;
		}
		// A produced item of 0 marks an empty slot; that covers a missing entry too, since itemNo
		// stays 0 when the data is null.
		if (itemNo != 0)
		{
			RENKIN_RECIPE_INFO info = new RENKIN_RECIPE_INFO();
			DQ_RECIPE_INFO data;
			// The recipe is looked up by optValue, the bag item number, not by the produced item
			// id held in item_no.
			item_collection.RecipeCmd._get_recipe_info(optValue, ref info, out data);
			string resultName = string.Empty;
			AlchemyPotUI.GetRecipeResultName(ref resultName, data);
			Color resultColor = Color.white;
			AlchemyPotUI.GetRecipeResultColor(ref resultColor, data);
			Color[] materialColors = new Color[3];
			AlchemyPotUI.GetRecipeMaterialColor(materialColors, data);
			bool versionEnabled = AlchemyPotUI.GetAlchemyEnableBelowVersion1(data);
			bool materialsReady = true;
			// Only material slots whose id is nonzero are checked, and each must come back white;
			// a single non-white used slot clears materialsReady.
			for (int i = 0; i < 3; i++)
			{
				if (data.material[i] != 0)
				{
					materialsReady &= (materialColors[i] == Color.white);
				}
			}
			// A failed version check or an unready material greys the name and passes false to
			// SetSeTwiceTap; otherwise the row gets true.
			if (!versionEnabled || !materialsReady)
			{
				resultColor = Color.gray;
				setArea.listItems[dataIndex].SetSeTwiceTap(false, SystemSeCall.SystemSeId.SY_OK, SystemSeCall.SystemSeId.SY_NG);
			}
			else
			{
				setArea.listItems[dataIndex].SetSeTwiceTap(true, SystemSeCall.SystemSeId.SY_OK, SystemSeCall.SystemSeId.SY_NG);
			}
			label.text = resultName;
			label.color = resultColor;
			setArea.ListItemEnable(dataIndex, true);
			string spriteName = ItemUtility.GetIconNameByItemNo((short)itemNo);
			icon.spriteName = spriteName;
			icon.enabled = true;
		}
		else
		{
			label.text = string.Empty;
			icon.enabled = false;
			setArea.ListItemEnable(dataIndex, false);
		}
		result = true;
		return result;
	}

	public bool SearchItemInList(ref int existpage, ref int existindex, ListPageData dat, int itemID)
	{
		bool result = false;
		int foundPage = -1;
		int foundIndex = -1;
		// Pages are scanned in order and the outer loop stops once a match is found, so the first
		// match wins; with no match both outputs are -1 and the result is false.
		for (int i = 0; i < dat.totalPageNum && !result; i++)
		{
			ListPageOne page = dat.GetPage(i);
			for (int j = 0; j < page.totalDataNum; j++)
			{
				AlchemyPotRecipeItemData alchemyPotRecipeItemData = page.GetData(j) as AlchemyPotRecipeItemData;
				if (alchemyPotRecipeItemData != null && alchemyPotRecipeItemData.item_no == itemID)
				{
					foundPage = i;
					foundIndex = j;
					result = true;
					break;
				}
			}
		}
		existpage = foundPage;
		existindex = foundIndex;
		return result;
	}
}
