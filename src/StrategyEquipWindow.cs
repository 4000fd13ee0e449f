/*
 * Runs an equipment picker for one party member. Init reads saved cursor positions for four
 * members by five item types, builds the two-panel circular list, the no-item button and the
 * description buttons, and hooks both page-turn directions to one repaint method. SetItemList
 * loads the equipable items for the chosen member and item type, checks the remembered cursor
 * against them and paints the page it points to. ChangeList then shows either the description and
 * action buttons or the no-item button. Text and icons are tinted by the member's HP rate, and the
 * equip, remove and skip buttons send a command to the StrategyEquip state flow.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class StrategyEquipWindow : ListWindowBase, IUICommonSpecification03
{
	/// <summary>
	/// Values restart at 0 in several groups, so Btn1Label, MoveTween and InvokeBtn1 all equal 0;
	/// each group is a separate index set sharing the same integers.
	/// </summary>
	private enum DescIndex
	{
		Btn1Label,
		Btn2LeftLabel,
		Btn2RightLabel,
		BtnN,
		DescLabel,
		BtnN2,
		MoveTween = 0,
		MoveButtons,
		MoveBtn1,
		MoveBtn2,
		InvokeBtn1 = 0,
		InvokeBtn2L,
		InvokeBtn2R
	}

	/// <summary>
	/// Same pattern as DescIndex: EmptyLabel, MoveTween, BtnBackInvoke, NextBackObj, Child01,
	/// AreaItemPanel01 and ItemListCircular all equal 0.
	/// </summary>
	private enum ListIndex
	{
		EmptyLabel,
		NoItemButtonLabel,
		MoveTween = 0,
		NoItemButtonMoveTween,
		BtnBackInvoke = 0,
		BtnNextInvoke,
		NoItemButtonInvoke,
		NextBackObj = 0,
		Child01 = 0,
		Child02,
		Child03,
		Child04,
		Child05,
		AreaItemPanel01 = 0,
		AreaItemPanel02,
		ItemListCircular = 0
	}

	/// <summary>
	/// Init stamps this value into the type field of every cursor record it loads.
	/// </summary>
	public const int TYPE_STRATEGYEQUIP_ONEPERSON = 1931;

	/// <summary>
	/// Stored by SetItemList even when it is not a valid player index.
	/// </summary>
	private int targetPlayerIndex;

	/// <summary>
	/// Weapon after Init; SetItemList lists whatever type SetEquipItemType last stored.
	/// </summary>
	private EQUIP_ITEM targetItemType;

	/// <summary>
	/// Indexed as [member 0..3, item type 0..4]; cells stay null where the buffer returned null.
	/// </summary>
	private CursorRecordData[,] recordLastCursor;

	/// <summary>
	/// One base record id per member; Init adds the item type number to reach that member's five
	/// records.
	/// </summary>
	private readonly FieldMenuCursorRecordBuffer.CursorData[] equipmentPTBL;

	private ToolMethod toolMethod;

	/// <summary>
	/// One message offset per item type, turned into a message id by GetMsgIDEquipmentIsEmpty.
	/// </summary>
	private readonly int[] noEquipmentTypeMsgIDTBL;

	private int[,,] toolBtnSettingIndex;

	private UICommonSpecification03 commonSpec03;

	public bool isPageNoItem
	{
		get;
		protected set;
	}

	public StrategyEquipWindow()
	{
		equipmentPTBL = new FieldMenuCursorRecordBuffer.CursorData[]
		{
			FieldMenuCursorRecordBuffer.CursorData.EquipmentP1WEAPON,
			FieldMenuCursorRecordBuffer.CursorData.EquipmentP2WEAPON,
			FieldMenuCursorRecordBuffer.CursorData.EquipmentP3WEAPON,
			FieldMenuCursorRecordBuffer.CursorData.EquipmentP4WEAPON
		};
		noEquipmentTypeMsgIDTBL = new int[]
		{
			693,
			694,
			695,
			696,
			697
		};
		// Only cells [2,0,*] hold 1 and cells [2,1,*] hold 2; the other 14 of the 18 cells stay 0
		// because new int arrays start zeroed.
		int[,,] array = new int[3, 3, 2];
		array[2, 0, 0] = 1;
		array[2, 0, 1] = 1;
		array[2, 1, 0] = 2;
		array[2, 1, 1] = 2;
		toolBtnSettingIndex = array;
	}

	public override void Init()
	{
		// Cursor record delegates are registered before any record is read or restored.
		InitCusrorRecord();
		recordLastCursor = new CursorRecordData[4, 5];
		for (int i = 0; i < 4; i++)
		{
			CursorRecordData cursorRecordData = null;
			for (int j = 0; j < 5; j++)
			{
				// The id is the member's base id plus the type number, e.g. member 1 with type 3
				// reads EquipmentP2WEAPON + 3.
				cursorRecordData = FieldMenuCursorRecordBuffer.Get().GetCursorRecordData((int)(j + equipmentPTBL[i]));
				if (cursorRecordData != null)
				{
					this.recordLastCursor[i, j] = cursorRecordData;
					this.recordLastCursor[i, j].id = j;
					this.recordLastCursor[i, j].type = 1931;
				}
			}
		}
		isPageNoItem = false;
		targetItemType = EQUIP_ITEM.EQUIP_ITEM_WEAPON;
		EnableActionCommandHistroy(true, FieldMenuCursorRecordBuffer.Get().GetCursorRecordData(43));
		InitFontColorByRate();
		CreateToolMethod();
		InitItemList(windowPrefabTag.circularList[0], new UIAreaItemPanelRadioButton[]
		{
			windowPrefabTag.areaItemPanelList[0],
			windowPrefabTag.areaItemPanelList[1]
		});
		// The first physical panel is made current before any page is painted.
		ChangeCurrentUIAreaItemPanel(windowPrefabTag.areaItemPanelList[0], 4);
		InitDisplayTagIndex();
		InitNoItemButtonWindow();
		SetButtonSettingTargetList(descTag.textList, descTag.setInvokeList);
		// Both directions repaint through one method, which receives the physical panel and the
		// logical page to show.
		circularManager.SetDelegateWhenMoveBack(new WhenChangePage(SetCharacterEquipableItemListPageOne));
		circularManager.SetDelegateWhenMoveForward(new WhenChangePage(SetCharacterEquipableItemListPageOne));
	}

	private void CreateToolMethod()
	{
		if (toolMethod == null)
		{
			toolMethod = new ToolMethod();
		}
	}

	// 装備中のアイテム一覧
	public ListPageData GetEquipmentListPageData()
	{
		return (utility != null) ? utility.ApplyCharacterEquipmentList(targetPlayerIndex) : null;
	}

	// 選んでいるアイテムの持ち物内の番号(無ければ -1)
	public int GetSelectedItemInsideIndex()
	{
		return (areaItemPanel != null && areaItemPanel.selectBtnIndex >= 0) ? areaItemPanel.listItemsIndex[areaItemPanel.selectBtnIndex] : -1;
	}

	public void SetEquipmentItemList(int charIndex)
	{
		// Returns with nothing changed when the window control has no page data.
		ListPageData equipmentListPageData = StateFlowBaseTemplate<StrategyEquip, StrategyEquipStatus>.Get().windowControl.GetEquipmentListPageData();
		if (equipmentListPageData == null)
		{
			return;
		}
		CharacterEquipmentList characterEquipmentList = new CharacterEquipmentList();
		characterEquipmentList.SetTacticsEquipmentFromListPageData(windowPrefabTag.prefabChildList, equipmentListPageData, 0);
	}

	/// <summary>
	/// Tints the item name, separator label and icon of one child; a null child is skipped, but
	/// index must lie within prefabChildList.
	/// </summary>
	public void SetColorEquipmentItemName(int index, Color col)
	{
		PrefabChildTag prefabChildTag = windowPrefabTag.prefabChildList[index];
		if (prefabChildTag != null)
		{
			UILabel itemNameUILabel = CharacterEquipmentList.GetItemNameUILabel(prefabChildTag);
			itemNameUILabel.color = col;
			UILabel semicolonUILabel = CharacterEquipmentList.GetSemicolonUILabel(prefabChildTag);
			semicolonUILabel.color = col;
			UISprite itemIconUISprite = CharacterEquipmentList.GetItemIconUISprite(prefabChildTag);
			itemIconUISprite.color = col;
		}
	}

	/// <summary>
	/// Applies the same tint to every non-null child.
	/// </summary>
	public void SetColorEquipmentItemName(Color col)
	{
		for (int i = 0; i < windowPrefabTag.prefabChildList.Length; i++)
		{
			PrefabChildTag prefabChildTag = windowPrefabTag.prefabChildList[i];
			if (prefabChildTag != null)
			{
				UILabel itemNameUILabel = CharacterEquipmentList.GetItemNameUILabel(prefabChildTag);
				itemNameUILabel.color = col;
				UILabel semicolonUILabel = CharacterEquipmentList.GetSemicolonUILabel(prefabChildTag);
				semicolonUILabel.color = col;
				UISprite itemIconUISprite = CharacterEquipmentList.GetItemIconUISprite(prefabChildTag);
				itemIconUISprite.color = col;
			}
		}
	}

	public void SetEquipItemType(EQUIP_ITEM type)
	{
		targetItemType = type;
	}

	/// <summary>
	/// SetItemList sets isPageNoItem first, so the view chosen here matches the page just painted;
	/// an empty page also clears the description and resets all item colors.
	/// </summary>
	public override void ChangeList(int charIndex)
	{
		SetItemList(charIndex);
		if (!isPageNoItem)
		{
			SettingItemPanelDefault();
			ShowDescriptionWindow(true);
			ShowButtonsWindow(true);
			ShowNoItemButtonWindow(false);
		}
		else
		{
			descriptionText.text = string.Empty;
			SettingItemPanelDefault();
			ShowDescriptionWindow(false);
			ShowButtonsWindow(false);
			ShowNoItemButtonWindow(true);
			areaItemPanel.SetAllFalseColor();
		}
	}

	/// <summary>
	/// Does nothing further unless charIndex is a valid player index, in which case the screen
	/// keeps its old page.
	/// </summary>
	public override void SetItemList(int charIndex)
	{
		targetPlayerIndex = charIndex;
		if (GUIUtility.IsPlayerIndex(targetPlayerIndex))
		{
			// Selects the remembered record for this member and item type before the page data is
			// built.
			SetCursorRecordData(this.recordLastCursor[targetPlayerIndex, (int)targetItemType]);
			listPageData = utility.ApplyCharacterEquipableItemList(targetPlayerIndex, (int)targetItemType);
			// The page counter needs the total before it is reset and numbered.
			circularManager.SetLogicalPageNum(listPageData.totalPageNum);
			circularManager.ResetPageManager(true, true);
			circularManager.InitPageNum(null, PageCounter.PageNumberDisp.Auto, null, null);
			CharacterEquipableItemNoTouchEmptyListPage characterEquipableItemNoTouchEmptyListPage = new CharacterEquipableItemNoTouchEmptyListPage();
			CursorRecordData lastCursorRecordData = GetLastCursorRecordData();
			// A record that was never set gets an initial position taken from the page data. A set
			// record is checked instead: a nonzero check result goes to CorrectCursorPosition, and
			// Reset is the fallback when the correction fails.
			if (!lastCursorRecordData.IsSet())
			{
				characterEquipableItemNoTouchEmptyListPage.DecideInitialCursorPosition(listPageData, lastCursorRecordData);
				lastCursorRecordData.Dump();
			}
			else
			{
				int num = characterEquipableItemNoTouchEmptyListPage.CheckCursorPosition(listPageData, lastCursorRecordData);
				if (num != 0)
				{
					UIDebug.Log("CusorData is invald.");
					lastCursorRecordData.Dump();
					if (!characterEquipableItemNoTouchEmptyListPage.CorrectCursorPosition(num, listPageData, lastCursorRecordData))
					{
						lastCursorRecordData.Reset();
					}
					lastCursorRecordData.Dump();
				}
			}
			ChangeCurrentUIAreaItemPanel(windowPrefabTag.areaItemPanelList[0], 4);
			itemListItem.SetUIAreaItemPanel(windowPrefabTag.areaItemPanelList[0], 0);
			// Paints the page the record points to; the result says whether that page is empty,
			// and SetNoItemPage is called back to show or clear the empty message.
			isPageNoItem = characterEquipableItemNoTouchEmptyListPage.SetUIAreaItemPanelFromListPageData(itemListItem.areaItemPanel, listPageData, lastCursorRecordData.GetPage(), new AbstractGetSetListPage.SetBlankPage(SetNoItemPage));
			// The cursor is restored only after the panel holds the page's items.
			RestoreCursor(lastCursorRecordData.GetCursor());
			circularManager.SetPageNum();
			// The button style and the description both read the restored selection, so they must
			// follow RestoreCursor.
			SetButtonStyle();
			SetDescriptionItemHave(descriptionText);
			SetFontColorByRate(GUIUtility.GetRateByHP(targetPlayerIndex));
			// The circular list restarts at physical panel 0 showing the record's logical page.
			circularManager.RestartInitialPanel(circularManager.GetCircularPage(0), lastCursorRecordData.GetPage());
		}
	}

	/// <summary>
	/// When sw is true, writes the empty-list message for the current item type in the HP-rate
	/// color and clears touch info; when false, blanks the label.
	/// </summary>
	private void SetNoItemPage(bool sw, int pageNo)
	{
		UILabel uILabel = windowPrefabTag.textList[0];
		if (sw)
		{
			float rateByHP = GUIUtility.GetRateByHP(targetPlayerIndex);
			Color fontColorByHpRate = NGUIGlobalSetting.GetFontColorByHpRate(rateByHP);
			uILabel.color = fontColorByHpRate;
			int num = GetMsgIDEquipmentIsEmpty((int)targetItemType);
			LabelMsgDic.SetText(uILabel, num);
			itemListItem.areaItemPanel.ClearTouchInfo();
		}
		else
		{
			uILabel.text = string.Empty;
		}
	}

	/// <summary>
	/// Adds 61000 to the table entry, e.g. type 0 gives 61000 + 693 = 61693; a type outside 0 to 4
	/// throws IndexOutOfRangeException.
	/// </summary>
	protected int GetMsgIDEquipmentIsEmpty(int type)
	{
		int num = type;
		return 61000 + noEquipmentTypeMsgIDTBL[num];
	}

	protected override void ActiveItemItem()
	{
		base.ActiveItemItem();
		SetDescriptionItemHave(descriptionText);
	}

	/// <summary>
	/// Skips when no item is selected. Otherwise looks up the carried item in the selected slot and
	/// writes one of four descriptions: already equipped by this unit, equipable by it, not
	/// equipable by it, or precious when IsEnableEquipItem is not 1. The unit id stays 0 when
	/// targetPlayerIndex is not a player index.
	/// </summary>
	private void SetDescriptionItemHave(UILabel label)
	{
		if (areaItemPanel.selectBtnIndex < 0)
		{
			return;
		}
		short playerCarryItem = GUIUtility.GetPlayerCarryItem(targetPlayerIndex, areaItemPanel.listItemsIndex[areaItemPanel.selectBtnIndex]);
		CUserData userData = dq_main.SaveData.UserData;
		CMessage cMessage = DescriptionMsg.AddLabel(label);
		int num = 0;
		if (GUIUtility.IsPlayerIndex(targetPlayerIndex))
		{
			num = GUIUtility.GetUnitIDByOrder(targetPlayerIndex);
		}
		if (itemdata.IsEnableEquipItem(playerCarryItem) == 1)
		{
			if (userData.CheckNowEquip(num, playerCarryItem) == 1)
			{
				DescriptionMsg.ItemHaveEquip(cMessage, playerCarryItem, num);
			}
			else if (itemdata.CheckEquipItemChara(playerCarryItem, num) != 0)
			{
				DescriptionMsg.ItemHaveCanEquip(cMessage, playerCarryItem, num);
			}
			else if (itemdata.CheckEquipItemChara(playerCarryItem, num) == 0)
			{
				DescriptionMsg.ItemHaveCanNotEquip(cMessage, playerCarryItem);
			}
		}
		else
		{
			DescriptionMsg.ItemPrecious(cMessage, playerCarryItem);
		}
	}

	protected override void SetButtonStyle()
	{
		// Clears the action cursor record before the base lays out buttons for the newly selected
		// item.
		CursorRecordData lastActionCursorRecordData = GetLastActionCursorRecordData();
		lastActionCursorRecordData.Reset();
		base.SetButtonStyle();
	}

	protected override int GetButtonStyle(ref ToolMethod.ButtonType[] setButtons)
	{
		// Stays -1 when nothing is selected; the tool method fills setButtons and returns the
		// style number.
		int itemIndex = -1;
		if (areaItemPanel.selectBtnIndex >= 0)
		{
			itemIndex = areaItemPanel.listItemsIndex[areaItemPanel.selectBtnIndex];
		}
		int equipmentButtonStyle = toolMethod.GetEquipmentButtonStyle(targetPlayerIndex, itemIndex, ref setButtons);
		return equipmentButtonStyle;
	}

	/// <summary>
	/// Style 1 plays tween 2 forward and tween 3 backward, and style 2 does the reverse; any other
	/// style leaves both tweens untouched.
	/// </summary>
	protected override void SetButtonArrangement(int bstyle)
	{
		switch (bstyle)
		{
		case 1:
			descTag.tweenList[2].Play(true);
			descTag.tweenList[3].Play(false);
			break;
		case 2:
			descTag.tweenList[2].Play(false);
			descTag.tweenList[3].Play(true);
			break;
		}
	}

	/// <summary>
	/// The indexes must lie within 3 by 3 by 2, or the array access throws.
	/// </summary>
	protected override int GetButtonSettingIndex(int x, int y, int z)
	{
		return toolBtnSettingIndex[x, y, z];
	}

	/// <summary>
	/// Page-turn callback. The old selection is captured before the current panel changes. The new
	/// page is then painted into the given physical panel. If anything was selected, the cursor
	/// moves to the first slot and the description updates. Colors are then reapplied to the newly
	/// current panel.
	/// </summary>
	private void SetCharacterEquipableItemListPageOne(int current, int num, int setPhysicalPageIndex, int currentLogicalPageIndex)
	{
		int selectBtnIndex = areaItemPanel.selectBtnIndex;
		areaItemPanel.SetAllFalseColor();
		ChangeCurrentUIAreaItemPanel(windowPrefabTag.areaItemPanelList[setPhysicalPageIndex], 4);
		itemListItem.SetUIAreaItemPanel(windowPrefabTag.areaItemPanelList[setPhysicalPageIndex], 0);
		CharacterEquipableItemNoTouchEmptyListPage characterEquipableItemNoTouchEmptyListPage = new CharacterEquipableItemNoTouchEmptyListPage();
		characterEquipableItemNoTouchEmptyListPage.SetUIAreaItemPanelFromListPageData(itemListItem.areaItemPanel, listPageData, currentLogicalPageIndex, new AbstractGetSetListPage.SetBlankPage(SetNoItemPage));
		if (selectBtnIndex != -1)
		{
			areaItemPanel.selectBtnIndex = 0;
			areaItemPanel.SetFirstActiveRadioButton(areaItemPanel.selectBtnIndex);
			areaItemPanel.activeFirstButton = areaItemPanel.listItems[areaItemPanel.selectBtnIndex];
			ActiveItemItem();
		}
		SetFontColorByRate(GUIUtility.GetRateByHP(targetPlayerIndex));
	}

	/// <summary>
	/// Shows the What part and hides How and Who.
	/// </summary>
	public override void SettingItemPanelDefault()
	{
		ShowWhat(true);
		ShowHow(false);
		ShowWho(false);
	}

	public void SetFalseColor()
	{
		if (areaItemPanel != null)
		{
			areaItemPanel.SetAllFalseColor();
		}
	}

	/// <summary>
	/// Labels the no-item button and wires its press to PressThrough.
	/// </summary>
	private void InitNoItemButtonWindow()
	{
		SetActionButtonText(windowPrefabTag.textList[1], 60309);
		UIButtonInvoke.SetInvokeParameter(windowPrefabTag.setInvokeList[2], this, "PressThrough", 0f);
	}

	/// <summary>
	/// Plays the tween opposite to forward, so passing true plays it backward.
	/// </summary>
	public void ShowNoItemButtonWindow(bool forward)
	{
		SetPrefabTagTweenWhinished(1, null, string.Empty);
		windowPrefabTag.tweenList[1].Play(!forward);
	}

	/// <summary>
	/// The equip, remove and skip handlers only log and pass the matching sub-command to the state
	/// flow.
	/// </summary>
	protected void PressEquip()
	{
		UIDebug.Log("PressEquip");
		StateFlowBaseTemplate<StrategyEquip, StrategyEquipStatus>.Get().PressActionButton(FieldMenuCommand.Sub.Equip);
	}

	protected void PressUnEquip()
	{
		UIDebug.Log("PressRemove");
		StateFlowBaseTemplate<StrategyEquip, StrategyEquipStatus>.Get().PressActionButton(FieldMenuCommand.Sub.Remove);
	}

	protected void PressThrough()
	{
		UIDebug.Log("PressThrough");
		StateFlowBaseTemplate<StrategyEquip, StrategyEquipStatus>.Get().PressActionButton(FieldMenuCommand.Sub.Through);
	}

	public override void InitCusrorRecord()
	{
		// Only the backup and restore delegates are given; the middle one is null.
		cursorRecordList.InitCusrorRecord(new CursorRecordBase.BackupCursorDelegate(BackupCursorOnList), null, new CursorRecordBase.RestoreCursorDelegate(RestoreCursorAndActiveFirstButtonOnList));
	}

	/// <summary>
	/// A negative lastCursor means no cursor and leaves the panel untouched. Otherwise that slot,
	/// which must lie within listItems, becomes the first active, selected and highlighted button,
	/// and the touch state follows when the list is touch-driven.
	/// </summary>
	protected void RestoreCursorAndActiveFirstButtonOnList(int lastCursor)
	{
		if (lastCursor >= 0)
		{
			areaItemPanel.selectBtnIndex = lastCursor;
			areaItemPanel.SetFirstActiveRadioButton(areaItemPanel.selectBtnIndex);
			areaItemPanel.activeFirstButton = areaItemPanel.listItems[areaItemPanel.selectBtnIndex];
			if (IsTouchListItem())
			{
				areaItemPanel.SetNowTouchButtonFromOutside(areaItemPanel.selectBtnIndex);
			}
			areaItemPanel.SetTrueColor(lastCursor);
		}
	}

	public void InitFontColorByRate()
	{
		commonSpec03 = new UICommonSpecification03();
	}

	/// <summary>
	/// Retargets on every call because ChangeCurrentUIAreaItemPanel swaps the panel on page turns;
	/// does nothing when there is no panel.
	/// </summary>
	public void SetFontColorByRate(float rate)
	{
		if (areaItemPanel != null)
		{
			commonSpec03.SetTarget(areaItemPanel);
			commonSpec03.SetFontColorByRate(rate);
		}
	}

	/// <summary>
	/// Applies the color for the default HP rate.
	/// </summary>
	public void ResetFontColorByRate()
	{
		SetFontColorByRate(NGUIGlobalSetting.HP_RATE_DEFAULT);
	}
}
