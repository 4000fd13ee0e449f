public partial class CMonsterAI : CppClass {
	
	/// <summary>
	/// Picks one of twelve actions by random index, stores it and its direction in ai_params, then
	/// runs the matching side check. When _getSide returns 0 the index spans 0 to 11; otherwise it
	/// spans 0 to 8, so cases 9 to 11 can't be reached. For example, a draw of 0.95 gives 11 (11.4
	/// truncated) on side 0 but 8 (8.55) otherwise. An index that matches no case leaves result
	/// false.
	/// </summary>
	protected bool _2ndchk_parupunte_forN() {
		int group = this._getSide();
		float num;
		if (group == 0) {
			num = 12f;
		} else {
			num = 9f;
		}
		bool result = false;
		// The cast truncates toward zero, so each case gets an equal share of the scaled range.
		switch ((int)(mg_calc.mgRnd() * num)) {
		case 0:
			this.m_pOwn.ai_params.action_id = ACTION_LIST_E.PARUPUNTE_ALLBEHOMA;
			this.m_pOwn.ai_params.direction = TARGET_DIR.BOTH;
			result = this._2ndchk_parupunte_both_side();
			break;
		case 1:
			this.m_pOwn.ai_params.action_id = ACTION_LIST_E.PARUPUNTE_BIG_RARIHO;
			this.m_pOwn.ai_params.direction = TARGET_DIR.BOTH;
			result = this._2ndchk_parupunte_both_side();
			break;
		case 2:
			this.m_pOwn.ai_params.action_id = ACTION_LIST_E.PARUPUNTE_MP_0;
			this.m_pOwn.ai_params.direction = TARGET_DIR.BOTH;
			result = this._2ndchk_parupunte_both_side();
			break;
		case 3:
			this.m_pOwn.ai_params.action_id = ACTION_LIST_E.PARUPUNTE_YAMABIKO;
			this.m_pOwn.ai_params.direction = TARGET_DIR.NONE;
			result = this._2ndchk_parupunte_no_side();
			break;
		case 4:
			this.m_pOwn.ai_params.action_id = ACTION_LIST_E.PARUPUNTE_BACK_TO_BEGIN;
			this.m_pOwn.ai_params.direction = TARGET_DIR.BOTH;
			result = this._2ndchk_parupunte_both_side();
			break;
		case 5:
			this.m_pOwn.ai_params.action_id = ACTION_LIST_E.PARUPUNTE_ALL_BEHOMA_ZAORIKU;
			this.m_pOwn.ai_params.direction = TARGET_DIR.SIDE;
			result = this._2ndchk_parupunte_my_side();
			break;
		case 6:
			this.m_pOwn.ai_params.action_id = ACTION_LIST_E.PARUPUNTE_ALL_ZAORIKU;
			this.m_pOwn.ai_params.direction = TARGET_DIR.BOTH;
			result = this._2ndchk_parupunte_both_side();
			break;
		case 7:
			this.m_pOwn.ai_params.action_id = ACTION_LIST_E.PARUPUNTE_MP_KAIFUKU;
			this.m_pOwn.ai_params.direction = TARGET_DIR.BOTH;
			result = this._2ndchk_parupunte_both_side();
			break;
		case 8:
			this.m_pOwn.ai_params.action_id = ACTION_LIST_E.PARUPUNTE_RYUSEI;
			this.m_pOwn.ai_params.direction = TARGET_DIR.BOTH;
			result = this._2ndchk_parupunte_both_side();
			break;
		case 9:
			this.m_pOwn.ai_params.action_id = ACTION_LIST_E.PARUPUNTE_KUDAKECHIRU;
			this.m_pOwn.ai_params.direction = TARGET_DIR.ENEMY;
			result = this._2ndchk_parupunte_enemy_side();
			break;
		case 10:
			this.m_pOwn.ai_params.action_id = ACTION_LIST_E.PARUPUNTE_ALL_TENSHION_MAX;
			this.m_pOwn.ai_params.direction = TARGET_DIR.SIDE;
			result = this._2ndchk_parupunte_my_side();
			break;
		case 11:
			this.m_pOwn.ai_params.action_id = ACTION_LIST_E.PARUPUNTE_TEAM_YOBI;
			this.m_pOwn.ai_params.direction = TARGET_DIR.SIDE;
			result = this._2ndchk_parupunte_my_side();
			break;
		}
		return result;
	}
	
	protected bool _2ndchk_parupunte_forK() {
		if (dq_monster_ai._g_getCurrentHP(this.m_pOwn) * 2 <= dq_monster_ai._g_getMaxHP(this.m_pOwn) && dq_monster_ai._g_getCurrentHP(this.m_pOwn) * 2 > dq_monster_ai._g_getMaxHP(this.m_pOwn)) {
			return false;
		}
		return false;
	}
	
	/// <summary>
	/// Only considered while none of the status bits in mask 448 are set on the owner; the same
	/// mask is used as a target filter in _2ndchk_sunakemuri_forNK.
	/// </summary>
	protected bool _2ndchk_attack_forK() {
		if ((dq_monster_ai._g_getCurrentStatus(this.m_pOwn) & 448L) == 0L) {
			// The filters narrow the shared mark flags in the candidate list; the mark count below
			// reads what they leave.
			this._eraseDeadTargetSide();
			this._eraseDefenceHigh();
			if (this._getTargetCharCount(CMonsterAI.CHAR_E.MARK) > 0) {
				this._chooseRandomChar();
				return true;
			}
		}
		return false;
	}
	
	protected bool _2ndchk_meisou_forNK() {
		// Fires below one third of max HP: 33 of 100 gives 99 < 100 and passes, 34 gives 102 and
		// fails.
		if (dq_monster_ai._g_getCurrentHP(this.m_pOwn) * 3 < dq_monster_ai._g_getMaxHP(this.m_pOwn)) {
			this._2ndchk_jibun_1();
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Borrows _2ndchk_mahoton_forK with direction forced to ENEMY, then restores the saved
	/// direction on both paths, so the caller's direction is unchanged when this returns.
	/// </summary>
	protected bool _2ndchk_magicbarrier_forN() {
		TARGET_DIR direction = this.m_pOwn.ai_params.direction;
		this.m_pOwn.ai_params.direction = TARGET_DIR.ENEMY;
		if (this._2ndchk_mahoton_forK()) {
			this.m_pOwn.ai_params.direction = direction;
			// Re-marks every entry so the second filter pass starts from the full list rather than
			// from what the mahoton check left marked.
			this._markAllChar();
			this._eraseDeadTargetSide();
			this._eraseStatusOn(1048576L);
			if (this._getTargetCharCount(CMonsterAI.CHAR_E.MARK) > 0) {
				this._chooseSide();
				return true;
			}
		}
		this.m_pOwn.ai_params.direction = direction;
		return false;
	}
	
	/// <summary>
	/// First requires a marked entry on the side given by _getSide that is alive and has
	/// battleFlags bit 4 set; the walk stops at the first such entry. Only then is the full
	/// _2ndchk_magicbarrier_forN check run; the &amp;&amp; skips it otherwise.
	/// </summary>
	protected bool _2ndchk_magicbarrier_forK() {
		bool flag = false;
		int group = this._getSide();
		ACTION_CHAR_LIST action_CHAR_LIST = this.m_head;
		// m_head is the list head and is itself skipped; an entry whose priorityQueue is 65535
		// ends the walk before the list runs out.
		while (action_CHAR_LIST.nextQueue) {
			action_CHAR_LIST = action_CHAR_LIST.nextQueue;
			if (action_CHAR_LIST.priorityQueue == ACTION_PRIORITY.END) {
				break;
			}
			if (!action_CHAR_LIST.mark) {
			} else if (group == 0) {
				if (this._isAlivePlayerSide(action_CHAR_LIST) && (action_CHAR_LIST.pCharInfo.ai_params.battleFlags & 4) != 0) {
					flag = true;
					break;
				}
			} else if (this._isAliveMonsterSide(action_CHAR_LIST) && (action_CHAR_LIST.pCharInfo.ai_params.battleFlags & 4) != 0) {
				flag = true;
				break;
			}
		}
		return flag && this._2ndchk_magicbarrier_forN();
	}
	
	protected bool _2ndchk_hustledance_forNK() {
		this._eraseDeadTargetSide();
		this._eraseHP_GE_Half();
		int num = this._getTargetCharCount(CMonsterAI.CHAR_E.MARK);
		int num2 = this._getTargetCharCount(CMonsterAI.CHAR_E.ALIVE);
		// Needs at least two thirds of living targets still marked after filtering. With 2 of 3
		// the check is 6 >= 6 and passes; with 1 of 2 it is 3 >= 4 and fails. With no living
		// targets, 0 >= 0 also passes.
		if (num * 3 >= num2 * 2) {
			this._chooseSide();
			return true;
		}
		return false;
	}
	
	protected bool _2ndchk_odorifuuji_forNK() {
		// Fails at once unless battleFlags bit 2 is set on the owner.
		if ((this.m_pOwn.ai_params.battleFlags & 2) == 0) {
			return false;
		}
		this._eraseDeadTargetSide();
		this._eraseStatusOn(16384L);
		this._eraseStatusOn(34359738368L);
		// Counts marked groups rather than characters, since the choice below picks a whole group
		// at random.
		if (this._getTargetGroupCount(CMonsterAI.CHAR_E.MARK) > 0) {
			this._chooseRandomGroup();
			return true;
		}
		return false;
	}
	
	protected bool _2ndchk_dokunoiki_forNK() {
		this._eraseDeadTargetSide();
		this._eraseStatusOn(6291456L);
		if (this._getTargetGroupCount(CMonsterAI.CHAR_E.MARK) > 0) {
			this._chooseRandomGroup();
			return true;
		}
		return false;
	}
	
	protected bool _2ndchk_yaketsukuiki_forNK() {
		this._eraseDeadTargetSide();
		this._eraseStatusOn(8L);
		if (this._getTargetGroupCount(CMonsterAI.CHAR_E.MARK) > 0) {
			this._chooseRandomGroup();
			return true;
		}
		return false;
	}
	
	protected bool _2ndchk_sunakemuri_forNK() {
		this._eraseDeadTargetSide();
		this._eraseStatusOn(448L);
		int num = this._getTargetCharCount(CMonsterAI.CHAR_E.MARK);
		int num2 = this._getTargetCharCount(CMonsterAI.CHAR_E.ALIVE);
		// Needs at least half of living targets still marked: 2 of 4 gives 4 >= 4 and passes, 1 of
		// 3 gives 2 >= 3 and fails.
		if (num * 2 >= num2) {
			this._chooseSide();
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Tries three filters in a fixed order and takes the side from the first that leaves any mark:
	/// status bits from mask 202579460, then _eraseDefenceNoUped, then _eraseAgilityNoUped. Each
	/// later pass restarts from _markAllChar so it is not narrowed by the earlier one.
	/// </summary>
	protected bool _2ndchk_itetsukuhadou_forNK() {
		this._eraseDeadTargetSide();
		this._eraseStatusOff(202579460L);
		if (this._getTargetCharCount(CMonsterAI.CHAR_E.MARK) > 0) {
			this._chooseSide();
			return true;
		}
		this._markAllChar();
		this._eraseDeadTargetSide();
		this._eraseDefenceNoUped();
		if (this._getTargetCharCount(CMonsterAI.CHAR_E.MARK) > 0) {
			this._chooseSide();
			return true;
		}
		this._markAllChar();
		this._eraseDeadTargetSide();
		this._eraseAgilityNoUped();
		if (this._getTargetCharCount(CMonsterAI.CHAR_E.MARK) > 0) {
			this._chooseSide();
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Counts marked, living entries sharing both unit_id and group_id with the owner, which
	/// includes the owner itself when it is marked. The action fires when that count reaches
	/// general_parameter[1]; with a parameter of 3, three matching entries pass and two fail.
	/// </summary>
	protected bool _2ndchk_slime_gattai_forK() {
		int num = 0;
		ACTION_CHAR_LIST action_CHAR_LIST = this.m_head;
		while (action_CHAR_LIST.nextQueue) {
			action_CHAR_LIST = action_CHAR_LIST.nextQueue;
			if (action_CHAR_LIST.priorityQueue == ACTION_PRIORITY.END) {
				break;
			}
			if (!action_CHAR_LIST.mark) {
			} else {
				// Entries with no character info or with HP at or below zero are skipped, not
				// counted.
				if (!action_CHAR_LIST.pCharInfo) {
					continue;
				}
				if (action_CHAR_LIST.pCharInfo.GetHp() <= 0) {
					continue;
				}
				if (this.m_pOwn.unit_id == action_CHAR_LIST.pCharInfo.unit_id && this.m_pOwn.group_id == action_CHAR_LIST.pCharInfo.group_id) {
					num++;
				}
			}
		}
		int num2 = this.m_pOwn.ai_params.p_action_data.general_parameter[1];
		if (num >= num2) {
			// After a pass, the marks are rebuilt from scratch and the target side filtered out
			// before the side is chosen.
			this._markAllChar();
			this._eraseTargetSide();
			this._chooseSide();
			return true;
		}
		return false;
	}
	
	protected bool _2ndchk_syoubakuhatu_forNK() {
		// Returns false at half HP or above; 49 of 100 gives 98 < 100 and proceeds, 50 gives 100
		// and stops.
		if (dq_monster_ai._g_getCurrentHP(this.m_pOwn) * 2 >= dq_monster_ai._g_getMaxHP(this.m_pOwn)) {
			return false;
		}
		this._chooseSide();
		return true;
	}
	
	/// <summary>
	/// Compares the highest level among marked living entries against the lower of the encounter
	/// level and the owner's level. The monster side is scanned when _getSide returns 0, the player
	/// side otherwise. With encounter level 10, own level 12 and a top level of 16, the gap is 16 -
	/// 10 = 6 and the check passes; 15 would fail.
	/// </summary>
	protected bool _2ndchk_nigeru_forNK() {
		int encLevel = dq_battle.EncountMonsters.GetEncLevel();
		int level = this.m_pOwn.sts_param.level;
		int num = (encLevel >= level) ? level : encLevel;
		int num2 = 0;
		int group = this._getSide();
		ACTION_CHAR_LIST action_CHAR_LIST = this.m_head;
		while (action_CHAR_LIST.nextQueue) {
			action_CHAR_LIST = action_CHAR_LIST.nextQueue;
			if (action_CHAR_LIST.priorityQueue == ACTION_PRIORITY.END) {
				break;
			}
			if (!action_CHAR_LIST.mark) {
			} else {
				bool flag = false;
				int num3 = 0;
				if (group == 0) {
					if (this._isAliveMonsterSide(action_CHAR_LIST)) {
						num3 = action_CHAR_LIST.pCharInfo.sts_param.level;
						flag = true;
					}
				} else if (this._isAlivePlayerSide(action_CHAR_LIST)) {
					num3 = action_CHAR_LIST.pCharInfo.sts_param.level;
					flag = true;
				}
				// num2 starts at 0, so with no matching entries the gap is 0 minus the smaller
				// level and the check fails for any level of 0 or more.
				if (flag && num2 < num3) {
					num2 = num3;
				}
			}
		}
		if (num2 - num >= 6) {
			this._chooseSide();
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Asks to call more of the owner's own unit into its own group. The request is
	/// general_parameter[0], clamped below at 0 and above at the free room (8 minus the owner's
	/// unit already counted in its group). With 5 counted and a parameter of 4, room is 3 and 3 are
	/// requested. Succeeds when CanCallMonsters reports at least one.
	/// </summary>
	protected bool _2ndchk_yobi_doushu_A_forNK() {
		BTL_AI_PARAM ai_params = this.m_pOwn.ai_params;
		ACTION_LIST_E action_id = ai_params.action_id;
		int unit_id = this.m_pOwn.unit_id;
		GROUP_ID group_id = this.m_pOwn.group_id;
		int group_list_id = this.m_pOwn.group_list_id;
		bool ai_on = true;
		// A monster whose data has intelligence 0 passes false for both of CanCallMonsters' ai
		// flags; with no monster data the flags stay true.
		if (this.m_pOwn.ai_params.p_monster_data && this.m_pOwn.ai_params.p_monster_data.intelligence == 0) {
			ai_on = false;
		}
		int[] array = new int[6];
		// The six-slot array is filled per group by CountUnit and read at the owner's group_id.
		dq_battle.btlChrMan.CountUnit(unit_id, array, true, false, false, -1, false);
		int num = 8 - array[(int)group_id];
		if (num < 0) {
			num = 0;
		}
		int num2 = ai_params.p_action_data.general_parameter[0];
		if (num2 < 0) {
			num2 = 0;
		}
		if (num2 > num) {
			num2 = num;
		}
		if (num2 >= 1) {
			CALL_UNIT_INFO[] array2 = new CALL_UNIT_INFO[1];
			array2[0] = new CALL_UNIT_INFO(this.m_pOwn.unit_id, this.m_pOwn.group_id, num2, true, false, 0, null);
			int num3 = this.CanCallMonsters(action_id, unit_id, group_id, group_list_id, 1, array2, ai_on, ai_on);
			return num3 > 0;
		}
		return false;
	}
	
	/// <summary>
	/// Builds up to two call requests from general_parameter pairs: a monster id at index 0 or 2
	/// and its count at 1 or 3. A zero count ends the list, so a zero at index 1 means nothing is
	/// requested. Succeeds when CanCallMonsters returns a positive number.
	/// </summary>
	protected bool _2ndchk_yobi_ishu_A_forNK() {
		BTL_AI_PARAM ai_params = this.m_pOwn.ai_params;
		ACTION_LIST_E action_id = ai_params.action_id;
		int unit_id = this.m_pOwn.unit_id;
		GROUP_ID group_id = this.m_pOwn.group_id;
		int group_list_id = this.m_pOwn.group_list_id;
		bool ai_on = true;
		if (this.m_pOwn.ai_params.p_monster_data && this.m_pOwn.ai_params.p_monster_data.intelligence == 0) {
			ai_on = false;
		}
		CALL_UNIT_INFO[] array = new CALL_UNIT_INFO[2];
		int num = 0;
		int num2 = 0;
		for (int i = 0; i < 2; i++) {
			int unitID = dq_battle_data.btlMonsterParam.MonsterIDtoUnitID(ai_params.p_action_data.general_parameter[i * 2]);
			int num3 = ai_params.p_action_data.general_parameter[i * 2 + 1];
			if (num3 == 0) {
				break;
			}
			array[i] = new CALL_UNIT_INFO(unitID, GROUP_ID.NONE, num3, false, false, 0, null);
			// Only for YOBI_DOUSHU_6 is each request flagged to avoid groups that have already
			// been used.
			if (action_id == ACTION_LIST_E.YOBI_DOUSHU_6) {
				array[i].deny_to_call_to_used_group = true;
			}
			num += num3;
			num2++;
		}
		// The call counters are cleared before CanCallMonsters so callers such as
		// _2ndchk_yobi_ishu_D_forNK and _2ndchk_yobi_ishu_E_forNK read only what this call
		// recorded.
		this.m_cCallMonsters = 0;
		this.m_cAllowCallMonsters = 0;
		int num4 = this.CanCallMonsters(action_id, unit_id, group_id, group_list_id, num2, array, ai_on, ai_on);
		return num4 > 0;
	}
	
	/// <summary>
	/// Same pair-reading as _2ndchk_yobi_ishu_A_forNK, but it neither resets the call counters nor
	/// applies the YOBI_DOUSHU_6 flag.
	/// </summary>
	protected bool _2ndchk_yobi_oogoe_A_forNK() {
		BTL_AI_PARAM ai_params = this.m_pOwn.ai_params;
		bool ai_on = true;
		if (this.m_pOwn.ai_params.p_monster_data && this.m_pOwn.ai_params.p_monster_data.intelligence == 0) {
			ai_on = false;
		}
		ACTION_LIST_E action_id = ai_params.action_id;
		int unit_id = this.m_pOwn.unit_id;
		GROUP_ID group_id = this.m_pOwn.group_id;
		int group_list_id = this.m_pOwn.group_list_id;
		CALL_UNIT_INFO[] array = new CALL_UNIT_INFO[2];
		int num = 0;
		int num2 = 0;
		for (int i = 0; i < 2; i++) {
			int unitID = dq_battle_data.btlMonsterParam.MonsterIDtoUnitID(ai_params.p_action_data.general_parameter[i * 2]);
			int num3 = ai_params.p_action_data.general_parameter[i * 2 + 1];
			if (num3 == 0) {
				break;
			}
			array[i] = new CALL_UNIT_INFO(unitID, GROUP_ID.NONE, num3, false, false, 0, null);
			num += num3;
			num2++;
		}
		int num4 = this.CanCallMonsters(action_id, unit_id, group_id, group_list_id, num2, array, ai_on, ai_on);
		return num4 > 0;
	}
	
	protected bool _2ndchk_100sleep_forNK() {
		this._eraseDeadTargetSide();
		this._eraseStatusOn(16L);
		if (this._getTargetCharCount(CMonsterAI.CHAR_E.MARK) > 0) {
			this._chooseRandomChar();
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Falls back to _2ndchk_jibun_1 when the owner's MP is zero or below.
	/// </summary>
	protected bool _2ndchk_mpfull_forNK() {
		if (dq_monster_ai._g_getCurrentMP(this.m_pOwn) <= 0) {
			this._2ndchk_jibun_1();
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Passes at a tame level of 2 or lower; _2ndchk_tame_B_forNK uses the same path with 3.
	/// </summary>
	protected bool _2ndchk_tame_A_forNK() {
		if (dq_monster_ai._g_getTameLevel(this.m_pOwn) <= 2) {
			this._2ndchk_jibun_1();
			return true;
		}
		return false;
	}
	
	protected bool _2ndchk_konran_forP() {
		this._eraseDeadTargetSide();
		this._eraseMyself();
		if (this._getTargetCharCount(CMonsterAI.CHAR_E.MARK) > 0) {
			this._chooseRandomChar();
			return true;
		}
		return false;
	}
	
	protected bool _2ndchk_konran_forM() {
		this._eraseDeadTargetSide();
		this._eraseMyself();
		if (this._getTargetCharCount(CMonsterAI.CHAR_E.MARK) > 0) {
			this._chooseRandomChar();
			return true;
		}
		return false;
	}
	
	protected bool _2ndchk_migawari_forN() {
		this._eraseDeadTargetSide();
		this._eraseMyself();
		if (this._getTargetCharCount(CMonsterAI.CHAR_E.MARK) > 0) {
			this._chooseRandomChar();
			return true;
		}
		return false;
	}
	
	protected bool _2ndchk_migawari_forK() {
		this._eraseDeadTargetSide();
		this._eraseMyself();
		// On top of the _2ndchk_migawari_forN filters, also applies the HP filter with arguments 1
		// and 3.
		this._eraseHP_GE_percent_of_max(1, 3);
		if (this._getTargetCharCount(CMonsterAI.CHAR_E.MARK) > 0) {
			this._chooseRandomChar();
			return true;
		}
		return false;
	}
	
	protected bool _2ndchk_shukufuku_forNK() {
		this._eraseDeadTargetSide();
		this._eraseHP_GE_Half();
		if (this._getTargetCharCount(CMonsterAI.CHAR_E.MARK) > 0) {
			this._chooseRandomChar();
			return true;
		}
		return false;
	}
	
	protected bool _2ndchk_iceshield_forNK() {
		// Requires battleFlags bit 256 on the owner; the fire version uses bit 128 and a different
		// status mask.
		if ((this.m_pOwn.ai_params.battleFlags & 256) == 0) {
			return false;
		}
		this._eraseDeadTargetSide();
		this._eraseStatusOn(134217728L);
		if (this._getTargetCharCount(CMonsterAI.CHAR_E.MARK) > 0) {
			this._chooseSide();
			return true;
		}
		return false;
	}
	
	protected bool _2ndchk_fireshield_forNK() {
		if ((this.m_pOwn.ai_params.battleFlags & 128) == 0) {
			return false;
		}
		this._eraseDeadTargetSide();
		this._eraseStatusOn(67108864L);
		if (this._getTargetCharCount(CMonsterAI.CHAR_E.MARK) > 0) {
			this._chooseSide();
			return true;
		}
		return false;
	}
	
	protected bool _2ndchk_miwaku_eye_forNK() {
		this._eraseDeadTargetSide();
		this._eraseStatusOn(262144L);
		if (this._getTargetCharCount(CMonsterAI.CHAR_E.MARK) > 0) {
			this._chooseSide();
			return true;
		}
		return false;
	}
	
	protected bool _2ndchk_call_team_forNK() {
		// Only battleFlags bit 512 gates this; no target filtering is done before choosing the
		// side.
		if ((this.m_pOwn.ai_params.battleFlags & 512) == 0) {
			return false;
		}
		this._chooseSide();
		return true;
	}
	
	/// <summary>
	/// Succeeds when any marked entry after the dead filter belongs to GROUP_ID.NPC with unit
	/// category MONSTER_EX or SPECIAL. Each visited entry's mark is first copied to mark_prev;
	/// entries after the first match are not visited.
	/// </summary>
	protected bool _2ndchk_extinct_team_forNK() {
		this._eraseDeadTargetSide();
		bool flag = false;
		ACTION_CHAR_LIST action_CHAR_LIST = this.m_head;
		while (action_CHAR_LIST.nextQueue) {
			action_CHAR_LIST = action_CHAR_LIST.nextQueue;
			if (action_CHAR_LIST.priorityQueue == ACTION_PRIORITY.END) {
				break;
			}
			action_CHAR_LIST.mark_prev = action_CHAR_LIST.mark;
			if (!action_CHAR_LIST.mark) {
			} else if (action_CHAR_LIST.pCharInfo.group_id == GROUP_ID.NPC) {
				UNIT_CATEGORY unitCategory = action_CHAR_LIST.pCharInfo.GetUnitCategory();
				if (unitCategory == UNIT_CATEGORY.MONSTER_EX || unitCategory == UNIT_CATEGORY.SPECIAL) {
					flag = true;
					break;
				}
			}
		}
		if (flag) {
			this._chooseSide();
			return true;
		}
		return false;
	}
	
	protected bool _2ndchk_hiniku_warai_forNK() {
		this._eraseDeadTargetSide();
		this._eraseTameLevelZero();
		if (this._getTargetCharCount(CMonsterAI.CHAR_E.MARK) > 0) {
			this._chooseSide();
			return true;
		}
		return false;
	}
	
	protected bool _2ndchk_miburui_forNK() {
		this._eraseDeadTargetSide();
		this._eraseSubstatusOn(19, ACTION_SUBSTATUS_E.MIBURUI);
		if (this._getTargetCharCount(CMonsterAI.CHAR_E.MARK) > 0) {
			this._chooseRandomChar();
			return true;
		}
		return false;
	}
	
	protected bool _2ndchk_hitsuji_uta_forNK() {
		this._eraseDeadTargetSide();
		this._eraseStatusOn(16L);
		if (this._getTargetCharCount(CMonsterAI.CHAR_E.MARK) > 0) {
			this._chooseSide();
			return true;
		}
		return false;
	}
	
	protected bool _2ndchk_bukimi_hikari_forNK() {
		this._eraseDeadTargetSide();
		this._eraseStatusOn(268435456L);
		if (this._getTargetCharCount(CMonsterAI.CHAR_E.MARK) > 0) {
			this._chooseRandomGroup();
			return true;
		}
		return false;
	}
	
	protected bool _2ndchk_tensi_utagoe_forNK() {
		this._eraseAliveTargetSide();
		if (this._getTargetCharCount(CMonsterAI.CHAR_E.MARK) > 0) {
			this._chooseRandomChar();
			return true;
		}
		return false;
	}
	
	protected bool _2ndchk_tp_sage_pose_forNK() {
		this._eraseDeadTargetSide();
		this._eraseTameLevelZero();
		if (this._getTargetCharCount(CMonsterAI.CHAR_E.MARK) > 0) {
			this._chooseSide();
			return true;
		}
		return false;
	}
	
	protected bool _2ndchk_tp_sage_dance_forNK() {
		this._eraseDeadTargetSide();
		this._eraseTameLevelZero();
		// Filters first, then fails if the owner's own state has any bit of mask 34359754752 set,
		// even when targets remain.
		if ((this.m_pOwn.GetState() & 34359754752L) != 0L) {
			return false;
		}
		if (this._getTargetCharCount(CMonsterAI.CHAR_E.MARK) > 0) {
			this._chooseSide();
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Fires only when _eraseTameLevelMax removes nothing: 4 marked before and 4 after passes, 4
	/// and 3 fails. When nothing is marked before the filter, 0 equals 0 and it passes too.
	/// </summary>
	protected bool _2ndchk_moeru_story_forNK() {
		this._eraseDeadTargetSide();
		int num = this._getTargetCharCount(CMonsterAI.CHAR_E.MARK);
		this._eraseTameLevelMax();
		int num2 = this._getTargetCharCount(CMonsterAI.CHAR_E.MARK);
		if (num == num2) {
			this._chooseSide();
			return true;
		}
		return false;
	}
	
	protected bool _2ndchk_kubiwa_forNK() {
		this._eraseDeadTargetSide();
		this._eraseSubstatusOn(19, ACTION_SUBSTATUS_E.KUBIWA);
		if (this._getTargetCharCount(CMonsterAI.CHAR_E.MARK) > 0) {
			this._chooseRandomChar();
			return true;
		}
		return false;
	}
	
	protected bool _2ndchk_noroi_forNK() {
		this._eraseDeadTargetSide();
		this._eraseSubstatusOn(19, ACTION_SUBSTATUS_E.NOROI);
		if (this._getTargetCharCount(CMonsterAI.CHAR_E.MARK) > 0) {
			this._chooseRandomChar();
			return true;
		}
		return false;
	}
	
	protected bool _2ndchk_ibara_sibari_forNK() {
		this._eraseDeadTargetSide();
		this._eraseSubstatusOn(19, ACTION_SUBSTATUS_E.IBARA);
		if (this._getTargetCharCount(CMonsterAI.CHAR_E.MARK) > 0) {
			this._chooseRandomChar();
			return true;
		}
		return false;
	}
	
	protected bool _2ndchk_sp_param_henka_forNK() {
		return this._2ndchk_nocheck();
	}
	
	/// <summary>
	/// Direction is switched to SIDE for the dead-entry pass and then restored, and m_cChar is read
	/// afterward at the owner's group. The check passes only when that group count is exactly 8.
	/// </summary>
	protected bool _2ndchk_zenmetsu_kyoku_forNK() {
		TARGET_DIR direction = this.m_pOwn.ai_params.direction;
		this.m_pOwn.ai_params.direction = TARGET_DIR.SIDE;
		this._eraseDeadTargetSide();
		this.m_pOwn.ai_params.direction = direction;
		if (this.m_cChar[(int)this.m_pOwn.group_id] == 8) {
			this._markAllChar();
			this._eraseTargetSide();
			this._chooseSide();
			return true;
		}
		return false;
	}
	
	protected bool _2ndchk_yobi_doushu_B_forNK() {
		TARGET_DIR direction = this.m_pOwn.ai_params.direction;
		this.m_pOwn.ai_params.direction = TARGET_DIR.SIDE;
		this._eraseDeadTargetSide();
		this.m_pOwn.ai_params.direction = direction;
		int num = 0;
		// Sums m_cChar over all six groups; the call check only runs when that total is exactly 1.
		for (int i = 0; i < 6; i++) {
			num += this.m_cChar[i];
		}
		return num == 1 && this._2ndchk_yobi_doushu_A_forNK();
	}
	
	protected bool _2ndchk_yobi_ishu_B_forNK() {
		TARGET_DIR direction = this.m_pOwn.ai_params.direction;
		this.m_pOwn.ai_params.direction = TARGET_DIR.SIDE;
		this._eraseDeadTargetSide();
		this.m_pOwn.ai_params.direction = direction;
		return this.m_cChar[(int)this.m_pOwn.group_id] == 8 && this._2ndchk_yobi_ishu_A_forNK();
	}
	
	/// <summary>
	/// Uses pairs from general_parameter as in _2ndchk_yobi_ishu_A_forNK, where num counts the
	/// requests and num2 totals their counts. It needs CanCallMonsters to record at least one call,
	/// all of them allowed. It then takes one from both num4 and the request's result_num for each
	/// living marked entry on the side given by _getSide whose unit_id matches a request, and
	/// passes only if nothing was taken. For example, with 3 requested, num4 at 3 and no matching
	/// entry on the field, 3 == 3 passes; one match gives 2 and fails.
	/// </summary>
	protected bool _2ndchk_yobi_ishu_C_forNK() {
		BTL_AI_PARAM ai_params = this.m_pOwn.ai_params;
		bool ai_on = true;
		if (this.m_pOwn.ai_params.p_monster_data && this.m_pOwn.ai_params.p_monster_data.intelligence == 0) {
			ai_on = false;
		}
		ACTION_LIST_E action_id = ai_params.action_id;
		int unit_id = this.m_pOwn.unit_id;
		GROUP_ID group_id = this.m_pOwn.group_id;
		int group_list_id = this.m_pOwn.group_list_id;
		CALL_UNIT_INFO[] array = new CALL_UNIT_INFO[2];
		int num = 0;
		int num2 = 0;
		for (int i = 0; i < 2; i++) {
			int unitID = dq_battle_data.btlMonsterParam.MonsterIDtoUnitID(ai_params.p_action_data.general_parameter[i * 2]);
			int num3 = ai_params.p_action_data.general_parameter[i * 2 + 1];
			if (num3 == 0) {
				break;
			}
			array[i] = new CALL_UNIT_INFO(unitID, GROUP_ID.NONE, num3, false, false, 0, null);
			num++;
			num2 += num3;
		}
		this.m_cCallMonsters = 0;
		this.m_cAllowCallMonsters = 0;
		int num4 = this.CanCallMonsters(action_id, unit_id, group_id, group_list_id, num, array, ai_on, ai_on);
		if (this.m_cCallMonsters > 0 && this.m_cAllowCallMonsters == this.m_cCallMonsters) {
			int group = this._getSide();
			ACTION_CHAR_LIST action_CHAR_LIST = this.m_head;
			while (action_CHAR_LIST.nextQueue) {
				action_CHAR_LIST = action_CHAR_LIST.nextQueue;
				if (action_CHAR_LIST.priorityQueue == ACTION_PRIORITY.END) {
					break;
				}
				// Each visited entry's mark is saved into mark_prev before it is checked.
				action_CHAR_LIST.mark_prev = action_CHAR_LIST.mark;
				if (!action_CHAR_LIST.mark) {
				} else {
					if (group == 0) {
						if (!this._isAlivePlayerSide(action_CHAR_LIST)) {
							continue;
						}
					} else if (!this._isAliveMonsterSide(action_CHAR_LIST)) {
						continue;
					}
					int unit_id2 = action_CHAR_LIST.pCharInfo.unit_id;
					for (int j = 0; j < num; j++) {
						if (unit_id2 == array[j].unit_id) {
							array[j].result_num--;
							num4--;
							// Once num4 reaches zero, both the inner loop and the list walk stop.
							if (num4 == 0) {
								break;
							}
						}
					}
					if (num4 == 0) {
						break;
					}
				}
			}
			return num4 == num2;
		}
		return false;
	}
	
	protected bool _2ndchk_yobi_ishu_D_forNK() {
		TARGET_DIR direction = this.m_pOwn.ai_params.direction;
		this.m_pOwn.ai_params.direction = TARGET_DIR.SIDE;
		this._eraseDeadTargetSide();
		this.m_pOwn.ai_params.direction = direction;
		// Picks the two other groups among the three monster groups: MONSTERS1 pairs with
		// MONSTERS2 and MONSTERS3, MONSTERS3 pairs with MONSTERS1 and MONSTERS2, and any other
		// group uses the ids one below and one above its own.
		GROUP_ID group_id = GROUP_ID.NONE;
		GROUP_ID group_id2 = GROUP_ID.NONE;
		if (this.m_pOwn.group_id == GROUP_ID.MONSTERS1) {
			group_id = GROUP_ID.MONSTERS2;
			group_id2 = GROUP_ID.MONSTERS3;
		} else if (this.m_pOwn.group_id == GROUP_ID.MONSTERS3) {
			group_id = GROUP_ID.MONSTERS1;
			group_id2 = GROUP_ID.MONSTERS2;
		} else {
			group_id = this.m_pOwn.group_id - 1;
			group_id2 = this.m_pOwn.group_id + 1;
		}
		int num = this.m_cChar[(int)group_id];
		int num2 = this.m_cChar[(int)group_id2];
		// The call check is reached only if at least one of those two groups has a count of 0 in
		// m_cChar.
		if (num == 0 || num2 == 0) {
			this.m_cCallMonsters = 0;
			this.m_cAllowCallMonsters = 0;
			bool flag = this._2ndchk_yobi_ishu_A_forNK();
			// Beyond a positive result from _2ndchk_yobi_ishu_A_forNK, it needs every recorded
			// call to be allowed.
			return flag && this.m_cCallMonsters > 0 && this.m_cAllowCallMonsters == this.m_cCallMonsters;
		}
		return false;
	}
	
	protected bool _2ndchk_yobi_ishu_E_forNK() {
		TARGET_DIR direction = this.m_pOwn.ai_params.direction;
		this.m_pOwn.ai_params.direction = TARGET_DIR.SIDE;
		this._eraseDeadTargetSide();
		this.m_pOwn.ai_params.direction = direction;
		int num = 0;
		for (int i = 0; i < 6; i++) {
			num += this.m_cChar[i];
		}
		if (num == 1) {
			this.m_cCallMonsters = 0;
			this.m_cAllowCallMonsters = 0;
			bool flag = this._2ndchk_yobi_ishu_A_forNK();
			return flag && this.m_cCallMonsters > 0 && this.m_cAllowCallMonsters == this.m_cCallMonsters;
		}
		return false;
	}
	
	protected bool _2ndchk_param_henka_B_forNK() {
		// The && means _2ndchk_param_henka_C_forNK runs only at or below one third of max HP: 33
		// of 100 gives 99 <= 100 and passes, 34 gives 102 and fails.
		return dq_monster_ai._g_getCurrentHP(this.m_pOwn) * 3 <= dq_monster_ai._g_getMaxHP(this.m_pOwn) && this._2ndchk_param_henka_C_forNK();
	}
	
	protected bool _2ndchk_param_henka_C_forNK() {
		// general_parameter[0] is converted to a unit id and passed to MemoryCheck2 as a one-entry
		// list in a 12-slot array; a result of 1 or more approves the action.
		int studyKind = this.m_pOwn.ai_params.p_action_data.general_parameter[0];
		int unitID = dq_battle_data.btlMonsterParam.MonsterIDtoUnitID(studyKind);
		int[] array = new int[12];
		int num = 1;
		array[0] = unitID;
		int num2 = buildMonster.btlBuildMonster.MemoryCheck2(array, num);
		return num2 >= 1;
	}
	
	protected bool _2ndchk_param_henka_D_forNK() {
		TARGET_DIR direction = this.m_pOwn.ai_params.direction;
		this.m_pOwn.ai_params.direction = TARGET_DIR.SIDE;
		this._eraseDeadTargetSide();
		this.m_pOwn.ai_params.direction = direction;
		// Only runs the memory check when m_cChar at the owner's group is exactly 8.
		if (this.m_cChar[(int)this.m_pOwn.group_id] == 8) {
			int studyKind = this.m_pOwn.ai_params.p_action_data.general_parameter[0];
			int[] array = new int[12];
			int num = 1;
			array[0] = studyKind;
			int num2 = buildMonster.btlBuildMonster.MemoryCheck2(array, num);
			return num2 >= 1;
		}
		return false;
	}
	
	protected bool _2ndchk_tame_B_forNK() {
		if (dq_monster_ai._g_getTameLevel(this.m_pOwn) <= 3) {
			this._2ndchk_jibun_1();
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Always approves the action: it picks a random marked target other than the owner after the
	/// target-side filter, and falls back to _2ndchk_jibun_1 when none is left.
	/// </summary>
	protected bool _2ndchk_zaoriku_forB() {
		this._eraseTargetSide();
		this._eraseMyself();
		if (this._getTargetCharCount(CMonsterAI.CHAR_E.MARK) > 0) {
			this._chooseRandomChar();
		} else {
			this._2ndchk_jibun_1();
		}
		return true;
	}
	
	/// <summary>
	/// Each of these four side helpers ignores what _2ndchk_nocheck returns and always reports
	/// true, so every index handled by _2ndchk_parupunte_forN passes.
	/// </summary>
	protected bool _2ndchk_parupunte_no_side() {
		this._2ndchk_nocheck();
		return true;
	}
	
	protected bool _2ndchk_parupunte_both_side() {
		this._2ndchk_nocheck();
		return true;
	}
	
	protected bool _2ndchk_parupunte_my_side() {
		this._2ndchk_nocheck();
		return true;
	}
	
	protected bool _2ndchk_parupunte_enemy_side() {
		this._2ndchk_nocheck();
		return true;
	}
	
	/// <summary>
	/// Looks through up to 32 characters on the owner's side for any whose unit_id matches one of
	/// the four ids in general_parameter and that can act. A match rebuilds the marks, filters the
	/// target side and then chooses both a side and a random character.
	/// </summary>
	protected bool _2ndchk_nakama() {
		TARGET_DIR direction = this.m_pOwn.ai_params.direction;
		this.m_pOwn.ai_params.direction = TARGET_DIR.SIDE;
		this._eraseDeadTargetSide();
		this.m_pOwn.ai_params.direction = direction;
		bool flag = false;
		BTL_CHARA_INFO[] monsterList = new BTL_CHARA_INFO[32];
		int num = dq_battle.btlChrMan.ChooseSide(this.m_pOwn.IsSide(), monsterList, 32, true, false, false, -1, false);
		// The outer loop stops at the first id that finds a match, so later ids are not checked.
		for (int i = 0; i < 4; i++) {
			int studyKind = this.m_pOwn.ai_params.p_action_data.general_parameter[i];
			int unitID = dq_battle_data.btlMonsterParam.MonsterIDtoUnitID(studyKind);
			for (int j = 0; j < num; j++) {
				BTL_CHARA_INFO btl_CHARA_INFO = monsterList[j];
				if (btl_CHARA_INFO.unit_id == unitID && btl_CHARA_INFO.CanAction(false, false)) {
					flag = true;
					break;
				}
			}
			if (flag) {
				break;
			}
		}
		if (flag) {
			this._markAllChar();
			this._eraseTargetSide();
			this._chooseSide();
			this._chooseRandomChar();
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Prefers a random marked target other than the owner that passes the dead and half-HP
	/// filters. With none left, the answer comes from _2ndchk_jihoimi_forNK.
	/// </summary>
	protected bool _2ndchk_ta_yakusou_forNK() {
		this._eraseDeadTargetSide();
		this._eraseHP_GE_Half();
		this._eraseMyself();
		if (this._getTargetCharCount(CMonsterAI.CHAR_E.MARK) > 0) {
			this._chooseRandomChar();
			return true;
		}
		return this._2ndchk_jihoimi_forNK();
	}
}
