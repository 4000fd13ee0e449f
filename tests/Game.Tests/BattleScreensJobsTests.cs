// Tests of the battle screens' jobs as the BattleNGUI_V2 scene joins them: the battle GUI's life from
// BattleGUIMain's requests, the top menu's fight / run / intimidate / one member, the party status tabs,
// the enemy names, and the level-up window after battle. The scene's objects are built as its prefabs hold them.
using UnityEngine;
using Xunit;

namespace GameTests;

using Assert = Xunit.Assert;

public class BattleScreensJobsTests
{
	class Tw : UITweener
	{
		protected override void OnUpdate(float factor, bool isFinished) { }
	}

	internal static T Child<T>(GameObject parent, string name) where T : Component
	{
		var go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go.AddComponent<T>();
	}

	static UITweener[] Tweens(GameObject go, int n)
	{
		var list = new UITweener[n];
		for (int i = 0; i < n; i++) {
			list[i] = Child<Tw>(go, "tw" + i);
			list[i].duration = 0.05f;
			list[i].enabled = false;
		}
		return list;
	}

	// a window as its prefab holds it: tweens, labels, other objects and children with a label, a sprite and a tween
	static T Window<T>(string name, int tweens, int texts, int others, int children, int childTexts = 1) where T : GUIDelayWindow
	{
		var assets = new GameObject("assets");
		assets.SetActive(false);	// a prefab asset runs nothing
		var prefab = new GameObject(name + "_prefab");
		prefab.transform.parent = assets.transform;
		var tag = prefab.AddComponent<PrefabTag>();
		tag.tweenList = Tweens(prefab, tweens);
		tag.textList = new UILabel[texts];
		for (int i = 0; i < texts; i++) tag.textList[i] = Child<UILabel>(prefab, "text" + i);
		tag.otherGameObjectList = new GameObject[others];
		for (int i = 0; i < others; i++) tag.otherGameObjectList[i] = Child<Transform>(prefab, "other" + i).gameObject;
		tag.prefabChildList = new PrefabChildTag[children];
		for (int i = 0; i < children; i++) {
			PrefabChildTag c = tag.prefabChildList[i] = Child<PrefabChildTag>(prefab, "child" + i);
			c.textList = new UILabel[childTexts];
			for (int j = 0; j < childTexts; j++) c.textList[j] = Child<UILabel>(c.gameObject, "text" + j);
			c.spriteList = new[] { Child<UISprite>(c.gameObject, "sprite") };
			c.tweenList = Tweens(c.gameObject, 1);
		}
		var win = new GameObject(name).AddComponent<T>();
		win.windowPrefab = prefab;
		return win;
	}

	// the party of four (member 1 fallen) in the save data and in the battle's roster
	static void Party()
	{
		lang_func.SetLanguageCode(eDQ_LANG_CODE.LANG_USA, false);
		MessageTextTests.ClearCommonMsg();
		dq_menu.DQCommandLoad(null, 0, 0, 0);
		dq_main.SaveData = new CDqSaveData();
		CUserData ud = dq_main.SaveData.UserData;
		dq_battle.btlChrMan.Initialize();
		for (int i = 0; i < 4; i++) {
			ud.JoinPartyChara(i);
			ud.name[i] = "Member" + i;
			ud.unit_param[i].hp_max = 20;
			ud.unit_param[i].hp = i == 1 ? 0 : 20;
			BTL_CHARA_INFO c = dq_battle.btlChrMan.battle_chara[i];
			c.unit_id = 1000 + i;
			c.scene_id = (short)i;
			c.group_id = GROUP_ID.HEROES;
			c.alive = i != 1;
			c.sts_param.hp[1] = ud.unit_param[i].hp;
		}
	}

	// the BattleNGUI_V2 scene's objects: the controller, the main, the menus with their windows
	internal static BattleGUIMain BuildScene(out BattleTopMenu_V2 top, bool reset = true, bool party = true)
	{
		if (reset) EngineHost.Reset();
		NGUIResource.CreateInstance();
		NGUIResidentResource.LoadType = NGUIResource.LoadType.Resources;	// the battle's cursor prefabs from Resources
		if (party) Party();
		var root = new GameObject("BattleNGUI_V2");
		root.SetActive(false);		// the scene's objects wake up with their fields set
		var main = Child<BattleGUIMain>(root, "BattleGUIMain");
		main.bgc = Child<BattleGUIController>(root, "BattleGUIController");
		Child<BattleDamagePop>(main.gameObject, "BattleDamagePop");
		var select = Child<EnemySelectManager>(root, "EnemySelectManager");
		select.areaItemPanel = select.gameObject.AddComponent<UIAreaItemPanelRadioButton>();
		select.areaItemPanel.listItems = new UIRadioButton[4];
		for (int i = 0; i < 4; i++) {
			select.areaItemPanel.listItems[i] = Child<UIRadioButton>(select.gameObject, "row" + i);
			select.areaItemPanel.listItems[i].gameObject.AddComponent<UITwiceTapMonster>();
			select.areaItemPanel.listItems[i].gameObject.AddComponent<BoxCollider>();
			select.areaItemPanel.listItems[i].transform.localPosition = new Vector3(0f, -40f * i, 0f);
		}
		Child<BattleGUIMenu>(root, "BattleGUIMenu").enemySelectManager = select;
		top = Child<BattleTopMenu_V2>(root, "BattleTopMenu_V2");
		top.windowControl = Window<BattleTopMenu_V2_Window>("TopWindow", 6, 4, 3, 0);
		top.characterTab = Window<CharacterTabWindow>("CharacterTab", 1, 0, 0, 4, 4);
		top.characterTabStatus = Window<BattleCharacterTabPlayerStatusWindow>("StatusTab", 1, 0, 0, 4);
		top.characterTabStatus.tabWindow = top.characterTab;
		top.battleLoadWindow = Window<BattleLoadWindow>("TeamWindow", 1, 0, 0, 2);
		PrefabTag team = top.battleLoadWindow.windowPrefab.GetComponent<PrefabTag>();	// its fight button, status and monster tabs
		team.setInvokeList = new[] { Child<UIButtonInvoke>(team.gameObject, "fight") };
		foreach (PrefabChildTag tab in team.prefabChildList) {
			tab.prefabChildList = new PrefabChildTag[3];
			for (int i = 0; i < 3; i++) {
				PrefabChildTag c = tab.prefabChildList[i] = Child<PrefabChildTag>(tab.gameObject, "member" + i);
				c.gameObject.AddComponent<BoxCollider>();
				c.textList = new UILabel[5];
				for (int j = 0; j < 5; j++) c.textList[j] = Child<UILabel>(c.gameObject, "text" + j);
				c.spriteList = new[] { Child<UISprite>(c.gameObject, "back"), Child<UISprite>(c.gameObject, "face") };
				c.otherGameObjectList = new[] { Child<UISlider>(c.gameObject, "hp").gameObject, Child<UISlider>(c.gameObject, "mp").gameObject };
				c.tweenList = Tweens(c.gameObject, 1);
			}
		}
		var cmd = Child<BattleCommandMenu_V2>(root, "BattleCommandMenu_V2");
		cmd.windowControl = Window<BattleCommandMenu_V2_Window>("CommandWindow", 9, 1, 0, 0);
		cmd.backButtonWindow = Window<BattleBackButtonWindow>("Back", 1, 0, 0, 0);
		cmd.backCloseButtonWindow = Window<BattleBackCloseButtonWindow>("BackClose", 1, 0, 0, 0);
		cmd.monsterSelectWindow = Child<MonsterSelectWindow>(root, "MonsterSelect");
		cmd.monsterSelectWindow.targetSelectWindow = Window<AttackTargetSelectWindow>("TargetSelect", 1, 5, 0, 0);
		cmd.monsterSelectWindow.attackHistroyRoot = Child<Transform>(root, "histories").gameObject;
		cmd.monsterSelectWindow.prefabTag = cmd.monsterSelectWindow.gameObject.AddComponent<PrefabTag>();
		cmd.monsterSelectWindow.prefabTag.tweenList = Tweens(cmd.monsterSelectWindow.gameObject, 2);
		cmd.listAndCharWindow = Window<ListAndCharaSelectWindow>("ListAndChara", 1, 0, 0, 0);
		cmd.screenTitleWindow = Window<CommonTitleScreen>("Title", 1, 1, 0, 0);
		var names = Child<BattleMonsterName>(root, "BattleMonsterName");
		names.windowControl = Window<BattleMonsterNameWindow>("MonsterNames", 1, 0, 0, 9);
		Child<AfterBattle>(root, "AfterBattle").levelUpWindow = Window<AfterBattleLevelUpWindow>("LevelUp", 1, 1, 0, 2, 6);
		root.SetActive(true);
		return main;
	}

	internal static void TearDown()
	{
		NGUIResidentResource.LoadType = NGUIResource.LoadType.AssetBundle;
		dq_battle.monsterAI = new CMonsterAI();
		MessageTextTests.ClearCommonMsg();
		EngineHost.Reset();
	}

	static void Frames(int n)
	{
		for (int i = 0; i < n; i++) EngineHost.RunFrame(1f / 30f);
	}

	// job: the battle GUI's life and the top menu's fight (BattleGUIMain.GUIStart -> BattleGUIController ->
	// BattleGUIMenu and the top menu's windows; CommandMenuStart -> the top menu waits for a command; fight
	// decides the party's orders; GoNextTurn opens the next turn)
	[Fact]
	public void BattleGUI_StartsTheTopMenuAndFightDecidesTheTurn()
	{
		try {
			BattleGUIMain main = BuildScene(out BattleTopMenu_V2 top);
			main.GUIStart();
			Frames(3);
			Assert.True(BattleMonsterName.Get().windowControl.IsCreateWindow);
			main.CommandMenuStart();
			Frames(3);

			Assert.True(top.characterTab.IsCreateWindow);
			PrefabTag tabs = top.characterTab.windowPrefabTag;
			Assert.Equal("Member2", tabs.prefabChildList[2].textList[0].text);
			Assert.Equal("20", tabs.prefabChildList[2].textList[2].text);
			// the party status tabs: only the fallen member's shows, with the dead mark
			PrefabTag status = top.characterTabStatus.windowPrefabTag;
			Assert.True(status.prefabChildList[1].gameObject.activeSelf);
			Assert.False(status.prefabChildList[0].gameObject.activeSelf);
			Assert.Equal("_statusWindow_Dead", status.prefabChildList[1].spriteList[0].spriteName);
			Assert.False(top.IsDecideCommand);

			top.SendMessage("PressStartBattle");
			Frames(3);
			Assert.True(top.IsDecideCommand);
			Assert.Equal(BattleMenu.Battle, top.DecideMenu);

			main.GoNextTurn();
			Frames(1);
			Assert.False(top.IsDecideCommand);
		}
		finally {
			TearDown();
		}
	}

	// the top menu up and waiting for a command
	static BattleTopMenu_V2 TopMenuWaiting()
	{
		BattleGUIMain main = BuildScene(out BattleTopMenu_V2 top);
		main.GUIStart();
		Frames(3);
		main.CommandMenuStart();
		Frames(3);
		return top;
	}

	// job: the debug battle's auto command (DebugDefs.BATTLE_AUTO_COMMAND, BattleDebug's auto command and its type):
	// the waiting top menu opens the command menu, each member able to act defends by himself, then fight is pressed
	[Fact]
	public void DebugAutoBattle_EachMemberDefendsThenTheTopMenuFights()
	{
		try {
			DebugDefs.BATTLE_AUTO_COMMAND = true;
			BattleDebug.AutoBattleCmd = btl_cmn.AUTO_CMD.FIGHT;
			BattleDebug.AutoBattleCmdType = btl_cmn.AUTO_CMD_TYPE.DEFENSE;
			BattleGUIMain main = BuildScene(out BattleTopMenu_V2 top);
			MessageTextJobsTests.MakeMessageWindow(false);	// the battle's message window, which the auto command reads
			main.GUIStart();
			Frames(3);
			main.CommandMenuStart();
			Frames(3);
			while (UICamera.GetLockCount() > 0) UICamera.UnlockInput("test");	// the message window's and the loads' locks
			for (int i = 0; i < 40 && !top.IsDecideCommand; i++) Frames(1);
			Assert.True(top.IsDecideCommand);
			BattleMenuProcess process = BattleGUIMenu.Get().Process;
			Assert.Equal(BattleMenu.Battle, process.GetPartyMoves());
			foreach (int order in new[] { 0, 2, 3 }) Assert.Equal(BattleCommand.Guard, process.GetDecidePlayerMovesExt(order).command);
		}
		finally {
			DebugDefs.BATTLE_AUTO_COMMAND = false;
			BattleDebug.AutoBattleCmd = btl_cmn.AUTO_CMD.NONE;
			BattleDebug.AutoBattleCmdType = btl_cmn.AUTO_CMD_TYPE.NONE;
			BattleDebug.AutoBattleCmdTypeSetFlag = false;
			TearDown();
		}
	}

	// job: command one member (the member's tab -> BattleCommandMenu_V2 for that member and those after
	// him -> his order; the last one's end brings the top menu back, and fight keeps his order, the
	// others fight by their tactics); job: repeat last turn's orders (GoNextTurn: the decided orders are
	// the next turn's input)
	[Fact]
	public void TopMenu_OneMemberIsCommandedFightKeepsHisOrderAndTheNextTurnRepeatsIt()
	{
		try {
			BattleTopMenu_V2 top = TopMenuWaiting();
			BattleCommandMenu_V2 cmd = BattleCommandMenu_V2.Get();
			top.SendMessage("PressChangeActionP4");
			Frames(4);
			Assert.Equal(3, cmd.targetPlayerOrder);
			Assert.True(cmd.monsterSelectWindow.IsCreateWindow);

			cmd.SendMessage("PressDefense");
			Frames(6);					// the command window moves out and hands back to the top menu
			BattleMenuProcess process = BattleGUIMenu.Get().Process;
			Assert.Equal(BattleCommand.Guard, process.GetDecidePlayerMovesExt(3).command);
			Assert.False(top.IsDecideCommand);

			top.SendMessage("PressStartBattle");
			Frames(3);
			Assert.True(top.IsDecideCommand);
			Assert.Equal(BattleCommand.Guard, process.GetDecidePlayerMovesExt(3).command);
			Assert.Equal(BattleCommand.Strategy, process.GetDecidePlayerMovesExt(0).command);

			var param = new CMonsterParam();		// the battle's action table, as the battle loads it
			param.Init();
			param.Load(new BytePtr());
			dq_battle.monsterAI.Load(new BytePtr(), param);
			BattleGUIMain.Instance.GoNextTurn();
			Frames(1);
			BattlePlayerCommand again = process.GetValidPlayerMovesInputing(3);
			Assert.True(again.isSetted);
			Assert.Equal(BattleCommand.Guard, again.command);
			Assert.Equal(BattleTactics.MeireiSasero, again.operation);
			Assert.Equal(BattleCommand.Strategy, process.GetValidPlayerMovesInputing(0).command);
		}
		finally {
			TearDown();
		}
	}

	// job: run and intimidate: the choice is the party's, decided only once the windows have moved out
	[Theory]
	[InlineData("PressRun", BattleMenu.Escape)]
	[InlineData("PressThreaten", BattleMenu.Threaten)]
	public void TopMenu_RunAndIntimidateDecideAfterTheWindowsMoveOut(string button, BattleMenu want)
	{
		try {
			BattleTopMenu_V2 top = TopMenuWaiting();
			top.SendMessage(button);
			Frames(1);
			Assert.False(top.IsDecideCommand);
			Frames(4);
			Assert.True(top.IsDecideCommand);
			Assert.Equal(want, top.DecideMenu);
			Assert.Equal(BattleCommand.Strategy, BattleGUIMenu.Get().Process.GetDecidePlayerMovesExt(2).command);
		}
		finally {
			TearDown();
		}
	}

	// job: the level-up window after battle (BattleGUIMain.LevelUpStart -> BattleGUIController -> AfterBattle:
	// each member's window in turn, a tap goes on; after the last the flow exits, which the battle reads)
	[Fact]
	public void AfterBattle_ShowsEachMemberInTurnAndExitsAfterTheLast()
	{
		try {
			BattleGUIMain main = BuildScene(out BattleTopMenu_V2 top);
			AfterBattle after = AfterBattle.Get();
			main.LevelUpStart();
			Frames(3);
			Assert.True(after.levelUpWindow.IsCreateWindow);
			Assert.False(main.IsLevelUpFlowEnd());
			for (int i = 0; i < 3; i++) {
				after.SendMessage("PressNext");
				Frames(3);
				Assert.False(main.IsLevelUpFlowEnd());
			}
			after.SendMessage("PressNext");
			Frames(4);
			Assert.True(main.IsLevelUpFlowEnd());
		}
		finally {
			TearDown();
		}
	}

	// the window's values: before = now less what the levels added; a value that grew shows green
	[Fact]
	public void LevelUpWindow_ShowsTheGainsInGreen()
	{
		try {
			EngineHost.Reset();
			Party();
			AfterBattleLevelUpWindow win = Window<AfterBattleLevelUpWindow>("LevelUp", 1, 1, 0, 2, 6);
			win.CreateStart();
			var up = new CUserData.LEVELUP_INFO();
			up.hpmp[0] = 5;
			up.param[2] = 2;
			win.Prepare(2, new System.Collections.Generic.List<CUserData.LEVELUP_INFO> { up });
			UILabel[] after = win.windowPrefabTag.prefabChildList[1].textList;
			Assert.Equal(Color.green, after[0].color);		// max HP
			Assert.Equal(Color.white, after[1].color);		// max MP
			Assert.Equal(Color.green, after[4].color);		// defence
			Assert.Equal(Color.white, after[5].color);
		}
		finally {
			TearDown();
		}
	}

	// a tap on the button where the UI camera shows it
	static void Tap(GameObject button)
	{
		UiCommonTests.Touch(button, true);
		UiCommonTests.Touch(button, false);
	}

	// the common messages: number -> text, as the table's reader parses it
	internal static byte[] MsgTable(params (int num, string text)[] msgs)
	{
		var head = new System.Collections.Generic.List<byte>();
		var body = new System.Collections.Generic.List<byte>();
		head.AddRange(System.BitConverter.GetBytes((ushort)msgs.Length));
		head.AddRange(System.BitConverter.GetBytes((ushort)(4 + 4 * msgs.Length)));
		foreach (var m in msgs) {
			byte[] str = System.Text.Encoding.UTF8.GetBytes(m.text + "\0");
			head.AddRange(System.BitConverter.GetBytes((ushort)m.num));
			head.AddRange(System.BitConverter.GetBytes((ushort)str.Length));
			body.AddRange(str);
		}
		head.AddRange(body);
		return head.ToArray();
	}

	// a monster of the battle: its roster entry (a shipped monster's id) and its character in the scene
	static void Monster(int slot, int unit_id, GROUP_ID group, int listId, bool alive, float x)
	{
		BTL_CHARA_INFO c = dq_battle.btlChrMan.battle_chara[slot];
		c.unit_id = unit_id;
		c.group_id = group;
		c.group_list_id = (short)listId;
		c.alive = alive;
		c.sts_param.hp[1] = alive ? 10 : 0;
		c.scene_id = (short)(40 + slot);
		c.mons_dat = new MONSTER_DATA();
		var chr = new CCharacter2();
		chr.SetPosition(x, 0f, 30f);
		mloop.GetMainScene().AssignChara(40 + slot, chr);
	}

	// job: enemy names with their counts (the top menu's Begin -> BattleMonsterNameWindow): one plate a living
	// group, the group's living count after its name, laid out for the number of groups
	[Fact]
	public void EnemyNames_OnePlateALivingGroupWithItsCount()
	{
		try {
			CoreTests.BootA1();		// the program's start: the shipped words
			BattleGUIMain main = BuildScene(out BattleTopMenu_V2 top, false);
			Monster(4, 100, GROUP_ID.MONSTERS1, 0, true, -10f);
			Monster(5, 100, GROUP_ID.MONSTERS1, 1, true, -8f);
			Monster(6, 100, GROUP_ID.MONSTERS1, 2, false, -6f);
			Monster(7, 102, GROUP_ID.MONSTERS2, 0, true, 10f);
			var font = new GameObject("font").AddComponent<UIFont>();	// the plates' labels' font
			foreach (PrefabChildTag p in BattleMonsterName.Get().windowControl.windowPrefab.GetComponent<PrefabTag>().prefabChildList) p.textList[0].font = font;
			main.GUIStart();
			Frames(3);
			main.CommandMenuStart();
			Frames(3);

			PrefabChildTag[] plates = BattleMonsterName.Get().windowControl.windowPrefabTag.prefabChildList;
			Assert.Equal(new[] { false, true, true, false }, System.Array.ConvertAll(plates[..4], p => p.gameObject.activeSelf));
			Assert.Equal("Jelly blob 2", plates[1].textList[0].text);		// left: the first group, two living
			Assert.Equal("Grey wolf 1", plates[2].textList[0].text);
			Assert.Equal(400f, plates[1].transform.localPosition.y);
			Assert.True(plates[1].transform.localPosition.x < plates[2].transform.localPosition.x);
		}
		finally {
			for (int id = 44; id < 48; id++) mloop.GetMainScene().DeleteChara(id);
			dq_battle.btlChrMan.Initialize();
			TearDown();
		}
	}

	// a prefab of the Resources folder that the code loads by path: a PrefabTag with tweens, icons and positions
	internal static void ResourcePrefab(string path, int tweens, int others)
	{
		var assets = new GameObject("assets");
		assets.SetActive(false);
		var prefab = new GameObject(path);
		prefab.transform.parent = assets.transform;
		var tag = prefab.AddComponent<PrefabTag>();
		tag.tweenList = Tweens(prefab, tweens);
		tag.otherGameObjectList = new GameObject[others];
		tag.positionList = new Transform[others];
		for (int i = 0; i < others; i++) {
			tag.otherGameObjectList[i] = Child<UISprite>(prefab, "icon" + i).gameObject;
			tag.positionList[i] = Child<Transform>(prefab, "pos" + i);
		}
		EngineHost.AddResource(path, prefab);
	}

	// job: pick a target monster (command menu's attack -> EnemySelectManager's rows, one a living monster ->
	// MonsterSelectWindow's cursor on the tapped one -> a second tap decides: the order aims at it and its
	// marker shows the member)
	[Fact]
	public void PickTarget_AttackTapsAMonsterThenDecidesIt()
	{
		try {
			BattleGUIMain main = BuildScene(out BattleTopMenu_V2 top);
			ResourcePrefab("NGUI/Battle/BattleMonstrSelector", 5, 0);
			ResourcePrefab("NGUI/Battle/PlayerSymbol", 0, 4);
			while (UICamera.GetLockCount() > 0) UICamera.UnlockInput("test");
			UiCommonTests.UiCamera();
			var param = new CMonsterParam();
			param.Init();
			param.Load(new BytePtr());
			dq_battle.monsterAI.Load(new BytePtr(), param);
			App.cameraManager = new GameObject("cameras").AddComponent<AppCameraManager>();
			App.cameraManager.SystemInit();
			mglib.mgInit(SCR.SCR_512_448);
			mloop.GetMainScene().InitScene();
			Monster(4, 100, GROUP_ID.MONSTERS1, 0, true, -10f);
			Monster(5, 100, GROUP_ID.MONSTERS1, 1, true, -8f);
			Monster(7, 100, GROUP_ID.MONSTERS2, 0, true, 10f);
			var font = new GameObject("font").AddComponent<UIFont>();
			foreach (PrefabChildTag p in BattleMonsterName.Get().windowControl.windowPrefab.GetComponent<PrefabTag>().prefabChildList) p.textList[0].font = font;
			main.GUIStart();
			Frames(3);
			main.CommandMenuStart();
			Frames(3);
			BattleCommandMenu_V2 cmd = BattleCommandMenu_V2.Get();
			top.SendMessage("PressChangeActionP4");	// the last member: his order decided, the top menu is back
			Frames(4);

			cmd.SendMessage("PressAttack");
			Frames(1);
			UIRadioButton[] rows = BattleGUIMenu.Get().EnemySelectMngr.areaItemPanel.listItems;
			Assert.Equal(new[] { true, true, true, false }, System.Array.ConvertAll(rows, r => r.GetComponent<BoxCollider>().enabled));
			Tap(rows[1].gameObject);
			Assert.Equal(GROUP_ID.MONSTERS1, rows[1].GetComponent<UITwiceTapMonster>().MonsterGroupId);
			Assert.Single(cmd.monsterSelectWindow.GetComponentsInChildren<BattleMonsterSelecter>());
			Tap(rows[1].gameObject);
			Frames(6);

			BattlePlayerCommand order = BattleGUIMenu.Get().Process.GetValidPlayerMovesInputing(3);
			Assert.Equal(BattleCommand.Attack, order.command);
			Assert.Equal(GROUP_ID.MONSTERS1, order.targetGroupId);
			Assert.Equal((short)1, order.targetGroupListId);
			AttackHistory marker = cmd.monsterSelectWindow.attackHistroyRoot.GetComponentInChildren<AttackHistory>();
			Assert.Equal((short)1, marker.groupListId);

			// fight takes the markers down; the next turn's top menu puts the kept order's marker back (the monster's)
			top.SendMessage("PressStartBattle");
			Frames(3);
			Assert.False(marker.gameObject.activeSelf);
			main.GoNextTurn();
			Frames(3);
			main.CommandMenuStart();		// the main loop's next turn
			Frames(3);
			Assert.True(marker.gameObject.activeSelf);
			Assert.Equal(GROUP_ID.MONSTERS1, marker.groupId);
			Assert.Equal((short)1, marker.groupListId);
		}
		finally {
			for (int id = 44; id < 48; id++) mloop.GetMainScene().DeleteChara(id);
			dq_battle.btlChrMan.Initialize();
			TearDown();
		}
	}

	static GameObject Prefab(GameObject assets, string name, int tweens, int texts, int others, int positions, int buttons)
	{
		var prefab = new GameObject(name);
		prefab.transform.parent = assets.transform;
		var tag = prefab.AddComponent<PrefabTag>();
		tag.tweenList = new UITweener[tweens];
		for (int i = 0; i < tweens; i++) {
			tag.tweenList[i] = Child<TweenPosition>(prefab, "tw" + i);
			tag.tweenList[i].enabled = false;
		}
		tag.textList = new UILabel[texts];
		for (int i = 0; i < texts; i++) tag.textList[i] = Child<UILabel>(prefab, "text" + i);
		tag.otherGameObjectList = new GameObject[others];
		for (int i = 0; i < others; i++) tag.otherGameObjectList[i] = Child<UISprite>(prefab, "other" + i).gameObject;
		tag.positionList = new Transform[positions];
		for (int i = 0; i < positions; i++) tag.positionList[i] = Child<Transform>(prefab, "pos" + i);
		tag.setInvokeList = new UIButtonInvoke[buttons];
		for (int i = 0; i < buttons; i++) tag.setInvokeList[i] = Child<UIButtonInvoke>(prefab, "button" + i);
		return prefab;
	}

	// the message window of the system scene, as its prefabs hold it; it builds itself once the resident UI is in
	static void MessageWindowScene()
	{
		var assets = new GameObject("assets");
		assets.SetActive(false);
		EngineHost.AddResource("NGUI/Common/MessageWindow2", Prefab(assets, "sub", 1, 0, 1, 1, 0));
		EngineHost.AddResource("NGUI/Common/Select2", Prefab(assets, "select2", 0, 2, 0, 0, 2));
		EngineHost.AddResource("NGUI/Common/Select3", Prefab(assets, "select3", 0, 3, 0, 0, 3));
		EngineHost.AddResource("NGUI/Common/SendingCursor", new GameObject("cursor"));
		GameObject winPrefab = Prefab(assets, "MessageWindow", 5, 1, 2, 3, 0);
		winPrefab.GetComponent<PrefabTag>().otherGameObjectList[1].AddComponent<BoxCollider>();
		PrefabChildTag tab = Child<PrefabChildTag>(winPrefab, "tab");
		tab.textList = new[] { Child<UILabel>(tab.gameObject, "name") };
		tab.otherGameObjectList = new[] { Child<UISprite>(tab.gameObject, "tab").gameObject };
		winPrefab.GetComponent<PrefabTag>().prefabChildList = new[] { tab };

		new GameObject("MessageWindowRoot");
		var sys = new GameObject("MessageWindowManager");
		sys.SetActive(false);
		var mwm = sys.AddComponent<MessageWindowManager>();
		mwm._controller = sys.AddComponent<MessageWindowControl>();
		mwm._window = Child<MessageWindow>(sys, "MessageWindow");
		mwm._window.windowPrefab = winPrefab;
		mwm._window.select2ButtonFilename = "Common/Select2";
		mwm._window.select3ButtonFilename = "Common/Select3";
		sys.SetActive(true);
	}

	// job: the battle GUI's life as the scene's root: App.LoadGUIScene(Battle) asks for the BattleNGUI_V2 scene;
	// its root BattleNGUI becomes App's GUI root once the message window is up, and DestroyGUI takes it down
	[Fact]
	public void BattleGUI_SceneRootRegistersWhenTheMessageWindowIsUpAndIsDestroyedWithTheGUI()
	{
		try {
			CoreTests.Boot(DQLOOP.MAIN, 10, out App app, f => {
				if (f == 0) global::main.instance.dbgStartMap = "a_1";
				return false;
			});
			NGUIResidentResource.LoadType = NGUIResource.LoadType.Resources;
			var load = NGUIResidentResource.Load();		// as the title's LoadResidentUI
			while (load.MoveNext()) { }
			MessageWindowScene();
			UICamera.LockInput("test");
			UICamera.LockInput("test");

			App.LoadGUIScene(App.GUIScene.Battle);
			Assert.Equal(0, UICamera.GetLockCount());		// entering battle drops the input locks
			BattleGUIMain main = BuildScene(out BattleTopMenu_V2 top, false);
			GameObject root = main.transform.parent.gameObject;
			root.AddComponent<BattleNGUI>();					// the scene's root
			Assert.False(App.isLoadedGUI);
			Frames(4);

			Assert.True(MessageWindowManager.IsMessageWindowUsable());
			Assert.True(App.isLoadedGUI);
			Assert.Equal("MessageWindowRoot", MessageWindowManager.Instance._window.transform.parent.name);	// moved under the scene's UI
			App.DestroyGUI();
			Frames(1);
			Assert.True(root == null);
			Assert.Null(App.GUIRoot);
		}
		finally {
			TearDown();
		}
	}

	// the list window's prefab: five rows, a row tapped twice is decided by the list's menu
	internal static void ListRows(MonoBehaviour decider)
	{
		PrefabTag list = BattleCommandMenu_V2.Get().listAndCharWindow.windowPrefab.GetComponent<PrefabTag>();
		var panel = Child<UIAreaItemPanelRadioButton>(list.gameObject, "panel");
		panel.listItems = new UIRadioButton[5];
		list.textList = new UILabel[5];
		for (int i = 0; i < 5; i++) {
			panel.listItems[i] = Child<UIRadioButton>(panel.gameObject, "row" + i);
			panel.listItems[i].transform.localPosition = new Vector3(300f, -40f * i, 0f);	// clear of the windows' buttons
			panel.listItems[i].gameObject.AddComponent<BoxCollider>();
			list.textList[i] = panel.listItems[i].gameObject.AddComponent<UILabel>();
		}
		panel.twiceTapScriptWithMethodToInvoke = decider;
		panel.twiceTapMethodToInvoke = "PressDecide";
		list.areaItemPanelList = new[] { panel };
	}

	// the battle GUI up, the top menu waiting, one member's tab pressed
	static void CommandOne(BattleGUIMain main, BattleTopMenu_V2 top, string tab)
	{
		main.GUIStart();
		Frames(3);
		main.CommandMenuStart();
		Frames(3);
		top.SendMessage(tab);
		Frames(4);
	}

	// job: the command menu's skills (BattleCommandMenu_V2's skill button -> BattleMenuProcess -> the list of the
	// member's learned skills: the points in his skill lines against skill_info.txt -> the one tapped twice, a skill on
	// himself, is his order)
	[Fact]
	public void CommandMenu_SkillListHasTheSkillsHisPointsTeachAndTheChosenOneIsTheOrder()
	{
		try {
			CoreTests.BootA1();		// the program's start: the shipped words
			BattleGUIMain main = BuildScene(out BattleTopMenu_V2 top, false);
			while (UICamera.GetLockCount() > 0) UICamera.UnlockInput("test");
			UiCommonTests.UiCamera();
			var param = new CMonsterParam();		// the battle's action table, as the battle loads it
			param.Init();
			param.Load(new BytePtr());
			dq_battle.monsterAI.Load(new BytePtr(), param);
			BattleCommandMenu_V2 cmd = BattleCommandMenu_V2.Get();
			ListRows(cmd.skillCommandMenu = Child<BattleCommandMenuSkill>(cmd.gameObject.transform.parent.gameObject, "Skill"));
			dq_main.SaveData.UserData.unit_param[3].skill_param[0] = 4;	// his first line reaches its first skill
			CommandOne(main, top, "PressChangeActionP4");
			cmd.SendMessage("PressSkill");
			Frames(1);
			UILabel[] rows = cmd.listAndCharWindow.windowPrefabTag.textList;
			Assert.Equal("cover", rows[0].text);		// the skill's word
			Assert.Equal(MsgUtility.MarkNone, rows[1].text);
			GameObject row = cmd.listAndCharWindow.windowPrefabTag.areaItemPanelList[0].listItems[0].gameObject;
			Tap(row);
			Tap(row);
			Frames(2);
			BattlePlayerCommand order = BattleGUIMenu.Get().Process.GetDecidePlayerMovesExt(3);
			Assert.Equal(BattleCommand.Ability, order.command);
			Assert.Equal((int)ACTION_LIST_E.MIGAWARI, order.subject);
			Assert.Equal(GROUP_ID.HEROES, order.targetGroupId);
		}
		finally {
			TearDown();
		}
	}

	// job: the command menu's tactics (BattleCommandMenu_V2 -> the list window with the tactics, the member's
	// present one lit -> a tapped one, tapped again, is his order)
	[Fact]
	public void CommandMenu_TacticsListLightsThePresentOneAndTheChosenOneIsTheOrder()
	{
		try {
			BattleGUIMain main = BuildScene(out BattleTopMenu_V2 top);
			while (UICamera.GetLockCount() > 0) UICamera.UnlockInput("test");
			UiCommonTests.UiCamera();
			dq_main.SaveData.UserData.SetTactics(3, (int)PLAYER_AI_TYPE.LIFE);
			BattleCommandMenu_V2 cmd = BattleCommandMenu_V2.Get();
			ListRows(cmd.strategyCommandMenu = Child<BattleCommandMenuStrategy>(cmd.gameObject.transform.parent.gameObject, "Strategy"));
			CommandOne(main, top, "PressChangeActionP4");

			cmd.SendMessage("PressStrategy");
			Frames(1);
			UIRadioButton[] rows = cmd.listAndCharWindow.windowPrefabTag.areaItemPanelList[0].listItems;
			Assert.True(rows[(int)PLAYER_AI_TYPE.LIFE].Value);
			Assert.Equal("Build tension", cmd.listAndCharWindow.windowPrefabTag.textList[4].text);	// the rows' tactics names
			Tap(rows[4].gameObject);
			Tap(rows[4].gameObject);
			Frames(2);

			BattlePlayerCommand order = BattleGUIMenu.Get().Process.GetDecidePlayerMovesExt(3);
			Assert.Equal(BattleCommand.Strategy, order.command);
			Assert.Equal(BattleUtility.ConvertTacticsType(PLAYER_AI_TYPE.TENSION), order.operation);
		}
		finally {
			TearDown();
		}
	}
}
