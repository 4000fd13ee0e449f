/*
 * Lists the open shop's goods for buying, six a page on the two panels that the circular manager turns, as
 * iItemSellWindow lists a member's items. A row whose price is more than the party's gold is greyed and can't be
 * bought. The buy button only raises a flag, which the buy controller reads with IsPressBuyBtn and clears with
 * ClearBuyBtn.
 */
public class iItemBuyWindow : ShopListDelayWindow2
{
	public const int ITEM_NUM_PAR_PAGE = 6;

	private ShopListItemOne[] mItemBuf;
	private bool pressBuyBtn;

	public override void Init()
	{
		ResetLastTouchListItem();
		InitItemList(windowPrefabTag.circularList[0], windowPrefabTag.areaItemPanelList);
		ChangeCurrentUIAreaItemPanel(windowPrefabTag.areaItemPanelList[0], 0);
		circularManager.SetDelegateWhenMoveBack(SetPageOne);
		circularManager.SetDelegateWhenMoveForward(SetPageOne);
	}

	// the goods to list (item numbers)
	public void SetGoods(int[] goods)
	{
		int num = (goods != null) ? goods.Length : 0;
		mItemBuf = ShopListItemOne.DimCreate(num);
		for (int i = 0; i < num; i++)
		{
			mItemBuf[i].item_no = goods[i];
			mItemBuf[i].num = 1;
		}
		itemListItem.Reset(true);
		itemListItem.SetUIAreaItemPanel(windowPrefabTag.areaItemPanelList[0], 0);
		ChangeCurrentUIAreaItemPanel(windowPrefabTag.areaItemPanelList[0], 0);
		listPageData = ListPageData.Create((num + ITEM_NUM_PAR_PAGE - 1) / ITEM_NUM_PAR_PAGE, ITEM_NUM_PAR_PAGE, ShopListItemOne.Create);
		ShopBuyListPage pageSetter = new ShopBuyListPage();
		pageSetter.SetItemData(mItemBuf);
		pageSetter.SetListPageData(listPageData, pageSetter.GetPersonItemData, num);
		circularManager.SetLogicalPageNum(listPageData.totalPageNum);
		circularManager.ResetPageManager(true);
		circularManager.InitPageNum(null, PageCounter.PageNumberDisp.Text, null, null);
		SetPageOne(0, 0, 0, 0);
		circularManager.SetPageNum();
		circularManager.RestartInitialPanel();
		areaItemPanel.selectBtnIndex = PAGE_FIRST_INDEX;
		areaItemPanel.SetFirstActiveRadioButton(PAGE_FIRST_INDEX);
	}

	public override void SetPageOne(int current, int num, int setPhysicalPageIndex, int currentLogicalPageIndex)
	{
		ChangeCurrentUIAreaItemPanel(windowPrefabTag.areaItemPanelList[setPhysicalPageIndex], 0);
		itemListItem.SetUIAreaItemPanel(windowPrefabTag.areaItemPanelList[setPhysicalPageIndex], 0);
		ShopBuyListPage pageSetter = new ShopBuyListPage();
		pageSetter.SetGUIWindow(this);
		pageSetter.SetUIAreaItemPanelFromListPageData(itemListItem.areaItemPanel, listPageData, currentLogicalPageIndex);
		abSetEnableItemPage(currentLogicalPageIndex, itemListItem.areaItemPanel);
	}

	public void PressBuyBtn()
	{
		pressBuyBtn = true;
	}

	public bool IsPressBuyBtn
	{
		get { return pressBuyBtn; }
	}

	public void ClearBuyBtn()
	{
		pressBuyBtn = false;
	}

	public ShopListItemOne GetSelectShopListItemOne()
	{
		return GetListDataOne(circularManager.currentPanelIndex, areaItemPanel.selectBtnIndex) as ShopListItemOne;
	}

	public override bool Open(int move_no = 0)
	{
		pressBuyBtn = false;
		TwichInfoClear();
		return base.Open(0);
	}

	// a row can be bought while the party's gold pays for one and the bag takes one
	protected override int abSetEnableItemPage(int page, UIAreaItemPanelRadioButton area)
	{
		int ret = 0;
		int n = area.listItems.Length;
		for (int i = 0; i < n; i++)
		{
			int li = page * n + i;
			bool enb = false;
			if (mItemBuf != null && 0 <= li && li < mItemBuf.Length)
			{
				enb = shop_cmd_func.GetItemShopBuyMoney(mItemBuf[li].item_no) <= dq_main.SaveData.UserData.Money
					&& 0 < dq_main.SaveData.UserData.PartyItemData.GetHukuroSpace((short)mItemBuf[li].item_no);
				mItemBuf[li].enable = enb;
				ret++;
			}
			SetEnableListLine(area, i, enb, enb);
		}
		return ret;
	}

	protected override void abEnableObjectOther(bool enb)
	{
		int curInfoIndex = circularManager.currentPanelIndex * ITEM_NUM_PAR_PAGE + areaItemPanel.selectBtnIndex;
		bool enablePlus = enb && 0 <= curInfoIndex && curInfoIndex < mItemBuf.Length && mItemBuf[curInfoIndex].enable;
		GUIUtility.EnableObject(GetInvoke(0).gameObject, enablePlus);
	}
}
