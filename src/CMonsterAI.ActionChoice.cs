/*
 * Chooses the next action for a battle character and writes it into that character's ai_params,
 * along with its direction, range and target. _execMonsterAI either takes a debug-forced action
 * slot or dispatches on the monster's pattern to a rate table or a rotation. Every pattern
 * proposes slot indices to _checkAction, which accepts or rejects each one. If no slot is
 * accepted, the character falls back to _decideNormalAttack2. The rotations keep their position
 * between turns in m_aActionCounter (per character) or m_aGroupActionCounter (per group). The
 * _decide* helpers override the choice for special states, _checkTripleAction sets how many
 * actions a turn holds, and _checkPlayerRunaway settles a flee attempt by zeroing the action
 * counts of characters that will not act.
 */
using System;

// 
//  モンスターのＡＩ
// 


/*======================================================================================*/
// Monster Class
/*======================================================================================*/
public partial class CMonsterAI : CppClass
{
	//////////////////////////////////////////////////// Action public

	// モンスターの行動
	protected void _execMonsterAI( BTL_CHARA_INFO pCharInfo, int action_count, bool deny_metamorphose = false )
	{
		// action_count is 1-based and indexes the three-entry act_* arrays at action_count-1, so
		// any value outside 1..3 is ignored and nothing is written.
		if( !pCharInfo ) return;
		if( action_count<1 || action_count>3 ) return;
		
		PATTERN_AI iPattern = (PATTERN_AI)pCharInfo.ai_params.p_monster_data.pattern;

		// 誰かを攻撃する場合には行動パターン変更
		if( pCharInfo.ai_params.threaten == THREATEN.ATTACK )
		{
			// While the character is under THREATEN.ATTACK, the rotation patterns are replaced by
			// rate table 0, so rotation counters do not advance during that turn.
			if( 
				( iPattern == PATTERN_AI.ROT_A ) || 
				( iPattern == PATTERN_AI.ROT_B ) || 
				( iPattern == PATTERN_AI.ROT_C ) ||
				( iPattern == PATTERN_AI.ROT_G )
			)
			{
				iPattern = PATTERN_AI.TABLE_0;
			}
		}
		
		// 行動抽選
		int action_idx = -1;

		// A debug action index of zero or more forces that slot of aAction. NPCs are looked up by
		// their own list position, while each monster group shares one entry. Any other group
		// keeps -1, which means the action is chosen normally.
		switch( pCharInfo.group_id )
		{
		case GROUP_ID.NPC:		action_idx = BattleDebug.TeamMonsterActIdx[(pCharInfo.group_list_id)];	break;
		case GROUP_ID.MONSTERS1:	action_idx = BattleDebug.MonsterActIdx[0];					break;
		case GROUP_ID.MONSTERS2:	action_idx = BattleDebug.MonsterActIdx[1];					break;
		case GROUP_ID.MONSTERS3:	action_idx = BattleDebug.MonsterActIdx[2];					break;
		case GROUP_ID.MONSTERS4:	action_idx = BattleDebug.MonsterActIdx[3];					break;
		default: break;
		}

		// This branch only runs when no debug slot was forced.
		if( action_idx < 0 )
		{	// 行動番号がランダム

			switch( iPattern )
			{
			case PATTERN_AI.TABLE_1:	_patternTable( 1, pCharInfo, deny_metamorphose );			break;		// テーブル行動パターン
			case PATTERN_AI.TABLE_2:	_patternTable( 2, pCharInfo, deny_metamorphose );			break;		// テーブル行動パターン
			case PATTERN_AI.TABLE_3:	_patternTable( 3, pCharInfo, deny_metamorphose );			break;		// テーブル行動パターン
			case PATTERN_AI.ROT_A:		_patternRotationA(	pCharInfo, deny_metamorphose );			break;		// ローテーション行動パターン
			case PATTERN_AI.ROT_B:		_patternRotationB(	pCharInfo, deny_metamorphose );			break;		// ローテーション行動パターン
			case PATTERN_AI.ROT_C:		_patternRotationC(	pCharInfo, deny_metamorphose );			break;		// ローテーション行動パターン
			case PATTERN_AI.ROT_G:		_patternRotationG(	pCharInfo, deny_metamorphose );			break;		// グループローテーション行動パターン

			case PATTERN_AI.TABLE_0:
			default:					_patternTable( 0, pCharInfo, deny_metamorphose );			break;		// テーブル行動パターン
			}


			// DEBUG
			dq_player_ai.AI_PRINTF(string.Format("行動決定処理：終了時 ... ActionID={0}\n",	pCharInfo.ai_params.action_id));
		}
		else	// 行動番号モンスター
		{
			// The forced path bypasses _checkAction entirely, so group, MP, first-attack and
			// intelligence checks do not apply. If no action data is found, ai_params is left as
			// it was.
			ACTION_LIST_E act_id = (ACTION_LIST_E)pCharInfo.ai_params.p_monster_data.aAction[action_idx];
			ACTION_DATA	p_act_data = getActionDataPtr( act_id );
			if( p_act_data )
			{
				pCharInfo.ai_params.action_id			= act_id;
				pCharInfo.ai_params.action_no			= 3;	// 常にモンスターのいちばん最後の行動
				pCharInfo.ai_params.p_action_data		= p_act_data;
				pCharInfo.ai_params.direction			= p_act_data.direction;
				pCharInfo.ai_params.range				= p_act_data.range;

				GROUP_ID target_group_id				= GROUP_ID.NONE;
				int target_group_list_id				= -1;

				// Targets are resolved here only for a single character. For SIDE or ENEMY with a
				// range other than ONE, target_group_list_id stays -1. For ENEMY with range ONE,
				// list index 0 of the opposing group is taken: MONSTERS1 for the player side and
				// PLAYERS for everyone else.
				switch( p_act_data.direction )
				{
				case TARGET_DIR.ME:			target_group_id			= pCharInfo.group_id;
											target_group_list_id	= pCharInfo.group_list_id;		break;
				case TARGET_DIR.SIDE:		target_group_id			= pCharInfo.group_id;
											switch( p_act_data.range )
											{
											case TARGET_RANGE.ONE:	target_group_list_id	= pCharInfo.group_list_id;		break;
											}
											break;
				case TARGET_DIR.ENEMY:		target_group_id			= (pCharInfo.IsSide()==GROUP_ABSID.PLAYER)? GROUP_ID.MONSTERS1 : GROUP_ID.PLAYERS;
											switch( p_act_data.range )
											{
											case TARGET_RANGE.ONE:	target_group_list_id	= 0;			break;
											}
											break;
					default: break;
				}

				pCharInfo.ai_params.target_group_id			= target_group_id;
				pCharInfo.ai_params.target_group_list_id	= target_group_list_id;
			}
		}
		
		// テーブル参照ミス
		if( pCharInfo.ai_params.action_id < 0 )
		{
			// A negative action_id means no valid action was stored, so the standard attack is
			// used rather than leaving the slot empty.
			_decideNormalAttack2( pCharInfo );
		}


		// トリプルアクション情報の格納
		pCharInfo.ai_params.act_action_id[ action_count-1 ]					= pCharInfo.ai_params.action_id;
		// These per-action copies let up to three actions in one turn keep separate ids, targets
		// and ranges, because the working fields in ai_params are overwritten by each call.
		pCharInfo.ai_params.act_action_no[ action_count-1 ]					= pCharInfo.ai_params.action_no;
		pCharInfo.ai_params.act_direction[ action_count-1 ]					= pCharInfo.ai_params.direction;
		pCharInfo.ai_params.act_range[ action_count-1 ]						= pCharInfo.ai_params.range;
		pCharInfo.ai_params.act_target_group_id[ action_count-1 ]			= pCharInfo.ai_params.target_group_id;
		pCharInfo.ai_params.act_target_group_list_id[ action_count-1 ]		= pCharInfo.ai_params.target_group_list_id;
	}
	
	
	//////////////////////////////////////////////////// Action protected



	// テーブル行動パターン
	protected void _patternTable( int iTable, BTL_CHARA_INFO pCharInfo, bool deny_metamorphose = false )
	{
		BATTLE_TABLE	pTable	= getBattleTablePtr();
		byte[,] paiActTable		= pTable.aActionPatternRate;	// 行動テーブル

		// 6行動分のレートを参照して行動を決める

		int rate = (Conversion.rand() % 0x100 + 1);
		int i;

		// The rate is rolled from 1 to 256 and walked through the six cumulative weights of row
		// iTable. For example, with weights 100,50,50,30,20,6 and a roll of 170, slot 0 leaves 70,
		// slot 1 leaves 20, and slot 2 (weight 50 >= 20) is picked.
		for( i=0; i<6; ++i )
		{
			if( paiActTable[iTable,i] >= rate )
			{ 
				break; 
			}
			rate -= paiActTable[iTable,i];
		}

		// If the weights in the row sum to less than the roll, the loop runs off the end and the
		// last slot is used.
		if( i >= 6 )
		{
			i = 5;
		}

		if( _checkAction(i,pCharInfo,deny_metamorphose) == true ) return;

		// 行動できない場合
		// 他の行動

		int j,k;
		// When the rolled slot is rejected, lower slots are tried from nearest to farthest, then
		// higher slots in ascending order. For example, a roll landing on slot 3 tries 3, 2, 1, 0,
		// 4, 5.
		for( j=i-1; j>=0; --j )
			if( _checkAction(j,pCharInfo,deny_metamorphose) == true ) return;

		for( k=i+1; k<6; ++k )
			if( _checkAction(k,pCharInfo,deny_metamorphose) == true ) return;


		// 攻撃１で固定

		_decideNormalAttack2( pCharInfo );
	}


	// ローテーション行動パターンＡ

	protected void _patternRotationA( BTL_CHARA_INFO pCharInfo, bool deny_metamorphose = false )
	{
		// 行動テーブルの決定

		int iCounter = GetCharListIndex( pCharInfo );

		// A character that cannot be found in the character list has no counter, so it simply
		// attacks.
		if( iCounter < 0 )
		{
			_decideNormalAttack2( pCharInfo );
			return;
		}

		// The stored counter is reduced modulo 6 before use, so any value left in it maps back
		// onto a valid slot.
		int iTmpCounter = m_aActionCounter[ iCounter ];
		iTmpCounter %= 6;

		for( int i=0; i<6; ++i )
		{
			int iAction = iTmpCounter++;
			iTmpCounter %= 6;

			// The counter is saved before each check. After success it points one past the
			// accepted slot, so the next turn continues from there. For example, starting at 4 and
			// succeeding at once leaves 5; if both 4 and 5 fail and 0 succeeds, it leaves 1.
			m_aActionCounter[ iCounter ] = iTmpCounter;

			if( _checkAction(iAction, pCharInfo, deny_metamorphose) == true ) return;		// 行動チェック
		}

		// 一度も行動できなかった場合
		// 攻撃１で固定

		_decideNormalAttack2( pCharInfo );
	}


	// ローテーション行動パターンＢ

	protected void _patternRotationB( BTL_CHARA_INFO pCharInfo, bool deny_metamorphose = false )
	{
		// 行動テーブルの決定

		int iCounter = GetCharListIndex( pCharInfo );

		if( iCounter < 0 )
		{
			_decideNormalAttack2( pCharInfo );
			return;
		}

		int iTmpCounter = m_aActionCounter[ iCounter ];
		iTmpCounter %= 3;

		// Slots are grouped as pairs (0,1), (2,3) and (4,5), and the counter modulo 3 chooses the
		// pair. Each turn moves to the next pair, and a random bit decides which member is tried
		// first.
		for( int i=0; i<3; ++i )
		{
			int iAction_a, iAction_b;

			int iRand = Conversion.rand() & 0x01;

			iAction_a = iRand;
			iAction_b = iRand^1;


			// 前のパターンが今回もえらばれる可能性は５０％

			int a;
			// For example, counter 1 with iRand 1 gives a = 2, ga = 3 and gb = 2, so slot 3 is
			// tried before slot 2. The counter is then saved as 2, before either check runs.
			a = iTmpCounter * 2;

			int ga, gb;

			ga = a + iAction_a;
			gb = a + iAction_b;

			iTmpCounter++;
			iTmpCounter %= 3;

			m_aActionCounter[ iCounter ] = iTmpCounter;

			if( _checkAction(ga, pCharInfo, deny_metamorphose) == true ) return;		// 行動チェック
			if( _checkAction(gb, pCharInfo, deny_metamorphose) == true ) return;		// 行動チェック
		}

		// 一度も行動できなかった場合
		// 攻撃１で固定

		_decideNormalAttack2( pCharInfo );
	}

	
	// ローテーション行動パターンＣ

	protected void _patternRotationC( BTL_CHARA_INFO pCharInfo, bool deny_metamorphose = false )
	{
		// 行動テーブルの決定

		int iCounter = GetCharListIndex( pCharInfo );

		if( iCounter < 0 )
		{
			_decideNormalAttack2( pCharInfo );
			return;
		}

		int iTmpCounter = m_aActionCounter[ iCounter ];
		iTmpCounter %= 2;

		for( int i=0; i<2; ++i )
		{
			int st = 0, ed = 0;

			switch( iTmpCounter )
			{
			// Phase 0 allows only slot 0. Phase 1 allows slots 1 to 5, so mod becomes 1 or 5 and
			// the phases alternate from turn to turn.
			case 0: st = 0; ed = 0; break;
			case 1:
			default: st = 1; ed = 5; break;
			}

			int mod = ed-st+1;
			int rnd = Conversion.rand() % mod;

			int head = st;
			int tail = rnd;


			iTmpCounter++;
			iTmpCounter %= 2;

			m_aActionCounter[ iCounter ] = iTmpCounter;


			// The scan starts at a random offset and wraps within the range. For example, in phase
			// 1 with rnd 3 it tries slots 4, 5, 1, 2, 3.
			for( int j=0; j<mod; ++j )
			{
				int iAction = head + tail;

				if( _checkAction(iAction, pCharInfo, deny_metamorphose) == true ) return;		// 行動チェック

				tail++;
				tail %= mod;
			}
		}

		// 一度も行動できなかった場合
		// 攻撃１で固定

		_decideNormalAttack2( pCharInfo );
	}


	// グループローテーション行動パターンＧ

	protected void _patternRotationG( BTL_CHARA_INFO pCharInfo, bool deny_metamorphose = false )
	{
		// 行動テーブルの決定

		GROUP_ID group_id = pCharInfo.group_id;

		// This works like rotation A, but the counter is shared by everyone in the group, so
		// successive members of a group take successive slots.
		int iTmpCounter = m_aGroupActionCounter[ (int)group_id ];
		iTmpCounter %= 6;

		for( int i=0; i<6; ++i )
		{
			int iAction = iTmpCounter++;
			iTmpCounter %= 6;

			m_aGroupActionCounter[ (int)group_id ] = iTmpCounter;

			if( _checkAction(iAction, pCharInfo, deny_metamorphose) == true ) return;		// 行動チェック
		}

		// 一度も行動できなかった場合
		// 攻撃１で固定

		_decideNormalAttack2( pCharInfo );
	}

	// 攻撃１
	
	protected void _decideNormalAttack2( BTL_CHARA_INFO pCharInfo )
	{
		// ATTACK_2 is the final fallback for every pattern and for rejected selections. The damage
		// data is looked up from the action's damageType, so the action data must exist for it.
		BTL_AI_PARAM pAIParam = pCharInfo.ai_params;

		pAIParam.action_id			= ACTION_LIST_E.ATTACK_2;
		pAIParam.p_action_data		= getActionDataPtr( pAIParam.action_id );
		pAIParam.p_damage_data		= getDamageDataPtr( pAIParam.p_action_data.damageType );
		pAIParam.direction			= pAIParam.p_action_data.direction;
		pAIParam.range				= pAIParam.p_action_data.range;

		// _2ndchk_nocheck takes no arguments, so it depends on the state that _2ndchk_Init has
		// just prepared for this character; the two calls must stay in this order.
		_2ndchk_Init( pCharInfo );
		_2ndchk_nocheck( );
	}
	

	////////////////////////////////////////////////////
	// AI テーブル編集 /////////////////////////////////
	////////////////////////////////////////////////////


	// この行動はもう行った
	
	protected bool _decideAlreadyAction( BTL_CHARA_INFO pCharInfo )
	{
		// Returns true only for these four action ids.
		if( pCharInfo.ai_params.action_id == ACTION_LIST_E.RUNAWAY_P ||
			pCharInfo.ai_params.action_id == ACTION_LIST_E.THREATEN_P ||
			pCharInfo.ai_params.action_id == ACTION_LIST_E.TEAM_CALL ||
			pCharInfo.ai_params.action_id == ACTION_LIST_E.TEAM_BACK )
		{
			return true;
		}

		return false;
	}

	// 精霊の唄
	
	protected bool _decideSeireinouta( BTL_CHARA_INFO pCharInfo )
	{
		return false;
	}

	// みとれる

	protected bool _decideMitoreruAction( BTL_CHARA_INFO pCharInfo )
	{
		bool decided = false;
		
		// Only monster-side characters can be charmed. Player-side characters always return false.
		if( pCharInfo.IsSide() == GROUP_ABSID.MONSTER )
		{
			bool flag = true;

			// デバッグ指定のうっとり
			bool utterly = ( BattleDebug.MonsterDefaultSTEFF == STATUS_EFF.UTTORI );


			// 先制攻撃時は「みとれる」無効

			if( m_firstAtk == FIRST_ATTACK.MONSTER || pCharInfo.ai_params.threaten == THREATEN.ATTACK )
			{
				// The charm check is skipped when the monsters attack first or this monster is
				// threatening to attack.
				flag = false;
			}


			// 行動できない場合は無効
			
			if( !pCharInfo.CanAction(true,true) || ( pCharInfo.ai_params.end_status != BTL_END_STAT.NONE ) || ( pCharInfo.ai_params.roundFlags != 0 ) )
			{
				// A character that cannot act, already has an end status, or has round flags set
				// is not charmed.
				flag = false;
			}
			
			// Any of the bits in this mask of status_flag blocks the charm.
			if( ( pCharInfo.ai_params.status_flag & 0x20080196L )!=0 )
			{
				flag = false;
			}

			// A skip-turn spell defence of 3 or more blocks the charm unless the debug default
			// status forces it.
			if( getSpellDefence(pCharInfo,SPELL_DEFENCE.SKIPTURN) >= 3 && !utterly )
			{
				flag = false;
			}
			
			if( flag )
			{
				
				// 行動抽選（抽選対象は立っている対象）

				BTL_CHARA_INFO	pTargetChara = null;
				// Walks the action queue to the first PLAYERS entry with scene_id 2. If that entry
				// is dead, mosyasu or on standby, the walk stops with no target instead of moving
				// on to the next player.
				ACTION_CHAR_LIST q = m_head;
				while( q.nextQueue )
				{
					q = q.nextQueue;
					BTL_CHARA_INFO	tmpCharInfo = q.pCharInfo;

					if( !tmpCharInfo ) continue;				// 必要ないヘッダ
					if( tmpCharInfo.group_id != GROUP_ID.PLAYERS ) continue;		// プレイヤー側のみ
					if( tmpCharInfo.scene_id != 2 ) continue;

					if( tmpCharInfo.GetHp() <= 0 ) break;
					if( tmpCharInfo.IsMosyasu() != 0 ) break;
					if( tmpCharInfo.IsStandby()  == true ) break;

					pTargetChara	= tmpCharInfo;	// 対象キャラクターポインタ格納

					break;
				}
				
				// みとれる対象があった

				if( pTargetChara )
				{
					// The target's rate is scaled to 0..256 and compared with a random value from
					// AIRandF(0.001, 256). For example, a rate of 0.25 gives 64, so the charm
					// succeeds when the draw is 64 or less.
					float fTokugi	= pTargetChara.GetMitoreruRate() * 0x100;
					float fRandom	= dq_monster_ai.AIRandF( 0.001f, 0x100 );

					bool bTokugi = false;

					if( fRandom<=fTokugi ) bTokugi = true;

					// 「得技」と「みとれる」が成功

					if( bTokugi || utterly )
					{
						// A charmed monster is given the NULL action aimed at itself, and the
						// MITORERU sub-effect is applied with the player as its source.
						BTL_AI_PARAM pAIParam	= pCharInfo.ai_params;

						pAIParam.action_id		= ACTION_LIST_E.NULL;
						pAIParam.direction		= TARGET_DIR.ME;
						pAIParam.range			= TARGET_RANGE.ONE;
						pAIParam.target_group_id		= pCharInfo.group_id;
						pAIParam.target_group_list_id	= pCharInfo.group_list_id;
						pAIParam.p_action_data	= getActionDataPtr( pAIParam.action_id );

						statTurnOn( pCharInfo, ACTION_LIST_E.NULL, ACTION_EFFECT_E.PATH_1, ACTION_SUBEFFECT_E.MITORERU, pTargetChara, STATUS_EFFECT_TYPE.NORMAL );
						decided = true;
					}
				}
			}
		}

		return decided;		// 予約成功か失敗かを返す
	}
	
	// 呪いによる行動
	
	protected bool _decideNoroiAction( BTL_CHARA_INFO pCharInfo )
	{
		bool decided = false;
		
		// Only a player-side character that can act normally this round is checked.
		if( pCharInfo.IsSide() == GROUP_ABSID.PLAYER && 
			pCharInfo.CanAction(true,true) && 
			( pCharInfo.ai_params.end_status == BTL_END_STAT.NONE ) && 
			( pCharInfo.ai_params.roundFlags == 0 ) )
		{
			// Equipment slots 0 to 4 are checked in order. The first item whose roll succeeds and
			// actually changes the character's state decides the turn.
			for( int i=0; i<5; ++i )
			{
				int item_id = pCharInfo.GetEquipItemNo( (EQUIP_ITEM)i );
				if( item_id<0 ) continue;
				
				ITEM_SKIPTURN_INFO item_info = new ITEM_SKIPTURN_INFO();

				bool have_skipturn = btlitemdata.getItemSkipturn( item_id, item_info );

				if( have_skipturn )
				{
					// The item's rate is scaled to 256 and compared with a roll from 0 to 255. For
					// example, a rate of 0.5 gives 128, so rolls 0 to 127 trigger the effect.
					int chance	= (int)(0x100*item_info.rate);
					int current = ( Conversion.rand() % 0x100 );
					
					if( current < chance )
					{
						// 補助効果を付与して決定（死亡させられるとアウトだけど…）

						int oldStatus = (int)pCharInfo.GetState();
						statTurnOn(	pCharInfo,
									ACTION_LIST_E.NULL,
									ACTION_EFFECT_E.PATH_1,
									(ACTION_SUBEFFECT_E)item_info.action_subeffect_id,
									pCharInfo,
									STATUS_EFFECT_TYPE.SELF );
						int newStatus = (int)pCharInfo.GetState();
						
						// The turn is taken away only if the state really changed. If the effect
						// had no result, the next item gets its own roll.
						if( oldStatus != newStatus )
						{
							BTL_AI_PARAM pAIParam	= pCharInfo.ai_params;

							pAIParam.action_id		= ACTION_LIST_E.NULL;
							pAIParam.direction		= TARGET_DIR.ME;
							pAIParam.range			= TARGET_RANGE.ONE;
							pAIParam.target_group_id		= pCharInfo.group_id;
							pAIParam.target_group_list_id	= pCharInfo.group_list_id;
							// Setting both counts to zero means the character takes no further
							// actions this turn.
							pAIParam.action_count		= 0;
							pAIParam.action_count_max	= 0;
							pAIParam.p_action_data	= getActionDataPtr( pAIParam.action_id );

							decided = true;
							break;
						}
					}
				}
			}
		}

		return decided;
	}

	// 混乱による行動

	protected bool _decideConfusedAction( BTL_CHARA_INFO pCharInfo )
	{
		// Everything below runs only when bit 18 of the current status is set, and the method then
		// always returns true.
		BTL_AI_PARAM pAIParam = pCharInfo.ai_params;
	
		// 混乱＋みがわり

		if( ( dq_monster_ai._g_getCurrentStatus(pCharInfo) & ( 1L<<18 ) ) != 0 )
		{
			pAIParam.is_confused_action	= true;

			// みがわりの追加効果が決定しないように…

			pCharInfo.sts_param.use_item_no		= -1;
			// Clearing the item number and user keeps a stale item from being applied as an extra
			// effect of the confused action.
			pCharInfo.sts_param.use_item_who	= -1;

			// 混乱時は、２分の１でみがわり君への攻撃も当たる

			bool miga_target = false;

			// Players and NPCs use the CONFUSE_P variants, and every other group uses CONFUSE_M.
			if( pCharInfo.group_id == GROUP_ID.PLAYERS || 
				pCharInfo.group_id == GROUP_ID.NPC )
			{
				miga_target = true;
			}

			bool flag = false;
			// On a 1 bit, a confused attack is attempted through the matching _2ndchk_konran
			// check. On a 0 bit, or if that check fails, a random confused behaviour is chosen
			// below.
			int rand = (Conversion.rand() & 1);

			if( rand == 1 )
			{
				if( miga_target == true )
				{
					pAIParam.action_id	= ACTION_LIST_E.CONFUSE_P;
				}
				else
				{
					pAIParam.action_id	= ACTION_LIST_E.CONFUSE_M;
				}

				pAIParam.p_action_data = getActionDataPtr( pAIParam.action_id );
				pAIParam.direction = pAIParam.p_action_data.direction;
				pAIParam.range = pAIParam.p_action_data.range;
					
				// 混乱＋みがわり初期化

				_2ndchk_Init( pCharInfo );

				if( miga_target == true )
				{
					flag = _2ndchk_konran_forP( );
				}
				else
				{
					flag = _2ndchk_konran_forM( );
				}
			}

			if( flag == false )
			{
				if( miga_target == true )
				{
					// The player side chooses from four behaviours, while monsters choose from
					// five, including calling allies and fleeing.
					rand = (Conversion.rand() % 4);

					switch( rand )
					{
					case 0:	pAIParam.action_id = ACTION_LIST_E.KONRAN_MAWARIKOMARE;	break;
					case 1:	pAIParam.action_id = ACTION_LIST_E.KONRAN_WAKARANAI;	break;
					case 2:	pAIParam.action_id = ACTION_LIST_E.KONRAN_KANASIBARI;	break;
					case 3:	pAIParam.action_id = ACTION_LIST_E.KONRAN_UGOKANAI;		break;
						default: break;
					}
				}
				else
				{
					rand = (Conversion.rand() % 5);

					switch( rand )
					{
					case 0:	pAIParam.action_id = ACTION_LIST_E.KONRAN_WAKARANAI;	break;
					case 1:	pAIParam.action_id = ACTION_LIST_E.KONRAN_KANASIBARI;	break;
					case 2:	pAIParam.action_id = ACTION_LIST_E.KONRAN_UGOKANAI;		break;
					case 3:	pAIParam.action_id = ACTION_LIST_E.KONRAN_NAKAMAYOBI;	break;
					case 4:	pAIParam.action_id = ACTION_LIST_E.KONRAN_NIGEDASU;		break;
						default: break;
					}
				}

				pAIParam.p_action_data = getActionDataPtr( pAIParam.action_id );
				pAIParam.direction = pAIParam.p_action_data.direction;
				pAIParam.range = pAIParam.p_action_data.range;

				// 混乱時の行動決定処理

				_2ndchk_Init( pCharInfo );
				flag = _2ndchk_nocheck( );


				// 混乱時にかなしばりの行動をしたら、次のターンでは頭を冷やす

				if( pAIParam.action_id == ACTION_LIST_E.KONRAN_KANASIBARI )
				{
					// Status 18 is swapped for status 3 (credited to stat_chg_by[18]), and the end
					// status and round flags saved before the swap are restored afterwards. This
					// way the swap does not end the character's round.
					if( pCharInfo.CanAction(true,true) && ( pCharInfo.ai_params.end_status == BTL_END_STAT.NONE ) && ( pCharInfo.ai_params.roundFlags == 0 ) )
					{
						BTL_END_STAT preRoundEndStat = pCharInfo.ai_params.end_status;
						int preRoundRoundFlags = pCharInfo.ai_params.roundFlags;
						// Outside that case, KONRAN_WAKARANAI is used so the character counts as
						// having done nothing and can be a charm target.
						statTurnOff( pCharInfo, 18 );
						statTurnOn( pCharInfo, 3, pAIParam.action_id, pCharInfo.ai_params.stat_chg_by[ 18 ], STATUS_EFFECT_TYPE.SELF );
						pCharInfo.ai_params.end_status = preRoundEndStat;
						pCharInfo.ai_params.roundFlags = preRoundRoundFlags;
					}
					else
					{
						// かなしばりが不発なら、なんにもしないと判断し、みとれる対象となる
						
						pAIParam.action_id = ACTION_LIST_E.KONRAN_WAKARANAI;
					}
				}
			}

			return true;
		}
		
		return false;
	}


	// 集中攻撃による行動

	protected bool _decideConcentratedAction( BTL_CHARA_INFO pCharInfo )
	{
		// This only applies to a single enemy-targeted action flagged 0x400, used by a character
		// that _isMonsterNPC accepts.
		BTL_AI_PARAM pAIParam = pCharInfo.ai_params;


		// 集中攻撃フラグOFFなら関係ない

		if( (pAIParam.p_action_data.effect_flags & 0x400u)==0 ) return false;

		// 対象＆対象範囲が上記以外なら関係ない
		if( pAIParam.direction != TARGET_DIR.ENEMY || pAIParam.range != TARGET_RANGE.ONE ) return false;

		// 敵ＮＰＣ以外には関係ない

		if( !_isMonsterNPC(pCharInfo) ) return false;


		// 今回負ける側のサイド

		GROUP_ABSID	lose_side;
		
		// The remembered targets are indexed by the acting character's side and its
		// concentrated-attack type.
		lose_side = pCharInfo.IsSide();

		// 行動タイプ取得 ＆ 未設定モンスター対策
		
		CONCENTRATED_ATTACK concentratedType = (CONCENTRATED_ATTACK)(pAIParam.p_monster_data.concentratedAttack);

		// An out-of-range type is clamped to NOTHING and written back to the monster data, so
		// later calls see the corrected value.
		if( concentratedType >= CONCENTRATED_ATTACK.NUM )
		{
			concentratedType = CONCENTRATED_ATTACK.NOTHING;
			pAIParam.p_monster_data.concentratedAttack = (int)CONCENTRATED_ATTACK.NOTHING;
		}


		// 前回かぶった場合の対象最優先

		int target_scene_id		= m_ca_target_scene_id[ (int)lose_side, (int)concentratedType ];
		// Each side and type remembers one target by scene_id plus identification. Both must
		// match, because a scene slot may now hold a different character.
		int target_identification	= m_ca_target_identification[ (int)lose_side, (int)concentratedType ];


		// 集中攻撃対象選択

		if( concentratedType != CONCENTRATED_ATTACK.NOTHING )
		{
			BTL_CHARA_INFO	pLastCharInfo = dq_battle.btlChrMan.GetCharaInfoPtrScene( target_scene_id );
		
			// The remembered target is kept only while its HP is above 0 and bit 4 of its state is
			// clear. Otherwise a new target is chosen.
			if( pLastCharInfo && pLastCharInfo.identification == target_identification && pLastCharInfo.GetHp() > 0 && (pLastCharInfo.GetState() & 4)==0 )
			{
				// 初期化

				pAIParam.target_group_id			= pLastCharInfo.group_id;
				pAIParam.target_group_list_id		= pLastCharInfo.group_list_id;

				return true;
			}
		}

		
		// 集中攻撃訂正処理（対象自体を再設定）


		// ２次チェック初期化

		_2ndchk_Init( pCharInfo );

		// Each type picks its target through its own second check, which writes target_group_id
		// and target_group_list_id. NOTHING clears the memory and leaves the existing target
		// unchanged.
		switch( concentratedType )
		{
		case CONCENTRATED_ATTACK.DEAD:			_2ndchk_life_teki_1_until_die();	break;
		case CONCENTRATED_ATTACK.HP:			_2ndchk_life_teki_1_HP_min();		break;
		case CONCENTRATED_ATTACK.BOTTOM:		_2ndchk_life_teki_1_bottom();		break;
		case CONCENTRATED_ATTACK.NOTHING:
		default:
			m_ca_target_scene_id[ (int)lose_side, (int)concentratedType ]			= -1;
			m_ca_target_identification[ (int)lose_side, (int)concentratedType ]	= -1;
			return false;
		}
		
		// 前回と対象が変わっていたら再格納

		BTL_CHARA_INFO	pConcentratedCharInfo = dq_battle.btlChrMan.GetCharaInfoPtrGroupList( pAIParam.target_group_id, pAIParam.target_group_list_id );

		// The newly chosen character is remembered for later turns. If the chosen slot is empty,
		// the memory is cleared to -1.
		if( pConcentratedCharInfo )
		{
			m_ca_target_scene_id[ (int)lose_side, (int)concentratedType ]			= pConcentratedCharInfo.scene_id;
			m_ca_target_identification[ (int)lose_side, (int)concentratedType ]	= pConcentratedCharInfo.identification;
		}
		else	// キャラクターがいなかった場合（主に「死」のとき）
		{
			m_ca_target_scene_id[ (int)lose_side, (int)concentratedType ]			= -1;
			m_ca_target_identification[ (int)lose_side, (int)concentratedType ]	= -1;
		}
		
		return true;
	}

	// おどし停止条件による行動

	protected bool _decideThreatenAction( BTL_CHARA_INFO pCharInfo )
	{
		BTL_AI_PARAM pAIParam = pCharInfo.ai_params;

		// こっちが逃げる

		if( pAIParam.threaten == THREATEN.RUNAWAY )
		{
			// Only RUNAWAY decides an action: the monster flees, using a single action.
			pAIParam.action_id		= ACTION_LIST_E.RUNAWAY_M;
			pAIParam.p_action_data	= getActionDataPtr( pAIParam.action_id );
			pAIParam.direction		= pAIParam.p_action_data.direction;
			pAIParam.range			= pAIParam.p_action_data.range;

			_2ndchk_Init( pCharInfo );
			_2ndchk_null( );
			
			pAIParam.action_count		= 0;
			pAIParam.action_count_max	= 1;

			return true;
		}

		// こっちが攻撃する

		if( pAIParam.threaten == THREATEN.ATTACK )
		{
			// ATTACK, SURPRISED, NOREACTION and any other value all leave the choice to the normal
			// logic.
			return false;
		}

		// びっくりするので動けない

		if( pAIParam.threaten == THREATEN.SURPRISED )
		{
			return false;
		}

		// こいつが逃げなかったら嫌がるので何もしない

		if( pAIParam.threaten == THREATEN.NOREACTION )
		{
			return false;
		}

		return false;
	}

	// 特殊効果による行動

	protected bool _decideSpecialAction( BTL_CHARA_INFO pCharInfo )
	{
		// Like the concentrated check, this needs a single enemy target and a character accepted
		// by _isMonsterNPC, but the flag tested is 0x4000.
		BTL_AI_PARAM pAIParam = pCharInfo.ai_params;


		// 特殊効果フラグOFFなら関係ない

		if( (pAIParam.p_action_data.effect_flags & 0x4000u)==0 ) return false;

		// 対象＆対象範囲が上記以外なら関係ない

		if( pAIParam.direction != TARGET_DIR.ENEMY || pAIParam.range != TARGET_RANGE.ONE ) return false;

		// 敵ＮＰＣ以外には関係ない

		if( !_isMonsterNPC(pCharInfo) ) return false;


		// ２次チェック初期化

		_2ndchk_Init( pCharInfo );


		// 味方側ならモンスターが対象

		if( pCharInfo.group_id == GROUP_ID.PLAYERS || pCharInfo.group_id == GROUP_ID.NPC )
		{
			// Player-side and NPC users pick a monster. Everyone else picks among players and
			// NPCs.
			return _2ndchk_special_against_monster();
		}

		// 対象NPC、ＰＣ
		return _2ndchk_special_against_player();
	}

	////////////////////////////////////////////////

	// 最終的な行動決定チェック


	protected bool _checkAction( int iAction, BTL_CHARA_INFO pCharInfo, bool deny_metamorphose = false )
	{
		// Returns false to reject slot iAction. Note that action_id and action_no are written
		// before most rejections, so a caller must still decide something after a rejection.
		if( !pCharInfo ) return false;

		BTL_AI_PARAM pAIParam = pCharInfo.ai_params;
		GROUP_ID group_id	= pCharInfo.group_id;
		
		// A slot marked in aGroup can only be accepted while this group's m_aGroup entry for it is
		// true. Acceptance clears that entry, so one member of a group using the slot blocks it
		// for the others until the entry is set again.
		if( pAIParam.p_monster_data.aGroup[iAction] != 0 &&  m_aGroup[ (int)group_id, iAction ] == false ) return false;

		pAIParam = pCharInfo.ai_params;
		pAIParam.action_id	= (ACTION_LIST_E)( pAIParam.p_monster_data.aAction[iAction] );
		pAIParam.action_no	= iAction;

		// 何もしない

		if( pAIParam.action_id < 0 )
		{
			// Negative ids mark empty slots.
			return false;
		}

		// 予約行動

		if( (int)pAIParam.action_id >= 701 )
		{
			// Ids of 701 and above are rejected here, so they are never picked from a pattern.
			return false;
		}

		// ATTACK_0 is always accepted and becomes the standard attack, skipping every later check.
		if( pAIParam.action_id == ACTION_LIST_E.ATTACK_0 )
		{
			// 通常攻撃で決定

			_decideNormalAttack2( pCharInfo );

			return true;
		}

		ACTION_DATA	pActData = getActionDataPtr( pAIParam.action_id );

		pAIParam.p_action_data	= pActData;
		pAIParam.direction		= pActData.direction;
		pAIParam.range			= pActData.range;

		// 先制攻撃のみの場合
		
		if( m_firstAtk == FIRST_ATTACK.MONSTER || pAIParam.threaten == THREATEN.ATTACK )
		{
			// During a monster first strike or threatened attack, only enemy-targeted actions and
			// the two ally-calling effects are allowed.
			if( pActData.direction != TARGET_DIR.ENEMY && pActData.effectType != ACTION_EFFECT_E.DOUSHU_NAKAMA_YOBI && pActData.effectType != ACTION_EFFECT_E.ISHU_NAKAMA_YOBI )
			{
				return false;
			}
		}

		// 最大攻撃回数チェック

		uint effect_flags	= pActData.effect_flags;
		int priority		= pActData.priority;

		// GUARD_ATTACK is treated as carrying flag 0x20000000 even when its data does not set it.
		if( pAIParam.action_id == ACTION_LIST_E.GUARD_ATTACK )	effect_flags |= 0x20000000u;

		// Actions with this flag or a priority from 1 to 49 are refused as the third action of a
		// turn (action_count 2 or more) and refused outright for intelligence value 2.
		if( ( ( effect_flags & 0x20000000u ) != 0 ) ||
			( priority > 0 && priority < 50 ) )
		{
			if( pAIParam.action_count >= 2 ) return false;

			if( pAIParam.p_monster_data && pAIParam.p_monster_data.intelligence == 2 ) return false;
		}
		
		// 特定の行動を取らせない


if( deny_metamorphose == true && pActData.effectType == ACTION_EFFECT_E.PARAMETER_HENKA ) return false;


		// 「なかまをよぶ」を使用しない

		if( pCharInfo.GetUnitCategory() == UNIT_CATEGORY.MONSTER_EX && pCharInfo.IsSide() == GROUP_ABSID.PLAYER )
		{
			// Monster-type characters on the player side never call allies, and neither do
			// characters while a battle load with the player's party is active.
			if( pActData.effectType == ACTION_EFFECT_E.DOUSHU_NAKAMA_YOBI || pActData.effectType == ACTION_EFFECT_E.ISHU_NAKAMA_YOBI )
			{
				return false;
			}
		}

		if( dq_battle_cond.btlConditionMan.IsInBattleLoad() && dq_battle_cond.btlConditionMan.BattleLoadInMyParty() )
		{
			if( pActData.effectType == ACTION_EFFECT_E.DOUSHU_NAKAMA_YOBI || pActData.effectType == ACTION_EFFECT_E.ISHU_NAKAMA_YOBI )
			{
				return false;
			}
		}

		// 知性１

		switch( (INTELLIGENCE)(pAIParam.p_monster_data.intelligence) )
		{
		// MAN and GOD run a first check, while FOOL and unknown values skip it. SecondCheck then
		// applies to every intelligence level.
		case INTELLIGENCE.MAN:			if( _1stchk_man(pCharInfo)  == false ) return false;		break;
		case INTELLIGENCE.GOD:			if( _1stchk_god(pCharInfo)  == false ) return false;		break;
		case INTELLIGENCE.FOOL:
		default:
			break;
		}

		// 知性２

		if( SecondCheck( pCharInfo, (INTELLIGENCE)(pAIParam.p_monster_data.intelligence) )  == false ) return false;

		// 行動チェックフラグクリア

		if( pAIParam.p_monster_data.aGroup[iAction] != 0 ) m_aGroup[ (int)group_id, iAction ]	= false;

		// The aGroup release on the line above runs only once every check has passed, so rejected
		// slots stay available to the group.
		return true;		// 次のチェックへ
	}


	// 攻撃種類決定（トリプルアクション）

	protected void _checkTripleAction( BTL_CHARA_INFO pCharInfo )
	{
		// Sets action_count_max for the coming turn and resets action_count and
		// action_deny_metamorphose.
		BTL_AI_PARAM pAIParam = pCharInfo.ai_params;


		// モンスターでなければ、１回実行に固定しとく

		if( !pAIParam.p_monster_data )
		{
			// Characters without monster data always get a single action.
			pAIParam.action_count_max = 1;
			pAIParam.action_count = 0;
			pAIParam.action_deny_metamorphose	= false;
			return;
		}


		// 先制攻撃の場合は通常行動しない

		if( m_firstAtk == FIRST_ATTACK.MONSTER || pAIParam.threaten == THREATEN.ATTACK )
		{
			// A monster first strike or threatened attack limits the turn to one action.
			pAIParam.action_count_max = 1;
			pAIParam.action_count = 0;
			pAIParam.action_deny_metamorphose	= false;
			return;
		}


		switch( (TRIPLE_ACTION)(pAIParam.p_monster_data.tripleAction) )
		{
		// T1_2 picks 1 or 2 actions at random each turn.
		case TRIPLE_ACTION.T1_2:	pAIParam.action_count_max = (Conversion.rand()&1)!=0 ? 1 : 2;	break;
		case TRIPLE_ACTION.T2:		pAIParam.action_count_max = 2;									break;
		case TRIPLE_ACTION.T3:		pAIParam.action_count_max = 3;									break;

		// The ROT types alternate on the parity of m_cRound. For example, ROT_1_3 gives 1 action
		// on even rounds and 3 on odd rounds.
		case TRIPLE_ACTION.ROT_1_2:	pAIParam.action_count_max = ((m_cRound&1)==0) ? 1 : 2;			break;
		case TRIPLE_ACTION.ROT_1_3:	pAIParam.action_count_max = ((m_cRound&1)==0) ? 1 : 3;			break;
		case TRIPLE_ACTION.ROT_2_1:	pAIParam.action_count_max = ((m_cRound&1)==0) ? 2 : 1;			break;
		case TRIPLE_ACTION.ROT_3_1:	pAIParam.action_count_max = ((m_cRound&1)==0) ? 3 : 1;			break;

		case TRIPLE_ACTION.T1:
		default:					pAIParam.action_count_max = 1;									break;
		}

		pAIParam.action_count = 0;
		pAIParam.action_deny_metamorphose	= false;
	}

	// 知性１ＭＡＮ

	protected bool _1stchk_man( BTL_CHARA_INFO pCharInfo )
	{
		// A missing character or missing action data passes the check.
		if( !pCharInfo ) return true;

		BTL_AI_PARAM pAIParam = pCharInfo.ai_params;
		
		if( !pAIParam.p_action_data ) return true;

		// 少しは学習する

		if( (pAIParam.p_action_data.effect_flags & 0x2u) != 0 && ( pAIParam.battleFlags & ((1<<3) | (1<<4) | (1<<6))) != 0 )
		{
			// MAN normally accepts everything, and applies the stricter GOD check only when
			// specific battleFlags bits are set. Bit 6 triggers it for any action, bits 3 and 4
			// only for actions with effect flag 0x2, and bit 5 only for actions with effect flag
			// 0x4.
			return _1stchk_god(	pCharInfo );
		}

		if( (pAIParam.p_action_data.effect_flags & 0x4u) != 0 && ( pAIParam.battleFlags & ((1<<5) | (1<<6)) )!=0 )
		{
			return _1stchk_god(	pCharInfo );
		}

		if( ( pAIParam.battleFlags & (1<<6) )!=0 )
		{
			return _1stchk_god( pCharInfo );
		}

		return true;
	}
	
	// 知性１ＧＯＤ

	protected bool _1stchk_god( BTL_CHARA_INFO pCharInfo )
	{
		BTL_AI_PARAM pAIParam = pCharInfo.ai_params;

		// The action is rejected when its adjusted MP cost exceeds current MP, when effect flag
		// 0x2 meets status bit 15, or when effect flag 0x4 meets status bits 14 or 35.
		if( dq_monster_ai._g_getUseMP( pCharInfo, pAIParam.p_action_data.usedMP ) > dq_monster_ai._g_getCurrentMP( pCharInfo ) ) return false;

		if( (pAIParam.p_action_data.effect_flags&0x2u)!=0 && ( dq_monster_ai._g_getCurrentStatus(pCharInfo) & (1L<<15) )!=0 ) return false;

		if( (pAIParam.p_action_data.effect_flags&0x4u)!=0 && (dq_monster_ai._g_getCurrentStatus(pCharInfo) & ((1L<<14)|(1L<<35)))!=0 ) return false;

		return true;
	}
	

	// 逃げられるかチェック
	
	protected void _checkPlayerRunaway()
	{
		bool	flag = true;

		// m_cRunaway counts attempts across calls, and later attempts get easier.
		m_cRunaway++;


		// 先制攻撃→みんな、敵行動後→敵に生存者がいるならば、逃げられないが場合がある

		if( m_firstAtk != FIRST_ATTACK.PLAYER )
		{
			// Unless the players struck first, any living monster-side character that can act
			// blocks an automatic escape. The walk stops at the entry whose priorityQueue is
			// 0xFFFF.
			ACTION_CHAR_LIST	q = m_head;
			while( q.nextQueue )
			{
				q = q.nextQueue;
				if( q.priorityQueue == ACTION_PRIORITY.END ) break;
					
				if( !_isAliveMonsterSide(q) ) continue;				// 敵以外、死者は除外

				if( q.pCharInfo.CanAction(true,true) )
				{
					flag = false;
					break;
				}
			}
		}

		if( !flag ) 
		{
			// When blocked, attempts 1 and 2 succeed if AIRandI(7,0) is below 5, attempt 3
			// succeeds if AIRandI(3,0) is below 3, and every attempt after that succeeds.
			if( m_cRunaway <= 2 )
			{
				if( dq_monster_ai.AIRandI(7,0) < 5 ) flag = true;
			}
			else if( m_cRunaway == 3 )
			{
				if( dq_monster_ai.AIRandI(3,0) < 3 ) flag = true;
			}
			else
			{
				flag = true;			// 今回で逃げられなければ毎回逃げられるようにする
			}


			// 階層との差が３以上あれば逃げられる

			int migei = _getPlayerSideLevel()-m_tileLevel;
			// A party level at least 3 above m_tileLevel always escapes. For example, level 10
			// against tile level 7 gives a difference of 3.
			if( migei >= 3 ) flag = true;
		}


		// デバッグ：１００%逃げられるとき

		if( DebugDefs.BATTLE_100P_RUNAWAY )
		{
			flag = true;
		}

		// 逃げられない専用イベント(主にイベントで使われるバトル)
		if( dq_ctrl_ext.IsRunEventBattle() )
		{
			// An event battle blocks the escape, but the checks after this can still allow it: a
			// living MONSTER_EX or SPECIAL monster, or battle load mode, sets the flag back to
			// true.
			flag = false;
		}
		

		// 特殊なモンスターがいる場合
		
		ACTION_CHAR_LIST	p = m_head;

		while( p.nextQueue )
		{
			p = p.nextQueue;
			if( p.priorityQueue == ACTION_PRIORITY.END ) break;
				
			if( !_isAliveMonsterSide(p) ) continue;				// 敵以外、死者は除外

			if( p.pCharInfo.GetUnitCategory() == UNIT_CATEGORY.MONSTER_EX || p.pCharInfo.GetUnitCategory() == UNIT_CATEGORY.SPECIAL )
			{
				flag = true;
				break;
			}
		}


		// バトルロード中
		if( btl_playdata.IsBattleLoadPlayMode() )
		{
			flag = true;
		}



		////////////////////////////////////////////////

		// 逃げられるかどうか
		BTL_AI_PARAM pAIParam;
		// The final pass applies the outcome to every living entry in queue order. once marks the
		// first RUNAWAY_P user, and first marks the first non-player entry.
		ACTION_CHAR_LIST	r = m_head;
		bool once	= true;		// 誰か一人が逃げられる場合
		bool first	= true;		// 最初の敵が逃げられる場合
		while( r.nextQueue )
		{
			r = r.nextQueue;
			if( r.priorityQueue == ACTION_PRIORITY.END ) break;
				
			if( !r.alive ) continue;				// 死者は除外

			pAIParam = r.pCharInfo.ai_params;
			GROUP_ID group_id = r.pCharInfo.group_id;

			// On success, only the first character that chose RUNAWAY_P keeps its action. Everyone
			// else, monsters included, has both counts set to zero.
			if( flag )	// 必ず逃げられる
			{
				if( pAIParam.action_id == ACTION_LIST_E.RUNAWAY_P && once == true )	once = false;
				else
				{
					pAIParam.action_count = 0;
					pAIParam.action_count_max = 0;
				}
			}
			else if( group_id != GROUP_ID.PLAYERS && group_id != GROUP_ID.NPC )				// プレイヤー以外の場合
			{
				// On failure, the first monster in the queue always acts. Outside event battles,
				// each later monster loses its turn when AIRandI(2,0) returns 0.
				if( first == true ) first = false;
				else
				{
					// 一部のモンスターは行動しない

					if( dq_ctrl_ext.IsRunEventBattle() == false && dq_monster_ai.AIRandI(2,0)==0 )
					{
						pAIParam.action_count = 0;
						pAIParam.action_count_max = 0;
					}
				}
			}
			else
			{
				// 最初に逃げようとしたキャラは逃走失敗
				if( pAIParam.action_id == ACTION_LIST_E.RUNAWAY_P && once == true )	
				{
					once = false;
					// The first player who tried to flee keeps its turn with end status
					// RUNAWAY_NG, credited to itself. The other players and NPCs lose their
					// actions this turn.
					pAIParam.end_status				= BTL_END_STAT.RUNAWAY_NG;
					pAIParam.end_status_supplier	= r.pCharInfo;
				}
				else
				{
					pAIParam.action_count			= 0;
					pAIParam.action_count_max		= 0;
				}
			}
		}
	}
};
