// Church treat list: one row a party member with the fee of the chosen treatment; rows that need no treatment are dimmed.
using nsChurch;

public class ChurchTreatWindow : ChurchDelayWindow
{
	private const int MEMBER_MAX = 4;

	/// <summary>
	/// The row last pressed, or None until a member button is hit; Open and Close clear it, but
	/// reading PressBtn does not.
	/// </summary>
	private TreatPressBtn pressBtn = TreatPressBtn.None;

	public bool Open()
	{
		pressBtn = TreatPressBtn.None;
		return base.Open(0);
	}

	public bool Close()
	{
		pressBtn = TreatPressBtn.None;
		return base.Close(0);
	}

	// 並び順ごとの料金を表示し、治療できない人を暗くする
	public void SetTreatList(int[] payGold, ChurchCtrlTreat.eTreatKind kind)
	{
		CUserData userData = dq_main.SaveData.UserData;
		for (int i = 0; i < MEMBER_MAX; i++)
		{
			PrefabChildTag row = windowPrefabTag.prefabChildList[i];
			int unitId = userData.GetPartyOrder(i);
			if (unitId < 0)
			{
				row.gameObject.SetActive(false);
				continue;
			}
			row.gameObject.SetActive(true);
			row.textList[0].text = userData.GetName(unitId);
			// payGold is indexed by party order, so it needs an entry for each place up to the
			// last filled one; an empty place never reads its fee.
			SetTagValue(row.textList[1], 0, payGold[i], true);
			// The row of a member who does not need the chosen treatment stays shown but is
			// dimmed.
			SetEnabledListWindow(NeedTreat(userData, unitId, kind), i);
		}
	}

	private bool NeedTreat(CUserData userData, int unitId, ChurchCtrlTreat.eTreatKind kind)
	{
		switch (kind)
		{
		case ChurchCtrlTreat.eTreatKind.Death:
			// Death counts as needing treatment when the member's current HP is at or below zero.
			return userData.GetHp(unitId, GETUSER_PARAM.GETUSER_PARAM_NOW) <= 0;
		case ChurchCtrlTreat.eTreatKind.Poison:
			// Poison and curse each test a status mask with CheckStatusInfo; a nonzero result
			// counts as needing treatment.
			return userData.CheckStatusInfo(unitId, 0x600000L) != 0;
		case ChurchCtrlTreat.eTreatKind.Curse:
			return userData.CheckStatusInfo(unitId, 0x2000000L) != 0;
		}
		// Any other kind counts as no need, so every shown row is dimmed.
		return false;
	}

	public void SetEnabledListWindow(bool enb, int index)
	{
		// index is the party order, 0 to MEMBER_MAX - 1, which is the same index used for the row
		// list.
		GUIUtility.EnableObject(windowPrefabTag.prefabChildList[index].gameObject, enb);
	}

	// 行のボタンから名前で呼ばれる
	public void PressMember0Btn() { pressBtn = (TreatPressBtn)0; }
	public void PressMember1Btn() { pressBtn = (TreatPressBtn)1; }
	public void PressMember2Btn() { pressBtn = (TreatPressBtn)2; }
	public void PressMember3Btn() { pressBtn = (TreatPressBtn)3; }

	// 押された行の並び順（None：押されていない）
	public TreatPressBtn PressBtn
	{
		get { return pressBtn; }
	}
}
