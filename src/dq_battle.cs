// The battle's shared state: the chara manager, main info, monster AI, message, result and encounter, and the battle data loaders.
public static class dq_battle
{
	//-------------------------------------------
	// the battle's result: defeated monsters and what they leave
	public class CBattleResult : CppClass
	{
		private CHK_BTLROUND_INFO	m_result = new CHK_BTLROUND_INFO();
		private int					m_defeated;
		private int[]				m_tame_hit = new int[8];
		private int					m_steal_num;

		public void Clear()
		{
			m_result = new CHK_BTLROUND_INFO();
			m_defeated = 0;
			m_tame_hit = new int[8];
			m_steal_num = 0;
		}

		// a monster died: count it by its unit id, and add its exp and gold (one that fled only counts)
		public void Add(BTL_CHARA_INFO info, ACTION_LIST_E cause_action_id, BTL_CHARA_INFO caused_by)
		{
			m_defeated++;
			if (info.extinction) {
				return;
			}
			int i = 0;
			for (; i < m_result.defeat_unit_id.Length; i++) {
				if (m_result.defeat_unit_num[i] == 0 || m_result.defeat_unit_id[i] == info.unit_id) {
					break;
				}
			}
			if (i < m_result.defeat_unit_id.Length) {
				if (m_result.defeat_unit_num[i] == 0) {
					m_result.defeat_unit_types++;
				}
				m_result.defeat_unit_id[i] = info.unit_id;
				m_result.defeat_unit_num[i]++;
			}
			m_result.exp += info.sts_param.exp;
			m_result.gold += info.sts_param.gold;
		}

		// the highest tension a hit was made with, by party slot
		public void UpdateTameHit(BTL_CHARA_INFO info, int idx, int tame)
		{
			if (m_tame_hit[idx] < tame) {
				m_tame_hit[idx] = tame;
			}
		}

		// a stolen item: kept in the result's item list, given with the drops when the battle ends
		public void UpdateStealItem(BTL_CHARA_INFO info)
		{
			m_steal_num++;
			if (m_result.item_cnt < m_result.item.Length) {	// the list holds four, as for the drops
				m_result.item[m_result.item_cnt++] = btl_act.bactGetMonsterParam(info.unit_id).aItem[0];
			}
		}

		public int GetDefeatedCount()
		{
			return m_defeated;
		}

		public CHK_BTLROUND_INFO GetResult()
		{
			return m_result;
		}
	}

	//-------------------------------------------
	// on/off of the high tension aura, by scene id
	public class CShtAuraEffectMan : CppClass
	{
		private bool[]	m_enable = new bool[256];

		public void SetEnable(int scene_id, bool flag)
		{
			m_enable[scene_id] = flag;
		}

		public bool IsEnable(int scene_id)
		{
			return m_enable[scene_id];
		}
	}

	public static CBattleCharaMan	btlChrMan			= new CBattleCharaMan();
	public static DQ_BATTLE_INFO	btlMainInfo			= new DQ_BATTLE_INFO();
	public static CMonsterAI		monsterAI			= new CMonsterAI();
	public static CBtlMessage		BtlMess;
	public static CBattleResult		BtlResult			= new CBattleResult();
	public static CShtAuraEffectMan	ShtAuraEffectMan	= new CShtAuraEffectMan();
	public static CMonsSpelColorInfo	MonsSpelColor		= new CMonsSpelColorInfo();	// the monsters' spell colours, read with the battle data

	public static CEncountMonsters EncountMonsters
	{
		get { return CEncountMonsters.getClassPtr(); }
	}

	// ordered encounter (event or scout): -1 and a list gives the monsters to meet
	private static int						OrderEncountNo = -1;
	private static ENCOUNT_MONSTER_LIST		OrderEncountList;

	// the battle data of each party chara's extra motions and blades
	private static FileBytePtr[]	ExtMotion	= new FileBytePtr[4];
	private static FileBytePtr[]	BladeData	= new FileBytePtr[4];

	private const string BT_COMMON_FILENAME = "bt_common";

	public static string GetBtCommonFilename()
	{
		return BT_COMMON_FILENAME;
	}

	public static void SetOrderEncount(int no, ENCOUNT_MONSTER_LIST list)
	{
		OrderEncountNo = no;
		OrderEncountList = list;
	}

	// the encounter's roster: the party's members in their order (unit 1000 + chara id, scene id the chara id,
	// HP and MP from the save data), then the monsters of the ordered list (the scout's; the debug order's), else
	// the groups of the encounter's tile: one picked by the appear rates (a multi group, a single one or a special
	// party's singles), after a single one a second or third single group by the tile's rates, each group's
	// monsters in its places; the monsters are put in the scene, and the monster AI begins the battle with the
	// encounter's first strike and the tile's level
	public static void SetupBattleChara()
	{
		btlChrMan.Initialize();
		btl_monsterteam.Initialize();
		CUserData ud = dq_main.SaveData.UserData;
		for (int order = 0; order < 4; order++) {
			int id = ud.GetPartyOrder(order);
			if (!ud.CheckCharaNowParty(id)) {
				continue;
			}
			BTL_CHARA_INFO c = btlChrMan.GetFreeCharaInfo();
			c.unit_id = c.first_unit_id = c.begin_unit_id = 1000 + id;
			c.scene_id = (short)id;
			c.group_id = GROUP_ID.HEROES;
			c.group_list_id = (short)order;
			c.sts_param.level = (byte)ud.GetLevel(id, 0);
			c.sts_param.hp[1] = ud.GetHp(id, GETUSER_PARAM.GETUSER_PARAM_NOW);
			c.sts_param.mp[1] = (short)ud.GetMp(id, GETUSER_PARAM.GETUSER_PARAM_NOW);
			c.alive = 0 < c.sts_param.hp[1];
			c.ResetStatus(true);
		}
		ENCOUNT_MONSTER_LIST list = OrderEncountList;
		if (dq_battle_cond.btlConditionMan.BattleLoadInMyParty()) {
			btl_monsterteam.EnterTeam(dq_battle_cond.btlConditionMan.GetBattleLoadTeamID(), GROUP_ID.MONSTERS1);	// the road's match: the party's own team
			list = new ENCOUNT_MONSTER_LIST();
		} else if (dq_battle_cond.btlConditionMan.BattleLoadInMyTeam()) {
			btl_monsterteam.EnterTeam(dq_battle_cond.btlConditionMan.GetBattleLoadTeamID(), GROUP_ID.NPC);	// a rank's fight: the team fights for the party
		}
		if (list == null) {
			list = new ENCOUNT_MONSTER_LIST();
			if (btl_cmn.GetEncountType() == btl_cmn.ENCOUNT_TYPE.DEBUG) {
				BattleDebug.SettingBattleMonster(list);
			} else {
				EncountMonsters.CreateGroups(btl_cmn.GetEncountTileNo());
				ENCOUNT_TILE tile = EncountMonsters.TileInfo();
				int mode = CEncountGroup.RETRIEVE_MULTI | CEncountGroup.RETRIEVE_SINGLE | CEncountGroup.RETRIEVE_SPECIAL;
				for (int g = 0, groups = 1; g < groups; g++, mode = CEncountGroup.RETRIEVE_SINGLE) {
					int roll = 0;
					for (CEncountGroup p = CEncountGroup.first(); p != null; p = p.next()) {
						roll += (p.getGroupCount() == 0) ? p.getAppearRate(mode) : 0;
					}
					roll = (0 < roll) ? Conversion.rand() % roll : -1;
					for (CEncountGroup p = CEncountGroup.first(); p != null && 0 <= roll; p = p.next()) {
						if (p.getGroupCount() == 0 && (roll -= p.getAppearRate(mode)) < 0 && p.appear() == CEncountGroup.RETRIEVE_SINGLE && g == 0) {
							int r = Conversion.rand() % 100;
							groups = (r < tile.threeGroupRate) ? 3 : (r < tile.threeGroupRate + tile.twoGroupRate) ? 2 : 1;
						}
					}
				}
				for (CEncountGroup p = CEncountGroup.first(); p != null && list.groupCount < list.info.Length; p = p.next()) {
					if (0 < p.getGroupCount()) {
						list.info[list.groupCount].monsterID = p.getMonsterID();
						list.info[list.groupCount++].monsterCount = p.getMonsterCount();
					}
				}
			}
		}
		for (int g = 0; g < list.groupCount; g++) {
			for (int n = 0; n < list.info[g].monsterCount; n++) {
				btlChrMan.MakeCharaInfoForMonster(list.info[g].monsterID, GROUP_ID.MONSTERS1 + g, n);
			}
		}
		btlChrMan.AdjustForBeginBattle();
		btl_putmons.btlPutMons.PutMonsters(mloop.GetMainScene());
		// the battle begins for the monster AI with the encounter's first strike (the party's or the monsters')
		monsterAI.beginBattle(btl_cmn.GetFirstAttack(), EncountMonsters.GetEncLevel());
	}

	// monster parameters are used as they are written
	public static int AdjustMonsterParam(int param)
	{
		return param;
	}

	//-------------------------------------------
	// load the battle data: monsters, the encounters, their actions and AI (the party's tactics' AI file too), the battle item table, the spell colours (null: release it)
	public static void LoadBattleDataFile(FileBytePtr read_buff)
	{
		if (!read_buff) {
			dq_battle_data.btlMonsterID.Release();
			dq_battle_data.btlActParam.Release();
			return;
		}
		int size;
		if (@file.LoadFileLocal("btl_monster_data.bin", ref read_buff, out size)) {
			dq_battle_data.btlMonsterID.Load((BytePtr)read_buff);
		}
		if (@file.LoadFileLocal("btl_action_param.bin", ref read_buff, out size)) {
			dq_battle_data.btlActParam.Load((BytePtr)read_buff);
		}
		EncountMonsters.Load(read_buff);
		dq_battle_data.btlMonsterParam.Load((BytePtr)read_buff);
		monsterAI.Load((BytePtr)read_buff, dq_battle_data.btlMonsterParam);
		playerai_data.LoadAIFile(read_buff, null);
		btlitemdata.LoadBtlItemFileBin(read_buff);
		MonsSpelColor.Load(read_buff);
	}

	//-------------------------------------------
	// a frame of the decided round: the chara whose turn the monster AI hands out plays its action, and its
	// results become the playback (VisCom), played at once; its last action done, the turn goes on to the next. False: the round is over
	public static VIS_COMMAND VisCom = new VIS_COMMAND();

	public static bool StepRound()
	{
		BTL_CHARA_INFO c = monsterAI.getActionCharacter();
		if (c == null) {
			// the round's end, for each chara of its turn order: the statuses that last a round end
			// (checkStatusRecovery_forRoundEnd2), and poison takes a sixteenth of its bearer's HP max (the deadly
			// poison an eighth), at least 1; a bearer it brings to 0 HP dies
			monsterAI.rewindActionChara();
			BTL_TARGET_INFO tgt = new BTL_TARGET_INFO();
			for (BTL_CHARA_INFO r = monsterAI.nextActionChara(); r != null; r = monsterAI.nextActionChara()) {
				monsterAI.checkStatusRecovery_forRoundEnd2();
				int div = r.CheckState(ai_param.BTL_STATUS_POISON_HIGH) ? 8 : r.CheckState(ai_param.BTL_STATUS_POISON) ? 16 : 0;
				if (0 < div && 0 < r.GetHp()) {
					int add = 0;
					tgt.SetCharaInfo(r);
					tgt.AddHp(-System.Math.Max(1, r.GetHpMax() / div), ref add);
					if (r.GetHp() <= 0) {
						tgt.Die(ACTION_LIST_E.NULL, null);
					}
				}
			}
			monsterAI.purge_round_info();	// a first strike holds for the first round only
			return false;
		}
		VisCom = new VIS_COMMAND();
		btl_viscom.CreateVisCommand(VisCom, PlayAction(c, null), new CREATE_VIS_INFO(), null);
		// its playback: each visual command in turn (the main loop's vis_com_obj), each of its targets struck
		while ((btlMainInfo.vis_com_obj = VisCom.GetVISInfo()) != null) {
			for (int t = 0; t < btlMainInfo.vis_com_obj.target_idnum; t++) {
				btl_playseqfunc.Impact(mloop.GetMainScene(), btlMainInfo.vis_com_obj.act_scene_id, btlMainInfo.vis_com_obj.target_info[t], false);
			}
		}
		dq_main.WriteBackPartyHpMp();	// the status tabs read the save's HP and MP
		if (c.ai_params.action_count >= c.ai_params.action_count_max) {
			monsterAI.checkStatusRecovery_forTurnEnd();	// the statuses that wear off at the end of its turn
			monsterAI.nextActionChara();
		}
		return true;
	}

	//-------------------------------------------
	// a turn of the round: the acting chara's action, applied through BTL_TARGET_INFO and recorded, a result a
	// target, for btl_viscom.CreateVisCommand. The party's flight, the monster team's call and back and a call of the same kind work on the actor's
	// side; one aimed at the actor (ME) or a charge on the actor; any other on each living chara of its target (one for a single range, else its group):
	// DAMAGE takes power / 2 - defence / 4 HP (a blow as the monster AI reckons it, by dq_calc_damage's rules: a
	// weapon's miss, a dodge, the tension (spent by the blow), less on each further target, half on a guarding one; a target it brings to 0 HP dies, a death
	// result follows), KAIFUKU gives general_parameter[0] HP, MP_SUB / MP_ADD take / give it in
	// MP, TAMEKEI raises the tension by it; FUKKATSU revives a fallen one with general_parameter[0] % of its HP,
	// STEAL takes a monster's first item (once), PARAMETER_HENKA (seeds) raises the seed's parameter by it; an
	// effect whose record names a status puts that status on, where the spell takes effect (one for the round, as the guard, the
	// round's decision put on: CMonsterAI.adjustActionStatus); any other effect is recorded as ETC
	public static brsCActionResult PlayAction(BTL_CHARA_INFO actor, mgCStack stack)
	{
		brsCActionResult rslt = new brsCActionResult();
		BTL_AI_PARAM ai = actor.ai_params;
		ACTION_DATA data = ai.p_action_data;
		var targets = new System.Collections.Generic.List<BTL_CHARA_INFO>();
		BTL_TARGET_INFO tgt = new BTL_TARGET_INFO();
		// the action's MP is spent; an item used goes from its holder's items
		actor.sts_param.mp[1] -= (short)actor.GetUseMp(data.usedMP);
		if (0 < actor.sts_param.use_item_no) {
			dq_main.SaveData.UserData.DeleteItem(actor.sts_param.use_item_who, actor.sts_param.use_item_no, 1);
		}
		// a chara its status stops (asleep, paralysed; waking up takes the turn too: the end status that
		// getActionCharacter found) does nothing this turn
		if (ai.action_id == ACTION_LIST_E.NULL && ai.end_status != BTL_END_STAT.NONE) {
			brsCAction act = NewActionResult(rslt, actor, actor, 1, 0);
			act.InitData(brsACTION_TYPE.brsACT_NOACTION, stack);
			act.GetNoActionResult().SetNoActionCause(ai.end_status);
			SetTargetInfo(act.GetAfterInfo(), actor);
			return rslt;
		}
		// the party's flight, its check passed when the round was decided (else the actor ends RUNAWAY_NG): the
		// actor's whole side escapes, and the round's result is ESCAPE; a monster scared off by the party's
		// intimidation (RUNAWAY_M) escapes alone
		bool scared = ai.action_id == ACTION_LIST_E.RUNAWAY_M;
		if (scared || ai.action_id == ACTION_LIST_E.RUNAWAY_P && ai.end_status != BTL_END_STAT.RUNAWAY_NG) {
			foreach (BTL_CHARA_INFO c in btlChrMan.GetCharaInfoPtr()) {
				if ((scared ? c == actor : c.IsSide() == actor.IsSide()) && btlChrMan.IsValidCharaInfo(c)) {
					targets.Add(c);
				}
			}
			for (int i = 0; i < targets.Count; i++) {
				brsCAction act = NewActionResult(rslt, actor, targets[i], targets.Count, i);
				act.InitData(brsACTION_TYPE.brsACT_ESCAPE, stack);
				tgt.SetCharaInfo(targets[i]);
				tgt.Escape(ai.action_id, null);
				SetTargetInfo(act.GetAfterInfo(), targets[i]);
			}
			if (!scared) {
				BtlResult.GetResult().result = BTL_ROUND_RESULT.ESCAPE;
			}
			return rslt;
		}
		// the monster team's call: the called team's living members (the save's, by monster id) join the party's
		// side as its NPC group, their unique ids kept as the called team's (MONSTER_EX units); from the next round
		// they fight and the party stands by (CBattleCharaMan.AdjustForBeginRound). Sent back, they leave the battle
		if (ai.action_id == ACTION_LIST_E.TEAM_CALL || ai.action_id == ACTION_LIST_E.TEAM_BACK) {
			bool call = ai.action_id == ACTION_LIST_E.TEAM_CALL;
			int team = battle_cmd.DQCmdBattleMan.NowCallTeam();
			if (call) {
				btl_monsterteam.EnterTeam(team, GROUP_ID.NPC);
			}
			foreach (BTL_CHARA_INFO c in btlChrMan.GetCharaInfoPtr()) {
				if (c.group_id == GROUP_ID.NPC && c.GetUnitCategory() == UNIT_CATEGORY.MONSTER_EX && btlChrMan.IsValidCharaInfo(c)) {
					targets.Add(c);
				}
			}
			for (int i = 0; i < targets.Count; i++) {
				brsCAction act = NewActionResult(rslt, actor, targets[i], targets.Count, i);
				act.InitData(brsACTION_TYPE.brsACT_ETC, stack);
				if (!call) {
					btl_monsterteam.SaveMonsterTeamMemberInfo(targets[i], true);
				}
				SetTargetInfo(act.GetAfterInfo(), targets[i]);
			}
			call = call && 0 < targets.Count;		// called only when someone came
			if (call) {
				battle_cmd.DQCmdBattleMan.CallTeam(team);
			}
			battle_cmd.DQCmdBattleMan.now_monsteam_called = call;
			return rslt;
		}
		// a call of the same kind (family): general_parameter[0] more of the actor's kind join its group, as room
		// allows, and take their turns in the round
		if (data.effectType == ACTION_EFFECT_E.DOUSHU_NAKAMA_YOBI) {
			brsCAction act = NewActionResult(rslt, actor, actor, 1, 0);
			act.InitData(brsACTION_TYPE.brsACT_CALL_FAMILY, stack);
			CALL_UNIT_INFO info = new CALL_UNIT_INFO(actor.unit_id, actor.group_id, data.general_parameter[0], false, false, 0, new BTL_CHARA_INFO[8]);
			tgt.SetCharaInfo(actor);
			act.GetCallFamilyResult().SetCallResult(tgt.CallFamily(ai.action_id, info) && 0 < info.result_num, info);
			btl_putmons.btlPutMons.PutMonsters(mloop.GetMainScene());	// the called ones' characters
			SetTargetInfo(act.GetAfterInfo(), actor);
			return rslt;
		}
		// an action aimed at the actor (its direction ME) or a charge acts on the actor, whatever target the round gave it
		bool self = data.direction == TARGET_DIR.ME || data.effectType == ACTION_EFFECT_E.TAMEKEI;
		foreach (BTL_CHARA_INFO c in btlChrMan.GetCharaInfoPtr()) {
			if (self ? c == actor : c.group_id == ai.target_group_id && btlChrMan.IsValidCharaInfo(c) && (0 < c.GetHp() || data.effectType == ACTION_EFFECT_E.FUKKATSU)
			 && (ai.range != TARGET_RANGE.ONE || c.group_list_id == ai.target_group_list_id)) {
				targets.Add(c);
			}
		}
		for (int i = 0; i < targets.Count; i++) {
			BTL_CHARA_INFO c = targets[i];
			brsCAction act = NewActionResult(rslt, actor, c, targets.Count, i);
			tgt.SetCharaInfo(c);
			int add = 0;
			switch (data.effectType) {
			case ACTION_EFFECT_E.DAMAGE:
				// a miss of the actor's weapon or the target's dodge: no blow; else the blow by the actor's
				// tension, on a group or all less for each target after the first
				act.InitData(brsACTION_TYPE.brsACT_DAMAGE, stack);
				if (!dq_calc_damage.g_isMissItem(actor) && !dq_calc_damage.g_isSuccessStepOut(actor, c, monsterAI.getBattleTablePtr())) {
					float rate = dq_calc_damage.get_TamePowerRate(actor.IsSide(), dq_monster_ai._g_getTameLevel(actor)) * ((ai.range == TARGET_RANGE.ONE) ? 1f : dq_calc_damage.get_MutiBActionDamageRate(i));
					rate *= c.CheckState(ai_param.BTL_STATUS_GUARD) ? 0.5f : 1f;
					tgt.AddHp(-(int)(System.Math.Max(0, dq_monster_ai._g_getCurrentPower(actor) / 2 - tgt.GetNowDefensePts() / 4) * rate), ref add);
				}
				break;
			case ACTION_EFFECT_E.KAIFUKU:
				act.InitData(brsACTION_TYPE.brsACT_HEAL, stack);
				tgt.AddHp(data.general_parameter[0], ref add);
				break;
			case ACTION_EFFECT_E.MP_SUB:
				act.InitData(brsACTION_TYPE.brsACT_MP_DMG, stack);
				tgt.AddMp(-data.general_parameter[0], ref add);
				break;
			case ACTION_EFFECT_E.MP_ADD:
				act.InitData(brsACTION_TYPE.brsACT_MP_HEAL, stack);
				tgt.AddMp(data.general_parameter[0], ref add);
				break;
			case ACTION_EFFECT_E.TAMEKEI:
				act.InitData(brsACTION_TYPE.brsACT_TAME, stack);
				tgt.AddTame(data.general_parameter[0], ref add);
				act.GetTameResult().SetTameResult(add == 0, tgt.GetTensionVolume());
				break;
			case ACTION_EFFECT_E.FUKKATSU:
				act.InitData(brsACTION_TYPE.brsACT_REVIVAL, stack);
				bool was_alive = 0 < c.GetHp();
				if (!was_alive) {
					tgt.Revive(data.general_parameter[0] / 100f);
				}
				act.GetRevivalResult().SetRevivalResult(!was_alive, was_alive);
				break;
			case ACTION_EFFECT_E.STEAL:
				act.InitData(brsACTION_TYPE.brsACT_STEAL, stack);
				BTL_MONSTER_PARAM mp = btl_act.bactGetMonsterParam(c.unit_id);
				int item = (mp == null || tgt.AlreadyStealItem()) ? 0 : mp.aItem[0];
				if (0 < item) {
					tgt.StealItem();
				}
				act.GetStealResult().SetStealResult(0 < item, 0, item);
				break;
			case ACTION_EFFECT_E.PARAMETER_HENKA:
				act.InitData(brsACTION_TYPE.brsACT_PARAM_UP, stack);
				int up = data.general_parameter[0];
				switch (ai.action_id) {
				case ACTION_LIST_E.SEED_POWER:		tgt.ParamUpStrength(ref up);	act.GetParamUpResult().SetParamUp(up, 0, 0, 0, 0, 0);	break;
				case ACTION_LIST_E.SEED_SPEED:		tgt.ParamUpAgility(ref up);		act.GetParamUpResult().SetParamUp(0, up, 0, 0, 0, 0);	break;
				case ACTION_LIST_E.SEED_SUTAMINA:	tgt.ParamUpStamina(ref up);		act.GetParamUpResult().SetParamUp(0, 0, up, 0, 0, 0);	break;
				case ACTION_LIST_E.SEED_IQ:			tgt.ParamUpWisdom(ref up);		act.GetParamUpResult().SetParamUp(0, 0, 0, up, 0, 0);	break;
				case ACTION_LIST_E.SEED_HP:			tgt.ParamUpMaxHP(ref up);		act.GetParamUpResult().SetParamUp(0, 0, 0, 0, up, 0);	break;
				case ACTION_LIST_E.SEED_MP:			tgt.ParamUpMaxMP(ref up);		act.GetParamUpResult().SetParamUp(0, 0, 0, 0, 0, up);	break;
				}
				break;
			default:
				// an effect whose record names a status puts it on, as the monster AI's status rules allow
				ACTION_EFFECT eff = monsterAI.getActionEffectDataPtr(data.effectType);
				if (eff == null || eff.action_status_id <= ACTION_STATUS_E.NULL || (data.effect_flags & dq_action_data.EFFECT_FLAGS_ALL_OF_ROUND) != 0) {
					act.InitData(brsACTION_TYPE.brsACT_ETC, stack);
					break;
				}
				act.InitData(brsACTION_TYPE.brsACT_ST_ONOFF, stack);
				long st = 0;
				ACTION_SUBSTATUS_E sub = ACTION_SUBSTATUS_E.NULL;
				bool on = dq_calc_damage.g_isEffectiveSpell(actor, c) && monsterAI.statTurnOn(c, ai.action_id, data.effectType, data.subEffectType, actor, STATUS_EFFECT_TYPE.NORMAL, false, ref st, ref sub);
				act.GetStatusOnOffResult().SetStatusResult(on, dq_monster_ai.g_aStatusFlags[(int)eff.action_status_id].on, 0, data.effectType, data.subEffectType);
				break;
			}
			brsCValue val = (brsCValue)act.GetDamageResult() ?? act.GetHealResult() ?? act.GetMpDamageResult() ?? act.GetMpHealResult() ?? (brsCValue)act.GetTameResult();
			if (val != null) {
				val.SetOriginValue(System.Math.Abs(add));
				val.SetResultValue(System.Math.Abs(add));
			}
			SetTargetInfo(act.GetAfterInfo(), c);
			act.CheckEffective();
			if (data.effectType == ACTION_EFFECT_E.DAMAGE && c.GetHp() <= 0) {
				brsCAction death = NewActionResult(rslt, actor, c, targets.Count, i);
				death.InitData(brsACTION_TYPE.brsACT_DEATH, stack);
				tgt.Die(ai.action_id, null);
				SetTargetInfo(death.GetAfterInfo(), c);
				death.GetAfterInfo().Dead();
				death.CheckEffective();
				if (c.IsSide() == GROUP_ABSID.PLAYER && c.GetUnitCategory() == UNIT_CATEGORY.MONSTER_EX && !btl_monsterteam.IsMonsterTeamEnable()) {
					battle_cmd.DQCmdBattleMan.now_monsteam_called = false;	// the whole team has fallen: the call is over
				}
			}
		}
		// the blow spends the actor's tension that strengthened it
		if (data.effectType == ACTION_EFFECT_E.DAMAGE && 0 < actor.GetTameLevel()) {
			tgt.SetCharaInfo(actor);
			tgt.ResetTameLevel();
		}
		return rslt;
	}

	static brsCAction NewActionResult(brsCActionResult rslt, BTL_CHARA_INFO actor, BTL_CHARA_INFO c, int num, int i)
	{
		brsCAction act = rslt.NewList(rslt.GetNum(), 0);
		act.SetActId_CallNum(actor.ai_params.action_id, 1);
		act.SetInfoID(actor.scene_id, c.scene_id);
		act.SetUnitID(actor.unit_id, c.unit_id);
		act.SetTargetGroupNum(num, i);
		act.SetGroupActNum(1, 0);
		SetTargetInfo(act.GetActorInfo(), actor);
		SetTargetInfo(act.GetBeforeInfo(), c);
		return act;
	}

	// the snapshot of a chara that a result keeps
	static void SetTargetInfo(brsCTargetInfo dst, BTL_CHARA_INFO c)
	{
		dst.SetHP(c.GetHp(), c.sts_param.hp[0]);
		dst.SetMP(c.GetMp(), c.sts_param.mp[0]);
		dst.SetStatus(c.ai_params.status_flag);
		dst.SetTame(c.GetTameLevel());
		dst.SetDefPts(c.sts_param.defence[1]);
		dst.SetAgiPts(c.sts_param.agility[1]);
		dst.SetActionCnt(c.ai_params.action_count, c.ai_params.action_count_max);
	}

	//-------------------------------------------
	// monster names: one a line, in the order of the monster parameters
	public static void LoadMonsterName(BytePtr read_buff, bool set_param, bool ext, string dir)
	{
		LoadMonsterName((FileBytePtr)read_buff, set_param, ext, dir);
	}

	public static void LoadMonsterName(FileBytePtr read_buff, bool set_param, bool ext, string dir)
	{
		int size;
		string fname = (dir ?? "") + "monster_name.txt";
		if (!lang_func.LoadFile2_Lang(fname, ref read_buff, out size)) {
			return;
		}
		byte[] text = new byte[size];
		read_buff.byteptr.GetByteArray(text);
		string[] names = System.Text.Encoding.UTF8.GetString(text).Split('\n');
		if (!set_param) {
			return;
		}
		CMonsterParam param = dq_battle_data.btlMonsterParam;
		for (int i = 0; i < names.Length && i < param.GetMonsterNum(); i++) {
			param.GetArrayData(i).name = names[i].TrimEnd('\r');
		}
	}

	//-------------------------------------------
	// extra battle motions and blade of a party chara
	public static void BuildExtMotion(dqCScene scene, mgCStack stack, int unit_id, FileBytePtr mot, bool f1, bool f2)
	{
		ExtMotion[unit_id] = mot;
	}

	public static void BuildBlade(dqCScene scene, FileBytePtr mot, int unit_id)
	{
		BladeData[unit_id] = mot;
	}
}
