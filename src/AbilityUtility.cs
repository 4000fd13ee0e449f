/*
 * Ability helpers: icon names reuse the spell lookup by effect type, and use is allowed only when
 * player_grow's check returns NONE.
 */
using UnityEngine;

public static class AbilityUtility {
	public static string GetIconName( ACTION_EFFECT_E actEffType ) {
		return MagicSpellUtility.GetIconName( actEffType );
	}

	public static bool CheckUseActionEquip( int unitId, ACTION_LIST_E abilityId ) {
		// 装備不可チェックで失敗なら、リターン false
		if ( player_grow.CheckEnableUseSkill( unitId, abilityId ) != AC_EQUIP_CHECK_ITEMRESULT.NONE )
			return false;

		return true;
	}
}
