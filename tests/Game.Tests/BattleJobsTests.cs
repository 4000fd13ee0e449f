// Tests of the battle jobs as the main loop joins them: a random encounter from the walk, leaving the won battle
// with its spoils, the level up by the growth table.
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace GameTests;

using Assert = Xunit.Assert;

public class BattleJobsTests
{
	const BindingFlags Priv = BindingFlags.NonPublic | BindingFlags.Instance;

	// the save's party: members 0 .. n-1 at the level
	internal static void Party(int n, int level = 1)
	{
		CUserData ud = dq_main.SaveData.UserData;
		ud.InitJoinParyChara(CUserData.PTLINE.PTLINE_INIT);
		for (int i = 0; i < n; i++) {
			ud.JoinPartyChara(i);
			user_param.PlayerLevelUp(i, level);
		}
	}

	// the field at a_1 with the pad held up (the field GUI's pad, as its prefab holds it), on ground whose polygon
	// holds encounter tile 101 (a wolf) and battle map 3, most of a block of steps already walked; the party of n at the level
	internal static void WalkOnEncounterTile(int n = 1, int tile = 101, int level = 1)
	{
		btl_cmn.PreCheckSymbolEncount();
		CoreTests.BootA1();
		Party(n, level);
		var fgm = new GameObject("FieldGUI").AddComponent<FieldGUIManager>();
		fgm.enabled = false;
		var pad = new GameObject("pad").AddComponent<VirtualPadDir8>();
		pad.enabled = false;
		typeof(FieldGUIManager).GetField("_joy", Priv).SetValue(fgm, pad);
		typeof(VirtualPadDir8).GetField("directionValue", Priv).SetValue(pad, new Vector2(0f, 1f));
		MoveCheckInfo foot = dq_ctrl.main_ctrl_info.g_MoveInfo;
		foot.foot = true;
		foot.fpoly.attr.encountNo = (short)tile;
		foot.fpoly.attr.btlmap = 3;
		dq_ctrl.main_ctrl_info.resetWalkDistance();
		dq_ctrl.main_ctrl_info.addWalkDistance(55.9f, out int chng, true);
		btl_cmn.PreCheckSymbolEncount();
	}

	// a frame of the player loop; the main loop's exceptions land in the log (and would end its coroutine)
	internal static void Frame()
	{
		var log = new System.IO.StringWriter();
		System.IO.TextWriter old = System.Console.Out;
		System.Console.SetOut(log);
		try {
			EngineHost.RunFrame(1f / 30f);
		} finally {
			System.Console.SetOut(old);
		}
		Assert.True(!log.ToString().Contains("Exception"), log.ToString());
	}

	// what the walk and the battle leave in statics
	internal static void Clear()
	{
		dq_ctrl.main_ctrl_info.Initialize();
		btl_cmn.PreCheckSymbolEncount();
		dq_ctrl.main_ctrl_info.g_MoveInfo.fpoly.ZeroClear();
		dq_ctrl.main_ctrl_info.resetWalkDistance();
		dq_battle.btlChrMan.Initialize();
		dq_battle.BtlResult.Clear();
		dq_ctrl_ext.ExitEventBattle();
		EngineHost.Reset();
	}

	// Walking: the step that ends the block on the encounter tile starts a random encounter with that tile and its
	// battle map; the main loop leaves the walk for the battle's screens (the battle's conditions reset), and the walk stops.
	[Fact]
	public void Encounter_TheWalkOnAnEncounterTileStartsTheBattle()
	{
		WalkOnEncounterTile();
		dqCScene scene = mloop.GetMainScene();
		Assert.False(btl_cmn.IsRunBattle());
		dq_battle_cond.btlConditionMan.IncrementKenjaNum();	// left from the last battle
		Frame();

		Assert.True(btl_cmn.IsRunBattle());
		Assert.Equal(btl_cmn.ENCOUNT_TYPE.RANDOM, btl_cmn.GetEncountType());
		Assert.Equal(101, btl_cmn.GetEncountTileNo());
		Assert.Equal(3, btl_cmn.GetBattleMapNo());
		Assert.True(dq_main.IsBattleMode());
		Assert.Equal(0, dq_battle_cond.btlConditionMan.GetKenjaNum());	// the battle's conditions start afresh
		Frame();
		Assert.Equal("BattleNGUI_V2", EngineHost.LoadedAdditiveLevel);
		Vector3 pos = scene.GetControlChara().GetPosition();
		Frame();
		Assert.Equal(pos, scene.GetControlChara().GetPosition());
		Clear();
	}

	// The walk's encounter builds the roster: the party's members from the save data, and the monsters (the map's
	// battle data, loaded when the main loop starts on a map with battles) of the encounter tile's groups (tile
	// 101 holds one: a single wolf), with their monster data and their characters in the scene; the hero's blow
	// then fells the monster in the round
	[Fact]
	public void Encounter_TheRosterHoldsThePartyAndThePickedMonsters()
	{
		dq_battle_data.btlMonsterParam = new CMonsterParam();
		WalkOnEncounterTile(2);
		CMonsterParam param = dq_battle_data.btlMonsterParam;	// loaded with the map's battle data at the main loop's start
		int mons = param.GetArrayData(2).unique_id;
		CUserData ud = dq_main.SaveData.UserData;
		ud.AddHp(1, -999);								// fallen before the battle
		try {
			Frame();
			Assert.True(dq_main.IsBattleMode());
			BTL_CHARA_INFO[] roster = dq_battle.btlChrMan.GetCharaInfoPtr();
			BTL_CHARA_INFO hero = roster.First(c => c.unit_id == 1000);
			Assert.Equal(new[] { 1000, 1001 }, roster.Where(c => c.group_id == GROUP_ID.HEROES).Select(c => c.unit_id));
			Assert.Equal(ud.GetHp(0, GETUSER_PARAM.GETUSER_PARAM_NOW), hero.GetHp());
			Assert.False(roster.First(c => c.unit_id == 1001).IsAlive());
			BTL_CHARA_INFO mon = Assert.Single(dq_battle.btlChrMan.GetAliveMonsters());
			Assert.Equal(mons, mon.unit_id);
			Assert.Equal(GROUP_ID.MONSTERS1, mon.group_id);
			Assert.Equal("mon003.chr", mon.mons_dat.szCHRFileName);
			Assert.NotNull(mloop.GetMainScene().GetCharacter(mon.scene_id));

			hero.sts_param.power[1] = 200;
			hero.sts_param.hp[1] -= 1;						// hurt in the battle: the save data takes it back
			hero.ai_params.playerAIType = PLAYER_AI_TYPE.NULL;
			hero.ai_params.action_id = ACTION_LIST_E.ATTACK;
			hero.ai_params.p_action_data = dq_battle.monsterAI.getActionDataPtr(ACTION_LIST_E.ATTACK);
			hero.ai_params.target_group_id = GROUP_ID.MONSTERS1;
			hero.ai_params.range = TARGET_RANGE.ONE;
			dq_battle.monsterAI.decideMonsterAction(roster);
			for (int i = 0; i < 4 && dq_main.IsBattleMode(); i++) Frame();
			Assert.Equal(0, mon.GetHp());
			Assert.Equal(BTL_ROUND_RESULT.WIN, btl_ext_func.GetBattleResult());
			Assert.Equal(hero.GetHp(), ud.GetHp(0, GETUSER_PARAM.GETUSER_PARAM_NOW));
			Assert.Null(mloop.GetMainScene().GetCharacter(mon.scene_id));	// gone with the battle
		} finally {
			dq_main.SaveData = new CDqSaveData();
			Clear();
		}
	}

	// A tile of several groups (102: a multi group, three single ones and a special party, a second and a third
	// group by its rates): each group the encounter meets is one kind of the tile's, as many as its formation
	// gives, and each monster has its character in the scene.
	[Fact]
	public void Encounter_TheTilesGroupsGiveItsMonsters()
	{
		WalkOnEncounterTile(1, 102);
		try {
			Frame();
			BTL_CHARA_INFO[] mons = dq_battle.btlChrMan.GetAliveMonsters().ToArray();
			Assert.InRange(mons.Length, 1, 9);
			foreach (var g in mons.GroupBy(m => m.group_id)) {
				int kind = g.First().unit_id;
				Assert.All(g, m => Assert.Equal(kind, m.unit_id));
				Assert.InRange(g.Count(), 1, 3);
				Assert.Contains(kind, new[] { 100, 101, 102 });
			}
			Assert.All(mons, m => Assert.NotNull(mloop.GetMainScene().GetCharacter(m.scene_id)));
			Assert.Equal(2, dq_battle.EncountMonsters.GetEncLevel());
		} finally {
			dq_battle.BtlResult.GetResult().result = BTL_ROUND_RESULT.ESCAPE;
			Frame();
			Clear();
		}
	}

	// Losing: the wolf's blow fells the party's only member; the main loop ends the battle as lost, without
	// spoils, the fallen member's HP back in the save, and the field comes back.
	[Fact]
	public void Battle_ThePartyFallenEndsItLost()
	{
		WalkOnEncounterTile();
		Frame();
		BTL_CHARA_INFO hero = dq_battle.btlChrMan.GetCharaInfoPtrUnitId(1000);
		BTL_CHARA_INFO mon = dq_battle.btlChrMan.GetAliveMonsters().First();
		int money = dq_main.SaveData.UserData.Money;
		mon.sts_param.power[1] = 999;
		Order(mon, ACTION_LIST_E.ATTACK, GROUP_ID.HEROES, TARGET_RANGE.ONE);
		dq_battle.PlayAction(mon, null);
		Assert.True(dq_main.IsBattleMode());
		Frame();

		Assert.Equal(0, hero.GetHp());
		Assert.Equal(BTL_ROUND_RESULT.LOSE, btl_ext_func.GetBattleResult());
		Assert.False(dq_main.IsBattleMode());
		Assert.Equal(0, dq_main.SaveData.UserData.GetHp(0, GETUSER_PARAM.GETUSER_PARAM_NOW));
		Assert.Equal(money, dq_main.SaveData.UserData.Money);
		Frame();
		Assert.Equal("FieldNGUI", EngineHost.LoadedAdditiveLevel);
		Clear();
	}

	// The encounter's rules: no encounter before the block ends, nor on ground with no tile, nor while monsters
	// may not appear (the scene's flag).
	[Fact]
	public void Encounter_NeedsTheBlocksEndATileAndTheSceneFlag()
	{
		WalkOnEncounterTile();
		dq_ctrl.main_ctrl_info.resetWalkDistance();
		Frame();
		Assert.False(btl_cmn.IsRunBattle());

		dq_ctrl.main_ctrl_info.addWalkDistance(55.9f, out int chng, true);
		dq_ctrl.main_ctrl_info.g_MoveInfo.fpoly.attr.encountNo = 0;
		Frame();
		Assert.False(btl_cmn.IsRunBattle());

		dq_ctrl.main_ctrl_info.addWalkDistance(55.9f, out chng, true);
		dq_ctrl.main_ctrl_info.g_MoveInfo.fpoly.attr.encountNo = 101;
		mloop.GetMainScene().SetEncountFlag(false);
		Frame();
		Assert.False(btl_cmn.IsRunBattle());
		Assert.False(dq_main.IsBattleMode());
		mloop.GetMainScene().SetEncountFlag(true);
		Clear();
	}

	// The battle's round and leaving it won: a turn a frame plays the decided actions; when its monsters have all
	// fallen, each living member gains the experience, the party the gold, the bag the item stolen in the battle
	// and the drop its roll gives; the encounter ends, the walk and the field's screens come back.
	[Fact]
	public void Battle_WonGivesExperienceGoldAndDropThenBackToTheField()
	{
		WalkOnEncounterTile();
		Frame();
		Assert.True(dq_main.IsBattleMode());
		// the battle's fighters, made as the battle sets them up: the hero's blow fells the wolf (its item 1 drops
		// at a rate of 1 in 1)
		BTL_CHARA_INFO hero = Fighters(out BTL_CHARA_INFO mon);
		hero.sts_param.power[1] = 200;
		BTL_MONSTER_PARAM p0 = dq_battle_data.btlMonsterParam.GetArrayData(2);
		CUserData ud = dq_main.SaveData.UserData;
		ud.InitJoinParyChara(CUserData.PTLINE.PTLINE_INIT);
		ud.JoinPartyChara(0);
		ud.JoinPartyChara(1);
		user_param.PlayerLevelUp(0, 1);
		user_param.PlayerLevelUp(1, 1);
		ud.AddHp(1, -999);								// fallen in the battle
		int money = ud.Money;
		Order(hero, ACTION_LIST_E.NUSUTTO_GARI, GROUP_ID.MONSTERS1, TARGET_RANGE.ONE);
		dq_battle.PlayAction(hero, null);				// the hero steals the wolf's item first
		Order(hero, ACTION_LIST_E.ATTACK, GROUP_ID.MONSTERS1, TARGET_RANGE.ONE);
		Frame();
		Assert.True(dq_main.IsBattleMode());			// a monster still stands: no round decided yet
		dq_battle.monsterAI.decideMonsterAction(dq_battle.btlChrMan.GetCharaInfoPtr());
		for (int i = 0; i < 4 && dq_main.IsBattleMode(); i++) Frame();	// a turn a frame
		Assert.Equal(0, mon.GetHp());

		Assert.False(dq_main.IsBattleMode());
		Assert.False(btl_cmn.IsRunBattle());
		Assert.Equal((uint)p0.exp, ud.GetUnitParamCharaID(0).GetExp());
		Assert.Equal(0u, ud.GetUnitParamCharaID(1).GetExp());
		Assert.Equal(money + p0.gold, ud.Money);
		CHK_BTLROUND_INFO r = dq_battle.BtlResult.GetResult();
		Assert.Equal(2, r.item_cnt);					// the stolen item, then the drop
		Assert.Equal(1, r.item[0]);
		Assert.Equal(1, r.item[1]);
		Assert.Equal(2, ud.IsHaveItem(1));				// the wolf holds item 1 and drops it
		Assert.Equal(1, ud.GetLevel(0, 0));
		Frame();
		Assert.Equal("FieldNGUI", EngineHost.LoadedAdditiveLevel);
		Clear();
	}

	// Level up as the debug battle order sets it (BattleDebug.SettingEnvironment, run by the main loop's debug
	// encounter): each member is rebuilt from level 1 by the growth table to the level asked for.
	[Fact]
	public void LevelUp_TheDebugOrderRaisesThePartyByTheGrowthTable()
	{
		WalkOnEncounterTile();
		typeof(VirtualPadDir8).GetField("directionValue", Priv).SetValue(FieldGUIManager.GUIPad, Vector2.zero);
		BattleDebug.OrderEncount = true;
		BattleDebug.StartBattle = true;
		BattleDebug.PlayerLevel = 3;
		Frame();
		BattleDebug.PlayerLevel = 0;

		Assert.Equal(btl_cmn.ENCOUNT_TYPE.DEBUG, btl_cmn.GetEncountType());
		DQ_PERSON_STATUS_PARAM p = dq_main.SaveData.UserData.GetUnitParamCharaID(0);
		Assert.Equal(3, p.GetLevel());
		Assert.Equal(30u, p.GetExp());			// what level 2 needed to go on
		Assert.Equal(32, p.GetHpMax());
		Assert.Equal(32, dq_main.SaveData.UserData.GetHp(0, GETUSER_PARAM.GETUSER_PARAM_NOW));
		Assert.Equal(new[] { 14, 9, 8, 7 }, p.st_param.Take(4).Select(v => (int)v));
		Assert.Equal(3, dq_main.SaveData.UserData.GetLevel(3, 0));
		btl_cmn.PostEncount();
		Clear();
	}

	// The growth rules: experience over several levels raises each in turn with its gains, up to where the table's
	// experience is not reached.
	[Fact]
	public void LevelUp_ExperienceRaisesEachLevelItReaches()
	{
		dq_battle.monsterAI.Load(new BytePtr(), new CMonsterParam());	// the action table, which the learned spells are checked in
		user_param.PlayerLevelUp(2, 1);
		CUserData ud = dq_main.SaveData.UserData;
		var info = new System.Collections.Generic.List<CUserData.LEVELUP_INFO>();
		ud.AddExp(2, 99);
		ud.LevelUp(2, info);
		Assert.Equal(new[] { 2, 3, 4 }, info.Select(i => (int)i.level));
		Assert.Equal(3, (int)info[0].hpmp[1]);
		ud.AddExp(2, 1);
		ud.LevelUp(2, info);
		Assert.Equal(5, ud.GetLevel(2, 0));		// 100 reaches level 4 and, as level 4 asks 100, level 5
		Assert.Equal(16 + 4 * 6, ud.GetHpMax(2));
		ud.AddExp(2, 300);
		ud.LevelUp(2, info);
		Assert.Equal(9, ud.GetLevel(2, 0));		// the table goes on past level 5: 400 reaches level 9 (it asks 450)
		Assert.Equal(16 + 8 * 6, ud.GetHpMax(2));
	}

	// a hero and a monster of the roster, the hero's order given: an attack on the monster
	static BTL_CHARA_INFO Fighters(out BTL_CHARA_INFO mon)
	{
		var param = new CMonsterParam();
		param.Init();
		param.Load(new BytePtr());
		dq_battle_data.btlMonsterParam = param;
		dq_battle.monsterAI.Load(new BytePtr(), param);
		CBattleCharaMan man = dq_battle.btlChrMan;
		man.Initialize();
		mon = man.MakeCharaInfoForMonster(param.GetArrayData(2).unique_id, GROUP_ID.MONSTERS1, 0);
		BTL_CHARA_INFO hero = man.GetFreeCharaInfo();
		hero.unit_id = 1000;
		hero.scene_id = 5;
		hero.group_id = GROUP_ID.HEROES;
		hero.group_list_id = 0;
		hero.sts_param.hp[0] = hero.sts_param.hp[1] = 20;
		mon.ai_params.p_monster_data = dq_battle.monsterAI.getMonsterDataPtr(mon.unit_id);	// its table, as the round's decision gives it
		hero.ai_params.playerAIType = PLAYER_AI_TYPE.NULL;	// orders given by hand
		hero.ai_params.action_id = ACTION_LIST_E.ATTACK;
		hero.ai_params.p_action_data = dq_battle.monsterAI.getActionDataPtr(ACTION_LIST_E.ATTACK);
		hero.ai_params.target_group_id = GROUP_ID.MONSTERS1;
		hero.ai_params.range = TARGET_RANGE.ONE;
		hero.ai_params.action_count = hero.ai_params.action_count_max = 1;
		return hero;
	}

	// A turn of the round: the hero's attack is applied to the monster and recorded (damage, then its death);
	// CreateVisCommand turns the results into the playback of the blow with the target's reaction.
	[Fact]
	public void Round_AnAttackIsRecordedAndTurnedIntoPlayback()
	{
		BTL_CHARA_INFO hero = Fighters(out BTL_CHARA_INFO mon);
		int hp = mon.GetHp();
		hero.sts_param.power[1] = (short)(hp * 2 + mon.sts_param.defence[1] / 4 + 2);	// one point over its HP
		brsCActionResult rslt = dq_battle.PlayAction(hero, null);

		rslt.GetStart();
		brsCAction dmg = rslt.Get(), death = rslt.Get();
		rslt.GetEnd();
		Assert.Equal(2, rslt.GetNum());
		Assert.Equal(hp, dmg.GetDamageResult().GetValue());
		Assert.Equal(hp, dmg.GetBeforeInfo().GetHP());
		Assert.Equal(0, dmg.GetAfterInfo().GetHP());
		Assert.True(dmg.IsEffectiveAction());
		Assert.Equal(mon.unit_id, dmg.GetTargetUnitID());
		Assert.NotNull(death.GetDeathResult());
		Assert.True(death.GetAfterInfo().IsDead());
		Assert.Equal(1, dq_battle.BtlResult.GetDefeatedCount());

		var viscom = new VIS_COMMAND();
		btl_viscom.CreateVisCommand(viscom, rslt, new CREATE_VIS_INFO(), null);
		VIS_COMMAND_OBJ obj = viscom.GetVISCOMMAND(0);
		Assert.Equal(1000, obj.unit_id);
		Assert.Equal(ACTION_LIST_E.ATTACK, obj.action_tagid);
		Assert.Equal(mon.unit_id, obj.target_info[0].target_unit_id);
		Assert.Equal(hp, obj.target_info[0].add_point);
		Assert.Equal(BTL_DMG_REACT.FAINT, obj.target_info[0].reaction);	// felled by the blow
		Assert.True(0 < obj.msg_cnt);
		Assert.Null(viscom.GetVISCOMMAND(1));
		Clear();
	}

	// A dodge: the battle table's dodge rate of a quick monster (mikawashi 4: 1 in 2) lets the hero's blows miss it
	// now and then (no HP taken), and hit it the other times.
	[Fact]
	public void Round_AQuickMonsterDodgesSomeBlows()
	{
		BTL_CHARA_INFO hero = Fighters(out BTL_CHARA_INFO mon);
		mon.ai_params.p_monster_data.mikawashi = 4;
		mon.sts_param.hp[0] = mon.sts_param.hp[1] = 9999;
		hero.sts_param.power[1] = (short)(mon.sts_param.defence[1] / 4 * 2 + 2);	// 1 damage
		int hits = 0;
		for (int i = 0; i < 40; i++) {
			brsCActionResult rslt = dq_battle.PlayAction(hero, null);
			rslt.GetStart();
			hits += rslt.Get().GetDamageResult().GetValue();
			rslt.GetEnd();
		}
		Assert.InRange(hits, 1, 39);
		Assert.Equal(9999 - hits, mon.GetHp());
		Clear();
	}

	// The round's rules: a blow that leaves HP is recorded without a death and on a whole group hits each living
	// one, less for each after the first; a healing action gives its HP, as much as the HP max takes; charging raises the tension a step.
	[Fact]
	public void Round_GroupBlowsHealsAndOtherEffects()
	{
		BTL_CHARA_INFO hero = Fighters(out BTL_CHARA_INFO mon);
		BTL_CHARA_INFO mon2 = dq_battle.btlChrMan.MakeCharaInfoForMonster(mon.unit_id, GROUP_ID.MONSTERS1, 1);
		mon2.ai_params.p_monster_data = mon.ai_params.p_monster_data;
		hero.sts_param.power[1] = (short)(mon.sts_param.defence[1] / 4 * 2 + 20);	// 10 damage
		hero.ai_params.range = TARGET_RANGE.GROUP;
		int hp = mon.GetHp(), hp2 = mon2.GetHp();
		brsCActionResult rslt = dq_battle.PlayAction(hero, null);
		Assert.Equal(2, rslt.GetNum());
		rslt.GetStart();
		Assert.Equal(10, rslt.Get().GetDamageResult().GetValue());
		Assert.Equal(8, rslt.Get().GetDamageResult().GetValue());		// less on the next target (dq_calc_damage's rate)
		rslt.GetEnd();
		Assert.Equal(hp - 10, mon.GetHp());
		Assert.Equal(hp2 - 8, mon2.GetHp());

		hero.sts_param.hp[1] = 5;
		hero.ai_params.action_id = ACTION_LIST_E.YAKUSOU;
		hero.ai_params.p_action_data = dq_battle.monsterAI.getActionDataPtr(ACTION_LIST_E.YAKUSOU);
		hero.ai_params.target_group_id = GROUP_ID.HEROES;
		hero.ai_params.range = TARGET_RANGE.ONE;
		rslt = dq_battle.PlayAction(hero, null);
		rslt.GetStart();
		brsCAction heal = rslt.Get();
		rslt.GetEnd();
		Assert.Equal(brsACTION_TYPE.brsACT_HEAL, heal.GetActType());
		Assert.Equal(15, heal.GetHealResult().GetValue());		// the herb's 30, up to the HP max
		Assert.Equal(20, hero.GetHp());

		hero.ai_params.action_id = ACTION_LIST_E.ACCMULATE;		// charging: one step of tension on itself
		hero.ai_params.p_action_data = dq_battle.monsterAI.getActionDataPtr(ACTION_LIST_E.ACCMULATE);
		rslt = dq_battle.PlayAction(hero, null);
		rslt.GetStart();
		brsCTame tame = rslt.Get().GetTameResult();
		rslt.GetEnd();
		Assert.Equal(1, tame.GetValue());
		Assert.False(tame.GetTameFailFlag());
		Assert.Equal(1, hero.GetTameLevel());
		Assert.Equal(hero.GetTensionVolume(), tame.GetTensionVolume());
		Clear();
	}

	// Whole-party flight: the hero's RUNAWAY_P is kept when the round is decided and, no monster able to act, it
	// always works: the monster loses its turn; the hero's turn has the party escape, and the main loop leaves
	// the battle with its result ESCAPE and no spoils.
	[Fact]
	public void Flee_ThePartyRunsAndTheBattleEndsWithoutSpoils()
	{
		WalkOnEncounterTile();
		Frame();
		BTL_CHARA_INFO hero = Fighters(out BTL_CHARA_INFO mon);
		hero.ai_params.action_id = ACTION_LIST_E.RUNAWAY_P;
		hero.ai_params.p_action_data = dq_battle.monsterAI.getActionDataPtr(ACTION_LIST_E.RUNAWAY_P);
		mon.ai_params.status_flag |= (long)ACTION_TARGET_INFO.SLEEP;
		int money = dq_main.SaveData.UserData.Money;
		dq_battle.monsterAI.decideMonsterAction(dq_battle.btlChrMan.GetCharaInfoPtr());
		Assert.Equal(0, mon.ai_params.action_count_max);
		Assert.Equal(1, hero.ai_params.action_count_max);
		Frame();

		Assert.False(dq_main.IsBattleMode());
		Assert.Equal(BTL_ROUND_RESULT.ESCAPE, btl_ext_func.GetBattleResult());
		Assert.True(hero.IsExtinct());
		Assert.True(0 < mon.GetHp());
		Assert.Equal(money, dq_main.SaveData.UserData.Money);
		Clear();
	}

	// Reinforcements: in the decided round a monster's call of its own kind (YOBI_DOUSHU_2: one more, by its
	// table) brings one more of its kind into the battle, recorded as a call with the called chara, who takes a
	// turn in the round; the playback shows the call.
	[Fact]
	public void Reinforcements_AMonstersCallBringsOneMoreOfItsKind()
	{
		BTL_CHARA_INFO hero = Fighters(out BTL_CHARA_INFO mon);
		dq_battle.monsterAI.decideMonsterAction(dq_battle.btlChrMan.GetCharaInfoPtr());
		mon.ai_params.action_id = ACTION_LIST_E.YOBI_DOUSHU_2;
		mon.ai_params.p_action_data = dq_battle.monsterAI.getActionDataPtr(ACTION_LIST_E.YOBI_DOUSHU_2);
		brsCActionResult rslt = dq_battle.PlayAction(mon, null);

		rslt.GetStart();
		brsCCallFamily call = rslt.Get().GetCallFamilyResult();
		rslt.GetEnd();
		Assert.True(call.Success());
		BTL_CHARA_INFO called = call.GetCallUnitInfo(0).call_chara[0];
		Assert.Equal(1, call.GetCallUnitInfo(0).result_num);
		Assert.Equal(mon.unit_id, called.unit_id);
		Assert.Equal(2, dq_battle.btlChrMan.GetAliveMonsters().Count());
		var turns = new System.Collections.Generic.List<BTL_CHARA_INFO>();
		for (BTL_CHARA_INFO c = dq_battle.monsterAI.getActionCharacter(); c != null; c = dq_battle.monsterAI.getActionCharacter()) {
			turns.Add(c);
			c.ai_params.action_count = c.ai_params.action_count_max;
			dq_battle.monsterAI.nextActionChara();
		}
		Assert.Contains(called, turns);

		var viscom = new VIS_COMMAND();
		btl_viscom.CreateVisCommand(viscom, rslt, new CREATE_VIS_INFO(), null);
		VIS_COMMAND_OBJ o = viscom.GetVISCOMMAND(0);
		Assert.Equal(ACTION_LIST_E.YOBI_DOUSHU_2, o.action_tagid);
		Assert.Equal(BTL_DMG_REACT.CALL, o.target_info[0].reaction);
		Assert.True(0 < o.msg_cnt);
		Clear();
	}
	// an order of the hero: the action on a group or one chara
	static void Order(BTL_CHARA_INFO c, ACTION_LIST_E id, GROUP_ID group, TARGET_RANGE range)
	{
		c.ai_params.action_id = id;
		c.ai_params.p_action_data = dq_battle.monsterAI.getActionDataPtr(id);
		c.ai_params.target_group_id = group;
		c.ai_params.range = range;
	}

	// the hero's action on the monsters' group played, and its first result
	static brsCActionResult Played(BTL_CHARA_INFO hero, ACTION_LIST_E id, out brsCAction first)
	{
		Order(hero, id, GROUP_ID.MONSTERS1, TARGET_RANGE.GROUP);
		brsCActionResult rslt = dq_battle.PlayAction(hero, null);
		rslt.GetStart();
		first = rslt.Get();
		rslt.GetEnd();
		return rslt;
	}

	// Status on and over the turns: the hero's sleep spell (PARUPUNTE_BIG_RARIHO) puts the monster to sleep,
	// recorded as a status change and played back as the sleep coming on; in the rounds that follow
	// (decideMonsterAction, dq_battle.StepRound) the sleeping monster's turn does nothing (its end status SLEEP),
	// until the sleep wears off by its turns (SLEEP_RECOVER: that turn is lost too), and then it acts again.
	[Fact]
	public void Status_SleepStopsTheTurnsUntilItWearsOff()
	{
		BTL_CHARA_INFO hero = Fighters(out BTL_CHARA_INFO mon);
		hero.sts_param.hp[0] = hero.sts_param.hp[1] = 999;
		brsCActionResult rslt = Played(hero, ACTION_LIST_E.PARUPUNTE_BIG_RARIHO, out brsCAction act);
		Assert.True(act.GetStatusOnOffResult().Success());
		Assert.NotEqual(0, mon.ai_params.status_flag & (long)ACTION_TARGET_INFO.SLEEP);
		var viscom = new VIS_COMMAND();
		btl_viscom.CreateVisCommand(viscom, rslt, new CREATE_VIS_INFO(), null);
		Assert.Equal((long)ACTION_TARGET_INFO.SLEEP, viscom.GetVISCOMMAND(0).target_info[0].status_on);

		Order(hero, ACTION_LIST_E.GUARD, GROUP_ID.HEROES, TARGET_RANGE.ONE);
		var ends = new System.Collections.Generic.List<BTL_END_STAT>();
		for (int round = 0; round < 10 && !ends.Contains(BTL_END_STAT.NONE); round++) {
			dq_battle.monsterAI.decideMonsterAction(dq_battle.btlChrMan.GetCharaInfoPtr());
			while (dq_battle.StepRound()) {
				VIS_COMMAND_OBJ o = dq_battle.VisCom.GetVISCOMMAND(0);
				if (o.unit_id == mon.unit_id) {
					ends.Add(o.end_status);
				}
			}
		}
		Assert.Equal(BTL_END_STAT.SLEEP, ends[0]);
		Assert.Equal(new[] { BTL_END_STAT.SLEEP_RECOVER, BTL_END_STAT.NONE }, ends.Skip(ends.Count - 2));
		Assert.Equal(0, mon.ai_params.status_flag & (long)ACTION_TARGET_INFO.SLEEP);
		Clear();
	}

	// Poison and paralysis over the rounds: the poison breath (DOKU_IKI) poisons the monster, and each round's end
	// takes a sixteenth of its HP max; paralysis (the table's record: 2 to 4 turns) stops the
	// monster's turns (end status PARALYSIS) until it wears off (PARALYSIS_RECOVER), and then it acts again; the
	// hero's guard ends with each round.
	[Fact]
	public void Status_PoisonTakesHPEachRoundAndParalysisStopsTheTurns()
	{
		BTL_CHARA_INFO hero = Fighters(out BTL_CHARA_INFO mon);
		hero.sts_param.hp[0] = hero.sts_param.hp[1] = 999;
		Played(hero, ACTION_LIST_E.DOKU_IKI, out brsCAction act);
		Assert.True(act.GetStatusOnOffResult().Success());
		Assert.True(mon.CheckState(ai_param.BTL_STATUS_POISON));
		mon.sts_param.hp[0] = mon.sts_param.hp[1] = 48;
		Order(hero, ACTION_LIST_E.GUARD, GROUP_ID.HEROES, TARGET_RANGE.ONE);
		Assert.True(dq_battle.monsterAI.statTurnOn(mon, (int)ACTION_STATUS_E.PARALYSIS, ACTION_LIST_E.NULL, hero));
		var ends = new System.Collections.Generic.List<BTL_END_STAT>();
		var hp = new System.Collections.Generic.List<int>();
		for (int round = 0; round < 10 && !ends.Contains(BTL_END_STAT.NONE); round++) {
			dq_battle.monsterAI.decideMonsterAction(dq_battle.btlChrMan.GetCharaInfoPtr());
			while (dq_battle.StepRound()) {
				VIS_COMMAND_OBJ o = dq_battle.VisCom.GetVISCOMMAND(0);
				if (o.unit_id == mon.unit_id) ends.Add(o.end_status);
			}
			hp.Add(mon.GetHp());
			Assert.False(hero.CheckState(1L << (int)ACTION_STATUS_E.GUARD));	// the hero's guard lasts the round only
		}
		Assert.Equal(Enumerable.Range(1, hp.Count).Select(r => 48 - 3 * r), hp);	// 48 / 16 a round
		Assert.Equal(BTL_END_STAT.PARALYSIS, ends[0]);
		Assert.Equal(new[] { BTL_END_STAT.PARALYSIS_RECOVER, BTL_END_STAT.NONE }, ends.Skip(ends.Count - 2));
		Clear();
	}

	// A status that wears off at the end of its bearer's turn (MANUSA, no turns in the table) is gone after the
	// monster's turn in the round.
	[Fact]
	public void Status_WearsOffAtTheEndOfItsBearersTurn()
	{
		BTL_CHARA_INFO hero = Fighters(out BTL_CHARA_INFO mon);
		hero.sts_param.hp[0] = hero.sts_param.hp[1] = 999;
		Order(hero, ACTION_LIST_E.GUARD, GROUP_ID.HEROES, TARGET_RANGE.ONE);
		Assert.True(dq_battle.monsterAI.statTurnOn(mon, (int)ACTION_STATUS_E.MANUSA, ACTION_LIST_E.NULL, hero));
		Assert.NotEqual(0, mon.ai_params.status_flag & 64);
		dq_battle.monsterAI.decideMonsterAction(dq_battle.btlChrMan.GetCharaInfoPtr());
		while (dq_battle.StepRound()) {
		}
		Assert.Equal(0, mon.ai_params.status_flag & 64);
		Clear();
	}

	// Revival, steal and seeds as the round plays them: a revival on the party (PARUPUNTE_ALL_ZAORIKU, 100%)
	// brings the fallen member back with its HP max and finds the living one alive; a steal (NUSUTTO_GARI) takes
	// the monster's item once; a seed of strength (SEED_POWER) raises the member's strength by 2 in the save data;
	// each is recorded and played back with its reaction.
	[Fact]
	public void Round_RevivalStealAndSeeds()
	{
		BTL_CHARA_INFO hero = Fighters(out BTL_CHARA_INFO mon);
		hero.scene_id = 0;
		BTL_CHARA_INFO fallen = dq_battle.btlChrMan.GetFreeCharaInfo();
		fallen.unit_id = 1001;
		fallen.scene_id = 1;
		fallen.group_id = GROUP_ID.HEROES;
		fallen.group_list_id = 1;
		fallen.sts_param.hp[0] = 30;
		Order(hero, ACTION_LIST_E.PARUPUNTE_ALL_ZAORIKU, GROUP_ID.HEROES, TARGET_RANGE.ALL);
		brsCActionResult rslt = dq_battle.PlayAction(hero, null);
		rslt.GetStart();
		brsCRevival alive = rslt.Get().GetRevivalResult(), revived = rslt.Get().GetRevivalResult();
		rslt.GetEnd();
		Assert.True(alive.TargetIsAlive());
		Assert.False(alive.Success());
		Assert.True(revived.Success());
		Assert.Equal(30, fallen.GetHp());
		var viscom = new VIS_COMMAND();
		btl_viscom.CreateVisCommand(viscom, rslt, new CREATE_VIS_INFO(), null);
		Assert.Equal(BTL_DMG_REACT.HUKKATSU, viscom.GetVISCOMMAND(0).target_info[1].reaction);

		BTL_MONSTER_PARAM mp = btl_act.bactGetMonsterParam(mon.unit_id);
		Order(hero, ACTION_LIST_E.NUSUTTO_GARI, GROUP_ID.MONSTERS1, TARGET_RANGE.ONE);
		brsCSteal[] steals = Enumerable.Range(0, 2).Select(i => {
			brsCActionResult r = dq_battle.PlayAction(hero, null);
			r.GetStart();
			brsCSteal st = r.Get().GetStealResult();
			r.GetEnd();
			if (i == 0) {
				viscom = new VIS_COMMAND();
				btl_viscom.CreateVisCommand(viscom, r, new CREATE_VIS_INFO(), null);
			}
			return st;
		}).ToArray();
		Assert.True(steals[0].Success());
		Assert.Equal(mp.aItem[0], steals[0].GetStealItemNo());
		Assert.False(steals[1].Success());						// once only
		Assert.Equal(BTL_DMG_REACT.STEAL_ITEM, viscom.GetVISCOMMAND(0).target_info[0].reaction);

		CUserData ud = dq_main.SaveData.UserData;
		int str = ud.GetUnitParamCharaID(0).st_param[0];
		Order(hero, ACTION_LIST_E.SEED_POWER, GROUP_ID.HEROES, TARGET_RANGE.ONE);
		rslt = dq_battle.PlayAction(hero, null);
		rslt.GetStart();
		Assert.Equal(2, rslt.Get().GetParamUpResult().GetActualStr());
		rslt.GetEnd();
		Assert.Equal(str + 2, ud.GetUnitParamCharaID(0).st_param[0]);
		Clear();
	}
	// the main loop on the field, the monster and action tables loaded, the hero alone in the party; a scout
	// encounter's list: count monsters of the table's entry 2
	static CMonsterParam ScoutBattle(out ENCOUNT_MONSTER_LIST list, int count)
	{
		btl_cmn.PreCheckSymbolEncount();
		CoreTests.BootA1();
		var param = new CMonsterParam();
		param.Init();
		param.Load(new BytePtr());
		dq_battle_data.btlMonsterParam = param;
		dq_battle.monsterAI.Load(new BytePtr(), param);
		CUserData ud = dq_main.SaveData.UserData;
		ud.InitJoinParyChara(CUserData.PTLINE.PTLINE_INIT);
		ud.JoinPartyChara(0);
		user_param.PlayerLevelUp(0, 1);
		list = new ENCOUNT_MONSTER_LIST { groupCount = 1 };
		list.info[0].monsterID = param.GetArrayData(2).unique_id;
		list.info[0].monsterCount = count;
		return param;
	}

	// A scout encounter (btl_cmn.ScoutEncount with its monster list and first strike) starts the battle in the main
	// loop with the list's monsters; the party strikes first, kept while the battle screen comes up: in the first
	// round the monsters lose their turns, in the next they act again.
	[Fact]
	public void Encounter_AScoutBattleMeetsItsMonstersAndThePartyStrikesFirst()
	{
		CMonsterParam param = ScoutBattle(out ENCOUNT_MONSTER_LIST list, 2);
		list.first_atk = FIRST_ATTACK.PLAYER;
		try {
			Assert.True(btl_cmn.ScoutEncount(list));
			Frame();
			Assert.True(dq_main.IsBattleMode());
			Assert.Equal(btl_cmn.ENCOUNT_TYPE.SCOUT, btl_cmn.GetEncountType());
			BTL_CHARA_INFO[] mons = dq_battle.btlChrMan.GetAliveMonsters().ToArray();
			Assert.Equal(new[] { list.info[0].monsterID, list.info[0].monsterID }, mons.Select(m => m.unit_id));
			BTL_CHARA_INFO hero = dq_battle.btlChrMan.GetCharaInfoPtrUnitId(1000);
			hero.sts_param.hp[1] = 999;
			hero.ai_params.playerAIType = PLAYER_AI_TYPE.NULL;
			Order(hero, ACTION_LIST_E.GUARD, GROUP_ID.HEROES, TARGET_RANGE.ONE);
			for (int i = 0; i < 3; i++) Frame();			// the main loop's frames while the battle screen loads

			dq_battle.monsterAI.decideMonsterAction(dq_battle.btlChrMan.GetCharaInfoPtr());
			Assert.All(mons, m => Assert.Equal(0, m.ai_params.action_count_max));
			Assert.Equal(1, hero.ai_params.action_count_max);
			for (int i = 0; i < 4; i++) Frame();			// the round played, a turn a frame
			dq_battle.monsterAI.decideMonsterAction(dq_battle.btlChrMan.GetCharaInfoPtr());
			Assert.All(mons, m => Assert.Equal(1, m.ai_params.action_count_max));
		} finally {
			dq_battle.SetOrderEncount(-1, null);
			Clear();
		}
	}

	// The monster team, from the battle screen's buttons: a member's call (TEAM_CALL) picks the team when it is ordered (the
	// first the party may call: a named one of the save's list), for its order's text; the round brings its members into the roster as the
	// party's NPC group (MONSTER_EX units, stats from the monster table) and the next turn shows the team window; its
	// fight has the team fight while the party stands by; run sends the team back (TEAM_BACK): it leaves and the party
	// acts again.
	[Fact]
	public void Team_TheCalledTeamFightsForThePartyUntilSentBack()
	{
		CMonsterParam param = ScoutBattle(out ENCOUNT_MONSTER_LIST list, 1);
		for (int i = 1; i < 4; i++) {
			dq_main.SaveData.UserData.JoinPartyChara(i);
			user_param.PlayerLevelUp(i, 1);				// the party of four stands (not as an earlier test left it)
		}
		user_monsteam.MONSTER_TEAM_MEMBER_INFO member = dq_main.SaveData.MonsterTeam.GetTeamMember(0, 0);
		member.id = param.GetArrayData(1).monsterId;
		dq_main.SaveData.MonsterTeam.SetTeamName(0, mloop.GetSystemString(0));	// named as an event names it (_SET_MONS_TEAM_NAME 0)
		try {
			Assert.True(btl_cmn.ScoutEncount(list));
			Frame();
			foreach (BTL_CHARA_INFO c in dq_battle.btlChrMan.GetCharaInfoPtr()) {
				if (0 <= c.unit_id) c.sts_param.hp[0] = c.sts_param.hp[1] = 999;	// none falls here
			}
			BTL_CHARA_INFO mon = dq_battle.btlChrMan.GetAliveMonsters().First();
			mon.mons_dat ??= new MONSTER_DATA();									// the monster's data and model in the scene, where this
			if (!mloop.GetMainScene().GetCharacter(mon.scene_id)) mloop.GetMainScene().AssignChara(mon.scene_id, new CCharacter2());	// branch puts none
			BattleScreensJobsTests.BuildScene(out BattleTopMenu_V2 top, false, false);	// the battle scene's objects
			var font = new GameObject("font").AddComponent<UIFont>();		// the name plates' font
			foreach (PrefabChildTag p in BattleMonsterName.Get().windowControl.windowPrefab.GetComponent<PrefabTag>().prefabChildList) p.textList[0].font = font;
			Frames(8);
			BattleMenuProcess process = BattleGUIMenu.Get().Process;
			// the hero's call from the command menu's skills: no row offers it (nothing gives a member TEAM_CALL), so
			// the decide a row would make (BattleCommandMenuSkill.PressDecide): the team is picked as it is ordered, and
			// once the others have their orders the hero's balloon names the team (named from the shipped system strings)
			BattleCommandMenu_V2 cmd = BattleCommandMenu_V2.Get();
			BattleScreensJobsTests.ListRows(cmd.skillCommandMenu = BattleScreensJobsTests.Child<BattleCommandMenuSkill>(cmd.transform.parent.gameObject, "Skill"));
			top.SendMessage("PressChangeActionP1");
			Frames(4);
			cmd.SendMessage("PressSkill");
			Frames(1);
			process.SetUseSkill(ACTION_LIST_E.TEAM_CALL, GROUP_ID.HEROES, 0);
			process.EndProcess();
			Assert.Equal(0, battle_cmd.DQCmdBattleMan.NowCallTeam());
			for (int i = 1; i < 4; i++) {					// the others defend: the menu ends and the balloons show the orders
				Frames(12);
				Assert.Equal(i, cmd.targetPlayerOrder);
				cmd.SendMessage("PressDefense");
			}
			Frames(12);
			Assert.Equal("team call" + MsgUtility.MarkRArrow + "Slime Squad", top.windowControl.GetActionText()[0].text);	// the hero's balloon: the call's name (the word table's) and the team
			top.SendMessage("PressStartBattle");
			Frames(20);
			BTL_CHARA_INFO mate = dq_battle.btlChrMan.GetCharaInfoPtrGroupList(GROUP_ID.NPC, 0);
			Assert.Equal(param.GetArrayData(1).unique_id, mate.unit_id);
			Assert.Equal(UNIT_CATEGORY.MONSTER_EX, mate.GetUnitCategory());
			Assert.Equal(0, battle_cmd.DQCmdBattleMan.NowCallTeam());
			Assert.True(battle_cmd.DQCmdBattleMan.IsNowTeamCalled());
			Assert.True(top.battleLoadWindow.IsCreateWindow);

			BTL_CHARA_INFO hero = dq_battle.btlChrMan.GetCharaInfoPtrUnitId(1000);
			top.SendMessage("PressStartMonsterTeamBattle");	// the team window's fight
			Frames(4);
			Assert.True(hero.IsStandby());
			Assert.True(0 < mate.ai_params.action_count_max);
			Assert.Equal(GROUP_ID.MONSTERS1, mate.ai_params.target_group_id);	// the team fights the monsters
			Frames(20);
			Assert.True(mon.GetHp() < 999);

			top.SendMessage("PressRun");					// with the team up, run sends it back
			Frames(4);
			Assert.Equal(ACTION_LIST_E.TEAM_BACK, mate.ai_params.action_id);
			Frames(20);
			Assert.False(battle_cmd.DQCmdBattleMan.IsNowTeamCalled());
			top.SendMessage("PressStartBattle");
			Frames(4);
			Assert.Null(dq_battle.btlChrMan.GetCharaInfoPtrGroupList(GROUP_ID.NPC, 0));
			Assert.False(hero.IsStandby());
		} finally {
			member.Initialize();
			dq_main.SaveData.MonsterTeam.SetTeamName(0, null);
			btl_monsterteam.Initialize();
			dq_battle.BtlResult.GetResult().result = BTL_ROUND_RESULT.ESCAPE;
			Frame();
			dq_battle.SetOrderEncount(-1, null);
			BattleScreensJobsTests.TearDown();
			Clear();
		}
	}

	// The call's rules: with no team to call nobody comes and no call is marked; the last of the called team falling
	// ends the call (the party acts again from the next round).
	[Fact]
	public void Team_NobodyComesNoCallAndTheWholeTeamFallenEndsIt()
	{
		BTL_CHARA_INFO hero = Fighters(out BTL_CHARA_INFO mon);
		btl_monsterteam.Initialize();					// as the battle's setup: no team picked
		Order(hero, ACTION_LIST_E.TEAM_CALL, GROUP_ID.HEROES, TARGET_RANGE.ONE);
		Assert.Equal(0, dq_battle.PlayAction(hero, null).GetNum());
		Assert.False(battle_cmd.DQCmdBattleMan.IsNowTeamCalled());

		user_monsteam.MONSTER_TEAM_MEMBER_INFO member = dq_main.SaveData.MonsterTeam.GetTeamMember(0, 0);
		member.id = dq_battle_data.btlMonsterParam.GetArrayData(1).monsterId;
		try {
			battle_cmd.DQCmdBattleMan.NowCallingTeam(0);	// the team the fight button picked
			dq_battle.PlayAction(hero, null);
			Assert.True(battle_cmd.DQCmdBattleMan.IsNowTeamCalled());
			BTL_CHARA_INFO mate = dq_battle.btlChrMan.GetCharaInfoPtrGroupList(GROUP_ID.NPC, 0);
			mate.sts_param.hp[1] = 1;
			mon.sts_param.power[1] = 999;
			Order(mon, ACTION_LIST_E.ATTACK, GROUP_ID.NPC, TARGET_RANGE.ONE);
			dq_battle.PlayAction(mon, null);
			Assert.Equal(0, mate.GetHp());
			Assert.False(battle_cmd.DQCmdBattleMan.IsNowTeamCalled());
		} finally {
			member.Initialize();
			btl_monsterteam.Initialize();
			Clear();
		}
	}

	static void Frames(int n)
	{
		for (int i = 0; i < n; i++) Frame();
	}

	// An event battle: the event's request (dq_ctrl_ext.SetRunEventBattle) is taken by the main loop's encounter
	// check (btl_cmn.EventEncount): the battle starts on the event's battle map and angle, runs as an event battle
	// (its monsters keep their full HP), and leaving it ends the event battle.
	[Fact]
	public void Encounter_AnEventsBattleStartsFromTheMainLoopAndEndsWithIt()
	{
		btl_cmn.PreCheckSymbolEncount();
		CoreTests.BootA1();
		Frame();
		Assert.False(btl_cmn.IsRunBattle());					// no request, no battle
		dq_ctrl_ext.SetRunEventBattle(new EV_BTL_INFO_SET { tile_no = EV_BTL.EV_BTL_OOIKA, map_no = 3, map_angle = 0.5f });
		Frame();
		Assert.True(dq_main.IsBattleMode());
		Assert.Equal(btl_cmn.ENCOUNT_TYPE.EVENT, btl_cmn.GetEncountType());
		Assert.True(dq_ctrl_ext.IsRunEventBattle());
		Assert.Equal(EV_BTL.EV_BTL_OOIKA, dq_ctrl_ext.GetEventBattleMonsterGroupID());
		Assert.Equal((int)EV_BTL.EV_BTL_OOIKA, btl_cmn.GetEncountTileNo());
		Assert.Equal(3, btl_cmn.GetBattleMapNo());
		Assert.Equal(0.5f, dq_battle.btlMainInfo.field_angle);
		dq_battle.BtlResult.GetResult().result = BTL_ROUND_RESULT.ESCAPE;
		Frame();
		Assert.False(dq_main.IsBattleMode());
		Assert.False(dq_ctrl_ext.IsRunEventBattle());
		Clear();
	}

	// The arena (battle road): the reception opened by its villager's talk, its menu's own-team match (low) and, rank B
	// won, its second team (low): yes to the match, and its last step decides it (mos_team_arange.DecideMyTeamBtl); the
	// reception closes, the talk ends and the match starts at the main loop's encounter check as the road's event battle
	// of the party against its own team (EV_BTL_BTLLOAD_VS_MYTEAM, type EVBTL_BTLLOAD_MYTEAM): the team's members are the
	// monsters, the team window stays down (it fights the party), the battle's mode is ROAD; in it the monsters never
	// call their friends, where in a plain event battle the same monster calls them.
	[Fact]
	public void Arena_TheDecidedMatchIsThePartyAgainstItsTeamWhoseMonstersCallNoFriends()
	{
		BTL_MONSTER_PARAM p = ArenaTeam(1, 177, 180, 181);		// ranks B, E (a second team) and F won
		System.Array.Fill(p.aAction, (ushort)ACTION_LIST_E.YOBI_DOUSHU_2);	// a monster that only calls its kind
		try {
			Reception(r => r.menuWindow.IsOpen ? r.menuWindow.windowPrefabTag.setInvokeList[1] : null);	// the match, then team 2
			Assert.Equal(1, dq_main.SaveData.UserData.Money);		// no fee
			Frame();
			Assert.True(dq_battle_cond.btlConditionMan.BattleLoadInMyParty());
			Assert.Equal(1, dq_battle_cond.btlConditionMan.GetBattleLoadTeamID());
			Assert.Equal(DQ_BATTLE_MODE.ROAD, dq_battle.btlMainInfo.btl_mode);
			BTL_CHARA_INFO mon = Assert.Single(dq_battle.btlChrMan.GetAliveMonsters());
			Assert.Equal(p.unique_id, mon.unit_id);
			Assert.Equal(UNIT_CATEGORY.MONSTER_EX, mon.GetUnitCategory());
			Assert.False(btl_monsterteam.IsMonsterTeamEnable());
			foreach (BTL_CHARA_INFO c in dq_battle.btlChrMan.GetCharaInfoPtr()) {
				if (c.group_id == GROUP_ID.HEROES) c.ai_params.playerAIType = PLAYER_AI_TYPE.NULL;	// orders given by hand
			}
			dq_battle.monsterAI.decideMonsterAction(dq_battle.btlChrMan.GetCharaInfoPtr());
			Assert.NotEqual(ACTION_LIST_E.YOBI_DOUSHU_2, mon.ai_params.action_id);
			dq_ctrl_ext.GetRunEventBtlInfo().btl_type = EVBTL.EVBTL_EVENT;
			dq_battle.monsterAI.decideMonsterAction(dq_battle.btlChrMan.GetCharaInfoPtr());
			Assert.Equal(ACTION_LIST_E.YOBI_DOUSHU_2, mon.ai_params.action_id);
		} finally {
			ArenaDone();
		}
	}

	// A rank at the reception (first visit: yes to entering, team 1; the rank list's G, yes to its fee): the fee is paid
	// and the rank's three fights follow one another from the main loop, each the road's event battle of the team
	// against the rank's monsters (type EVBTL_BTLLOAD_ENEMY, mode BATTLEROAD): the team on the party's side, the party
	// standing by; the third won records the rank (the scenario flag the reception reads).
	[Fact]
	public void Arena_ARankIsPaidForAndItsThreeFightsWonRecordIt()
	{
		BTL_MONSTER_PARAM p = ArenaTeam(0);
		dq_main.SaveData.UserData.Money = 60;
		try {
			Reception(RankG);
			Assert.Equal(60 - mos_team_arange.GetRankFee(mos_team_arange.BL_RANK.G), dq_main.SaveData.UserData.Money);
			for (int fight = 1; fight <= 3; fight++) {
				Frame();
				CBattleConditionManager cond = dq_battle_cond.btlConditionMan;
				Assert.True(cond.BattleLoadInMyTeam());
				Assert.Equal(mos_team_arange.BL_RANK.G, cond.GetBattleLoadRank());
				Assert.Equal(fight, cond.GetBattleLoadBattleOrder());
				Assert.Equal(DQ_BATTLE_MODE.BATTLEROAD, dq_battle.btlMainInfo.btl_mode);
				Assert.True(btl_monsterteam.IsMonsterTeamEnable());		// the team window shows
				BTL_CHARA_INFO member = dq_battle.btlChrMan.GetCharaInfoPtr().Single(c => c.group_id == GROUP_ID.NPC && 0 <= c.unit_id);
				Assert.Equal(p.unique_id, member.unit_id);		// the team's member, on the party's side
				Assert.All(dq_battle.btlChrMan.GetCharaInfoPtr().Where(c => c.group_id == GROUP_ID.HEROES && 0 <= c.unit_id), h => Assert.True(h.IsStandby()));
				Assert.Equal(102, Assert.Single(dq_battle.btlChrMan.GetAliveMonsters(), m => m.IsSide() == GROUP_ABSID.MONSTER).unit_id);	// the rank's monster
				Assert.False(iBattleLoadReceptionUI.IsVictory(mos_team_arange.BL_RANK.G));
				dq_battle.BtlResult.GetResult().result = BTL_ROUND_RESULT.WIN;
				Frame();
				Assert.False(dq_main.IsBattleMode());
			}
			Assert.True(iBattleLoadReceptionUI.IsVictory(mos_team_arange.BL_RANK.G));
			Frame();
			Assert.False(dq_main.IsBattleMode());		// no fourth
		} finally {
			ArenaDone();
		}
	}

	// A rank won before is fought again free of charge; a rank's fight is lost once the team has fallen (the party stands
	// by): no next fight follows
	[Fact]
	public void Arena_AWonRankIsFreeAndTheTeamsFallLosesItsFight()
	{
		BTL_MONSTER_PARAM p = ArenaTeam(0, 182);		// rank G won
		dq_main.SaveData.UserData.Money = 10;
		try {
			Reception(RankG);
			Assert.Equal(10, dq_main.SaveData.UserData.Money);
			Frame();
			Assert.True(dq_battle_cond.btlConditionMan.BattleLoadIsFirstBattle());
			dq_battle.btlChrMan.GetCharaInfoPtr().Single(c => c.group_id == GROUP_ID.NPC && 0 <= c.unit_id).sts_param.hp[1] = 0;
			Frame();
			Assert.False(dq_main.IsBattleMode());
			Assert.Equal(BTL_ROUND_RESULT.LOSE, dq_battle.BtlResult.GetResult().result);
			Frame();
			Assert.False(dq_main.IsBattleMode());
		} finally {
			ArenaDone();
		}
	}

	// the rank list's G, once the list is up
	static UIButtonInvoke RankG(iBattleLoadReceptionUI r)
	{
		return r.rankListWindow.IsOpen ? r.rankListWindow.windowPrefabTag.setInvokeList[0] : null;
	}

	// the town with the message window and a party of one; a team (named, as the reception calls only those) whose
	// member is the monster of the table's entry 2; the scenario's flags (ranks won, from 182 for G to 175 for S)
	static BTL_MONSTER_PARAM ArenaTeam(int team, params int[] flags)
	{
		btl_cmn.PreCheckSymbolEncount();
		TownJobsTests.BootTown();
		arenaMsg = TownJobsTests.MessageWindows();
		Party(1);
		dq_main.SaveData.UserData.Money = 1;
		foreach (int f in flags) dq_main.SaveData.Scenario.SetBitFlag(f, true);
		dq_main.SaveData.MonsterTeam.SetTeamName(team, "Wolves");
		BTL_MONSTER_PARAM p = dq_battle_data.btlMonsterParam.GetArrayData(2);
		dq_main.SaveData.MonsterTeam.GetTeamMember(team, 0).id = p.monsterId;
		return p;
	}

	static MessageWindow arenaMsg;

	// the arena's reception (iBattleLoadReceptionUI's prefab: its gold, close, menu and rank list windows) opened by its
	// villager's talk (villager 10 of the town e01: the reception's command); each frame its message boxes are read and
	// answered yes, and the button press gives (if any) is tapped; until the reception has closed itself and the talk is over
	static void Reception(System.Func<iBattleLoadReceptionUI, UIButtonInvoke> press)
	{
		GameObject assets = new GameObject("assets");
		assets.SetActive(false);		// a prefab, as an asset is
		iBattleLoadReceptionUI ui = new GameObject("Reception").AddComponent<iBattleLoadReceptionUI>();
		ui.transform.parent = assets.transform;
		PrefabTag t;
		ui.closeBtn = TownTests.Window<iCloseBtnWindow>(0, 0, 1, out t, create: false);
		ui.moneyWindow = TownTests.Window<iMoneyWindow>(0, 0, 0, out t, create: false);
		t.textList = new[] { TownTests.Label(t.transform), TownTests.Label(t.transform), TownTests.Label(t.transform) };
		ui.menuWindow = TownTests.Window<iReceptionMenuWindow>(0, 0, 2, out t, create: false);
		t.otherGameObjectList = new[] { new GameObject("arena, match"), new GameObject("teams") };
		ui.rankListWindow = TownTests.Window<iRankListWindow>(0, 0, 8, out t, create: false);
		ui.mMsgNoList = new System.Collections.Generic.List<int>();
		SubMenuPrefabs sub = TownJobsTests.TalkInTown(10, ui.gameObject, "BattleLoad/Reception", s => {
			s.battleLoadReceptionRoot = new GameObject("receptionRoot");
			s.battleLoadReceptionPrefabPath = "BattleLoad/Reception";
		});
		bool opened = false;
		for (int f = 0; f < 300 && (!opened || dq_main.GetMainCtrlMode() != CM.CM_NORMAL); f++) {
			Frame();
			iBattleLoadReceptionUI r = sub.battleLoadReceptionRoot.GetComponentInChildren<iBattleLoadReceptionUI>();
			opened = opened || r != null;
			if (MessageWindowManager.IsOpened() && arenaMsg.WindowStyle != MessageWindow.Style.Message) {
				TownJobsTests.TapMessage(arenaMsg, arenaMsg.WindowStyle == MessageWindow.Style.MessageWithSelect2 ? 0 : -1);
			}
			UIButtonInvoke btn = (r != null) ? press(r) : null;
			if (btn != null && !r.menuWindow.IsMove && !r.rankListWindow.IsMove) btn.SendMessage("OnClick");
		}
		Assert.True(opened);
		Assert.Equal(0, sub.battleLoadReceptionRoot.transform.childCount);		// closed itself
		Assert.False(UICamera.IsBlockInput());		// input let go
	}

	// what an arena test leaves: the battle (fled), the decided fight, the talk's and message window's state, a new record
	static void ArenaDone()
	{
		mos_team_arange.decided_team_id = -1;
		btl_monsterteam.Initialize();
		dq_battle.BtlResult.GetResult().result = BTL_ROUND_RESULT.ESCAPE;
		Frame();
		TownJobsTests.Done();
		dq_main.SaveData = new CDqSaveData();
		Clear();
	}

	// The battle item table loads with the battle data (dq_battle.LoadBattleDataFile, run as the main loop starts on a
	// map with battles): a weapon's damage correction comes from it, the monsters' spell colours by action, and the
	// party's tactics' AI file (bin/playerai02.bin).
	[Fact]
	public void BattleData_TheBattleItemTableLoadsWithItAndSpellColours()
	{
		var h = new ITEM_DMGHOSEI_INFO();
		btlitemdata.weapon_file_bin = null;
		playerai_data.PlayerAIFile.Init();
		Assert.Equal(0, btlitemdata.getItemDamageHosei(1, h));
		dq_battle.LoadBattleDataFile((FileBytePtr)new BytePtr(new byte[65536]));
		Assert.Equal(1, btlitemdata.getItemDamageHosei(1, h));
		Assert.Equal(defbtlitem_param.WEPITEM_HOSEITYPE_.WEPITEM_HOSEITYPE_DMGSUB, h.type);
		Assert.Equal(10, h.value_i);
		btlitemdata.weapon_file_bin = null;

		CMonsSpelColorInfo colours = dq_battle.MonsSpelColor;	// read with the battle data
		Assert.Equal(new byte[] { 0x40, 0x80, 0xff }, colours.Search((ACTION_LIST_E)9).col);
		Assert.True(colours.Search((ACTION_LIST_E)2).isNull());
		Assert.Equal(3, playerai_data.PlayerAIFile.file.action_num);
	}

	// The bestiary: the slain-monster list is read with the base data at the main loop's start, and gives the battle
	// record each monster's family, and the habitats by area.
	[Fact]
	public void Bestiary_TheSlainListComesWithTheBaseDataAndHabitatsByArea()
	{
		mons_dic_data.DestroyTest();
		Assert.DoesNotContain("Exception", CoreTests.Boot(DQLOOP.MAIN, 3, out App app, f => {
			if (f == 0) main.instance.dbgStartMap = "a_1";
			return false;
		}));
		Assert.Equal(1, mons_dic.GetMonsterType(102));
		Assert.Equal(-1, mons_dic.GetMonsterType(9));			// not in the list

		Fighters(out BTL_CHARA_INFO mon);
		CMonsterHabitat hab = mons_dic.MonsterHabitat;			// read with the base data
		Assert.Equal(0, hab.GetAreaNo(101));					// tile 101: area code 1
		Assert.Equal(1, hab.GetAreaNo(5));						// an event tile with its own code
		Assert.Equal(-1, hab.GetAreaNo(900));
		short[] areas = new short[3];
		Assert.Equal(2, hab.GetHabitatByMonster(100, ref areas, 3));
		Assert.Equal(new short[] { 0, 1, -1 }, areas);				// by its book entry (all three share one), ascending
		Clear();
	}
}
