/*
 * Spell list window for one party member in the field menu. Init loads four cursor records, wires
 * two list pages, the target selector and the use button, then shows the member named by the state
 * flow's selected tab. SetItemList rebuilds the pages, checks or decides the stored cursor and
 * restarts the circular list. Activating an item refreshes the description and enables the use
 * button from the spell's useable flag and the caster's HP. A double tap or the use button stores
 * caster and spell on the FieldMagic state flow and sends ToUseMagic.
 */
using UnityEngine;

[ExecuteInEditMode]
public class FieldMagicTopWindow : ListPartySelectWindowBase{
	/// <summary>
	/// Party slot whose spells are shown; it indexes recordLastCursor and stays -1 until
	/// SetItemList runs.
	/// </summary>
	private int targetPlayerIndex;

	/// <summary>
	/// Becomes true once an item has been activated; ChangeList restores the previous selection
	/// only after that.
	/// </summary>
	private bool mIsListFirstActive = false;

	public const int TYPE_MAGIC_ONEPERSON = 1977;
	/// <summary>
	/// One cursor record per party slot, 0 to 3.
	/// </summary>
	private CursorRecordData[] recordLastCursor;

	/// <summary>
	/// Values repeat because each group indexes a different list on the prefab tag.
	/// </summary>
	private enum ListIndex {
		ItemListCircular = 0, // ITEMLIST
		AreaPanel6x1Page1 = 0, // areaPanel参照用
		AreaPanel6x1Page2 = 1, // areaPanel参照用
		AreaItemPartyTarget = 2, // areaPanel参照用
		ListItemChild = 0,  // ListItems参照用

		EmptyLabel = 0, // EmptyMessage参照用
		WHLabel = 1, // WhatLabel参照用
		Label2 = 2, // Label2参照用
		Label3 = 3, // Label3参照用
		
		MoveTween = 0, // MoveTween参照用
		WhatMoveTween = 1, // WhatMove参照用
		WhoMoveTween = 2, // WhoMove参照用
		WhichMoveTween = 3, // WhichMove参照用
	}
	private enum DescIndex {
		DescLabel = 0, // WhatLabel参照用
		BtnLabel = 1, // Label2参照用

		MoveTween = 0, // MoveTween参照用
		MoveButtons = 1, // WhoMove参照用
		DecideButtonInvoke = 0, // WhichMove参照用
	}

	public override void Init(){
		targetPlayerIndex = -1;
		mIsListFirstActive = false;

		InitCusrorRecord();
		recordLastCursor = new CursorRecordData[4];
		CursorRecordData tmp = null;
		// Party slots 0 to 3 take records from buffer slots 5 to 8 and are re-stamped with the
		// slot and TYPE_MAGIC_ONEPERSON; a null from the buffer leaves that slot unset.
		for (int i = 0; i < 4; i++) {
			tmp = FieldMenuCursorRecordBuffer.Get().GetCursorRecordData(i + 5);
			if (tmp != null) {
				recordLastCursor[i] = tmp;
				recordLastCursor[i].id = i;
				recordLastCursor[i].type = TYPE_MAGIC_ONEPERSON;
			}
		}

		InitItemList(windowPrefabTag.circularList[(int)ListIndex.ItemListCircular], new UIAreaItemPanelRadioButton[] { windowPrefabTag.areaItemPanelList[(int)ListIndex.AreaPanel6x1Page1], windowPrefabTag.areaItemPanelList[(int)ListIndex.AreaPanel6x1Page2] });
		// The first page panel starts as the current panel.
		ChangeCurrentUIAreaItemPanel(windowPrefabTag.areaItemPanelList[(int)ListIndex.AreaPanel6x1Page1], (int)ListIndex.ListItemChild);
		InitDisplayTagIndex();

		circularManager.SetPhysicalPageNum(1);

		SetItemList(StateFlowBaseTemplate<FieldMagic, FieldMagicStatus>.Get().selectedTab);

		// 使用対象プレイヤー選択
		CreatePartyPlayerTargetSelector();
		// The target button on the first prefab child calls ToUseMagicWithSide on the FieldMagic
		// state flow.
		partyPlayerTargetSelector.SetUseTargetButton(windowPrefabTag.prefabChildList[0], this, StateFlowBaseTemplate<FieldMagic, FieldMagicStatus>.Get(), "ToUseMagicWithSide");

		SetActionButtonText(descTag.textList[(int)DescIndex.BtnLabel], 60300);
		// The use button calls PressUse, which goes through the same checks as a double tap.
		UIButtonInvoke.SetInvokeParameter(descTag.setInvokeList[0], this, "PressUse", 0);
	}
	protected override void BeforeSetLabelTextAuto()
	{
		base.BeforeSetLabelTextAuto();

		// The empty-list label starts as a single space before the automatic label text is
		// applied.
		SetTagString(windowPrefabTag.textList[(int)ListIndex.EmptyLabel], 0, " ", false);
	}
	public override void ChangeList(int charIndex)
	{
		SetItemList(charIndex);

		if(mIsListFirstActive){
			// カーソルとボタンの状態を復元
			RestoreLastIndex(areaItemPanel.selectBtnIndex);
		}
	}

	public override void SetItemList(int charIndex){

		targetPlayerIndex = charIndex;
		// Selects this member's record before the cursor is read further down.
		SetCursorRecordData(recordLastCursor[targetPlayerIndex]);

		// The returned page count sets the circular manager's logical page number.
		listPageData = utility.ApplyMagicSpellList(ListUtility.MagicListType.Field, targetPlayerIndex, 12);

		if (circularManager != null) {
			circularManager.SetLogicalPageNum(listPageData.totalPageNum);
			circularManager.ResetPageManager(true, true);
		}

		MagicSpellNoTouchEmptyListPage page = new MagicSpellNoTouchEmptyListPage();
		page.SetPlayerMagicList(charIndex, null);

		CursorRecordData cursorData = GetLastCursorRecordData();
		// A record that was never set gets a starting position; a stored one is checked, and a
		// nonzero result means it no longer fits the list.
		if (!cursorData.IsSet()) {
			page.DecideInitialCursorPosition(listPageData, cursorData);
			cursorData.Dump();
		}
		else {
			int result = page.CheckCursorPosition(listPageData, cursorData);
			if (result != 0) {
				UIDebug.Log("CusorData is invald.");
				cursorData.Dump();
				// 0, 0に戻す
				if(!page.CorrectCursorPosition(result, listPageData, cursorData)) {
					cursorData.Reset();
				}
				cursorData.Dump();
			}
		}

		// The panel is filled from the page kept in the record, and SetNoSpellPage handles a page
		// without spells.
		page.SetUIAreaItemPanelFromListPageData(itemListItem.areaItemPanel, listPageData, cursorData.GetPage(), new AbstractGetSetListPage.SetBlankPage(SetNoSpellPage));
		RestoreCursor(cursorData.GetCursor());

		if (circularManager != null) {
			circularManager.SetPageNum();
		}

		if (circularManager != null) {
			circularManager.RestartInitialPanel();
		}
	}
	// 呪文を覚えていない時の処理
	private void SetNoSpellPage(bool sw, int pageNo)
	{
		// With sw true, the label shows the member's name colored by HP and the panel's touch info
		// is cleared; with false, the label is emptied.
		if(sw) {
			// 名前の設定
			SetTagString(windowPrefabTag.textList[(int)ListIndex.EmptyLabel], 0, GUIUtility.GetNameByOrder(targetPlayerIndex), true);
			// 設定した名前をHP割合に応じて色分けする
			Color nameColor = GUIUtility.GetHPColor(GUIUtility.GetUnitIDByOrder(targetPlayerIndex));
			windowPrefabTag.textList[(int)ListIndex.EmptyLabel].color = nameColor;
			// イベントを受け付けない。
			itemListItem.areaItemPanel.ClearTouchInfo();
		}
		else {
			windowPrefabTag.textList[(int)ListIndex.EmptyLabel].text = string.Empty;
		}
	}

	/// <summary>
	/// Reads the spell under the current panel and selected button; the caster must also have HP
	/// above 0, so at HP 0 the button is off even for a useable spell.
	/// </summary>
	protected override void SetButtonStyle(){
		int circularIndex = circularManager.currentPanelIndex;
		int itemIndex = areaItemPanel.selectBtnIndex;
		// コマンドを取得。
		ListMagicSpellOne spell = GetListDataOne(circularIndex, itemIndex) as ListMagicSpellOne;
		// 行動選択可能
		bool useable = spell.useable;
		// 使用者が死んでいる場合
		if(dq_main.SaveData.UserData.GetHp(GUIUtility.GetUnitIDByOrder(targetPlayerIndex), GETUSER_PARAM.GETUSER_PARAM_NOW) <= 0) {
			useable = false;
		}
		EnableButton(useable);
	}
	public void EnableButton()
	{
		SetButtonStyle();
	}
	public void EnableButton(bool enable){
		// 「つかう」ボタン
		GameObject button = (itemListItem.descTag.setInvokeList[(int)DescIndex.DecideButtonInvoke].gameObject);
		GUIUtility.EnableObject(button, enable);
	}
	private bool IsButtonEnable()
	{
		// The collider's enabled flag is read as the use button's state.
		GameObject button = (itemListItem.descTag.setInvokeList[(int)DescIndex.DecideButtonInvoke].gameObject);
		return button.collider.enabled;
	}

	protected override void ActiveItemItem(){
		UIDebug.Log("FieldMagic ActiveItemItem");
		base.ActiveItemItem();
		// From now on ChangeList restores the cursor when the member changes.
		mIsListFirstActive = true;
		StateFlowBaseTemplate<FieldMagic, FieldMagicStatus>.Get().SettingActiveListTouch();

		SetDescriptionMagic();
	}
	/// <summary>
	/// The cost comes from MagicSpellUtility.GetUseMp on the action's base MP. A cost of 5 with 4
	/// MP shows the not-enough text; with 5 MP it shows the normal spell text.
	/// </summary>
	private void SetDescriptionMagic(UILabel label)
	{
		ACTION_LIST_E commandNo = (ACTION_LIST_E)itemListItem.areaItemPanel.listItemsOpt[itemListItem.index];
		ACTION_DATA actionData = btl_act.bactGetActionData(commandNo);
		CUserData userData = dq_main.SaveData.UserData;
		int unitId = GUIUtility.GetUnitIDByOrder(targetPlayerIndex);

		int useMp = MagicSpellUtility.GetUseMp(unitId, actionData.usedMP);
		bool lackMp = (useMp > userData.GetMp(unitId, GETUSER_PARAM.GETUSER_PARAM_NOW));
		CMessage message = DescriptionMsg.AddLabel(label);
		if(lackMp) {
			DescriptionMsg.SpellMpNotEnough(message, commandNo, unitId);
		}
		else {
			DescriptionMsg.Spell(message, commandNo, unitId);
		}
	}

	protected override void TwiceTapItem(){
		// Caster and spell are stored on the state flow before ToUseMagic is sent, so the receiver
		// can read them.
		if(itemListItem.IsValidSelect() && IsButtonEnable()) {
			StateFlowBaseTemplate<FieldMagic, FieldMagicStatus>.Get().playerUsingMagic = targetPlayerIndex;
			StateFlowBaseTemplate<FieldMagic, FieldMagicStatus>.Get().useMagicId = (ACTION_LIST_E)itemListItem.areaItemPanel.listItemsOpt[itemListItem.index];
            StateFlowBaseTemplate<FieldMagic, FieldMagicStatus>.Get().SendMessage("ToUseMagic");
        }
	}

	protected override void InitDisplayTagIndex()
	{
		// Each tween index maps to its own slot in the ListIndex group.
		whatTweenIndex =	(int)ListIndex.WhatMoveTween;
		whoTweenIndex =		(int)ListIndex.WhoMoveTween;
		whichTweenIndex =	(int)ListIndex.WhichMoveTween;
		descButtonTweener =	descTag.tweenList[(int)DescIndex.MoveButtons];
	}

	public override void SettingItemPanelDefault()
	{
		// どれを
		ShowWhat(true);
		// どうする
		ShowHow(false);
		// だれに
		ShowWho(false);
		// 説明
		ShowDescriptionWindow(false);
		// キャラクタ枠
		ShowCharacterWindow(false);
		// 行動ボタン枠
		ShowButtonsWindow(false);
	}

	public void SetDescriptionMagic()
	{
		SetDescriptionMagic(descriptionText);
		// Also hands this method to the FieldTool party selector, when one exists, so it can
		// redraw the description.
		if(StateFlowBaseTemplate<FieldTool, FieldToolStatus>.Get().partySelect != null) {
			StateFlowBaseTemplate<FieldTool, FieldToolStatus>.Get().partySelect.DescriptionSetMethod = SetDescriptionMagic;
		}
	}
	private void ActivateTargetPlayerInvoke()
	{
		if(partyPlayerTargetSelector != null) {
			partyPlayerTargetSelector.ActivateTargetPlayerInvoke();
		}
	}
	private void TwiceTapTargetPlayerInvoke()
	{
		if(partyPlayerTargetSelector != null) {
			partyPlayerTargetSelector.TwiceTapTargetPlayerInvoke();
		}
	}
	private void PressUse()
	{
		TwiceTapItem();
	}
	private void PressInvalidUse()
	{
		UIDebug.Log("PressInvalidUse");
	}

	public int GetLastIndex()
	{
		int result = -1;
		// -1 means there is no panel to read.
		if(itemListItem.areaItemPanel != null) {
			result = itemListItem.areaItemPanel.selectBtnIndex;
		}
		return result;
	}
	public void RestoreLastIndex(int lastIndex)
	{
		// Nothing is restored for -1 or for an empty list. Otherwise the item is re-activated, the
		// radio button set and the held-button state rebuilt.
		if(lastIndex != -1 && listPageData.totalPageNum > 0) {
			itemListItem.areaItemPanel.selectBtnIndex = lastIndex;
			ActiveItemItem();
			itemListItem.areaItemPanel.SetFirstActiveRadioButton(itemListItem.areaItemPanel.selectBtnIndex);
			// おしっぱボタンの復元
			areaItemPanel.SetNowTouchButtonFromOutside(areaItemPanel.selectBtnIndex);
		}
	}

	// enable:このWindowを有効にするか
	// onlyCollider:有効化するとき「true」なら「外部から押せるか」「内部から押せるか」切り替える
	public void SetEnable(bool enable, bool onlyCollider = false)
	{
		// With onlyCollider, only colliders are toggled and the object stays visible.
		if(!onlyCollider) {
            GUIUtility.EnableObject(this.gameObject, enable);
		}
		else {
			GUIUtility.EnableObjectCollider(this.gameObject, enable);
		}
		// On enabling, every tagged list button whose first-page entry has item_no NONE is
		// disabled; if the page is missing, all tagged buttons are disabled. Buttons without a
		// ListItemTag are left as they are.
		if(enable) {
			ListPageOne page = GetListPageOne((int)ListIndex.AreaPanel6x1Page1);
			UIRadioButton[] checkList = areaItemPanel.listItems;
			ListItemTag listItemTag = null;
			for(int j = 0 ; j < areaItemPanel.listItems.Length ; j++) {
				listItemTag = checkList[j].gameObject.GetComponent<ListItemTag>();
				if(listItemTag != null) {
					if(page != null) {
						ListMagicSpellOne data = page.GetData(j) as ListMagicSpellOne;
						ACTION_LIST_E commandNo = (ACTION_LIST_E)data.item_no;
						if(commandNo == ACTION_LIST_E.NONE) {
							areaItemPanel.ListItemEnable(j, false);
						}
					}
					else {
						areaItemPanel.ListItemEnable(j, false);
					}
				}
			}
		}
	}
}
