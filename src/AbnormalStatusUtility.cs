/// <summary>
/// Picks the status label text and icon sprite to show for one party member. Each method writes
/// both ref arguments and returns true, or leaves them untouched and returns false when nothing
/// applies. Each method tests conditions in a fixed order and stops at the first match, so that
/// order is the display priority. Saved user data drives the field overload and the first battle
/// overload; the second battle overload reads a live battle character instead.
/// </summary>
public static class AbnormalStatusUtility {

	/// <summary>
	/// Death uses its own sprite and every other condition shares SPRITE_NAME_ABNORMAL, so the
	/// sprite alone only tells dead from not dead.
	/// </summary>
	private static readonly string SPRITE_NAME_DEAD = "_statusWindow_Dead";
	private static readonly string SPRITE_NAME_ABNORMAL = "_statusWindow_Abnormale";

	/// <summary>
	/// The field variant checks only death, one status flag and cursed equipment, so conditions
	/// that only the battle variants test never show here.
	/// </summary>
	public static bool GetDisplayFieldInfo( int charId , ref string labelText , ref string spriteName ){
		CUserData ud = dq_main.SaveData.UserData;

		// A current HP at or below HP_RATE_DEAD counts as dead and outranks every other condition,
		// even if status flags are still set.
		if( ud.GetHp( charId , GETUSER_PARAM.GETUSER_PARAM_NOW ) <= NGUIGlobalSetting.HP_RATE_DEAD ){
			// 死亡
			labelText = MsgUtility.GetDeadString();
			spriteName = AbnormalStatusUtility.SPRITE_NAME_DEAD;
			return true;
		}

		if( ud.CheckStatusInfo( charId, 4194304L ) != 0L ){
			// 毒状態
			labelText = MsgUtility.GetPoisonString();
			spriteName = AbnormalStatusUtility.SPRITE_NAME_ABNORMAL;
			return true;
		}

		if ( user_param.NowCurseEquipAll( charId ) != 0 ) {
			// 呪いアイテム装備中
			labelText = MsgUtility.GetCurseEquipString();
			spriteName = AbnormalStatusUtility.SPRITE_NAME_ABNORMAL;
			return true;
		}

		return false;
	}

	/// <summary>
	/// This battle variant over saved data has the same death and curse tests as the field variant,
	/// with a longer chain of status flags between them. The order of that chain decides which
	/// single label appears when several flags apply.
	/// </summary>
	public static bool GetDisplayBattleInfo( int charId , ref string labelText , ref string spriteName ){
		CUserData ud = dq_main.SaveData.UserData;

		if( ud.GetHp( charId , GETUSER_PARAM.GETUSER_PARAM_NOW ) <= NGUIGlobalSetting.HP_RATE_DEAD ){
			// 死亡
			labelText = MsgUtility.GetDeadString();
			spriteName = AbnormalStatusUtility.SPRITE_NAME_DEAD;
			return true;
		}

		if( ud.CheckStatusInfo( charId, 8L ) != 0L ){
			// マヒ
			labelText = MsgUtility.GetParalysisString();
			spriteName = AbnormalStatusUtility.SPRITE_NAME_ABNORMAL;
			return true;
		}

		if( ud.CheckStatusInfo( charId, 16L ) != 0L ){
			// 眠り
			labelText = MsgUtility.GetSleepString();
			spriteName = AbnormalStatusUtility.SPRITE_NAME_ABNORMAL;
			return true;
		}

		if( ud.CheckStatusInfo( charId, 262144L ) != 0L ){
			// 混乱
			labelText = MsgUtility.GetConfuseString();
			spriteName = AbnormalStatusUtility.SPRITE_NAME_ABNORMAL;
			return true;
		}

		if( ud.CheckStatusInfo( charId, 2097152L ) != 0L ){
			// 猛毒状態
			labelText = MsgUtility.GetPoisonHighString();
			spriteName = AbnormalStatusUtility.SPRITE_NAME_ABNORMAL;
			return true;
		}

		if( ud.CheckStatusInfo( charId, 4194304L ) != 0L ){
			// 毒状態
			labelText = MsgUtility.GetPoisonString();
			spriteName = AbnormalStatusUtility.SPRITE_NAME_ABNORMAL;
			return true;
		}

		// Three separate flags collapse into one label. Any one of them is enough, and they rank
		// below both poison levels.
		if( ud.CheckStatusInfo( charId, 64L ) != 0L || ud.CheckStatusInfo( charId, 256L ) != 0L || ud.CheckStatusInfo( charId, 128L ) != 0L ){
			labelText = MsgUtility.GetManusaString();
			spriteName = AbnormalStatusUtility.SPRITE_NAME_ABNORMAL;
			return true;
		}

		if( ud.CheckStatusInfo( charId, 32768L ) != 0L ){
			labelText = MsgUtility.GetMahotonString();
			spriteName = AbnormalStatusUtility.SPRITE_NAME_ABNORMAL;
			return true;
		}

		if ( user_param.NowCurseEquipAll( charId ) != 0 ) {
			// 呪いアイテム装備中
			labelText = MsgUtility.GetCurseEquipString();
			spriteName = AbnormalStatusUtility.SPRITE_NAME_ABNORMAL;
			return true;
		}

		return false;
	}

	public static bool GetDisplayBattleInfo( BTL_CHARA_INFO btlCharaInfo, ref string labelText , ref string spriteName ){
		// Death here means HP of zero or less, not the HP_RATE_DEAD threshold that the saved-data
		// overloads compare against.
		if( btlCharaInfo.GetHp() <= 0 ){
			// 死亡
			labelText = MsgUtility.GetDeadString();
			spriteName = AbnormalStatusUtility.SPRITE_NAME_DEAD;
			return true;
		}

		if( btlCharaInfo.CheckState( 8L ) ){
			// マヒ
			labelText = MsgUtility.GetParalysisString();
			spriteName = AbnormalStatusUtility.SPRITE_NAME_ABNORMAL;
			return true;
		}

		if( btlCharaInfo.CheckState( 16L ) ){
			// 眠り
			labelText = MsgUtility.GetSleepString();
			spriteName = AbnormalStatusUtility.SPRITE_NAME_ABNORMAL;
			return true;
		}

		if( btlCharaInfo.CheckState( 262144L ) ){
			// 混乱
			labelText = MsgUtility.GetConfuseString();
			spriteName = AbnormalStatusUtility.SPRITE_NAME_ABNORMAL;
			return true;
		}

		if( btlCharaInfo.CheckState( 2097152L ) ){
			// 猛毒状態
			labelText = MsgUtility.GetPoisonHighString();
			spriteName = AbnormalStatusUtility.SPRITE_NAME_ABNORMAL;
			return true;
		}

		if( btlCharaInfo.CheckState( 4194304L ) ){
			// 毒状態
			labelText = MsgUtility.GetPoisonString();
			spriteName = AbnormalStatusUtility.SPRITE_NAME_ABNORMAL;
			return true;
		}

		if( btlCharaInfo.CheckState( 64L ) || btlCharaInfo.CheckState( 256L ) || btlCharaInfo.CheckState( 128L ) ){
			labelText = MsgUtility.GetManusaString();
			spriteName = AbnormalStatusUtility.SPRITE_NAME_ABNORMAL;
			return true;
		}

		if( btlCharaInfo.CheckState( 32768L ) ){
			labelText = MsgUtility.GetMahotonString();
			spriteName = AbnormalStatusUtility.SPRITE_NAME_ABNORMAL;
			return true;
		}

		// Cursed equipment is read as a state flag on the battle character instead of through
		// user_param, but it still keeps last place as in the other overloads.
		if( btlCharaInfo.CheckState( 33554432L ) ){
			// 呪いアイテム装備中
			labelText = MsgUtility.GetCurseEquipString();
			spriteName = AbnormalStatusUtility.SPRITE_NAME_ABNORMAL;
			return true;
		}

		return false;
	}

}
