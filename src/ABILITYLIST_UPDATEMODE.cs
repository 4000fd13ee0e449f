/*
 * Declares ABILITYLIST_UPDATEMODE, an int-backed enum of three ability-list update modes numbered
 * 0 to 2.
 */
using UnityEngine;

/*
   Ability_Masterでは、
   特技リスト更新（ABILITYUPDATE_FIELDSPELL・ABILITYUPDATE_VIEWSTSSPELL・ABILITYUPDATE_VIEWSTSTOKUGI）
 */
public enum ABILITYLIST_UPDATEMODE : int
{
    ABILITYUPDATE_FIELDSPELL = 0,
    ABILITYUPDATE_VIEWSTSSPELL = 1,
    ABILITYUPDATE_VIEWSTSTOKUGI = 2,
};
