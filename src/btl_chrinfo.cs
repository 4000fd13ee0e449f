// Battle chara info helpers: unit categories, spell defence and effect, tension (tame) tables, and the saved chara layout (push/pop).
public static class btl_chrinfo
{
	// Skill effect bits of a chara (sts_param.skill_effect).
	public enum SKILL_BIT
	{
		KAISHIN_UP = 1 << 0,
		NO_MP_USE_S = 1 << 1,
		NO_MP_USE_L = 1 << 2,
		MPKAIFUKU_UP = 1 << 3,
		MIKIRI = 1 << 4,
		MITORERU_UP = 1 << 5,
		MITORERU_UP_S = 1 << 6,
		BONUS_JUMON = 1 << 7,
	}

	const int HERO_UNIT_ID_TOP	= 1000;	// heroes have unit ids from 1000 up
	const int CHARA_MAX			= 32;

	// Tension gauge volume of each tame level.
	static readonly int[] tension_volume = { 0, 5, 20, 50, 100 };

	// Chara layout saved by CBattleCharaMan.PushCharaInfo.
	public static int	mem_chara_pushed_count;
	public static int[]	mem_chara_scene_id			= new int[CHARA_MAX];
	public static int[]	mem_chara_unit_id			= new int[CHARA_MAX];
	public static int[]	mem_chara_first_unit_id		= new int[CHARA_MAX];
	public static int[]	mem_chara_begin_unit_id		= new int[CHARA_MAX];
	public static int[]	mem_chara_monster_sub_id	= new int[CHARA_MAX];
	public static int[]	mem_chara_group_id			= new int[CHARA_MAX];
	public static int[]	mem_chara_group_list_id		= new int[CHARA_MAX];

	public static int IN_RANGE( int v, int min, int max )
	{
		if( v < min ) return min;
		if( v > max ) return max;
		return v;
	}

	public static UNIT_CATEGORY get_unit_category( int unit_id )
	{
		if( unit_id < 0 ) return UNIT_CATEGORY.UNKNOWN;
		if( unit_id >= HERO_UNIT_ID_TOP ) return UNIT_CATEGORY.HERO;
		if( unit_id > 0 && System.Array.IndexOf( user_monsteam.GetMonsterTeamInfo().unique_id, unit_id ) >= 0 ) return UNIT_CATEGORY.MONSTER_EX;	// the called team's monsters
		return UNIT_CATEGORY.MONSTER;
	}

	// Monster type of a unit (its monster id); -1 when it has no monster param.
	public static int _unitid_to_monstertypeid( int unit_id )
	{
		BTL_MONSTER_PARAM param = btl_act.bactGetMonsterParam( unit_id );
		if( param == null ) return -1;
		return param.monsterId;
	}

	// 0 when both groups are on the same side (player or monster), else 1.
	public static int check_same_btlgroup( GROUP_ID group_a, GROUP_ID group_b )
	{
		return is_monster_group( group_a ) == is_monster_group( group_b ) ? 0 : 1;
	}

	static bool is_monster_group( GROUP_ID group_id )
	{
		return group_id >= GROUP_ID.MONSTERS1 && group_id <= GROUP_ID.MONSTERS4;
	}

	// Spell defence (0..3) of a unit for a spell kind: monsters from their param, heroes from the action table.
	public static int get_spell_defence( int unit_id, SPELL_DEFENCE spell_kind )
	{
		if( unit_id < HERO_UNIT_ID_TOP ) {
			BTL_MONSTER_PARAM param = btl_act.bactGetMonsterParam( unit_id );
			if( param == null ) return 0;
			return dq_calc_damage.getSpelldef( param.aSpellDefence, (int)spell_kind );
		}
		return dq_calc_damage.getSpelldef( btl_act.bactGetActionTable().aSpellDefence[ unit_id - HERO_UNIT_ID_TOP ], (int)spell_kind );
	}

	public static float get_spell_effective( MAGIC_TYPE spell_type, int spell_defence )
	{
		return btl_act.bactGetSpellProbRate( spell_type, spell_defence );
	}

	// Highest tame level of the heroes.
	public static int getTensionLimit()
	{
		return (int)TENSION_LEVEL.SUPER;
	}

	public static int get_tension_volume( int tame_lv )
	{
		return tension_volume[ IN_RANGE( tame_lv, 0, tension_volume.Length - 1 ) ];
	}

	// Power rate of a tame level for a side, from the action table (row 0: players, row 1: monsters).
	public static float get_tame_power_rate( GROUP_ABSID side, int tame_lv )
	{
		int row = side == GROUP_ABSID.MONSTER ? 1 : 0;
		return btl_act.bactGetActionTable().aTamePower[ row, tame_lv ];
	}
}
