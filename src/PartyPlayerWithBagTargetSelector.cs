// Picks the target of a pass: one of the party members or the party bag, from the member/bag
// buttons of the window's area panel; reports selection and decision through delegates.
using UnityEngine;

/// <summary>
/// The area panel calls back by method name: callTarget must have methods named ActiveItemChar and
/// TwiceTapChar, and these are expected to pass the call on here.
/// </summary>
public class PartyPlayerWithBagTargetSelector
{
	private PrefabTag windowPrefabTag;
	private UIAreaItemPanelRadioButton areaPartySelect;

	private SelectCharacterSelector selectDelegate;
	private DecideCharacterSelector decideDelegate;
	private OnHoldDelegate holdDelegate;
	private bool enableHold = true;

	/// <summary>
	/// When set, it keeps the last picked index so that a reopened window can start there.
	/// </summary>
	private CursorRecordData cursorRecordData;

	// 選ばれているキャラ(パーティ順, パーティ人数以降は袋)
	private int toCharIndex = -1;

	public PartyPlayerWithBagTargetSelector(PrefabTag tag)
	{
		windowPrefabTag = tag;
	}

	public void InitPartySelectAreaItem(UIAreaItemPanelRadioButton areaitempanel, MonoBehaviour callTarget, SelectCharacterSelector selectDlg, DecideCharacterSelector decideDlg, OnHoldDelegate holdDlg)
	{
		areaPartySelect = areaitempanel;
		selectDelegate = selectDlg;
		decideDelegate = decideDlg;
		holdDelegate = holdDlg;

		areaPartySelect.activeScriptWithMethodToInvoke = callTarget;
		areaPartySelect.activeMethodToInvoke = "ActiveItemChar";
		areaPartySelect.twiceTapScriptWithMethodToInvoke = callTarget;
		areaPartySelect.twiceTapMethodToInvoke = "TwiceTapChar";
	}

	public void SetCursorRecordData(CursorRecordData crdat)
	{
		cursorRecordData = crdat;
		if (cursorRecordData != null && cursorRecordData.IsSet()) {
			// Restores an earlier pick only if the record holds one; otherwise the index stays -1,
			// meaning nothing is chosen.
			toCharIndex = cursorRecordData.GetCursor();
		}
	}

	// キャラ(袋)が選ばれた
	public void ActiveItemChar()
	{
		toCharIndex = areaPartySelect.selectBtnIndex;
		if (cursorRecordData != null) {
			// The pick is written to slot 0 of the record.
			cursorRecordData.Set(0, toCharIndex);
		}
		if (selectDelegate != null) {
			selectDelegate(toCharIndex);
		}
	}

	// キャラ(袋)がダブルタップされた
	public void TwiceTapChar()
	{
		// A double tap decides on the button under the tap and does not update the cursor record.
		toCharIndex = areaPartySelect.selectBtnIndex;
		if (decideDelegate != null) {
			decideDelegate(toCharIndex);
		}
	}

	public int GetToCharIndex()
	{
		return toCharIndex;
	}

	public void ResetPartySelectArea(bool nowTouchButtonInfoClearFlag)
	{
		// Does nothing until InitPartySelectAreaItem has supplied the panel.
		if (areaPartySelect == null) {
			return;
		}
		areaPartySelect.ResetNowTouchButtonFromOutside(nowTouchButtonInfoClearFlag);
		// Every list item is enabled again, whatever was disabled before.
		for (int i = 0; i < areaPartySelect.listItems.Length; ++i) {
			areaPartySelect.ListItemEnable(i, true);
		}
	}

	public void SetPartySelectAreaIndex(int index)
	{
		toCharIndex = index;
		// Sets both this index and the panel's own index without calling selectDelegate.
		areaPartySelect.selectBtnIndex = index;
		areaPartySelect.SetFirstActiveRadioButton(index);
	}

	public void SetPartySelectAreaNowTouchButton(int index)
	{
		areaPartySelect.SetNowTouchButtonFromOutside(index);
	}

	// 押しっぱなしの通知を有効にするか
	public void EnableHoldDelegate(bool sw)
	{
		enableHold = sw;
	}

}
