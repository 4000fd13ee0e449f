// A window that picks a party member or the party bag as target with a PartyPlayerWithBagTargetSelector.
using UnityEngine;

public interface IPartyPlayerWithBagTargetSelector
{
	PartyPlayerWithBagTargetSelector partyPlayerWithBagTargetSelector { get; set; }
	void CreatePartyPlayerWithBagTargetSelector();
	void DestroyPartyPlayerWithBagTargetSelector();
	void InitPartySelectAreaItem(UIAreaItemPanelRadioButton areaitempanel, MonoBehaviour callTarget, SelectCharacterSelector selectDlg, DecideCharacterSelector decideDlg, OnHoldDelegate holdDlg, CursorRecordData crdat);
	void ActiveItemChar();
	void TwiceTapChar();
	void InitSettingPassList();
	int GetToCharIndex();
	void ResetPartySelectArea(bool nowTouchButtonInfoClearFlag = true);
	void SetPartySelectAreaIndex(int index);
	void EnablePartySelectHoldDelegate(bool sw);
}
