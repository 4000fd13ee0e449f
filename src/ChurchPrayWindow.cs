// Church prayer window: the save slots (adventure logs) with name, play time and place; a slot button picks where to write.
using UnityEngine;
using nsChurch;

public class ChurchPrayWindow : ChurchDelayWindow
{
	private const int SLOT_MAX = 3;

	/// <summary>
	/// The slot last pressed, or None until a slot button is hit. Open, SetWritingOfAdventure and
	/// each read through GetPressBtn clear it.
	/// </summary>
	private PrayPressBtn pressBtn = PrayPressBtn.None;

	public override bool Open(int move_no = 0)
	{
		pressBtn = PrayPressBtn.None;
		return base.Open(move_no);
	}

	// 冒険の書を全スロット分表示する
	public void SetWritingOfAdventure()
	{
		pressBtn = PrayPressBtn.None;
		for (int i = 0; i < SLOT_MAX; i++)
		{
			// Each slot reads its own save file, so a slot whose file fails to load shows the
			// empty-slot text.
			SetSaveDataToColumn(i, true, true);
		}
	}

	// column 番の欄に、セーブファイル（fromFile）か今のデータを表示する
	public void SetSaveDataToColumn(int column, bool fromFile, bool enable)
	{
		PrefabChildTag row = windowPrefabTag.prefabChildList[column];
		CDqSaveData saveData = dq_main.SaveData;
		if (fromFile)
		{
			// With fromFile set, the column number is cast to the save slot and that file is
			// loaded; otherwise the game's data in memory is shown.
			saveData = new CDqSaveData();
			if (!saveData.Load((eSaveCommonProcess)column))
			{
				saveData = null;
			}
		}
		if (saveData != null)
		{
			// Slot numbers are shown from 1, so column 0 reads "1：" followed by the player name.
			row.textList[0].text = (column + 1).ToString() + "：" + saveData.UserData.PlayerName;
			row.textList[1].text = MsgUtility.GetHourMinString(saveData.PlayTimeSec);
			row.textList[2].text = FieldSaveInfo.GetSaveMapName(saveData.SaveMapNo);
		}
		else
		{
			row.textList[0].text = (column + 1).ToString() + "：" + MessageManager.GetCommonMsgBody(65050, true);
			row.textList[1].text = string.Empty;
			row.textList[2].text = string.Empty;
		}
		// When enable is false, the row's enabled state is left as it was.
		if (enable)
		{
			GUIUtility.EnableObject(row.gameObject, true);
		}
	}

	// スロットボタンの押下判定を入れる／切る
	public void SetSaveButtonEnabled(bool enb)
	{
		for (int i = 0; i < SLOT_MAX; i++)
		{
			// The rows stay visible; only their colliders change, and with them whether taps reach
			// the slot buttons.
			GUIUtility.SetEnableCollider(windowPrefabTag.prefabChildList[i].gameObject, enb);
		}
	}

	// スロットのボタンから名前で呼ばれる
	public void PressSlot0Btn() { pressBtn = (PrayPressBtn)0; }
	public void PressSlot1Btn() { pressBtn = (PrayPressBtn)1; }
	public void PressSlot2Btn() { pressBtn = (PrayPressBtn)2; }

	// 押されたスロットを一度だけ返す
	public PrayPressBtn GetPressBtn()
	{
		PrayPressBtn ret = pressBtn;
		pressBtn = PrayPressBtn.None;
		return ret;
	}
}
