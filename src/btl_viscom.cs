/*
 * Turns one target's result from a battle action into presentation data on two objects: the
 * command object in param.pVisObj and the target entry in param.pVisTarget. Each SetVisAction_
 * handler reads one kind of result from brsCAction. It returns early when that result, the
 * before/after target info or the presentation objects are missing. It then sets the reaction,
 * message flags, points and success_cnt. Some handlers discard the command object and build a new
 * one through sum, or fill extra target slots for called or joined characters, or set
 * param.pVisObj to null, so later steps must use the objects these handlers leave behind.
 */
using System.Diagnostics;
using UnityEngine;
using UnityEngine.SceneManagement;

public static partial class btl_viscom
{

	/// ステータス関する処理のVT
	public static void SetVisAction_StatusChange(ActionResultSum sum, ref ActionParam param, brsCAction result)
	{

		// ステータス結果を取得
		brsCStatusOnOff status_onoff_result = result.GetStatusOnOffResult();
		if (!status_onoff_result)
		{
			return;
		}
		// 行動前のターゲットステータスを取得
		brsCTargetInfo before_target_info = result.GetBeforeInfo();
		// 行動後のターゲットステータスを取得
		brsCTargetInfo after_target_info = result.GetAfterInfo();

		// 演出管理データポインタを取得
		VIS_COMMAND_OBJ p_com_obj = param.pVisObj;

		// 演出ターゲットデータポインタを取得
		BTL_ACTION_TARGETINFO p_tgt_obj = param.pVisTarget;

		if (!before_target_info)
		{
			return;
		}
		if (!after_target_info)
		{
			return;
		}
		if (!p_com_obj)
		{
			return;
		}
		if (!p_tgt_obj)
		{
			return;
		}

		int anim_type = 0;

		if (!before_target_info || !after_target_info)
		{
			System.Diagnostics.Debug.Assert(false);
			return;
		}

		int target_unit_id = result.GetTargetUnitID();
		ACTION_EFFECT_E out_effect_kind = status_onoff_result.GetEffectType();
		ACTION_SUBEFFECT_E actsub_effect = status_onoff_result.GetSubEffect();

		// The converted effect feeds convert_subeffect, so the two calls must stay in this order;
		// swapping them would convert the sub-effect against the unconverted kind.
		out_effect_kind = dq_monster_ai.convert_effect(target_unit_id, out_effect_kind, actsub_effect);
		actsub_effect = dq_monster_ai.convert_subeffect(target_unit_id, out_effect_kind, actsub_effect);
		p_tgt_obj.msg_info.default_effect = out_effect_kind;
		p_tgt_obj.msg_info.default_sub_effect = actsub_effect;
		// A combined release effect is narrowed to one message: if the 0x8 bit is set in the
		// status before the action, MAHI_KAIJYO is used, otherwise NEMURI_KAIJYO.
		// is_use_only_default_effect forces that single effect to be shown.
		if (p_tgt_obj.msg_info.default_effect == ACTION_EFFECT_E.MAHI_NEMURI_KAIJYO)
		{
			p_tgt_obj.msg_info.is_use_only_default_effect = true;
			if ((before_target_info.GetStatus() & 0x8) != 0)
			{
				p_tgt_obj.msg_info.default_effect = ACTION_EFFECT_E.MAHI_KAIJYO;
			}
			else
			{
				p_tgt_obj.msg_info.default_effect = ACTION_EFFECT_E.NEMURI_KAIJYO;
			}
		}

		long before_status;
		long after_status;
		ACTION_SUBSTATUS_E subsbefore_status;
		ACTION_SUBSTATUS_E subsafter_status;

		{
			// 効果内容を取得

			// 行動前のステータスを取得
			before_status = before_target_info.GetStatus();
			// 行動後のステータスを取得
			after_status = after_target_info.GetStatus();

			// 行動前のステータスアイコンを取得
			subsbefore_status = before_target_info.GetSubStatus(19);
			// 行動後のステータスアイコンを取得
			subsafter_status = after_target_info.GetSubStatus(19);
		}

		// Requested bits are kept only if they match the real outcome: on-bits must be present
		// after the action, and off-bits must be absent after it. Example: on request 0110, before
		// 0100, after 0110 gives on 0110, real on 0010 (newly set) and fail on 0100 (already set);
		// off request 1001, before 0001, after 0000 gives cancel off 0001 and fail off 1000.
		long status_on_flag = status_onoff_result.GetStatusOnFlag() & after_status;
		long status_off_flag = status_onoff_result.GetStatusOffFlag() & ~after_status;

		long status_real_on_flag = status_on_flag & ~before_status;
		long status_cancel_off_flag = status_off_flag & before_status;

		long status_fail_on_flag = status_on_flag & before_status;
		long status_fail_off_flag = status_off_flag & ~before_status;
		// add_status keeps every requested bit that holds after the action, whether it is new or
		// not, while status_on/status_off keep only real changes.
		p_tgt_obj.add_status = status_on_flag | status_off_flag;
		// ビットの「実際の変化だけ」が格納されている。
		p_tgt_obj.status_on = status_real_on_flag;
		p_tgt_obj.status_off = status_cancel_off_flag;

		// The two changes are added before the absolute value is taken, so -3 and -2 give
		// add_point 5, while +4 and -4 cancel to 0.
		int change_abs = status_onoff_result.GetChgDef() + status_onoff_result.GetChgAgi();
		p_tgt_obj.add_point = (change_abs < 0) ? -change_abs : change_abs;
		// When either of these two on-bits was applied but the combined change is 0, the message
		// shows that the effect had no result.
		if ((status_on_flag & (0x800000u + 0x1000000u)) != 0 && p_tgt_obj.add_point == 0)
		{
			p_tgt_obj.msg_info.is_effect_zero = true;
		}

		// On success, react_status is 1 for a newly applied status, 2 when it was already in place
		// and 3 for a real removal. The on-branch takes priority over the off-branch when both
		// flag sets are non-zero.
		if (status_onoff_result.Success())
		{
			p_tgt_obj.msg_info.is_success = true;
			param.pVisObj.success_cnt++;
			p_tgt_obj.reaction = BTL_DMG_REACT.STATUS_CHNG;

			if (status_on_flag != 0)
			{
				if (status_real_on_flag != 0)
				{
					// StatusOn
					p_tgt_obj.react_status = 1;
				}
				else if ((status_fail_on_flag & 0x80000L) != 0)
				{
					if (subsbefore_status != subsafter_status)
					{
						// StatusOn
						p_tgt_obj.react_status = 1;
					}
					else
					{
						// 既に完了
						p_tgt_obj.react_status = 2;

						p_tgt_obj.msg_info.is_state_overwrite = true;
					}
				}
				else
				{
					// 既に完了
					p_tgt_obj.react_status = 2;

					p_tgt_obj.msg_info.is_state_overwrite = true;
				}

				// This uses action_id_org rather than action_id, so it matches the action as first
				// issued.
				if (sum.action_id_org == ACTION_LIST_E.NAGE_KISS)
				{
					p_tgt_obj.msg_special_id = 1;
				}
			}
			// ステータス解除
			else if (status_off_flag != 0)
			{
				if (status_cancel_off_flag != 0)
				{
					// StatusOff
					p_tgt_obj.react_status = 3;
				}
				else
				{
					// 既にない
					p_tgt_obj.react_status = 2;
					// A removal whose status was already absent is downgraded to a failure. The
					// success_cnt increment a few lines above is undone, so the net count for this
					// target is zero.
					p_tgt_obj.msg_info.is_success = false;
					param.pVisObj.success_cnt--;
				}
			}
		}
		else
		{
			// Failure path: the reaction is left at anim_type, 0. The code then checks whether the
			// target already had the state this effect would grant, to choose between an "already"
			// message and a miss or avoid motion.
			p_tgt_obj.msg_info.is_success = false;
			p_tgt_obj.react_status = 0;
			p_tgt_obj.reaction = (BTL_DMG_REACT)(short)anim_type;

			int action_id = btl_act.bactGetChangeStatusID(out_effect_kind);
			long onflag = 0;
			long offflag = 0;
			// A negative ID means the effect has no status action, so both flag sets stay 0 and
			// only the off-check below can still apply, and then only when bit 0 is set.
			if (action_id >= 0)
			{
				dq_monster_ai.GetStatusOnOff(action_id, out onflag, out offflag);
			}

			bool is_missiongood = false;
			// If the effect's on-flags overlap the status before the action, the failure came from
			// the state already being present. is_missiongood then suppresses the miss or avoid
			// motion.
			if ((onflag & before_status) != 0)
			{
				is_missiongood = true;
				// For action 19, "already" is reported only when the requested sub-effect equals
				// the sub-status before the action; a different variant is not treated as already
				// applied.
				if (action_id == 19)
				{
					if ((int)actsub_effect == (int)subsbefore_status)
					{
						p_tgt_obj.msg_info.is_state_already = true;
					}
				}
				else
				{
					p_tgt_obj.msg_info.is_state_already = true;
				}
			}
			else if ((offflag & ((before_status != 0) ? 0L : 1L)) != 0)
			{
				p_tgt_obj.msg_info.is_state_already = true;
			}

			if (!is_missiongood)
			{
				SetMissAvoidMotion(p_tgt_obj, result);
			}
		}
	}


	/// ダメージによる死亡の処理のVT
	public static void SetVisAction_Death(ActionResultSum sum, ref ActionParam param, brsCAction result)
	{
		// 死亡データを取得
		brsCDeath death = result.GetDeathResult();
		// Marks the action as damage-bearing and picks the defeat reaction; is_jibaku is written
		// on both success and failure.
		if (!death)
		{
			return;
		}

		// 行動前のターゲットステータスを取得
		brsCTargetInfo before_target_info = result.GetBeforeInfo();
		// 行動後のターゲットステータスを取得
		brsCTargetInfo after_target_info = result.GetAfterInfo();

		// 演出管理データポインタを取得
		VIS_COMMAND_OBJ p_com_obj = param.pVisObj;

		// 演出ターゲットデータポインタを取得
		BTL_ACTION_TARGETINFO p_tgt_obj = param.pVisTarget;

		if (!before_target_info)
		{
			return;
		}
		if (!after_target_info)
		{
			return;
		}
		if (!p_com_obj)
		{
			return;
		}
		if (!p_tgt_obj)
		{
			return;
		}

		// 倒すは「即死」扱いとのことだったので、そのため
		p_tgt_obj.msg_info.default_effect = ACTION_EFFECT_E.SOKUSHI;
		// Counter-attack defeats set a separate flag, so counter damage and the main action's
		// damage are tracked apart on the same command object.
		if (param.CurrentTargetType == ActionParam.AP_TARGET_TYPE.COUNTER)
		{
			p_com_obj.is_counter_damage_action = true;
		}
		else
		{
			p_com_obj.is_damage_action = true;
		}

		if (death.Success())
		{
			p_tgt_obj.msg_info.is_success = true;
			param.pVisObj.success_cnt++;
			// DEAD2 is the reaction for a wide-range hit with more than one target, and DEAD for a
			// single one; both clear tame_level and hide the generic defeat message.
			if (p_tgt_obj.is_wide_range && !p_tgt_obj.is_alone)
			{
				p_tgt_obj.reaction = BTL_DMG_REACT.DEAD2;
				p_tgt_obj.tame_level = 0;
				p_tgt_obj.msg_info.hide_dead_msg = true;
			}
			else
			{
				p_tgt_obj.reaction = BTL_DMG_REACT.DEAD;
				p_tgt_obj.tame_level = 0;
				p_tgt_obj.msg_info.hide_dead_msg = true;
			}
			// Stores the status after the action as the final status to display for the defeated
			// target.
			p_tgt_obj.result_status = after_target_info.GetStatus();
			if (p_tgt_obj.cause_item_no > 0)
			{
				p_tgt_obj.msg_special_id = 10; // 直接の死因がアイテム
			}

			// For NEEDLE_RUSH the damage message of the whole command is hidden, leaving the
			// defeat to speak for itself.
			if (sum.action_id == ACTION_LIST_E.NEEDLE_RUSH)
			{
				param.pVisObj.hide_damage_msg = true;
			}
		}
		else
		{
			p_tgt_obj.msg_info.is_success = false;
			p_tgt_obj.reaction = BTL_DMG_REACT.NO_REACT;
		}
		// Set on every call, so a reused target entry never keeps an is_jibaku value from an
		// earlier result.
		if (death.GetZibakuFlag())
		{
			p_tgt_obj.msg_info.is_jibaku = true;
		}
		else
		{
			p_tgt_obj.msg_info.is_jibaku = false;
		}
	}


	/// コマンドが失敗した場合のVT
	public static void SetVisAction_Failed(ActionResultSum sum, ref ActionParam param, brsCAction result)
	{
		// 処理状態を取得
		brsCFailed failed = result.GetFailedResult();
		// Maps why the action failed against this target onto a reaction; is_success is always
		// cleared first.
		if (!failed)
		{
			return;
		}

		// 行動前のターゲットステータスを取得
		brsCTargetInfo before_target_info = result.GetBeforeInfo();
		// 行動後のターゲットステータスを取得
		brsCTargetInfo after_target_info = result.GetAfterInfo();

		// 演出管理データポインタを取得
		VIS_COMMAND_OBJ p_com_obj = param.pVisObj;

		// 演出ターゲットデータポインタを取得
		BTL_ACTION_TARGETINFO p_tgt_obj = param.pVisTarget;

		if (!before_target_info)
		{
			return;
		}
		if (!after_target_info)
		{
			return;
		}
		if (!p_com_obj)
		{
			return;
		}
		if (!p_tgt_obj)
		{
			return;
		}

		p_tgt_obj.msg_info.is_success = false;

		BTL_TARGET_STAT failed_cause = failed.GetFailedCause();
		switch (failed_cause)
		{
			// The reaction is not touched here, so whatever an earlier step stored on the target
			// stays.
			case BTL_TARGET_STAT.NOT_EXIST:
				break;
			case BTL_TARGET_STAT.DEAD:
				p_tgt_obj.reaction = BTL_DMG_REACT.DEAD_ALREADY;
				break;
			case BTL_TARGET_STAT.ASTRON:
				p_tgt_obj.reaction = BTL_DMG_REACT.ASTRON;
				break;
			case BTL_TARGET_STAT.KABAU_YANGASU:
				p_tgt_obj.reaction = BTL_DMG_REACT.NO_REACT;
				break;
			case BTL_TARGET_STAT.MAHOKANTA:
				p_tgt_obj.reaction = BTL_DMG_REACT.MAHOKANTA;
				// param is passed by ref, so IsMahokantaReflect is visible to the caller after
				// this returns.
				param.IsMahokantaReflect = true;
				break;
			case BTL_TARGET_STAT.MIKAWASHI:
				// As with defeats, the "2" reaction variants are used for wide-range hits on more
				// than one target.
				if (p_tgt_obj.is_wide_range && !p_tgt_obj.is_alone)
				{
					p_tgt_obj.reaction = BTL_DMG_REACT.FAINT2;
				}
				else
				{
					p_tgt_obj.reaction = BTL_DMG_REACT.FAINT;
				}
				p_tgt_obj.msg_info.is_mikawashi = true;
				break;
			case BTL_TARGET_STAT.MISS:
			case BTL_TARGET_STAT.DARK_BARRIER:
				if (p_tgt_obj.is_wide_range && !p_tgt_obj.is_alone)
				{
					p_tgt_obj.reaction = BTL_DMG_REACT.NODMG2;
				}
				else
				{
					p_tgt_obj.reaction = BTL_DMG_REACT.NODMG;
				}
				break;
			default:
				// Only a JUDGE failure on a target whose default_effect is already FUKKATSU (as
				// SetVisAction_Revival stores) gets a special reaction; all other unlisted causes
				// leave the reaction unchanged.
				if (failed_cause == BTL_TARGET_STAT.JUDGE && p_tgt_obj.msg_info.default_effect == ACTION_EFFECT_E.FUKKATSU)
				{
					p_tgt_obj.reaction = BTL_DMG_REACT.HUKKATSU_FAIL;
					// A target that still has HP was alive and not revived, so it gets no reaction
					// instead of the failed-revival one.
					if ((bool)before_target_info && before_target_info.GetHP() > 0)
					{
						p_tgt_obj.reaction = BTL_DMG_REACT.NO_REACT;
					}
				}
				break;
		}
	}

	/// 集中,緊張状態の処理のVT
	public static void SetVisAction_Tame(ActionResultSum sum, ref ActionParam param, brsCAction result)
	{
		// ためを取得
		brsCTame tame = result.GetTameResult();
		// Presents tension changes in four cases: raise, lower, lowering another unit by
		// TP_SAGE_ATTACK, and charge-type actions. Any other effect is shown as a tension release
		// on a newly built command object.
		if (!tame)
		{
			return;
		}

		// 行動前のターゲットステータスを取得
		brsCTargetInfo before_target_info = result.GetBeforeInfo();
		// 行動後のターゲットステータスを取得
		brsCTargetInfo after_target_info = result.GetAfterInfo();

		// 演出管理データポインタを取得
		VIS_COMMAND_OBJ p_com_obj = param.pVisObj;

		// 演出ターゲットデータポインタを取得
		BTL_ACTION_TARGETINFO p_tgt_obj = param.pVisTarget;

		if (!before_target_info)
		{
			return;
		}
		if (!after_target_info)
		{
			return;
		}
		if (!p_com_obj)
		{
			return;
		}
		if (!p_tgt_obj)
		{
			return;
		}

		// The character is looked up by the target's info ID, and its tension volume and category
		// drive the branches below.
		BTL_CHARA_INFO pChara = dq_battle.btlChrMan.GetCharaInfoPtrScene(result.GetTargetInfoID());
		if (!pChara)
		{
			return;
		}

		// A negative value is not shown when the battle already has a result or the target is
		// down, removed or on standby. The target is removed from the command object and nothing
		// more is written.
		if (tame.GetValue() == -9999999 || tame.GetValue() < 0)
		{
			// 対象が倒れている時は表示しない
			// ただし、リザルトが設定されていないと、負けた時のUIクローズがうまくいかない
			if ((int)dq_battle.BtlResult.GetResult().result > 0 || pChara.GetHp() <= 0 || pChara.extinction || pChara.is_standby)
			{
				sum.RemoveVISTarget(param.pVisObj);
				return;
			}
		}

		// All branches below use the action-ID message for the command.
		p_com_obj.msg_info_act.is_use_action_id_msg = true;

		if (p_com_obj.p_action_data.effectType == ACTION_EFFECT_E.TENSION_AGE)
		{
			p_tgt_obj.msg_info.default_effect = ACTION_EFFECT_E.TENSION_AGE;
			// Success needs both fail flags clear and a positive result; add_point then takes the
			// tension volume from the tame result itself.
			if (!tame.GetTameStatusFailFlag() && !tame.GetTameFailFlag() && tame.GetResultValue() > 0)
			{
				// 成功
				p_tgt_obj.msg_info.is_success = true;
				param.pVisObj.success_cnt += 1;
				p_tgt_obj.add_point = tame.GetTensionVolume();
				p_tgt_obj.reaction = BTL_DMG_REACT.ACCUMLATE;
			}
			else
			{
				// 失敗
				p_tgt_obj.msg_info.is_success = false;
				p_tgt_obj.add_point = 0;
				p_tgt_obj.reaction = BTL_DMG_REACT.NO_REACT;
			}
		}
		else if (p_com_obj.p_action_data.effectType == ACTION_EFFECT_E.TENSION_SAGE)
		{
			p_tgt_obj.msg_info.default_effect = ACTION_EFFECT_E.TENSION_SAGE;
			// For lowering, success means a negative result. The amount shown is computed from the
			// character using its tension before the action, because the value after the action
			// has already dropped.
			if (!tame.GetTameStatusFailFlag() && !tame.GetTameFailFlag() && tame.GetResultValue() < 0)
			{
				// 成功
				p_tgt_obj.msg_info.is_success = true;
				param.pVisObj.success_cnt++;
				p_tgt_obj.add_point = pChara.GetTensionVolume(before_target_info.GetTame());
				p_tgt_obj.reaction = BTL_DMG_REACT.TENSION_SAGE;
			}
			else
			{
				// 失敗
				p_tgt_obj.msg_info.is_success = false;
				p_tgt_obj.add_point = 0;
				p_tgt_obj.reaction = BTL_DMG_REACT.NO_REACT;
			}
		}
		// 特技緊張状態解除
		else if (param.pVisObj.action_tagid == ACTION_LIST_E.TP_SAGE_ATTACK && result.GetActorInfoID() != result.GetTargetInfoID())
		{
			p_tgt_obj.msg_info.default_effect = ACTION_EFFECT_E.TENSION_SAGE;
			if (!tame.GetTameStatusFailFlag() && !tame.GetTameFailFlag() && tame.GetResultValue() < 0)
			{
				// 送るターゲット情報が変わるのはダメージコマンドと同様
				int info_id = result.GetTargetInfoID();
				BTL_CHARA_INFO pChara1 = dq_battle.btlChrMan.GetCharaInfoPtrScene(info_id);
				if (!pChara1)
				{
					return;
				}
				// The old command object is removed and a new one is made for the target.
				// param.pVisObj is not reassigned, so the success_cnt changes below go to the
				// object that came in, not to this new one.
				sum.RemoveVISTarget(p_com_obj);
				p_com_obj = sum.CreateVISObj(result, 1, 0, true);
				if (!p_com_obj)
				{
					System.Diagnostics.Debug.Assert(false);
					return;
				}
				// Heroes get the player-side tension-down action, or TENSION_SUPER_KAIJO2_P when
				// super-high tension is OFF. Other units get the monster-side one.
				if (pChara1.GetUnitCategory() == UNIT_CATEGORY.HERO)
				{
					p_com_obj.action_tagid = ACTION_LIST_E.TENSION_DOWN_P;
					if ((bool)tame && tame.GetSHTensionStatus() == brsCTame.SUPER_HIGH_TENSION.OFF)
					{
						p_com_obj.action_tagid = ACTION_LIST_E.TENSION_SUPER_KAIJO2_P;
					}
				}
				else
				{
					p_com_obj.action_tagid = ACTION_LIST_E.TENSION_DOWN_M;
				}
				p_com_obj.act_scene_id = pChara1.scene_id;
				p_com_obj.unit_id = (short)pChara1.unit_id;
				p_com_obj.p_chara_info = pChara1;
				p_com_obj.action_count = 1;
				p_com_obj.action_count_max = 1;
				p_com_obj.threaten = THREATEN.NONE;
				p_tgt_obj = sum.CreateVISTarget(p_com_obj, result);
				if (!p_tgt_obj)
				{
					System.Diagnostics.Debug.Assert(false);
					return;
				}
				p_tgt_obj.msg_info.default_effect = ACTION_EFFECT_E.TENSION_SAGE;

				// 成功
				p_tgt_obj.msg_info.is_success = true;
				param.pVisObj.success_cnt++;
				p_tgt_obj.add_point = pChara.GetTensionVolume(before_target_info.GetTame());
				p_tgt_obj.reaction = BTL_DMG_REACT.TENSION_SAGE;
				// The new command shows only the target reaction and hides its own action message.
				p_com_obj.hide_action_msg = true;
			}
			else
			{
				// 失敗
				sum.RemoveVISTarget(p_com_obj);
			}
		}
		else if (param.pVisObj.p_action_data.effectType == ACTION_EFFECT_E.TAMEKEI)
		{
			p_tgt_obj.msg_info.default_effect = ACTION_EFFECT_E.TENSION_AGE;
			if (!tame.GetTameStatusFailFlag() && !tame.GetTameFailFlag() && tame.GetResultValue() > 0)
			{
				// For heroes, the action tag is chosen from the tension level after and before the
				// action.
				if (pChara.GetUnitCategory() == UNIT_CATEGORY.HERO)
				{
					p_com_obj.action_tagid = (ACTION_LIST_E)GetActionIDForTensionUp(pChara, after_target_info.GetTame(), before_target_info.GetTame());
					if (p_com_obj.action_tagid == ACTION_LIST_E.TENSION_SUPER_UP_P)
					{
						// If the super-up visual check passes, a per-character save bit is set.
						// Otherwise the normal variant of the super-up action is used.
						if (_check_is_super_high_tension_visualsp(pChara.scene_id))
						{
							dq_main.SaveData.SetBitFlag(save_def.SVBIT_FLG_SUPERHIGHTENSION_ONCE(pChara.scene_id), true);
						}
						else
						{
							p_com_obj.action_tagid = ACTION_LIST_E.TENSION_SUPER_UP_P_NORMAL;
						}
					}
				}
				// 成功
				p_tgt_obj.msg_info.is_success = true;
				param.pVisObj.success_cnt += 1;
				p_tgt_obj.add_point = tame.GetTensionVolume();
				p_tgt_obj.reaction = BTL_DMG_REACT.ACCUMLATE;
			}
			else
			{
				// A failed charge still uses the plain hero tension-up action, so the attempt is
				// animated even with no gain.
				if (pChara.GetUnitCategory() == UNIT_CATEGORY.HERO)
				{
					p_com_obj.action_tagid = ACTION_LIST_E.TENSION_UP_P;
				}
				// 失敗
				p_tgt_obj.msg_info.is_success = false;
				p_tgt_obj.add_point = 0;
				p_tgt_obj.reaction = BTL_DMG_REACT.NO_REACT;

				if (pChara.GetUnitCategory() == UNIT_CATEGORY.HERO)
				{
					// A hero with a tame level limit of 4 whose tension ends at 3 gets a special
					// message on a failed charge.
					if (pChara.GetTameLevelLimit() == 4 && after_target_info.GetTame() == 3)
					{
						p_tgt_obj.msg_special_id = 1;
					}
				}
			}
		}
		else
		{
			// Tension release: the incoming command object is removed and replaced with one built
			// for the target. Its action data is copied from param.pVisObj, which still refers to
			// the removed object.
			sum.RemoveVISTarget(param.pVisObj);
			p_com_obj = sum.CreateVISObj(result, 1, 0, true);
			if (!p_com_obj)
			{
				System.Diagnostics.Debug.Assert(false);
				return;
			}
			// This branch checks the acting character's category (sum.p_act_chara_info), not the
			// target's. Heroes get the super variant when super-high tension is OFF.
			if (sum.p_act_chara_info.GetUnitCategory() == UNIT_CATEGORY.HERO)
			{
				if (tame.GetSHTensionStatus() == brsCTame.SUPER_HIGH_TENSION.OFF)
				{
					p_com_obj.action_tagid = ACTION_LIST_E.TENSION_SUPER_KAIJO_P;
				}
				else
				{
					p_com_obj.action_tagid = ACTION_LIST_E.TENSION_KAIJO_P;
				}
			}
			else
			{
				p_com_obj.action_tagid = ACTION_LIST_E.TENSION_KAIJO_M;
			}
			p_com_obj.action_count = 1;
			p_com_obj.action_count_max = 1;
			p_com_obj.threaten = THREATEN.NONE;
			p_com_obj.p_action_data = param.pVisObj.p_action_data;
			// The new command is attributed to the target's IDs, so the release is shown as that
			// unit's own action.
			p_com_obj.act_scene_id = (short)result.GetTargetInfoID();
			p_com_obj.unit_id = (short)result.GetTargetUnitID();
			p_com_obj.p_chara_info = pChara;
			p_tgt_obj = sum.CreateVISTarget(p_com_obj, result);
			if (!p_tgt_obj)
			{
				System.Diagnostics.Debug.Assert(false);
				return;
			}
			// A release shows the TENSION_SAGE reaction with no amount.
			p_tgt_obj.add_point = 0;
			p_tgt_obj.reaction = BTL_DMG_REACT.TENSION_SAGE;
		}
	}


	/// 蘇生処理のVT
	public static void SetVisAction_Revival(ActionResultSum sum, ref ActionParam param, brsCAction result)
	{
		// 蘇生処理データを取得
		brsCRevival revival = result.GetRevivalResult();
		// Sets the revival effect and picks one of three outcomes: revived, target was alive, or
		// revival failed.
		if (!revival)
		{
			return;
		}

		// 行動前のターゲットステータスを取得
		brsCTargetInfo before_target_info = result.GetBeforeInfo();
		// 行動後のターゲットステータスを取得
		brsCTargetInfo after_target_info = result.GetAfterInfo();

		// 演出管理データポインタを取得
		VIS_COMMAND_OBJ p_com_obj = param.pVisObj;

		// 演出ターゲットデータポインタを取得
		BTL_ACTION_TARGETINFO p_tgt_obj = param.pVisTarget;

		if (!before_target_info)
		{
			return;
		}
		if (!after_target_info)
		{
			return;
		}
		if (!p_com_obj)
		{
			return;
		}
		if (!p_tgt_obj)
		{
			return;
		}

		param.pVisTarget.msg_info.default_effect = ACTION_EFFECT_E.FUKKATSU;
		if (revival.Success())
		{
			p_tgt_obj.msg_info.is_success = true;
			param.pVisObj.success_cnt++;

			p_tgt_obj.reaction = BTL_DMG_REACT.HUKKATSU;
			// react_status 3 is the same value that SetVisAction_StatusChange uses for a real
			// status removal.
			p_tgt_obj.react_status = 3;
		}
		else
		{
			// Reviving a living target is shown as a zero-effect failure rather than a failed
			// revival.
			if (revival.TargetIsAlive())
			{
				p_tgt_obj.msg_info.is_success = false;
				p_tgt_obj.reaction = BTL_DMG_REACT.NO_REACT;

				p_tgt_obj.msg_info.is_effect_zero = true;

				// For ZAORAL outside battle play mode, message 2 is set on the command object, not
				// on the target.
				if (sum.action_id == ACTION_LIST_E.ZAORAL)
				{
					if (!btl_playdata.IsBattlePlayMode())
					{
						p_com_obj.msg_special_id = 2;
					}
				}
			}
			else
			{
				p_tgt_obj.msg_info.is_success = false;
				p_tgt_obj.reaction = BTL_DMG_REACT.HUKKATSU_FAIL;
				if (sum.action_id == ACTION_LIST_E.ZAORAL)
				{
					if (!btl_playdata.IsBattlePlayMode())
					{
						// Both spell-sound flags are set together for a failed ZAORAL outside
						// battle play mode.
						p_com_obj.need_spell_sound = true;
						p_com_obj.no_spell_sound = true;
					}
				}
			}
		}
	}


	/// 仲間（汎用）を呼ぶ処理の演出VT
	public static void SetVisAction_CallFamily(ActionResultSum sum, ref ActionParam param, brsCAction result)
	{
		// 仲間を呼ぶ結果を取得
		brsCCallFamily call_family = result.GetCallFamilyResult();
		// Counts the called units first and then writes one target entry per unit. success_cnt
		// rises once for the command plus once per unit, so calling 2 units adds 3.
		if (!call_family)
		{
			return;
		}

		// 行動前のターゲットステータスを取得
		brsCTargetInfo before_target_info = result.GetBeforeInfo();
		// 行動後のターゲットステータスを取得
		brsCTargetInfo after_target_info = result.GetAfterInfo();

		// 演出管理データポインタを取得
		VIS_COMMAND_OBJ p_com_obj = param.pVisObj;

		// 演出ターゲットデータポインタを取得
		BTL_ACTION_TARGETINFO p_tgt_obj = param.pVisTarget;

		if (!before_target_info)
		{
			return;
		}
		if (!after_target_info)
		{
			return;
		}
		if (!p_com_obj)
		{
			return;
		}
		if (!p_tgt_obj)
		{
			return;
		}

		int call_num = 0;
		if (call_family.Success())
		{
			// 呼ぶ仲間
			CALL_UNIT_INFO p_call_unit_tbl = call_family.GetCallUnitInfo(0);
			if (p_call_unit_tbl)
			{
				// Counting stops at the first null entry, so units after a gap are ignored even if
				// result_num is larger.
				for (int cnt = 0; cnt < p_call_unit_tbl.result_num; cnt++)
				{
					BTL_CHARA_INFO pChara = p_call_unit_tbl.call_chara[cnt];
					if (!pChara)
					{
						break;
					}
					call_num++;
				}
			}
		}

		// 呼べる仲間の数が0体以外
		if (call_num > 0)
		{
			p_tgt_obj.msg_info.is_success = true;
			param.pVisObj.success_cnt++;

			// 呼ぶ仲間
			int call_cnt = 0;
			CALL_UNIT_INFO p_call_unit_tbl = call_family.GetCallUnitInfo(0);
			if (p_call_unit_tbl)
			{
				for (int cnt = 0; cnt < p_call_unit_tbl.result_num; cnt++)
				{
					BTL_CHARA_INFO pChara = p_call_unit_tbl.call_chara[cnt];
					if (!pChara)
					{
						break;
					}

					// ターゲット数分ForでVIS構造体に書込む

					p_tgt_obj = p_com_obj.target_info[call_cnt++];
					sum.InitializeVISTarget(p_tgt_obj, result);

					// Each called unit is a single, effective, same-unit target with the CALL
					// reaction, its current HP and cleared status and tension.
					p_tgt_obj.is_wide_range = false;
					p_tgt_obj.is_same_unit = true;
					p_tgt_obj.is_alone = true;
					p_tgt_obj.is_effective = true;
					p_tgt_obj.is_eff_wide_range = false;
					p_tgt_obj.is_eff_same_unit = true;
					p_tgt_obj.is_eff_alone = true;
					p_tgt_obj.target_scene_id = pChara.scene_id;
					p_tgt_obj.target_unit_id = pChara.unit_id;
					p_tgt_obj.reaction = BTL_DMG_REACT.CALL;
					p_tgt_obj.hp = pChara.GetHp();
					p_tgt_obj.hp_max = pChara.GetHpMax();
					p_tgt_obj.react_status = 0;
					p_tgt_obj.result_status = 0;
					p_tgt_obj.tame_level = 0;
					p_tgt_obj.tame_chg_status = TAME_CHG_STATUS.NONE;
					p_tgt_obj.p_chara_info = pChara;
					p_tgt_obj.msg_info.is_success = true;
					param.pVisObj.success_cnt++;
				}
			}

			p_com_obj.target_idnum = call_cnt;
		}
		else
		{
			// アクションIDメッセージをID指定
			p_com_obj.msg_info_act.action_id_msg = (short)(int)result.GetActionID();
			p_com_obj.msg_info_act.is_use_action_id_msg = true;
			// 仲間を呼ぶ
			p_com_obj.action_tagid = ACTION_LIST_E.CALL_FAILURE;
			p_com_obj.action_count = 1;
			p_com_obj.action_count_max = 1;
			p_com_obj.threaten = THREATEN.NONE;
			p_com_obj.target_idnum = 1;

			p_tgt_obj = p_com_obj.target_info[0];
			// アクションIDメッセージをID指定
			p_tgt_obj.msg_info.action_id_target = result.GetActionID();
			p_tgt_obj.msg_info.is_use_action_id_target = true;
			p_tgt_obj.reaction = BTL_DMG_REACT.NO_REACT;
		}
	}


	/// 仲間を呼ぶ処理のVT
	public static void SetVisAction_CallFriend(ActionResultSum sum, ref ActionParam param, brsCAction result)
	{
		// 仲間を呼ぶ結果を取得
		brsCCallFriend call_friend = result.GetCallFriendResult();
		// Like SetVisAction_CallFamily, but units are written from call tables 0 and 1. No extra
		// increment is made for the command, so calling 2 units adds 2 to success_cnt.
		if (!call_friend)
		{
			return;
		}

		// 行動前のターゲットステータスを取得
		brsCTargetInfo before_target_info = result.GetBeforeInfo();
		// 行動後のターゲットステータスを取得
		brsCTargetInfo after_target_info = result.GetAfterInfo();

		// 演出管理データポインタを取得
		VIS_COMMAND_OBJ p_com_obj = param.pVisObj;

		// 演出ターゲットデータポインタを取得
		BTL_ACTION_TARGETINFO p_tgt_obj = param.pVisTarget;

		if (!before_target_info)
		{
			return;
		}
		if (!after_target_info)
		{
			return;
		}
		if (!p_com_obj)
		{
			return;
		}
		if (!p_tgt_obj)
		{
			return;
		}

		// Only table 0 is counted, so if it holds no units the failure path is taken even when
		// table 1 has some.
		int call_num = 0;
		if (call_friend.Success())
		{
			// 呼ぶ仲間
			CALL_UNIT_INFO p_call_unit_tbl = call_friend.GetCallUnitInfo(0);
			if (p_call_unit_tbl)
			{
				for (int cnt = 0; cnt < p_call_unit_tbl.result_num; cnt++)
				{
					BTL_CHARA_INFO pChara = p_call_unit_tbl.call_chara[cnt];
					if ((bool)pChara == false)
					{
						break;
					}
					call_num++;
				}
			}
		}

		// 呼べる仲間の数が0体以外
		if (call_num > 0)
		{
			p_tgt_obj.msg_info.is_success = true;

			int call_cnt = 0;
			// call_cnt carries over from table 0 to table 1, so table 1's units follow table 0's
			// in the target slots.
			for (int team_static_unit = 0; team_static_unit < 2; team_static_unit++)
			{
				// 呼ぶ仲間
				CALL_UNIT_INFO p_call_unit_tbl = call_friend.GetCallUnitInfo(team_static_unit);
				if (p_call_unit_tbl)
				{
					for (int cnt = 0; cnt < p_call_unit_tbl.result_num; cnt++)
					{
						BTL_CHARA_INFO pChara = p_call_unit_tbl.call_chara[cnt];
						if (!pChara)
						{
							break;
						}

						// ターゲット数分ForでVIS構造体に書込む

						p_tgt_obj = p_com_obj.target_info[call_cnt++];
						sum.InitializeVISTarget(p_tgt_obj, result);

						p_tgt_obj.is_wide_range = false;
						p_tgt_obj.is_same_unit = true;
						p_tgt_obj.is_alone = true;
						p_tgt_obj.is_effective = true;
						p_tgt_obj.is_eff_wide_range = false;
						p_tgt_obj.is_eff_same_unit = true;
						p_tgt_obj.is_eff_alone = true;
						p_tgt_obj.target_scene_id = pChara.scene_id;
						p_tgt_obj.target_unit_id = pChara.unit_id;
						p_tgt_obj.reaction = BTL_DMG_REACT.CALL;
						p_tgt_obj.react_status = 0;
						p_tgt_obj.hp = pChara.GetHp();
						p_tgt_obj.hp_max = pChara.GetHpMax();
						p_tgt_obj.result_status = 0;
						p_tgt_obj.tame_level = 0;
						p_tgt_obj.tame_chg_status = TAME_CHG_STATUS.NONE;
						p_tgt_obj.p_chara_info = pChara;
						p_tgt_obj.msg_info.is_success = true;
						param.pVisObj.success_cnt++;
					}
				}

			}
			p_com_obj.target_idnum = call_cnt;
		}
		else
		{
			// アクションIDメッセージをID指定
			p_com_obj.msg_info_act.action_id_msg = (short)(int)result.GetActionID();
			p_com_obj.msg_info_act.is_use_action_id_msg = true;
			// 仲間を呼ぶ
			p_com_obj.action_tagid = ACTION_LIST_E.CALL_FAILURE;
			p_com_obj.action_count = 1;
			p_com_obj.action_count_max = 1;
			p_com_obj.threaten = THREATEN.NONE;
			p_com_obj.target_idnum = 1;

			p_tgt_obj = p_com_obj.target_info[0];
			// アクションIDメッセージをID指定
			p_tgt_obj.msg_info.action_id_target = result.GetActionID();
			p_tgt_obj.msg_info.is_use_action_id_target = true;
			p_tgt_obj.reaction = BTL_DMG_REACT.NO_REACT;
		}
	}


	/// 変身処理のVT
	public static void SetVisAction_Metamorphose(ActionResultSum sum, ref ActionParam param, brsCAction result)
	{
		// 変身処理データを取得
		brsCMetamorphose metamorphose_result = result.GetMetamorphoseResult();
		// On success the target transforms, and characters who joined into it are shown as
		// vanishing. On failure the whole command is deleted.
		if (!metamorphose_result)
		{
			return;
		}
		// 行動前のターゲットステータスを取得
		brsCTargetInfo before_target_info = result.GetBeforeInfo();
		// 行動後のターゲットステータスを取得
		brsCTargetInfo after_target_info = result.GetAfterInfo();

		// 演出管理データポインタを取得
		VIS_COMMAND_OBJ p_com_obj = param.pVisObj;

		// 演出ターゲットデータポインタを取得
		BTL_ACTION_TARGETINFO p_tgt_obj = param.pVisTarget;

		if (!before_target_info)
		{
			return;
		}
		if (!after_target_info)
		{
			return;
		}
		if (!p_com_obj)
		{
			return;
		}
		if (!p_tgt_obj)
		{
			return;
		}

		if (metamorphose_result.Success())
		{
			p_tgt_obj.msg_info.is_success = true;
			// For a counter, the self-reaction is removed and no transformation reaction is
			// written.
			if (param.CurrentTargetType == ActionParam.AP_TARGET_TYPE.COUNTER)
			{
				sum.RemoveVISSelfReaction(p_com_obj);
			}
			else
			{
				p_tgt_obj.reaction = BTL_DMG_REACT.METAMORPHOSE;
				p_tgt_obj.metamorphose_unit_id = metamorphose_result.GetNewUnitID();

				if (metamorphose_result.IsNoVisual())
				{
					p_com_obj.no_visual = true;
				}

				// Joined characters are added after the existing targets, and target_idnum is
				// incremented first. Example: with target_idnum 1, the first joined unit takes
				// slot 1 with sub_unique_id 2, and target_idnum becomes 2.
				int join_pt_num = metamorphose_result.GetJoinedCharaCount();
				BTL_CHARA_INFO[] pJoinCharaInfo = metamorphose_result.GetJoinedCharaInfo();
				for (int icc = 0; icc < join_pt_num; icc++)
				{
					BTL_CHARA_INFO pChara = pJoinCharaInfo[icc];
					if (!pChara)
					{
						continue;
					}

					int target_unit_count = p_com_obj.target_idnum;
					p_com_obj.target_idnum++;

					p_tgt_obj = p_com_obj.target_info[target_unit_count];
					sum.InitializeVISTarget(p_tgt_obj, result);
					if (!p_tgt_obj)
					{
						continue;
					}

					p_tgt_obj.sub_unique_id = (short)(target_unit_count + 1);
					p_tgt_obj.is_wide_range = false;
					p_tgt_obj.is_same_unit = true;
					p_tgt_obj.is_alone = true;
					p_tgt_obj.is_effective = true;
					p_tgt_obj.is_eff_wide_range = false;
					p_tgt_obj.is_eff_same_unit = true;
					p_tgt_obj.is_eff_alone = true;
					p_tgt_obj.target_scene_id = pChara.scene_id;
					p_tgt_obj.target_unit_id = pChara.unit_id;
					// Joined units get the EXTINCT reaction and keep their current HP, state and
					// tension level. metamorphose_unit_id -1 marks them as not transforming.
					p_tgt_obj.reaction = BTL_DMG_REACT.EXTINCT;
					p_tgt_obj.react_status = 0;
					p_tgt_obj.hp = pChara.GetHp();
					p_tgt_obj.hp_max = pChara.GetHpMax();
					p_tgt_obj.result_status = pChara.GetState();
					p_tgt_obj.tame_level = pChara.GetTameLevel();
					p_tgt_obj.tame_chg_status = TAME_CHG_STATUS.NONE;
					p_tgt_obj.p_chara_info = pChara;
					p_tgt_obj.metamorphose_unit_id = -1;
					p_tgt_obj.msg_info.is_success = true;
					param.pVisObj.success_cnt++;
				}
			}
		}
		else
		{
			p_tgt_obj.reaction = BTL_DMG_REACT.NO_REACT;
			// The command is deleted and param.pVisObj is set to null through the ref parameter,
			// so the caller receives no command object for this action.
			sum.viscom.DelVISCOMMAND(p_com_obj);
			param.pVisObj = null;
		}
	}


	/// アクション行動がキャンセルされた場合
	public static void SetVisAction_NoAction(ActionResultSum sum, ref ActionParam param, brsCAction result)
	{
		// アクションキャンセルデータを取得
		brsCNoAction noaction = result.GetNoActionResult();
		// Records why the action was cancelled; the only reason given special handling is a failed
		// escape.
		if (!noaction)
		{
			return;
		}

		// 行動前のターゲットステータスを取得
		brsCTargetInfo before_target_info = result.GetBeforeInfo();
		// 行動後のターゲットステータスを取得
		brsCTargetInfo after_target_info = result.GetAfterInfo();

		// 演出管理データポインタを取得
		VIS_COMMAND_OBJ p_com_obj = param.pVisObj;

		// 演出ターゲットデータポインタを取得
		BTL_ACTION_TARGETINFO p_tgt_obj = param.pVisTarget;

		if (!before_target_info)
		{
			return;
		}
		if (!after_target_info)
		{
			return;
		}
		if (!p_com_obj)
		{
			return;
		}

		// The character is found by the actor's info ID, and its AI params supply
		// end_status_supplier.
		BTL_CHARA_INFO p_chara_info = dq_battle.btlChrMan.GetCharaInfoPtrScene(sum.act_info_id);

		// 終了ステータス理由
		p_com_obj.end_status = noaction.GetNoActionCasue();
		p_com_obj.end_status_supplier = p_chara_info.ai_params.end_status_supplier;
		// 行動中止
		if (p_com_obj.end_status == BTL_END_STAT.RUNAWAY_NG)
		{
			p_com_obj.action_tagid = ACTION_LIST_E.RUNAWAY_P_FAILURE;
			bool is_run_event_battle = dq_ctrl_ext.IsRunEventBattle();
			if (is_run_event_battle)
			{
				EV_BTL event_battle_id = dq_ctrl_ext.GetEventBattleMonsterGroupID();
				// In the listed event battles a failed escape uses the alternate failure action
				// and message 2.
				if (event_battle_id == EV_BTL.EV_BTL_OOIKA || event_battle_id == EV_BTL.EV_BTL_BOSS_RAPUSON_01 || event_battle_id == EV_BTL.EV_BTL_BOSS_RAPUSON_02 || event_battle_id == EV_BTL.EV_BTL_BOSS_RAPUSON_03 || event_battle_id == EV_BTL.EV_BTL_BOSS_RAPUSON_04 || event_battle_id == EV_BTL.EV_BTL_BOSS_RAPUSON_05 || event_battle_id == EV_BTL.EV_BTL_BOSS_RAPUSON_06)
				{
					p_com_obj.action_tagid = ACTION_LIST_E.RUNAWAY_P_FAILURE_2;
					p_com_obj.msg_special_id = 2;
				}
			}
		}
	}

	/// 行動がNGだった場合の処理のVT
	public static void SetVisAction_NG(ActionResultSum sum, ref ActionParam param, brsCAction result)
	{
		// NG結果を取得
		brsCNG ng = result.GetNGResult();
		// Copies the NG cause onto the command as its action result; no target data is written.
		if (!ng)
		{
			return;
		}

		// 行動前のターゲットステータスを取得
		brsCTargetInfo before_target_info = result.GetBeforeInfo();
		// 行動後のターゲットステータスを取得
		brsCTargetInfo after_target_info = result.GetAfterInfo();

		// 演出管理データポインタを取得
		VIS_COMMAND_OBJ p_com_obj = param.pVisObj;

		// 演出ターゲットデータポインタを取得
		BTL_ACTION_TARGETINFO p_tgt_obj = param.pVisTarget;

		if (!before_target_info)
		{
			return;
		}
		if (!after_target_info)
		{
			return;
		}
		if (!p_com_obj)
		{
			return;
		}

		p_com_obj.action_result = ng.GetNGCasue();
	}

	/// 何かから逃げる場合のVT
	public static void SetVisAction_Escape(ActionResultSum sum, ref ActionParam param, brsCAction result)
	{
		// 逃げる場合のデータを取得
		brsCEscape escape = result.GetEscapeResult();
		// A valid escape result always gives the ESCAPE reaction; no success flag or count is set.
		if (!escape)
		{
			return;
		}

		// 行動前のターゲットステータスを取得
		brsCTargetInfo before_target_info = result.GetBeforeInfo();
		// 行動後のターゲットステータスを取得
		brsCTargetInfo after_target_info = result.GetAfterInfo();

		// 演出管理データポインタを取得
		VIS_COMMAND_OBJ p_com_obj = param.pVisObj;

		// 演出ターゲットデータポインタを取得
		BTL_ACTION_TARGETINFO p_tgt_obj = param.pVisTarget;

		if (!before_target_info)
		{
			return;
		}
		if (!after_target_info)
		{
			return;
		}
		if (!p_com_obj)
		{
			return;
		}
		if (!p_tgt_obj)
		{
			return;
		}

		p_tgt_obj.reaction = BTL_DMG_REACT.ESCAPE;
	}

	/// 盗む処理のVT
	public static void SetVisAction_Steal(ActionResultSum sum, ref ActionParam param, brsCAction result)
	{
		// 盗む結果を取得
		brsCSteal steal = result.GetStealResult();
		// Unlike the other handlers, only the steal result and the presentation objects are
		// checked before writing to p_tgt_obj.
		if ((bool)steal == false)
		{
			return;
		}

		// 行動前のターゲットステータスを取得
		brsCTargetInfo before_target_info = result.GetBeforeInfo();
		// 行動後のターゲットステータスを取得
		brsCTargetInfo after_target_info = result.GetAfterInfo();

		// 演出管理データポインタを取得
		VIS_COMMAND_OBJ p_com_obj = param.pVisObj;

		// 演出ターゲットデータポインタを取得
		BTL_ACTION_TARGETINFO p_tgt_obj = param.pVisTarget;

		if (!p_com_obj)
		{
			return;
		}
		if (!p_tgt_obj)
		{
			return;
		}

		p_tgt_obj.msg_info.default_effect = ACTION_EFFECT_E.STEAL;

		if (steal.Success())
		{
			// Gold is checked first, so when both gold and an item are reported, only the gold is
			// shown.
			if (steal.GetStealGold() > 0)
			{
				// 盗むゴールド
				p_tgt_obj.msg_info.is_success = true;
				param.pVisObj.success_cnt++;
				p_tgt_obj.reaction = BTL_DMG_REACT.STEAL_GOLD;
				p_tgt_obj.add_point = steal.GetStealGold();
				// result_point is the money minus the amount shown. Example: with 1000 money and
				// 150 stolen, result_point is 850.
				p_tgt_obj.result_point = dq_main.SaveData.UserData.Money - p_tgt_obj.add_point;
			}
			else if (steal.GetStealItemNo() > 0)
			{
				// 盗むアイテム
				p_tgt_obj.msg_info.is_success = true;
				param.pVisObj.success_cnt++;
				p_tgt_obj.reaction = BTL_DMG_REACT.STEAL_ITEM;
				// For items, add_point and result_point both hold the item number rather than an
				// amount.
				p_tgt_obj.add_point = steal.GetStealItemNo();
				p_tgt_obj.result_point = p_tgt_obj.add_point;
				// アイテム名を反映する
				p_tgt_obj.msg_special_id = 1;
			}
			else
			{
				// A successful steal that took neither gold nor an item is shown as a failure with
				// no reaction.
				p_tgt_obj.msg_info.is_success = false;
				p_tgt_obj.reaction = BTL_DMG_REACT.NO_REACT;
			}
		}
		else
		{
			p_tgt_obj.msg_info.is_success = false;
			p_tgt_obj.reaction = BTL_DMG_REACT.NO_REACT;
		}
	}
}
