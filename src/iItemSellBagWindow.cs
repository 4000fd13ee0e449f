/*
 * Lists the shared bag for selling, filtered by the selected category tab, six items per page on
 * two alternating panels. Init builds the filtered buffer and a matching array of sellable flags.
 * It also binds the sell button by method name and sets page delegates that turn pages within a
 * tab and switch tabs past the first or last page. ChangeList restores the remembered tab before
 * SetItemList rebuilds the list for it. A single cursor record holds the tab, page and row, plus
 * how the tab was entered. As in the character list, selling only raises a flag that callers read
 * with IsPressSellBtn.
 */
using System;

public class iItemSellBagWindow : ShopPartyBagWindow 
{
    public const int ITEM_NUM_PAR_PAGE = 6;

    private PrefabChildTag mpChildTagButton;
    /// <summary>
    /// Sellable flag for each index of narrowDownItemBuf; abSetEnableItemPage writes it, and
    /// selection, double tap and the button read it.
    /// </summary>
    private bool[]                  mButtonEnable;

    /// <summary>
    /// Name of the method the sell button invokes; renaming PressSellBtn stops the button from
    /// reaching it.
    /// </summary>
    private const string            BUTTON_INVOKE_FANC = "PressSellBtn";
    private bool pressSellBtn;
    /// <summary>
    /// Selection captured at the start of a page turn; when it is NONE_BTN, the new page shows the
    /// default panels.
    /// </summary>
    private int mLastIndex;

    //---------------------------------------------------
    // 1ページ前の選択キャラクタ保存用

    public ToolPartyBagTabedCursorRecordData recordLastCursor = null;    // 最後に表示していたカーソル座標

    //---------------------------------------------------

    public const int TYPE_SHOP_PARTYBAG = 1980;

    private const int sellBtnLable = 2;


    public  bool    IsListFirstActive()
    {
        return IsTouchListItem();
    }

    public  void    ListFirstActive()
    {
        SetLastTouchListItem(PAGE_FIRST_INDEX);
    }

    // Use this for initialization
    public  override    void Init()
    {
        // カラー演出でかわったフラグをリセット
        isPageNoItem = false;
        ResetLastTouchListItem();

        // カーソル位置記憶
        InitCusrorRecord();
        if (this.recordLastCursor == null)
        {
            // One record for the whole bag, created once and kept across later Init calls.
            this.recordLastCursor = new ToolPartyBagTabedCursorRecordData();
            this.recordLastCursor.id = 0;
            this.recordLastCursor.type = TYPE_SHOP_PARTYBAG;
        }
        // 静的委譲
        mpChildTagButton = windowPrefabTag.prefabChildList[1];

        // 動的委譲
        this.narrowDownItemBuf = ItemUtility.DimCreate(480);   // 一覧をアイテム種別で絞込んだ結果
        // Same length as the buffer above, so every filtered index has a flag.
        mButtonEnable = new bool[ 480 ];

        InitItemList( windowPrefabTag.circularList[0],
                      new UIAreaItemPanelRadioButton[] { windowPrefabTag.areaItemPanelList[0], windowPrefabTag.areaItemPanelList[1] } );
        // Tabs are set up after the item list and before the first panel is chosen.
        InitItemBagTab();

        ChangeCurrentUIAreaItemPanel( windowPrefabTag.areaItemPanelList[0], 0 );

        InitDisplayTagIndex();

        // ボタンの設定
        UnityEngine.GameObject  obj;
        // The window-level invoke 2 is hidden; the sell button in use is the one on the button
        // child.
        obj = windowPrefabTag.setInvokeList[2].gameObject;
        GUIUtility.SetActiveRecursively(obj,false);

        mpChildTagButton.textList[1].text = MessageManager.GetCommonMsgBody((int)CommonMessageID.BtnSell, true);
        mpChildTagButton.tweenList[2].Play(true); // tween が active = false なので Prefabで修正不可

        obj = mpChildTagButton.setInvokeList[2].gameObject;
        UIRadioButton radio = obj.GetComponent<UIRadioButton>();
        // The sell button starts in its selected state.
        radio.Value = true;

        // Binds the button to the method named by BUTTON_INVOKE_FANC on this window.
        UIButtonInvoke.SetInvokeParameter(mpChildTagButton.setInvokeList[2],
                                           this, BUTTON_INVOKE_FANC, 0f);


        // Page turns inside a tab go to SetPageBack and SetPageNext; trying to turn past either
        // end switches tab instead.
        circularManager.SetDelegateWhenMoveBack( this.SetPageBack );
        circularManager.SetDelegateWhenMoveForward( this.SetPageNext );

        circularManager.SetDelegateWhenNoMoveBack(                 SetTabBack );
        circularManager.SetDelegateWhenNoMoveForward(              SetTabNext );

        CreateInner();

    }

    public  override    void    ChangeList(int charIndex)
    {
        // Cursor memory must point at the bag record before the tab is read from it.
        SetCursorRecordData( recordLastCursor );

        //--------------------------------------------------------

        int  tabIndex = 0;

        // SetCursorRecordData()で取得したオブジェクトです
        // nullでないことは、see TabedCursorRecordData.Get()
        ToolPartyBagTabedCursorRecordData   lastCursor = GetLastCursorRecordData() as ToolPartyBagTabedCursorRecordData;
        // Tab 0 is used when nothing is stored.
        if( lastCursor.IsSet() )
        {
            tabIndex = lastCursor.GetTab();
        }

        // The tab callback is detached while the tab is set in code, so this selection does not
        // start a second rebuild, and is then reattached for user changes.
        tabCtrl.ChangeSelectTabMethod = null;
        tabCtrl.SelectIndex = tabIndex;    // 選択決定
        tabCtrl.ChangeSelectTabMethod = this.CallBackChangeSelectTabIndex;
        this.selectTabIndex = tabIndex;
        //--------------------------------------------------------

        // この行はコールバック外からの呼び出し専用
        itemListItem.SetUIAreaItemPanel(windowPrefabTag.areaItemPanelList[0], 0);
        // Always rebuilds from panel 1.
        ChangeCurrentUIAreaItemPanel(windowPrefabTag.areaItemPanelList[0], 0);
        SetItemList(charIndex);

        // Reselects the kept row only when there is a selection, at least one page, and touch
        // selection.
        if (areaItemPanel.selectBtnIndex != NONE_BTN && listPageData.totalPageNum > 0
            && IsTouchListItem() == true)
        {
            SelectBtn(areaItemPanel.selectBtnIndex);
        }
        else
        {
            SettingItemPanelDefault();
        }


    }

    public  override    void    SetItemList(int charIndex)
    {
        // Points cursor memory at the bag record before it is read below.
        SetCursorRecordData(recordLastCursor);

        //--------------------------------------------------------------------
        // 倉庫
        if( !GUIUtility.IsPlayerIndex(charIndex) )
        {

            // ApplyItemList の戻り地には参照するなということなので自前で列挙する。
            // itembag.GetItemArray()でよいが、チェックなどに time がかかる可能性があるので、ここで自前列挙のままとする。
            this.listPageData = mSLUtility.ApplyItemListForShopBag(
                this.narrowDownItemBuf,
                ITEM_NUM_PAR_PAGE,
                tabCtrl.GetTabITEMTYPEInfo(SelectTabIndex) );

            // The page count comes from the filtered list for the current tab.
            this.circularManager.SetLogicalPageNum(listPageData.totalPageNum);
            this.circularManager.ResetPageManager(true);
            this.circularManager.InitPageNum(null, PageCounter.PageNumberDisp.Text, this.IsEnableDispPageChanger, this.PageCounterActiveObject);

            ShopSellBagListPage pageSetter = new ShopSellBagListPage();
            pageSetter.SetGUIWindow(this);

            ToolPartyBagTabedCursorRecordData lastCursor = GetLastCursorRecordData() as ToolPartyBagTabedCursorRecordData;

//カーソル対策
            lastCursor.Dump();
            // With no stored cursor, entering by paging back lands on the last page, row 0 (3
            // pages gives page 2); other entries choose the initial position.
            if (!lastCursor.IsSet())
            {
                ToolPartyBagTabedCursorRecordData.TabSetStyle   tabSetStyle = lastCursor.changeTab;
                switch (tabSetStyle)
                {
                    case ToolPartyBagTabedCursorRecordData.TabSetStyle.PageBack:
                        lastCursor.Set(listPageData.totalPageNum - 1, 0);
                        break;
                    case ToolPartyBagTabedCursorRecordData.TabSetStyle.PageNext:
                        pageSetter.DecideInitialCursorPosition(listPageData, lastCursor);
                        break;
                    default: // TabSetStyle.None
                        pageSetter.DecideInitialCursorPosition(listPageData, lastCursor);
                        break;
                }
                // The entry style is used once.
                lastCursor.changeTab = ToolPartyBagTabedCursorRecordData.TabSetStyle.None;
                lastCursor.Dump();
            }
            else
            {
                ToolPartyBagTabedCursorRecordData.TabSetStyle    tabSetStyle = lastCursor.changeTab;
                // A stored cursor is checked against the new tab's list, then corrected, or
                // cleared if it cannot be corrected.
                int     errCode = pageSetter.CheckCursorPosition(listPageData, lastCursor);

                if (errCode != 0)
                {
                    UIDebug.Log("CusorData is invald.");
                    lastCursor.Dump();

                    if (! pageSetter.CorrectCursorPosition(errCode, listPageData, lastCursor))
                    {
                        lastCursor.Reset();
                    }
                    lastCursor.Dump();
                }
            }
            // Cleared on both paths, so a stored style never carries into a later rebuild.
            lastCursor.changeTab = ToolPartyBagTabedCursorRecordData.TabSetStyle.None;

            // The result tells whether the tab is empty; SetSelectTabIndexInner uses it to lock
            // the list.
            this.isPageNoItem = pageSetter.SetUIAreaItemPanelFromListPageData(this.itemListItem.areaItemPanel, this.listPageData, lastCursor.GetPage(), SetNoItemPageForBag);
            RestoreCursor(lastCursor.GetCursor());

            circularManager.SetPageNum();
            circularManager.RestartInitialPanel();
            circularManager.RestartInitialPanel(circularManager.GetCircularPage(0), lastCursor.GetPage() );

        }
        else
        {
            // Party slots are not built by this window; the list is left as it was.
            return;
        }
        //--------------------------------------------------------------------
    }

    /// <summary>
    /// アイテムが一個も存在しない場合に実行する処理
    /// </summary>
    /// <param name="sw"></param>
    private void SetNoItemPageForBag(bool sw, int pageNo) 
    {
        // 定型句
        if (sw == true)
        {
            // When there are no characters, -1 is passed instead of the tab, so the empty message
            // does not depend on the tab.
            int partyNum = dq_main.SaveData.UserData.CountNumChara((int)CUserData.CHARATYPE.MAX);
            int tabIndex = (partyNum == 0) ? -1 : SelectTabIndex;
            int msgID = MsgUtility.GetMsgIDPartyBagIsEmpty(tabIndex);
            LabelMsgDic.SetText(child02ItemList.textList[1], msgID);

            // Each price field on the page gets the no-price text.
            for (int i = 0; i < iItemSellBagWindow.ITEM_NUM_PAR_PAGE; ++i)
            {
                ShopUtility.SetNullMoneyText(this, child02ItemList.textList[3 + i]);
            }

            // Touch info is cleared so no old row stays selectable.
            itemListItem.areaItemPanel.ClearTouchInfo();
        }
        else
        {
            child02ItemList.textList[1].text = String.Empty;
        }
    }

    protected   override    void    ActiveItemItem()
    {
        UIDebug.Log("iItemSellWindow ActiveItemItem");
        // After the base selection, the sell button, description and button panel follow the newly
        // active row.
        base.ActiveItemItem();
        // 看板
        int curInfoIndex = circularManager.currentPanelIndex * ITEM_NUM_PAR_PAGE + areaItemPanel.selectBtnIndex;
        abEnableObjectOther( mButtonEnable[ curInfoIndex ] );
        SetDescriptionSellBag(descriptionText);
        ShowDescriptionWindow(true);
        // Unlike the character list, the button panel is shown as well.
        ShowButtonsWindow(true);
        

    }

    // ２度タップ動作
    protected override void TwiceTapItem()
    {
        // Double tap sells only a valid selection whose row was marked sellable.
        int curInfoIndex = circularManager.currentPanelIndex * ITEM_NUM_PAR_PAGE + areaItemPanel.selectBtnIndex;

        if (itemListItem.IsValidSelect() && mButtonEnable[curInfoIndex] == true)
        {
            PressSellBtn();
        }
    }

    // ページ送り
	public  override    void    SetPageOne( int current, int num, int setPhysicalPageIndex, int currentLogicalPageIndex)
    {
        SetPageOneBag(current, num, setPhysicalPageIndex, currentLogicalPageIndex);
    }

    private void SetPageOneBag( int current, int num, int setPhysicalPageIndex, int currentLogicalPageIndex)
    {
        //-------------------------------------------------------------
        //     UIAreaManager        UICircularManager
        //          |                      |
        //          |  
        //    UIAreaItemPanelRadioButton   +--    UIAreaItemPanelRadioButton
        //         +  selectBtn↓            |
        //         |                        |
        //         +  ShopList_One          +--    ShopList_One
        //-------------------------------------------------------------
        mLastIndex = areaItemPanel.selectBtnIndex;

        // The area manager and the item list must both point at the new panel before it is filled.
        ChangeCurrentUIAreaItemPanel(windowPrefabTag.areaItemPanelList[setPhysicalPageIndex], 0);
        this.itemListItem.SetUIAreaItemPanel(windowPrefabTag.areaItemPanelList[setPhysicalPageIndex], 0);
        ShopSellBagListPage pageSetter = new ShopSellBagListPage();
        pageSetter.SetGUIWindow(this);
        pageSetter.SetUIAreaItemPanelFromListPageData(this.itemListItem.areaItemPanel, this.listPageData, currentLogicalPageIndex, this.SetNoItemPageForBag);

        // If a row was selected before the turn, the first row of the new page is selected.
        if (mLastIndex != NONE_BTN && listPageData.totalPageNum > 0)
        {
            SelectBtn(PAGE_FIRST_INDEX);
        }
        else
        {
            SettingItemPanelDefault();
        }

        {
            // ページ送りの結果、あらわれてきたリストを有効にします
            UnityEngine.GameObject go = windowPrefabTag.circularList[0].GetCircularPage(setPhysicalPageIndex).gameObject;
            // The page is activated only while its rows are set, then returned to its previous
            // state; a page that was inactive becomes inactive again.
            bool    old = go.activeSelf;
            go.SetActive(true);

            this.abSetEnableItemPage(currentLogicalPageIndex, itemListItem.areaItemPanel);

            // Bagここから
            RestartCursorBlinkAll();

            int curInfoIndex = circularManager.currentPanelIndex * ITEM_NUM_PAR_PAGE + areaItemPanel.selectBtnIndex;
            // Bounds-checked because the selection after a turn may not map to a flag.
            if( 0 <= curInfoIndex && curInfoIndex < mButtonEnable.Length )
            {
                abEnableObjectOther( mButtonEnable[ curInfoIndex ] );
            }
            go.SetActive(old);
        }
    }

    private void SelectBtn(int index)
    {
        areaItemPanel.selectBtnIndex = index;
        // With touch selection, the row is shown through ActiveItemItem; otherwise only the page
        // and row are saved.
        if (IsTouchListItem() == true)
        {
            ActiveItemItem();
        }
        else
        {
            BackupCursor( GetCurrentPageNo(), GetCurrentSelectIndex() );
        }
        areaItemPanel.SetFirstActiveRadioButton(areaItemPanel.selectBtnIndex);
        // Unlike the character list, activeFirstButton is set to the row rather than cleared.
        areaItemPanel.activeFirstButton = areaItemPanel.listItems[areaItemPanel.selectBtnIndex];
        areaItemPanel.SetNowTouchButtonFromOutside(areaItemPanel.selectBtnIndex);
    }

    #region 委譲演出

    // 看板
    protected   override   void         InitDisplayTagIndex()
    {
        // Tween that shows or hides the sell button area.
        descButtonTweener = mpChildTagButton.tweenList[1];
    }

    public      override    void        SettingItemPanelDefault()
    {
        // Default state with no selection: both the description and the buttons are hidden.
        ShowDescriptionWindow( false );
        ShowButtonsWindow(false);
    }

    private void SetDescriptionSellBag(UILabel label)
    {
        ListDataOne info = GetListDataOne(circularManager.currentPanelIndex, areaItemPanel.selectBtnIndex);
        short itemNo = (short)info.item_no;

        CMessage message = DescriptionMsg.AddLabel(label); // label送り

        // Only items not marked equippable get the precious text; everything else gets the plain
        // in-bag text.
        if (itemdata.IsEnableEquipItem(itemNo) == 0)
        {
            DescriptionMsg.ItemPrecious(message, itemNo);
        }
        else
        {
            DescriptionMsg.ItemInBag(message, itemNo);
        }
    }

    protected override void CallBackChangeSelectTabIndex(int tabIndex)
    {
        // The tab is stored first; the description and reselection run only when the list has a
        // selection and at least one page.
        SelectTabIndex = tabIndex;
        if (areaItemPanel.selectButtonIndex != NONE_BTN
            && listPageData.totalPageNum > 0)
        {
            SetDescriptionSellBag(descriptionText);

            if (IsTouchListItem() == true)
            {
                SelectBtn(areaItemPanel.selectButtonIndex);
                ShowDescriptionWindow(true);
                ShowButtonsWindow(true);
            }
        }
        else
        {
            SettingItemPanelDefault();
        }
    }

    #endregion
    
    protected override void SetSelectTabIndexInner()
    {
        this.itemListItem.SetUIAreaItemPanel(windowPrefabTag.areaItemPanelList[0], 0);
        ChangeCurrentUIAreaItemPanel(windowPrefabTag.areaItemPanelList[0], 0);
        // 4 is passed as the index; SetItemList builds only for non-party indexes, so this
        // rebuilds the bag for the new tab.
        SetItemList(4);

        // An empty tab hides the description and colors every row as unselectable.
        if( isPageNoItem )
        {
            SettingItemPanelDefault();
            // 選択不可状態を作る
            this.areaItemPanel.SetAllFalseColor();
        }
        else
        {
            SetEnable(true);
        }

    }

    //--------------------------------------------------------------------
    // カーソル記憶

    public  override    void    InitCusrorRecord()
    {
        cursorRecordList.InitCusrorRecord(
                BackupCursorOnList, null, RestoreCursorAndActiveFirstButtonOnList
        );
    }
    
    // コールバック
    protected   void    RestoreCursorAndActiveFirstButtonOnList(int lastCursor)
    {
        if (lastCursor >= 0)
        {
            areaItemPanel.selectBtnIndex = lastCursor;
            areaItemPanel.SetFirstActiveRadioButton(areaItemPanel.selectBtnIndex);
            areaItemPanel.activeFirstButton = areaItemPanel.listItems[areaItemPanel.selectBtnIndex];
        }
    }

    //--------------------------------------------------------------------

    public      void    ClearItemComment()
    {
        // Blanks the item description and the label of prefab child 2.
        GetDescriptionTag(0).textList[0].text = String.Empty;
        GetPrefabChild(2).textList[0].text = String.Empty;
    }


    public      void    PressSellBtn()
    {
        // Only raises the flag; it stays raised until ClearSellBtn is called or the next Open.
        pressSellBtn = true;
    }

    public      bool    IsPressSellBtn
    {
        get
        {
            return  pressSellBtn;
        }
    }

    public      void    ClearSellBtn()
    {
        pressSellBtn = false;
    }

    public      ShopListItemOne GetSelectShopListItemOne()
    {
        ListDataOne info = GetListDataOne(circularManager.currentPanelIndex, areaItemPanel.selectBtnIndex);
        // Returns null when the row's entry is not a ShopListItemOne.
        return  info as ShopListItemOne;
    }

    /// <summary>
    /// 画面の表示を開始する
    /// </summary>
    /// <param name="move_no">演出番号</param>
    /// <returns>表示完了したら true 、表示途中であれば false 、既に表示していれば null</returns>
    public override bool Open(int move_no = 0)
    {
        // Drops a request left from the last visit; base.Open always receives 0, whatever move_no
        // is.
        pressSellBtn = false;

        TwichInfoClear();

        return (base.Open(0));
    }


    /// <summary>
    /// アイテム選択キー有効操作状態を表示し、選択数を返す
    ///
    /// この画面の場合、
    /// page 値の偶奇で 08_ItemWindow.prefab 内の UIAreaItemPanelRadioButton を選んでいます。
    /// page は UIAreaItemPanelRadioButton の listItems の要素アクセスのためではありません
    /// </summary>
    /// <param name="page"></param>
    /// <param name="area"></param>
    /// <returns></returns>
    protected   override    int     abSetEnableItemPage(int page, UIAreaItemPanelRadioButton area )
    {
        UIDebug.Log("Bag_abSetEnableItemPage()" +
             page);

        int i, n, li;
        int itemNo;
        bool enb, enbBase;

        // エラーチェックの必要性が薄いので付けていない
        //
        int ret = 0;
        if( area != null )
        {
            n = area.listItems.Length;
            for( i = 0; i < n;  i++ )
            {
                // Logical index of row i; for example, page 1 with 6 rows makes row 4 index 10,
                // and an index outside narrowDownItemBuf counts as empty.
                li = page * n + i;

                if (narrowDownItemBuf != null && page >= 0 && 0 <= li && li < narrowDownItemBuf.Length)
                {
                    itemNo = narrowDownItemBuf[li].item_no;
                    // Fills nameShop.sItemInfo, which the IsImportant test reads, so this call
                    // must come first.
                    nameShop.sItemInfo.GetInfo(itemNo, false);
                }
                else
                {
                    itemNo = 0;
                }

                // On an empty row, only row 0 stays enabled so it can carry the no-items line.
                if (itemNo == 0)
                {
                    // つぎ 【→アイテムリストがなにもありません】 を有効にする □□□□□
                    enb = i > 0 ? false : true;
                    enbBase = false;
                }
                else if (nameShop.sItemInfo.IsImportant)
                {
                    // Important items stay listed but cannot be sold; there is no curse check for
                    // the bag.
                    enb = false;
                    enbBase = true;
                    ret++;
                }
                else
                {
                    enb = true;
                    enbBase = true;
                    ret++;
                }
                SetEnableListLine(area, i, enb, enbBase);

                // There is no color override here, so the drawn state and the stored flag always
                // match.
                if (0 <= li && li < mButtonEnable.Length)
                {
                    mButtonEnable[li] = enb;
                }
            }
        }

        // Number of non-empty rows on the page.
        return  ret;
    }


    // ボタン有効・無効
    protected   override    void    abEnableObjectOther(bool enb)
    {
        int curInfoIndex = circularManager.currentPanelIndex * ITEM_NUM_PAR_PAGE + areaItemPanel.selectBtnIndex;

        // #3098 に由来する処置
        //  applyInfo としては、そこで有効になる も使いたい場合が
        // ある
        const bool applyInfo = true;

        // The button is on only when enb is true, the index is not negative, and the row's stored
        // flag is true.
        bool enablePlus =  applyInfo && (enb && curInfoIndex >= 0 ) ? mButtonEnable[ curInfoIndex ] : false;

        // てきとうなボタンで活性化状態を求める
        UnityEngine.GameObject  go = this.mpChildTagButton.setInvokeList[2].gameObject;
        // ボタンを有効にする
        EnableObject( go, enablePlus );
        // The button is greyed by tween color as well as disabled.
        EnableObjectTweenColor( go, enablePlus );
    }
}
