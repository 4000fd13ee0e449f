// Root of the battle record screen, as its prefab holds it (FieldRecordOfBattle creates it under the record's UI
// root): it makes the item list's controller with the list window and the menu's back/close button, runs it each
// frame, and when the list ends goes back to the menu or closes to the field; where it closed to is remembered.
using UnityEngine;

public class RecordOfBattleUI : MonoBehaviour
{
	public RecordOfBattleItemListWindow	itemListWindow;

	private static nsRecordOfBattle.RecordOfBattleUIExit uiExit = nsRecordOfBattle.RecordOfBattleUIExit.Field;
	private CtrlRecordOfBattleItemList	ctrlItemList;

	public static void SetRecordOfBattleUIExit(nsRecordOfBattle.RecordOfBattleUIExit exit)
	{
		uiExit = exit;
	}

	private void Start()
	{
		ctrlItemList = new CtrlRecordOfBattleItemList(itemListWindow, StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().backCloseBtn);
		ctrlItemList.InitCommand();
	}

	private void Update()
	{
		FieldRecordOfBattle flow = StateFlowBaseTemplate<FieldRecordOfBattle, FieldRecordOfBattleStatus>.Get();
		nsRecordOfBattle.eRecordOfBattleUIStatus next = ctrlItemList.UpdateCommand();
		if (next == nsRecordOfBattle.eRecordOfBattleUIStatus.None) {
			return;
		}
		flow.PressBtn = PressCommonButton.None;
		if (next == nsRecordOfBattle.eRecordOfBattleUIStatus.Close) {
			flow.CloseToField();
		} else {
			flow.BackToMenu();
		}
		Destroy(gameObject);
	}
}
