/*
 * Drives a destination-picking list window. Init sets up a circular list with two physical
 * six-slot panels, registers one page-turn handler for both directions, and prepares the facility
 * icons. SetItemList rebuilds the destination data for a character, keeps or rebuilds a recorded
 * cursor, and fills the current panel from it. Each page turn refills whichever physical panel
 * became current from listPageData for the new logical page. A decide press or double tap hands
 * the chosen slot's option value to the delegate registered through SetDecideLuraDelegate.
 */
using UnityEngine;
//Rula
[ExecuteInEditMode]
public class FieldMagcLuraWindow : ListWindowBase
{
	/// <summary>
	/// Used three ways: as the icon count, as the entries-per-page value for
	/// ApplyRulaDestinationList, and as the page stride in GetListIndex.
	/// </summary>
	private const int FacilitiesIconNum = 6;
	/// <summary>
	/// Written into the cursor record's type field in Init.
	/// </summary>
	public const int TYPE_MAGICLURA_ONEPERSON = 1978;   //キャンプから飛ぶ場所選択

    /// <summary>
    /// Indexes into several different descTag and panel lists, so names can share a value; C#
    /// allows duplicate enum values.
    /// </summary>
    private enum DescIndex
    {
        DescLabel = -1,

        //ButtonLabel
        BtnLabel = 0,     //decide

        MoveTween = 0,		//一時的にボタンを引っ込めるとき使用

        /// <summary>
        /// InitLulaFacilitiesIcon adds its loop counter to IconChurch, so these six must stay
        /// consecutive and in the same order as the icon objects in the prefab.
        /// </summary>
        IconChurch = 0,
        IconInn = 1,
        IconWeapon = 2,
        IconArmor = 3,
        IconTool = 4,
        IconGold = 5,

        DecideButtonInvoke = 0,
    }

    /// <summary>
    /// Each group of names indexes a different windowPrefabTag list (textList, tweenList,
    /// setInvokeList, areaItemPanelList, circularList), which is why several share 0.
    /// </summary>
    private enum ListIndex
    {
        //ClassLabel
        ClassLabel = 0,

        //場所
        LocationLabel = 1,

        WhereLabel = 2,

        MoveTween = 0,  //ExWindowだけを移すTweener。ExIndexもあってわかりやすいので入れておく

        //InvokeList
        InvokeBack = 0,
        InvokeNext = 1,

        //TouchMask2Obj(infoWindow)が使用するボタンオブジェクトパスを配列で。ExIndexもあってわかりやすいので入れておく
        BtnNextBackObj = 0,


        /// <summary>
        /// The two physical panels the circular list alternates between. The page-turn handler
        /// receives one of these values as setPhysicalPageIndex.
        /// </summary>
        AreaPanel6x1Page1 = 0,
        AreaPanel6x1Page2 = 1,

        ItemListCircular = 0,
    }

    /// <summary>
    /// Set by SetItemList and read by SetClassText to put the character's name in the class label.
    /// </summary>
    public int targetPlayerIndex;

    /// <summary>
    /// Stays false until ActiveItemItem first runs. After that, page turns also push the touched
    /// button into the panel.
    /// </summary>
    private bool mIsListFirstActive = false;

    /// <summary>
    /// Shared buffer entry fetched in Init and handed to the base class at the start of every
    /// SetItemList.
    /// </summary>
    private CursorRecordData recordLastCursor;

    private LulaDrawIcon[] facilitiesIcon = new LulaDrawIcon[FacilitiesIconNum];


    public FieldMagcLuraWindow() { }

    public override void Init()
    {
        this.targetPlayerIndex = 0;
        this.mIsListFirstActive = false;


        InitCusrorRecord();

        // Clearing id and stamping the type happens on every Init, before any SetItemList can read
        // the record.
        recordLastCursor = FieldMenuCursorRecordBuffer.Get().GetCursorRecordData(9);
        recordLastCursor.id = 0;
        recordLastCursor.type = TYPE_MAGICLURA_ONEPERSON;


        // Both panels are registered so the circular manager can swap between them when the page
        // changes.
        InitItemList(windowPrefabTag.circularList[(int)ListIndex.ItemListCircular], new UIAreaItemPanelRadioButton[] 
		{
			windowPrefabTag.areaItemPanelList[(int)ListIndex.AreaPanel6x1Page1],
			windowPrefabTag.areaItemPanelList[(int)ListIndex.AreaPanel6x1Page2],
		});

        ChangeCurrentUIAreaItemPanel(windowPrefabTag.areaItemPanelList[(int)ListIndex.AreaPanel6x1Page1], -1);

        InitDisplayTagIndex();

		// Both directions use the same handler because the refill depends only on which physical
		// panel and logical page are now current.
		circularManager.SetDelegateWhenMoveBack(new WhenChangePage((int current, int num, int setPhysicalPageIndex, int currentLogicalPageIndex) =>
		{
			this.SetLulaDestinationPageOne(current, num, setPhysicalPageIndex, currentLogicalPageIndex);
		}));
		circularManager.SetDelegateWhenMoveForward(new WhenChangePage( (int current, int num, int setPhysicalPageIndex, int currentLogicalPageIndex) =>
		{
            this.SetLulaDestinationPageOne(current, num, setPhysicalPageIndex, currentLogicalPageIndex);
		}));


		// 6 items list two panel.
		circularManager.SetPhysicalPageNum(2);

		// Icons are read from the first page's panel only.
		InitLulaFacilitiesIcon();
    }


	/// <summary>
	/// Rebuilds the list for the character, then applies the base class's default panel setup.
	/// </summary>
	public override void ChangeList(int charIndex)
	{
        SetItemList(charIndex);

		SettingItemPanelDefault();
	}

    /// <summary>
    /// The cursor is settled before the panel is filled, so the fill and RestoreCursor both use the
    /// same validated page and index.
    /// </summary>
    public override void SetItemList(int charIndex)
    {
        targetPlayerIndex = charIndex;

        // 移動場所を吟味して最後のカーソル位置を再構成するテスト.
        {
            this.SetCursorRecordData(recordLastCursor);
        }


        // With six entries per page, 13 destinations give a totalPageNum of 3, which becomes the
        // circular manager's logical page count.
        this.listPageData = utility.ApplyRulaDestinationList(FacilitiesIconNum);

        circularManager.SetLogicalPageNum(this.listPageData.totalPageNum);
        circularManager.ResetPageManager(true, true);
        circularManager.InitPageNum();

		RulaDestinationListPage listPageConnector = new RulaDestinationListPage();
        
        CursorRecordData crd = this.GetLastCursorRecordData();
        // With no recorded cursor, the connector chooses a starting position and writes it into
        // crd.
        if(!crd.IsSet())
        {
            // カーソル位置のデータが無いので、優先順で初期カーソルを設定する.
            listPageConnector.DecideInitialCursorPosition(this.listPageData, crd);

            crd.Dump();
        }
        else
        {
            /// カーソル位置のデータが有った.
            int chk_cursor = listPageConnector.CheckCursorPosition(this.listPageData, crd);
            // A nonzero result means the record does not fit the new list. That code is passed on
            // to CorrectCursorPosition, and if correction fails the record is reset.
            if(chk_cursor != 0)
            {
                UIDebug.Log("CusorData is invald.");

                crd.Dump();

                if(!listPageConnector.CorrectCursorPosition(chk_cursor, this.listPageData, crd))
                {
                    // カーソルを補正できないので、カーソルの設定を無くす.
                    crd.Reset();
                }

                crd.Dump();
            }
        }

        // Fills the current panel with the entries of the page the cursor ended up on.
        listPageConnector.SetUIAreaItemPanelFromListPageData(itemListItem.areaItemPanel, this.listPageData, crd.GetPage());

        this.RestoreCursor(crd.GetCursor());

        this.circularManager.SetPageNum();

        circularManager.RestartInitialPanel();


        SetTargetLuraDestinationInfo();
        SetClassText();

        // Restarts the circular view on the cursor's page, so the list opens where the cursor is.
        circularManager.RestartInitialPanel(circularManager.GetCircularPage(0), crd.GetPage());
    }

    private void SetNoRulaDestinationPage(bool sw, int pageNo)
    {
    }

    protected override void SetButtonStyle()
    {
        // The decide button is bound to PressDecide by name string, so renaming that method means
        // changing this string too.
        SetActionButtonText(descTag.textList[0], 60502);  //Select
		UIButtonInvoke.SetInvokeParameter(descTag.setInvokeList[(int)DescIndex.DecideButtonInvoke], this, "PressDecide", 0f);
    }


	/// <summary>
	/// Marks the list as active before refreshing the label and button, which changes how later
	/// page turns treat the touched button.
	/// </summary>
	protected override void ActiveItemItem()
    {
		UIDebug.Log("ActiveItem");
        base.ActiveItemItem();

        this.mIsListFirstActive = true;

        SetTargetLuraDestinationInfo();

        SetButtonStyle();
    }

    protected override void TwiceTapItem()
    {
		UIDebug.Log("TwiceTap");
        this.PressDecide();
    }

    /// <summary>
    /// Page-turn handler. It captures the selection before swapping panels because the swap
    /// replaces areaItemPanel. If something was selected (not -1), the selection moves to slot 0 of
    /// the new page and the cursor backup is updated. If nothing was selected, the panel is only
    /// refilled.
    /// </summary>
    private void SetLulaDestinationPageOne(int current, int num, int setPhysicalPageIndex, int currentLogicalPageIndex)
    {
        int onceSelBtnIdx = this.areaItemPanel.selectBtnIndex;

        this.ChangeCurrentUIAreaItemPanel(windowPrefabTag.areaItemPanelList[setPhysicalPageIndex], -1);
		this.itemListItem.SetUIAreaItemPanel(windowPrefabTag.areaItemPanelList[setPhysicalPageIndex]);

		RulaDestinationListPage listPageConnector = new RulaDestinationListPage();
        
		listPageConnector.SetUIAreaItemPanelFromListPageData(itemListItem.areaItemPanel, this.listPageData, currentLogicalPageIndex);
        
        if (onceSelBtnIdx != -1)
        {
            // 一度移動場所が選択されていた.
            this.areaItemPanel.selectBtnIndex = 0;
            this.areaItemPanel.SetFirstActiveRadioButton(areaItemPanel.selectBtnIndex);
            this.areaItemPanel.activeFirstButton = null;

            if(this.mIsListFirstActive == true)
            {
                this.areaItemPanel.onEnableSetTouchButton = this.areaItemPanel.listItems[areaItemPanel.selectBtnIndex];

                this.areaItemPanel.SetNowTouchButtonFromOutside(areaItemPanel.selectBtnIndex);
            }

            SetButtonStyle();

            this.BackupCursor(this.GetCurrentPageNo(), this.GetCurrentSelectIndex());
        }
    }

    private void SetTargetLuraDestinationInfo()
    {
        // Only a valid selection updates the label. If the lookup gives null or is not a
        // ListRulaDestinationOne, the label keeps its old text.
        if(itemListItem.IsValidSelect() == true)
        {
            UIDebug.Log("SetTargetLuraDestinationInfo()");

            int pageIndex = circularManager.currentPanelIndex;
            int itemIndex = itemListItem.index;

            ListRulaDestinationOne data = GetListDataOne(pageIndex, itemIndex) as ListRulaDestinationOne;
            if(data != null)
            {
                string map_name = MagicSpellUtility.GetRulaMapTitle(data.item_no);
                // A missing map title shows as empty text rather than null.
                if(map_name == null)
                    map_name = string.Empty;

                windowPrefabTag.textList[(int)ListIndex.LocationLabel].text = map_name;
            }
        }
        else
        {
            windowPrefabTag.textList[(int)ListIndex.LocationLabel].text = string.Empty;
            UIDebug.Log("SetTargetLuraDestinationInfo() no set.");
        }
    }


	/// <summary>
	/// Fills three tag slots of the class label. Slot 0 is the character name. Slots 1 and 2 depend
	/// on fldcmd_tactics.jumpto_ability: zero uses an item message and the name of jumpto_itemno,
	/// and any other value uses a different message and the RULA spell name. The text is then
	/// rebuilt with messageId.
	/// </summary>
	private void SetClassText()
	{
		UILabel Label1 = windowPrefabTag.textList[(int)ListIndex.ClassLabel];

		SetTagString(Label1, 0, GUIUtility.GetNameByOrder(this.targetPlayerIndex));
        if(fldcmd_tactics.jumpto_ability == 0)
        {
            SetTagString(Label1, 1, MessageManager.GetCommonMsgBody(61000));
            SetTagString(Label1, 2, MsgUtility.GetNameStringForItem(fldcmd_tactics.jumpto_itemno));
        }
        else
        {
            SetTagString(Label1, 1, MessageManager.GetCommonMsgBody(61002));
            SetTagString(Label1, 2, MsgUtility.GetMagicName(ACTION_LIST_E.RULA));
        }
		Label1.messageId = 61210;
        ReCreateText(Label1);
	}

    private void InitLulaFacilitiesIcon()
    {
        DescriptionTag facilityTag = windowPrefabTag.areaItemPanelList[(int)ListIndex.AreaPanel6x1Page1].descriptionTag;

        for (int i = 0; i < facilitiesIcon.Length; ++i) 
        {
            // Each icon wraps the UISprite at otherGameObjectList[i] of the first panel's
            // descriptionTag.
            facilitiesIcon[i] = new LulaDrawIcon();
            facilitiesIcon[i].exist
                = facilityTag.otherGameObjectList[(int)DescIndex.IconChurch + i].GetComponent<UISprite>();
        }
    }

    /// <summary>
    /// Receives the listItemsOpt value of the decided slot.
    /// </summary>
    public delegate void DecideLuraDelegate(int opt);

    private DecideLuraDelegate decideDelegate;

    public void SetDecideLuraDelegate(DecideLuraDelegate decidedel)
    {
        decideDelegate = decidedel;
    }

    private void PressDecide()
    {
        // A negative index (no selection) falls back to slot 0, so the first slot's option is
        // sent.
        int idx = itemListItem.index;
        if(idx < 0)
            idx = 0;
        
        int opt = itemListItem.areaItemPanel.listItemsOpt[idx];
        // With no delegate registered, the decision is ignored.
        if (decideDelegate != null)
        {
            decideDelegate( opt );
        }
    }

    public int GetListIndex()
    {
        int listIndex = 0;

        // Example: currentPanelIndex 1 and selectButtonIndex 2 give 1 * 6 + 2 = 8.
        listIndex = circularManager.currentPanelIndex * FacilitiesIconNum + itemListItem.areaItemPanel.selectButtonIndex;

        return listIndex;
    }

    public void SetEnable(bool enable)
    {
        GUIUtility.EnableObject(this.gameObject, enable);
    }

    #region カーソル記録有り

    public override void InitCusrorRecord()
    {
        // Registers the backup and restore callbacks with the cursor record list; the middle
        // callback is left unset.
        this.cursorRecordList.InitCusrorRecord(this.BackupCursorOnList, null,this.RestoreCursorAndActiveFirstButtonOnList);
    }

    protected void RestoreCursorAndActiveFirstButtonOnList(int lastCursor)
    {
        // A negative lastCursor leaves the panel untouched. Otherwise that slot is selected and
        // becomes the first active button.
        if (lastCursor >= 0)
        {
            areaItemPanel.selectBtnIndex = lastCursor;
            areaItemPanel.SetFirstActiveRadioButton(areaItemPanel.selectBtnIndex);
            areaItemPanel.activeFirstButton = areaItemPanel.listItems[areaItemPanel.selectBtnIndex];
        }
    }

    #endregion
}
