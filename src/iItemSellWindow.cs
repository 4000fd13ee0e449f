/*
 * Lists one party member's items for selling, six per page, on two physical panels that a circular
 * manager rotates as the logical page changes. Init wires the panels and the page-turn delegates.
 * ChangeList and SetItemList rebuild the list for a character, restore that character's remembered
 * cursor and fill the visible page, and SetPageOne refills the panel after each turn.
 * abSetEnableItemPage decides row by row whether an item may be sold and stores the result in
 * mItemBuf. Selection, the sell button and double tap all read that flag through the index page *
 * 6 + row. A sell request only raises a flag, which callers read with IsPressSellBtn and reset
 * with ClearSellBtn.
 */
using System;

public class iItemSellWindow : ShopListDelayWindow2
{
    /// <summary>
    /// Rows per page, and the multiplier that turns (page, row) into an mItemBuf index; for
    /// example, page 2 row 3 is index 15.
    /// </summary>
    public const int ITEM_NUM_PAR_PAGE = 6;

    private enum DescIndex
    {
        MoveTween = 0,
        DescLabel = 0,
    }

    /// <summary>
    /// Each value indexes a different prefab list, so several names share 0; a name only has
    /// meaning together with the list it is used on.
    /// </summary>
    private enum ListIndex
    {
        LabelNoItem = 0,
        MoveTween = 0,
        ListPos01 = 0,
        ListPos02,
        ListPos03,
        ListPos04,
        ListPos05,
        ListPos06,
        Invoke_btn_01 = 0,
        Invoke_ImgBtn_Back,
        Invoke_ImgBtn_Next,
        Child02ItemList = 0,
        ChildNone,
        Child04UseButton,
        AreaItemPanel1 = 0,
        AreaItemPanel2,
        ItemListCircular = 0,
        TweenSpecial = 0,
    }

    /// <summary>
    /// Prefab child that holds the sell button's label and tweens; it is assigned in Init, so
    /// InitDisplayTagIndex must run after that assignment.
    /// </summary>
    private PrefabChildTag mpChildTagButton;
    /// <summary>
    /// Item list for the current character; abSetEnableItemPage writes each entry's enable flag,
    /// and selection reads it.
    /// </summary>
    private ShopListItemOne[]       mItemBuf;

    private int curCharId;
    private bool pressSellBtn;
    /// <summary>
    /// Selection captured at the start of a page turn; when it is NONE_BTN, the new page shows the
    /// default panel instead of selecting a row.
    /// </summary>
    private int mLastIndex;
    private bool mIsListFirstActive;

    /// <summary>
    /// Indexes into the button child's text, tween and invoke lists; equal numbers refer to
    /// different lists.
    /// </summary>
    private enum UseButtonChildTagIndex
    {
        Text_Label_btn = 0,
        Tween_tittle_01 = 0,
        Tween_04UseButton = 1,
        Btn_01L_Invoke = 0,
        Btn_01R_Invoke = 1,
    }

    /// <summary>
    /// Type tag written into each cursor record of this window.
    /// </summary>
    public const int TYPE_SHOPSELL_ONEPERSON = 1979;

    //---------------------------------------------------
    // 1ページ前の選択キャラクタ保存用

    private CursorRecordData[] recordLastCursor = null;    // 最後に表示していたカーソル座標

    //---------------------------------------------------

    public  bool    IsListFirstActive()
    {
        // Same test that ChangeList and SelectBtn use to decide whether to reselect a row and show
        // the description.
        return IsTouchListItem();
    }

    public  void    ListFirstActive()
    {
        SetLastTouchListItem(PAGE_FIRST_INDEX);
    }

	// Use this for initialization
	public override void Init () {
        curCharId = 0;
        ResetLastTouchListItem();

        // カーソル位置記憶
        InitCusrorRecord();
        if (this.recordLastCursor == null)
        {
            // One record for each party slot 0 to 3, indexed by curCharId in SetItemList, so each
            // character keeps its own last page and row; the records are created once and kept
            // across later Init calls.
            this.recordLastCursor = new CursorRecordData[4];
            for (int i = 0; i < this.recordLastCursor.Length; i++)
            {
                this.recordLastCursor[i] = new CursorRecordData();
                this.recordLastCursor[i].id = i;
                this.recordLastCursor[i].type = TYPE_SHOPSELL_ONEPERSON;
            }
        }

        // 静的委譲
        mpChildTagButton = windowPrefabTag.prefabChildList[(int)ListIndex.Child04UseButton];
        // 動的委譲
        mItemBuf = ShopListItemOne.DimCreate(480);   // 使うアイテムへのリンク

        // ITEM一覧リスト
        InitItemList( windowPrefabTag.circularList[(int)ListIndex.ItemListCircular],
                      new UIAreaItemPanelRadioButton[] { windowPrefabTag.areaItemPanelList[(int)ListIndex.AreaItemPanel1], windowPrefabTag.areaItemPanelList[(int)ListIndex.AreaItemPanel2] } );
        // Starts on the first physical panel; ChangeList repeats this, so every rebuild begins
        // from panel 1.
        ChangeCurrentUIAreaItemPanel( windowPrefabTag.areaItemPanelList[(int)ListIndex.AreaItemPanel1], 0 );

        // Reads mpChildTagButton, which must already be assigned above.
        InitDisplayTagIndex();

        // ボタンの設定
        mpChildTagButton.textList[(int)UseButtonChildTagIndex.Text_Label_btn].text = MessageManager.GetCommonMsgBody((int)CommonMessageID.BtnSell, true);

        // Both directions go to SetPageOne, because it only needs the physical and logical page it
        // is given, not the direction of the turn.
        circularManager.SetDelegateWhenMoveBack( this.SetPageOne );
        circularManager.SetDelegateWhenMoveForward(this.SetPageOne);
    }

    protected override void InitDisplayTagIndex()
    {
        // Tween that shows or hides the sell button area.
        descButtonTweener = mpChildTagButton.tweenList[(int)UseButtonChildTagIndex.Tween_04UseButton];
    }

    public override void SettingItemPanelDefault()
    {
        // Default state when nothing is selected: the description is hidden.
        ShowDescriptionWindow(false);
    }

    public override void ChangeList(int charIndex)
    {
        UIDebug.Log("iItemSellWindow.ChangeList()");

        // Resets the list and returns to panel 1 before rebuilding, so the previous character's
        // page layout is not carried over.
        itemListItem.Reset( true );
        itemListItem.SetUIAreaItemPanel( windowPrefabTag.areaItemPanelList[(int)ListIndex.AreaItemPanel1], 0 );
        ChangeCurrentUIAreaItemPanel( windowPrefabTag.areaItemPanelList[(int)ListIndex.AreaItemPanel1], 0 );
        SetItemList(charIndex);

        // Reselects the kept row only when there is a selection, at least one page, and touch
        // selection; otherwise the description is hidden.
        if( areaItemPanel.selectBtnIndex != NONE_BTN && listPageData.totalPageNum > 0
            && IsTouchListItem() == true )
        {
            SelectBtn( areaItemPanel.selectBtnIndex );
        }
        else
        {
            SettingItemPanelDefault();
        }
    }

    // アイテム一覧設定
	public  override    void    SetItemList( int charIndex )
    {
        // Stored first, because SetCursorRecordData, the HP color, abSetEnableItemPage and the
        // description all read curCharId.
        this.curCharId = charIndex;

        UIDebug.Log("SetItemList(): charIndex=" + charIndex);
        
        //--------------------------------------------------------------------
        // 所持キャラクター
        if (GUIUtility.IsPlayerIndex(charIndex))
        {
            // Points cursor memory at this character's record; GetLastCursorRecordData below
            // returns that record.
            SetCursorRecordData(recordLastCursor[this.curCharId]);

            // charIndex = CharIndex を与えています
            this.listPageData = mSLUtility.ApplyItemList(this.mItemBuf, ITEM_NUM_PAR_PAGE, charIndex);

            // The page count comes from the rebuilt list, and the page manager and counter are
            // reset before the stored page is applied.
            this.circularManager.SetLogicalPageNum(listPageData.totalPageNum);
            this.circularManager.ResetPageManager(true);
            this.circularManager.InitPageNum(null, PageCounter.PageNumberDisp.Text, null, null);

            ShopSellListPage pageSetter = new ShopSellListPage();
            pageSetter.SetGUIWindow(this);
            // Unit ID for this party slot; its HP color tints the rows.
            int loveID = GUIUtility.GetUnitIDByOrder(charIndex);
            pageSetter.HPColor = GUIUtility.GetHPColor(loveID);

            CursorRecordData lastCursor = GetLastCursorRecordData();
            // With no stored cursor, a starting position is chosen; a stored cursor is checked
            // against the new list, then corrected, or cleared if it cannot be corrected.
            if (! lastCursor.IsSet())
            {
                pageSetter.DecideInitialCursorPosition(listPageData, lastCursor);
                lastCursor.Dump();
            }
            else
            {
                int errCode = pageSetter.CheckCursorPosition(this.listPageData, lastCursor);
                if (errCode != 0)
                {
                    UIDebug.Log("CusorData is invald.");
                    lastCursor.Dump();

                    if (!pageSetter.CorrectCursorPosition(errCode, this.listPageData, lastCursor))
                    {
                        lastCursor.Reset();
                    }
                    lastCursor.Dump();
                }
            }
            // Fills the physical panel with the stored page; SetNoItemPage is passed in for the
            // case where there is nothing to show.
            pageSetter.SetUIAreaItemPanelFromListPageData(this.itemListItem.areaItemPanel, this.listPageData, lastCursor.GetPage(), this.SetNoItemPage);
            RestoreCursor(lastCursor.GetCursor());


            // The counter and circular pages are restarted last, with the panel opened at the
            // stored page, so the visible page matches the restored cursor.
            circularManager.SetPageNum();
            circularManager.RestartInitialPanel();
            circularManager.RestartInitialPanel(circularManager.GetCircularPage(0), lastCursor.GetPage());
        }
        else
        {
            Debug.Assert(GUIUtility.IsPlayerIndex(charIndex));
        }
        //--------------------------------------------------------------------

    }


    /// <summary>
    /// Called by the circular manager after a turn, with the index of the physical panel to fill
    /// and the logical page now shown.
    /// </summary>
    public override void SetPageOne(int current, int num, int setPhysicalPageIndex, int currentLogicalPageIndex)
    {
        UIDebug.Log("iItemSellWindow.SetPageOne()");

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
        ShopSellListPage pageSetter = new ShopSellListPage();
        pageSetter.SetGUIWindow(this);
        pageSetter.HPColor = GUIUtility.GetHPColor(GUIUtility.GetUnitIDByOrder(curCharId));
        pageSetter.SetUIAreaItemPanelFromListPageData(this.itemListItem.areaItemPanel, this.listPageData, currentLogicalPageIndex, this.SetNoItemPage);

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
            UnityEngine.GameObject go = windowPrefabTag.circularList[(int)ListIndex.ItemListCircular].GetCircularPage(setPhysicalPageIndex).gameObject;
            // The incoming page is made active before its row states are set, and it stays active.
            go.SetActive(true);

            this.abSetEnableItemPage(currentLogicalPageIndex, itemListItem.areaItemPanel);

            // Bagここから
            RestartCursorBlinkAll();

            // Bounds-checked here because the selection after a turn may not map to an entry; for
            // example, logical page 79 row 5 gives 479, the last entry.
            int curInfoIndex = circularManager.currentPanelIndex * ITEM_NUM_PAR_PAGE + areaItemPanel.selectBtnIndex;
            if( 0 <= curInfoIndex && curInfoIndex < mItemBuf.Length )
            {
                abEnableObjectOther( mItemBuf[ curInfoIndex ].enable );
            }
        }
    }

    // アイテム選択＋カーソル移動
    private void    SelectBtn( int index)
    {
        // Set first, because every step below reads selectBtnIndex.
        areaItemPanel.selectBtnIndex = index;
        int curInfoIndex = circularManager.currentPanelIndex * ITEM_NUM_PAR_PAGE + areaItemPanel.selectBtnIndex;
        // Reads the stored flag of the row, so abSetEnableItemPage must already have run for this
        // page.
        abEnableObjectOther( mItemBuf[ curInfoIndex ].enable );

        SetDescriptionSellHave( descriptionText );

        // アイテムにカーソルをおく
        areaItemPanel.SetFirstActiveRadioButton(areaItemPanel.selectBtnIndex);

        // カーソル移動を焼き直すと点滅がおかしくなるので
        // ここで強制的に activeFirstButton を nullにして、新たなカーソル動作を抑制する
        areaItemPanel.activeFirstButton = null;

        // With touch selection, the row is also marked as touched and the description is shown.
        if (IsTouchListItem() == true)
        {
            areaItemPanel.onEnableSetTouchButton = areaItemPanel.listItems[areaItemPanel.selectBtnIndex];
            areaItemPanel.SetNowTouchButtonFromOutside(areaItemPanel.selectBtnIndex);

            ShowDescriptionWindow( true );
        }

        // Saves the page and row so SetItemList can restore them for this character later.
        BackupCursor(GetCurrentPageNo(), GetCurrentSelectIndex() );
    }

    private void SetDescriptionSellHave(UILabel label)
    {
        // Item of the selected row; the text depends on whether it can be equipped and by whom.
        ListDataOne info = GetListDataOne(circularManager.currentPanelIndex, areaItemPanel.selectBtnIndex);
        short itemNo = (short)info.item_no;

        CUserData runUserData = dq_main.SaveData.UserData;
        CMessage message = DescriptionMsg.AddLabel(label); // label送り
        // 所持数（同装備）
        int unitID = 0;
        // Unit 0 is used when curCharId is not a party slot.
        if( GUIUtility.IsPlayerIndex(curCharId) )
        {
            unitID = GUIUtility.GetUnitIDByOrder(curCharId);
        }

        // Items not marked equippable get the precious text; equippable ones say whether this unit
        // wears the item, can wear it, or cannot.
        if (itemdata.IsEnableEquipItem(itemNo) == 1)
        {
            if( runUserData.CheckNowEquip(unitID,itemNo) == 1 )
            {
                DescriptionMsg.ItemHaveEquip(message, itemNo, unitID);
            }
            else
            {
                // 装備可能
                if( itemdata.CheckEquipItemChara(itemNo,unitID) != 0 )
                {
                    DescriptionMsg.ItemHaveCanEquip(message, itemNo, unitID) ;
                }
                else if( itemdata.CheckEquipItemChara(itemNo,unitID) == 0 )
                {
                    DescriptionMsg.ItemHaveCanNotEquip(message, itemNo) ;
                }
            }
        }
        else
        {
            DescriptionMsg.ItemPrecious(message, itemNo);
        }

    }

    protected   override      void    ActiveItemItem()
    {
        UIDebug.Log("iItemSellWindow ActiveItemItem");
        // After the base selection, the sell button and description are brought in line with the
        // newly active row.
        base.ActiveItemItem();
        // 看板
        int curInfoIndex = circularManager.currentPanelIndex * ITEM_NUM_PAR_PAGE + areaItemPanel.selectBtnIndex;
        abEnableObjectOther( mItemBuf[ curInfoIndex ].enable );
        SetDescriptionSellHave(descriptionText);
        ShowDescriptionWindow(true);
    }

    // ２度タップ動作
    protected override void TwiceTapItem()
    {
        // Double tap sells only when the selection is valid and its row was marked sellable;
        // otherwise it does nothing.
        int curInfoIndex = circularManager.currentPanelIndex * ITEM_NUM_PAR_PAGE + areaItemPanel.selectBtnIndex;

        if ( itemListItem.IsValidSelect() && mItemBuf[ curInfoIndex ].enable )
        {
            PressSellBtn();
        }
    }

    public      void        PressSellBtn()
    {
        // Only raises the flag; it stays raised until ClearSellBtn is called or the next Open.
        pressSellBtn = true;
    }

    public      bool        IsPressSellBtn
    {
        get
        {
            return pressSellBtn;
        }
    }

    public      void        ClearSellBtn()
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
        // Drops a request left from the last visit; move_no is not passed on, and base.Open always
        // receives 0.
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
    protected override int  abSetEnableItemPage(int page, UIAreaItemPanelRadioButton area)
    {
        UIDebug.Log("iItemSellWindow.abSetEnableItemPage()" +
             page);

        int i, n, li;
        int itemNo;
        bool enb, enbBase;

        // エラーチェックの必要性が薄いので付けていない
        //
        int ret = 0;

        // Read once per call; a non-default color forces the rows to be drawn enabled further
        // down.
        UnityEngine.Color   hpColor = GUIUtility.GetHPColor(GUIUtility.GetUnitIDByOrder(curCharId));

        ret = 0;
        if( area != null )
        {
            n = area.listItems.Length;
            for( i = 0; i < n;  i++ )
            {
                // Logical index of row i; for example, page 2 with 6 rows makes row 1 index 13,
                // and an index outside mItemBuf counts as empty.
                li = page * n + i;

                if (mItemBuf != null && page >= 0 && 0 <= li && li < mItemBuf.Length)
                {
                    itemNo = mItemBuf[li].item_no;
                    // Fills nameShop.sItemInfo, which the IsImportant and IsCurse tests below
                    // read, so this call must come first.
                    nameShop.sItemInfo.GetInfo(itemNo, false);
                }
                else
                {
                    itemNo = 0;
                }

                // On an empty row, only row 0 stays enabled so it can carry the no-items line;
                // empty rows do not add to ret.
                if (itemNo == 0)
                {
                    // ここから

                    // つぎ 【→アイテムリストがなにもありません】 を有効にする □□□□□
                    enb = i > 0 ? false : true;
                    enbBase = false;
                    // ここまで
                }
                else if( nameShop.sItemInfo.IsImportant)
                {
                    // Important items stay listed but can never be sold.
                    enb = false;
                    enbBase = true;
                    ret++;
                }
                else if( GUIUtility.IsPlayerIndex(curCharId) &&
                         nameShop.sItemInfo.IsCurse && mItemBuf[li].equip != 255 )
                {
                    // 呪われた装備を装備中だったら売却不可
                    enb = false;
                    // A cursed item whose equip value is not 255, which this branch treats as
                    // worn, stays listed but cannot be sold; ret counts every non-empty row,
                    // sellable or not.
                    enbBase = true;
                    ret++;
                }
                else
                {
                    enb = true;
                    enbBase = true;
                    ret++;
                }

                if (0 <= li && li < mItemBuf.Length)
                {
                    // Stored before the color override below, so the flag reflects only the sale
                    // checks above.
                    mItemBuf[li].enable = enb;
                }

                // キャラカラー
                if (hpColor != NGUIGlobalSetting.COLOR_DEFAULT)
                {
                    // Only the drawing is forced on; the stored flag still blocks the sale.
                    enb = true;
                }

                SetEnableListLine(area, i , enb, enbBase);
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

        // Because && binds tighter than ?:, the button is on only when enb is true, the index is
        // not negative, and the row's stored flag is true; for example, a worn cursed item gives
        // false even when enb is true.
        bool enablePlus =  applyInfo && (enb && curInfoIndex >= 0 ) ? mItemBuf[ curInfoIndex ].enable : false;

        // てきとうなボタンで活性化状態を求める
        UnityEngine.GameObject  go = GetInvoke((int)ListIndex.Invoke_btn_01).gameObject;
        // ボタンを有効にする
        GUIUtility.EnableObject(go, enablePlus);

    }

    // アイテムが一個も存在しない場合に実行する処理
    /// <summary>
    /// 一覧の１ページ目で、  listPageData.totalPageNum == 0 のとき呼び出し用の関数
    /// </summary>
    /// <param name="sw"></param>
    private void SetNoItemPage(bool sw, int pageNo) 
    {
        // 定型句
        if (sw == true)
        {
            // Puts the character's name in the no-items message and tints it with that character's
            // HP color; touch info is cleared so no old row stays selectable.
            int loveID = GUIUtility.GetUnitIDByOrder(curCharId);
            UILabel itemlabel = windowPrefabTag.textList[(int)ListIndex.LabelNoItem];
            itemlabel.messageId = (int)SystemMessageID.ShopItemNoItem02;
            SetTagString(itemlabel, 0, menu_mes.GetDQCharacterNameID(loveID), true);

            itemlabel.color = GUIUtility.GetHPColor(loveID);

            itemListItem.areaItemPanel.ClearTouchInfo();
        }
        else
        {
            // When the page has items, messageId -1 and empty text clear the label.
            windowPrefabTag.textList[(int)ListIndex.LabelNoItem].messageId = -1;
            windowPrefabTag.textList[(int)ListIndex.LabelNoItem].text = String.Empty;
        }
    }

    //--------------------------------------------------------------------
    // カーソル記憶
    public override  void    InitCusrorRecord()
    {
        // Backup goes through BackupCursorOnList and restore goes through the callback below; no
        // second callback is given.
        cursorRecordList.InitCusrorRecord( BackupCursorOnList, null, RestoreCursorAndActiveFirstButtonOnList );
    }
    
    // コールバック
    protected   void    RestoreCursorAndActiveFirstButtonOnList(int lastCursor)
    {
        // A negative value means nothing is stored and the selection is kept; otherwise that row
        // becomes both the selected row and the first active button.
        if (lastCursor >= 0)
        {
            areaItemPanel.selectBtnIndex = lastCursor;
            areaItemPanel.SetFirstActiveRadioButton(areaItemPanel.selectBtnIndex);
            areaItemPanel.activeFirstButton = areaItemPanel.listItems[areaItemPanel.selectBtnIndex];
        }
    }
    //--------------------------------------------------------------------
}
