/*
 * Turns the simulated results of one battle action into the list of visual command objects that
 * play it on screen. CreateVisCommand walks every result once and tallies into an ActionResultSum
 * how many primary targets, added hits and counters there were, which of them carried damage or
 * damage above zero, and whether they all hit one unit or one single target. It then hands the
 * tally to a presentation routine chosen by action ID. After that it makes several passes over the
 * objects that routine built, to set messages, reduce effects, drop reserved entries and swap one
 * action tag. SetVisAction_ParameterChange and SetVisAction_ETC fill a single target entry for
 * parameter-change and miscellaneous results, and count successes on its object.
 */
using System.Diagnostics;
using UnityEngine;

public static partial class btl_viscom
{
	
	/// <summary>
	/// パラメータ変更実行情報設定
	/// </summary>
	/// <param name="sum"></param>
	/// <param name="param"></param>
	/// <param name="result"></param>
	public static void	SetVisAction_ParameterChange( ActionResultSum sum, ref ActionParam param, brsCAction result )
	{
		/* =============================================================
			パラメータ変更エフェクトテーブル
		   ============================================================= */
		
		brsCParamUp				param_r				= result.GetParamUpResult();
		// Results without a parameter-up part produce nothing. The guards that follow also return
		// before any field is written, so an incomplete result leaves the target entry and the
		// object's success count untouched.
		if( !param_r ) {
			return;
		}

		brsCTargetInfo			before_info			= result.GetBeforeInfo();
		// The before and after infos are only checked for presence here; nothing below reads them.
		brsCTargetInfo			after_info			= result.GetAfterInfo();

		VIS_COMMAND_OBJ 		pVisObj				= param.pVisObj;
		BTL_ACTION_TARGETINFO	pVisTarget			= param.pVisTarget;

		if( !before_info ) {
			return;
		}
		
		if( !after_info ) {
			return;
		}

		if( !pVisObj ) {
			return;
		}

		if( !pVisTarget ) {
			return;
		}

		if( result.IsEffectiveAction() ) {
			// For an effective action, the shown value is the sum of the six actual changes. For
			// example, +3 strength and +2 agility with the rest at 0 give add_point and
			// result_point of 5.
			pVisTarget.add_point =	param_r.GetActualStr() +
									param_r.GetActualAgi() +
									param_r.GetActualSta() +
									param_r.GetActualWis() +
									param_r.GetActualMhp() +
									param_r.GetActualMmp();
			pVisTarget.result_point = pVisTarget.add_point;
		}else{

			// Only result_point is cleared here; add_point keeps whatever value it already held
			// when the check below runs.
			pVisTarget.result_point = 0;
		}
		
		// A positive total marks the target as a parameter-change success and bumps the object's
		// success_cnt. CreateVisCommand later reads that count to decide whether the object keeps
		// its effect or is reduced to a message.
		if( pVisTarget.add_point > 0 ) {
			pVisTarget.reaction = 
								BTL_DMG_REACT.PARAMETER_CHG;
			pVisTarget.msg_info.is_success = true;
			++(param.pVisObj.success_cnt);
		}else{
			pVisTarget.reaction = 
								BTL_DMG_REACT.NO_REACT;
			pVisTarget.msg_info.is_success = false;
		}
	}

	/// <summary>
	/// ETC情報設定
	/// </summary>
	/// <param name="sum"></param>
	/// <param name="param"></param>
	/// <param name="result"></param>
	public static void	SetVisAction_ETC( ActionResultSum sum, ref ActionParam param, brsCAction result )
	{
		/* =============================================================
			ETCエフェクトテーブル
		   ============================================================= */
		
		brsCEtc					etc_r				= result.GetEtcResult();
		// These are the same early-return guards as in the parameter-change case: nothing is
		// written unless the misc result, both infos, the object and the target entry all exist.
		if( !etc_r ) {
			return;
		}

		brsCTargetInfo			before_info			= result.GetBeforeInfo();
		brsCTargetInfo			after_info			= result.GetAfterInfo();

		VIS_COMMAND_OBJ 		pVisObj				= param.pVisObj;
		BTL_ACTION_TARGETINFO	pVisTarget			= param.pVisTarget;

		if( !before_info ) {
			return;
		}
		
		if( !after_info ) {
			return;
		}

		if( !pVisObj ) {
			return;
		}

		if( !pVisTarget ) {
			return;
		}

		if( param.pVisTarget ) {
			// The outcome comes from the action-wide reserved_result in sum.info, not from this
			// single result, so every target handled for one action gets the same reaction.
			if( sum.info.reserved_result == dq_dat_def.RESERVED_RESULT_E.RESERVED_RESULT_SUCCESS ) {
				param.pVisTarget.reaction = BTL_DMG_REACT.ABOUT_SUCCESS;
				param.pVisTarget.msg_info.is_success = true;
				++(param.pVisObj.success_cnt);
				// As a side effect, seed actions grant skill points to the target's info ID:
				// SEED_SKILL_SUPER adds 10 and SKILL_TANE adds 5. The grant happens on every call
				// that reaches this point, so handling the same result twice grants the points
				// twice.
				if( sum.action_id == ACTION_LIST_E.SKILL_TANE ||
					sum.action_id == ACTION_LIST_E.SEED_SKILL_SUPER ) {
					int			tmp_unit_no = result.GetTargetInfoID();
					int			point_cnt;
					if( sum.action_id == ACTION_LIST_E.SEED_SKILL_SUPER ) {
						point_cnt		= 10;
					}else{
						point_cnt		= 5;
					}
					SkillUtility.AddRemainSkillPoint( tmp_unit_no, point_cnt );
				}
			}else if( sum.info.reserved_result == dq_dat_def.RESERVED_RESULT_E.RESERVED_RESULT_FAILURE ) {
				param.pVisTarget.reaction = BTL_DMG_REACT.ABOUT_FAILURE;
				param.pVisTarget.msg_info.is_success = false;
			}else{
				param.pVisTarget.reaction = BTL_DMG_REACT.NO_REACT;
				param.pVisTarget.msg_info.is_success = false;
			}
		}
	}

	/// <summary>
	/// プレイVIS情報作成
	/// </summary>
	/// <param name="viscom"></param>
	/// <param name="act_rslt"></param>
	/// <param name="info"></param>
	/// <param name="p_tech_info"></param>
	public static void 	CreateVisCommand(
		VIS_COMMAND			viscom,
		brsCActionResult	act_rslt,
		CREATE_VIS_INFO		info,
		VIS_TECH_INFO		p_tech_info
	)
	{
		// sum carries the whole tally and the list of visual objects through the counting loop,
		// the chosen routine and the later passes.
		ActionResultSum		sum = new ActionResultSum(
											viscom,
											act_rslt,
											info,
											p_tech_info );

		brsCAction				action;
		bool					isFirstInit = true;
		
		// GetStart and GetEnd bracket the walk over the results. Get hands back each result in
		// turn, and the loop ends when it yields nothing.
		act_rslt.GetStart();

		while( ( action = sum.act_rslt.Get() ) ) {

			/* =============================================================
				集計準備処理
			   ============================================================= */
			PrintResultInfoForDebug( sum, action );

			// Action-wide data comes from the first result only: action ID, actor, call counts,
			// target group, group action count and team-tech count. Later results are not compared
			// against it.
			if( isFirstInit == true ) {
				sum.InitActionInfo(
					action.GetActionID(),
					action.GetActorInfo().GetActionCnt(),
					action.GetActorInfo().GetActionCntMax(),
					action.GetActorInfo(),
					action.GetActorInfoID(),
					action.GetActorUnitID() );
				
				// These counts are narrowed to byte, so a value above 255 would wrap.
				sum.tgt_grp_num = (byte)action.GetTargetGroupNum();
				sum.tgt_grp_actnum = (byte)action.GetGroupActNum();
				sum.team_tech_num = (byte)action.GetTeamTechNum();
				
				/* FirstInit終了 */
				isFirstInit = false;
			}

			// act_cnt_max rises to the largest call count seen in any result. For example, results
			// with call counts 1, 2 and 3 leave it at 3 if it started lower.
			if( sum.act_cnt_max < action.GetActionCallCnt() ) {
				sum.act_cnt_max = (byte)action.GetActionCallCnt();
			}

			int					tgt_sim_unit_id		= action.GetTargetUnitID();
			int					tgt_sim_id			= action.GetTargetInfoID();
			BTL_CHARA_INFO		tgt_sim_ptr			= dq_battle.btlChrMan.GetCharaInfoPtrScene( tgt_sim_id );
			/* いない確認 */
			if( tgt_sim_ptr ) {
				// When the target is found in the scene, its first_unit_id replaces the unit ID
				// the result reported. The same-unit checks below therefore compare scene units.
				tgt_sim_unit_id	= tgt_sim_ptr.first_unit_id;
			}
		
			/* =============================================================
				集計処理
			   ============================================================= */

			/* TARGET -------------------------------------------------- */
			sum.total_num++;
			// Every result adds to total_num. Non-counter results are split by call count: a count
			// of 1 is a primary target (tgt_*), and any other count is an added hit (add_*). Each
			// bucket keeps the after-info and IDs of its first entry. is_same_unit turns false
			// once another unit ID appears, and is_alone turns false once another target ID
			// appears.
			if( !action.GetCounterFlag() ) {
				if( action.GetActionCallCnt() == 1 ) {
					sum.tgt_num++;
					if( !sum.tgt_top ) {
						sum.tgt_top = action.GetAfterInfo();
						sum.tgt_top_uid = (ushort)tgt_sim_unit_id;
						sum.tgt_top_sid = (ushort)tgt_sim_id;
						sum.tgt_is_same_unit = true;
						sum.tgt_is_alone = true;
					}else{
						if( sum.tgt_top_uid !=tgt_sim_unit_id ) {
							sum.tgt_is_same_unit = false;
						}
						if( sum.tgt_top_sid !=tgt_sim_id ) {
							sum.tgt_is_alone = false;
						}
					}
					// tgt_self_num counts primary targets whose info ID equals the actor's info
					// ID.
					if( tgt_sim_id == action.GetActorInfoID() ) {
						sum.tgt_self_num++;
					}
					/* ダメージ判定 */
					if( action.GetDamageResult() ) {
						// Results with a damage part go to the dmg buckets, and those whose damage
						// value is above 0 also go to dmg_v. Results without a damage part go to
						// ndmg, and effective ones also go to ndmg_v. For example, hits of 12 and
						// 0 plus one effective non-damage result give tgt_dmg_num 2, tgt_dmg_v_num
						// 1, tgt_ndmg_num 1 and tgt_ndmg_v_num 1.
						sum.tgt_dmg_num++;
						if( !sum.tgt_dmg_top ) {
							sum.tgt_dmg_top = action.GetAfterInfo();
							sum.tgt_dmg_top_uid = (ushort)tgt_sim_unit_id;
							sum.tgt_dmg_top_sid = (ushort)tgt_sim_id;
							sum.tgt_dmg_is_same_unit = true;
							sum.tgt_dmg_is_alone = true;

							/* 行動者のひとがはやぶさの剣つかう場合 */
							int			tmp_unit_id		= action.GetActorInfoID();
							BTL_CHARA_INFO	tmp_info	= null;
							// This check runs only for the first damaged primary target. If the
							// actor's equip_item_no[0] is 7 or 8, tgt_dmg_by_hayabusa_ken is set
							// for the whole action.
							tmp_info	= dq_battle.btlChrMan.GetCharaInfoPtrScene(tmp_unit_id);
							if( tmp_info ) {
								int		tmp_equip_item	= tmp_info.sts_param.equip_item_no[0];
								if( tmp_equip_item == 7 ||
									tmp_equip_item == 8 ) {
									sum.tgt_dmg_by_hayabusa_ken = true;
								}
							}
							
						}else{
							if( sum.tgt_dmg_top_uid !=tgt_sim_unit_id ) {
								sum.tgt_dmg_is_same_unit = false;
							}
							if( sum.tgt_dmg_top_sid !=tgt_sim_id ) {
								sum.tgt_dmg_is_alone = false;
							}
						}
						if( (action.GetDamageResult()).GetValue() > 0 ) {
							sum.tgt_dmg_v_num++;
							if( !sum.tgt_dmg_v_top ) {
								sum.tgt_dmg_v_top = action.GetAfterInfo();
								sum.tgt_dmg_v_top_uid = (ushort)tgt_sim_unit_id;
								sum.tgt_dmg_v_top_sid = (ushort)tgt_sim_id;
								sum.tgt_dmg_v_is_same_unit = true;
								sum.tgt_dmg_v_is_alone = true;
							}else{
								if( sum.tgt_dmg_v_top_uid !=tgt_sim_unit_id ) {
									sum.tgt_dmg_v_is_same_unit = false;
								}
								if( sum.tgt_dmg_v_top_sid !=tgt_sim_id ) {
									sum.tgt_dmg_v_is_alone = false;
								}
							}
						}
						/* =============================================================
							起きているかを特定する処理
						   ============================================================= */
						if( (action.GetDamageResult()).IsRecoverSleep() ) {
							// tgt_recover_num counts damaged primary targets whose damage result
							// reports IsRecoverSleep.
							sum.tgt_recover_num++;
						}
					}else{
						sum.tgt_ndmg_num++;
						if( !sum.tgt_ndmg_top ) {
							sum.tgt_ndmg_top = action.GetAfterInfo();
							sum.tgt_ndmg_top_uid = (ushort)tgt_sim_unit_id;
							sum.tgt_ndmg_top_sid = (ushort)tgt_sim_id;
							sum.tgt_ndmg_is_same_unit = true;
							sum.tgt_ndmg_is_alone = true;
						}else{
							if( sum.tgt_ndmg_top_uid !=tgt_sim_unit_id ) {
								sum.tgt_ndmg_is_same_unit = false;
							}
							if( sum.tgt_ndmg_top_sid !=tgt_sim_id ) {
								sum.tgt_ndmg_is_alone = false;
							}
						}
						if( (action).IsEffectiveAction() ) {
							sum.tgt_ndmg_v_num++;
							if( !sum.tgt_ndmg_v_top ) {
								sum.tgt_ndmg_v_top = action.GetAfterInfo();
								sum.tgt_ndmg_v_top_uid = (ushort)tgt_sim_unit_id;
								sum.tgt_ndmg_v_top_sid = (ushort)tgt_sim_id;
								sum.tgt_ndmg_v_is_same_unit = true;
								sum.tgt_ndmg_v_is_alone = true;
							}else{
								if( sum.tgt_ndmg_v_top_uid !=tgt_sim_unit_id ) {
									sum.tgt_ndmg_v_is_same_unit = false;
								}
								if( sum.tgt_ndmg_v_top_sid !=tgt_sim_id ) {
									sum.tgt_ndmg_v_is_alone = false;
								}
							}
						}
					}
				}else{
					// Added hits are tallied the same way as primary targets. They get no self
					// count, no equipment check and no sleep-recovery count.
					sum.add_num++;
					if( !sum.add_top ) {
						sum.add_top = action.GetAfterInfo();
						sum.add_top_uid = (ushort)tgt_sim_unit_id;
						sum.add_top_sid = (ushort)tgt_sim_id;
						sum.add_is_same_unit = true;
						sum.add_is_alone = true;
					}else{
						if( sum.add_top_uid !=tgt_sim_unit_id ) {
							sum.add_is_same_unit = false;
						}
						if( sum.add_top_sid !=tgt_sim_id ) {
							sum.add_is_alone = false;
						}
					}
					/* ダメージ判定 */
					if( action.GetDamageResult() ) {
						sum.add_dmg_num++;
						if( !sum.add_dmg_top ) {
							sum.add_dmg_top = action.GetAfterInfo();
							sum.add_dmg_top_uid = (ushort)tgt_sim_unit_id;
							sum.add_dmg_top_sid = (ushort)tgt_sim_id;
							sum.add_dmg_is_same_unit = true;
							sum.add_dmg_is_alone = true;
						}else{
							if( sum.add_dmg_top_uid !=tgt_sim_unit_id ) {
								sum.add_dmg_is_same_unit = false;
							}
							if( sum.add_dmg_top_sid !=tgt_sim_id ) {
								sum.add_dmg_is_alone = false;
							}
						}
						if( (action.GetDamageResult()).GetValue() > 0 ) {
							sum.add_dmg_v_num++;
							if( !sum.add_dmg_v_top ) {
								sum.add_dmg_v_top = action.GetAfterInfo();
								sum.add_dmg_v_top_uid = (ushort)tgt_sim_unit_id;
								sum.add_dmg_v_top_sid = (ushort)tgt_sim_id;
								sum.add_dmg_v_is_same_unit = true;
								sum.add_dmg_v_is_alone = true;
							}else{
								if( sum.add_dmg_v_top_uid !=tgt_sim_unit_id ) {
									sum.add_dmg_v_is_same_unit = false;
								}
								if( sum.add_dmg_v_top_sid !=tgt_sim_id ) {
									sum.add_dmg_v_is_alone = false;
								}
							}
						}
					}else{
						sum.add_ndmg_num++;
						if( !sum.add_ndmg_top ) {
							sum.add_ndmg_top = action.GetAfterInfo();
							sum.add_ndmg_top_uid = (ushort)tgt_sim_unit_id;
							sum.add_ndmg_top_sid = (ushort)tgt_sim_id;
							sum.add_ndmg_is_same_unit = true;
							sum.add_ndmg_is_alone = true;
						}else{
							if( sum.add_ndmg_top_uid !=tgt_sim_unit_id ) {
								sum.add_ndmg_is_same_unit = false;
							}
							if( sum.add_ndmg_top_sid !=tgt_sim_id ) {
								sum.add_ndmg_is_alone = false;
							}
						}
						if( (action).IsEffectiveAction() ) {
							sum.add_ndmg_v_num++;
							if( !sum.add_ndmg_v_top ) {
								sum.add_ndmg_v_top = action.GetAfterInfo();
								sum.add_ndmg_v_top_uid = (ushort)tgt_sim_unit_id;
								sum.add_ndmg_v_top_sid = (ushort)tgt_sim_id;
								sum.add_ndmg_v_is_same_unit = true;
								sum.add_ndmg_v_is_alone = true;
							}else{
								if( sum.add_ndmg_v_top_uid !=tgt_sim_unit_id ) {
									sum.add_ndmg_v_is_same_unit = false;
								}
								if( sum.add_ndmg_v_top_sid !=tgt_sim_id ) {
									sum.add_ndmg_v_is_alone = false;
								}
							}
						}
					}
				}
			}else{
			/* COUNTER ------------------------------------------------- */
				sum.ctr_num++;
				// Counter results go to the ctr_* buckets under the same first-entry, same-unit
				// and alone rules.
				if( !sum.ctr_top ) {
					sum.ctr_top = action.GetAfterInfo();
					sum.ctr_top_uid = (ushort)tgt_sim_unit_id;
					sum.ctr_top_sid = (ushort)tgt_sim_id;
					sum.ctr_is_same_unit = true;
					sum.ctr_is_alone = true;
				}else{
					if( sum.ctr_top_uid !=tgt_sim_unit_id ) {
						sum.ctr_is_same_unit = false;
					}
					if( sum.ctr_top_sid !=tgt_sim_id ) {
						sum.ctr_is_alone = false;
					}
				}
				/* ダメージ判定 */
				if( action.GetDamageResult() ) {
					sum.ctr_dmg_num++;
					if( !sum.ctr_dmg_top ) {
						sum.ctr_dmg_top = action.GetAfterInfo();
						sum.ctr_dmg_top_uid = (ushort)tgt_sim_unit_id;
						sum.ctr_dmg_top_sid = (ushort)tgt_sim_id;
						// Only the first damaged counter supplies ctr_dmg_cause_item_no.
						sum.ctr_dmg_cause_item_no = (ushort)action.GetCauseItemNo();
						sum.ctr_dmg_is_same_unit = true;
						sum.ctr_dmg_is_alone = true;
					}else{
						if( sum.ctr_dmg_top_uid !=tgt_sim_unit_id ) {
							sum.ctr_dmg_is_same_unit = false;
						}
						if( sum.ctr_dmg_top_sid !=tgt_sim_id ) {
							sum.ctr_dmg_is_alone = false;
						}
					}
					if( (action.GetDamageResult()).GetValue() > 0 ) {
						sum.ctr_dmg_v_num++;
						if( !sum.ctr_dmg_v_top ) {
							sum.ctr_dmg_v_top = action.GetAfterInfo();
							sum.ctr_dmg_v_top_uid = (ushort)tgt_sim_unit_id;
							sum.ctr_dmg_v_top_sid = (ushort)tgt_sim_id;
							sum.ctr_dmg_v_is_same_unit = true;
							sum.ctr_dmg_v_is_alone = true;
						}else{
							if( sum.ctr_dmg_v_top_uid !=tgt_sim_unit_id ) {
								sum.ctr_dmg_v_is_same_unit = false;
							}
							if( sum.ctr_dmg_v_top_sid !=tgt_sim_id ) {
								sum.ctr_dmg_v_is_alone = false;
							}
						}

						// This check runs for every counter whose damage is above 0. If the
						// actor's equip_item_no[1] is 141, ctr_dmg_v_by_yaiba_yoroi is set, and
						// the default case below then calls CreateVisCommand_Standard with true.
						int			tmp_unit_id		= action.GetActorInfoID();
						BTL_CHARA_INFO	tmp_info	= dq_battle.btlChrMan.GetCharaInfoPtrScene(tmp_unit_id);
						if( tmp_info ) {
							int		tmp_equip_item	= tmp_info.sts_param.equip_item_no[1];
							if( tmp_equip_item == 141 ) {
								sum.ctr_dmg_v_by_yaiba_yoroi = true;
							}
						}
					}
				}else{
					sum.ctr_ndmg_num++;
					if( !sum.ctr_ndmg_top ) {
						sum.ctr_ndmg_top = action.GetAfterInfo();
						sum.ctr_ndmg_top_uid = (ushort)tgt_sim_unit_id;
						sum.ctr_ndmg_top_sid = (ushort)tgt_sim_id;
						sum.ctr_ndmg_is_same_unit = true;
						sum.ctr_ndmg_is_alone = true;
					}else{
						if( sum.ctr_ndmg_top_uid !=tgt_sim_unit_id ) {
							sum.ctr_ndmg_is_same_unit = false;
						}
						if( sum.ctr_ndmg_top_sid !=tgt_sim_id ) {
							sum.ctr_ndmg_is_alone = false;
						}
					}
					if( (action).IsEffectiveAction() ) {
						sum.ctr_ndmg_v_num++;
						if( !sum.ctr_ndmg_v_top ) {
							sum.ctr_ndmg_v_top = action.GetAfterInfo();
							sum.ctr_ndmg_v_top_uid = (ushort)tgt_sim_unit_id;
							sum.ctr_ndmg_v_top_sid = (ushort)tgt_sim_id;
							sum.ctr_ndmg_v_is_same_unit = true;
							sum.ctr_ndmg_v_is_alone = true;
						}else{
							if( sum.ctr_ndmg_v_top_uid !=tgt_sim_unit_id ) {
								sum.ctr_ndmg_v_is_same_unit = false;
							}
							if( sum.ctr_ndmg_v_top_sid !=tgt_sim_id ) {
								sum.ctr_ndmg_v_is_alone = false;
							}
						}
					}
					
					// ctr_metamorphose counts undamaged counters that carry a metamorphose result.
					if( action.GetMetamorphoseResult() ) {
						sum.ctr_metamorphose++;
					}
				}
			}
		}

		sum.act_rslt.GetEnd();
		
		// For TEAM_CALL the counts are overridden, so its routine always sees 4 primary,
		// non-damaged, effective targets, whatever the results held.
		if( sum.action_id == ACTION_LIST_E.TEAM_CALL ) {
			/******************************************************
				special setting for team_call.
			******************************************************/
			sum.total_num =
			sum.tgt_num =
			sum.tgt_ndmg_v_num = 
			sum.tgt_ndmg_num = 4;
			
		}

		// Each listed action ID gets its own presentation routine, which fills sum with visual
		// objects. Every other ID goes to CreateVisCommand_Standard.
		switch( sum.action_id )
		{
		case ACTION_LIST_E.TEAM_CALL:
			CreateVisCommand_CALL_TEAM( sum );
			break;
		case ACTION_LIST_E.TEAM_BACK:
			CreateVisCommand_TEAM_BACK( sum );
			break;
		case ACTION_LIST_E.BASIRURA:
			CreateVisCommand_BASIRURA( sum );
			break;
		
		case ACTION_LIST_E.PARAM_HENKA_33:
		case ACTION_LIST_E.PARAM_HENKA_34:
			CreateVisCommand_CHANGE_RINRIN_LV5( sum );
			break;
		
		/* 呪文めがんて系列 */
		case ACTION_LIST_E.MEGANTE_M:
		case ACTION_LIST_E.MEGANTE:
		case ACTION_LIST_E.SYOU_BAKUHATSU:
			CreateVisCommand_MEGANTE( sum, true );
			break;

		/* 呪文めがざる系列 */
		case ACTION_LIST_E.MEGAZARU:
		case ACTION_LIST_E.MEGAZARU_DANCE:
			CreateVisCommand_MEGAZARU( sum );
			break;

		/* てんしのチーズ */
		case ACTION_LIST_E.TENSHI_CHEESE:
			CreateVisCommand_TENSHI_CHEESE( sum );
			break;

		case ACTION_LIST_E.KAI_ONPA:
			CreateVisCommand_KAIONPA( sum );
			break;

		case ACTION_LIST_E.LOVE_STORY:
			CreateVisCommand_LOVE_STORY( sum );
			break;

		case ACTION_LIST_E.TEAM_TENSION_BOOST:
		case ACTION_LIST_E.HARIKIRI_CHEESE:
		case ACTION_LIST_E.FUSHIGI_TAMBOURINE:
			CreateVisCommand_TensionUp( sum );
			break;

		case ACTION_LIST_E.MOERU_STORY:
			CreateVisCommand_MoeruStory( sum );
			break;

		case ACTION_LIST_E.TP_SAGE_POSE:
		case ACTION_LIST_E.TP_SAGE_DANCE:
		case ACTION_LIST_E.SAMERU_STORY:
			CreateVisCommand_TensionDown( sum );
			break;

		case ACTION_LIST_E.ACCMULATE_5:
			CreateVisCommand_TensionUpContinue( sum );
			break;

		case ACTION_LIST_E.ITETSUKU_HADOU:
			CreateVisCommand_ITETSUKU_HADOU( sum );
			break;

		case ACTION_LIST_E.LADY_WHIP:
		case ACTION_LIST_E.SERIREI_YA:
		case ACTION_LIST_E.QUEEN_WHIP:
		case ACTION_LIST_E.FAIRY_ARROW:
		case ACTION_LIST_E.MIRACLE_MOON:
			CreateVisCommand_Standard( sum, true );
			break;

		case ACTION_LIST_E.MAHOTORA:
			CreateVisCommand_MAHOTORA( sum );
			break;

		case ACTION_LIST_E.MAHOAGERU:
			CreateVisCommand_MAHOAGERU( sum );
			break;

		case ACTION_LIST_E.TEAM_BEHOMARA:
		case ACTION_LIST_E.TEAM_BEHOMAZUN:
			CreateVisCommand_TEAM_BEHOMARA( sum );
			break;

		case ACTION_LIST_E.TEAM_ZAORIMA:
			CreateVisCommand_TEAM_ZAORIMA( sum );
			break;

		case ACTION_LIST_E.TEAM_MASTERZONE:
			CreateVisCommand_TEAM_MASTERZONE( sum );
			break;

		case ACTION_LIST_E.TEAM_RADICAL_STOME:
			CreateVisCommand_TEAM_RADICAL_STOME( sum );
			break;

		case ACTION_LIST_E.TEAM_NAGU_RUKANAN:
			CreateVisCommand_TEAM_NAGU_RUKANAN( sum );
			break;

		case ACTION_LIST_E.TEAM_NAGU_GOLD:
			CreateVisCommand_TEAM_NAGU_GOLD( sum );
			break;

		case ACTION_LIST_E.TEAM_MIND_BREAK:
			CreateVisCommand_TEAM_MIND_BREAK( sum );
			break;

		case ACTION_LIST_E.TEAM_TRIPLE_SWORD:
			CreateVisCommand_TEAM_TRIPLE_SWORD( sum );
			break;

		case ACTION_LIST_E.TEAM_REPPPU_JUJINZAN:
			CreateVisCommand_TEAM_REPPPU_JUJINZAN( sum );
			break;

		case ACTION_LIST_E.TEAM_RIDERS_CARNIVAL:
			CreateVisCommand_TEAM_RIDERS_CARNIVAL( sum );
			break;

		case ACTION_LIST_E.TEAM_MACHINE_RUSH_2:
			CreateVisCommand_TEAM_MACHINE_RUSH_2( sum );
			break;

		case ACTION_LIST_E.TEAM_JET_KILLER_ATTACK:
			CreateVisCommand_TEAM_JET_KILLER_ATTACK( sum );
			break;

		case ACTION_LIST_E.TEAM_SURA_STRIKE_2:
			CreateVisCommand_TEAM_SURA_STRIKE_2( sum );
			break;

		case ACTION_LIST_E.TEAM_KURAYAMI_SONG:
			CreateVisCommand_TEAM_KURAYAMI_SONG( sum );
			break;

		case ACTION_LIST_E.BAUMUREN_SUZU:
			CreateVisCommand_BAUMUREN_SUZU( sum );
			break;

		case ACTION_LIST_E.BANNO_MEDICINE:
		case ACTION_LIST_E.CHO_BANNO_MEDICINE:
		case ACTION_LIST_E.KITSUKESOU:
		case ACTION_LIST_E.JOU_DOKUKESHISOU:
		case ACTION_LIST_E.TOKU_DOKUKESHISOU:
		case ACTION_LIST_E.TSUKI_MEGUMI:
			CreateVisCommand_OnlyEffectiveAction( sum );
			break;

		default:
			if( sum.ctr_dmg_v_by_yaiba_yoroi ) {
				CreateVisCommand_Standard( sum, true );
			}else{
				CreateVisCommand_Standard( sum, false );
			}
			break;
		}

		/* =============================================================
			再生前処理：開始／終了演出
		   ============================================================= */
		VIS_COMMAND_OBJ			pTopActionVisObj		= null;
		// VisObjNum is the object count left by the routine, and the passes below index
		// pVisObjList from 0 up to it.
		int						VisObjNum				= sum.VisObjListNum;
		for( int cnt = 0; cnt < VisObjNum; cnt++ ) {		
			VIS_COMMAND_OBJ 	pVisObj					= sum.pVisObjList[cnt];
			// Null slots trip the debug assertion and are then skipped.
			if( !pVisObj ) {
				Debug.Assert(false);
				continue;
			}

			// The first object is flagged as the turn's first. If its character's AI marks the
			// action as confused, that object also shows the confusion message.
			if( cnt == 0 ) {
				pVisObj.msg_info_act.is_turn_action_first_visobj = true;

				if( pVisObj.p_chara_info && pVisObj.p_chara_info.ai_params.is_confused_action ) {
					pVisObj.msg_info_act.is_confused_action_msg = true;
				}
			}

			if( !pVisObj.no_visual ) {
				CreateVisObjMessage( pVisObj, sum.info );
			}
			// pTopActionVisObj ends up as the last non-null object, including one with no_visual.
			// It receives the after-action message, and it is passed as null when the list is
			// empty.
			pTopActionVisObj = pVisObj;
		}
		CreateVisObjMessage_for_AfterAction( pTopActionVisObj, sum.info );

		/* =============================================================
			こぼれ分のactiontagidをメッセージのみにする
		   ============================================================= */
		for( int cnt = 0; cnt < VisObjNum; cnt++ ) {		
			VIS_COMMAND_OBJ 	pVisObj		= sum.pVisObjList[cnt];
			if( !pVisObj ) {
				Debug.AssertMsg( false, "cnt/vis_num = {0}/{1}", cnt, VisObjNum );
				continue;
			}

			// Objects flagged is_okobore keep their place in the list but play as ONLY_MESSAGE.
			if( pVisObj.is_okobore == true ) {
				pVisObj.action_tagid = ACTION_LIST_E.ONLY_MESSAGE;
			}
		}
		
		/* =============================================================
			追加エフェクトを補正する
		   ============================================================= */
		for( int cnt = 0; cnt < VisObjNum; cnt++ ) {		
			VIS_COMMAND_OBJ 	pVisObj		= sum.pVisObjList[cnt];
			if( !pVisObj ) {
				Debug.AssertMsg( false, "cnt/vis_num = {0}/{1}", cnt, VisObjNum );
				continue;
			}

			ACTION_DATA			action_data	= null;
			byte				actionRadius;

			/* 対象０の場合はメッセージだけ表示するアクションチップしない */
			if( pVisObj.success_cnt <= 0 ) {
				action_data		= pVisObj.p_action_data;
				if( action_data ) {
					actionRadius	= (byte)action_data.actionRadius;
					if( btl_playdata.IsBattlePlayMode() ) {
						if( (actionRadius & 8) != 0 ) {
							/* メッセージだけ表示するようにする */
							pVisObj.action_tagid = ACTION_LIST_E.BTLITEM_NONE;
						}
					}else{
						if( (actionRadius & 4) != 0 ) {
							/* メッセージだけ表示するようにする */
							pVisObj.action_tagid = ACTION_LIST_E.NORITEM_NONE;
						}
					}
				}/* checked_end_if_action_data */
			}/* end_if_success_cnt_zero */

			/* エフェクト変化型 */
			if( pVisObj.action_tagid != ACTION_LIST_E.BTLITEM_NONE &&
				pVisObj.action_tagid != ACTION_LIST_E.NORITEM_NONE ) {
				
				// Unless the object was just reduced, both the target list (j = 1) and the
				// self-reaction list (j = 2) are scanned. Entries whose default effect is a heal
				// or full heal are forced to HEAL, and MP_ADD entries are forced to MP_HEAL.
				// add_point is zeroed only when the reaction actually had to change.
				for( int j = 1; j <= 2; j++ ) {
					int		end		= pVisObj.target_idnum;
					BTL_ACTION_TARGETINFO[]	targetInfo = pVisObj.target_info;
					if( j == 2 ) {
						end		= pVisObj.selfreaction_num;
						targetInfo = pVisObj.selfreaction_info;
					}
		
					for( int i = 0; i < end; i++ ) {
						BTL_ACTION_TARGETINFO	target = targetInfo[i];

						//=====================================================
						//	回復のエフェクト・反応は回復に変更,効果値は0に.
						if( target.msg_info.default_effect == ACTION_EFFECT_E.KAIFUKU ||
							target.msg_info.default_effect == ACTION_EFFECT_E.ZENKAIFUKU ) {
							if( target.reaction != BTL_DMG_REACT.HEAL ) {
								target.reaction = BTL_DMG_REACT.HEAL;
								target.add_point = 0;
							}
						}

						//=====================================================
						//	MP回復のエフェクト・反応はMP回復に変更,効果値は0に.
						if( target.msg_info.default_effect == ACTION_EFFECT_E.MP_ADD ) {
							if( target.reaction != BTL_DMG_REACT.MP_HEAL
							){
								target.reaction = BTL_DMG_REACT.MP_HEAL;
								target.add_point = 0;
							}
						}
					}/* FOR: i: targetInfo */
				}/* FOR: j */
			}

			// Counter objects take their scene ID, unit ID and character info from the first
			// self-reaction entry, so playback starts from that character. With no self-reaction
			// entries they stay as the routine built them.
			if( pVisObj.action_tagid == ACTION_LIST_E.COUNTER_DAMAGE ||
				pVisObj.action_tagid == ACTION_LIST_E.COUNTER_RECOVER ) {
				if( pVisObj.selfreaction_num > 0 ) {
					pVisObj.act_scene_id = pVisObj.selfreaction_info[0].target_scene_id;
					pVisObj.unit_id = (short)pVisObj.selfreaction_info[0].target_unit_id;
					pVisObj.p_chara_info = pVisObj.selfreaction_info[0].p_chara_info;
				}
			}
		}//each visobjs

		/* =============================================================
			再生前処理：第二弾
		   ============================================================= */
		int				remove_cnt				= 0;
		// Reserved deletions are found from the last index down. Each removed object is handed to
		// RemoveVISObj, its slot is set to null and it is counted.
		for( int cnt = VisObjNum-1; cnt >=0; cnt-- ) {		
			VIS_COMMAND_OBJ 	pVisObj					= sum.pVisObjList[cnt];
			if( !pVisObj ) {
				continue;
			}
	
			/* =============================================================
				ここで再生リストから削除する
			   ============================================================= */
			if( pVisObj.delete_reserved ) {
				sum.RemoveVISObj( pVisObj );
				sum.pVisObjList[cnt]			= null;
				remove_cnt++;
			}
		}
		// The count drops by the number removed. The next pass asserts on any null slot it meets
		// below that count.
		VisObjNum			-= remove_cnt;

		/* =============================================================
			再生前処理：第三弾
		   ============================================================= */
		for( int cnt = 0; cnt < VisObjNum; cnt++ ) {		
			VIS_COMMAND_OBJ 	pVisObj					= sum.pVisObjList[cnt];
			if( !pVisObj ) {
				Debug.AssertMsg( false, "cnt/vis_num = {0}/{1}", cnt, VisObjNum );
				continue;
			}

			/* 天空の鏡 -> 太陽の鏡 */
			if( pVisObj.action_tagid == ACTION_LIST_E.MAGIC_MIRROR &&
				pVisObj.use_item_no == 352 ) {
				// MAGIC_MIRROR objects that use item 352 are switched to the SUN_MIRROR tag. This
				// happens after the removals, so only kept objects change.
				pVisObj.action_tagid = ACTION_LIST_E.SUN_MIRROR;
			}
		}
	}

}
