/*
 * Shared base for party-bag item windows: tab switching through tabCtrl, page turns that roll over
 * into the next tab, and the sort button. Turning back from the first page or forward from the
 * last asks tabCtrl for another valid tab. If there is one, the cursor record is reset to that tab
 * and the tab change replaces the page turn. InitItemBagTab gives tabCtrl
 * CallBackChangeSelectTabIndex as its change callback. That callback feeds the SelectTabIndex
 * setter, which resets the cursor record only for an ordinary tab change and then calls the
 * SetSelectTabIndexInner hook. The SettingItemPanel methods choose which of the what, how, who,
 * description, character and button panels are shown.
 */
using UnityEngine;

public class CommonItemWindow : FieldToolWindowBase
{
	public FieldToolCommonItemWindowsTabCtrl tabCtrl = null;

	protected int selectTabIndex;
	protected int lastSelectItem;

	public CommonItemWindow()
		: base()
	{ }

	public override int GetCharIndex()
	{
		return 0;
	}

	/// <summary>
	/// Indexed by btnNum - 1: button 1 maps to 2, button 2 to 0 and button 3 to 4.
	/// </summary>
	private readonly int[] leftButtonIndex =
	{
		2,
		0,
		4
	};

	protected override int GetLeftButtonIndex(int btnNum)
	{
		// A btnNum of 0 or less returns -1, and btnNum must be at most 3.
		int retVal = -1;

		int tabNum = btnNum - 1;
		if (tabNum >= 0)
		{
			retVal = leftButtonIndex[btnNum - 1];
		}

		return retVal;
	}

	public override void SetPageOne(int current, int num, int setPhysicalPageIndex, int currentLogicalPageIndex)
	{
		// curCol is read before the panel is swapped. A value of -1 means no button was selected,
		// and then the selection and cursor steps below are skipped.
		int curCol = areaItemPanel.selectBtnIndex;
		ChangeCurrentUIAreaItemPanel(windowPrefabTag.areaItemPanelList[setPhysicalPageIndex], 0);

		// The list item utility is pointed at the same physical panel, so the page data is written
		// into the panel that was just made current.
		itemListItem.SetUIAreaItemPanel(windowPrefabTag.areaItemPanelList[setPhysicalPageIndex], 0);

		PartyBagListPage pageSetting = new PartyBagListPage();
		pageSetting.SetGUIWindow(this);
		pageSetting.SetUIAreaItemPanelFromListPageData(itemListItem.areaItemPanel, listPageData, currentLogicalPageIndex, null);

		if (curCol != -1)
		{
			// After a page change the selection always returns to the first slot of the new page.
			areaItemPanel.selectBtnIndex = 0;
			areaItemPanel.SetFirstActiveRadioButton(areaItemPanel.selectBtnIndex);
			areaItemPanel.activeFirstButton = null;
			if (IsTouchListItem())
			{
				areaItemPanel.onEnableSetTouchButton = areaItemPanel.listItems[areaItemPanel.selectBtnIndex];

			}

			// With touch input the item is activated directly. Otherwise the cursor position is
			// saved and the description text is refreshed.
			if (IsTouchListItem())
			{
				ActiveItemItem();
				SetButtonStyle();
			}
			else
			{
				SetButtonStyle();
				BackupCursor(GetCurrentPageNo(), GetCurrentSelectIndex());
				SetDescriptionText();
			}
		}

		// The temporary page setter's window reference is cleared once the page has been filled.
		pageSetting.SetGUIWindow(null);
	}

	public override void SetPageBack(int current, int num, int setPhysicalPageIndex, int currentLogicalPageIndex)
	{
		// Only on the first page does Back try the previous tab. If tabCtrl has none, TabBack
		// returns false and the page turns normally.
		if (current == 0)
		{
			if(TabBack())
			{
				return;
			}
		}

		SetPageOne(current, num, setPhysicalPageIndex, currentLogicalPageIndex);
	}
	public override void SetPageNext(int current, int num, int setPhysicalPageIndex, int currentLogicalPageIndex)
	{
		// Likewise, on the last page Next tries the following tab; for example, with num 3 this
		// happens when current is 2.
		if (current == num-1)
		{
			if (TabNext())
			{
				return;
			}
		}
		SetPageOne(current, num, setPhysicalPageIndex, currentLogicalPageIndex);
	}

	/// <summary>
	/// ページ作成表示の表示チェック
	/// </summary>
	/// <returns></returns>
	protected bool IsEnableDispPageChanger()
	{
		return true;
	}

	/// <summary>
	/// ページ数による、Active調整
	/// </summary>
	/// <param name="total">页数总计</param>
	/// <param name="isText">Is it a true page number?</param>
	/// <param name="isMark">Bool for whether to display</param>
	/// <param name="isOther">Bool on whether to display other (vertical)</param>
	protected void PageCounterActiveObject(PageCounter.PageNumberDisp pnd, int total, out bool isText, out bool isMark, out bool isOther)
	{
		// In Auto mode any positive total gives the same flags: no text, but mark and other shown.
		// In Text mode any positive total shows text and other but no mark. A total of 0 or less
		// hides all three in both modes.
		switch ( pnd )
		{
			case PageCounter.PageNumberDisp.Auto:
				if ( total <= 0 )
				{
					isText = false;
					isMark = false;
					isOther = false;
				}
				else if ( total >= 6 )
				{
					isText = false;
					isMark = true;
					isOther = true;
				}
				else
				{
					isText = false;
					isMark = true;
					isOther = true;
				}
				break;

			case PageCounter.PageNumberDisp.Text:
			default:
				if ( total <= 0 )
				{
					isText = false;
					isMark = false;
					isOther = false;
				}
				else if ( total <= 1 )
				{
					isText = true;
					isMark = false;
					isOther = true;
				}
				else
				{
					// Show/hide enable
					isText = true;
					isMark = false;
					isOther = true;
				}
				break;
		}
	}




	/// <summary>
	/// Move to the previous tab
	/// </summary>
	/// <param name="current">現在のページ数</param>
	/// <param name="num"></param>
	/// <param name="setPhysicalPageIndex"></param>
	/// <param name="currentLogicalPageIndex"></param>
	public void SetTabBack(int current, int num, int setPhysicalPageIndex, int currentLogicalPageIndex)
	{
		// The paging parameters are not used here; only the tab moves.
		TabBack();
	}
	/// <summary>
	/// Pagination previous button
	/// </summary>
	protected bool TabBack()
	{
		bool retVal = false;

		// tabCtrl is Tab Control for Selection
		int prevTab = tabCtrl.GetValidTab(false, SelectTabIndex);
		UIDebug.Log("Tab Back:" + prevTab);

		// A result equal to the current tab counts as no move, so nothing changes and false is
		// returned.
		if (prevTab != SelectTabIndex)
		{
			// The cursor record is reset and marked PageBack before the tab changes, so the
			// SelectTabIndex setter sees a style other than None and leaves the record alone.
			ToolPartyBagTabedCursorRecordData cursor = GetLastCursorRecordData() as ToolPartyBagTabedCursorRecordData;
			if (cursor != null)
			{
				cursor.Reset();
				cursor.SetTab(prevTab);
				cursor.changeTab = ToolPartyBagTabedCursorRecordData.TabSetStyle.PageBack;
			}
			SetSelectTabIndex(prevTab);
			retVal = true;
		}
		return retVal;
	}

	/// <summary>
	/// Move to the next tab
	/// </summary>
	/// <param name="current">現在のページ数</param>
	/// <param name="num"></param>
	/// <param name="setPhysicalPageIndex"></param>
	/// <param name="currentLogicalPageIndex"></param>
	public void SetTabNext(int current, int num, int setPhysicalPageIndex, int currentLogicalPageIndex)
	{
		TabNext();
	}
	/// <summary>
	/// Pagination next button
	/// </summary>
	protected bool TabNext()
	{
		bool retVal = false;

		// tabCtrl is Tab Control for Selection
		int nextTab = tabCtrl.GetValidTab(true, SelectTabIndex);
		UIDebug.Log("Tab Next:" + nextTab);

		// Mirrors TabBack, but marks the cursor record PageNext.
		if (nextTab != SelectTabIndex)
		{
			ToolPartyBagTabedCursorRecordData cursor = GetLastCursorRecordData() as ToolPartyBagTabedCursorRecordData;
			if (cursor != null)
			{
				cursor.Reset();
				cursor.SetTab(nextTab);
				cursor.changeTab = ToolPartyBagTabedCursorRecordData.TabSetStyle.PageNext;
			}
			SetSelectTabIndex(nextTab);
			retVal = true;
		}
		return retVal;
	}

	/// <summary>
	/// Members from different groups share values. MoveTween, ListPos01, Child02ItemList,
	/// TweenSpecial, Invoke_Btn_Btn01L, AreaPanel6x1Page1 and ItemListCircular are all 0, and
	/// ListPos02 to ListPos06 follow as 1 to 5.
	/// </summary>
	protected enum ListIndex
	{
		MoveTween = 0,

		// 1枚目
		ListPos01 = 0,
		// 2枚目
		ListPos02,
		// 3枚目
		ListPos03,
		// 4枚目
		ListPos04,
		// 5枚目
		ListPos05,
		// 6枚目
		ListPos06,

		Child02ItemList = 0,
		Child04UseButton = 1,
		Child05Characters = 2,

		TweenSpecial = 0,

		Invoke_Btn_Btn01L = 0,
		Invoke_Btn_Btn01R = 1,
		Invoke_Btn_11A = 2,

		AreaPanel6x1Page1 = 0,
		AreaPanel6x1Page2 = 1,

		// リスト专用の板Radio Button Object
		ItemListCircular = 0,
	}

	protected enum DescIndex
	{
		MoveTween = 0,
		DescLabel = 0,
	}

	protected enum Child02ItemListIndex
	{
		WhatLabel = 0,
		EmptyLabel = 1,

		ChildTabSet = 0,
	}

	/// <summary>
	/// LabelTitle01 is 0 and Label1Button is 1, followed by 2 to 6. Tween1Button and Invoke1Button
	/// both continue at 2.
	/// </summary>
	protected enum UseButtonChildTagIndex
	{
		LabelTitle01 = 0,
		Label1Button = 1,
		Label2ButtonLeft,
		Label2ButtonRight,
		Label3ButtonCenter,
		Label3ButtonLeft,
		Label3ButtonRight,

		Title01Tween = 0,
		MoveTween = 1,
		Tween1Button,
		Tween2Buttons,
		Tween3Buttons,

		Invoke2ButtonLeft = 0,
		Invoke2ButtonRight = 1,
		Invoke1Button,
		Invoke3ButtonCenter,
		Invoke3ButtonLeft,
		Invoke3ButtonRight,
	}

	protected PrefabChildTag child02ItemList;
	protected PrefabChildTag childTabSet;

	protected PrefabChildTag useButtonChild;

	/// <summary>
	/// Temporary array
	/// </summary>
	protected PARTYBAG_USER_ITEM_DATA[] narrowDownItemBuf;

	public int SelectTabIndex
	{
		get { return selectTabIndex; }
		protected set
		{
			// Assigning the same value does nothing, so the hook and the cursor reset run only on
			// a real change. A value of -1 is stored but skips both.
			if (selectTabIndex != value)
			{
				selectTabIndex = value;

				if (selectTabIndex != -1)
				{
					ToolPartyBagTabedCursorRecordData cursor = GetLastCursorRecordData() as ToolPartyBagTabedCursorRecordData;
					if (cursor != null)
					{
						// Only a plain tab selection resets the cursor record. TabBack, TabNext
						// and SortedItem set another style first, so their records survive.
						if (cursor.changeTab == ToolPartyBagTabedCursorRecordData.TabSetStyle.None)
						{
							cursor.Reset();
							cursor.SetTab(selectTabIndex);
							cursor.changeTab = ToolPartyBagTabedCursorRecordData.TabSetStyle.None;	// 改めてNone
						}
					}

					SetSelectTabIndexInner();
				}
			}
		}
	}

	protected virtual void SetSelectTabIndexInner()
	{
		return;
	}

	public void SetSelectTabIndex(int index)
	{
		// This writes to tabCtrl only and does not touch selectTabIndex itself.
		tabCtrl.SelectIndex = index;
	}

	protected virtual void InitItemBagTab()
	{
		// windowPrefabTag must already be set. Subclasses can override the two virtual index
		// getters to point at a different child layout.
		child02ItemList = windowPrefabTag.prefabChildList[GetChild02ItemListIndex()];
		childTabSet = child02ItemList.prefabChildList[GetChildTabSetIndex()];
		useButtonChild = windowPrefabTag.prefabChildList[(int)ListIndex.Child04UseButton];


		tabCtrl.Init();
		tabCtrl.SetPrefabChildTag(childTabSet);
		// SelectIndex is set before ChangeSelectTabMethod is assigned, so this first selection
		// cannot reach CallBackChangeSelectTabIndex.
		tabCtrl.SelectIndex = 0;
		tabCtrl.ChangeSelectTabMethod = CallBackChangeSelectTabIndex;
		tabCtrl.InitTabInf();
	}

	protected virtual void CallBackChangeSelectTabIndex(int tabIndex)
	{
		// SelectTabIndex property is updated and a fragment of processing takes place
		SelectTabIndex = tabIndex;

		// Description updated
		SetDescriptionText();
	}

	/// <summary>
	/// Index of "07_UI02_02_Item_List" of Child02.Use to get Tab with Index and search ChildList
	/// </summary>
	/// <returns></returns>
	protected virtual int GetChild02ItemListIndex()
	{
		// Returns 0, the same value that ChildTabSet has.
		return (int)Child02ItemListIndex.WhatLabel;
	}

	/// <summary>
	/// The index of "07_UI02_02_Item_List" to get Tab and Child with Index
	/// </summary>
	/// <returns></returns>
	protected virtual int GetChildTabSetIndex()
	{
		return (int)Child02ItemListIndex.ChildTabSet;
	}

	protected virtual void InitSortItemButton()
	{
		// The entry at this index is cast to UIButtonInvoke, and the button calls PressSortItem on
		// this window by name.
		UIButtonInvoke sortButton = windowPrefabTag.setInvokeList[GetSortItemButtonInvokeIndex()] as UIButtonInvoke;
		UIButtonInvoke.SetInvokeParameter(sortButton, this, "PressSortItem", 0.0f);

		sortItemButtonObj = sortButton.gameObject;
		// The field already starts true, so unless it was changed earlier this setter call is a
		// no-op and the button keeps its current active state.
		EnableSortItemButton = true;
		lastSelectItem = 0;
	}

	/// <summary>
	/// Update SetInvokeList index to get information from
	/// </summary>
	/// <returns></returns>
	protected virtual int GetSortItemButtonInvokeIndex()
	{
		return (int)ListIndex.Invoke_Btn_11A;
	}

	protected GameObject sortItemButtonObj = null;
	protected bool enableSortItemButton = true;
	public bool EnableSortItemButton
	{
		set
		{
			// The button hierarchy is switched only on a real change.
			if (enableSortItemButton != value)
			{
				enableSortItemButton = value;
				if (sortItemButtonObj != null)
				{
					GUIUtility.SetActiveRecursively(sortItemButtonObj, enableSortItemButton);
				}
			}
		}
		get
		{
			return enableSortItemButton;
		}
	}

	// Sort button switch
	protected void SetDispSortItemButton(bool sw, int totalIndex, int currentIndex)
	{
		if (sortItemButtonObj != null)
		{
			// Unlike EnableSortItemButton, this switches only the root object and leaves
			// enableSortItemButton as it is.
			if (sw)
			{
				sortItemButtonObj.SetActive(true);
			}
			else
			{
				sortItemButtonObj.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Invoke called when OwnSortButton has been executed
	/// </summary>
	public void SortedItem()
	{
		// Nothing happens when the last cursor record is not a tabbed one.
		ToolPartyBagTabedCursorRecordData cursor = GetLastCursorRecordData() as ToolPartyBagTabedCursorRecordData;
		if (cursor != null)
		{
			// TabSetStyle.FollowLastSelectItem is selected when SortItemButton is selected.
			cursor.changeTab = ToolPartyBagTabedCursorRecordData.TabSetStyle.FollowLastSelectItem;
		}
	}

	public override void ShowButtonsWindow(bool show)
	{
		// The flag is passed to the base inverted.
		base.ShowButtonsWindow(!show);
	}

	public void SettingItemPanelFirst()
	{
		ShowWhat(true);
		ShowHow(false);
		ShowWho(false);
		ShowCharacterWindow(false);

		bool isWindow = false;
		// The description and button windows are requested only when a window was asked for and
		// the page has items.
		if (requestShowWindow && !isPageNoItem)
		{
			isWindow = true;
		}
		ShowDescriptionWindow(isWindow);
		ShowButtonsWindow(isWindow);
	}

	public override void SettingItemPanelDefault()
	{
		ShowWhat(true);
		ShowHow(false);
		ShowWho(false);
		ShowDescriptionWindow(false);
		ShowCharacterWindow(false);
		ShowButtonsWindow(false);
	}

	public void SettingItemPanelWhenTabChange()
	{
		ShowWhat(true);
		ShowHow(false);
		ShowWho(false);
		// Without a pending request nothing else changes, so the description and button windows
		// keep their current state.
		if (requestShowWindow)
		{
			RestoreLastIndex(true, true);
			ShowDescriptionWindow(true);
			ShowButtonsWindow(true);
		}
	}

	protected override void InitDisplayTagIndex()
	{
		// useButtonChild must be set before this runs. Index 1 is the value of
		// UseButtonChildTagIndex.MoveTween.
		descButtonTweener = useButtonChild.tweenList[1];
	}
}
