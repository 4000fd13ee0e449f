// List window whose selected item is used on a party member picked in the character window.
using UnityEngine;

public class ListPartySelectWindowBase : ListWindowBase
{
	protected PartyPlayerTargetSelector partyPlayerTargetSelector;

	// 表示状態(-1:未設定 0:非表示 1:表示)
	private int showCharacterInfo = -1;

	protected void CreatePartyPlayerTargetSelector()
	{
		if (partyPlayerTargetSelector == null) {
			partyPlayerTargetSelector = new PartyPlayerTargetSelector();
		}
	}

	public void ShowCharacterWindow(bool show)
	{
		int info = show ? 1 : 0;
		if (showCharacterInfo == info || partyPlayerTargetSelector == null) {
			return;
		}
		showCharacterInfo = info;
		partyPlayerTargetSelector.ShowCharacterWindow(show);
	}

	protected void ResetShowCharacterInfo()
	{
		showCharacterInfo = -1;
	}

	// リストのボタンを押せるか
	public virtual void EnableList(bool sw)
	{
		if (areaItemPanel != null) {
			GUIUtility.EnableObjectCollider(areaItemPanel.gameObject, sw);
		}
	}
}
