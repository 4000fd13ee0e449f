// The party members' tactics AI: each action the member can take (aiParam) is scored on every
// character it could aim at in the turn list (those its second check leaves, where the player AI
// file's record names one), by the member's tactics, and the best one is taken.
// Reserved actions are those that act before the turn's order (priority above normal).
public class CPlayerAI2
{
	private CPlayerAIFileMngr m_aiFile;
	private ACTION_CHAR_LIST m_head;
	private user_param.DQ_AI_PARAM m_param;

	// aiFile null: the loaded player AI file
	public void SetArgs(CPlayerAIFileMngr aiFile, ACTION_CHAR_LIST head, user_param.DQ_AI_PARAM aiParam)
	{
		m_aiFile = (aiFile != null) ? aiFile : playerai_data.PlayerAIFile;
		m_head = head;
		m_param = aiParam;
	}

	public DQ_AI_THINK_PARAM CalcBestAct2(BTL_CHARA_INFO pCharInfo)
	{
		return CalcAct(pCharInfo, false);
	}

	public DQ_AI_THINK_PARAM CalcReserveAct(BTL_CHARA_INFO pCharInfo)
	{
		return CalcAct(pCharInfo, true);
	}

	private DQ_AI_THINK_PARAM CalcAct(BTL_CHARA_INFO pCharInfo, bool reserve)
	{
		DQ_AI_THINK_PARAM best = new DQ_AI_THINK_PARAM();
		BTL_AI_PARAM aip = pCharInfo.ai_params;
		// the monster AI's second check writes the owner's action and target: they are put back after
		ACTION_DATA keepData = aip.p_action_data;
		TARGET_DIR keepDir = aip.direction;
		TARGET_RANGE keepRange = aip.range;
		GROUP_ID keepGroup = aip.target_group_id;
		int keepListId = aip.target_group_list_id;
		for (int i = 0; i < m_param.action_num; i++) {
			ACTION_LIST_E actId = (ACTION_LIST_E)m_param.action_id[i];
			ACTION_DATA data = btl_act.bactGetActionData(actId);
			if (data == null) continue;
			if (reserve != (data.priority > dq_monster_ai.ACTION_PRIORITY_NORMAL)) continue;
			// the AI file's record of the action: its kind (item, spell, skill), whether it spends MP, the
			// second check's intelligence (0: none), its demerit and its least score; unlisted: the action table's
			CPlayerAIAction rec = GetAIAction(actId);
			sbyte kind = (rec != null) ? rec.action_type : data.actionType;
			if ((rec == null || rec.UseMP != 0) && pCharInfo.CheckUseActionMP(data) == 0) continue;
			if (aip.playerAIType == PLAYER_AI_TYPE.NOSPELL && kind == ACTION_LIST_E_TYPE_NUM.MAGIC) continue;
			DQ_AI_THINK_PARAM think = new DQ_AI_THINK_PARAM();
			bool check = rec != null && rec.second_check != 0;
			if (check) {
				// the targets that the action's second check leaves marked, as the monster AI narrows its own
				aip.p_action_data = data;
				aip.direction = data.direction;
				aip.range = data.range;
				think.fail_second_check = !dq_battle.monsterAI.SecondCheck(pCharInfo, (INTELLIGENCE)rec.second_check);
				if (think.fail_second_check) continue;
			}
			ACTION_CHAR_LIST node = m_head;
			while (node.nextQueue) {
				node = node.nextQueue;
				if (node.priorityQueue == ACTION_PRIORITY.END) break;
				if (!node.alive || node.killRequest || node.pCharInfo == null || (check && !node.mark)) continue;
				float score = Score(pCharInfo, data, node.pCharInfo) - ((rec != null) ? rec.demerit : 0);
				if (score <= 0.0f || score <= think.score) continue;
				think.action_id = actId;
				think.target_group_id = node.pCharInfo.group_id;
				think.target_group_list_id = node.pCharInfo.group_list_id;
				think.scene_id = node.pCharInfo.scene_id;
				think.pTarCharInfo = node;
				think.score = score;
				think.use_item_id = m_param.use_item_no[i];
				think.use_have_item_id = m_param.use_have_item_no[i];
				think.heal_dying_chara = data.effectType == ACTION_EFFECT_E.KAIFUKU && node.pCharInfo.GetHp() * 4 < dq_monster_ai._g_getMaxHP(node.pCharInfo);
			}
			if (think.score >= ((rec != null) ? rec.AllowScore : 0) && think > best) best = think;
		}
		aip.p_action_data = keepData;
		aip.direction = keepDir;
		aip.range = keepRange;
		aip.target_group_id = keepGroup;
		aip.target_group_list_id = keepListId;
		return best;
	}

	// the action's record in the player AI file (null when not listed)
	private CPlayerAIAction GetAIAction(ACTION_LIST_E actId)
	{
		if (m_aiFile == null || m_aiFile.file == null) return null;
		for (int i = 0; i < m_aiFile.file.action_num; i++) {
			CPlayerAIAction action = m_aiFile.file.GetPlayerAIAction(i);
			if (action.ID == (short)actId) return action;
		}
		return null;
	}

	// damage on an enemy, recovery on a hurt ally, weighed by tactics; 0: not a target
	private float Score(BTL_CHARA_INFO own, ACTION_DATA data, BTL_CHARA_INFO target)
	{
		bool enemy = own.IsSide() != target.IsSide();
		int hp = target.GetHp();
		int hpMax = dq_monster_ai._g_getMaxHP(target);
		if (hp <= 0 || hpMax <= 0) return 0.0f;
		PLAYER_AI_TYPE tactics = own.ai_params.playerAIType;
		switch (data.effectType) {
		case ACTION_EFFECT_E.DAMAGE:
			{
				if (!enemy || data.direction != TARGET_DIR.ENEMY) return 0.0f;
				int dmg = (data.actionType == ACTION_LIST_E_TYPE_NUM.MAGIC) ? data.general_parameter[0]
					: dq_monster_ai._g_getCurrentPower(own) / 2 - dq_monster_ai._g_getCurrentDefence(target) / 4;
				if (dmg <= 0) return 0.0f;
				float score = 100.0f * System.Math.Min(dmg, hp) / hpMax;
				if (tactics == PLAYER_AI_TYPE.GANGAN) score *= 1.5f;
				if (tactics == PLAYER_AI_TYPE.LIFE) score *= 0.5f;
				return score;
			}
		case ACTION_EFFECT_E.KAIFUKU:
			{
				if (enemy || data.direction == TARGET_DIR.ENEMY) return 0.0f;
				float score = 100.0f * (hpMax - hp) / hpMax;
				if (tactics == PLAYER_AI_TYPE.LIFE) score *= 2.0f;
				return score;
			}
		}
		return 0.0f;
	}
}
