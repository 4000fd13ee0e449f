// Item list window of the battle record: the categories, the items of the chosen category in
// collection order or with the ones not yet had first, the description of the lit item and the
// button that was pressed.
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Call SetListType and SetSortMode, then SetItemCollecttionList, to build itemList. OpenItemList
/// resets the cursor, and SetItemDescriptionLabel reads the entry under it.
/// </summary>
public class RecordOfBattleItemListWindow : MonoBehaviour
{
	/// <summary>
	/// The button that was pressed, left for the caller to read.
	/// </summary>
	public nsRecordOfBattle.ItemListPressBtnc	PressBtn = nsRecordOfBattle.ItemListPressBtnc.None;
	public int									SelectedCategory;

	public GUIDelayWindow	window;		// 一覧のウィンドウ
	public UILabel	subTitleLabel;
	public UILabel	categoryLabel;
	public UILabel	descriptionLabel;
	public UILabel	dispNumLabel;

	private RecordOfBattleWindowUtility	windowUtil = new RecordOfBattleWindowUtility();
	private int					listType;
	private C_LISTMENU.MSORT	sortMode = C_LISTMENU.MSORT.READ;
	/// <summary>
	/// Unique numbers of the items in the chosen category, in the current sort order.
	/// </summary>
	private List<int>			itemList = new List<int>();	// 表示中のアイテム番号
	private int					cursor;
	private bool				isItemListOpen;
	private bool				isLightCursor = true;
	private bool				isFlickEnable = true;
	private bool				isDispStar;
	private int					starCategory = -1;

	public void Open()
	{
		// The window is created only on the first open.
		if (!window.IsCreateWindow) {
			window.CreateStart();
		}
		windowUtil.Window = window;
		windowUtil.Open(0);
	}

	public void OpenItemList()
	{
		isItemListOpen = true;
		// Opening the list always puts the cursor back on the first item.
		cursor = 0;
	}

	public void CloseItemList()
	{
		isItemListOpen = false;
	}

	public void CloseItemDesctiption()
	{
		if (descriptionLabel != null) {
			descriptionLabel.text = string.Empty;
		}
	}

	public void LightCursor(bool sw)
	{
		isLightCursor = sw;
	}

	public void SetListFlickAreaEnable(bool sw)
	{
		isFlickEnable = sw;
	}

	// 全カテゴリのコンプリート星
	public void EnableDispCompletionStar()
	{
		isDispStar = true;
		starCategory = -1;
	}

	public void EnableDispCompletionStarSelect(int category)
	{
		isDispStar = true;
		starCategory = category;
	}

	// 集めたアイテムの数
	public void SetItemCollectionDispNum()
	{
		// Counts every entry of the item list whose item is held: with 37 held out of 120 entries,
		// the label reads "37/120".
		int num = 0;
		for (int i = 0; i < itemdata.GetItemListNum(); i++) {
			ITEM_LIST_INFO info = itemdata.GetItemListInfoIndex(i);
			if (info != null && dq_main.SaveData.UserData.IsHaveItem(info.unique_no) > 0) {
				num++;
			}
		}
		if (dispNumLabel != null) {
			dispNumLabel.text = num.ToString() + "/" + itemdata.GetItemListNum().ToString();
		}
	}

	public void SetListType(int type)
	{
		listType = type;
	}

	public void SetSortMode(C_LISTMENU.MSORT mode)
	{
		sortMode = mode;
	}

	// カテゴリ(type1)のアイテムを並べる
	public void SetItemCollecttionList()
	{
		// Takes the entries whose type1 equals listType, then sorts them by the current mode.
		itemList.Clear();
		for (int i = 0; i < itemdata.GetItemListNum(); i++) {
			ITEM_LIST_INFO info = itemdata.GetItemListInfoIndex(i);
			if (info != null && info.type1 == listType) {
				itemList.Add(info.unique_no);
			}
		}
		SortedItem();
	}

	// ID:持っていないものを先に、READ:図鑑No順
	public void SortedItem()
	{
		itemList.Sort((a, b) => {
			if (sortMode == C_LISTMENU.MSORT.ID) {
				// A held item counts as 1 and an item not held as 0, so ha - hb is negative for an
				// item not held and puts it first.
				int ha = (dq_main.SaveData.UserData.IsHaveItem(a) > 0) ? 1 : 0;
				int hb = (dq_main.SaveData.UserData.IsHaveItem(b) > 0) ? 1 : 0;
				if (ha != hb) {
					return ha - hb;
				}
			}
			// Ties, and every pair in READ mode, are ordered by collecter_id ascending; each
			// unique number is looked up by its position in the item list.
			return itemdata.GetItemListInfoIndex(IndexOf(a)).collecter_id - itemdata.GetItemListInfoIndex(IndexOf(b)).collecter_id;
		});
	}

	public void SetSubTitleWindow(string str, int msg_no)
	{
		if (subTitleLabel != null) {
			subTitleLabel.text = str;
		}
	}

	public void SetSelectCategory(string str, int msg_no, int category)
	{
		// SelectedCategory is kept for the caller.
		SelectedCategory = category;
		if (categoryLabel != null) {
			categoryLabel.text = str;
		}
	}

	// カーソルのアイテムの説明
	public void SetItemDescriptionLabel()
	{
		// Nothing changes while the list is closed or when the cursor is past the end, which
		// includes an empty list.
		if (descriptionLabel == null || !isItemListOpen || cursor >= itemList.Count) {
			return;
		}
		string buff = string.Empty;
		// Held items show their comment text; other items show the invalid-item string.
		if (dq_main.SaveData.UserData.IsHaveItem(itemList[cursor]) > 0) {
			itemdata.GetItemCommentString(itemList[cursor], ref buff, 0);
		} else {
			buff = MsgUtility.GetInvalidListItemString();
		}
		descriptionLabel.text = buff;
	}

	/// <summary>
	/// A linear search through the item list for the entry with this unique number; it returns -1
	/// when none has it.
	/// </summary>
	private int IndexOf(int item_no)
	{
		for (int i = 0; i < itemdata.GetItemListNum(); i++) {
			if (itemdata.GetItemListInfoIndex(i).unique_no == item_no) {
				return i;
			}
		}
		return -1;
	}
}
