
/// <summary>
/// Holds one AI action candidate: its action, target, item, damage and a score. The comparison
/// operators rank candidates by score alone.
/// </summary>
public class DQ_AI_THINK_PARAM
{
	public ACTION_LIST_E			action_id;
	public GROUP_ID					target_group_id;
	public int						target_group_list_id;
	public int						scene_id;
	public ACTION_CHAR_LIST			pTarCharInfo;
	public int						select_priority;
	public int						dmg;
	public int						use_item_id;
	public int						use_have_item_id;
	public float					score;
	public bool						fail_second_check;
	public bool						heal_dying_chara;

	public DQ_AI_THINK_PARAM() 
	{
		Init();
	}

	/// <summary>
	/// Resets all fields to their defaults. The constructor calls it, so a reused instance starts
	/// out the same as a new one.
	/// </summary>
	public void Init()
	{
		action_id				= ACTION_LIST_E.NONE;
		target_group_id			= GROUP_ID.HEROES;
		target_group_list_id	= 0;
		scene_id			    = -1;
		pTarCharInfo			= null;
		select_priority			= 0;
		dmg						= 0;
		use_item_id				= 0;
		use_have_item_id		= 0;
		score					= 0.0f;
		fail_second_check		= false;
		heal_dying_chara		= false;	// 戦闘不能のキャラを回復するかどうか
	}

	/// <summary>
	/// Compares score only. With equal scores, &gt;= and &lt;= are both true while &gt; and &lt;
	/// are both false.
	/// </summary>
	public static bool operator > ( DQ_AI_THINK_PARAM t1, DQ_AI_THINK_PARAM t2 )
	{
		return ( t1.score > t2.score );
	}

	public static bool operator >= ( DQ_AI_THINK_PARAM t1, DQ_AI_THINK_PARAM t2 )
	{
		return ( t1.score >= t2.score );
	}

	public static bool operator < ( DQ_AI_THINK_PARAM t1, DQ_AI_THINK_PARAM t2 )
	{
		return ( t1.score < t2.score );
	}

	public static bool operator <= ( DQ_AI_THINK_PARAM t1, DQ_AI_THINK_PARAM t2 )
	{
		return ( t1.score <= t2.score );
	}
}
