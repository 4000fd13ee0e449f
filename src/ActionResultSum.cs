// Tally of one action's results for CreateVisCommand: counts of primary, added and counter targets
// (damaged or not, effective or not) and the list of visual commands built from them.
public class ActionResultSum
{
	public VIS_COMMAND			viscom;
	public brsCActionResult		act_rslt;
	public CREATE_VIS_INFO		info;
	protected VIS_TECH_INFO		p_tech_info;

	public int					msg_unique_id;
	public ACTION_LIST_E		action_id;
	/// <summary>
	/// InitActionInfo sets this to the same value as action_id. If action_id is reassigned later,
	/// this still holds the first id, and CreateVISObj copies both into every command it makes.
	/// </summary>
	public ACTION_LIST_E		action_id_org;
	public int					act_info_id;
	public int					act_unit_id;
	public BTL_CHARA_INFO		p_act_chara_info;
	protected int				act_cnt;
	/// <summary>
	/// InitActionInfo stores its act_cnt_max argument here rather than in the public act_cnt_max,
	/// and CreateVISObj copies this value into each command's action_count_max.
	/// </summary>
	protected int				act_cnt_max_actor;

	public int					act_cnt_max;
	public int					tgt_grp_num;
	public int					tgt_grp_actnum;
	public int					team_tech_num;
	public int					total_num;
	public int					tgt_recover_num;
	public int					tgt_self_num;
	public ushort				ctr_dmg_cause_item_no;
	public bool					ctr_dmg_v_by_yaiba_yoroi;
	public bool					tgt_dmg_by_hayabusa_ken;
	public int					ctr_metamorphose;

	/// <summary>
	/// The tgt_ block holds five sets of the same six fields (num, top, top_uid, top_sid,
	/// is_same_unit, is_alone); the add_ and ctr_ blocks below repeat that layout for added and
	/// counter targets.
	/// </summary>
	public int				tgt_num;
	public brsCTargetInfo	tgt_top;
	public ushort			tgt_top_uid;
	public ushort			tgt_top_sid;
	public bool				tgt_is_same_unit;
	public bool				tgt_is_alone;
	public int				tgt_dmg_num;
	public brsCTargetInfo	tgt_dmg_top;
	public ushort			tgt_dmg_top_uid;
	public ushort			tgt_dmg_top_sid;
	public bool				tgt_dmg_is_same_unit;
	public bool				tgt_dmg_is_alone;
	public int				tgt_dmg_v_num;
	public brsCTargetInfo	tgt_dmg_v_top;
	public ushort			tgt_dmg_v_top_uid;
	public ushort			tgt_dmg_v_top_sid;
	public bool				tgt_dmg_v_is_same_unit;
	public bool				tgt_dmg_v_is_alone;
	public int				tgt_ndmg_num;
	public brsCTargetInfo	tgt_ndmg_top;
	public ushort			tgt_ndmg_top_uid;
	public ushort			tgt_ndmg_top_sid;
	public bool				tgt_ndmg_is_same_unit;
	public bool				tgt_ndmg_is_alone;
	public int				tgt_ndmg_v_num;
	public brsCTargetInfo	tgt_ndmg_v_top;
	public ushort			tgt_ndmg_v_top_uid;
	public ushort			tgt_ndmg_v_top_sid;
	public bool				tgt_ndmg_v_is_same_unit;
	public bool				tgt_ndmg_v_is_alone;

	public int				add_num;
	public brsCTargetInfo	add_top;
	public ushort			add_top_uid;
	public ushort			add_top_sid;
	public bool				add_is_same_unit;
	public bool				add_is_alone;
	public int				add_dmg_num;
	public brsCTargetInfo	add_dmg_top;
	public ushort			add_dmg_top_uid;
	public ushort			add_dmg_top_sid;
	public bool				add_dmg_is_same_unit;
	public bool				add_dmg_is_alone;
	public int				add_dmg_v_num;
	public brsCTargetInfo	add_dmg_v_top;
	public ushort			add_dmg_v_top_uid;
	public ushort			add_dmg_v_top_sid;
	public bool				add_dmg_v_is_same_unit;
	public bool				add_dmg_v_is_alone;
	public int				add_ndmg_num;
	public brsCTargetInfo	add_ndmg_top;
	public ushort			add_ndmg_top_uid;
	public ushort			add_ndmg_top_sid;
	public bool				add_ndmg_is_same_unit;
	public bool				add_ndmg_is_alone;
	public int				add_ndmg_v_num;
	public brsCTargetInfo	add_ndmg_v_top;
	public ushort			add_ndmg_v_top_uid;
	public ushort			add_ndmg_v_top_sid;
	public bool				add_ndmg_v_is_same_unit;
	public bool				add_ndmg_v_is_alone;

	public int				ctr_num;
	public brsCTargetInfo	ctr_top;
	public ushort			ctr_top_uid;
	public ushort			ctr_top_sid;
	public bool				ctr_is_same_unit;
	public bool				ctr_is_alone;
	public int				ctr_dmg_num;
	public brsCTargetInfo	ctr_dmg_top;
	public ushort			ctr_dmg_top_uid;
	public ushort			ctr_dmg_top_sid;
	public bool				ctr_dmg_is_same_unit;
	public bool				ctr_dmg_is_alone;
	public int				ctr_dmg_v_num;
	public brsCTargetInfo	ctr_dmg_v_top;
	public ushort			ctr_dmg_v_top_uid;
	public ushort			ctr_dmg_v_top_sid;
	public bool				ctr_dmg_v_is_same_unit;
	public bool				ctr_dmg_v_is_alone;
	public int				ctr_ndmg_num;
	public brsCTargetInfo	ctr_ndmg_top;
	public ushort			ctr_ndmg_top_uid;
	public ushort			ctr_ndmg_top_sid;
	public bool				ctr_ndmg_is_same_unit;
	public bool				ctr_ndmg_is_alone;
	public int				ctr_ndmg_v_num;
	public brsCTargetInfo	ctr_ndmg_v_top;
	public ushort			ctr_ndmg_v_top_uid;
	public ushort			ctr_ndmg_v_top_sid;
	public bool				ctr_ndmg_v_is_same_unit;
	public bool				ctr_ndmg_v_is_alone;

	/// <summary>
	/// Holds at most 128 registered commands in creation order, and VisObjListNum counts the filled
	/// slots. Once that count reaches the array length, CreateVISObj stops registering but still
	/// returns the command.
	/// </summary>
	public VIS_COMMAND_OBJ[]	pVisObjList	= new VIS_COMMAND_OBJ[128];
	public int					VisObjListNum;

	/// <summary>
	/// Only stores the four references. InitActionInfo must run before CreateVISObj, which copies
	/// action_id, the counts and the fallback actor that InitActionInfo sets.
	/// </summary>
	public ActionResultSum( VIS_COMMAND viscom, brsCActionResult act_rslt, CREATE_VIS_INFO info, VIS_TECH_INFO p_tech_info )
	{
		this.viscom			= viscom;
		this.act_rslt		= act_rslt;
		this.info			= info;
		this.p_tech_info	= p_tech_info;
	}

	// Action-wide data, taken from the first result.
	public void InitActionInfo( ACTION_LIST_E action_id, int act_cnt, int act_cnt_max, brsCTargetInfo actor_info, int act_info_id, int act_unit_id )
	{
		this.action_id			= action_id;
		this.action_id_org		= action_id;
		this.act_cnt			= act_cnt;
		this.act_cnt_max_actor	= act_cnt_max;
		this.act_info_id		= act_info_id;
		this.act_unit_id		= act_unit_id;
		// Kept as the actor to use when a result's own actor id finds no chara.
		this.p_act_chara_info	= dq_battle.btlChrMan.GetCharaInfoPtrScene( act_info_id );
	}

	// Takes a free visual command for the result's actor, sets it up for this action and adds it to the list.
	public VIS_COMMAND_OBJ CreateVISObj( brsCAction result, int target_num, int areaoff, bool regist )
	{
		VIS_COMMAND_OBJ pVisObj = viscom.SearchSpaceVISCOMMAND( target_num );
		// When no free command is found, null comes back and nothing is set up or registered.
		if( !pVisObj ) return null;

		BTL_CHARA_INFO actor = dq_battle.btlChrMan.GetCharaInfoPtrScene( result.GetActorInfoID() );
		// Falls back to the action's actor from InitActionInfo when the result's actor id resolves
		// to nothing.
		if( !actor ) actor = p_act_chara_info;
		// VisObjListNum is passed before any registration below, so with regist set and room left
		// it equals the slot this command takes, for example 2 when two commands are already
		// listed.
		viscom.InitVISCOMMAND( pVisObj, null, actor, VisObjListNum );

		pVisObj.action_tagid		= action_id;
		pVisObj.action_tagid_org	= action_id_org;
		// The action data is looked up by action_id, not by action_id_org.
		pVisObj.p_action_data		= dq_battle.monsterAI.getActionDataPtr( action_id );
		pVisObj.action_count		= act_cnt;
		pVisObj.action_count_max	= act_cnt_max_actor;
		pVisObj.use_item_no			= result.GetCauseItemNo();
		pVisObj.pVisTechInfo		= p_tech_info;

		// With regist false, the command is set up and returned but left out of pVisObjList.
		if( regist && VisObjListNum < pVisObjList.Length ) {
			pVisObjList[ VisObjListNum++ ] = pVisObj;
		}
		return pVisObj;
	}

	// Adds the result's target to the visual command.
	public BTL_ACTION_TARGETINFO CreateVISTarget( VIS_COMMAND_OBJ pVisObj, brsCAction result )
	{
		BTL_CHARA_INFO target = dq_battle.btlChrMan.GetCharaInfoPtrScene( result.GetTargetInfoID() );
		BTL_ACTION_TARGETINFO pTrgInfo = viscom.GetVISCOMMANDNextTarget( pVisObj, target );
		// When no target slot is left, null is returned and no target fields are filled.
		if( !pTrgInfo ) return null;
		InitializeVISTarget( pTrgInfo, result );
		return pTrgInfo;
	}

	// Fills a target entry from the result's target and its state after the action.
	public void InitializeVISTarget( BTL_ACTION_TARGETINFO p_tgt_obj, brsCAction result )
	{
		// The status before the action comes from GetBeforeInfo, while hp, max hp, status and tame
		// level all come from the after info.
		brsCTargetInfo after = result.GetAfterInfo();
		p_tgt_obj.p_chara_info			= dq_battle.btlChrMan.GetCharaInfoPtrScene( result.GetTargetInfoID() );
		p_tgt_obj.cause_item_no			= result.GetCauseItemNo();
		p_tgt_obj.react_status_before	= result.GetBeforeInfo().GetStatus();
		p_tgt_obj.hp					= after.GetHP();
		p_tgt_obj.hp_max				= after.GetMaxHP();
		p_tgt_obj.result_status			= after.GetStatus();
		p_tgt_obj.tame_level			= after.GetTame();
		p_tgt_obj.is_effective			= result.IsEffectiveAction();
	}

	// Frees a visual command; the last one of the list also leaves the list.
	public void RemoveVISObj( VIS_COMMAND_OBJ pVisObj )
	{
		// The command is always freed, but it leaves pVisObjList only when it is the last entry.
		// With [A, B], removing B gives [A] and a count of 1, while removing A first leaves both
		// slots and the count at 2.
		viscom.DelVISCOMMAND( pVisObj );
		if( VisObjListNum > 0 && pVisObjList[ VisObjListNum - 1 ] == pVisObj ) {
			pVisObjList[ --VisObjListNum ] = null;
		}
	}

	// Drops the visual command's current (last) target.
	public void RemoveVISTarget( VIS_COMMAND_OBJ pVisObj )
	{
		// Delegates to viscom; pVisObjList and VisObjListNum stay as they are.
		viscom.DelVISCOMMANDCurrTarget( pVisObj );
	}

	// Drops the visual command's current (last) self reaction.
	public void RemoveVISSelfReaction( VIS_COMMAND_OBJ pVisObj )
	{
		viscom.DelVISCOMMANDCurrSelfReaction( pVisObj );
	}
}
