/*
 * Builds each battle round's turn order and hands out turns one fighter at a time.
 * decideMonsterAction runs once at round start. It resets every fighter's AI parameters, links the
 * fighters into a doubly linked list behind the sentinel m_head, shuffles and then sorts that
 * list, and runs one whole-party check (flee, intimidate, TEAM_CALL, TEAM_BACK or first attack).
 * It also stores each fighter's planned moves in the act_* slot arrays. getActionCharacter then
 * walks m_pCurrent along that same list, loads the current slot's move and applies state overrides
 * and retargeting. insertActionCharacter, deleteActionCharacter and killMonster edit the list
 * mid-round, while beginBattle and endBattle reset the shared counters and slots.
 */
using UnityEngine;

//=============================================================================
/**
 *	CMonsterAI - モンスターのための行動決定 AI
 *
 *	モンスター特有のセオリー・個性的な戦略等の為の行動を決定する。
 */
public partial class CMonsterAI : CppClass
{
	//=====================================================================
	/**
	 *	行動決定制御
	 */
	//=====================================================================
	// ラウンド開始時に行動順序と行動内容を決定する。
	public void decideMonsterAction(BTL_CHARA_INFO[] pCharInfo_List)
	{

		_beginRound();

		//-------------------------
		// playerの逃亡・威圧・TPアイテム候補を検索

		bool check_runaway    = false;
		bool check_threaten   = false;
		bool check_tpAction   = false;
		bool check_tp_back_ok = false;

		// Ends up true when any fighter kept RUNAWAY_P, THREATEN_P or TEAM_BACK, or kept a
		// TEAM_CALL while its state bit 0x40000 is clear.
		m_ExecWholeAction = false;

		// Scans a fixed 32 entries, so pCharInfo_List must hold at least 32 elements. Null
		// entries, fighters without a unit and fighters marked for extinction get no list node.
		for ( int i = 0;  i < 32; i++)
		{
			BTL_CHARA_INFO pCharInfo = pCharInfo_List[i];
			if (pCharInfo == null ) continue;

			// ユニットが無い・消滅予約済みのものは次ラウンドでは行動しない
			if ( pCharInfo.unit_id < 0 ) continue;
			if ( pCharInfo.extinction || pCharInfo.extinct_for_join ) continue;

			ACTION_CHAR_LIST action_char = null;
			
			// Dead fighters still get a list node, with the fixed priority 65000, but it is marked
			// not alive and their AI state is wiped. end_status becomes STANDBY with the fighter
			// as its own supplier, and continue skips the agility and decision steps.
			if ( pCharInfo.GetHp() <= 0 )
			{
				// 死亡している
				action_char = _makeChara( pCharInfo, 65000 );
				action_char.alive	= false;
				action_char.killRequest = false;
				action_char.firstPriority = false;
				pCharInfo.ai_params.action_id = ACTION_LIST_E.NULL;
				pCharInfo.ai_params.p_action_data = getActionDataPtr(ACTION_LIST_E.NULL);
				pCharInfo.ai_params.action_count	= 0;
				pCharInfo.ai_params.action_count_max = 0;
				pCharInfo.ai_params.action_deny_metamorphose = false;
				pCharInfo.ai_params.end_status	= BTL_END_STAT.STANDBY;
				pCharInfo.ai_params.end_status_supplier = pCharInfo;
				pCharInfo.ai_params.threaten = THREATEN.NONE;
				pCharInfo.ai_params.roundFlags = 0;
				pCharInfo.ai_params.p_monster_data = null;
				if (pCharInfo.group_id != BTL_GROUP.GROUP_0) // モンスター
				{
					// モンスター・テーブルを取得
					pCharInfo.ai_params.p_monster_data = getMonsterDataPtr(pCharInfo.unit_id);
				}
				continue;
			}
			else if ( pCharInfo.IsStandby() )
			{
				// 控え中
				action_char = _makeChara( pCharInfo, 65000 );
				action_char.alive	= false;
				action_char.killRequest = false;
				action_char.firstPriority = false;
				pCharInfo.ai_params.action_id = ACTION_LIST_E.NULL;
				pCharInfo.ai_params.p_action_data = getActionDataPtr(ACTION_LIST_E.NULL);
				pCharInfo.ai_params.action_count	= 0;
				pCharInfo.ai_params.action_count_max = 0;
				pCharInfo.ai_params.action_deny_metamorphose = false;
				pCharInfo.ai_params.roundFlags = 0;
				pCharInfo.ai_params.p_monster_data = null;
				pCharInfo.ai_params.while_round_action = false;
				pCharInfo.ai_params.while_round_action_status = 0;
				if (pCharInfo.group_id != BTL_GROUP.GROUP_0) // モンスター
				{
					// モンスター・テーブルを取得
					pCharInfo.ai_params.p_monster_data = getMonsterDataPtr(pCharInfo.unit_id);
				}
				continue;
			}
			else
			{
				// AI未設定の味方(手動指示)と、逃亡・威圧・勧誘の行動はクリアしない
				if((pCharInfo.GetUnitCategory() == UNIT_CATEGORY.HERO
				    && pCharInfo.ai_params.playerAIType == PLAYER_AI_TYPE.NULL)
				   || pCharInfo.ai_params.action_id == ACTION_LIST_E.RUNAWAY_P
				   || pCharInfo.ai_params.action_id == ACTION_LIST_E.THREATEN_P
				   || pCharInfo.ai_params.action_id == ACTION_LIST_E.TEAM_CALL
				   || pCharInfo.ai_params.action_id == ACTION_LIST_E.TEAM_BACK
				)
				{
					// 行動を維持する
				}
				else
				{
					// それ以外は前ラウンドの行動決定をクリアする
					pCharInfo.ai_params.action_id = ACTION_LIST_E.NULL;
					pCharInfo.ai_params.p_action_data = getActionDataPtr(ACTION_LIST_E.NULL);
				}
				// 維持した行動はお手本のデータにする
				if(pCharInfo.ai_params.action_id!=ACTION_LIST_E.NULL)
				{
					// The kept action is copied into slot 0 of the act_* arrays, the same slot the
					// decision phase fills for freshly chosen moves, so every decided action has
					// its model there.
					pCharInfo.ai_params.act_action_id[0] = pCharInfo.ai_params.action_id;
					pCharInfo.ai_params.act_action_no[0] = pCharInfo.ai_params.action_no;
					pCharInfo.ai_params.act_direction[0] = pCharInfo.ai_params.direction;
					pCharInfo.ai_params.act_range[0] = pCharInfo.ai_params.range;
					pCharInfo.ai_params.act_target_group_id[0] = pCharInfo.ai_params.target_group_id;
					pCharInfo.ai_params.act_target_group_list_id[0] = pCharInfo.ai_params.target_group_list_id;
				}
			}

			// Only kept actions can reach these cases, because every other action_id was reset to
			// NULL above. The flags decide which single whole-party check runs after sorting.
			switch ( pCharInfo.ai_params.action_id )
			{
			case ACTION_LIST_E.RUNAWAY_P:
				check_runaway = true;
				m_ExecWholeAction = true;
				break;
			case ACTION_LIST_E.THREATEN_P:
				check_threaten = true;
				m_ExecWholeAction = true;
				break;
			case ACTION_LIST_E.TEAM_CALL:
				// TEAM_CALL counts only while state bit 0x40000 is clear; otherwise the action
				// stays set but no team-call check is triggered.
				if ( (pCharInfo.GetState() & 0x40000) == 0 )
				{
					check_tpAction = true;
					m_ExecWholeAction = true;
				}
				break;
			case ACTION_LIST_E.TEAM_BACK:
				check_tp_back_ok = true;
				m_ExecWholeAction = true;
				break;
			}

			//-------------------------
			// 素早さの変動

			int current_agility = dq_monster_ai._g_getCurrentAgility( pCharInfo );
			// Example: current agility 120 with a roll of 30 gives 120 * 80 / 100 = 96, and with
			// agility_limit 200 the node priority is 200 - 96 = 104. A better roll gives a smaller
			// priority, and the final sort is ascending, so smaller acts earlier.
			int agility_limit = pCharInfo.GetAgilityLimit();

			// 素早さを 50％～100％でばらつかせる
			current_agility = (current_agility * ((Conversion.rand() % 51) + 50)) / 100;

			// クランプ
			if ( current_agility > agility_limit ) { current_agility = agility_limit; }
			else if ( current_agility < 0  ) { current_agility = 0; }

			// 優先度指定付き素早さの登録
			_makeChara( pCharInfo, agility_limit - current_agility );

			// Every active fighter starts the round with one planned move, a count of 0 and no end
			// status.
			pCharInfo.ai_params.action_count = 0;
			pCharInfo.ai_params.action_count_max = 1;
			pCharInfo.ai_params.action_deny_metamorphose = false;
			pCharInfo.ai_params.end_status	= BTL_END_STAT.NONE;
			pCharInfo.ai_params.end_status_supplier = null;
			pCharInfo.ai_params.threaten = THREATEN.NONE;
			pCharInfo.ai_params.roundFlags = 0;
			if ( pCharInfo.GetUnitCategory() != UNIT_CATEGORY.HERO )
			{
				// モンスター・テーブルを取得
				pCharInfo.ai_params.p_monster_data = getMonsterDataPtr(pCharInfo.unit_id);
			}
			// _checkTripleAction runs only for fighters whose action was cleared, never for kept
			// manual or escape-type actions.
			if (pCharInfo.ai_params.action_id == ACTION_LIST_E.NULL)
			{
				_checkTripleAction( pCharInfo );
			}
		}

		//-------------------------
		// 行動順の並べ替え

		bool moved = false;

		// This pass does not order by agility. It moves dead fighters behind living ones and
		// standby fighters behind active ones, and it swaps adjacent equal-priority nodes with a
		// 50% chance each time they meet. It runs at most 35 passes and stops after a pass in
		// which moved is still false.
		for ( int loop_count = 1;  loop_count < 36; loop_count++ )
		{
			// 比較を行いたい、その前のデータを保持する変数を初期化する
			ACTION_CHAR_LIST prev_charInfo = null;

			// リストの最初から順に取り出す
			ACTION_CHAR_LIST charInfo = m_head;
			// m_head is a sentinel node. Iteration starts from its next, so the head itself is
			// never compared or moved.
			while ( charInfo.next != null )
			{
				charInfo = charInfo.next;
				BTL_CHARA_INFO prev_pCharInfo = charInfo.pCharInfo;

				// Nodes without a fighter are stepped over and never become prev_charInfo.
				if ( prev_pCharInfo == null )
				{
					continue;
				}

				if ( prev_charInfo == null )
				{
					// リストの最初のデータの場合は、
					// prev_charInfo に保持する
					prev_charInfo = charInfo;
				}
				else
				{
					// リストの2番目以降のデータの場合は、
					// 前のデータと比較する

					bool reverse = false;
					int prev_hp		= prev_charInfo.pCharInfo.GetHp();
					int current_hp	= charInfo.pCharInfo.GetHp();
					int is_standby	= prev_charInfo.pCharInfo.IsStandby() ? 1 : 0;
					int c_standby	= charInfo.pCharInfo.IsStandby() ? 1 : 0;

					// 戦闘不能は後ろのまま
					if ( prev_hp > 0 && current_hp <= 0 ) { reverse = true; }

					// 控えは後ろのまま
					if ( prev_hp > 0 && current_hp  > 0 && is_standby == 0 && c_standby != 0 ) { reverse = true; }

					// Example: an alive fighter followed by a dead one stays in place (reverse),
					// while a dead one followed by an alive one is swapped. Living fighters
					// therefore move forward one step per pass.
					if ( reverse == false )
					{
						bool c_inBattle = false;
						if ( prev_hp <= 0 && current_hp > 0 ) { c_inBattle = true; }
						if ( prev_hp > 0 && current_hp > 0 && is_standby != 0 && c_standby == 0 ) { c_inBattle = true; }
						if ( prev_charInfo.priority == charInfo.priority && (Conversion.rand() % 256) < 128 )
						{
							// 同じ優先度なら50％でシャッフル
							c_inBattle = true;
						}

						// 並び順を入れ替える
						if ( c_inBattle == true )
						{
							// charInfo is unlinked and relinked in front of prev_charInfo, with
							// both outer neighbours patched. prev_of_prev_char can be m_head,
							// whose next then points at the moved node.
							ACTION_CHAR_LIST prev_of_prev_char = prev_charInfo.prev;
							ACTION_CHAR_LIST next_char         = charInfo.next;

							if ( prev_of_prev_char != null )
							{
								prev_of_prev_char.next = charInfo;
							}
							charInfo.prev = prev_of_prev_char;

							charInfo.next = prev_charInfo;
							prev_charInfo.prev = charInfo;

							prev_charInfo.next = next_char;
							if ( next_char != null )
							{
								next_char.prev		= prev_charInfo;
							}

							moved = true;

							// 次回の比較 を正しくする為に、
							// 現在と次回の比較数を入れ替えるマネをする。
							charInfo = prev_charInfo;
						}
					}

					// After a swap, charInfo was set to the node now in second position. The next
					// comparison therefore pairs that node with the following one, and the node
					// moved forward is not compared again.
					prev_charInfo = charInfo;
				}
			}

			if ( moved == false ) break;
		}

		//-------------------------
		// 逃亡・威圧判定

		bool isPlayData = btl_playdata.IsBattlePlayMode();
		// Only one whole-party check runs per round, in the order runaway, threaten, TEAM_CALL,
		// TEAM_BACK, and any of them cancels a pending first attack by setting m_firstAtk to NG.
		// With none of them, a pending first attack runs; otherwise _adjustConfusedPlayers does.
		if ( isPlayData == true )
		{
			if ( check_runaway == true )
			{
				_checkPlayerRunaway();
				m_firstAtk =  FIRST_ATTACK.NG;
			}
			else if ( check_threaten == true )
			{
				_checkPlayerThreaten();
				m_firstAtk =  FIRST_ATTACK.NG;
			}
			else if ( check_tpAction == true )
			{
				_checkPlayerTeamcall();
				m_firstAtk =  FIRST_ATTACK.NG;
			}
			else if ( check_tp_back_ok == true )
			{
				_checkPlayerTeamback();
				m_firstAtk =  FIRST_ATTACK.NG;
			}
			else if( m_firstAtk != FIRST_ATTACK.NONE )
			{
				_firstAttack();
			}
			else
			{
				_adjustConfusedPlayers();
			}
		}

		//-------------------------
		// 行動決定フェーズ

		if ( isPlayData == true )
		{
			// Plans moves for living NPCs and monster-side fighters in list order. The code treats
			// an action_id below NULL as undecided, NULL as no action and above NULL as a real
			// action, which is why an undecided fighter is set to NONE here.
			ACTION_CHAR_LIST charInfo = m_head;
			while ( charInfo.next != null )
			{
				charInfo = charInfo.next;
				if(_isAliveNPC(charInfo)==false && _isAliveMonsterSide(charInfo)==false)
				{
					continue;
				}
				// A kept RUNAWAY_P or TEAM_BACK is left untouched and is not replanned.
				if(charInfo.pCharInfo.ai_params.action_id == ACTION_LIST_E.RUNAWAY_P
				   || charInfo.pCharInfo.ai_params.action_id == ACTION_LIST_E.TEAM_BACK)
				{
					// 逃亡は決定済み・一手のみ
					continue;
				}
				BTL_AI_PARAM ai_params = charInfo.pCharInfo.ai_params;
				
				// 行動決定を予めクリアする
				ai_params.p_action_data = null;
				ai_params.p_damage_data = null;
				ai_params.action_id = ACTION_LIST_E.NONE;
				
				
				// A fighter whose count already reached action_count_max has no move left this
				// round and keeps action_id NONE.
				if ( ai_params.action_count >= ai_params.action_count_max )
				{
					continue;
				}
				// Fighters whose monster data has intelligence 2 are planned later, in
				// getActionCharacter, just before they act.
				if( ai_params.p_monster_data.intelligence == 2 )
				{
					// メタルはここでは行動決定しない
					continue;
				}

				//-------------------------
				// 行動決定処理

				// _execMonsterAI() 内部で btlChrMan.GetCharaInfoPtrScene が
				// 正常に動くよう一時差し替え、実行後に元の状態に戻す
				dq_battle.btlChrMan.PushCharaInfo();
				// _execMonsterAI is called once per planned move, and action_count is set to that
				// move's 1-based number before each call. PushCharaInfo and PopCharaInfo bracket
				// the whole loop. Example: action_count_max 2 runs counts 1 and 2.
				for ( int count = 1;  count <= charInfo.pCharInfo.ai_params.action_count_max;  count ++ )
				{
					// _execMonsterAI は行動順序が保たれていることを期待しての実装になっている
					// ので action_count を正しくセットして渡す
					charInfo.pCharInfo.ai_params.action_count = count;
					_execMonsterAI( charInfo.pCharInfo, count, false/*deny_metamorphose*/ );

					// こんらん中は 1手目だけ こんらんわからない
					if(count==1 && (charInfo.pCharInfo.GetState() & 0x40000 ) != 0 )
					{
						// When state bit 0x40000 is set, the first move that _execMonsterAI just
						// filled is overwritten with KONRAN_WAKARANAI aimed at the fighter itself.
						// Later moves keep what was chosen.
						charInfo.pCharInfo.ai_params.act_action_id[0] = ACTION_LIST_E.KONRAN_WAKARANAI;
						charInfo.pCharInfo.ai_params.act_action_no[0] = -1;
						charInfo.pCharInfo.ai_params.act_direction[0] = TARGET_DIR.ME;
						charInfo.pCharInfo.ai_params.act_range[0] = TARGET_RANGE.ONE;
						charInfo.pCharInfo.ai_params.act_target_group_id[0] = charInfo.pCharInfo.group_id;
						charInfo.pCharInfo.ai_params.act_target_group_list_id[0] = charInfo.pCharInfo.group_list_id;
					}
				}
				dq_battle.btlChrMan.PopCharaInfo();
				
				// お手本用代入
				charInfo.pCharInfo.ai_params.action_count = 0;
				// The first planned move is loaded into the live action fields, and action_count
				// goes back to 0 so getActionCharacter starts from slot 0. p_damage_data is looked
				// up only when action data exists.
				charInfo.pCharInfo.ai_params.action_id = charInfo.pCharInfo.ai_params.act_action_id[0];
				charInfo.pCharInfo.ai_params.action_deny_metamorphose = false;
				charInfo.pCharInfo.ai_params.action_no = charInfo.pCharInfo.ai_params.act_action_no[0];
				charInfo.pCharInfo.ai_params.direction = charInfo.pCharInfo.ai_params.act_direction[0];
				charInfo.pCharInfo.ai_params.range = charInfo.pCharInfo.ai_params.act_range[0];
				charInfo.pCharInfo.ai_params.target_group_id = charInfo.pCharInfo.ai_params.act_target_group_id[0];
				charInfo.pCharInfo.ai_params.target_group_list_id = charInfo.pCharInfo.ai_params.act_target_group_list_id[0];
				charInfo.pCharInfo.ai_params.p_action_data = getActionDataPtr(charInfo.pCharInfo.ai_params.action_id);
				charInfo.pCharInfo.ai_params.p_damage_data = (charInfo.pCharInfo.ai_params.p_action_data!=null) ? getDamageDataPtr( charInfo.pCharInfo.ai_params.p_action_data.damageType ) : null;
				adjustActionStatus( charInfo.pCharInfo );
			} // end : ACTION_CHAR_LIST charInfo = m_head;
		} // end : if ( isPlayData == true )

		// Clears the decision of every living player that has an AI type, so the reserve pass
		// below sees all of them undecided at once. Their monster data pointer is dropped as well.
		if ( isPlayData == true ) 
		{
			// AI設定済みの味方の行動決定をクリアする
			ACTION_CHAR_LIST charInfo = m_head;
			while ( charInfo.next != null ) 
			{
				charInfo = charInfo.next;
				if( _isAlivePlayer(charInfo) == false ) 
				{
					continue;
				}
				if(charInfo.pCharInfo.ai_params.playerAIType == PLAYER_AI_TYPE.NULL)
				{
					// AIを設定していない
					continue;
				}
				BTL_AI_PARAM ai_params = charInfo.pCharInfo.ai_params;
				ai_params.p_monster_data = null;
				ai_params.p_action_data = null;
				ai_params.p_damage_data = null;
				ai_params.action_id = ACTION_LIST_E.NONE;
			} // end : while ( charInfo.next != null ) 
		} // end : if ( isPlayData == true ) 

		// Plans AI-controlled players in list order through _execPlayerAIReserve. Players whose
		// action is already at NULL or above, and players without an AI type, are skipped.
		if ( isPlayData == true ) 
		{
			ACTION_CHAR_LIST charInfo = m_head;
			while ( charInfo.next != null ) 
			{
				charInfo = charInfo.next;
				if( _isAlivePlayer(charInfo) == false ) 
				{
					continue;
				}
				if(charInfo.pCharInfo.ai_params.action_id >= ACTION_LIST_E.NULL)
				{
					// 行動決定済みの味方
					continue;
				}
				if(charInfo.pCharInfo.ai_params.playerAIType == PLAYER_AI_TYPE.NULL)
				{
					// AIを設定していない
					continue;
				}
				
				// すべての人間AIのクリアのあとに処理する
				_execPlayerAIReserve(charInfo.pCharInfo);
				// A reserved move is stored in slot 0, the same place the monsters' moves use.
				if ( charInfo.pCharInfo.ai_params.action_id != ACTION_LIST_E.NULL ) 
				{
					// 決定した行動はお手本データにする
					charInfo.pCharInfo.ai_params.act_action_id[0] = charInfo.pCharInfo.ai_params.action_id;
					charInfo.pCharInfo.ai_params.act_action_no[0] = charInfo.pCharInfo.ai_params.action_no;
					charInfo.pCharInfo.ai_params.act_direction[0] = charInfo.pCharInfo.ai_params.direction;
					charInfo.pCharInfo.ai_params.act_range[0] = charInfo.pCharInfo.ai_params.range;
					charInfo.pCharInfo.ai_params.act_target_group_id[0] = charInfo.pCharInfo.ai_params.target_group_id;
					charInfo.pCharInfo.ai_params.act_target_group_list_id[0] = charInfo.pCharInfo.ai_params.target_group_list_id;
				}
			} // end : while ( charInfo.next != null ) 
		} // end : if ( isPlayData == true ) 

		// Adds the action's priority times 1000 to the agility-based node priority, so action
		// priority dominates and agility only orders fighters with equal action priority. No
		// usable action, or an action priority of 0, counts as 50. Example: node priority 104 with
		// action priority 60 becomes 60104, which acts after any fighter near 50000.
		if ( isPlayData == true ) {
			// 行動の優先度を加味する
			ACTION_CHAR_LIST charInfo = m_head;
			while ( charInfo.next != null ) {
				charInfo = charInfo.next;
				BTL_CHARA_INFO pcharInfo = charInfo.pCharInfo;
				if(pcharInfo == null){
					continue;
				}
				BTL_AI_PARAM ai_params = pcharInfo.ai_params;

				// Action data is refreshed for every node, dead and standby included, before those
				// are skipped.
				ai_params.p_action_data = getActionDataPtr(ai_params.action_id);

				if ( pcharInfo.GetHp() <= 0 || pcharInfo.IsStandby() ) {
					// 死亡キャラ・控え
					continue;
				}
				// 行動の優先度を取得
				ushort curr = 0;
				bool is_acts = false;
				if ( ai_params.action_id > ACTION_LIST_E.NULL
				   && ai_params.p_action_data != null 
				   && ai_params.action_count < ai_params.action_count_max ) {
					 curr = ai_params.p_action_data.priority;
					 is_acts = true;
				}
				if ( curr <= 0 ) {
					 curr = 50;
				}
				charInfo.priority += (ushort)(curr * 1000);
				
				if (is_acts)
				{
					// reserved_action is true only for actions whose priority is above the default
					// 50. Only fighters with a real, remaining action reach adjustActionStatus
					// here.
					ai_params.reserved_action = curr > 50;
					adjustActionStatus( pcharInfo );
				}
			}

			// priority 昇順にソート
			bool swapped;
			// A bubble sort by ascending priority over living, active fighters only; dead and
			// standby nodes are stepped over. It repeats until a full pass makes no swap.
			do {
				swapped = false;

				// 前回の比較値を格納する変数
				ACTION_CHAR_LIST lastChar = null;

				// リストの並び順に優先度をチェック
				charInfo = m_head;
				while ( charInfo.next != null ) {

					charInfo = charInfo.next;

					BTL_CHARA_INFO pCharInfo = charInfo.pCharInfo;
					if ( pCharInfo == null ) {
						continue;
					}

					if ( pCharInfo.GetHp() <= 0 || pCharInfo.IsStandby() ) {
						// 戦闘不能・控えキャラ
						continue;
					}
					if (lastChar == null) {
						// 初めての場合
						lastChar = charInfo;
					} else {
						// 前回の優先度 と 今回の優先度 を比較し
						// 昇順ではないなら入れ替える
						if ( lastChar.priority > charInfo.priority ) {
							// Uses the same relink as the first pass: charInfo moves in front of
							// lastChar, and charInfo is then pointed back at lastChar so the next
							// comparison stays in step.
							ACTION_CHAR_LIST bpPtr = lastChar.prev;
							ACTION_CHAR_LIST apPtr = charInfo.next;

							if ( bpPtr != null ) {
								bpPtr.next = charInfo;
							}
							charInfo.prev = bpPtr;

							charInfo.next = lastChar;
							lastChar.prev = charInfo;

							lastChar.next = apPtr;
							if ( apPtr != null ) {
								apPtr.prev = lastChar;
							}

							swapped = true;

							// 次回の比較 を正しくする為に、
							// 現在と次回の比較数を入れ替えるマネをする。
							charInfo = lastChar;
						}
						lastChar = charInfo;
					}
				}
			} while ( swapped == true );
		}
	} // end : public void decideMonsterAction(BTL_CHARA_INFO[] pCharInfo_List)


	// 特殊能力を消費するタイミングで呼び出され、
	// 消費可能かどうか判定し、消費したとして行動内容を更新する
	public bool adjustActionStatus( BTL_CHARA_INFO chara_info )
	{
		// A null fighter yields false with no changes.
		if (chara_info == null)
		{
			return false;
		}
		
		// State bit 0x40000 in status_flag makes this return false without turning anything on.
		if((chara_info.ai_params.status_flag & 0x40000) != 0)
		{
			return false;
		}
		
		ACTION_LIST_E id = chara_info.ai_params.action_id;
		ACTION_DATA action = getActionDataPtr( id );
		if ( action == null ) return false;

		// 現在の行動IDに対応した配列を参照し、特殊能力処理を進める。
		uint flag = action.effect_flags;
		ACTION_EFFECT_E effectType = action.effectType;

		// ガード攻撃は、特殊能力としてガードをシミュレートさせる
		if (id == ACTION_LIST_E.GUARD_ATTACK)
		{
			// GUARD_ATTACK is treated as if its action data carried bit 0x20000000 with effect
			// GUARD, so it turns on the same self status a guard does.
			flag |= 0x20000000u;
			effectType = ACTION_EFFECT_E.GUARD;
		}

		// Only actions with bit 0x20000000 turn a status on. That status is applied by the fighter
		// to itself and remembered in while_round_action_status.
		if ( ( flag & 0x20000000u ) != 0 )
		{
			ACTION_EFFECT p_ptr = getActionEffectDataPtr(effectType);
			if ( p_ptr != null )
			{
				statTurnOn( chara_info, (int)p_ptr.action_status_id, id, chara_info, STATUS_EFFECT_TYPE.SELF );
				chara_info.ai_params.while_round_action = true;
				chara_info.ai_params.while_round_action_status = (int)p_ptr.action_status_id;
			}
		}

		// Returns the stored while_round_action, so the result can be true from an earlier call
		// even when this call turned nothing on. decideMonsterAction resets it only in the standby
		// branch.
		return chara_info.ai_params.while_round_action;
	} // end : public bool adjustActionStatus( BTL_CHARA_INFO chara_info )

	//=====================================================================
	/**
	 *	途中からキャラが増えた場合に呼び出して行動順序リストに追加する
	 */
	//=====================================================================
	public void insertActionCharacter(
	  	BTL_CHARA_INFO	new_chara_info,		// モンスターのパラメーター
	  	bool	interrupt = true,	// 割り込みかどうか
		bool	select_action = true,	// モンスターが行動を決定するかどうか
		bool 	select_action_force = false	// メタルでも行動を決定するかどうか
		) 
	{
		// The caller's object is swapped for the scene copy found by scene_id, and the method
		// returns if no scene copy exists.
		if ( new_chara_info == null ) return;

		// シーン上のキャラ情報を取得し直す
		new_chara_info = dq_battle.btlChrMan.GetCharaInfoPtrScene( new_chara_info.scene_id );

		if ( new_chara_info == null ) return;
		
		// 既に登録されていれば一旦リストから外す
		deleteActionCharacter(new_chara_info,false);

		ACTION_CHAR_LIST cur_character = null;
		// The delete call above removes any existing node without cancelling counts, so a fighter
		// is never listed twice. The free slot is the first of 32 whose pCharInfo is null, which
		// deleteActionCharacter also produces; with none free, the fighter is not added.
		for ( int i = 0;  i < 32;  i ++ )
		{
			if ( m_aCharList[i].pCharInfo == null )
			{
				cur_character = m_aCharList[i];
				break;
			}
		}
		if ( cur_character == null ) return;

		new_chara_info.ai_params.end_status	= BTL_END_STAT.NONE;
		new_chara_info.ai_params.end_status_supplier = null;
		new_chara_info.ai_params.threaten = THREATEN.NONE;
		new_chara_info.ai_params.roundFlags = 0;
		if (new_chara_info.group_id != BTL_GROUP.GROUP_0) // モンスター
		{
			// モンスター・テーブルを取得
			new_chara_info.ai_params.p_monster_data = getMonsterDataPtr(new_chara_info.unit_id);
		}

		// The new node takes the current actor's priority and is linked right after m_pCurrent, so
		// it is reached next. This needs m_pCurrent and m_pCurrent.next to be non-null.
		ushort cur_priority = m_pCurrent.priority;

		// 行動順序リストの、行動中キャラの直後に新規キャラを追加する。
		cur_character.prev = m_pCurrent;
		cur_character.next = m_pCurrent.next;

		m_pCurrent.next.prev = cur_character;
		m_pCurrent.next = cur_character;

		// グループ順のキューに新規キャラを追加する。
		ushort split_priority = (ushort)( ( 0x00FF & (int)new_chara_info.group_id ) << 8 | 0x00FF & new_chara_info.group_list_id );
		// The queue key packs the low byte of group_id above the low byte of group_list_id, so
		// group 2 with list id 3 gives 0x0203. The walk stops at the first node whose key is
		// 0xFFFF or larger than the new key, and the new node is linked just before it, keeping
		// the queue in group order.
		ACTION_CHAR_LIST search = m_head;
		while ( search.nextQueue != null ) {
			search = search.nextQueue;
			if ( search.priorityQueue == ACTION_PRIORITY.END ) break;
			if ( search.priorityQueue > split_priority ) break;
		}

		cur_character.prevQueue = search.prevQueue;
		cur_character.nextQueue = search;

		search.prevQueue.nextQueue = cur_character;
		search.prevQueue = cur_character;

		// キャラ単位で管理している行動の構造体を更新する。
		cur_character.alive	= true;
		cur_character.killRequest = false;
		cur_character.firstPriority = false;
		cur_character.priority = cur_priority;
		cur_character.priorityQueue = split_priority;
		cur_character.pCharInfo	= new_chara_info;

		// Stores the interrupt flag on the fighter itself, not on the list node.
		new_chara_info.interrupt = interrupt;

		// モンスター行動変数の初期化
		new_chara_info.ai_params.action_id = ACTION_LIST_E.NONE;
		new_chara_info.ai_params.action_count = 0;
		new_chara_info.ai_params.action_count_max = 0;
		new_chara_info.ai_params.action_deny_metamorphose = false;
		// roundFlags 0x200 stays only when no move is set up here. Both branches below reset it to
		// 0 when select_action is true and a monster parameter exists.
		new_chara_info.ai_params.roundFlags = 0x200;

		if ( select_action == true )
		{
			// モンスターの1行動目を決定
			BTL_MONSTER_PARAM p_monsterparam = new_chara_info.sts_param.p_current_param;
			// Reads sts_param.p_current_param rather than ai_params.p_monster_data. Without force,
			// intelligence 2 only gets its counters primed, so getActionCharacter decides that
			// move just before acting. Everyone else, or anyone when select_action_force is set,
			// gets their first move now with deny_metamorphose true.
			if ( p_monsterparam != null ) {
				// メタル以外(または強制指定時)はここで1手目を決定する
				if ( select_action_force || p_monsterparam.intelligence != 2 ) {
					new_chara_info.ai_params.action_id = ACTION_LIST_E.NONE;
					new_chara_info.ai_params.action_count = 0;
					new_chara_info.ai_params.action_count_max	= 1;
					new_chara_info.ai_params.action_deny_metamorphose = true;
					new_chara_info.ai_params.roundFlags		= 0;
					// _execMonsterAI() 内部で btlChrMan.GetCharaInfoPtrScene が
					// 正常に動くよう一時差し替え、実行後に元の状態に戻す
					dq_battle.btlChrMan.PushCharaInfo();
					_execMonsterAI( new_chara_info , 1, true);
					dq_battle.btlChrMan.PopCharaInfo();
					adjustActionStatus( new_chara_info );
				}
			}
			// メタルは行動決定を後回しにする
			if ( p_monsterparam != null && p_monsterparam.intelligence == 2 && !select_action_force ) {
				new_chara_info.ai_params.action_id = ACTION_LIST_E.NONE;
				new_chara_info.ai_params.action_count = 0;
				new_chara_info.ai_params.action_count_max	= 1;
				new_chara_info.ai_params.action_deny_metamorphose = true;
				new_chara_info.ai_params.roundFlags		= 0;
			}
		}
	} // end : public void insertActionCharacter(BTL_CHARA_INFO new_chara_info, bool interrupt = true, bool select_action = true, bool select_action_force = false)

	//=====================================================================
	/**
	 *	途中からキャラを消す場合に呼び出して行動順序リストから外す
	 */
	//=====================================================================
	public void deleteActionCharacter(
	  	BTL_CHARA_INFO chara_info,	// モンスターのパラメーター
		bool	cancel_action = true	// 行動をキャンセルするかどうか
	)
	{
		if ( chara_info == null ) return;

		// 行動回数をクリアして、これ以上行動しないようにする。
		if ( cancel_action == true ){
			// With cancel_action false the counts are kept, which is how insertActionCharacter
			// uses it when re-adding a fighter.
			chara_info.ai_params.action_count = 0;
			chara_info.ai_params.action_count_max = 0;
		}

		// 行動順序リストから削除する。
		ACTION_CHAR_LIST search = m_head;
		while ( search.next != null ) {
			search = search.next;
			// Matches by reference and unlinks the node from both the action order and the group
			// queue. pCharInfo is then nulled so the slot can be reused. Only the first match is
			// removed, and an unlisted fighter changes nothing.
			if ( object.ReferenceEquals( search.pCharInfo, chara_info ) ) {

				ACTION_CHAR_LIST beforePtr = search.prev;
				ACTION_CHAR_LIST afterPtr = search.next;
				ACTION_CHAR_LIST prevQueue = search.prevQueue;
				ACTION_CHAR_LIST nextQueue = search.nextQueue;

				if ( beforePtr != null ) {
					beforePtr.next = afterPtr;
				}
				if ( afterPtr != null ) {
					afterPtr.prev = beforePtr;
				}
				if ( prevQueue != null ) {
					prevQueue.nextQueue = nextQueue;
				}
				if ( nextQueue != null ) {
					nextQueue.prevQueue = prevQueue;
				}

				search.pCharInfo = null;
				break;
			}
		}
	} // end : public void deleteActionCharacter(BTL_CHARA_INFO chara_info,bool	cancel_action = true)


	//=====================================================================
	/**
	 *	現在ターンの行動キャラを取得する。
	 */
	//=====================================================================
	public BTL_CHARA_INFO getActionCharacter(bool for_team_tech = false)
	{
		bool	btlPlay = btl_playdata.IsBattlePlayMode();

		if ( btlPlay == true ){
			// In play mode, null is returned once either side has no living members, which stops
			// handing out turns.
			if ( getMonsterCount() <= 0 ){
				return null;
			}
			if ( getPlayerCount() <= 0 ){
				return null;
			}
		} // end : if ( btlPlay == true )

		// 行動できるキャラが見つかるまで次のキャラを探す
		while ( _isAliveChar() == false ) {
			// m_pCurrent advances along next until _isAliveChar accepts it, and running off the
			// end of the list returns null.
			m_pCurrent = m_pCurrent.next;
			if ( m_pCurrent == null ) {
				return null;
			}
		}

		BTL_AI_PARAM	ai_params = m_pCurrent.pCharInfo.ai_params;

		if ( btlPlay == true ){
			// _killList runs every time a play-mode turn is handed out, before the actor's move is
			// prepared.
			_killList();

			if ( for_team_tech == true )
			{
				// For a team technique, the remaining moves are cut by setting the maximum to the
				// current count. The fighter is returned at once, skipping state overrides,
				// retargeting and the count increment.
				ai_params.action_count_max		= ai_params.action_count;

				ai_params.p_action_data = getActionDataPtr(ai_params.action_id);

				return m_pCurrent.pCharInfo;	// アクションを繰り返させない
			}
			else if ( (ACTION_LIST_E.NULL < ai_params.action_id) ) {
				ACTION_DATA	action = getActionDataPtr( ai_params.action_id );
				if ( action != null && action.actionType == ACTION_LIST_E_TYPE_NUM.ITEM ) {
					// アイテム使用は一手で終わり
					ai_params.action_count_max = ai_params.action_count;
					return m_pCurrent.pCharInfo;	// アクションを繰り返させない
				}
			}
			// 逃亡・威圧・勧誘は一手のみ
			if ( ai_params.action_id == ACTION_LIST_E.RUNAWAY_P
			|| ai_params.action_id == ACTION_LIST_E.THREATEN_P
			|| ai_params.action_id == ACTION_LIST_E.TEAM_CALL
			|| ai_params.action_id == ACTION_LIST_E.TEAM_BACK
			) {
				// Escape-type and recruit actions jump the count to the maximum, so they are used
				// once.
				ai_params.action_count = ai_params.action_count_max;
			}

			checkStatusRecovery_forTurnStart();
			// With an end status set, the fighter loses this move: the action becomes NULL and the
			// count advances. Unless status_flag bit 0x80000 is set, the remaining moves are cut
			// too, and the early return skips the override chain.
			if( ai_params.end_status != BTL_END_STAT.NONE )
			{
				ai_params.action_id = ACTION_LIST_E.NULL;
				ai_params.action_count ++;
				if ( (ai_params.status_flag & 0x80000) == 0 )
				{
					ai_params.action_count_max = ai_params.action_count;
				}

				// キャラ情報を返す
				return m_pCurrent.pCharInfo;
			}

			// Intelligence 2 fighters are planned here one move at a time, using the next move
			// number and the stored deny_metamorphose flag, which is then cleared.
			if ( (_isAliveNPC(m_pCurrent) || _isAliveMonsterSide(m_pCurrent))
				 && ai_params.p_monster_data.intelligence == 2
				 && ai_params.action_count < ai_params.action_count_max
				 )

			{
				// メタルは行動の直前に決定する

				// _execMonsterAI() 内部で btlChrMan.GetCharaInfoPtrScene が
				// 正常に動くよう一時差し替え、実行後に元の状態に戻す
				dq_battle.btlChrMan.PushCharaInfo();
				_execMonsterAI( m_pCurrent.pCharInfo , ai_params.action_count + 1, ai_params.action_deny_metamorphose );
				dq_battle.btlChrMan.PopCharaInfo();
				adjustActionStatus( m_pCurrent.pCharInfo );

				ai_params.action_deny_metamorphose = false;
			}

			// 敵側は決定済みの行動を今回の行動回数分から取り出す
			if ( (_isAliveNPC(m_pCurrent) || _isAliveMonsterSide(m_pCurrent))
				 && (0 <= ai_params.action_count && ai_params.action_count < ai_params.action_count_max))
			{
				// Enemy-side fighters load their planned move from slot action_count. The count is
				// 0-based here and is incremented further down, so the second call in a round
				// reads slot 1.
				ai_params.action_id = ai_params.act_action_id[ai_params.action_count];
				ai_params.action_no = ai_params.act_action_no[ai_params.action_count];
				ai_params.direction = ai_params.act_direction[ai_params.action_count];
				ai_params.range = ai_params.act_range[ai_params.action_count];
				ai_params.target_group_id = ai_params.act_target_group_id[ai_params.action_count];
				ai_params.target_group_list_id = ai_params.act_target_group_list_id[ai_params.action_count];
			}
			
			bool isACharacter = _isAlivePlayer(m_pCurrent);
			
			// AI設定済みの味方の行動決定
			if ( isACharacter && ai_params.playerAIType != PLAYER_AI_TYPE.NULL )
			{
				// AI players that are still undecided (below NULL) choose now through
				// _execPlayerAI, and a chosen move is stored in slot 0.
				if ( ai_params.action_id < ACTION_LIST_E.NULL )
				{
					_execPlayerAI( m_pCurrent.pCharInfo );
					if ( m_pCurrent.pCharInfo.ai_params.action_id != ACTION_LIST_E.NULL )
					{
						m_pCurrent.pCharInfo.ai_params.act_action_id[0] = m_pCurrent.pCharInfo.ai_params.action_id;
						m_pCurrent.pCharInfo.ai_params.act_action_no[0] = m_pCurrent.pCharInfo.ai_params.action_no;
						m_pCurrent.pCharInfo.ai_params.act_direction[0] = m_pCurrent.pCharInfo.ai_params.direction;
						m_pCurrent.pCharInfo.ai_params.act_range[0] = m_pCurrent.pCharInfo.ai_params.range;
						m_pCurrent.pCharInfo.ai_params.act_target_group_id[0] = m_pCurrent.pCharInfo.ai_params.target_group_id;
						m_pCurrent.pCharInfo.ai_params.act_target_group_list_id[0] = m_pCurrent.pCharInfo.ai_params.target_group_list_id;
					}
				}
				adjustActionStatus( m_pCurrent.pCharInfo );
			}
			// 行動履歴を記録する
			if(isACharacter && ai_params.action_id > ACTION_LIST_E.NULL){
				// A player's real action is logged under the index unit_id minus 1000.
				dq_player_ai.PlayerAIParam.AddAICommandHistory(m_pCurrent.pCharInfo.unit_id - 1000, m_pCurrent.pCharInfo.ai_params.action_id);
			}
		} // end : if ( btlPlay == true )

		ai_params.p_action_data = getActionDataPtr(ai_params.action_id);

		if ( btlPlay == true ){
			//-----
			// 状態による行動の差し替え

			{
				// 配列順に判定し、最初に該当したものを採用する

				bool check;
				// Overrides are tried in a fixed order and the first one that returns true wins.
				// _decideSpecialAction runs only when all the others declined.
				check = _decideAlreadyAction( m_pCurrent.pCharInfo );
				if(!check){
					check = _decideSeireinouta( m_pCurrent.pCharInfo );
				}
				if(!check){
					check = _decideThreatenAction( m_pCurrent.pCharInfo );
				}
				if(!check){
					check = _decideConfusedAction( m_pCurrent.pCharInfo );
				}
				if(!check){
					check = _decideMitoreruAction( m_pCurrent.pCharInfo );
				}
				if(!check){
					check = _decideNoroiAction( m_pCurrent.pCharInfo );
				}
				if(!check){
					check = _decideConcentratedAction( m_pCurrent.pCharInfo );
				}
				if(!check){
					_decideSpecialAction( m_pCurrent.pCharInfo );
					check = true;
				}
			}

			//-----
			// 行動対象を最も近いキャラに付け替える

			{
				bool isRun = true;
				// Except for MIGAWARI and actions flagged TARGET_RANDOM, the target is replaced
				// with _getNearestChar's answer for the stored target. A null answer keeps the
				// original target.
				if ( ai_params.action_id == ACTION_LIST_E.MIGAWARI )
				{
					isRun = false;
				}
				if ( isRun == true && (ai_params.p_action_data.misc_flags & (uint)MISC_FLAG.TARGET_RANDOM) == 0 ) {
					// 行動対象がランダムでは無い場合

					BTL_CHARA_INFO targetInfo = _getNearestChar(ai_params.target_group_id, ai_params.target_group_list_id, false );
					if ( targetInfo != null ) {
						ai_params.target_group_id = targetInfo.group_id;
						ai_params.target_group_list_id = targetInfo.group_list_id;
					}
				}
			}
		} // end : if ( btlPlay == true )

		// カウントを増やす

		ai_params.action_count ++;

		// ダメージ処理の決定
		ai_params.p_damage_data = getDamageDataPtr ( ai_params.p_action_data.damageType );

		// MIMIKKU_STONE is turned into YAKUSOU aimed at the user. p_damage_data was already taken
		// from the original action's data.
		if( ai_params.action_id == ACTION_LIST_E.MIMIKKU_STONE )
		{
			ai_params.action_id = ACTION_LIST_E.YAKUSOU;
			ai_params.direction = TARGET_DIR.ME;
			ai_params.range     = TARGET_RANGE.ONE;
			ai_params.target_group_id = m_pCurrent.pCharInfo.group_id;
			ai_params.target_group_list_id = m_pCurrent.pCharInfo.group_list_id;
		}
		// キャラ情報を返す
		return m_pCurrent.pCharInfo;
	} // end : public BTL_CHARA_INFO getActionCharacter(bool for_team_tech = false)


	//=====================================================================
	/**
	 *	現在の行動者のキャラ情報を取得する
	 */
	//=====================================================================
	public BTL_CHARA_INFO getCurrentCharaInfo()
	{
		if (m_pCurrent == null)
		{
			return null;
		}
		return m_pCurrent.pCharInfo;
	} // end : public BTL_CHARA_INFO getCurrentCharaInfo()


	//=====================================================================
	/**
	 *	指定キャラの行動回転カウンターをクリアする
	 */
	//=====================================================================
	public void resetActionRotateCounter( BTL_CHARA_INFO chara_info )
	{
		if ( chara_info == null ) return;

		// 指定キャラのインデックスを探して、該当するインデックスの行動回転カウンターをクリアする
		int idx = GetCharListIndex( chara_info );
		// A negative index from GetCharListIndex means the fighter is not listed, and nothing is
		// cleared.
		if ( 0 <= idx ) {
			m_aActionCounter[idx] = 0;
		}
	} // end : public void resetActionRotateCounter( BTL_CHARA_INFO chara_info )

	//=====================================================================
	/**
	 *	行動選択を最初からやり直す
	 */
	//=====================================================================
	public void reselectAction( BTL_CHARA_INFO chara_info, bool deny_metamorphose = false ) {
		if ( chara_info == null ) {
			return;
		}
		// Without monster data there is nothing to replan. Intelligence 2 only has
		// action_deny_metamorphose set, because its moves are decided just before acting.
		if ( chara_info.ai_params.p_monster_data == null ) {
			return;
		}
		if ( chara_info.ai_params.p_monster_data.intelligence == 2 ) {
			// メタルは再決定しない
			chara_info.ai_params.action_deny_metamorphose = true;
			return;
		}

		int sv_count = chara_info.ai_params.action_count;
		dq_battle.btlChrMan.PushCharaInfo();
		// Replans from the saved count up to action_count_max inclusive, so slots before the
		// current move stay as they were. Example: a saved count of 2 with a maximum of 3 reruns
		// moves 2 and 3; a saved count of 0 also makes one call with count 0.
		for ( int i = sv_count;  i <= chara_info.ai_params.action_count_max; i ++ ) {
			// _execMonsterAI は行動順序が保たれていることを期待しての実装になっているので
			// action_count を正しくセットして渡す
			chara_info.ai_params.action_count = i;
			_execMonsterAI( chara_info , i, deny_metamorphose );
		}
		dq_battle.btlChrMan.PopCharaInfo();
		// The move loaded back is slot sv_count - 1, the one getActionCharacter last handed out,
		// since it increments action_count after loading. A count of 0 falls back to slot 0.
		int idx = ( 0 < sv_count)? (sv_count - 1) : 0;
		chara_info.ai_params.action_count = sv_count;
		chara_info.ai_params.action_deny_metamorphose = true;
		chara_info.ai_params.action_id = chara_info.ai_params.act_action_id[idx];
		chara_info.ai_params.action_no = chara_info.ai_params.act_action_no[idx];
		chara_info.ai_params.direction = chara_info.ai_params.act_direction[idx];
		chara_info.ai_params.range = chara_info.ai_params.act_range[idx];
		chara_info.ai_params.target_group_id = chara_info.ai_params.act_target_group_id[idx];
		chara_info.ai_params.target_group_list_id = chara_info.ai_params.act_target_group_list_id[idx];
		chara_info.ai_params.p_action_data = getActionDataPtr(chara_info.ai_params.action_id);
		chara_info.ai_params.p_damage_data = (chara_info.ai_params.p_action_data) ? getDamageDataPtr(chara_info.ai_params.p_action_data.damageType) : null;
		adjustActionStatus( chara_info );
	} // end : public void reselectAction( BTL_CHARA_INFO chara_info, bool deny_metamorphose = false )

	public void onceMoreAction()
	{
		if( m_pCurrent!=null ) 
		{
			if( m_pCurrent.pCharInfo!=null )
			{
				// Undoes one action_count step so the same fighter's move is taken again. When the
				// count drops to 1 or below, m_pCurrent also steps back one node, and a node
				// without a fighter always steps back.
				m_pCurrent.pCharInfo.ai_params.action_count--;
				if( m_pCurrent.pCharInfo.ai_params.action_count <= 1 )
				{
					m_pCurrent = m_pCurrent.prev;
				}
			}
			else
			{
				m_pCurrent = m_pCurrent.prev;
			}
		}
	} // end : public void onceMoreAction()

	//=====================================================================
	/**
	 *	かいしんでたおしたことにするので、モンスターの行動順序を追いやる
	 */
	//=====================================================================
	public void killMonster( BTL_CHARA_INFO pCharInfo )
	{
		// 行動順序リストを更新
		ACTION_CHAR_LIST charInfo = m_head;
		while ( charInfo.next != null )
		{
			charInfo = charInfo.next;
			if ( object.ReferenceEquals( charInfo.pCharInfo, pCharInfo ) )
			{
				break;
			}
		}
		if ( charInfo.pCharInfo == null ) return;
		// Only sets killRequest on the matching node; the node stays linked, and
		// getActionCharacter calls _killList on each play-mode turn.
		charInfo.killRequest = true;
	} // end : public void killMonster( BTL_CHARA_INFO pCharInfo )

	//=====================================================================
	/**
	 *	生存モンスター数を取得
	 */
	//=====================================================================
	public int getMonsterCount()
	{
		_countAliveChar();
		// _countAliveChar refreshes m_cCharAlive on each call. Group indexes 2 to 5 are summed as
		// monsters, and getPlayerCount sums 0 and 1.
		return m_cCharAlive[2] + m_cCharAlive[3] + m_cCharAlive[4] + m_cCharAlive[5];
	} // end : public int getMonsterCount()

	//=====================================================================
	/**
	 *	生存プレイヤー数を取得
	 */
	//=====================================================================
	public int getPlayerCount()
	{
		_countAliveChar();
		return m_cCharAlive[0] + m_cCharAlive[1];
	} // end : public int getPlayerCount()

	public void beginBattle(
		FIRST_ATTACK firstAtk = FIRST_ATTACK.NONE,		// 先制攻撃を行うかどうか
		int tileLevel = 0
	)
	{
		// m_cRound starts at -1 before the first round, and getRoundCount returns it unchanged.
		m_cRound = -1;

		for ( int i = 0;  i < 32;  i ++ )
		{
			m_aActionCounter[i] = 0;
		}
		for ( int i = 0;  i < 6;  i ++ )
		{
			m_aGroupActionCounter[i] = 0;
			m_cChar[i] = 0;
			m_cCharExist[i] = 0;
			m_cCharAlive[i] = 0;
		}
		// The first-attack setting is kept until decideMonsterAction either runs _firstAttack or
		// replaces it with NG when a whole-party action is pending.
		m_firstAtk = firstAtk;
		m_cRunaway = 0;
		m_tileLevel = tileLevel;
		// プレイヤーAIの初期化
		dq_player_ai.PlayerAIParam.InitBattle();
	} // end : public void beginBattle(FIRST_ATTACK firstAtk, int tileLevel)

	public void endBattle()
	{
		for ( int i = 0;  i < m_aCharList.Length;  i ++ )
		{
			// ZeroClear is applied to every slot in m_aCharList, not only the 32 that the other
			// loops scan.
			m_aCharList[i].ZeroClear();
		}
	} // end : public void endBattle()

	public int getRoundCount()
	{
		return m_cRound;
	} // end : public int getRoundCount()
}
