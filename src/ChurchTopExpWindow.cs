// Church panel that tells each party member's experience still needed for the next level.
using UnityEngine;

public class ChurchTopExpWindow : ChurchDelayWindow
{
	private const int MEMBER_MAX = 4;

	// 名前と次のレベルまでの経験値を並べる
	public void SetTextMessage()
	{
		CUserData userData = dq_main.SaveData.UserData;
		for (int i = 0; i < MEMBER_MAX; i++)
		{
			UILabel label = windowPrefabTag.textList[i];
			int unitId = userData.GetPartyOrder(i);
			// A negative id marks an empty party place; its label is blanked so that text from an
			// earlier party does not stay.
			if (unitId < 0)
			{
				label.text = string.Empty;
				continue;
			}
			DQ_PERSON_STATUS_PARAM param = userData.GetUnitParamCharaID(unitId);
			int level = param.GetLevel();
			// The exp still needed is the next level's total minus the exp held, and a negative
			// result shows as 0. For example, next 1000 and held 1050 gives 0.
			int rest = player_grow.GetNextExp(unitId, level) - (int)param.GetExp();
			label.text = userData.GetName(unitId) + " " + (rest < 0 ? 0 : rest).ToString();
		}
	}

	// ＨＰの割合で文字色を変える
	public void SetFontColor()
	{
		CUserData userData = dq_main.SaveData.UserData;
		for (int i = 0; i < MEMBER_MAX; i++)
		{
			int unitId = userData.GetPartyOrder(i);
			// Empty places keep the colour they had.
			if (unitId >= 0)
			{
				windowPrefabTag.textList[i].color = GUIUtility.GetHPColor(unitId);
			}
		}
	}
}
