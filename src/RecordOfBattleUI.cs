// Root of the battle record screen, as its prefab holds it (FieldRecordOfBattle creates it under the record's UI
// root): its top window, whose buttons invoke PressMonsterList and PressItemList, starts the monster list's or the
// item list's controller with its window and the menu's back/close button, and runs it each frame; when the list
// ends the top is back. Back on the top goes back to the menu, close closes to the field; where it closed to is
// remembered.
using UnityEngine;

public class RecordOfBattleUI : MonoBehaviour
{
	public RecordOfBattleWindowBase			topWindow;
	public RecordOfBattleItemListWindow		itemListWindow;
	public RecordOfBattleMonsterListWindow	monsterListWindow;

	private static nsRecordOfBattle.RecordOfBattleUIExit uiExit = nsRecordOfBattle.RecordOfBattleUIExit.Field;
	private CtrlRecordOfBattleItemList		ctrlItemList;
	private CtrlRecordOfBattleMonsterList	ctrlMonsterList;

	public static void SetRecordOfBattleUIExit(nsRecordOfBattle.RecordOfBattleUIExit exit)
	{
		uiExit = exit;
	}

	private void Start()
	{
		topWindow.CreateStart();
		topWindow.Init();
		topWindow.Open();
		BackCloseBtn().MoveWindow(true);
	}

	private static FieldBackCloseButtonWindow BackCloseBtn()
	{
		return StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().backCloseBtn;
	}

	public void PressMonsterList()
	{
		if (ctrlItemList == null && ctrlMonsterList == null) {
			topWindow.Close();
			ctrlMonsterList = new CtrlRecordOfBattleMonsterList(monsterListWindow, BackCloseBtn());
			ctrlMonsterList.InitCommand();
		}
	}

	public void PressItemList()
	{
		if (ctrlItemList == null && ctrlMonsterList == null) {
			topWindow.Close();
			ctrlItemList = new CtrlRecordOfBattleItemList(itemListWindow, BackCloseBtn());
			ctrlItemList.InitCommand();
		}
	}

	private void Update()
	{
		FieldRecordOfBattle flow = StateFlowBaseTemplate<FieldRecordOfBattle, FieldRecordOfBattleStatus>.Get();
		nsRecordOfBattle.eRecordOfBattleUIStatus next = nsRecordOfBattle.eRecordOfBattleUIStatus.None;
		if (ctrlItemList != null) {
			next = ctrlItemList.UpdateCommand();
		} else if (ctrlMonsterList != null) {
			next = ctrlMonsterList.UpdateCommand();
		} else if (flow.PressBtn == PressCommonButton.Close) {
			next = nsRecordOfBattle.eRecordOfBattleUIStatus.Close;
		} else if (flow.PressBtn == PressCommonButton.Back) {
			flow.PressBtn = PressCommonButton.None;
			flow.BackToMenu();
			Destroy(gameObject);
		}
		if (next == nsRecordOfBattle.eRecordOfBattleUIStatus.None) {
			return;
		}
		flow.PressBtn = PressCommonButton.None;
		if (next == nsRecordOfBattle.eRecordOfBattleUIStatus.Close) {
			flow.CloseToField();
			Destroy(gameObject);
			return;
		}
		// the list is over: the top again
		ctrlItemList = null;
		ctrlMonsterList = null;
		topWindow.Open();
	}
}
