// Tests of a battle round: the monsters' choice and turn order (CMonsterAI), its target filters, the party's
// tactics (CPlayerAI2, dq_player_ai), the damage and hit rules (dq_calc_damage) and the roster (CBattleCharaMan).
using System.Linq;
using Xunit;

namespace GameTests;

using Assert = Xunit.Assert;

public class BattleTurnTests
{
	// the filters are protected members of the monster AI; the round's list is the one decideMonsterAction builds
	class FilterAI : CMonsterAI
	{
		public void Init(BTL_CHARA_INFO own) { _2ndchk_Init(own); }
		public void TargetSide() { _eraseTargetSide(); }
		public void Myself() { _eraseMyself(); }
		public void HPFine() { _eraseHPFine(); }
		public void Undo() { _undoMarks(); }
		public void LeastHPAfterDamage() { _calcDamage(); _eraseHP_GT_Min(); }
		public void RandomChar() { _chooseRandomChar(); }
		public void Side() { _chooseSide(); }
		public bool Marked(BTL_CHARA_INFO c) { return _isFoundChar(c.group_id, c.group_list_id); }
	}

	static CMonsterParam LoadMonsters()
	{
		var param = new CMonsterParam();
		param.Init();
		param.Load(new BytePtr());
		return param;
	}

	static BTL_CHARA_INFO Chara(int unit, GROUP_ID group, int listId, int hp, int hpMax)
	{
		var c = new BTL_CHARA_INFO();
		c.unit_id = unit;
		c.group_id = group;
		c.group_list_id = (short)listId;
		c.sts_param.hp[0] = hpMax;
		c.sts_param.hp[1] = hp;
		return c;
	}

	// the round as the battle loop starts it: monsters from the roster table, a hero with a given order
	static BTL_CHARA_INFO[] Round(CMonsterAI ai, out BTL_CHARA_INFO mon, out BTL_CHARA_INFO hero)
	{
		CMonsterParam param = LoadMonsters();
		ai.Load(new BytePtr(), param);
		dq_battle.monsterAI = ai;
		var list = new BTL_CHARA_INFO[32];
		mon = list[0] = Chara(param.GetArrayData(0).unique_id, GROUP_ID.MONSTERS1, 0, 10, 10);
		hero = list[1] = Chara(1000, GROUP_ID.HEROES, 0, 20, 20);
		hero.ai_params.playerAIType = PLAYER_AI_TYPE.NULL;	// orders given by hand
		hero.ai_params.action_id = ACTION_LIST_E.ATTACK;
		hero.ai_params.target_group_id = GROUP_ID.MONSTERS1;
		ai.decideMonsterAction(list);
		return list;
	}

	// A round: the monster takes the action its table rolls (attack) aimed at the party, the hero keeps the order given, and
	// getActionCharacter hands each fighter its turn once, then null.
	[Fact]
	public void MonsterAI_DecidesActionsAndHandsOutTurns()
	{
		var ai = new CMonsterAI();
		Round(ai, out BTL_CHARA_INFO mon, out BTL_CHARA_INFO hero);

		Assert.Equal(ACTION_LIST_E.ATTACK, mon.ai_params.action_id);	// the slots its table rolls
		Assert.Equal(GROUP_ID.HEROES, mon.ai_params.target_group_id);
		Assert.Equal(ACTION_LIST_E.ATTACK, hero.ai_params.action_id);

		var turns = new System.Collections.Generic.List<BTL_CHARA_INFO>();
		for (BTL_CHARA_INFO c = ai.getActionCharacter(); c != null; c = ai.getActionCharacter()) {
			turns.Add(c);
			Assert.NotNull(c.ai_params.p_action_data);
			if (c.ai_params.action_count >= c.ai_params.action_count_max) ai.nextActionChara();
		}
		Assert.Equal(2, turns.Count);
		Assert.Contains(mon, turns);
		Assert.Contains(hero, turns);
		Assert.Equal(GROUP_ID.MONSTERS1, hero.ai_params.target_group_id);
	}

	// The filters narrow the marks of the round's list: the target side of the owner's action, not itself, not
	// at full HP; one step is taken back by _undoMarks; the choice falls on a marked character, or on the side.
	[Fact]
	public void MonsterAI_TargetFiltersNarrowTheMarks()
	{
		var ai = new FilterAI();
		BTL_CHARA_INFO[] list = Round(ai, out BTL_CHARA_INFO mon, out BTL_CHARA_INFO hero);
		BTL_CHARA_INFO hurt = Chara(1001, GROUP_ID.HEROES, 1, 5, 20);
		BTL_CHARA_INFO ally = Chara(mon.unit_id, GROUP_ID.MONSTERS1, 1, 10, 10);
		list[2] = hurt;
		list[3] = ally;
		hurt.ai_params.playerAIType = PLAYER_AI_TYPE.NULL;
		hurt.ai_params.action_id = ACTION_LIST_E.GUARD;
		ai.decideMonsterAction(list);

		mon.ai_params.direction = TARGET_DIR.ENEMY;
		ai.Init(mon);
		Assert.True(ai.Marked(mon) && ai.Marked(ally) && ai.Marked(hero) && ai.Marked(hurt));
		ai.TargetSide();
		Assert.False(ai.Marked(mon) || ai.Marked(ally));
		Assert.True(ai.Marked(hero) && ai.Marked(hurt));
		ai.HPFine();
		Assert.False(ai.Marked(hero));
		Assert.True(ai.Marked(hurt));
		ai.Undo();
		Assert.True(ai.Marked(hero));
		ai.RandomChar();
		Assert.Equal(GROUP_ID.HEROES, mon.ai_params.target_group_id);

		// least HP left after the owner's blow (power / 2 - defence / 4)
		mon.sts_param.power[1] = 20;
		ai.Init(mon);
		ai.TargetSide();
		ai.LeastHPAfterDamage();
		Assert.True(ai.Marked(hurt));
		Assert.False(ai.Marked(hero));

		// a helping action aims at the owner's side; with nobody marked the side's first is taken
		mon.ai_params.direction = TARGET_DIR.SIDE;
		ai.Init(mon);
		ai.TargetSide();
		ai.Myself();
		Assert.True(ai.Marked(ally));
		Assert.False(ai.Marked(mon) || ai.Marked(hero));
		ai.HPFine();
		ai.Side();
		Assert.Equal(GROUP_ID.MONSTERS1, mon.ai_params.target_group_id);
	}

	static user_param.DQ_AI_PARAM Actions(params ACTION_LIST_E[] ids)
	{
		var prm = new user_param.DQ_AI_PARAM();
		prm.action_num = ids.Length;
		for (int i = 0; i < ids.Length; i++) prm.action_id[i] = (int)ids[i];
		return prm;
	}

	// A party member by tactics: over the round's list, attack scores on the monster, the medicinal herb on a hurt
	// ally; the tactics weigh them and the best is taken.
	[Fact]
	public void PlayerAI_TacticsPickTheBestAction()
	{
		dq_battle.LoadBattleDataFile((FileBytePtr)new BytePtr(new byte[65536]));	// the AI file with the battle data
		var ai = new CMonsterAI();
		Round(ai, out BTL_CHARA_INFO mon, out BTL_CHARA_INFO hero);
		hero.sts_param.power[1] = 12;	// 6 damage on the monster's 10 HP
		hero.sts_param.hp[1] = 14;		// 30% of HP lost

		var pai = new CPlayerAI2();
		hero.ai_params.playerAIType = PLAYER_AI_TYPE.GANGAN;
		pai.SetArgs(null, ai.getList(), Actions(ACTION_LIST_E.ATTACK, ACTION_LIST_E.YAKUSOU));
		DQ_AI_THINK_PARAM best = pai.CalcBestAct2(hero);
		Assert.Equal(ACTION_LIST_E.ATTACK, best.action_id);
		Assert.Equal(GROUP_ID.MONSTERS1, best.target_group_id);
		Assert.Equal(90.0f, best.score);

		hero.ai_params.playerAIType = PLAYER_AI_TYPE.LIFE;
		best = pai.CalcBestAct2(hero);
		Assert.Equal(ACTION_LIST_E.YAKUSOU, best.action_id);
		Assert.Equal(GROUP_ID.HEROES, best.target_group_id);
		Assert.False(best.heal_dying_chara);
	}

	// Tactics rules: a score under the file's least score is not taken, no MP no spell, reserve actions (guard)
	// are planned apart; with nothing worth doing the action stays NONE.
	[Fact]
	public void PlayerAI_AllowScoreMpAndReserveActions()
	{
		dq_battle.LoadBattleDataFile((FileBytePtr)new BytePtr(new byte[65536]));	// the AI file with the battle data
		var ai = new CMonsterAI();
		Round(ai, out BTL_CHARA_INFO mon, out BTL_CHARA_INFO hero);
		var pai = new CPlayerAI2();
		hero.ai_params.playerAIType = PLAYER_AI_TYPE.LIFE;
		hero.sts_param.hp[0] = 40;
		hero.sts_param.hp[1] = 39;	// 2.5% lost, doubled by LIFE: 5, under the herb's least score 10
		pai.SetArgs(null, ai.getList(), Actions(ACTION_LIST_E.YAKUSOU, ACTION_LIST_E.GUARD));
		Assert.Equal(ACTION_LIST_E.NONE, pai.CalcBestAct2(hero).action_id);
		hero.sts_param.hp[1] = 38;
		Assert.Equal(ACTION_LIST_E.YAKUSOU, pai.CalcBestAct2(hero).action_id);
		Assert.Equal(ACTION_LIST_E.NONE, pai.CalcReserveAct(hero).action_id);
	}

	// The AI file's record of the herb (an item, second check at MAN, no MP, demerit 20): the monster AI's second check
	// of the herb at that intelligence (here _2ndchk_hoimi_forNK) leaves only those under half their HP, and the
	// demerit comes off the score; the member's own target is left as it was.
	[Fact]
	public void PlayerAI_TheFilesSecondCheckAndDemerit()
	{
		var ai = new CMonsterAI();
		Round(ai, out BTL_CHARA_INFO mon, out BTL_CHARA_INFO hero);
		var file = new CPlayerAIFileMngr();
		file.file = new CPlayerAIFileHeader();
		BytePtr p = new BytePtr(new byte[] { 1, 0, 0, 0, 0, 0, 0, 0, (byte)ACTION_LIST_E.YAKUSOU, 0, 0, 1, 0, 20, 0, 0 });
		file.file.Load(ref p);
		ai.getActionDataPtr(ACTION_LIST_E.YAKUSOU).secondChk[(int)INTELLIGENCE.MAN] = 38;
		hero.ai_params.playerAIType = PLAYER_AI_TYPE.LIFE;
		hero.sts_param.hp[1] = 12;		// 40% lost, not under half
		var pai = new CPlayerAI2();
		pai.SetArgs(file, ai.getList(), Actions(ACTION_LIST_E.YAKUSOU));
		Assert.Equal(ACTION_LIST_E.NONE, pai.CalcBestAct2(hero).action_id);
		hero.sts_param.hp[1] = 8;		// 60% lost: 120 by LIFE, less 20
		DQ_AI_THINK_PARAM best = pai.CalcBestAct2(hero);
		Assert.Equal(ACTION_LIST_E.YAKUSOU, best.action_id);
		Assert.Equal(GROUP_ID.HEROES, best.target_group_id);
		Assert.Equal(100.0f, best.score);
		Assert.Equal(GROUP_ID.MONSTERS1, hero.ai_params.target_group_id);
	}

	// The AI's record of what each member did keeps the newest HISTORY_MAX; a member number out of range is ignored.
	[Fact]
	public void PlayerAI_CommandHistoryKeepsTheNewest()
	{
		var h = new dq_player_ai.PLAYER_AI_PARAM();
		h.InitBattle();
		for (int i = 0; i < dq_player_ai.HISTORY_MAX + 2; i++) h.AddAICommandHistory(1, (ACTION_LIST_E)(i + 1));
		h.AddAICommandHistory(dq_player_ai.MEMBER_MAX, ACTION_LIST_E.ATTACK);
		Assert.Equal(dq_player_ai.HISTORY_MAX, h.history_num[1]);
		Assert.Equal((ACTION_LIST_E)3, h.command_history[1, 0]);
		Assert.Equal((ACTION_LIST_E)(dq_player_ai.HISTORY_MAX + 2), h.command_history[1, dq_player_ai.HISTORY_MAX - 1]);
		Assert.Equal(0, h.history_num[0]);
		h.InitBattle();
		Assert.Equal(0, h.history_num[1]);
	}

	// Damage and hit rules: spell defence packed two bits a kind, the fall-off over several targets, the line
	// graph between its points and clamped at its ends.
	[Fact]
	public void CalcDamage_SpellDefenceMultiTargetAndLineGraph()
	{
		byte[] table = new byte[7];
		dq_calc_damage.setSpelldef(table, 5, 2);
		dq_calc_damage.setSpelldef(table, 4, 3);
		dq_calc_damage.setSpelldef(table, 5, 1);
		Assert.Equal(1, dq_calc_damage.getSpelldef(table, 5));
		Assert.Equal(3, dq_calc_damage.getSpelldef(table, 4));
		Assert.Equal(0xD0, table[1]);

		Assert.Equal(1f, dq_calc_damage.get_MutiBActionDamageRate(0));
		Assert.Equal(0.3f, dq_calc_damage.get_MutiBActionDamageRate(4));
		Assert.Equal(0.2f, dq_calc_damage.get_MutiBActionDamageRate(9));

		var g = new BATTLE_TABLE.LINE_GRAPH[] {
			new BATTLE_TABLE.LINE_GRAPH { param = 10, rate = 20 },
			new BATTLE_TABLE.LINE_GRAPH { param = 20, rate = 40 },
		};
		Assert.Equal(30f, dq_calc_damage.g_getLineGraph(g, 2, 15));
		Assert.Equal(20f, dq_calc_damage.g_getLineGraph(g, 2, 0));
		Assert.Equal(40f, dq_calc_damage.g_getLineGraph(g, 2, 99));
	}

	// The hit checks: a spell with no sort always works on its target; a blow with no weapon flag never misses;
	// guarding against tension only when the defender is a monster and the attacker an enemy without tension.
	[Fact]
	public void CalcDamage_HitChecks()
	{
		var ai = new CMonsterAI();
		Round(ai, out BTL_CHARA_INFO mon, out BTL_CHARA_INFO hero);
		hero.ai_params.action_id = ACTION_LIST_E.ATTACK;
		hero.ai_params.p_action_data = ai.getActionDataPtr(ACTION_LIST_E.ATTACK);
		Assert.True(dq_calc_damage.g_isEffectiveSpell(hero, mon));
		Assert.False(dq_calc_damage.g_isMissItem(hero));
		Assert.Equal(1f, dq_calc_damage.calcTameDefenceRate(hero, mon));
		Assert.Equal(1f, dq_calc_damage.calcTameDefenceRate(null, mon));
	}

	// The roster: a monster made from its table takes a free slot with its parameters; the living are found by
	// group, and a fallen one is not.
	[Fact]
	public void Roster_MakesMonstersAndCountsTheLiving()
	{
		CBattleCharaMan man = dq_battle.btlChrMan;
		man.Initialize();
		dq_battle_data.btlMonsterParam = LoadMonsters();
		int id = dq_battle_data.btlMonsterParam.GetArrayData(1).unique_id;
		BTL_CHARA_INFO a = man.MakeCharaInfoForMonster(id, GROUP_ID.MONSTERS1, 0);
		BTL_CHARA_INFO b = man.MakeCharaInfoForMonster(id, GROUP_ID.MONSTERS1, 1);
		Assert.NotNull(a);
		Assert.NotSame(a, b);
		Assert.Equal(id, a.unit_id);
		Assert.InRange(a.GetHp(), 8, 10);	// 10 HP less up to 20%
		Assert.Equal(11, a.sts_param.power[1]);
		Assert.Same(b, man.GetCharaInfoPtrGroupList(GROUP_ID.MONSTERS1, 1));
		Assert.Equal(2, man.GetAliveNumInGroup(GROUP_ID.MONSTERS1));
		b.alive = false;
		Assert.Equal(new[] { a }, man.GetAliveMonsters().ToArray());
		Assert.Null(man.MakeCharaInfoForMonster(-1, GROUP_ID.MONSTERS1, 2));
		man.Initialize();
		Assert.True(man.IsAllDeadInGroup(GROUP_ID.MONSTERS1));
	}

	// Leaving with the spoils: each monster that dies adds its experience and gold to the battle's result, and the
	// fallen are counted by unit, one entry a kind.
	[Fact]
	public void Roster_DeathsAddExperienceAndGoldToTheResult()
	{
		CBattleCharaMan man = dq_battle.btlChrMan;
		man.Initialize();
		dq_battle.BtlResult.Clear();
		CMonsterParam param = dq_battle_data.btlMonsterParam = LoadMonsters();
		BTL_MONSTER_PARAM p0 = param.GetArrayData(0), p1 = param.GetArrayData(1);
		BTL_CHARA_INFO a = man.MakeCharaInfoForMonster(p0.unique_id, GROUP_ID.MONSTERS1, 0);
		BTL_CHARA_INFO b = man.MakeCharaInfoForMonster(p0.unique_id, GROUP_ID.MONSTERS1, 1);
		BTL_CHARA_INFO c = man.MakeCharaInfoForMonster(p1.unique_id, GROUP_ID.MONSTERS2, 0);
		a.Die(ACTION_LIST_E.ATTACK, null);
		b.Die(ACTION_LIST_E.ATTACK, null);
		c.Die(ACTION_LIST_E.ATTACK, null);

		CHK_BTLROUND_INFO r = dq_battle.BtlResult.GetResult();
		Assert.Equal(3, dq_battle.BtlResult.GetDefeatedCount());
		Assert.True(p0.exp > 0 && p1.gold > 0);
		Assert.Equal(2 * p0.exp + p1.exp, r.exp);
		Assert.Equal(2 * p0.gold + p1.gold, r.gold);
		Assert.Equal(2, r.defeat_unit_types);
		Assert.Equal(new[] { 2, 1, 0 }, r.defeat_unit_num.Take(3));
		Assert.Equal(0, a.GetHp());
		man.Initialize();
	}

	// Last turn's order given again (the battle menu's repeat): kept while its target lives, passed to a living
	// monster of the same group when it fell, refused with no monster left or no action.
	[Fact]
	public void PlayerAI_RepeatLastTurnFindsANewTarget()
	{
		var ai = new CMonsterAI();
		ai.Load(new BytePtr(), LoadMonsters());
		dq_battle.monsterAI = ai;
		CBattleCharaMan man = dq_battle.btlChrMan;
		man.Initialize();
		dq_battle_data.btlMonsterParam = LoadMonsters();
		int id = dq_battle_data.btlMonsterParam.GetArrayData(0).unique_id;
		BTL_CHARA_INFO a = man.MakeCharaInfoForMonster(id, GROUP_ID.MONSTERS1, 0);
		BTL_CHARA_INFO b = man.MakeCharaInfoForMonster(id, GROUP_ID.MONSTERS1, 1);
		BTL_CHARA_INFO hero = man.GetFreeCharaInfo();
		hero.unit_id = 1000 + GUIUtility.GetUnitIDByOrder(0);
		hero.group_id = GROUP_ID.HEROES;

		ACTION_LIST_E act = ACTION_LIST_E.ATTACK;
		GROUP_ID group = GROUP_ID.MONSTERS1;
		int listId = 0;
		Assert.False(dq_player_ai.VerifyPreTurnAction(0, ref act, ref group, ref listId));
		Assert.Equal(0, listId);

		a.alive = false;
		Assert.False(dq_player_ai.VerifyPreTurnAction(0, ref act, ref group, ref listId));
		Assert.Equal(GROUP_ID.MONSTERS1, group);
		Assert.Equal(1, listId);

		b.alive = false;
		listId = 0;
		Assert.True(dq_player_ai.VerifyPreTurnAction(0, ref act, ref group, ref listId));
		act = ACTION_LIST_E.NULL;
		Assert.True(dq_player_ai.VerifyPreTurnAction(0, ref act, ref group, ref listId));
		man.Initialize();
	}
}
