// Party bag window of the field tool menu: the bag's items by category tab on two circular pages.
using UnityEngine;

/// <summary>
/// Init wires the two page panels, the tab control and the page-end callbacks. ChangeList restores
/// the recorded tab and calls SetItemList, which rebuilds the pages for the selected tab and places
/// the cursor from recordLastCursor.
/// </summary>
public class FieldToolCommonItemWindows : CommonItemWindow
{
	private const int ItemNumPerPage = 12;

	private ToolPartyBagTabedCursorRecordData recordLastCursor;

	// 絞り込んだ袋の中身
	private PARTYBAG_USER_ITEM_DATA[] narrowDownItemBuf;

	public override void Init()
	{
		isPageNoItem = false;
		ResetLastTouchListItem();
		InitCusrorRecord();
		recordLastCursor = FieldMenuCursorRecordBuffer.Get().GetToolPartyBagTabedCursorRecordData(0);
		// Each Init makes this filtered-bag buffer anew. Every SetItemList then reuses it, passing
		// it both to ApplyItemListForBag and to the page filler.
		narrowDownItemBuf = ItemUtility.DimCreate(480);
		InitFontColorByRate();
		CreateToolMethod();

		InitItemList(windowPrefabTag.circularList[0], new UIAreaItemPanelRadioButton[] { windowPrefabTag.areaItemPanelList[0], windowPrefabTag.areaItemPanelList[1] });
		InitItemBagTab();
		ChangeCurrentUIAreaItemPanel(windowPrefabTag.areaItemPanelList[0], 0);
		InitDisplayTagIndex();
		InitSortItemButton();

		// Moving back past the first page, or forward past the last one, switches the bag tab
		// instead of wrapping.
		circularManager.SetDelegateWhenNoMoveBack(SetTabBack);
		circularManager.SetDelegateWhenNoMoveForward(SetTabNext);
	}

	public override void ChangeList(int charIndex)
	{
		SetCursorRecordData(recordLastCursor);
		int tabIndex = recordLastCursor.IsSet() ? recordLastCursor.GetTab() : 0;
		// コードからのタブ変更ではリストを作り直さない
		tabCtrl.ChangeSelectTabMethod = null;
		tabCtrl.SelectIndex = tabIndex;
		// The callback is put back right after, so a tab the player touches still rebuilds the
		// list.
		tabCtrl.ChangeSelectTabMethod = CallBackChangeSelectTabIndex;
		selectTabIndex = tabIndex;

		itemListItem.SetUIAreaItemPanel(windowPrefabTag.areaItemPanelList[0], 0);
		ChangeCurrentUIAreaItemPanel(windowPrefabTag.areaItemPanelList[0], 0);
		SetItemList(charIndex);
		SettingItemPanelDefault();
	}

	public override void SetItemList(int charIndex)
	{
		SetCursorRecordData(recordLastCursor);
		tabCtrl.UpdateTabInf();

		// Pages hold twelve items each, and the circular list is sized to the page count before
		// the pages are filled.
		listPageData = utility.ApplyItemListForBag(narrowDownItemBuf, ItemNumPerPage, tabCtrl.GetTabITEMTYPEInfo(selectTabIndex));
		circularManager.SetLogicalPageNum(listPageData.totalPageNum);
		circularManager.ResetPageManager(true, true);
		circularManager.InitPageNum();

		PartyBagListPage pageSetter = new PartyBagListPage();
		pageSetter.SetGUIWindow(this);
		pageSetter.SetNarrowDownItemData(narrowDownItemBuf);
		if (!recordLastCursor.IsSet()) {
			// With no recorded position, arriving by paging back from the next tab puts the cursor
			// on the last page's first row: 3 pages give page 2, row 0. Otherwise the page setter
			// picks the start, and the style is then cleared so it applies once.
			if (recordLastCursor.changeTab == ToolPartyBagTabedCursorRecordData.TabSetStyle.PageBack) {
				recordLastCursor.Set(listPageData.totalPageNum - 1, 0);
			}
			else {
				pageSetter.DecideInitialCursorPosition(listPageData, recordLastCursor);
			}
			recordLastCursor.changeTab = ToolPartyBagTabedCursorRecordData.TabSetStyle.None;
		}
		else {
			int check = pageSetter.CheckCursorPosition(listPageData, recordLastCursor);
			// A nonzero check means the recorded page or row does not fit the new list. If it
			// cannot be corrected, the record is dropped.
			if (check != 0 && !pageSetter.CorrectCursorPosition(check, listPageData, recordLastCursor)) {
				recordLastCursor.Reset();
			}
		}

		isPageNoItem = pageSetter.SetUIAreaItemPanelFromListPageData(itemListItem.areaItemPanel, listPageData, recordLastCursor.GetPage());
		pageSetter.SetGUIWindow(null);
		RestoreCursor(recordLastCursor.GetCursor());

		circularManager.SetPageNum();
		SetButtonStyle();
		circularManager.RestartInitialPanel();
	}

	// 「せいとん」ボタン: the tool screen sorts the bag
	private void PressSortItem()
	{
		StateFlowBaseTemplate<FieldTool, FieldToolStatus>.Get().InvokeFieldTool(FieldMenuCommand.Sub.Sort);
	}

	protected override void SetSelectTabIndexInner()
	{
		// The tab changed, so the list is rebuilt; this override never reads charIndex.
		SetItemList(-1);
	}
}
