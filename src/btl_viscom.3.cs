//  戦闘結果表示用コマンド

public static partial class btl_viscom
{
	//-------------------------------------------------------------------------
	//	逃走 判定。
	//-------------------------------------------------------------------------
	
	public static void CreateVisCommand_BAUMUREN_SUZU( ActionResultSum sum )
	{
		VIS_COMMAND_OBJ p_vis_obj = null;
		BTL_ACTION_TARGETINFO p_vis_target = null;
		brsCAction result = null;

		//	行動不能？
		if ( CreateVisCommand_NoActionResult( sum ) ) return;

		//	これだけで終わり？
		if ( CreateVisCommand_NGResult( sum ) ) return;

		sum.act_rslt.GetStart();

		bool bFirst = true;
		int cnt = 0;

		for ( int i = 0; i < sum.total_num; i++ )
		{
			result = sum.act_rslt.Get();
			if ( result == null ) break;

			// エスケープ
			bool isEscape = false;
			if ( result.GetEscapeResult() != null) isEscape = true;

			if ( isEscape )
			{
				if ( bFirst )
				{
					p_vis_obj = sum.CreateVISObj( result, sum.tgt_num+1, 0, true );	// 第３引数のareaoffの初期値として０を入れておく
					if ( p_vis_obj == null ) {
						Debug.Assert( false );
						return;
					}
					bFirst = false;
				}

				p_vis_target = sum.CreateVISTarget( p_vis_obj, result );
				if ( p_vis_target == null ) {
					Debug.Assert( false );
					return;
				}

				ActionParam ap = new ActionParam( p_vis_obj, p_vis_target );
				ap.CurrentTargetType = ActionParam.AP_TARGET_TYPE.NORMAL;
				SetVisAction_All( sum, ref ap, result );
				
				p_vis_target.reaction = BTL_DMG_REACT.ESCAPE;
				p_vis_target.msg_info.is_success = true;
				p_vis_obj.success_cnt++;

				cnt++;
			}
		}
		sum.act_rslt.GetEnd();

		//	１キャラも成功がない場合
		if ( cnt == 0 ) {
			sum.act_rslt.GetStart();
			result = sum.act_rslt.Get();
			if ( result == null ) return;

			if ( p_vis_obj != null ) {
				sum.RemoveVISObj( p_vis_obj );
			}

			p_vis_obj = sum.CreateVISObj( result, 1, 0, true	);	// 第３引数のareaoffの初期値として０を入れておく
			if ( p_vis_obj == null ) {
				Debug.Assert( false );
				return;
			}

			p_vis_target = sum.CreateVISTarget( p_vis_obj, result );
			if ( p_vis_target == null ) {
				Debug.Assert( false );
				return;
			}
			
			p_vis_target.reaction = BTL_DMG_REACT.NO_REACT;

			sum.act_rslt.GetEnd();
		}
	}

	//-----------------------------------------------------------------------
	// ■GetActionIDForTensionUp : テンションの高さに応じたアクションIDを返す。
	//-----------------------------------------------------------------------
	
	public static int GetActionIDForTensionUp(BTL_CHARA_INFO chara_info, int tame_level, int tame_level_before)
	{
		int action_id;

		if( chara_info==null )		// モンスター群衆から参照されるとき
			return 0;

		//--- アクションIDを決定 ---
		action_id = (int)ACTION_LIST_E.NORMAL_TENSION;
		if( chara_info.GetUnitCategory()==UNIT_CATEGORY.HERO )
		{
			TENSION_LEVEL tension_level = chara_info.GetTensionLevel(tame_level,tame_level_before);
			switch( tension_level )
			{
				case TENSION_LEVEL.LV1:
					action_id = (int)ACTION_LIST_E.NORMAL_TENSION;
					break;

				case TENSION_LEVEL.LV2:
					action_id = (int)ACTION_LIST_E.NORMAL_TENSION;
					break;

				case TENSION_LEVEL.HIGH:
					action_id = (int)ACTION_LIST_E.NORMAL_TENSION;
					break;

				case TENSION_LEVEL.SUPER:
					action_id = (int)ACTION_LIST_E.SUPER_TENSION;
					break;

				case TENSION_LEVEL.OVER_HIGH:
					action_id = (int)ACTION_LIST_E.NORMAL_TENSION;
					break;

				case TENSION_LEVEL.OVER_SUPER:
					action_id = (int)ACTION_LIST_E.ACT_TENSION;
					break;
			}
		}
		else
		{
			action_id = (int)ACTION_LIST_E.ENE_DAMERU;
		}

		return action_id;
	}

	//------------------------------------------
	//	デバッグ用。結果の情報をプリントする。
	//------------------------------------------
	
	public static void PrintResultInfoForDebug( ActionResultSum sum, brsCAction result)
	{
		if( DebugDefs.BATTLE_VISCOM_LOG_OUT )
		{
			//----- パラメータ取得 -----
			int act_info_id, tgt_info_id, cnt_info_id;
			int au_id, tu_id;
			ACTION_LIST_E action_id;
			int act_cnt, action_count, action_max;
			int tgt_gnum, tgt_gofs, tgt_gactnum, tgt_gactcnt;
			brsCTargetInfo beforeinfo, afterinfo, actorinfo;
			int ttech_num, ttech_cnt;
			THREATEN odokase_reaction;
			bool isCounter, isEffectiveAction;

			act_info_id = result.GetActorInfoID();
			tgt_info_id = result.GetTargetInfoID();
			cnt_info_id = result.GetCntActorInfoID();	// カウンター行動者
			au_id = result.GetActorUnitID();
			tu_id = result.GetTargetUnitID();
			action_id = result.GetActionID();
			action_count = result.GetActorInfo().GetActionCnt();	//共通行動回数
			action_max = result.GetActorInfo().GetActionCntMax();	//行動回数限界
			act_cnt = result.GetActionCallCnt();
			tgt_gnum = result.GetTargetGroupNum();
			tgt_gofs = result.GetTargetGroupOffset();
			tgt_gactnum = result.GetGroupActNum();
			tgt_gactcnt = result.GetGroupActCnt();
			beforeinfo = result.GetBeforeInfo();
			afterinfo = result.GetAfterInfo();
			actorinfo = result.GetActorInfo();
			ttech_num = result.GetTeamTechNum();	//チームアクション合成技数
			ttech_cnt = result.GetTeamTechCnt();	//チームアクション合成技コール回数
			odokase_reaction = result.GetOdokasuReaction();
			isCounter = result.GetCounterFlag();
			isEffectiveAction = result.IsEffectiveAction();

			//	今のシーンでの型取得
			BTL_CHARA_INFO ai = dq_battle.btlChrMan.GetCharaInfoPtrScene( act_info_id );
			BTL_CHARA_INFO ti = dq_battle.btlChrMan.GetCharaInfoPtrScene( tgt_info_id );
			BTL_CHARA_INFO ci = dq_battle.btlChrMan.GetCharaInfoPtrScene( cnt_info_id );

			string str_log = string.Empty;

			str_log += string.Format("===== VisObjListNum:[{0}] ({1}) =====\n", sum.VisObjListNum, sum.msg_unique_id );

			if( result.GetDamageResult()!=null ) str_log += "【ダメージ】\n";
			if( result.GetHealResult()!=null ) str_log += "【回復】\n";
			if( result.GetMpDamageResult()!=null ) str_log += "【MPダメージ】\n";
			if( result.GetMpHealResult()!=null ) str_log += "【MP回復】\n";
			if( result.GetStatusOnOffResult()!=null ) str_log += "【ステータス変化】\n";
			if( result.GetDeathResult()!=null ) str_log += "【即死／自爆】\n";
			if( result.GetFailedResult()!=null ) str_log += "【失敗】\n";
			if( result.GetTameResult()!=null ) str_log += "【テンション変化】\n";
			if( result.GetRevivalResult()!=null ) str_log += "【復活】\n";
			if( result.GetCallFamilyResult()!=null ) str_log += "【同種仲間呼び】\n";
			if( result.GetCallFriendResult()!=null ) str_log += "【異種仲間呼び】\n";
			if( result.GetMetamorphoseResult()!=null ) str_log += "【変身】\n";
			if( result.GetNoActionResult()!=null ) str_log += "【行動不能】\n";
			if( result.GetNGResult()!=null ) str_log += "【NG】\n";
			if( result.GetStealResult()!=null ) str_log += "【盗んだ】\n";
			if ( result.GetParamUpResult() != null) str_log += "【パラメータ変化】\n";
			if( result.GetEtcResult()!=null ) str_log += "【その他】\n";

			str_log += string.Format("act_info_id={0}, tgt_info_id={1}, cnt_info_id={2}\n", act_info_id, tgt_info_id, cnt_info_id);
			str_log += string.Format("au_id={0}, tu_id={1}\n", au_id, tu_id );
			str_log += string.Format("action_id={0}, act_cnt={1}\n", action_id, act_cnt );
			str_log += string.Format("action_count={0}/{1}\n", action_count, action_max );
			str_log += string.Format("tgt_gnum={0}, tgt_gofs={1}\n", tgt_gnum, tgt_gofs );
			str_log += string.Format("tgt_gactnum={0}, tgt_gactcnt={1}\n", tgt_gactnum, tgt_gactcnt );
			str_log += string.Format("ttech_num={0}, ttech_cnt={1}\n", ttech_num, ttech_cnt );
			str_log += string.Format("isCounter={0}, isEffectiveAction={1}\n", isCounter, isEffectiveAction );
			if( beforeinfo!=null ) str_log += string.Format("b_info.Status={0:X}H, {1}\n", beforeinfo.GetStatus(), beforeinfo.GetSubStatus((int)brsCTargetInfo.SUBST_INDEX.STATUS_BIT_EX_2) );
			if( afterinfo!=null ) str_log += string.Format("a_info.Status={0:X}H, {1}\n", afterinfo.GetStatus(), afterinfo.GetSubStatus((int)brsCTargetInfo.SUBST_INDEX.STATUS_BIT_EX_2 ) );
			if( actorinfo!=null ) str_log += string.Format("ac_info.Status={0:X}H, {1}\n", actorinfo.GetStatus(), actorinfo.GetSubStatus((int)brsCTargetInfo.SUBST_INDEX.STATUS_BIT_EX_2 ) );
			str_log += "==============================\n";

			BattleDebug.Log( str_log );
		}
	}

	public static void SetMissAvoidMotion( BTL_ACTION_TARGETINFO pVisTarget, brsCAction result )
	{
		TARGET_MSG_INFO	p_msg = pVisTarget.msg_info;	
	
		if( pVisTarget.msg_info.is_success ) return;
		if( !pVisTarget.msg_info.could_action ) return;
		ACTION_LIST_E action_id = result.GetActionID();
		ACTION_DATA p_action = dq_battle.monsterAI.getActionDataPtr(action_id);
	
		switch( action_id ){
		case ACTION_LIST_E.AMAI_IKI:					//甘い息
		case ACTION_LIST_E.DOKU_IKI:					//毒の息
		case ACTION_LIST_E.YAKETSUKU_IKI:				//灼熱の息
		case ACTION_LIST_E.YAKETSUKU_IKI_MOS:			//灼熱の息（皮の剥がれた敵専用）
		case ACTION_LIST_E.KUBIWA_NAGE:					//首輪投げ
		case ACTION_LIST_E.IBARA_SIBARI:				//いばら縛り
		case ACTION_LIST_E.ISHITUBUTE:					//石つぶて
		case ACTION_LIST_E.SEKEN_DUKI:					//世間ずき
		case ACTION_LIST_E.ASIBARAI:					//足払い
			if( pVisTarget.is_wide_range && !pVisTarget.is_alone ){//範囲攻撃で単体でない場合
				pVisTarget.reaction = BTL_DMG_REACT.FAINT2;
			}else{
				pVisTarget.reaction = BTL_DMG_REACT.FAINT;
			}
			break;
		}
		
		if( p_action != null && p_action.effectType == ACTION_EFFECT_E.PATH_1 && p_action.subEffectType == ACTION_SUBEFFECT_E.NOROI ){//ノロイ
			pVisTarget.reaction = BTL_DMG_REACT.NOROI_GUARD;
		}
	
	}
}
