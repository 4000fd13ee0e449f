// Base of the list windows: a circular list of item panels, its page data and cursor record,
// the action buttons of the selected item and the show/hide of the what/how/who panels.
using UnityEngine;

/// <summary>
/// Subclasses call InitItemList and InitCusrorRecord, fill listPageData in SetItemList, and
/// override the button hooks. A row choice comes back as ActiveItemItem, which records the cursor,
/// lays out the action buttons, and shows the description and the buttons.
/// </summary>
public class ListWindowBase : GUIDelayWindow
{
	protected NGUICircularListManager	circularManager;
	protected UIAreaItemPanelUtility	itemListItem;
	protected ListUtility				utility;
	protected ListPageData				listPageData;
	/// <summary>
	/// InitCusrorRecord hooks BackupCursorOnList and RestoreCursorOnList into this list.
	/// BackupCursor therefore writes into whichever record SetCursorRecordData set last.
	/// </summary>
	protected CursorRecordList			cursorRecordList = new CursorRecordList();

	// 現在のページのパネル
	protected UIAreaItemPanelRadioButton	areaItemPanel;
	protected DescriptionTag				descTag;
	protected UILabel						descriptionText;

	// 表示Tween
	protected int		whatTweenIndex = -1;
	/// <summary>
	/// A value of -1 means no tween, and PlayTween skips any index outside the prefab's tween list.
	/// </summary>
	protected int		whoTweenIndex = -1;
	protected int		whichTweenIndex = -1;
	protected UITweener	descButtonTweener;

	// 表示状態(-1:未設定 0:非表示 1:表示)
	private int showDescriptionInfo = -1;
	private int showButtonsInfo = -1;

	// 最後にリストをタッチしたか
	private bool isTouchListItem;
	protected const int NONE_BTN = -1;			// 選ばれていない
	protected const int PAGE_FIRST_INDEX = 0;	// ページの先頭

	// 行動ボタン
	private UILabel[]			buttonTextList;
	private UIButtonInvoke[]	buttonInvokeList;
	/// <summary>
	/// SetButtonStyle reads at most these three slots, whatever count GetButtonStyle returns.
	/// </summary>
	protected ToolMethod.ButtonType[] actionButtons = new ToolMethod.ButtonType[3];
	private bool				enableActionCommandHistroy;
	private CursorRecordData	lastActionCursorRecordData = new CursorRecordData();

	public virtual void ChangeList(int charIndex)
	{
		SetItemList(charIndex);
	}

	public virtual void SetItemList(int charIndex)
	{
	}

	public virtual int GetCharIndex()
	{
		return 0;
	}

	public virtual void SettingItemPanelDefault()
	{
	}

	protected virtual void InitDisplayTagIndex()
	{
	}

	#region リスト

	protected virtual void InitItemList(NGUICircularListManager targetListManager, UIAreaItemPanelRadioButton targetAreaItemPanel)
	{
		InitItemList(targetListManager, new UIAreaItemPanelRadioButton[] { targetAreaItemPanel });
	}

	protected virtual void InitItemList(NGUICircularListManager targetListManager, UIAreaItemPanelRadioButton[] targetAreaItemPanel)
	{
		circularManager = targetListManager;
		utility = new ListUtility();
		itemListItem = new UIAreaItemPanelUtility();
		// 全ページのパネルに選択・ダブルタップの通知先を設定
		for (int i = targetAreaItemPanel.Length - 1; i >= 0; i--) {
			itemListItem.SetUIAreaItemPanel(targetAreaItemPanel[i]);
			itemListItem.SetActiveInvoke(this, "ActiveItemItem");
			itemListItem.SetTwiceTapInvoke(this, "TwiceTapItem");
		}
		if (circularManager != null) {
			// Both page moves end in SetPageOne, which points the current panel and itemListItem
			// at the physical page now shown.
			circularManager.SetDelegateWhenMoveBack(new WhenChangePage(SetPageBack));
			circularManager.SetDelegateWhenMoveForward(new WhenChangePage(SetPageNext));
		}
	}

	protected void ChangeCurrentUIAreaItemPanel(UIAreaItemPanelRadioButton panel, int descIndex)
	{
		areaItemPanel = panel;
		descTag = panel.descriptionTag;
		// With no description tag, or an index out of its range, descriptionText keeps its
		// previous label.
		if (descTag != null && descIndex >= 0 && descIndex < descTag.textList.Length) {
			descriptionText = descTag.textList[descIndex];
		}
	}

	public virtual void SetPageOne(int current, int num, int setPhysicalPageIndex, int currentLogicalPageIndex)
	{
		// Only the physical index is used here; the logical page number is left to overrides.
		ChangeCurrentUIAreaItemPanel(windowPrefabTag.areaItemPanelList[setPhysicalPageIndex], 0);
		itemListItem.SetUIAreaItemPanel(windowPrefabTag.areaItemPanelList[setPhysicalPageIndex], 0);
	}

	public virtual void SetPageBack(int current, int num, int setPhysicalPageIndex, int currentLogicalPageIndex)
	{
		SetPageOne(current, num, setPhysicalPageIndex, currentLogicalPageIndex);
	}

	public virtual void SetPageNext(int current, int num, int setPhysicalPageIndex, int currentLogicalPageIndex)
	{
		SetPageOne(current, num, setPhysicalPageIndex, currentLogicalPageIndex);
	}

	public ListPageOne GetListPageOne(int pageNo)
	{
		if (listPageData == null) {
			return null;
		}
		return listPageData.GetPage(pageNo);
	}

	public ListDataOne GetListDataOne(int pageNo, int index)
	{
		ListPageOne page = GetListPageOne(pageNo);
		// A negative row such as NONE_BTN gives null, as does missing page data.
		if (page == null || index < 0) {
			return null;
		}
		return page.GetData(index);
	}

	public int GetCurrentPageNo()
	{
		// Returns page 0 when no circular list was set up.
		return (circularManager != null) ? circularManager.currentPanelIndex : 0;
	}

	public int GetCurrentSelectIndex()
	{
		return (areaItemPanel != null) ? areaItemPanel.selectBtnIndex : -1;
	}

	// リストの項目が選ばれた
	protected virtual void ActiveItemItem()
	{
		isTouchListItem = true;
		// Stores the current page and row into the record set last, if there is one.
		BackupCursor(GetCurrentPageNo(), GetCurrentSelectIndex());
		SetButtonStyle();
		ShowDescriptionWindow(true);
		ShowButtonsWindow(true);
	}

	// リストの項目がダブルタップされた
	protected virtual void TwiceTapItem()
	{
	}

	public bool IsTouchListItem()
	{
		return isTouchListItem;
	}

	protected void ResetLastTouchListItem()
	{
		isTouchListItem = false;
	}

	// index 番の項目が触られたことにする
	protected void SetLastTouchListItem(int index)
	{
		isTouchListItem = true;
		if (areaItemPanel != null) {
			// Only the index is written; no selection notice or button layout follows.
			areaItemPanel.selectBtnIndex = index;
		}
	}

	public void ResetListDecision()
	{
		ResetLastTouchListItem();
		if (itemListItem != null) {
			itemListItem.Reset(true);
		}
	}

	// 選択情報を消す
	public void TwichInfoClear()
	{
		ResetListDecision();
		// The decision is cleared before the subclass's default panel setup runs.
		SettingItemPanelDefault();
	}

	public void StopAnimation(bool sw)
	{
		if (areaItemPanel == null) {
			return;
		}
		foreach (UIRadioButton btn in areaItemPanel.listItems) {
			if (btn != null && btn.targetTweenColor != null) {
				btn.targetTweenColor.enabled = false;
				// With sw, the colour is set back to white; without it, each row keeps the colour
				// at which its tween stopped.
				if (sw) {
					btn.SetColor(Color.white);
				}
			}
		}
	}

	public void RestartAnimation()
	{
		if (areaItemPanel == null) {
			return;
		}
		foreach (UIRadioButton btn in areaItemPanel.listItems) {
			if (btn != null && btn.targetTweenColor != null) {
				// Only the tweens restart; no colour is reset.
				btn.targetTweenColor.enabled = true;
			}
		}
	}

	#endregion

	#region カーソル記録

	public virtual void InitCusrorRecord()
	{
		// No handler is given for the middle slot.
		cursorRecordList.InitCusrorRecord(BackupCursorOnList, null, RestoreCursorOnList);
	}

	public CursorRecordData SetCursorRecordData(CursorRecordData dat)
	{
		return cursorRecordList.SetCursorRecordData(dat);
	}

	public CursorRecordData GetLastCursorRecordData()
	{
		return cursorRecordList.GetLastCursorRecordData();
	}

	public void BackupCursor(int lastPage, int lastCursor)
	{
		cursorRecordList.BackupCursor(lastPage, lastCursor);
	}

	public void RestoreCursor(int lastCursor)
	{
		cursorRecordList.RestoreCursor(lastCursor);
	}

	// 記録中のカーソルデータへ保存
	protected void BackupCursorOnList(int lastPage, int lastCursor)
	{
		CursorRecordData dat = GetLastCursorRecordData();
		if (dat != null) {
			dat.Set(lastPage, lastCursor);
		}
	}

	// 記録のカーソルをリストの今のページへ戻す
	protected void RestoreCursorOnList(int lastCursor)
	{
		// A negative cursor such as -1 leaves the selection as it was.
		if (lastCursor >= 0 && itemListItem != null && itemListItem.areaItemPanel != null) {
			itemListItem.areaItemPanel.selectBtnIndex = lastCursor;
			// The index is written, then passed to SetFirstActiveRadioButton, whose return value
			// is dropped.
			itemListItem.areaItemPanel.SetFirstActiveRadioButton(lastCursor);
		}
	}

	#endregion

	#region 表示

	public void ShowWhat(bool show)
	{
		PlayTween(whatTweenIndex, show);
	}

	public void ShowHow(bool show)
	{
		PlayTween(whichTweenIndex, show);
	}

	public void ShowWho(bool show)
	{
		PlayTween(whoTweenIndex, show);
	}

	private void PlayTween(int index, bool show)
	{
		if (index >= 0 && index < windowPrefabTag.tweenList.Length) {
			windowPrefabTag.tweenList[index].Play(show);
		}
	}

	public virtual void ShowDescriptionWindow(bool show)
	{
		int info = show ? 1 : 0;
		// The last state is kept, so a repeated request does nothing: two
		// ShowDescriptionWindow(true) calls move the window once. ResetShowDescriptionInfo sets
		// -1, so the next call always plays. A missing panel skips without recording anything.
		if (showDescriptionInfo == info || areaItemPanel == null) {
			return;
		}
		showDescriptionInfo = info;
		areaItemPanel.MoveDescriptionWindow(show);
	}

	public virtual void ShowButtonsWindow(bool show)
	{
		int info = show ? 1 : 0;
		// Without a tweener nothing is played or recorded, so the first call after one is set
		// still plays.
		if (showButtonsInfo == info || descButtonTweener == null) {
			return;
		}
		showButtonsInfo = info;
		descButtonTweener.Play(show);
	}

	protected void ResetShowDescriptionInfo()
	{
		showDescriptionInfo = -1;
	}

	protected void ResetShowButtonsInfo()
	{
		showButtonsInfo = -1;
	}

	// 説明文の更新(選んだ項目の通知で書き直す)
	protected void SetDescriptionText()
	{
		if (areaItemPanel != null && areaItemPanel.selectBtnIndex >= 0) {
			// Re-running the selection handler also marks the list as touched, backs up the cursor
			// and lays out the buttons again.
			ActiveItemItem();
		}
	}

	#endregion

	#region 行動ボタン

	protected void SetActionButtonText(UILabel label, int msgNo)
	{
		SetLabelText(label, msgNo);
	}

	protected void SetButtonSettingTargetList(UILabel[] textList, UIButtonInvoke[] invokeList)
	{
		buttonTextList = textList;
		buttonInvokeList = invokeList;
	}

	protected void EnableActionCommandHistroy(bool sw)
	{
		enableActionCommandHistroy = sw;
	}

	protected void EnableActionCommandHistroy(bool sw, CursorRecordData dat)
	{
		enableActionCommandHistroy = sw;
		if (dat != null) {
			// A null record keeps the one held before.
			lastActionCursorRecordData = dat;
		}
	}

	protected CursorRecordData GetLastActionCursorRecordData()
	{
		return lastActionCursorRecordData;
	}

	public void EnableActionCommandRadioButton(bool sw)
	{
		if (buttonInvokeList == null) {
			return;
		}
		foreach (UIButtonInvoke inv in buttonInvokeList) {
			if (inv != null) {
				GUIUtility.EnableObjectCollider(inv.gameObject, sw);
			}
		}
	}

	// 選択中の項目のボタン構成(ボタン数)を返す
	protected virtual int GetButtonStyle(ref ToolMethod.ButtonType[] setButtons)
	{
		return 0;
	}

	protected virtual void SetButtonArrangement(int bstyle)
	{
	}

	// [ボタン数, 左からの位置, 0:ラベル番号 1:ボタン番号]
	protected virtual int GetButtonSettingIndex(int x, int y, int z)
	{
		return 0;
	}

	protected virtual int GetLeftButtonIndex(int btnNum)
	{
		return -1;
	}

	protected virtual void SetButtonStyle()
	{
		// SetButtonSettingTargetList must have been called and a row must be selected; otherwise
		// the buttons are left as they are.
		if (buttonInvokeList == null || areaItemPanel == null || areaItemPanel.selectBtnIndex < 0) {
			return;
		}
		// The subclass fills actionButtons and returns how many are used, and SetButtonArrangement
		// gets that count first.
		int bstyle = GetButtonStyle(ref actionButtons);
		SetButtonArrangement(bstyle);
		for (int i = 0; i < bstyle && i < actionButtons.Length; i++) {
			ToolMethod.ButtonType type = actionButtons[i];
			int labelIndex = GetButtonSettingIndex(bstyle, i, 0);
			int invokeIndex = GetButtonSettingIndex(bstyle, i, 1);
			// Button names follow from 60300 by type value: a type of value 1 reads message 60300,
			// and value 3 reads 60302.
			SetActionButtonText(buttonTextList[labelIndex], ActionButtonMsgNo + (int)type - 1);
			// The called method is named "Press" plus the enum member's name, so renaming a
			// ButtonType member detaches its button handler.
			UIButtonInvoke.SetInvokeParameter(buttonInvokeList[invokeIndex], this, "Press" + type.ToString(), 0f);
			// A None slot is still given a text and a handler, but its button object is hidden.
			GUIUtility.EnableObject(buttonInvokeList[invokeIndex].gameObject, type != ToolMethod.ButtonType.None);
		}
	}

	// つかう(60300)から並ぶボタン名
	private const int ActionButtonMsgNo = 60300;

	#endregion
}
