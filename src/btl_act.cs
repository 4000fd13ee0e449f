/// <summary>
/// Static helpers for battle actions. Most forward to the monster AI tables or to monster
/// parameters by unit id. Others classify action ids and turn effect types into status masks or
/// stat deltas. The remaining helpers read packed 2-bit spell resistances and load the action,
/// weapon and armor effect files into a memory stack. s_EffStack and s_LoadFile hold the effect
/// buffer shared with later lookups. When a caller supplies its own stack, the used region of that
/// stack is recorded in s_EffStack; otherwise s_EffStack itself is cleared and used as scratch
/// space.
/// </summary>
public static class btl_act {
	public static bool s_LoadFile;
	public static mgCStack s_EffStack;
	static btl_act() {
		s_LoadFile = false;
		s_EffStack = new mgCStack();
	}
	public static void Log(string str, bool warning = false) {
		if (DebugDefs.BATTLE_ACTSPT_LOG_OUT) {
			if (warning) {
				BattleDebug.LogWarning(str);
			} else {
				BattleDebug.Log(str);
			}
		}
	}
	public static ACTION_DATA bactGetActionData(ACTION_LIST_E idx) {
		return dq_battle.monsterAI.getActionDataPtr(idx);
	}
	public static ACTION_DAMAGE bactGetActionDamage(ACTION_DAMAGE_E dmg_type) {
		return dq_battle.monsterAI.getDamageDataPtr(dmg_type);
	}
	public static BTL_MONSTER_PARAM bactGetMonsterParam(int unit_id) {
		return dq_battle_data.btlMonsterParam.GetMonsterParam(unit_id);
	}
	public static ACTION_TABLE bactGetActionTable() {
		return dq_battle.monsterAI.getActionTablePtr()[0];
	}
	public static BATTLE_TABLE bactGetBattleTable() {
		return dq_battle.monsterAI.getBattleTablePtr();
	}
	public static bool bactIsEscapeAction(ACTION_LIST_E act_id) {
		switch (act_id) {
			case ACTION_LIST_E.NIGERU:
			case ACTION_LIST_E.CALL_NIGERU:
			case ACTION_LIST_E.RUNAWAY_M:
			case ACTION_LIST_E.KONRAN_NIGEDASU:
				return true;
			default:
				break;
		}
		return false;
	}
	public static bool bactIsZibakuAction(ACTION_LIST_E act_id) {
		switch (act_id) {
			case ACTION_LIST_E.MEGANTE:
			case ACTION_LIST_E.MEGAZARU:
			case ACTION_LIST_E.MEGAZARU_DANCE:
			case ACTION_LIST_E.SYOU_BAKUHATSU:
			case ACTION_LIST_E.MEGANTE_M:
				return true;
			default:
				break;
		}
		return false;
	}
	/// <summary>
	/// Both arguments are range-checked before indexing the 2D table. type must be below 16 (the
	/// uint cast also rejects negatives) and spell_def must be 0..3; anything else returns 0.
	/// </summary>
	public static float bactGetSpellProbRate(MAGIC_TYPE type, int spell_def) {
		if ((uint)type >= 16U) {
			return 0f;
		}
		if (spell_def < 0 || spell_def >= 4) {
			return 0f;
		}
		ACTION_TABLE action_tbl;
		action_tbl = bactGetActionTable();
		return action_tbl.aSpellEffective[(int)type, spell_def];
	}
	/// <summary>
	/// Tests bit number magic_sort of the mask; for example, magic_sort 3 tests 8.
	/// </summary>
	public static bool bactCheckMagicSortBit(MAGIC_SORT magic_sort, uint bit) {
		if ((bit & 1 << (int)magic_sort) != 0) {
			return true;
		}
		return false;
	}
	public static int bactGetChangeStatusID(ACTION_EFFECT_E effect_type) {
		return btl_playdata._get_chng_state_effecttype(effect_type);
	}
	/// <summary>
	/// Returns a fixed mask per cure effect and 0 for any other effect. The combined case equals
	/// the union of the two single cases (8 | 16 = 24).
	/// </summary>
	public static long bactGetStatusOffFlag(ACTION_EFFECT_E effect_type) {
		long flags = 0;
		switch (effect_type) {
			case ACTION_EFFECT_E.DOKU_KAIJYO:
				flags = 6291456L;
				break;
			case ACTION_EFFECT_E.MAHI_KAIJYO:
				flags = 8L;
				break;
			case ACTION_EFFECT_E.NEMURI_KAIJYO:
				flags = 16L;
				break;
			case ACTION_EFFECT_E.MAHI_NEMURI_KAIJYO:
				flags = 24L;
				break;
			case ACTION_EFFECT_E.KONRAN_KAIJO:
				flags = 262144L;
				break;
			case ACTION_EFFECT_E.ITETSUKU_HADOU:
				flags = 69215690308L;
				break;
		}
		return flags;
	}
	/// <summary>
	/// Each listed effect moves exactly one stat by +1 or -1. The result is true only when
	/// something changed, so other effects return false with both outputs at 0.
	/// </summary>
	public static bool bactChangeStatusParam(ACTION_EFFECT_E effect_type, out int chg_def, out int chg_agi) {
		chg_def = (chg_agi = 0);
		switch (effect_type) {
			case ACTION_EFFECT_E.DEFENCE_UP:
				chg_def = 1;
				break;
			case ACTION_EFFECT_E.DEFENCE_DOWN:
				chg_def = -1;
				break;
			case ACTION_EFFECT_E.AGILITY_UP:
				chg_agi = 1;
				break;
			case ACTION_EFFECT_E.AGILITY_DOWN:
				chg_agi = -1;
				break;
		}
		return (chg_def != 0 || chg_agi != 0);
	}
	/// <summary>
	/// If any slot with a positive item id has probability 0, the method sets rate_0p and returns 0
	/// without rolling. A missing monster returns 0 with rate_0p left false.
	/// </summary>
	public static int bactJudgeDropItem(int unit_id, int adjust_rate, out bool rate_0p) {
		rate_0p = false;
		BTL_MONSTER_PARAM mparam;
		mparam = bactGetMonsterParam(unit_id);
		if (mparam == null) {
			return 0;
		}
		for (int i = 0; i < 2; i++) {
			int item_id;
			item_id = mparam.aItem[ i];
			if (item_id <= 0) {
				continue;
			}
			int prob;
			prob = mparam.aItemProbability[ i];
			if (prob == 0) {
				rate_0p = true;
				return 0;
			}
		}
		return dq_battle.monsterAI.JudgeDropItem(unit_id, adjust_rate, 0);
	}
	/// <summary>
	/// Each byte packs four 2-bit values with the first in the high bits. For sort 5: idx = 1 and
	/// bit = (3 - 1) * 2 = 4, so the value is bits 4-5 of table[1].
	/// </summary>
	public static byte getSpelldef(byte[] table, int sort) {
		byte def = 0;
		int idx = sort >> 2;
		int bit = (3 - (sort & 3)) * 2;
		def = (byte)(table[idx] >> bit & 3);
		return def;
	}
	/// <summary>
	/// Each file is parsed only if it loads. The directory is reset to null after all three so
	/// later loads are not affected.
	/// </summary>
	public static void LoadActionEffectData(BytePtr readbuff, mgCStack stack) {
		dq_action_effect.g_InitBtlActionEffect();
		bool is_stack_null;
		is_stack_null = false;
		if (stack == null) {
			is_stack_null = true;
		}
		if (is_stack_null) {
			stack = s_EffStack;
			stack.Clear();
		}
		@file.ChangeDir("bin_ext/");
		BytePtr bot;
		// Marks the stack top before parsing, so used_size covers everything the three parsers
		// allocated plus the 0x400 reserve.
		bot = stack.GetAddress();
		int filesize;
		if (@file.LoadFileLocal("actinfo_2.txt", ref readbuff, out filesize)) {
			dq_action_effect.g_LoadBtlActionEffectFile(readbuff, filesize, stack);
		}
		if (@file.LoadFileLocal("wepinfo.txt", ref readbuff, out filesize)) {
			dq_action_effect.g_LoadBtlWeaponEffectFile(readbuff, filesize, stack);
		}
		if (@file.LoadFileLocal("arminfo.txt", ref readbuff, out filesize)) {
			dq_action_effect.g_LoadBtlArmorEffectFile(readbuff, filesize, stack);
		}
		@file.ChangeDir(null);
		// With the scratch stack, the parsed data is not recorded and s_LoadFile stays unchanged.
		if (is_stack_null) {
			return;
		}
		stack.Alloc(0x400);
		int used_size = stack.GetAddress().pos - bot.pos;
		s_EffStack.SetBuffer(bot, used_size);
		s_LoadFile = true;
	}
}
