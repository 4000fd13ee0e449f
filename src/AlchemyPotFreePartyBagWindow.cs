/*
 * Alchemy-pot version of the shared item window, where the player picks bag items freely to
 * combine. Init gives the shared AlchemyPotWindowUtility a reference back to this window and
 * runs InitItemList and CreateInner; SetItemList lists the bag's items on the list's first page
 * (AlchemyPotFreeGetSetListPage).
 * InitItemList builds the circular list manager and the list items. CreateInner then passes the
 * window, the utility, the list manager and the list items to a PartyBagAlchemyPotFreeInner. The
 * interface methods for list lines, objects, the flick area and cursor blinking all forward to
 * that inner object, so they can only be called after CreateInner has run.
 */
using UnityEngine;

public class AlchemyPotFreePartyBagWindow : CommonItemWindow, IUIPartyBagAlchemyPotFree, IUIPartyBag
{
	protected PartyBagAlchemyPotFreeInner inner;
	private AlchemyPotWindowUtility windowUtility = new AlchemyPotWindowUtility();

	public AlchemyPotFreePartyBagWindow()
		: base()
	{ }

	public AlchemyPotWindowUtility WindowUtility
	{
		get
		{
			return windowUtility;
		}
	}

	public override void Init()
	{
		base.Init();

		// The utility gets a reference back to this window so that it can act on it.
		windowUtility.Window = this;
		InitItemList(windowPrefabTag.circularList[0], windowPrefabTag.areaItemPanelList);
		CreateInner();
	}

	// ふくろの道具を並べる（行をタップすると壺に入れる）
	public override void SetItemList(int charIndex)
	{
		PARTYBAG_USER_ITEM_DATA[] bag = ItemUtility.DimCreate(CPartyItemData.HUKURO_MAX);
		int num = ItemUtility.HUKURO_SHIBORIKOMI_EXE(bag, null);
		AlchemyPotBagItemData[] items = new AlchemyPotBagItemData[num];
		for (int i = 0; i < num; i++)
		{
			items[i] = new AlchemyPotBagItemData();
			items[i].item_no = bag[i].item_no;
			items[i].item_num = bag[i].num;
		}
		UIAreaItemPanelRadioButton area = windowPrefabTag.areaItemPanelList[0];
		int perPage = area.listItems.Length;
		listPageData = ListPageData.Create((num + perPage - 1) / perPage, perPage, () => new AlchemyPotBagItemData());
		AlchemyPotFreeGetSetListPage page = new AlchemyPotFreeGetSetListPage();
		page.SetItemData(items);
		page.SetGUIWindow(this);
		page.SetListPageData(listPageData, page.GetPersonItemData, num);
		ChangeCurrentUIAreaItemPanel(area, 0);
		itemListItem.SetUIAreaItemPanel(area, 0);
		isPageNoItem = page.SetUIAreaItemPanelFromListPageData(area, listPageData, 0);
	}

	protected override void InitItemList(NGUICircularListManager targetListManager, UIAreaItemPanelRadioButton[] targetAreaItemPanel)
	{
		base.InitItemList(targetListManager, targetAreaItemPanel);

		utility = new ListUtility();

		// circularManager is stored here because CreateInner later hands it to the inner object.
		circularManager = targetListManager;
		InitListItem(targetAreaItemPanel);
	}

	protected void InitListItem(UIAreaItemPanelRadioButton[] targetAreaItemPanel)
	{
		itemListItem = new UIAreaItemPanelUtility();

		for (int i = 0; i < targetAreaItemPanel.Length; i++)
		{
			itemListItem.SetUIAreaItemPanel(targetAreaItemPanel[i], 0);
			itemListItem.SetActiveInvoke(this, "ActiveItemItem");
			itemListItem.SetTwiceTapInvoke(this, "TwiceTapItem");
			itemListItem.SetFirstActiveItem();
		}

		if (targetAreaItemPanel.Length >= 1)
		{
			itemListItem.SetUIAreaItemPanel(targetAreaItemPanel[0], 0);
		}
	}

	protected override void ActiveItemItem()
	{
		base.ActiveItemItem();
	}

	/// <summary>
	/// A double tap on a list item does nothing in this window, and the base handling is not
	/// called.
	/// </summary>
	protected override void TwiceTapItem()
	{
	}

	public void SetEnableListLine(UIAreaItemPanelRadioButton area, int line, bool enb_col, bool enb_inv)
	{
		inner.SetEnableListLine(area, line, enb_col, enb_inv);
	}

	public bool RestartCursorBlinkAll()
	{
		return inner.RestartCursorBlinkAll();
	}

	public void EnableObject(GameObject go, bool enb)
	{
		inner.EnableObject(go, enb);
	}

	public void SetEnable(bool enb)
	{
		inner.SetEnable(enb);
	}

	public void SetListFlickAreaEnable(bool enb)
	{
		inner.SetListFlickAreaEnable(enb);
	}

	public void CreateInner()
	{
		// Call this after InitItemList, because it captures circularManager and itemListItem as
		// they are at this moment; before that, every forwarding method would hit a null inner.
		inner = new PartyBagAlchemyPotFreeInner(this, windowUtility, circularManager, itemListItem);
	}

	public override void Dispose()
	{
		if (UIDebug.IsMeasuresMemoryLeak)
		{
			inner = null;
			windowUtility = null;
			base.Dispose();
		}
	}
}
