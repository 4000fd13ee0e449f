/// <summary>
/// Static helpers for spell screens: icon names for action effects and for Lura destinations, MP
/// checks against a unit's current MP, and lookups of destination maps and their titles. The MP
/// checks go through GetUseMp, which asks the save data for the real cost. If the save data gives
/// none, GetUseMp falls back to the listed cost, or to the unit's whole MP when the listed cost is
/// 255.
/// </summary>
public static class MagicSpellUtility
{
	static readonly string[] LURA_DEST_ICON_SPRITE_NAME =
	{
		"_iconCastle",
		"_iconCave",
	};

	public static string GetIconName(ACTION_EFFECT_E actEffType)
	{
		string icon_name = "_air";		// 空行为
		switch (actEffType)
		{
			case ACTION_EFFECT_E.DAMAGE:
			case ACTION_EFFECT_E.SOKUSHI:
				icon_name = "_iconMagic_attack";
				break;

			case ACTION_EFFECT_E.KAIFUKU:
			case ACTION_EFFECT_E.FUKKATSU:
			case ACTION_EFFECT_E.MP_ADD:
			case ACTION_EFFECT_E.ZENKAIFUKU:
				icon_name = "_iconMagic_heal";
				break;

			case ACTION_EFFECT_E.NULL:
				icon_name = "_iconMagic_other";
				break;

			// Any effect not listed above, other than NULL, gets the assist icon.
			default:
				icon_name = "_iconMagic_assist";
				break;
		}
		return icon_name;
	}

	// Display icon by type of destination map

	public static string GetLuraIconName(int map_no)
	{
		// Map exception processing
		if( map_no == 201 ||
			map_no == 119 )
		{
			// Maps 201 and 119 always get the cave icon, before their map type is looked up.
			return LURA_DEST_ICON_SPRITE_NAME[1];
		}

		DQ_MT mapType = dq_mapinfo.GetMapSelType( map_no );
		switch( mapType )
		{
			case DQ_MT.TOWN:			//!< Town・Fraction
			case DQ_MT.CASTLE:			//!< Castle
			case DQ_MT.SINDEN:			//!< Shrine
			case DQ_MT.SUB:				//!< Sub-Map
				// Castle Icon
				return LURA_DEST_ICON_SPRITE_NAME[0];

			case DQ_MT.TOWER:			//!< Tower
			case DQ_MT.DUNGEON:			//!< Dungeon
				// Cave Icon
				return LURA_DEST_ICON_SPRITE_NAME[1];

			default:
				// An unexpected map type asserts, then falls through to return an empty name.
				Debug.AssertMsg( false, "Lura MapType error." );	// Unexpected
				break;
		}

		return string.Empty;
	}

	public static bool CheckUseMP( int unit_id, int use_mp )
	{
		CUserData user_data = dq_main.SaveData.UserData;
		DQ_PERSON_STATUS_PARAM status_data = user_data.GetUnitParamCharaID(unit_id);
		int now_mp = status_data.GetMp();

		// Compares with the raw cost, without the adjustment that GetUseMp applies.
		return now_mp >= use_mp;
	}

	public static bool CheckUseActionMP( int unit_id, int ability_id)
	{
		bool use_mp = false;
		ACTION_DATA act_info = btl_act.bactGetActionData((ACTION_LIST_E)ability_id);
		// The ACTION_DATA overload returns 1 only when the unit can cast.
		if ( CheckUseActionMP( unit_id, act_info ) == 1 )
		{
			use_mp = true;
		}

		return use_mp;
	}

	public static int CheckUseActionMP( int unit_id, ACTION_DATA check_action)
	{
		CUserData user_data = dq_main.SaveData.UserData;
		DQ_PERSON_STATUS_PARAM status_data = user_data.GetUnitParamCharaID(unit_id);
		if (check_action == null)
		{
			return 0;
		}

		int need_mp = GetUseMp(unit_id, check_action.usedMP);
		int now_mp = status_data.GetMp();

		// A need of 255 or more skips the plain shortage check. For example, needing 8 with 5 MP
		// fails, but needing 255 with 5 MP passes.
		if (need_mp < 255 && now_mp < need_mp)
		{
			return 0;							// 失敗
		}
		// Any positive cost is refused at 0 MP, including the 1000 that GetUseMp returns for an
		// all-MP spell.
		if ((need_mp > 0) && (now_mp == 0))
		{
			return 0;
		}
		// MAHOAGERU effects also fail at 0 MP, even when they cost nothing.
		if ((check_action.effectType == ACTION_EFFECT_E.MAHOAGERU) && (now_mp == 0))
		{
			return 0;
		}

		return 1;
	}

	public static int GetUseMp(int unit_id, int use_mp)
	{
		CUserData user_data = dq_main.SaveData.UserData;
		DQ_PERSON_STATUS_PARAM status_data = user_data.GetUnitParamCharaID(unit_id);
		int ret = user_data.GetUseMp(unit_id, use_mp, 1, status_data.GetMp());
		// A negative result from the save data means there is no adjusted cost, so the listed cost
		// is used with the special cases below.
		if (ret < 0)
		{
			ret = use_mp;
			int nEmp_mp = status_data.GetMpMax();
			// A unit whose max MP is 255 pays the listed cost unchanged.
			if (nEmp_mp == 255)
			{
				return use_mp;
			}

			// A listed cost of 255 takes all current MP. At 0 MP the cost becomes 1000, which
			// CheckUseActionMP then refuses.
			if ( use_mp == 255)
			{
				// All Mp Eaters
				ret = status_data.GetMp();
				if (ret == 0)
				{
					ret = 1000;
				}
			}
		}
		return ret;
	}

	// Get number of destinations
	public static int CheckRulaDestination( int ability, int boot_item_no )
	{
		return fldcmd_tactics._rula_map_num;
	}

	// Get actual physical location (battle and menu)
	public static int GetRulaDestination( int index )
	{
		int ret = -1;
		// An index outside the destination array gives -1 instead of throwing.
		if ( 0 <= index && index < normal_cmd._rula_map_no.Length )
		{
			ret = normal_cmd._rula_map_no[index];
		}
		return ret;
	}

	// Get map title
	public static string GetRulaMapTitle( int map_no )
	{
		string title = dq_mapinfo.GetMapTitle( map_no );
		if ( !string.IsNullOrEmpty( title ) )
		{
			// For map 247, a non-empty title is replaced by a common message whenever the monster
			// team story progress is anything other than TEAM1. A null or empty title is returned
			// unchanged.
			if ( map_no == 247 )
			{
				// Specification that the battle castle name changes depending on the progress of the battle castle story
				if ( user_monsteam.CheckMonsterTeamProgress() != user_monsteam.MONS_STORY_PROG.TEAM1 )
				{
					title = MessageManager.GetCommonMsgBody( 61212, true );
				}
			}
		}
		
		return title;
	}
}
