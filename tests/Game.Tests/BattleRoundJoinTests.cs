// Tests of the battle as the main loop joins its screens to its rules: from an encounter in the walk the battle
// GUI starts and asks for the party's orders; the top menu's choice decides and plays the round; a win shows
// the level-up window before the field comes back.
using System.Reflection;
using UnityEngine;
using Xunit;

namespace GameTests;

using Assert = Xunit.Assert;

public class BattleRoundJoinTests
{
	// the walk's encounter on tile 101 with a party of n at the level, then the battle scene's objects, and the frames
	// in which the GUI starts and the top menu waits for a command; the monster is the tile's wolf
	static BattleTopMenu_V2 EncounterWithTheBattleScene(out BTL_CHARA_INFO mon, int n = 4, int level = 1)
	{
		BattleJobsTests.WalkOnEncounterTile(n, 101, level);
		BattleJobsTests.Frame();		// the encounter
		BattleJobsTests.Frame();		// the battle's scene is loaded
		typeof(VirtualPadDir8).GetField("directionValue", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(FieldGUIManager.GUIPad, Vector2.zero);	// the pad let go: no walk after the battle
		BattleScreensJobsTests.ResourcePrefab("NGUI/Battle/BattleMonstrSelector", 5, 0);	// the attack's cursor and marker, from Resources
		BattleScreensJobsTests.ResourcePrefab("NGUI/Battle/PlayerSymbol", 0, 4);
		BattleGUIMain main = BattleScreensJobsTests.BuildScene(out BattleTopMenu_V2 top, false, false);
		mon = Assert.Single(dq_battle.btlChrMan.GetAliveMonsters());
		Assert.NotNull(mloop.GetMainScene().GetCharacter(mon.scene_id));	// its character in the scene, under its name plate
		var font = new GameObject("font").AddComponent<UIFont>();	// the name plates' labels' font
		foreach (PrefabChildTag p in BattleMonsterName.Get().windowControl.windowPrefab.GetComponent<PrefabTag>().prefabChildList) p.textList[0].font = font;
		for (int i = 0; i < 6; i++) BattleJobsTests.Frame();
		Assert.True(main.IsCommandMenuStarted());
		Assert.True(top.characterTab.IsCreateWindow);
		Assert.False(top.IsDecideCommand);
		return top;
	}

	// fight: the hero's order (attack the monster, as the command menu leaves it) and the others' tactics decide
	// the round; its turns play, the hero's blow fells the monster; the win's experience raises the hero a level,
	// which the level-up window shows, member after member; then the field
	[Fact]
	public void Fight_TheRoundPlaysTheMonsterFallsTheLevelUpShowsThenTheField()
	{
		try {
			BattleTopMenu_V2 top = EncounterWithTheBattleScene(out BTL_CHARA_INFO mon);
			dq_battle.btlChrMan.battle_chara[0].sts_param.power[1] = 200;
			CUserData ud = dq_main.SaveData.UserData;
			user_param.PlayerLevelUp(0, 1);
			ud.AddExp(0, player_grow.GetNextExp(0, 1) - 1);		// one point short of level 2
			int hpMax = ud.GetHpMax(0);
			BattleMenuProcess process = BattleGUIMenu.Get().Process;
			process.SetPlayerMoves(0, BattleTactics.MeireiSasero, BattleCommand.Attack, 0, GROUP_ID.MONSTERS1, 0);
			process.SetPlayerMovesFlag(0, true);

			top.SendMessage("PressStartBattle");
			AfterBattle after = AfterBattle.Get();
			for (int i = 0; i < 20 && !after.levelUpWindow.IsCreateWindow; i++) BattleJobsTests.Frame();

			Assert.Equal(0, mon.GetHp());
			Assert.Equal(BTL_ROUND_RESULT.WIN, btl_ext_func.GetBattleResult());
			Assert.True(dq_main.IsBattleMode());				// the level-up window first
			Assert.Equal(2, ud.GetLevel(0, 0));
			BattleJobsTests.Frame();
			UILabel[] shown = after.levelUpWindow.windowPrefabTag.prefabChildList[1].textList;
			Assert.Equal(Color.green, shown[0].color);			// the hero's max HP grew
			Assert.True(hpMax < ud.GetHpMax(0));
			for (int i = 0; i < 4; i++) {
				Assert.True(dq_main.IsBattleMode());
				after.SendMessage("PressNext");
				for (int f = 0; f < 4 && dq_main.IsBattleMode(); f++) BattleJobsTests.Frame();
			}
			Assert.False(dq_main.IsBattleMode());
			BattleJobsTests.Frame();
			Assert.Equal("FieldNGUI", EngineHost.LoadedAdditiveLevel);
		}
		finally {
			dq_main.SaveData = new CDqSaveData();		// no spoils left for the next battle's tests
			BattleJobsTests.Clear();
			BattleScreensJobsTests.TearDown();
		}
	}

	// fight with a party of one to four, each member by the tactics the save holds for him (no order given): the
	// tactics' AI (CPlayerAI2, with the AI file the battle data loaded) has each strike the wolf with the tactics'
	// attack, and the round plays their blows; each member's balloon names his tactics, at the start and after
	[Fact]
	public void Fight_APartyOfOneToFourFightsByItsTactics()
	{
		for (int n = 1; n <= 4; n++) {
			try {
				BattleTopMenu_V2 top = EncounterWithTheBattleScene(out BTL_CHARA_INFO mon, n);
				UILabel[] balloons = top.windowControl.GetActionText();
				for (int u = 0; u < n; u++) Assert.Equal("By command", balloons[u].text);	// no order yet: his tactics, the save's
				for (int u = 0; u < n; u++) dq_main.SaveData.UserData.SetTactics(u, (int)PLAYER_AI_TYPE.GANGAN);
				mon.sts_param.hp[0] = mon.sts_param.hp[1] = 9999;
				mon.sts_param.power[1] = 0;		// its blows hurt no one: no one to heal
				Assert.NotNull(playerai_data.PlayerAIFile.file);

				top.SendMessage("PressStartBattle");
				for (int i = 0; i < 20; i++) BattleJobsTests.Frame();	// the round, then the next turn's top menu

				Assert.True(mon.GetHp() < 9999);
				for (int u = 0; u < n; u++) {
					BTL_AI_PARAM aip = dq_battle.btlChrMan.GetCharaInfoPtrUnitId(1000 + u).ai_params;
					Assert.Equal(PLAYER_AI_TYPE.GANGAN, aip.playerAIType);
					Assert.Equal(ACTION_LIST_E.ATTACK, aip.action_id);		// the tactics' attack, 75
					Assert.Equal("attack", MsgUtility.GetActionName(aip.action_id));
					Assert.Equal(GROUP_ID.MONSTERS1, aip.target_group_id);
					Assert.Equal("Strike hard", balloons[u].text);	// the next turn: the tactics he fought by
				}
			}
			finally {
				dq_main.SaveData = new CDqSaveData();
				BattleJobsTests.Clear();
				BattleScreensJobsTests.TearDown();
			}
		}
	}

	// fight with a party of two (the empty slots have no tactics): the wolf's blow fells one member, whose status
	// tab shows the dead mark and whose HP tab the battle's 0, while the battle goes on to the next turn
	[Fact]
	public void Fight_APartyOfTwoTheFallenMemberShowsDead()
	{
		try {
			BattleTopMenu_V2 top = EncounterWithTheBattleScene(out BTL_CHARA_INFO mon, 2);
			mon.sts_param.power[1] = 999;
			foreach (BTL_CHARA_INFO c in dq_battle.btlChrMan.GetCharaInfoPtr()) {
				if (c.group_id == GROUP_ID.HEROES) c.sts_param.hp[1] = 1;
			}
			BattleMenuProcess process = BattleGUIMenu.Get().Process;
			process.SetPlayerMoves(0, BattleTactics.MeireiSasero, BattleCommand.Guard, 0, GROUP_ID.HEROES, 0);
			process.SetPlayerMovesFlag(0, true);

			top.SendMessage("PressStartBattle");
			for (int i = 0; i < 20; i++) BattleJobsTests.Frame();	// the round, then the next turn's top menu

			Assert.True(dq_main.IsBattleMode());
			int fallen = dq_battle.btlChrMan.GetCharaInfoPtrUnitId(1000).GetHp() == 0 ? 0 : 1;
			Assert.Equal(0, dq_battle.btlChrMan.GetCharaInfoPtrUnitId(1000 + fallen).GetHp());
			Assert.Equal("_statusWindow_Dead", top.characterTabStatus.windowPrefabTag.prefabChildList[fallen].spriteList[0].spriteName);
			Assert.True(top.characterTabStatus.windowPrefabTag.prefabChildList[fallen].gameObject.activeSelf);
			Assert.Equal("0", top.characterTab.windowPrefabTag.prefabChildList[fallen].textList[2].text);
			Assert.Equal("1", top.characterTab.windowPrefabTag.prefabChildList[1 - fallen].textList[2].text);
		}
		finally {
			dq_main.SaveData = new CDqSaveData();
			BattleJobsTests.Clear();
			BattleScreensJobsTests.TearDown();
		}
	}

	// the round's playback pops its numbers (the battle scene's BattleDamagePop): the wolf's blow on the guarding
	// hero pops its damage over him, and his HP counts from what it was down to what the blow left
	[Fact]
	public void Fight_TheBlowPopsItsDamageAndTheHeroesHPCountsDown()
	{
		try {
			BattleTopMenu_V2 top = EncounterWithTheBattleScene(out BTL_CHARA_INFO mon, 1);
			BTL_CHARA_INFO hero = dq_battle.btlChrMan.GetCharaInfoPtrUnitId(1000);
			hero.sts_param.hp[0] = hero.sts_param.hp[1] = 500;
			mon.sts_param.power[1] = 300;
			BattleMenuProcess process = BattleGUIMenu.Get().Process;
			process.SetPlayerMoves(0, BattleTactics.MeireiSasero, BattleCommand.Guard, 0, GROUP_ID.HEROES, 0);
			process.SetPlayerMovesFlag(0, true);
			BattleDamagePop pop = dq_main.DamagePop();
			Assert.NotNull(pop.damage_sp);			// set up as the scene started

			top.SendMessage("PressStartBattle");
			for (int i = 0; i < 20 && hero.GetHp() == 500; i++) BattleJobsTests.Frame();

			int dmg = 500 - hero.GetHp();
			Assert.True(0 < dmg);
			DQ_DAMAGE_SPRITE num = Assert.Single(pop.damage_sp, d => d.flag);
			Assert.Equal(hero.scene_id, num.scene_id);
			Assert.Equal(dmg, num.val);
			Assert.Equal(HITSCORE.DMG, num.vis_type);
			DQ_HITPOINT_SPRITE hp = Assert.Single(pop.hitpoint_sp, h => h.flag);
			Assert.Equal(hero.scene_id, hp.scene_id);
			Assert.Equal(500, hp.val);
			Assert.Equal(hero.GetHp(), hp.end_val);
			for (int i = 0; i < 40; i++) BattleJobsTests.Frame();
			Assert.Equal(hero.GetHp(), hp.val);		// counted down
		}
		finally {
			dq_main.SaveData = new CDqSaveData();
			BattleJobsTests.Clear();
			BattleScreensJobsTests.TearDown();
		}
	}

	// a turn ordered with the command menu's buttons: the member's tab, its command (the one monster is the
	// attack's target at once), then fight; the round plays and the next turn's top menu waits
	static void OrderAndFight(BattleTopMenu_V2 top, string command)
	{
		top.SendMessage("PressChangeActionP1");
		for (int i = 0; i < 4; i++) BattleJobsTests.Frame();
		BattleCommandMenu_V2.Get().SendMessage(command);
		for (int i = 0; i < 12; i++) BattleJobsTests.Frame();	// the command window hands back to the top menu
		top.SendMessage("PressStartBattle");
		for (int i = 0; i < 20; i++) BattleJobsTests.Frame();
	}

	// charge (Store) from the command menu: the charge goes on the member himself, not on a monster, and his next
	// attack (the command menu's, the tactics' record 75) hits harder than the same attack without it and spends
	// the charge: the blow after it is plain again
	[Fact]
	public void Charge_TheMembersNextAttackHitsHarderNoMonstersTensionChanges()
	{
		try {
			BattleTopMenu_V2 top = EncounterWithTheBattleScene(out BTL_CHARA_INFO mon, 1);
			BTL_CHARA_INFO hero = dq_battle.btlChrMan.GetCharaInfoPtrUnitId(1000);
			hero.sts_param.power[1] = 100;
			mon.sts_param.hp[0] = mon.sts_param.hp[1] = 9999;
			mon.sts_param.power[1] = 0;				// its blows do no harm
			OrderAndFight(top, "PressAttack");
			int plain = 9999 - mon.GetHp();
			Assert.Equal((ACTION_LIST_E)75, hero.ai_params.action_id);

			OrderAndFight(top, "PressCharge");
			Assert.Equal(1, hero.GetTameLevel());
			Assert.Equal(0, mon.GetTameLevel());
			int hp = mon.GetHp();
			OrderAndFight(top, "PressAttack");

			Assert.True(plain < hp - mon.GetHp(), plain + " / " + (hp - mon.GetHp()));
			Assert.Equal(0, hero.GetTameLevel());
			hp = mon.GetHp();
			OrderAndFight(top, "PressAttack");
			Assert.Equal(plain, hp - mon.GetHp());
		}
		finally {
			dq_main.SaveData = new CDqSaveData();
			BattleJobsTests.Clear();
			BattleScreensJobsTests.TearDown();
		}
	}

	// defend from the command menu: the guard is on the member for the round, the monster's blow takes less from
	// him than the same blow the next round, when the guard is gone
	[Fact]
	public void Defend_TheGuardingMemberTakesLessAndTheGuardIsGoneNextRound()
	{
		try {
			BattleTopMenu_V2 top = EncounterWithTheBattleScene(out BTL_CHARA_INFO mon, 1);
			BTL_CHARA_INFO hero = dq_battle.btlChrMan.GetCharaInfoPtrUnitId(1000);
			hero.sts_param.hp[0] = hero.sts_param.hp[1] = 999;
			mon.sts_param.hp[0] = mon.sts_param.hp[1] = 9999;
			mon.sts_param.power[1] = 100;
			OrderAndFight(top, "PressDefense");
			int guarded = 999 - hero.GetHp();
			Assert.False(hero.CheckState(ai_param.BTL_STATUS_GUARD));

			int hp = hero.GetHp();
			OrderAndFight(top, "PressAttack");

			Assert.True(0 < guarded && guarded < hp - hero.GetHp(), guarded + " / " + (hp - hero.GetHp()));
		}
		finally {
			dq_main.SaveData = new CDqSaveData();
			BattleJobsTests.Clear();
			BattleScreensJobsTests.TearDown();
		}
	}

	// item and spell orders as the command menu sets them (aimed at the user): the herb heals the hero and is used
	// up from the bag; member 2's heal spell (action 96) heals it for 3 MP
	[Fact]
	public void ItemAndSpellOrders_HealTheirUsersTheHerbUsedUpTheMpSpent()
	{
		try {
			BattleTopMenu_V2 top = EncounterWithTheBattleScene(out BTL_CHARA_INFO mon);
			mon.sts_param.power[1] = 0;				// its blows do no harm
			CUserData ud = dq_main.SaveData.UserData;
			ud.PartyItemData.GetItem(0, 1);			// a herb (item 1: action YAKUSOU, heals 30)
			user_param.PlayerLevelUp(2, 1);			// member 2's heal spell
			BTL_CHARA_INFO hero = dq_battle.btlChrMan.battle_chara[0], healer = dq_battle.btlChrMan.battle_chara[2];
			hero.sts_param.hp[0] = healer.sts_param.hp[0] = 100;
			hero.sts_param.hp[1] = healer.sts_param.hp[1] = 10;
			healer.sts_param.mp[1] = 8;
			BattleMenuProcess process = BattleGUIMenu.Get().Process;
			process.SetPlayerMoves(0, BattleTactics.MeireiSasero, BattleCommand.Tools, 1, GROUP_ID.HEROES, 0);
			process.SetPlayerMovesFlag(0, true);
			process.SetPlayerMoves(2, BattleTactics.MeireiSasero, BattleCommand.Spell, 96, GROUP_ID.HEROES, 2);
			process.SetPlayerMovesFlag(2, true);

			top.SendMessage("PressStartBattle");
			for (int i = 0; i < 20 && (healer.sts_param.mp[1] == 8 || hero.sts_param.hp[1] == 10); i++) BattleJobsTests.Frame();

			Assert.Equal(40, hero.sts_param.hp[1]);
			Assert.Equal(0, ud.PartyItemData.CountNumChara(0));
			Assert.Equal(40, healer.sts_param.hp[1]);
			Assert.Equal(5, healer.sts_param.mp[1]);
		}
		finally {
			dq_main.SaveData = new CDqSaveData();
			BattleJobsTests.Clear();
			BattleScreensJobsTests.TearDown();
		}
	}

	// run: the party's flight decides the round (the monster asleep, it always works): the battle ends as an
	// escape, without spoils; the battle's GUI ended before the field's came
	[Fact]
	public void Run_TheBattleEndsAsAnEscapeWithoutSpoils()
	{
		try {
			BattleTopMenu_V2 top = EncounterWithTheBattleScene(out BTL_CHARA_INFO mon);
			mon.ai_params.status_flag |= (long)ACTION_TARGET_INFO.SLEEP;
			int money = dq_main.SaveData.UserData.Money;
			BattleGUIMenu menu = BattleGUIMenu.Get();
			FieldInfo updating = typeof(BattleGUIMenu).GetField("updateGUIMenu", BindingFlags.NonPublic | BindingFlags.Instance);
			Assert.True((bool)updating.GetValue(menu));

			top.SendMessage("PressRun");
			for (int i = 0; i < 10 && dq_main.IsBattleMode(); i++) BattleJobsTests.Frame();
			BattleJobsTests.Frame();
			Assert.False((bool)updating.GetValue(menu));

			Assert.False(dq_main.IsBattleMode());
			Assert.Equal(BTL_ROUND_RESULT.ESCAPE, btl_ext_func.GetBattleResult());
			Assert.True(0 < mon.GetHp());
			Assert.Equal(money, dq_main.SaveData.UserData.Money);
		}
		finally {
			dq_main.SaveData = new CDqSaveData();		// no spoils left for the next battle's tests
			BattleJobsTests.Clear();
			BattleScreensJobsTests.TearDown();
		}
	}

	// intimidate: the party's threat (the shipped battle table's rates: a party 5 levels over the tile's scares its
	// monsters off) scares the monster off; it escapes and the battle ends, without spoils
	[Fact]
	public void Intimidate_TheMonsterFleesAndTheBattleEnds()
	{
		try {
			BattleTopMenu_V2 top = EncounterWithTheBattleScene(out BTL_CHARA_INFO mon, 1, 6);	// level 6 on a tile of level 1
			mon.sts_param.gold = 5;
			int money = dq_main.SaveData.UserData.Money;

			top.SendMessage("PressThreaten");
			for (int i = 0; i < 10 && dq_main.IsBattleMode(); i++) BattleJobsTests.Frame();

			Assert.False(dq_main.IsBattleMode());
			Assert.True(mon.extinction);					// it fled
			Assert.Equal(money, dq_main.SaveData.UserData.Money);
		}
		finally {
			dq_main.SaveData = new CDqSaveData();
			BattleJobsTests.Clear();
			BattleScreensJobsTests.TearDown();
		}
	}
}
