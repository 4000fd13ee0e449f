/*
 * Lets the player choose who receives an item being passed: a party member or the party bag,
 * picked in a shared selector area, with a second list showing the receiver's items. Choosing a
 * receiver runs ActiveItemTargetChar, which reloads that receiver's item list, moves the arrow,
 * updates the name and description, and restores the button window. When the receiver is also the
 * giver, the passed item's own slot is disabled. The decide button's text and passType follow the
 * selected slot. Confirming turns off every item button's collider and signals the field tool that
 * the transfer is done.
 */
using UnityEngine;

[ExecuteInEditMode]
public class FieldToolCharaSelectWindow : ListWindowBase, IUICommonSpecification03, IPartyPlayerWithBagTargetSelector
{
    //選ばれた道具の添え字
    public int passPlayerIndex;
    //選ばれた道具の配列での添え字
    public int passCarryItemIndex;
    /// <summary>
    /// Starts as Pass after Init. SetDecideButton replaces it with the type ToolMethod gives for
    /// the current receiver and slot.
    /// </summary>
    public ToolMethod.ButtonPassType passType;

    //道具を渡す先の座標
    Transform[] listItemPos;
    
    //輸送を可能とした時移動させるオブジェクト
    GameObject targetListItem;

    //キャラとバッグを選ぶカーソル
    GameObject arrow;

    //カーソルの区画座標
    Transform[] arrowPosTransform; 

    //キャラ名
    UILabel nameLabel;

    //OKボタンの横に出る文字ラベル
    UILabel buttonText;

    //tool便利クラス
    ToolMethod toolMethod;




    /// <summary>
    /// Parameter window color control.
    /// </summary>
    private UICommonSpecification03 commonSpec03;

    public FieldToolCharaSelectWindow()
    {
    }


    /// <summary>
    /// Only DescLabel is used, as an index into the description child's textList.
    /// </summary>
    private enum DescIndex : int
    {
        DescLabel = 0,

    }

    /// <summary>
    /// All three are 0 because each indexes a different descTag list: tweenList, textList and
    /// setInvokeList.
    /// </summary>
    private enum DescTagIndex : int
    {
        MoveTween = 0,
        ButtonName = 0,
        InvokeButton = 0,
    }
    
    /// <summary>
    /// Names share values because they index different windowPrefabTag lists. Pos01 to Pos05 are
    /// entries 0 to 4 of positionList, which SetCursor indexes directly with the receiver index.
    /// </summary>
    private enum ListIndex : int
    {

        NameLabel = 0,      
        MoveTween = 0,     //一時的にボタンを引っ込めるとき使用
        ExWindowMoveTween = 1,
        Pos01 = 0,
        Pos02,
        Pos03,
        Pos04,
        Pos05,
        CursorObj = 0,
        ListItemMaskObj = 1,//外のバッグが輸送不可だった時に消すオブジェクト


        /// <summary>
        /// Indexes into prefabChildList: the description child and the child holding the movable
        /// item list.
        /// </summary>
        DescChild = 0,
        ListItemChild,

        /// <summary>
        /// AreaItemItem holds the receiver's items; AreaItemChar is the party member and bag
        /// selector area.
        /// </summary>
        AreaItemItem = 0,
        AreaItemChar = 1,

        ItemListCircular = 0//circularにある項目と対応
    }

    private enum ListItemChildIndex : int
    {

        TargetListItem=0,


    }

    public override void Init()
    {
        // Cleared so InitPartySelector always builds a new selector bound to this window's prefab
        // tag.
        this.partyPlayerWithBagTargetSelector = null;


        // Order matters here. The font spec and ToolMethod must exist before any selection
        // callback runs, the selector must exist before SetItemDesc calls GetToCharIndex, and
        // InitBagItemList must run before EnableBagItemList moves the list.
        this.InitFontColorByRate();
        this.CreateToolMethod();
        this.InitItemList(windowPrefabTag.circularList[(int)ListIndex.ItemListCircular],
                          new UIAreaItemPanelRadioButton[]{
                                                            windowPrefabTag.areaItemPanelList[(int)ListIndex.AreaItemItem]
                                                          });

        this.ChangeCurrentUIAreaItemPanel(windowPrefabTag.areaItemPanelList[(int)ListIndex.AreaItemItem], 0);

        // 項目じゃない領域をタッチしても、ボタンのフォーカスを解除しない.
        windowPrefabTag.areaItemPanelList[(int)ListIndex.AreaItemItem].onOutAreaTouchDeactiveOnOnceMode = false;


        InitDisplayTagIndex();
        InitPartySelector();
        InitDisplayObject();
        SetItemDesc();
        InitBagItemList();
        InitButtonText();
        InitButtonInvoke();

        // Reset after the setup calls, so the window always starts in the plain pass mode.
        passType = ToolMethod.ButtonPassType.Pass;
    }

    /// <summary>
    /// Clears the selector area and item list, loads the receiver through the same path a selector
    /// tap uses, then points the selector at charIndex.
    /// </summary>
    public override void ChangeList(int charIndex)
    {
        ResetPartySelectArea();

        itemListItem.Reset(true);

        ActiveItemTargetChar(charIndex);
        SetPartySelectAreaIndex(charIndex);

        SetItemDesc();

        InitSettingPassList();

        SettingItemPanelDefault();
    }

    public override void SetItemList(int charIndex)
    {
        // ボタンリストのリストの更新が行われると、選択ボタンの処理が無効になるので、Reset する.
        this.itemListItem.Reset(true);

        // A player index gets that member's item list; any other index is treated as the party
        // bag.
        if(GUIUtility.IsPlayerIndex(charIndex) == true)
        {
            // Moves the item list to positionList[1]; the bag branch uses positionList[0].
            EnableBagItemList(false);

            // パーティメンバーに対して道具を渡す.
            this.listPageData = utility.ApplyItemListForPass(charIndex, 12);

			ItemForPassListPage listPageConnector = new ItemForPassListPage ();
			listPageConnector.SetUIAreaItemPanelFromListPageData(itemListItem.areaItemPanel, this.listPageData, 0);

            // Passing to the giver: the passed item's own slot must not be offered.
            bool disableItemDisplay = false;
            if (passPlayerIndex == charIndex)
            {
                disableItemDisplay = true;
            }

			// With true, DisplayFromItem disables the passed item's slot; the parameter name does
			// not match this effect.
			DisplayFromItem(disableItemDisplay);

            int selIdx = GetSelectButtonIndex(disableItemDisplay);

            this.itemListItem.areaItemPanel.ResetNowTouchButtonFromOutside(true);
            // The touch button is cleared first so the new index replaces any earlier one.
            this.itemListItem.areaItemPanel.SetNowTouchButtonFromOutside(selIdx);
        
            // Colors the list fonts by the receiver's HP rate. The bag branch resets them to the
            // default.
            SetFontColorByRate(GUIUtility.GetRateByHP(charIndex));
        }
        else
        {
            // With false, DisplayFromItem leaves every slot as the connector set it.
            DisplayFromItem(false);

            EnableBagItemList(true);

            // パーティバッグに対して道具を渡す.
            this.listPageData = utility.ApplyPartyBagForPass(12);

			ItemForPassToBagListPage listPageConnector = new ItemForPassToBagListPage ();
			listPageConnector.SetUIAreaItemPanelFromListPageData(itemListItem.areaItemPanel, this.listPageData, 0);

            // The bag list always starts on its first slot.
            int selIdx = 0;
            this.itemListItem.areaItemPanel.ResetNowTouchButtonFromOutside(true);
            this.itemListItem.areaItemPanel.SetNowTouchButtonFromOutside(selIdx);

            ResetFontColorByRate();
        }

        // テストで UIAreaItemPanel を 1 ページにしているから、こっちも合わせる.
        circularManager.MoveBack(false);
    }

    /// <summary>
    /// 選択ボタンのインデックスを返す.
    /// [NOTICE] 本来は、UIAreaItemPanel 辺りへの実装が適当だと思われる
    /// 
    /// 可能であれば、選択したインデックスではないボタンを返す. 
    /// 
    /// パーティに道具を渡すのに、対象のキャラクタの道具を渡すことが無いから、そんな実装になった.
    /// 
    /// </summary>
    /// <param name="disableItemDisplay"></param>
    /// <returns></returns>
    private int GetSelectButtonIndex(bool disableItemDisplay)
    {
        // Only the first page is searched. An empty slot (item_no 0) is preferred over a filled
        // one (item_no above 0). Example: item numbers [5, 0, ...] with no skip give enable 0,
        // then disable 1, so 1 is returned. If the passed item sits at slot 0 and is skipped, 1 is
        // found directly. With no pages the result is 0.
        int selIdx = 0;

        int selIdxEnable = -1;
        int selIdxDisable = -1;

        if (this.listPageData.totalPageNum >= 1)
        {
            ListPageOne pageOne = GetListPageOne(0);
            if (pageOne.totalDataNum >= 1)
            {
                for (int index = 0; index < pageOne.dataPerPage; index++)
                {
                    // Skips the passed item's own slot only when the giver and receiver are the
                    // same.
                    if (disableItemDisplay && index == this.passCarryItemIndex)
                        continue;

                    ListDataOne data = pageOne.GetData(index);

                    // Because of the else-if, a slot counts toward only one of the two results,
                    // and negative item numbers count toward neither.
                    if (selIdxEnable < 0 && data.item_no > 0)
                        selIdxEnable = index;
                    else if (selIdxDisable < 0 && data.item_no == 0)
                        selIdxDisable = index;

                    if (selIdxDisable >= 0 && selIdxEnable >= 0)
                        break;
                }
            }
            else
            {
                // A page with no data still yields slot 0.
                selIdxDisable = 0;
            }
        }

        if (selIdxDisable >= 0)
        {
            selIdx = selIdxDisable;
        }
        else if (selIdxEnable >= 0)
        {
            selIdx = selIdxEnable;
        }

        return selIdx;
    }


    /// <summary>
    /// 道具を渡す先の説明文を変える
    /// </summary>
    private void SetItemDesc()
    {
        // Chooses one description for the item being passed, based on the receiver.
        CUserData userData = dq_main.SaveData.UserData;
        int charIndex = GetToCharIndex();

        // The item normally comes from the giver's carry slot. When passPlayerIndex is 4, it comes
        // from the field tool's selected common item instead.
        short itemID = GUIUtility.GetCarryItem(passPlayerIndex,passCarryItemIndex);
        if(passPlayerIndex == 4)
            itemID = (short)FieldTool.Get().commonItem.GetSelectedCarryItemID();

        PrefabChildTag childTag = windowPrefabTag.prefabChildList[(int)ListIndex.DescChild];
        CMessage descMsg = DescriptionMsg.AddLabel(childTag.textList[(int)DescIndex.DescLabel]);

        // nUnitID stays 0 when the receiver is not a party member.
        int nUnitID = 0;
        if(GUIUtility.IsPlayerIndex(charIndex))
            nUnitID = GUIUtility.GetUnitIDByOrder(charIndex);

        // Equippable items are checked in order: receiver index 4, already equipped by the
        // receiver, equippable by the receiver, not equippable. Any other result from
        // IsEnableEquipItem uses ItemPreciousPass.
        if (itemdata.IsEnableEquipItem(itemID) == 1)
        {
            if (charIndex == 4)
            {
                DescriptionMsg.ItemPass(descMsg, itemID);
            }
            else if (userData.CheckNowEquip(nUnitID, itemID) == 1)
            {
                DescriptionMsg.ItemPassEquip(descMsg, itemID, nUnitID);
            }
            else if (itemdata.CheckEquipItemChara(itemID, nUnitID) != 0)
            {
                DescriptionMsg.ItemPassCanEquip(descMsg, itemID, nUnitID);
            }
            else if (itemdata.CheckEquipItemChara(itemID, nUnitID) == 0)
            {
                DescriptionMsg.ItemPassCanNotEquip(descMsg, itemID);
            }
        }
        else
        {
            DescriptionMsg.ItemPreciousPass(descMsg, itemID);
        }
    }

    private void EnableBagItemList(bool sw)
    {
        // Both positions come from the ListItemChild prefab child, so InitBagItemList must have
        // run.
        if (sw)
        {
            targetListItem.transform.localPosition = listItemPos[0].localPosition;
        }
        else
        {
            targetListItem.transform.localPosition = listItemPos[1].localPosition;
        }
    }

    private void InitBagItemList()
    {
        // Caches the item list object and its two alternative positions.
        PrefabChildTag childTag = windowPrefabTag.prefabChildList[(int)ListIndex.ListItemChild];

        listItemPos = childTag.positionList;

        targetListItem = childTag.otherGameObjectList[(int)ListItemChildIndex.TargetListItem];
    }

    private void SetCursor(int index)
    {
        // index must be in range of positionList; the selector's receiver index is used as is.
        arrow.transform.localPosition = arrowPosTransform[index].localPosition;
    }

    private void SetName(int index)
    {
        // Any non-player index shows the FUKURO system string instead of a character name.
        if(GUIUtility.IsPlayerIndex(index))
            nameLabel.text = GUIUtility.GetNameByOrder(index);
        else
            nameLabel.text = GUIUtility.GetStringSystem(GUIUtility.GUIUtilityString.FUKURO);
            
    }

    private void InitDisplayObject()
    {
        arrow = windowPrefabTag.otherGameObjectList[(int)ListIndex.CursorObj];
        arrowPosTransform = windowPrefabTag.positionList;

        nameLabel = windowPrefabTag.textList[(int)ListIndex.NameLabel];
    }

    protected override void SetButtonStyle()
    {
        // Rebuilds the decide button for the receiver currently chosen in the selector.
        int charIndex = GetToCharIndex();
        SetDecideButton(charIndex);
    }

    private void InitButtonText()
    {
        // Without a descTag, buttonText stays null and SetDecideButton skips the text update.
        if (descTag != null)
        {
            buttonText = descTag.textList[(int)DescTagIndex.ButtonName];
        }
    }

    private void InitButtonInvoke()
    {
        if (descTag != null)
        {
            // The button is bound by method name string, so PressTargetItemOK must keep this name.
            UIButtonInvoke.SetInvokeParameter(descTag.setInvokeList[(int)DescTagIndex.InvokeButton], this, "PressTargetItemOK", 0f);
        }
    }

    /// <summary>
    /// Expects itemListItem.index to be a valid slot, because it indexes both listItemsOpt and
    /// listItemsIndex directly.
    /// </summary>
    private void SetDecideButton(int charIndex)
    {
        bool isBag = !GUIUtility.IsPlayerIndex(charIndex);
        int listItemIndex = itemListItem.index;

        bool isNoItem = (itemListItem.areaItemPanel.listItemsOpt[listItemIndex] == 0) ? true : false;

        if (buttonText != null)
        {
            // Bag receivers always get this message. A player receiver gets one of two others
            // depending on whether the selected slot's option is 0.
            int msgNo = 60305;
            if (!isBag)
            {
                if (isNoItem ) 
                {
                    msgNo = 60304;
                } 
                else 
                {
                    msgNo = 60306;
                }
            }
            SetActionButtonText(buttonText, msgNo);
        }
        int selButtonIndex = itemListItem.areaItemPanel.listItemsIndex[itemListItem.index];
        // passType is recomputed on every selection change, so it always matches the last selected
        // receiver and slot.
        this.passType = this.toolMethod.GetButtonPassType(charIndex, selButtonIndex);

        UIDebug.Log("Set:" + this.passType);
    }

    protected override void ActiveItemItem()
    {

        // Selecting an item slot only refreshes the decide button text and passType.
        SetButtonStyle();
    }


    protected override void TwiceTapItem()
    {
        // A double tap confirms at once, with no separate button press.
        PressTargetItemOK();
    }

    /// <summary>
    /// 渡す物のボタンだけは押せなくする
    /// </summary>
    private void DisplayFromItem(bool show)
    {
        // The slot is read before the check, so passCarryItemIndex must be a valid slot even when
        // nothing is disabled.
        UIRadioButton radioButton = itemListItem.areaItemPanel.listItems[passCarryItemIndex];

        //渡す物は押せない
        if (show)
        {
            itemListItem.areaItemPanel.ListItemEnable(passCarryItemIndex,false);
            // The slot is disabled both in the panel and on the radio button itself.
            radioButton.controlIsEnabled = false;
        }
        else
        {

        }
    }

    protected override void InitDisplayTagIndex()
    {
        if (descTag != null)
        {
            // Binds the tween only when a descTag exists.
            descButtonTweener = descTag.tweenList[(int)DescTagIndex.MoveTween];
        }
    }

    public override void ShowDescriptionWindow(bool show)
    {

    }


    /// <summary>
    /// インフォメーションウインドウを元に戻す。
    /// </summary>
    private void ResetDecideWindow()
    {
        // Run at the end of every receiver change, so the button window reappears after each
        // selection.
        ShowButtonsWindow(true);
    }

    public int GetToItemIndex()
    {
        return itemListItem.index;
    }

    public int GetToItemInsideIndex()
    {
        // Returns -1 when nothing is selected; otherwise returns the slot's listItemsIndex entry.
        int retIdx = -1;
		if (0 <= itemListItem.index) 
		{
			retIdx = itemListItem.areaItemPanel.listItemsIndex [itemListItem.index];
		}

        return retIdx;
    }

    public int GetToItemID()
    {
        int retIdx = -1;
		if (0 <= itemListItem.index) 
		{
			// Returns the selected slot's option value, or -1 when nothing is selected.
			retIdx = itemListItem.areaItemPanel.listItemsOpt [itemListItem.index];
		}

        return retIdx;
    }

   
    /// <summary>
    /// User take action.
    /// </summary>
    private void PressTargetItemOK()
    {
        // Turns off every item button's collider, skipping null buttons and colliders. Nothing in
        // this class turns them back on.
        for (int i = 0; i < areaItemPanel.listItems.Length; i++)
        {
            UIRadioButton button = areaItemPanel.listItems[i];
            if (button != null && button.collider != null)
            {
                button.collider.enabled = false;
            }
        }

        // Hands control back to the field tool, which reads the chosen receiver and slot through
        // this window's getters.
        FieldTool.Get().InvokeFieldTool(FieldMenuCommand.Sub.TransferDone);
    }

    #region ToolMethod

    private void CreateToolMethod()
    {
        // Creates the helper only once; later calls keep the same instance.
        if (this.toolMethod == null)
        {
            this.toolMethod = new ToolMethod();
        }
    }

    #endregion


    #region PartySelector

    private void InitPartySelector()
    {
        // Select changes run ActiveItemTargetChar and double taps run TwiceTapTargetChar. There is
        // no hold handler, and the selector keeps the field tool's pass cursor record.
        CreatePartyPlayerWithBagTargetSelector();
        InitPartySelectAreaItem(windowPrefabTag.areaItemPanelList[(int)ListIndex.AreaItemChar],
                                this,
                                new SelectCharacterSelector(ActiveItemTargetChar),
                                new DecideCharacterSelector(TwiceTapTargetChar),
                                null,
                                FieldTool.Get().recordLastPassCursor);
    }

    private void ActiveItemTargetChar(int charIndex)
    {
        // SetItemList runs first so that the list, cursor and description all use the new
        // receiver.
        SetItemList(charIndex);
        SetCursor(charIndex);
        SetName(charIndex);
        SetItemDesc();
        ResetDecideWindow();
    }

    private void TwiceTapTargetChar(int charIndex)
    {
        // Confirms regardless of which receiver was double-tapped.
        PressTargetItemOK();
    }

    #endregion


    #region IPartyPlayerWithBagTargetSelector

    /// <summary>
    /// パーティメンバーとパーティバッグを選択するのにパーティメンバーとダブる領域を使うのに事務処理で使うオブジェクト
    /// </summary>
    /// <value></value>
    public PartyPlayerWithBagTargetSelector partyPlayerWithBagTargetSelector {get;set;}

    public void CreatePartyPlayerWithBagTargetSelector()
    {
        // Creates the selector only when none exists, so repeat calls keep the current one.
        if (this.partyPlayerWithBagTargetSelector == null)
        {
            this.partyPlayerWithBagTargetSelector = new PartyPlayerWithBagTargetSelector(windowPrefabTag);
        }
    }
    
    public void DestroyPartyPlayerWithBagTargetSelector()
    {
        if (this.partyPlayerWithBagTargetSelector != null)
        {
            this.partyPlayerWithBagTargetSelector = null;
        }
    }
    
    /// <summary>
    /// パーティキャラクターとパーティバッグの切り替え領域のボタンを初期化
    /// </summary>
    /// <param name="areaitempanel">パーティ/袋選択領域オブジェクト</param>
    /// <param name="callTarget"></param>
    /// <param name="selectDlg">選択変更時のデリゲートハンドラ<SelectCharacterSelector></param>
    /// <param name="decideDlg">確定時のデリゲートハンドラ<DecideCharacterSelector></param>
    public void InitPartySelectAreaItem(UIAreaItemPanelRadioButton areaitempanel, 
                                         MonoBehaviour callTarget, 
                                         SelectCharacterSelector selectDlg, 
                                         DecideCharacterSelector decideDlg,
                                         OnHoldDelegate holdDlg,
                                         CursorRecordData crdat)
    {
        // The cursor record is applied after the area is initialized.
        this.partyPlayerWithBagTargetSelector.InitPartySelectAreaItem(areaitempanel, callTarget, selectDlg, decideDlg, holdDlg);

        this.partyPlayerWithBagTargetSelector.SetCursorRecordData(crdat);
    }
    
    /// <summary>
    /// パーティキャラクター・パーティバッグの選択時のコールバックメソッド ＆ キャラ選択ボタンの強調アニメーション
    /// </summary>
    public void ActiveItemChar()
    {
        this.partyPlayerWithBagTargetSelector.ActiveItemChar();
    }
    
    /// <summary>
    /// パーティキャラクター・パーティバッグのダブルタップ時のコールバックメソッド
    /// </summary>
    public void TwiceTapChar()
    {
        this.partyPlayerWithBagTargetSelector.TwiceTapChar();
    }
    
    /// <summary>
    /// パーティキャラクターの左右移動時のコールバックデリゲート初期化
    /// </summary>
    public void InitSettingPassList()
    {
    }
    
    
    public int GetToCharIndex()
    {
        // Needs the selector, which InitPartySelector creates during Init.
        return this.partyPlayerWithBagTargetSelector.GetToCharIndex();
    }
    /// <summary>
    /// パーティキャラクター・パーティバッグから出る項目（柱オブジェクトの項目）のボタンを初期化
    /// </summary>
    /// <param name="nowTouchButtonInfoClearFlag">ボタンの値を初期化するか</param>
    public void ResetPartySelectArea(bool nowTouchButtonInfoClearFlag = true)
    {
        this.partyPlayerWithBagTargetSelector.ResetPartySelectArea(nowTouchButtonInfoClearFlag);
    }
    
    /// <summary>
    /// 選択中のキャラクターの位置の切り替え
    /// </summary>
    /// <param name="index">キャラクター位置ID　AreaItemCharのスクリプトで更新する</param>
    public void SetPartySelectAreaIndex(int index)
    {
        this.partyPlayerWithBagTargetSelector.SetPartySelectAreaIndex(index);

        // Moves the selector's touched button as well as its index.
        this.partyPlayerWithBagTargetSelector.SetPartySelectAreaNowTouchButton(index);
    }

    /// <summary>
    /// パーティキャラクターとパーティバッグの切り替えボタンに何もしないようにする
    /// </summary>
    /// <param name="sw"></param>
    public void EnablePartySelectHoldDelegate(bool sw)
    {
        this.partyPlayerWithBagTargetSelector.EnableHoldDelegate(sw);
    }

    #endregion


    /// <summary>
    /// 渡す相手を一度タップしたときの処理を設定する(null で解除)
    /// </summary>
    public void SetOnTriggerOnceTapAction(UIAreaItemPanelRadioButton.OnActiveDelegate dlg)
    {
        // Sets the handler on the receiver selector panel, not on the item list.
        windowPrefabTag.areaItemPanelList[(int)ListIndex.AreaItemChar].SetOnceTapDelegate(dlg);
    }


    #region IUICommonSpecification03

    /// <summary>
    /// Must run before SetFontColorByRate, which uses commonSpec03 without a null check; Init calls
    /// it first.
    /// </summary>
    public void InitFontColorByRate()
    {
        this.commonSpec03 = new UICommonSpecification03();
    }

    /// <summary>
    /// HP の割合でフォント色を変える.
    /// </summary>
    public void SetFontColorByRate(float rate)
    {
        // Does nothing when there is no current panel. Otherwise the spec is pointed at the
        // current panel on each call.
        if (this.areaItemPanel != null)
        {
            this.commonSpec03.SetTarget(this.areaItemPanel);
            this.commonSpec03.SetFontColorByRate(rate);
        }
    }

    /// <summary>
    /// レート色のフォント色を標準に戻す.
    /// </summary>
    public void ResetFontColorByRate()
    {
        // Applies the shared default rate, which restores the standard font color.
        this.SetFontColorByRate(NGUIGlobalSetting.HP_RATE_DEFAULT);
    }

    #endregion
}
