// One member's view of the field status screen: name, level, HP, MP and the four abilities; its skill button opens the skill points.
using UnityEngine;

public class FieldStrengthStatusSingle : GUIDelayWindow
{
	private const int ParamNum = 4;

	// スキルボタンが押された
	public bool mIsPressSkill;

	public override void Init()
	{
		base.Init();
		mIsPressSkill = false;
		UIButtonInvoke.SetInvokeParameter(windowPrefabTag.setInvokeList[0], this, "PressSkill", 0f);
		ChangeList(0);
	}

	public void ChangeList(int charIndex)
	{
		SetStatusLabels(windowPrefabTag.textList, charIndex);
	}

	private void PressSkill()
	{
		mIsPressSkill = true;
	}

	// [0]名前 [1]レベル [2]HP [3]MP [4..7]ちから すばやさ みのまもり かしこさ
	public static void SetStatusLabels(UILabel[] labels, int charIndex)
	{
		CUserData userData = dq_main.SaveData.UserData;
		int unitId = GUIUtility.GetUnitIDByOrder(charIndex);
		DQ_PERSON_STATUS_PARAM param = userData.GetUnitParamCharaID(unitId);
		labels[0].text = GUIUtility.GetNameByOrder(charIndex);
		labels[1].text = param.GetLevel().ToString();
		labels[2].text = userData.GetHp(unitId, GETUSER_PARAM.GETUSER_PARAM_NOW) + "/" + param.GetHpMax();
		labels[3].text = param.GetMp() + "/" + param.GetMpMax();
		for (int i = 0; i < ParamNum && 4 + i < labels.Length; i++) {
			labels[4 + i].text = ((int)param.st_param[i]).ToString();
		}
	}
}
