// Tests of the town's jobs that start with a message box: resting at the inn (iInnUI -> CtrlRest), banking (iBankUI ->
// CtrlColculator), selling (CtrlTopMenu -> CtrlSell), the church's fees, saving and return to the title (ChurchUI,
// ChurchCtrlTreat, ChurchCtrlPray). The message window and the screens' windows are built as their prefabs hold them.
using System.Reflection;
using UnityEngine;
using Xunit;

namespace GameTests;

using Assert = Xunit.Assert;

public class TownJobsTests
{
	const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

	static T Child<T>(GameObject parent, string name) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go.AddComponent<T>();
	}

	// the message window as the system scene holds it (MessageWindowManager, the window with its control, its prefabs),
	// made as the message tests make it, over the field already booted (whose start loaded the menu's message tables)
	internal static MessageWindow MessageWindows()
	{
		typeof(MsgUtil.MessageBox).GetField("_isOpen", Any).SetValue(null, false);
		MessageWindowManager mgr = MessageTextJobsTests.MakeMessageWindow(false);
		NGUIResidentResource.LoadType = NGUIResource.LoadType.AssetBundle;
		EngineHost.RunFrame(1f / 30f);		// Start: the window is made once its prefabs are loaded
		Assert.True(MessageWindowManager.IsMessageWindowUsable());
		return mgr.WindowControl;
	}

	// a tap on the open message window, or on choice 0 (yes) / 1 (no) of its buttons, once the window has let the last go
	internal static void TapMessage(MessageWindow win, int button = -1)
	{
		if (win.IsInput) {
			return;		// the last tap is still held
		}
		if (button < 0) {
			win.windowPrefabTag.setInvokeList[0].SendMessage("OnClick");
			return;
		}
		int set = win.WindowStyle == MessageWindow.Style.MessageWithSelect3 ? 1 : 0;		// the choice buttons under the pop-up
		win.popUpWindowPrefabTag.positionList[0].GetChild(set).GetComponent<PrefabTag>().setInvokeList[button].SendMessage("OnClick");
	}

	// the field at a_1 as the main loop runs it, with the field GUI's manager and the character tab of the menus
	internal static FieldCharacterTab BootTown()
	{
		string log = CoreTests.Boot(DQLOOP.MAIN, 10, out App app, f => {
			if (f == 0) main.instance.dbgStartMap = "a_1";
			return false;
		});
		Assert.DoesNotContain("Exception", log);
		dq_main.SaveData = new CDqSaveData();		// a new record: no party or items left by other tests
		FieldGUIManager fgm = new GameObject("FieldGUI").AddComponent<FieldGUIManager>();
		fgm.enabled = false;	// its Start loads the field's windows
		GameObject tabObj = new GameObject("tab");
		tabObj.SetActive(false);
		FieldCharacterTab tab = tabObj.AddComponent<FieldCharacterTab>();
		PrefabTag t;
		tab.characterTabStatus = TownTests.Window<FieldCharacterTabPlayerStatusWindow>(0, 0, 0, out t, create: false);
		tab.characterTab = TownTests.Window<FieldCharacterTabWindow>(0, 0, 0, out t, create: false);
		tab.backCloseBtn = TownTests.Window<FieldBackCloseButtonWindow>(0, 0, 0, out t, create: false);
		tab.closeBtn = TownTests.Window<FieldCloseButtonWindow>(0, 0, 0, out t, create: false);
		tab.partyBag = TownTests.Window<FieldPartyBagWindow>(0, 0, 0, out t);
		foreach (GUIDelayWindow w in new GUIDelayWindow[] { tab.characterTabStatus, tab.characterTab, tab.backCloseBtn, tab.closeBtn, tab.partyBag }) {
			w.transform.parent = tabObj.transform;
		}
		tabObj.SetActive(true);
		tab.enabled = false;	// its windows are not drawn here
		return tab;
	}

	// job: rest at the inn (the innkeeper's talk opens the inn's prefab: iInnUI with its top menu, gold and close windows).
	// The greeting box, the top menu's rest button, the rest box: the fee for each living member is paid and HP/MP are
	// restored, then the inn closes.
	[Fact]
	public void Inn_RestPaysForEachLivingMemberAndRestoresHpAndMp()
	{
		CUserData ud = InnParty(100);
		DQ_PERSON_STATUS_PARAM p0 = ud.GetUnitParamCharaID(0), p1 = ud.GetUnitParamCharaID(1);
		Assert.True(RestAtTheInn());		// the inn closed itself
		Assert.Equal(100 - 6, ud.Money);
		Assert.Equal(30, p0.hp);
		Assert.Equal(10, p0.mp);
		Assert.Equal(0, p1.hp);
		Done();
	}

	// the inn's fee is for every living member: with less gold the inn says so and closes, nothing paid, nobody rested
	[Fact]
	public void Inn_TooLittleGoldPaysNothingAndRestsNobody()
	{
		CUserData ud = InnParty(5);
		Assert.True(RestAtTheInn());
		Assert.Equal(5, ud.Money);
		Assert.Equal(5, ud.GetUnitParamCharaID(0).hp);
		Assert.Equal(1, ud.GetUnitParamCharaID(0).mp);
		Done();
	}

	// the field, the message window and a party: the hero hurt, the second member dead; the inn of 6 gold a head
	static CUserData InnParty(int money)
	{
		BootTown();
		msgWin = MessageWindows();
		CUserData ud = dq_main.SaveData.UserData;
		ud.Money = money;
		ud.JoinPartyChara(0);
		ud.JoinPartyChara(1);
		DQ_PERSON_STATUS_PARAM p0 = ud.GetUnitParamCharaID(0), p1 = ud.GetUnitParamCharaID(1);
		p0.hp_max = 30; p0.hp = 5; p0.mp_max = 10; p0.mp = 1;
		p1.hp_max = 20; p1.hp = 0;		// dead: no fee, not raised
		return ud;
	}

	static MessageWindow msgWin;

	// the inn's prefab (iInnUI with its top menu, gold and close windows) opened by the innkeeper's talk (villager 4 of
	// the town e01: the inn command, inn 1): the greeting read, the rest button pressed and every box read; true once
	// the inn has closed itself and the talk is over
	static bool RestAtTheInn()
	{
		iInnUI inn = Prefab<iInnUI>("Inn");
		GameObject prefab = inn.gameObject;
		PrefabTag t;
		inn.topMenu = TownTests.Window<iInnTopMenu>(0, 0, 2, out t, create: false);
		t.textList = new[] { Child<UILabel>(t.gameObject, "stay"), Child<UILabel>(t.gameObject, "rest") };
		inn.closeBtn = TownTests.Window<iCloseBtnWindow>(0, 0, 1, out t, create: false);
		inn.moneyWindow = TownTests.Window<iMoneyWindow>(0, 0, 0, out t, create: false);
		t.textList = new[] { Child<UILabel>(t.gameObject, "g"), Child<UILabel>(t.gameObject, "unit"), Child<UILabel>(t.gameObject, "label") };
		SubMenuPrefabs sub = TalkInTown(4, prefab, "Inn/Inn", s => {
			s.innRoot = new GameObject("innRoot");
			s.innPrefabPath = "Inn/Inn";
		});
		for (int f = 0; f < 30 && !inn.topMenu.IsOpen; f++) {
			EngineHost.RunFrame(1f / 30f);
			if (MessageWindowManager.IsOpened()) TapMessage(msgWin);
		}
		Assert.Equal(1, dq_shop.shop_menu_info.id);
		Assert.True(inn.topMenu.IsOpen);
		inn.topMenu.PressRestBtn();
		for (int f = 0; f < 60 && sub.innRoot.transform.childCount > 0; f++) {
			EngineHost.RunFrame(1f / 30f);
			if (MessageWindowManager.IsOpened()) TapMessage(msgWin);
		}
		for (int f = 0; f < 5 && dq_main.GetMainCtrlMode() != CM.CM_NORMAL; f++) EngineHost.RunFrame(1f / 30f);
		return sub.innRoot.transform.childCount == 0 && dq_main.GetMainCtrlMode() == CM.CM_NORMAL && !UICamera.IsBlockInput();
	}

	// job: save at the church (the prayer, ChurchCtrlPray): yes to praying, slot 2 picked, yes to writing there; the save
	// sound runs out, the record is written to the slot, and yes to going on leaves the church
	[Fact]
	public void ChurchPray_YesThenASlotWritesTheRecordThereAndGoingOnLeavesTheChurch()
	{
		string oldPath = System.Environment.GetEnvironmentVariable("GAME_PERSISTENT_PATH");
		string dir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "church-" + System.Guid.NewGuid().ToString("N"));
		System.Environment.SetEnvironmentVariable("GAME_PERSISTENT_PATH", dir);
		try {
			FieldCharacterTab tab = BootTown();
			MessageWindow msg = MessageWindows();
			dq_main.SaveData.UserData.Money = 4321;
			GameObject uiObj = new GameObject("church");
			uiObj.SetActive(false);		// only its buttons' presses are read here
			ChurchUI ui = uiObj.AddComponent<ChurchUI>();
			PrefabTag tt;
			ChurchPrayWindow pray = PrayWindow();
			pray.CreateStart();
			ChurchTitleWindow title = TownTests.Window<ChurchTitleWindow>(0, 0, 0, out tt);
			tab.backCloseBtn.CreateStart();
			ChurchCtrlPray ctrl = new ChurchCtrlPray(ui, pray, title, tab.backCloseBtn, 0, 1000, new ColorChanger());
			ctrl.Init();

			eChurchUIStatus ret = eChurchUIStatus.None;
			bool picked = false;
			var clock = System.Diagnostics.Stopwatch.StartNew();
			while (ret == eChurchUIStatus.None && clock.ElapsedMilliseconds < 5000) {
				ret = ctrl.Update();
				EngineHost.RunFrame(1f / 30f);
				if (pray.IsOpen && !picked) {
					pray.PressSlot1Btn();
					picked = true;
				}
				if (MessageWindowManager.IsOpened()) {
					TapMessage(msg, msg.WindowStyle == MessageWindow.Style.MessageWithSelect2 ? 0 : -1);
				}
				if (dq_sound.IsOpenStreamingMe()) {
					dq_sound.CloseStreamingMe();	// the save fanfare has run out (the stand-in's streams never end by themselves)
				}
				System.Threading.Thread.Sleep(5);
			}
			Assert.Equal(eChurchUIStatus.InitLeaveChurchMessage, ret);
			CDqSaveData saved = new CDqSaveData();
			Assert.True(saved.Load(eSaveCommonProcess.Slot02));
			Assert.Equal(4321, saved.UserData.Money);
			Assert.False(new CDqSaveData().Load(eSaveCommonProcess.Slot01));
		} finally {
			System.Environment.SetEnvironmentVariable("GAME_PERSISTENT_PATH", oldPath);
			if (System.IO.Directory.Exists(dir)) System.IO.Directory.Delete(dir, true);
			Done();
		}
	}

	// the prayer window as its prefab holds it: three save slot rows (name, time, place), four move tweens, a slot light each
	internal static ChurchPrayWindow PrayWindow()
	{
		PrefabTag t;
		ChurchPrayWindow pray = TownTests.Window<ChurchPrayWindow>(3, 3, 0, out t, create: false);
		UITweener[] tw = new UITweener[4];
		for (int i = 0; i < 4; i++) {
			tw[i] = t.gameObject.AddComponent<UiCommonTests.MoveTween>();
			tw[i].enabled = false;
		}
		t.tweenList = tw;
		t.tweenSpecialPlayList = new TweenPlayBase[3];
		for (int i = 0; i < 3; i++) {
			t.tweenSpecialPlayList[i] = t.prefabChildList[i].gameObject.AddComponent<TweenDelayPlay>();
		}
		return pray;
	}

	// job: back to the title from the church (the priest's talk, villager 5 of the town e01, opens ChurchUI, priest 1:
	// greeting, top menu's pray, a slot written, no to going on, the farewell, the fade, each box with its words): the
	// church asks the menu's end action to go to the title and closes itself; the main loop goes to the title
	[Fact]
	public void ChurchUI_SavingThenNotGoingOnAsksForTheTitleAndClosesTheChurch()
	{
		string oldPath = System.Environment.GetEnvironmentVariable("GAME_PERSISTENT_PATH");
		string dir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "church-" + System.Guid.NewGuid().ToString("N"));
		System.Environment.SetEnvironmentVariable("GAME_PERSISTENT_PATH", dir);
		try {
			FieldCharacterTab tab = BootTown();
			MessageWindow msg = MessageWindows();
			CUserData ud = dq_main.SaveData.UserData;
			ud.JoinPartyChara(0);
			dq_menu.GetCmdArgInfo().Initialize();
			ChurchUI ui = OpenChurch(tab, out SubMenuPrefabs sub);

			int choices = 0;
			bool prayed = false, picked = false;
			var clock = System.Diagnostics.Stopwatch.StartNew();
			while (sub.churchRoot.transform.childCount > 0 && clock.ElapsedMilliseconds < 8000) {
				EngineHost.RunFrame(1f / 30f);
				if (!prayed && ui.topMenuWindow.IsOpen) {
					ui.topMenuWindow.PressPrayBtn();
					prayed = true;
				}
				if (!picked && ui.prayWindow.IsOpen) {
					Assert.Equal("1：Empty", ui.prayWindow.windowPrefabTag.prefabChildList[0].textList[0].text);	// no book written yet
					ui.prayWindow.PressSlot0Btn();
					picked = true;
				}
				if (MessageWindowManager.IsOpened() && !msg.IsInput) {
					Assert.NotEqual("", msg.GetLabelText());		// the priest's words
					if (msg.WindowStyle == MessageWindow.Style.MessageWithSelect2) {
						TapMessage(msg, choices++ < 2 ? 0 : 1);	// pray: yes, write: yes, go on: no
					} else {
						TapMessage(msg);
					}
				}
				if (dq_sound.IsOpenStreamingMe()) {
					dq_sound.CloseStreamingMe();	// the save fanfare has run out
				}
				System.Threading.Thread.Sleep(5);
			}
			Assert.Equal(0, sub.churchRoot.transform.childCount);		// the church closed itself
			Assert.Equal(DQ_CMDENDACT.DQ_CMDENDACT_GOTO_TITLE, dq_menu.GetCmdArgInfo().endact);
			Assert.True(new CDqSaveData().Load(eSaveCommonProcess.Slot01));
			for (int f = 0; f < 10 && mloop.GetNowLoopNo() == DQLOOP.MAIN; f++) EngineHost.RunFrame(1f / 30f);
			Assert.Equal(DQLOOP.TITLE, mloop.GetNowLoopNo());	// the main loop has gone back to the title
			// the title's top menu, and the book just written continued: the game again
			TitleJobsTests.Title(new System.IO.StringWriter(), 1, st => { if (st == eTitleUIStatus.UpdateAdventure) TitleJobsTests.PickBook(0); });
		} finally {
			System.Environment.SetEnvironmentVariable("GAME_PERSISTENT_PATH", oldPath);
			if (System.IO.Directory.Exists(dir)) System.IO.Directory.Delete(dir, true);
			dq_menu.GetCmdArgInfo().Initialize();
			Done();
		}
	}

	// the church's prefab (ChurchUI with its top menu, experience, gold, title, prayer and treat windows) opened by the
	// priest's talk (villager 5 of the town e01, priest 1), the character tab's close and back/close buttons under it
	static ChurchUI OpenChurch(FieldCharacterTab tab, out SubMenuPrefabs sub)
	{
		PrefabTag t;
		tab.closeBtn = TownTests.Window<FieldCloseButtonWindow>(0, 0, 1, out t, create: false);
		tab.backCloseBtn = TownTests.Window<FieldBackCloseButtonWindow>(0, 0, 2, out t, create: false);
		tab.closeBtn.transform.parent = tab.backCloseBtn.transform.parent = tab.transform;
		ChurchUI ui = Prefab<ChurchUI>("Church");
		GameObject prefab = ui.gameObject;
		ui.topMenuWindow = TownTests.Window<ChurchTopMenuWindow>(0, 0, 0, out t, create: false);
		ui.topExpWindow = TownTests.Window<ChurchTopExpWindow>(0, 0, 0, out t, create: false);
		t.textList = new UILabel[4];
		for (int i = 0; i < 4; i++) t.textList[i] = Child<UILabel>(t.gameObject, "exp" + i);
		ui.moneyWindow = TownTests.Window<ChurchMoneyWindow>(0, 0, 0, out t, create: false);
		t.textList = new[] { Child<UILabel>(t.gameObject, "g"), Child<UILabel>(t.gameObject, "unit"), Child<UILabel>(t.gameObject, "label") };
		ui.titleWindow = TownTests.Window<ChurchTitleWindow>(0, 0, 0, out t, create: false);
		t.textList = new[] { Child<UILabel>(t.gameObject, "title") };
		ui.prayWindow = PrayWindow();
		ui.treatWindow = TownTests.Window<ChurchTreatWindow>(4, 2, 0, out t, "<num0>G", create: false);
		sub = TalkInTown(5, prefab, "Church/Church", c => {
			c.churchRoot = new GameObject("churchRoot");
			c.churchPrefabPath = "Church/Church";
		});
		for (int f = 0; f < 60 && ChurchUI.Get() == null; f++) EngineHost.RunFrame(1f / 30f);
		return ChurchUI.Get();
	}

	// job: curing poison at the church (the priest's talk opens ChurchUI; its top menu's poison button, ChurchCtrlTreat):
	// the second member picked, yes to the fee; after the healing fanfare the poison is gone, the fee is paid and the gold
	// display counts down to the new sum; back at the top menu, its close closes the church to the field
	[Fact]
	public void ChurchTreat_CuringPoisonPaysTheFeeAndClearsThePoison()
	{
		CUserData ud = PoisonedParty();
		FieldCharacterTab tab = FieldCharacterTab.Get();
		MemberTabs(tab);
		tab.enabled = true;		// as the scene holds it: the church begins and ends it
		var log = new System.IO.StringWriter();
		var oldOut = System.Console.Out;
		System.Console.SetOut(log);
		ChurchUI ui = OpenChurch(tab, out SubMenuPrefabs sub);
		bool pressed = false, picked = false, closed = false;
		var clock = System.Diagnostics.Stopwatch.StartNew();
		while (sub.churchRoot.transform.childCount > 0 && clock.ElapsedMilliseconds < 8000) {
			EngineHost.RunFrame(1f / 30f);
			if (!pressed && ui.topMenuWindow.IsOpen) {
				ui.topMenuWindow.PressTreatPoisonBtn();
				pressed = true;
			}
			if (pressed && !picked && ui.treatWindow.IsOpen) {
				ui.treatWindow.PressMember1Btn();
				picked = true;
			}
			if (picked && !closed && ui.topMenuWindow.IsOpen && !MessageWindowManager.IsOpened()) {
				Assert.Equal(95, ud.Money);
				Assert.Equal(95, ui.moneyWindow.GetDispMoney());
				Assert.Equal(0L, ud.GetUnitParamCharaID(1).status_info & 0x200000L);
				ui.PressCloseBtn();
				closed = true;
			}
			if (MessageWindowManager.IsOpened() && !msgWin.IsInput) {
				TapMessage(msgWin, msgWin.WindowStyle == MessageWindow.Style.MessageWithSelect2 ? 0 : -1);	// the fee: yes
			}
			if (dq_sound.IsOpenStreamingMe()) {
				dq_sound.CloseStreamingMe();	// the healing fanfare has run out
			}
			System.Threading.Thread.Sleep(5);
		}
		Assert.True(closed);
		Assert.Equal(0, sub.churchRoot.transform.childCount);
		for (int f = 0; f < 5 && dq_main.GetMainCtrlMode() != CM.CM_NORMAL; f++) EngineHost.RunFrame(1f / 30f);
		System.Console.SetOut(oldOut);
		Assert.Equal(CM.CM_NORMAL, dq_main.GetMainCtrlMode());
		Assert.False(UICamera.IsBlockInput());		// input let go
		Assert.DoesNotContain("Exception", log.ToString());
		Done();
	}

	// no to the fee: back to the church's menu with the gold kept and the poison left
	[Fact]
	public void ChurchTreat_RefusingTheFeeKeepsTheGoldAndThePoison()
	{
		ChurchMoneyWindow money;
		CUserData ud = PoisonedParty();
		Assert.Equal(eChurchUIStatus.InitTopMenu, Treat(ChurchCtrlTreat.eTreatKind.Poison, false, out money));
		Assert.Equal(100, ud.Money);
		Assert.Equal(0x200000L, ud.GetUnitParamCharaID(1).status_info & 0x200000L);
		Done();
	}

	// reviving the second member: the fee by level, the member back with full HP, the hero walking the field untouched
	[Fact]
	public void ChurchTreat_RevivingAMemberPaysByLevelAndLeavesTheHerosModel()
	{
		ChurchMoneyWindow money;
		CUserData ud = PoisonedParty();
		DQ_PERSON_STATUS_PARAM p1 = ud.GetUnitParamCharaID(1);
		p1.level = 10;
		p1.hp_max = 40;
		p1.hp = 0;
		CCharacter2 hero = mloop.GetMainScene().GetControlChara();
		Vector3 at = hero.GetPosition();
		Assert.Equal(eChurchUIStatus.InitTopMenu, Treat(ChurchCtrlTreat.eTreatKind.Death, true, out money));
		Assert.Equal(100 - 60, ud.Money);
		Assert.Equal(40, p1.hp);
		Assert.Equal(at, mloop.GetMainScene().GetControlChara().GetPosition());
		Done();
	}

	// too little gold for the fee: a yes to it goes the way of a no (the priest's not-paid words), nothing paid, nobody raised
	[Fact]
	public void ChurchTreat_TooLittleGoldForTheFeePaysNothingAndRaisesNobody()
	{
		CUserData ud = PoisonedParty();
		ud.Money = 30;
		DQ_PERSON_STATUS_PARAM p1 = ud.GetUnitParamCharaID(1);
		p1.level = 10;
		p1.hp_max = 40;
		p1.hp = 0;
		Assert.Equal(eChurchUIStatus.InitTopMenu, Treat(ChurchCtrlTreat.eTreatKind.Death, true, out ChurchMoneyWindow money));
		Assert.Equal(30, ud.Money);
		Assert.Equal(0, p1.hp);
		Done();
	}

	// lifting a curse: the fee by level, the curse gone, the member's equipment models read again on the command
	// environment's memory (the menu's load gives it)
	[Fact]
	public void ChurchTreat_LiftingACursePaysByLevelAndClearsTheCurse()
	{
		CUserData ud = PoisonedParty();
		ud.GetUnitParamCharaID(1).level = 2;
		ud.SetStatusInfo(1, 0x2000000L, 1);
		Assert.Equal(eChurchUIStatus.InitTopMenu, Treat(ChurchCtrlTreat.eTreatKind.Curse, true, out ChurchMoneyWindow money));
		Assert.Equal(100 - 60, ud.Money);
		Assert.Equal(0L, ud.GetUnitParamCharaID(1).status_info & 0x2000000L);
		for (int f = 0; f < 3; f++) EngineHost.RunFrame(1f / 30f);
		Done();
	}

	static CUserData PoisonedParty()
	{
		BootTown();
		msgWin = MessageWindows();
		CUserData ud = dq_main.SaveData.UserData;
		ud.Money = 100;
		ud.JoinPartyChara(0);
		ud.JoinPartyChara(1);
		ud.SetStatusInfo(1, 0x200000L, 1);		// poisoned
		return ud;
	}

	// the church's treat windows (list, experience, gold) and ChurchCtrlTreat: the second member picked, the fee answered;
	// the church state it hands back
	static eChurchUIStatus Treat(ChurchCtrlTreat.eTreatKind kind, bool pay, out ChurchMoneyWindow money)
	{
		GameObject uiObj = new GameObject("church");
		uiObj.SetActive(false);
		ChurchUI ui = uiObj.AddComponent<ChurchUI>();
		PrefabTag t;
		ChurchTreatWindow treat = TownTests.Window<ChurchTreatWindow>(4, 2, 0, out t, "<num0>G");
		ChurchTopExpWindow exp = TownTests.Window<ChurchTopExpWindow>(0, 0, 0, out t);
		money = TownTests.Window<ChurchMoneyWindow>(0, 0, 0, out t, create: false);
		t.textList = new[] { Child<UILabel>(t.gameObject, "g"), Child<UILabel>(t.gameObject, "unit"), Child<UILabel>(t.gameObject, "label") };
		money.CreateStart();
		money.Open();
		FieldCharacterTab.Get().backCloseBtn.CreateStart();
		ChurchCtrlTreat ctrl = new ChurchCtrlTreat(ui, treat, exp, null, money, FieldCharacterTab.Get().backCloseBtn, 1, 1100, new ColorChanger());
		ctrl.Init(kind);

		eChurchUIStatus ret = eChurchUIStatus.None;
		bool picked = false;
		var clock = System.Diagnostics.Stopwatch.StartNew();
		while (ret == eChurchUIStatus.None && clock.ElapsedMilliseconds < 8000) {
			ret = ctrl.Update();
			EngineHost.RunFrame(1f / 30f);
			if (!picked && MessageWindowManager.IsOpened()) {
				treat.PressMember1Btn();
				picked = true;
			}
			else if (MessageWindowManager.IsOpened()) {
				TapMessage(msgWin, msgWin.WindowStyle == MessageWindow.Style.MessageWithSelect2 ? (pay ? 0 : 1) : -1);
			}
			if (dq_sound.IsOpenStreamingMe()) {
				dq_sound.CloseStreamingMe();	// the healing fanfare has run out
			}
			System.Threading.Thread.Sleep(5);
		}
		return ret;
	}

	// the member tabs as the field menu's character tab holds them: four tabs, each a radio button with its labels and tap,
	// and over them the members' status (a label and sprite each)
	static void MemberTabs(FieldCharacterTab tab)
	{
		PrefabTag t;
		tab.characterTab = TownTests.Window<FieldCharacterTabWindow>(4, 4, 4, out t, create: false);
		foreach (PrefabChildTag row in t.prefabChildList) {
			row.gameObject.AddComponent<UIRadioButton>();
		}
		tab.characterTabStatus = TownTests.Window<FieldCharacterTabPlayerStatusWindow>(4, 1, 0, out t, create: false);
		foreach (PrefabChildTag row in t.prefabChildList) {
			row.spriteList = new[] { Child<UISprite>(row.gameObject, "status") };
		}
		tab.characterTabStatus.tabWindow = tab.characterTab;
		tab.characterTab.transform.parent = tab.characterTabStatus.transform.parent = tab.transform;
	}

	// a shop list window as its prefab holds it: the list of two panels of six rows (each row a radio button with its name,
	// price and count labels and icon) turned by the circular list, the description, the no-item label, the buttons and tweens
	internal static T SellWindow<T>(bool create = true) where T : GUIDelayWindow
	{
		PrefabTag t;
		T win = TownTests.Window<T>(3, 1, 3, out t, create: false);
		GameObject prefab = t.gameObject;
		UITweener[] tw = { prefab.AddComponent<UiCommonTests.MoveTween>(), prefab.AddComponent<UiCommonTests.MoveTween>() };
		tw[0].enabled = tw[1].enabled = false;
		t.prefabChildList[2].tweenList = tw;
		t.textList = new[] { Child<UILabel>(prefab, "noitem") };
		NGUICircularListManager list = Child<NGUICircularListManager>(prefab, "list");
		list.pageNumberLabel = Child<UILabel>(prefab, "page");
		list.circularPages = new NGUICircularPage[2];
		t.areaItemPanelList = new UIAreaItemPanelRadioButton[2];
		for (int p = 0; p < 2; p++) {
			list.circularPages[p] = Child<NGUICircularPage>(list.gameObject, "panel" + p);
			UIAreaItemPanelRadioButton area = list.circularPages[p].gameObject.AddComponent<UIAreaItemPanelRadioButton>();
			area.descriptionTag = Child<DescriptionTag>(area.gameObject, "desc");
			area.descriptionTag.textList = new[] { Child<UILabel>(area.descriptionTag.gameObject, "text") };
			area.descriptionTag.tweenList = new UITweener[] { area.descriptionTag.gameObject.AddComponent<UiCommonTests.MoveTween>() };
			area.listItems = new UIRadioButton[6];
			for (int r = 0; r < 6; r++) {
				UIRadioButton row = Child<UIRadioButton>(area.gameObject, "row" + r);
				ListItemTag tag = row.gameObject.AddComponent<ListItemTag>();
				tag.textList = new[] { Child<UILabel>(row.gameObject, "name"), Child<UILabel>(row.gameObject, "gold"), Child<UILabel>(row.gameObject, "num") };
				tag.spriteList = new[] { Child<UISprite>(row.gameObject, "icon") };
				row.targetTweenColor = row.gameObject.AddComponent<TweenColor>();		// the cursor's blink
				row.targetTweenColor.enabled = false;
				area.listItems[r] = row;
			}
			t.areaItemPanelList[p] = area;
		}
		t.circularList = new[] { list };
		CommonItemWindow bag = win as CommonItemWindow;
		if (bag != null) {
			// the bag's item type tabs (five, each a position, tween and tap) and its use button child
			PrefabChildTag tabs = Child<PrefabChildTag>(t.prefabChildList[0].gameObject, "tabs");
			t.prefabChildList[0].prefabChildList = new[] { tabs };
			tabs.positionList = new Transform[5];
			tabs.tweenList = new UITweener[5];
			tabs.setInvokeList = new UIButtonInvoke[5];
			for (int i = 0; i < 5; i++) {
				tabs.positionList[i] = Child<UISprite>(tabs.gameObject, "tab" + i).transform;
				tabs.tweenList[i] = tabs.positionList[i].gameObject.AddComponent<UiCommonTests.MoveTween>();
				tabs.tweenList[i].enabled = false;
				tabs.setInvokeList[i] = tabs.positionList[i].gameObject.AddComponent<UIButtonInvoke>();
			}
			PrefabChildTag use = t.prefabChildList[1];
			use.textList = new[] { Child<UILabel>(use.gameObject, "l0"), Child<UILabel>(use.gameObject, "l1") };
			use.tweenList = new UITweener[3];
			use.setInvokeList = new UIButtonInvoke[3];
			for (int i = 0; i < 3; i++) {
				use.tweenList[i] = use.gameObject.AddComponent<UiCommonTests.MoveTween>();
				use.tweenList[i].enabled = false;
				use.setInvokeList[i] = Child<UIButtonInvoke>(use.gameObject, "use" + i);
			}
			use.setInvokeList[2].gameObject.AddComponent<UIRadioButton>();
			bag.tabCtrl = win.gameObject.AddComponent<FieldToolCommonItemWindowsTabCtrl>();
		}
		if (create) win.CreateStart();
		return win;
	}

	// a sale that would take the gold past 99999999 is refused: the item is kept, the gold unchanged
	[Fact]
	public void Sell_RefusedWhenTheGoldWouldPassTheLimit()
	{
		CUserData ud = SellParty(99999998);
		iMoneyWindow money;
		Assert.Equal(eShopUIStatus.MsgElse, SellTheFirstItem(out money));
		Assert.Equal(99999998, ud.Money);
		Assert.Equal(1, ud.PartyItemData.CountNumItemNo(0, 1));
		Done();
	}

	// the hero with one item 1
	static CUserData SellParty(int money)
	{
		BootTown();
		msgWin = MessageWindows();
		CUserData ud = dq_main.SaveData.UserData;
		ud.Money = money;
		ud.JoinPartyChara(0);
		ud.GetItem(0, 1, 1);
		return ud;
	}

	// the sell screen's windows as their prefabs hold them and CtrlSell: the hero's list, the sell button on its first item,
	// yes to the price; the state it hands back to the shop
	static eShopUIStatus SellTheFirstItem(out iMoneyWindow money)
	{
		PrefabTag t;
		MemberTabs(FieldCharacterTab.Get());
		FieldCharacterTab.Get().characterTab.CreateStart();
		iItemSellWindow sell = SellWindow<iItemSellWindow>();
		iItemSellBagWindow bag = SellWindow<iItemSellBagWindow>();
		iIncDecWindow incDec = TownTests.Window<iIncDecWindow>(0, 0, 0, out t, create: false);	// one item: no count asked
		money = TownTests.Window<iMoneyWindow>(0, 0, 0, out t, create: false);
		t.textList = new[] { Child<UILabel>(t.gameObject, "g"), Child<UILabel>(t.gameObject, "unit"), Child<UILabel>(t.gameObject, "label") };
		money.CreateStart();
		money.Open();
		iBackBtnWindow back = TownTests.Window<iBackBtnWindow>(0, 0, 1, out t);
		iBackCloseBtnWindow backClose = TownTests.Window<iBackCloseBtnWindow>(0, 0, 2, out t);
		CtrlSell ctrl = new CtrlSell(sell, bag, incDec, money, back, backClose);
		ctrl.Init();

		eShopUIStatus ret = eShopUIStatus.None;
		bool pressed = false;
		for (int f = 0; f < 200 && ret == eShopUIStatus.None; f++) {
			ret = ctrl.Update();
			EngineHost.RunFrame(1f / 30f);
			if (!pressed && sell.IsOpen) {
				// the hero's row: the item's name (the word table's), its price and count (tags set after their messages)
				UILabel[] row = sell.windowPrefabTag.areaItemPanelList[0].listItems[0].GetComponent<ListItemTag>().textList;
				Assert.Equal(new[] { "medicinal herb", shop_cmd_func.GetItemShopSellMoney(1, 1) + "G", "1" }, System.Array.ConvertAll(row, l => l.text));
				sell.PressSellBtn();
				pressed = true;
			}
			if (MessageWindowManager.IsOpened()) {
				TapMessage(msgWin, msgWin.WindowStyle == MessageWindow.Style.MessageWithSelect2 ? 0 : -1);
			}
		}
		Assert.True(pressed);
		return ret;
	}

	// jobs: buy and sell (the shopkeeper's talk: villager 3 of the town e01, whose program loads the flag shop's goods,
	// _FLAG_SHOP 3 0 from event/fs.cfg, and calls the shop command: shop 3, its talk from 12000; FieldGUIManager.OpenShop
	// makes the shop's prefab, iShopUI, which makes its windows and begins the member tabs). Buy (the top menu's buy button
	// -> CtrlTopMenu LoadBuy -> CtrlBuy): the goods (items 1 and 2) listed with their prices, the buy button on the first
	// row, one more in the count window (a third the gold can't pay), decide; the price of two is taken, the two go into
	// the bag, the gold display counts down to it and the row the gold no longer pays for can't be bought; back returns to
	// the top menu. Sell (its sell button -> CtrlSell): the who-sells box, the hero's tab and list, the sell button on his
	// item, yes to the price; the item leaves him and its sell price is added. Back, then the close button closes the shop,
	// ends the talk and lets input go.
	[Fact]
	public void Shop_BuysTwoAtTheirPriceAndSellsOneForItsSellPrice()
	{
		CUserData ud = SellParty(0);
		int price = shop_cmd_func.GetItemShopBuyMoney(1), sellPrice = shop_cmd_func.GetItemShopSellMoney(1, 1);
		Assert.True(price > 0 && sellPrice > 0);
		ud.Money = price * 2 + 5;
		FieldCharacterTab tab = FieldCharacterTab.Get();
		MemberTabs(tab);
		tab.enabled = true;		// as the scene holds it (BootTown keeps it still)
		var log = new System.IO.StringWriter();
		var oldOut = System.Console.Out;
		System.Console.SetOut(log);
		try {
			iShopUI ui = OpenShop(out SubMenuPrefabs sub);
			Assert.Equal(3, dq_shop.shop_menu_info.id);
			Assert.False(FieldGUIManager.GUIBalloon.IsDisplay(0));		// the talk's balloon hidden while the shop is open
			ui.topMenu.PressBuyBtn();
			for (int f = 0; f < 3; f++) EngineHost.RunFrame(1f / 30f);
			ListItemTag row = ui.buyWindow.windowPrefabTag.areaItemPanelList[0].listItems[0].GetComponent<ListItemTag>();
			Assert.Equal("medicinal herb", row.textList[0].text);	// its name, from the word table
			Assert.Equal(price + "G", row.textList[1].text);		// its price
			BoxCollider buyBtn = ui.buyWindow.GetInvoke(0).GetComponent<BoxCollider>();
			Assert.True(buyBtn.enabled);			// the gold pays for the first row
			for (int f = 0; f < 200 && ud.Money > 5; f++) {
				EngineHost.RunFrame(1f / 30f);
				if (ui.buyWindow.IsOpen && !ui.incDecWindow.IsOpen) ui.buyWindow.PressBuyBtn();
				if (ui.incDecWindow.IsOpen) {
					ui.incDecWindow.SendMessage("LongPressCountUpArrowForwardButton");	// one more: two
					ui.incDecWindow.SendMessage("LongPressCountUpArrowForwardButton");	// three: more than the gold pays for
					EngineHost.RunFrame(1f / 30f);		// the count and price set, then drawn
					EngineHost.RunFrame(1f / 30f);
					UILabel[] labels = ui.incDecWindow.windowPrefabTag.prefabChildList[0].textList;
					Assert.Equal(new[] { "medicinal herb", "2", price * 2 + "G" }, new[] { labels[0].text, labels[1].text, labels[2].text });
					ui.incDecWindow.SendMessage("PressDecideBtn");
				}
			}
			Assert.Equal(5, ud.Money);
			Assert.Equal(2, ud.PartyItemData.CountNumItemNo(CPartyItemData.HUKURO_WHO, 1));
			for (int f = 0; f < 200 && !ui.backCloseBtn.IsOpen; f++) {
				EngineHost.RunFrame(1f / 30f);
			}
			Assert.Equal(5, ui.moneyWindow.GetDispMoney());
			Assert.False(buyBtn.enabled);			// no longer: the row is greyed
			ui.backCloseBtn.PressBackBtn();
			for (int f = 0; f < 3; f++) EngineHost.RunFrame(1f / 30f);
			Assert.True(ui.topMenu.IsOpen);		// back to the shop's menu

			ui.topMenu.PressSellBtn();
			bool pressed = false;
			for (int f = 0; f < 300 && ud.Money == 5; f++) {
				EngineHost.RunFrame(1f / 30f);
				if (!pressed && ui.sellWindow.IsOpen) {
					Assert.Equal(0, tab.characterTab.GetSelectedIndex());	// the hero's tab
					ui.sellWindow.PressSellBtn();
					pressed = true;
				}
				if (MessageWindowManager.IsOpened()) {
					TapMessage(msgWin, msgWin.WindowStyle == MessageWindow.Style.MessageWithSelect2 ? 0 : -1);
				}
			}
			Assert.Equal(5 + sellPrice, ud.Money);
			Assert.Equal(0, ud.PartyItemData.CountNumItemNo(0, 1));
			for (int f = 0; f < 200 && !ui.topMenu.IsOpen; f++) {
				EngineHost.RunFrame(1f / 30f);
				if (MessageWindowManager.IsOpened()) TapMessage(msgWin);
				else if (ui.backCloseBtn.IsOpen) ui.backCloseBtn.PressBackBtn();
			}
			Assert.Equal(5 + sellPrice, ui.moneyWindow.GetDispMoney());
			ui.closeBtn.SendMessage("PressCloseBtn");
			for (int f = 0; f < 5; f++) EngineHost.RunFrame(1f / 30f);
			Assert.Null(sub.shopRoot.GetComponentInChildren<iShopUI>());
			Assert.Equal(CM.CM_NORMAL, dq_main.GetMainCtrlMode());		// the talk's event is over
			Assert.False(UICamera.IsBlockInput());		// input let go
			Assert.True(FieldGUIManager.GUIBalloon.IsDisplay(0));		// the shopkeeper's balloon again
		} finally {
			System.Console.SetOut(oldOut);
			Done();
		}
		Assert.DoesNotContain("Exception", log.ToString());
	}

	// buying into a full bag: with 98 of the first goods in the bag the count window stops at one more, one is paid for
	// and the place holds 99; every other place taken, the second goods' row is greyed
	[Fact]
	public void Buy_StopsAtWhatTheBagTakes()
	{
		CUserData ud = SellParty(1000);
		CPartyItemData pd = ud.PartyItemData;
		pd.GetItemHukuro(1, 98);
		for (int i = 0; i < CPartyItemData.HUKURO_MAX; i++) {
			if (pd.hukuro[i].item_no <= 0) pd.GetItemHukuro((short)(100 + i), 1);
		}
		try {
			iShopUI ui = OpenShop(out SubMenuPrefabs sub);
			ui.topMenu.PressBuyBtn();
			for (int f = 0; f < 3; f++) EngineHost.RunFrame(1f / 30f);
			UIWidget second = ui.buyWindow.windowPrefabTag.areaItemPanelList[0].listItems[1].GetComponent<ListItemTag>().textList[0];
			UIWidget first = ui.buyWindow.windowPrefabTag.areaItemPanelList[0].listItems[0].GetComponent<ListItemTag>().textList[0];
			Assert.NotEqual(first.color, second.color);		// greyed
			for (int f = 0; f < 60 && ud.Money == 1000; f++) {
				EngineHost.RunFrame(1f / 30f);
				if (ui.buyWindow.IsOpen && !ui.incDecWindow.IsOpen) ui.buyWindow.PressBuyBtn();
				if (ui.incDecWindow.IsOpen) {
					ui.incDecWindow.SendMessage("LongPressCountUpArrowForwardButton");	// no room for a second
					ui.incDecWindow.SendMessage("PressDecideBtn");
				}
			}
			Assert.Equal(1000 - shop_cmd_func.GetItemShopBuyMoney(1), ud.Money);
			Assert.Equal(99, pd.CountNumItemNo(CPartyItemData.HUKURO_WHO, 1));
		} finally {
			Done();
		}
	}

	// the shop's prefab (iShopUI, its windows as its inspector holds them) under the sub menus, opened by the
	// shopkeeper's talk in the town
	static iShopUI OpenShop(out SubMenuPrefabs sub)
	{
		PrefabTag t;
		iShopUI shop = Prefab<iShopUI>("Shop");
		GameObject prefab = shop.gameObject;
		shop.topMenu = TownTests.Window<iTopMenuWindow>(0, 0, 2, out t, create: false);
		shop.closeBtn = TownTests.Window<iCloseBtnWindow>(0, 0, 1, out t, create: false);
		shop.buyWindow = SellWindow<iItemBuyWindow>(false);
		shop.sellWindow = SellWindow<iItemSellWindow>(false);
		shop.sellBagWindow = SellWindow<iItemSellBagWindow>(false);
		shop.incDecWindow = TownTests.Window<iIncDecWindow>(2, 5, 2, out t, create: false);	// the labels, the icon, the arrows
		t.prefabChildList[0].textList[1].text = "60144";		// the count's message
		t.prefabChildList[1].spriteList = new[] { Child<UISprite>(t.gameObject, "icon") };
		t.otherGameObjectList = new[] { t.setInvokeList[0].gameObject, t.setInvokeList[1].gameObject };
		shop.moneyWindow = TownTests.Window<iMoneyWindow>(0, 0, 0, out t, create: false);
		t.textList = new[] { Child<UILabel>(t.gameObject, "g"), Child<UILabel>(t.gameObject, "unit"), Child<UILabel>(t.gameObject, "label") };
		shop.backBtn = TownTests.Window<iBackBtnWindow>(0, 0, 1, out t, create: false);
		shop.backCloseBtn = TownTests.Window<iBackCloseBtnWindow>(0, 0, 2, out t, create: false);
		sub = TalkInTown(3, prefab, "Shop/Shop", s => {
			s.shopRoot = new GameObject("shopRoot");
			s.shopPrefabPath = "Shop/Shop";
		});
		iShopUI ui = null;
		for (int f = 0; f < 60 && (ui == null || !ui.topMenu.IsOpen); f++) {
			EngineHost.RunFrame(1f / 30f);
			ui = sub.shopRoot.GetComponentInChildren<iShopUI>();
		}
		Assert.True(ui.topMenu.IsOpen);
		return ui;
	}

	// the opener: a screen's prefab under the sub menus (at path, its root and path given by set), the town e01 entered
	// by an event's map jump (its script map/e01/e01.stb, its villagers) and the field's talk balloons; the hero before
	// villager uid, its balloon tapped: the villager's program runs as the map's event and calls its command
	internal static SubMenuPrefabs TalkInTown(int uid, GameObject prefab = null, string path = null, System.Action<SubMenuPrefabs> set = null)
	{
		SubMenuPrefabs sub = (prefab != null) ? SubMenu(prefab, path, set) : null;
		npcload.VillageConfig.check_dist_count = 1;
		SceneEventJobsTests.JumpByEvent("e01");
		dqCScene scene = mloop.GetMainScene();
		TalkBalloonControl balloon = MessageTextJobsTests.Balloons(out BalloonManager man);
		CCharacter2 hero = scene.GetControlChara();
		hero.SetPosition(scene.VillagerMan.GetVillagerInfoUniqueID(uid).init_pos - new Vector3(0f, 0f, 2f));
		hero.SetRotation(Vector3.zero);		// facing it
		for (int f = 0; f < 10 && !balloon.IsDisplay(0); f++) EngineHost.RunFrame(1f / 30f);
		Assert.True(balloon.IsDisplay(0));
		UIButtonInvoke.PlayButtonInvokeInf(man.targetSet[0].target[1].GetComponent<TalkBalloonWindow>().invokeInf[0]);
		return sub;
	}

	// jobs: deposit and withdraw at the bank (the banker's talk, villager 6 of the town e01, opens the bank's prefab: iBankUI
	// with its top menu, gold, close, back/close and calculator windows; the deposit or withdraw button, 120 typed and fixed on the calculator, CtrlColculator):
	// the gold moves into the bank or out of it
	[Theory]
	[InlineData(false, 30, 380, 150)]
	[InlineData(true, 300, 620, 180)]
	public void Bank_TheTypedGoldMovesIntoOrOutOfTheBank(bool withdraw, int banked, int money, int bankMoney)
	{
		BootTown();
		MessageWindow msg = MessageWindows();
		CUserData ud = dq_main.SaveData.UserData;
		ud.Money = 500;
		ud.BankMoney = banked;
		iBankUI bank = Prefab<iBankUI>("Bank");
		GameObject prefab = bank.gameObject;
		PrefabTag t, calc = null;
		bank.topMenu = TownTests.Window<iBankTopMenuWindow>(0, 0, 2, out t, create: false);
		bank.closeBtn = TownTests.Window<iCloseBtnWindow>(0, 0, 1, out t, create: false);
		bank.moneyWindow = TownTests.Window<iMoneyWindow>(0, 0, 0, out t, create: false);
		t.textList = new[] { Child<UILabel>(t.gameObject, "g"), Child<UILabel>(t.gameObject, "unit"), Child<UILabel>(t.gameObject, "label") };
		bank.colculatorWindow = TownTests.Window<iBankColculatorWindow>(3, 3, 14, out calc, create: false);
		bank.backCloseBtn = TownTests.Window<iBackCloseBtnWindow>(0, 0, 2, out t, create: false);
		SubMenuPrefabs sub = TalkInTown(6, prefab, "Bank/Bank", b => {
			b.bankRoot = new GameObject("bankRoot");
			b.bankPrefabPath = "Bank/Bank";
		});

		bool typed = false, opened = false;
		for (int f = 0; f < 120 && (!opened || sub.bankRoot.transform.childCount > 0); f++) {
			EngineHost.RunFrame(1f / 30f);
			opened = opened || sub.bankRoot.transform.childCount > 0;
			if (bank.topMenu.IsOpen) {
				if (withdraw) bank.topMenu.PressWithdrawBtn();	// a tap once the menu is up (its opening clears presses)
				else bank.topMenu.PressDepositBtn();
			}
			if (!typed && bank.colculatorWindow.IsOpen) {
				PrefabTag keys = bank.colculatorWindow.windowPrefabTag;
				foreach (int key in new[] { 2 + 1, 2 + 2, 2 + 0, 13 }) {		// 1, 2, 0, fix
					keys.setInvokeList[key].SendMessage("OnClick");
				}
				typed = true;
			}
			if (MessageWindowManager.IsOpened()) TapMessage(msg);
		}
		Assert.True(typed);
		Assert.Equal(0, sub.bankRoot.transform.childCount);		// the bank closed itself
		Assert.False(UICamera.IsBlockInput());		// input let go
		Assert.Equal(money, ud.Money);
		Assert.Equal(bankMoney, ud.BankMoney);
		Done();
	}

	// job: tokens (the token seller's talk, villager 7 of the town e01, opens the coin prefab: iCoinUI with its calculator,
	// gold and close windows): 10 typed and fixed on the calculator, 20 gold a token are paid, the tokens are the
	// casino's and the counter closes, the talk is over
	[Fact]
	public void Coin_TheTypedTokensArePaidInGold()
	{
		BootTown();
		msgWin = MessageWindows();
		dq_main.SaveData.UserData.Money = 500;
		dq_main.SaveData.CasinoData.Coin = 7;
		iCoinUI coin = Prefab<iCoinUI>("Coin");
		GameObject prefab = coin.gameObject;
		PrefabTag t;
		coin.colculatorWindow = TownTests.Window<iCoinColculatorWindow>(3, 3, 14, out t, create: false);
		coin.moneyWindow = TownTests.Window<iMoneyWindow>(0, 0, 0, out t, create: false);
		t.textList = new[] { Child<UILabel>(t.gameObject, "g"), Child<UILabel>(t.gameObject, "unit"), Child<UILabel>(t.gameObject, "label") };
		coin.closeBtn = TownTests.Window<iCloseBtnWindow>(0, 0, 1, out t, create: false);
		SubMenuPrefabs sub = TalkInTown(7, prefab, "Coin/Coin", c => {
			c.coinRoot = new GameObject("coinRoot");
			c.coinPrefabPath = "Coin/Coin";
		});
		try {
			for (int f = 0; f < 30 && !coin.colculatorWindow.IsOpen; f++) EngineHost.RunFrame(1f / 30f);
			Assert.True(coin.colculatorWindow.IsOpen);
			foreach (int key in new[] { 2 + 1, 2 + 0, 13 }) {		// 1, 0, fix
				coin.colculatorWindow.windowPrefabTag.setInvokeList[key].SendMessage("OnClick");
			}
			for (int f = 0; f < 5; f++) EngineHost.RunFrame(1f / 30f);
			Assert.Equal(500 - 200, dq_main.SaveData.UserData.Money);
			Assert.Equal(17, dq_main.SaveData.CasinoData.Coin);
			Assert.Equal(0, sub.coinRoot.transform.childCount);
			Assert.Equal(CM.CM_NORMAL, dq_main.GetMainCtrlMode());
			Assert.False(UICamera.IsBlockInput());		// input let go
		} finally {
			Done();
		}
	}

	// a screen's prefab: its root component on an object kept inactive, as an asset is
	internal static T Prefab<T>(string name) where T : Component
	{
		GameObject assets = new GameObject("assets");
		assets.SetActive(false);
		return Child<T>(assets, name);
	}

	// a sub menu's prefab as the host hands it in (the bundle NGUI/path.unity3d of the StreamingAssets) and the sub menus'
	// holder of the field's scene, given its root and path by set; a frame: its start has the prefab loaded
	internal static SubMenuPrefabs SubMenu(GameObject prefab, string path, System.Action<SubMenuPrefabs> set)
	{
		EngineHost.AddAssetBundle(System.IO.Path.Combine(Application.streamingAssetsPath, "NGUI/" + path + ".unity3d"), prefab);
		GameObject subObj = new GameObject("submenus");
		subObj.SetActive(false);
		SubMenuPrefabs sub = subObj.AddComponent<SubMenuPrefabs>();
		set(sub);
		subObj.SetActive(true);
		EngineHost.RunFrame(1f / 30f);
		return sub;
	}

	// what a test here leaves behind: the message window's input locks, the common and talk message tables, the scene's fade, the engine's objects
	internal static void Done()
	{
		UICamera.SystemUnlockInput(UICamera.SystemBlock.TouchBalloon);
		npcload.Init();
		while (UICamera.GetLockCount() > 0) UICamera.UnlockInput("test");
		typeof(MessageManager).GetField("commonMsgTable", Any).SetValue(null, null);
		typeof(TalkMsgManager).GetField("_setMsgBuff", Any).SetValue(null, false);
		System.Array.Clear((System.Array)typeof(TalkMsgManager).GetField("_msgData", Any).GetValue(null));
		TalkMsgManager.Exit();
		dq_menu.cmd_shoptalk_message_data.buff = BytePtr.Null;
		dq_menu.mc_talk_message_data.buff = BytePtr.Null;
		mloop.GetMainScene().ResetFade();		// the rest's and the farewell's fade-outs
		EngineHost.Reset();
	}
}
