// The party members' tactics AI: each action the member can take (aiParam) is scored on every
// character it could aim at in the turn list, by the member's tactics, and the best one is taken.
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
		for (int i = 0; i < m_param.action_num; i++) {
			ACTION_LIST_E actId = (ACTION_LIST_E)m_param.action_id[i];
			ACTION_DATA data = btl_act.bactGetActionData(actId);
			if (data == null) continue;
			if (reserve != (data.priority > dq_monster_ai.ACTION_PRIORITY_NORMAL)) continue;
			if (data.usedMP > dq_monster_ai._g_getCurrentMP(pCharInfo)) continue;
			if (pCharInfo.ai_params.playerAIType == PLAYER_AI_TYPE.NOSPELL && data.actionType == ACTION_LIST_E_TYPE_NUM.MAGIC) continue;
			int allow = GetAllowScore(actId);
			ACTION_CHAR_LIST node = m_head;
			while (node.nextQueue) {
				node = node.nextQueue;
				if (node.priorityQueue == ACTION_PRIORITY.END) break;
				if (!node.alive || node.killRequest || node.pCharInfo == null) continue;
				float score = Score(pCharInfo, data, node.pCharInfo);
				if (score <= 0.0f || score < allow || score <= best.score) continue;
				best.action_id = actId;
				best.target_group_id = node.pCharInfo.group_id;
				best.target_group_list_id = node.pCharInfo.group_list_id;
				best.scene_id = node.pCharInfo.scene_id;
				best.pTarCharInfo = node;
				best.score = score;
				best.use_item_id = m_param.use_item_no[i];
				best.use_have_item_id = m_param.use_have_item_no[i];
				best.heal_dying_chara = data.effectType == ACTION_EFFECT_E.KAIFUKU && node.pCharInfo.GetHp() * 4 < dq_monster_ai._g_getMaxHP(node.pCharInfo);
			}
		}
		return best;
	}

	// the action's least score in the player AI file (0 when not listed)
	private int GetAllowScore(ACTION_LIST_E actId)
	{
		if (m_aiFile == null || m_aiFile.file == null) return 0;
		for (int i = 0; i < m_aiFile.file.action_num; i++) {
			CPlayerAIAction action = m_aiFile.file.GetPlayerAIAction(i);
			if (action.ID == (short)actId) return action.AllowScore;
		}
		return 0;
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
