//  戦闘結果表示用コマンド

public static partial class btl_viscom
{
	//-------------------------------------------------------------------------
	//	逃走 判定。
	//-------------------------------------------------------------------------
	
	public static void CreateVisCommand_BAUMUREN_SUZU( ActionResultSum sum )
	{
		// Builds the display for an escape-type action. Every escape result becomes a target of
		// one shared command object. If nobody escaped, a single no-reaction command is built from
		// the first result instead.
		VIS_COMMAND_OBJ p_vis_obj = null;
		BTL_ACTION_TARGETINFO p_vis_target = null;
		brsCAction result = null;

		//	行動不能？
		if ( CreateVisCommand_NoActionResult( sum ) ) return;

		//	これだけで終わり？
		if ( CreateVisCommand_NGResult( sum ) ) return;

		// Walks the results from the start, reading at most total_num of them and stopping early
		// when Get returns null.
		sum.act_rslt.GetStart();

		bool bFirst = true;
		int cnt = 0;

		for ( int i = 0; i < sum.total_num; i++ )
		{
			result = sum.act_rslt.Get();
			if ( result == null ) break;

			// エスケープ
			bool isEscape = false;
			// Results without an escape part are skipped entirely and get no target.
			if ( result.GetEscapeResult() != null) isEscape = true;

			if ( isEscape )
			{
				// The command object is created on the first escape only, sized sum.tgt_num+1, and
				// each later escape adds its target to that same object.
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

				// SetVisAction_All runs first and marks could_action. The reaction is then forced
				// to ESCAPE and success is set, so these assignments override whatever the escape
				// handler wrote.
				ActionParam ap = new ActionParam( p_vis_obj, p_vis_target );
				ap.CurrentTargetType = ActionParam.AP_TARGET_TYPE.NORMAL;
				SetVisAction_All( sum, ref ap, result );
				
				p_vis_target.reaction = BTL_DMG_REACT.ESCAPE;
				p_vis_target.msg_info.is_success = true;
				// success_cnt and cnt both grow by one per escape; five results with escapes in
				// two of them give cnt 2.
				p_vis_obj.success_cnt++;

				cnt++;
			}
		}
		sum.act_rslt.GetEnd();

		//	１キャラも成功がない場合
		if ( cnt == 0 ) {
			// With no escape at all, the list is read again from the start and only its first
			// result is used. An empty list returns with nothing built.
			sum.act_rslt.GetStart();
			result = sum.act_rslt.Get();
			if ( result == null ) return;

			if ( p_vis_obj != null ) {
				sum.RemoveVISObj( p_vis_obj );
			}

			// This one-target object for the first result has its target marked NO_REACT.
			// SetVisAction_All is not called on this path, so could_action and success are not set
			// here.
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

		// A null chara info returns 0 instead of an action id.
		if( chara_info==null )		// モンスター群衆から参照されるとき
			return 0;

		//--- アクションIDを決定 ---
		action_id = (int)ACTION_LIST_E.NORMAL_TENSION;
		// Only heroes map a tension level to an action; every other unit category gets ENE_DAMERU.
		if( chara_info.GetUnitCategory()==UNIT_CATEGORY.HERO )
		{
			// The level is derived from both the new and the previous tame level. For a hero,
			// OVER_SUPER gives ACT_TENSION, SUPER gives SUPER_TENSION, and HIGH gives
			// NORMAL_TENSION.
			TENSION_LEVEL tension_level = chara_info.GetTensionLevel(tame_level,tame_level_before);
			// LV1, LV2, HIGH, OVER_HIGH and any level not listed keep the NORMAL_TENSION set
			// above.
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
		// Everything below runs only when BATTLE_VISCOM_LOG_OUT is on; otherwise the call does
		// nothing.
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
			// If the actor info is null, both action counts read 0.
			action_count = result.GetActorInfo() != null ? result.GetActorInfo().GetActionCnt() : 0;	//共通行動回数
			action_max = result.GetActorInfo() != null ? result.GetActorInfo().GetActionCntMax() : 0;	//行動回数限界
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

			// Each result part that is present adds its own tag line, so a result with both damage
			// and a status change logs both tags.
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
			// Status words print in hex, followed by the STATUS_BIT_EX_2 sub-status. Each of these
			// lines is left out when its info is null.
			if( beforeinfo!=null ) str_log += string.Format("b_info.Status={0:X}H, {1}\n", beforeinfo.GetStatus(), beforeinfo.GetSubStatus((int)brsCTargetInfo.SUBST_INDEX.STATUS_BIT_EX_2) );
			if( afterinfo!=null ) str_log += string.Format("a_info.Status={0:X}H, {1}\n", afterinfo.GetStatus(), afterinfo.GetSubStatus((int)brsCTargetInfo.SUBST_INDEX.STATUS_BIT_EX_2 ) );
			if( actorinfo!=null ) str_log += string.Format("ac_info.Status={0:X}H, {1}\n", actorinfo.GetStatus(), actorinfo.GetSubStatus((int)brsCTargetInfo.SUBST_INDEX.STATUS_BIT_EX_2 ) );
			str_log += "==============================\n";

			// The whole block is sent in one log call.
			BattleDebug.Log( str_log );
		}
	}

	public static void SetMissAvoidMotion( BTL_ACTION_TARGETINFO pVisTarget, brsCAction result )
	{
		TARGET_MSG_INFO	p_msg = pVisTarget.msg_info;	
	
		// Only failed targets that could act get a miss motion; for a success, or a target that
		// could not act, the reaction is left alone.
		if( pVisTarget.msg_info.is_success ) return;
		if( !pVisTarget.msg_info.could_action ) return;
		ACTION_LIST_E action_id = result.GetActionID();
		ACTION_DATA p_action = dq_battle.monsterAI.getActionDataPtr(action_id);
	
		// For the listed actions, a wide-range hit on a target that is not alone uses FAINT2, and
		// any other case uses FAINT.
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
		
		// This runs after the switch, so a curse action (PATH_1 with NOROI) ends with NOROI_GUARD
		// even when the switch set FAINT. Null action data skips the check.
		if( p_action != null && p_action.effectType == ACTION_EFFECT_E.PATH_1 && p_action.subEffectType == ACTION_SUBEFFECT_E.NOROI ){//ノロイ
			pVisTarget.reaction = BTL_DMG_REACT.NOROI_GUARD;
		}
	
	}

	//-------------------------------------------------------------------------
	//	結果の種類ごとに演出を書き込む
	//-------------------------------------------------------------------------
	public static void SetVisAction_All( ActionResultSum sum, ref ActionParam param, brsCAction result )
	{
		BTL_ACTION_TARGETINFO p_tgt_obj = param.pVisTarget;
		// SetMissAvoidMotion returns early for a target without could_action, and this sets it for
		// every non-null target routed through here.
		if( p_tgt_obj ) p_tgt_obj.msg_info.could_action = true;

		// Damage, heal, MP damage and MP heal share SetVisAction_Value, each other listed type has
		// its own handler, and an unlisted type writes nothing.
		switch( result.GetActType() ) {
		case brsACTION_TYPE.brsACT_DAMAGE:
		case brsACTION_TYPE.brsACT_HEAL:
		case brsACTION_TYPE.brsACT_MP_DMG:
		case brsACTION_TYPE.brsACT_MP_HEAL:
			SetVisAction_Value( sum, ref param, result );
			break;
		case brsACTION_TYPE.brsACT_TAME:			SetVisAction_Tame( sum, ref param, result );			break;
		case brsACTION_TYPE.brsACT_ST_ONOFF:		SetVisAction_StatusChange( sum, ref param, result );	break;
		case brsACTION_TYPE.brsACT_DEATH:			SetVisAction_Death( sum, ref param, result );			break;
		case brsACTION_TYPE.brsACT_REVIVAL:		SetVisAction_Revival( sum, ref param, result );			break;
		case brsACTION_TYPE.brsACT_CALL_FAMILY:	SetVisAction_CallFamily( sum, ref param, result );		break;
		case brsACTION_TYPE.brsACT_CALL_FRIEND:	SetVisAction_CallFriend( sum, ref param, result );		break;
		case brsACTION_TYPE.brsACT_METAMORPHOSE:	SetVisAction_Metamorphose( sum, ref param, result );	break;
		case brsACTION_TYPE.brsACT_FAILED:		SetVisAction_Failed( sum, ref param, result );			break;
		case brsACTION_TYPE.brsACT_NOACTION:		SetVisAction_NoAction( sum, ref param, result );		break;
		case brsACTION_TYPE.brsACT_NG:			SetVisAction_NG( sum, ref param, result );				break;
		case brsACTION_TYPE.brsACT_ESCAPE:		SetVisAction_Escape( sum, ref param, result );			break;
		case brsACTION_TYPE.brsACT_STEAL:			SetVisAction_Steal( sum, ref param, result );			break;
		case brsACTION_TYPE.brsACT_PARAM_UP:		SetVisAction_ParameterChange( sum, ref param, result );	break;
		case brsACTION_TYPE.brsACT_ETC:			SetVisAction_ETC( sum, ref param, result );				break;
		}
	}

	//	ダメージ・回復・MP の値を書き込む
	static void SetVisAction_Value( ActionResultSum sum, ref ActionParam param, brsCAction result )
	{
		VIS_COMMAND_OBJ p_com_obj = param.pVisObj;
		BTL_ACTION_TARGETINFO p_tgt_obj = param.pVisTarget;
		// Without both the command object and the target, nothing is written, not even success.
		if( !p_com_obj || !p_tgt_obj ) return;

		// Damage is checked first, then heal, then MP heal, then MP damage; only the first part
		// present is written.
		brsCDamage dmg = result.GetDamageResult();
		if( dmg ) {
			p_tgt_obj.add_point = dmg.GetResultValue();
			p_tgt_obj.kaishin_flag = dmg.GetKaishinFlag();
			// The reaction follows the outcome: a target dead afterwards gives DEAD, a positive
			// value FAINT, and 0 or less NODMG. Impact pops a number only for the first two, and
			// only when the value is above 0.
			if( result.GetAfterInfo().IsDead() ) {
				p_tgt_obj.reaction = BTL_DMG_REACT.DEAD;
			}else if( dmg.GetResultValue() > 0 ) {
				p_tgt_obj.reaction = BTL_DMG_REACT.FAINT;
			}else{
				p_tgt_obj.reaction = BTL_DMG_REACT.NODMG;
			}
			// Damage from a counter sets the object's counter-damage flag instead of the normal
			// damage flag.
			if( param.CurrentTargetType == ActionParam.AP_TARGET_TYPE.COUNTER ) {
				p_com_obj.is_counter_damage_action = true;
			}else{
				p_com_obj.is_damage_action = true;
			}
		}else if( result.GetHealResult() ) {
			p_tgt_obj.add_point = result.GetHealResult().GetResultValue();
			p_tgt_obj.reaction = BTL_DMG_REACT.HEAL;
		}else if( result.GetMpHealResult() ) {
			p_tgt_obj.add_point = result.GetMpHealResult().GetResultValue();
			p_tgt_obj.reaction = BTL_DMG_REACT.MP_HEAL;
		}else if( result.GetMpDamageResult() ) {
			// MP damage writes only the value and leaves the reaction as it was.
			p_tgt_obj.add_point = result.GetMpDamageResult().GetResultValue();
		}
		// Success is counted whichever part was found, even when none of the four was.
		p_tgt_obj.msg_info.is_success = true;
		p_com_obj.success_cnt++;
	}

	//	行動不能の結果なら、それだけの演出を作って true
	public static bool CreateVisCommand_NoActionResult( ActionResultSum sum )
	{
		return CreateVisCommand_OneResult( sum, brsACTION_TYPE.brsACT_NOACTION );
	}

	//	行動できない（NG）結果なら、それだけの演出を作って true
	public static bool CreateVisCommand_NGResult( ActionResultSum sum )
	{
		return CreateVisCommand_OneResult( sum, brsACTION_TYPE.brsACT_NG );
	}

	static bool CreateVisCommand_OneResult( ActionResultSum sum, brsACTION_TYPE type )
	{
		// Peeks at the first result only, and closes the walk again before building anything.
		sum.act_rslt.GetStart();
		brsCAction result = sum.act_rslt.Get();
		sum.act_rslt.GetEnd();
		// An empty list or a result of another type returns false, and the caller carries on.
		if( result == null || result.GetActType() != type ) return false;

		VIS_COMMAND_OBJ p_vis_obj = sum.CreateVISObj( result, 1, 0, true );
		// Once the type matches, the answer is true even when no object could be built, so the
		// caller still stops. The object gets no target, so the handler receives a null target.
		if( p_vis_obj == null ) return true;
		ActionParam ap = new ActionParam( p_vis_obj, null );
		SetVisAction_All( sum, ref ap, result );
		return true;
	}

	//	標準：結果ごとにターゲットを作る。separate なら結果ごとに別の演出にする。反撃は別の演出。
	public static void CreateVisCommand_Standard( ActionResultSum sum, bool separate )
	{
		if ( CreateVisCommand_NoActionResult( sum ) ) return;
		if ( CreateVisCommand_NGResult( sum ) ) return;

		// p_main_obj collects the non-counter results, while each counter gets an object of its
		// own.
		VIS_COMMAND_OBJ p_main_obj = null;
		brsCAction result;
		sum.act_rslt.GetStart();
		while( ( result = sum.act_rslt.Get() ) != null ) {
			bool counter = result.GetCounterFlag();
			VIS_COMMAND_OBJ p_vis_obj = p_main_obj;
			// A new object is made for a counter, when separate is set, or for the first
			// non-counter result. Counters are sized 1 and the rest total_num. With three results
			// where the second is a counter and separate is false, object A (size 3) gets results
			// one and three, and object B (size 1) gets result two.
			if( counter || separate || p_vis_obj == null ) {
				p_vis_obj = sum.CreateVISObj( result, counter ? 1 : sum.total_num, 0, true );
				// A failed creation ends the walk; GetEnd below still runs.
				if( p_vis_obj == null ) break;
				if( !counter ) p_main_obj = p_vis_obj;
			}
			BTL_ACTION_TARGETINFO p_vis_target = sum.CreateVISTarget( p_vis_obj, result );
			// A result that gets no target is skipped, but the object it would have joined stays.
			if( p_vis_target == null ) continue;

			ActionParam ap = new ActionParam( p_vis_obj, p_vis_target );
			ap.CurrentTargetType = counter ? ActionParam.AP_TARGET_TYPE.COUNTER : ActionParam.AP_TARGET_TYPE.NORMAL;
			SetVisAction_All( sum, ref ap, result );
		}
		sum.act_rslt.GetEnd();
	}

	//	めがんて系列：自分も倒れる。separate は標準と同じ
	public static void CreateVisCommand_MEGANTE( ActionResultSum sum, bool separate )
	{
		// separate is passed through unchanged, so this builds exactly as the standard routine
		// does.
		CreateVisCommand_Standard( sum, separate );
	}

	//	特殊な演出の行動：演出は標準と同じ組み立て
	public static void CreateVisCommand_CALL_TEAM( ActionResultSum sum ) { CreateVisCommand_Standard( sum, false ); }
	/// <summary>
	/// Each of these routines builds like CreateVisCommand_Standard with separate false, so all of
	/// an action's non-counter results share one object.
	/// </summary>
	public static void CreateVisCommand_TEAM_BACK( ActionResultSum sum ) { CreateVisCommand_Standard( sum, false ); }
	public static void CreateVisCommand_BASIRURA( ActionResultSum sum ) { CreateVisCommand_Standard( sum, false ); }
	public static void CreateVisCommand_CHANGE_RINRIN_LV5( ActionResultSum sum ) { CreateVisCommand_Standard( sum, false ); }
	public static void CreateVisCommand_MEGAZARU( ActionResultSum sum ) { CreateVisCommand_Standard( sum, false ); }
	public static void CreateVisCommand_TENSHI_CHEESE( ActionResultSum sum ) { CreateVisCommand_Standard( sum, false ); }
	public static void CreateVisCommand_KAIONPA( ActionResultSum sum ) { CreateVisCommand_Standard( sum, false ); }
	public static void CreateVisCommand_LOVE_STORY( ActionResultSum sum ) { CreateVisCommand_Standard( sum, false ); }
	public static void CreateVisCommand_TensionUp( ActionResultSum sum ) { CreateVisCommand_Standard( sum, false ); }
	public static void CreateVisCommand_MoeruStory( ActionResultSum sum ) { CreateVisCommand_Standard( sum, false ); }
	public static void CreateVisCommand_TensionDown( ActionResultSum sum ) { CreateVisCommand_Standard( sum, false ); }
	public static void CreateVisCommand_TensionUpContinue( ActionResultSum sum ) { CreateVisCommand_Standard( sum, false ); }
	public static void CreateVisCommand_ITETSUKU_HADOU( ActionResultSum sum ) { CreateVisCommand_Standard( sum, false ); }
	public static void CreateVisCommand_MAHOTORA( ActionResultSum sum ) { CreateVisCommand_Standard( sum, false ); }
	public static void CreateVisCommand_MAHOAGERU( ActionResultSum sum ) { CreateVisCommand_Standard( sum, false ); }
	public static void CreateVisCommand_TEAM_BEHOMARA( ActionResultSum sum ) { CreateVisCommand_Standard( sum, false ); }
	public static void CreateVisCommand_TEAM_ZAORIMA( ActionResultSum sum ) { CreateVisCommand_Standard( sum, false ); }
	public static void CreateVisCommand_TEAM_MASTERZONE( ActionResultSum sum ) { CreateVisCommand_Standard( sum, false ); }
	public static void CreateVisCommand_TEAM_RADICAL_STOME( ActionResultSum sum ) { CreateVisCommand_Standard( sum, false ); }
	public static void CreateVisCommand_TEAM_NAGU_RUKANAN( ActionResultSum sum ) { CreateVisCommand_Standard( sum, false ); }
	public static void CreateVisCommand_TEAM_NAGU_GOLD( ActionResultSum sum ) { CreateVisCommand_Standard( sum, false ); }
	public static void CreateVisCommand_TEAM_MIND_BREAK( ActionResultSum sum ) { CreateVisCommand_Standard( sum, false ); }
	public static void CreateVisCommand_TEAM_TRIPLE_SWORD( ActionResultSum sum ) { CreateVisCommand_Standard( sum, false ); }
	public static void CreateVisCommand_TEAM_REPPPU_JUJINZAN( ActionResultSum sum ) { CreateVisCommand_Standard( sum, false ); }
	public static void CreateVisCommand_TEAM_RIDERS_CARNIVAL( ActionResultSum sum ) { CreateVisCommand_Standard( sum, false ); }
	public static void CreateVisCommand_TEAM_MACHINE_RUSH_2( ActionResultSum sum ) { CreateVisCommand_Standard( sum, false ); }
	public static void CreateVisCommand_TEAM_JET_KILLER_ATTACK( ActionResultSum sum ) { CreateVisCommand_Standard( sum, false ); }
	public static void CreateVisCommand_TEAM_SURA_STRIKE_2( ActionResultSum sum ) { CreateVisCommand_Standard( sum, false ); }
	public static void CreateVisCommand_TEAM_KURAYAMI_SONG( ActionResultSum sum ) { CreateVisCommand_Standard( sum, false ); }
	public static void CreateVisCommand_OnlyEffectiveAction( ActionResultSum sum ) { CreateVisCommand_Standard( sum, false ); }

	//	行動メッセージの数（行動者の１行＋ターゲットごと）
	public static void CreateVisObjMessage( VIS_COMMAND_OBJ pVisObj, CREATE_VIS_INFO info )
	{
		// The message count is one line for the actor plus one per target, and the actor line is
		// dropped when hide_action_msg is set. Three targets give 4, or 3 when the actor line is
		// hidden.
		if( !pVisObj ) return;
		pVisObj.msg_cnt_n	= (sbyte)pVisObj.target_idnum;
		pVisObj.msg_cnt		= (sbyte)( ( pVisObj.hide_action_msg ? 0 : 1 ) + pVisObj.msg_cnt_n );
	}

	//	行動後のメッセージ（行動後の状態）
	public static void CreateVisObjMessage_for_AfterAction( VIS_COMMAND_OBJ pTopActionVisObj, CREATE_VIS_INFO info )
	{
		if( !pTopActionVisObj ) return;
		// The top object gets one after-action message when it has an end status other than NONE,
		// and none otherwise.
		pTopActionVisObj.msg_cnt_aa = (sbyte)( pTopActionVisObj.end_status != BTL_END_STAT.NONE ? 1 : 0 );
	}

	//	スーパーハイテンションの特別演出は一人一回だけ
	public static bool _check_is_super_high_tension_visualsp( short scene_id )
	{
		// Returns true while the save bit for this scene id is still clear; this call only reads
		// the bit and never sets it.
		return !dq_main.SaveData.GetBitFlag( save_def.SVBIT_FLG_SUPERHIGHTENSION_ONCE( scene_id ) );
	}
}
