/*
 * Fills the after-battle level-up panel for one party member, showing each stat before and after
 * the gains. Prepare is the entry point. InitParamLabels reads the member's current stats from
 * save data, which already include the gains, and rebuilds the earlier values by subtracting every
 * level-up entry. Values that changed in the after column are tinted green.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class AfterBattleLevelUpWindow : GUIDelayWindow
{
    /// <summary>
    /// Several separate lists share this enum, so the values restart at 0. Text slots of the window
    /// run from 0 to 7, and the before and after child prefabs are 0 and 1.
    /// </summary>
    private enum ListIndex
    {
        Text_Name = 0,
        Text_ParamUp = 1,
        Text_MaxHp = 2,
        Text_MaxMp = 3,
        Text_Power = 4,
        Text_Speed = 5,
        Text_Defence = 6,
        Text_Intelli = 7,
        Child_Before = 0,
        Child_After = 1
    }

    private enum BeforeListIndex
    {
        Text_MaxHp,
        Text_MaxMp,
        Text_Power,
        Text_Speed,
        Text_Defence,
        Text_Intelli
    }

    private enum AfterListIndex
    {
        Text_MaxHp,
        Text_MaxMp,
        Text_Power,
        Text_Speed,
        Text_Defence,
        Text_Intelli
    }

    /// <summary>
    /// Before fields use even offsets from 210 and after fields use the next odd ones. The label
    /// calls below pass full IDs, which are 62000 plus these offsets. Tag slots follow the same
    /// even/odd split: 0, 2 … 10 for before and 1, 3 … 11 for after.
    /// </summary>
    private const int MSG_ID_TITLE = 200;

    private const int MSG_ID_BEFORE_HP = 210;

    private const int MSG_ID_BEFORE_MP = 212;

    private const int MSG_ID_BEFORE_POWER = 214;

    private const int MSG_ID_BEFORE_SPEED = 216;

    private const int MSG_ID_BEFORE_DEFENCE = 218;

    private const int MSG_ID_BEFORE_INTELLI = 220;

    private const int MSG_ID_AFTER_HP = 211;

    private const int MSG_ID_AFTER_MP = 213;

    private const int MSG_ID_AFTER_POWER = 215;

    private const int MSG_ID_AFTER_SPEED = 217;

    private const int MSG_ID_AFTER_DEFENCE = 219;

    private const int MSG_ID_AFTER_INTELLI = 221;

    public void Prepare(int partyOrder, List<CUserData.LEVELUP_INFO> infoList)
    {
        // InitParamLabels reads windowPrefabTag, so the window has to be created before Prepare is
        // called.
        Debug.Assert(this.IsCreateWindow);
        this.InitParamLabels(partyOrder, infoList);
    }

    private void InitParamLabels(int partyOrder, List<CUserData.LEVELUP_INFO> infoList)
    {
        // Child prefab 0 holds the before column and child 1 the after column. Each needs at least
        // six labels, in the order HP, MP, power, speed, defence, intelli.
        UILabel[] beforeTextList = this.windowPrefabTag.prefabChildList[0].textList;
        UILabel[] afterTextList = this.windowPrefabTag.prefabChildList[1].textList;
        // Party order maps to a unit ID, and that maps to the stored parameters. These already
        // contain the gains from every entry in infoList.
        DQ_PERSON_STATUS_PARAM statusParam = dq_main.SaveData.UserData.GetUnitParamCharaID(GUIUtility.GetUnitIDByOrder((ushort)partyOrder));
        base.SetTagString(this.windowPrefabTag.textList[0], 0, GUIUtility.GetNameByOrder(partyOrder), false);
        base.SetLabelText(this.windowPrefabTag.textList[0], 62200);
        int hpMax = statusParam.GetHpMax();
        int mpMax = statusParam.GetMpMax();
        int power = statusParam.st_param[0];
        int speed = statusParam.st_param[1];
        int defence = statusParam.st_param[2];
        int intelli = statusParam.st_param[3];
        // Start from the current values and subtract each level-up's gains. Example: a max HP of
        // 120 after two level-ups of +5 and +7 gives a before value of 108. An empty list leaves
        // before equal to after, so no row turns green.
        int beforeHpMax = hpMax;
        int beforeMpMax = mpMax;
        int beforePower = power;
        int beforeSpeed = speed;
        int beforeDefence = defence;
        int beforeIntelli = intelli;
        foreach (CUserData.LEVELUP_INFO levelUpInfo in infoList)
        {
            beforeHpMax -= levelUpInfo.hpmp[0];
            beforeMpMax -= levelUpInfo.hpmp[1];
            beforePower -= levelUpInfo.param[0];
            beforeSpeed -= levelUpInfo.param[1];
            beforeDefence -= levelUpInfo.param[2];
            beforeIntelli -= levelUpInfo.param[3];
        }
        base.SetTagValue(beforeTextList[0], 0, beforeHpMax, false);
        base.SetTagValue(beforeTextList[1], 2, beforeMpMax, false);
        base.SetTagValue(beforeTextList[2], 4, beforePower, false);
        base.SetTagValue(beforeTextList[3], 6, beforeSpeed, false);
        base.SetTagValue(beforeTextList[4], 8, beforeDefence, false);
        base.SetTagValue(beforeTextList[5], 10, beforeIntelli, false);
        base.SetLabelText(beforeTextList[0], 62210);
        base.SetLabelText(beforeTextList[1], 62212);
        base.SetLabelText(beforeTextList[2], 62214);
        base.SetLabelText(beforeTextList[3], 62216);
        base.SetLabelText(beforeTextList[4], 62218);
        base.SetLabelText(beforeTextList[5], 62220);
        base.SetTagValue(afterTextList[0], 1, hpMax, false);
        base.SetTagValue(afterTextList[1], 3, mpMax, false);
        base.SetTagValue(afterTextList[2], 5, power, false);
        base.SetTagValue(afterTextList[3], 7, speed, false);
        base.SetTagValue(afterTextList[4], 9, defence, false);
        base.SetTagValue(afterTextList[5], 11, intelli, false);
        base.SetLabelText(afterTextList[0], 62211);
        base.SetLabelText(afterTextList[1], 62213);
        base.SetLabelText(afterTextList[2], 62215);
        base.SetLabelText(afterTextList[3], 62217);
        base.SetLabelText(afterTextList[4], 62219);
        base.SetLabelText(afterTextList[5], 62221);
        // A row is green only when its summed gains are non-zero; gains that add up to zero show
        // white.
        afterTextList[0].color = ((hpMax != beforeHpMax) ? Color.green : Color.white);
        afterTextList[1].color = ((mpMax != beforeMpMax) ? Color.green : Color.white);
        afterTextList[2].color = ((power != beforePower) ? Color.green : Color.white);
        afterTextList[3].color = ((speed != beforeSpeed) ? Color.green : Color.white);
        afterTextList[4].color = ((defence != beforeDefence) ? Color.green : Color.white);
        afterTextList[5].color = ((intelli != beforeIntelli) ? Color.green : Color.white);
    }
}
