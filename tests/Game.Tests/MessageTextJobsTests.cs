// Tests of the message jobs as the screens run them: the message window that the system scene holds
// (MessageWindowManager with its MessageWindowControl and MessageWindow, the window's parts from their
// prefabs), message boxes through MessageWindowUtility and MsgUtil, and the talk tables of the screens.
using System.Reflection;
using UnityEngine;
using Xunit;

namespace GameTests;

using Assert = Xunit.Assert;

public class MessageTextJobsTests
{
	static T Add<T>(GameObject parent, string name) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return typeof(T) == typeof(Transform) ? (T)(Component)go.transform : go.AddComponent<T>();
	}

	static TweenPosition Tween(GameObject go)
	{
		TweenPosition tw = go.AddComponent<TweenPosition>();
		tw.enabled = false;		// before None: the lock its enabling took is let go
		tw.blockInputOnPlay = TweenPosition.BlockInputOnPlay.None;
		return tw;
	}

	// a button prefab of n buttons, each with a label and a collider
	static GameObject Buttons(string name, int n)
	{
		GameObject prefab = new GameObject(name);
		PrefabTag tag = prefab.AddComponent<PrefabTag>();
		tag.textList = new UILabel[n];
		tag.setInvokeList = new UIButtonInvoke[n];
		for (int i = 0; i < n; i++) {
			tag.textList[i] = Add<UILabel>(prefab, "label" + i);
			tag.setInvokeList[i] = Add<UIButtonInvoke>(prefab, "button" + i);
			tag.setInvokeList[i].gameObject.AddComponent<BoxCollider>();
		}
		return prefab;
	}

	static void ClearTalkTables()
	{
		typeof(TalkMsgManager).GetField("_setMsgBuff", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		TalkMsgManager.Exit();
	}

	// the message window of the system scene, its prefabs put where NGUIResource loads them from;
	// the menu's message files loaded as the title does
	internal static MessageWindowManager MakeMessageWindow(bool alone = true)
	{
		if (alone) {
			EngineHost.Reset();
			MessageTextTests.ClearCommonMsg();
			ClearTalkTables();
			lang_func.SetLanguageCode(eDQ_LANG_CODE.LANG_USA, false);
			dq_menu.DQCommandLoad(null, 0, 0, 0);
		}

		// the window: frame, collider, message label, name tab, send cursor places, its click
		GameObject win = new GameObject("MessageWindowPrefab");
		PrefabTag tag = win.AddComponent<PrefabTag>();
		UISprite frame = Add<UISprite>(win, "frame");
		frame.transform.localScale = new Vector3(MessageWindow.WIDTH, MessageWindow.HEIGHT, 1f);
		tag.otherGameObjectList = new[] { frame.gameObject, Add<BoxCollider>(win, "collider").gameObject };
		tag.textList = new[] { Add<UILabel>(win, "message") };
		tag.tweenList = new UITweener[] { Tween(win) };
		tag.positionList = new[] { win.transform, Add<Transform>(win, "cursor_jp"), Add<Transform>(win, "cursor") };
		tag.setInvokeList = new[] { tag.otherGameObjectList[1].AddComponent<UIButtonInvoke>() };		// its click on the collider
		PrefabChildTag nameTab = Add<PrefabChildTag>(win, "nametab");
		nameTab.textList = new[] { Add<UILabel>(nameTab.gameObject, "name") };
		nameTab.otherGameObjectList = new[] { nameTab.gameObject };
		tag.prefabChildList = new[] { nameTab };
		EngineHost.AddResource("NGUI/Common/MessageWindow", win);

		// the pop-up under it that holds the choice buttons
		GameObject sub = new GameObject("MessageWindow2");
		PrefabTag subTag = sub.AddComponent<PrefabTag>();
		subTag.positionList = new[] { Add<Transform>(sub, "buttons") };
		subTag.tweenList = new UITweener[] { Tween(sub) };
		subTag.otherGameObjectList = new[] { Add<UISprite>(sub, "subframe").gameObject };
		TweenScale scale = Add<TweenScale>(sub, "scale");		// the three-button pop-up's scale in, as the window's tweens
		scale.enabled = false;
		scale.blockInputOnPlay = TweenScale.BlockInputOnPlay.None;
		EngineHost.AddResource("NGUI/Common/MessageWindow2", sub);
		EngineHost.AddResource("NGUI/Common/Select2Button", Buttons("Select2Button", 2));
		EngineHost.AddResource("NGUI/Common/Select3Button", Buttons("Select3Button", 3));
		EngineHost.AddResource("NGUI/Common/SendingCursor", new GameObject("SendingCursor"));

		NGUIResidentResource.LoadType = NGUIResource.LoadType.Resources;
		System.Collections.IEnumerator load = NGUIResidentResource.Load();
		while (load.MoveNext()) { }

		// the manager as the scene holds it
		GameObject root = new GameObject("MessageWindowManager");
		root.SetActive(false);
		MessageWindowManager mgr = root.AddComponent<MessageWindowManager>();
		mgr._controller = root.AddComponent<MessageWindowControl>();
		mgr._window = Add<MessageWindow>(root, "MessageWindow");
		mgr._window.windowPrefabFilename = "Common/MessageWindow";
		mgr._window.select2ButtonFilename = "Common/Select2Button";
		mgr._window.select3ButtonFilename = "Common/Select3Button";
		root.SetActive(true);
		for (int i = 0; i < 3 && alone && !MessageWindowManager.IsMessageWindowUsable(); i++) {
			EngineHost.RunFrame(1f / 30f);
		}
		// the utility keeps one CMessage on the manager's control for the whole run
		MessageWindowUtility.GetCMessage().SetControl(mgr.Controller);
		return mgr;
	}

	internal static void FreeMessageWindow(MessageWindowManager mgr)
	{
		if (mgr != null) {
			UICamera.UnlockInput(mgr._window.gameObject.name);
		}
		NGUIResidentResource.LoadType = NGUIResource.LoadType.AssetBundle;
		ClearTalkTables();
		MessageTextTests.ClearCommonMsg();
		EngineHost.Reset();
	}

	static void Tap(GameObject buttons, int index)
	{
		buttons.GetComponent<PrefabTag>().setInvokeList[index].SendMessage("OnClick");
	}

	// job: message boxes from the screens (a screen's step calls MessageWindowUtility.MessageBox each frame
	// until it answers): the box opens on screen with the shop's talk, the yes/no buttons come with the text,
	// a tap on yes closes it and the box answers Yes
	[Fact]
	public void MessageBox_YesNo_OpensTheWindowWithItsButtonsAndAnswersTheTappedOne()
	{
		MessageWindowManager mgr = MakeMessageWindow();
		try {
			Assert.True(MessageWindowManager.IsMessageWindowUsable());
			TalkMsgManager.Init(TalkMsgManager.PlaceID.Shop);
			MessageWindowUtility.SetTagValue(0, 24);
			Assert.False(MessageWindowUtility.MessageBox(10000, false, MessageWindow.Style.MessageWithSelect2));
			EngineHost.RunFrame(1f / 30f);

			MessageWindow win = mgr.WindowControl;
			Assert.True(MessageWindowManager.IsOpened());
			Assert.Equal("It's 24 gold a night. Will you stay?", win.GetLabelText());
			Assert.Equal(MessageWindow.GetPosFromPosition(MessageWindow.Position.Upper), win.GetMessageWindowPosition());
			GameObject select2 = win.popUpWindowPrefabTag.positionList[0].GetChild(0).gameObject;
			Assert.True(select2.activeSelf);
			Assert.Equal("Yes", select2.GetComponent<PrefabTag>().textList[0].text);
			Assert.False(MessageWindowUtility.MessageBox(10000, false, MessageWindow.Style.MessageWithSelect2));

			Tap(select2, 0);
			EngineHost.RunFrame(1f / 30f);
			EngineHost.RunFrame(1f / 30f);
			Assert.True(MessageWindowUtility.MessageBox(10000, false, MessageWindow.Style.MessageWithSelect2));
			Assert.Equal(MessageWindowUtility.InputResult.Yes, MessageWindowUtility.GetMessageBoxResult());
			Assert.False(MessageWindowManager.IsOpened());
			Assert.True(MessageWindowUtility.IsWindowClosed());
			Assert.Equal(MessageWindow.GetPosFromPosition(MessageWindow.Position.OutOfScreen), win.GetMessageWindowPosition());
		}
		finally {
			FreeMessageWindow(mgr);
		}
	}

	// the box's branches: a click box of two pages sends the first page on a tap and answers Window on the
	// tap after the last page (counting the taps); a yes/no box answers No from its right button
	[Fact]
	public void MessageBox_PagesOnEachTapAndAnswersNoFromTheRightButton()
	{
		MessageWindowManager mgr = MakeMessageWindow();
		try {
			MessageWindow win = mgr.WindowControl;
			UIButtonInvoke click = win.windowPrefabTag.setInvokeList[0];
			string[] pages = { "The door is locked.", "It needs a key." };
			Assert.False(MessageWindowUtility.MessageBox(pages, false));
			EngineHost.RunFrame(1f / 30f);
			Assert.Equal("The door is locked.", win.GetLabelText());
			Assert.True(MessageWindowUtility.HasNextMessage());

			click.SendMessage("OnClick");
			for (int i = 0; i < 3; i++) {
				EngineHost.RunFrame(1f / 30f);
				Assert.False(MessageWindowUtility.MessageBox(pages, false));
			}
			Assert.Equal("It needs a key.", win.GetLabelText());
			Assert.True(MessageWindowManager.IsOpened());

			click.SendMessage("OnClick");
			bool answered = false;
			for (int i = 0; i < 3 && !answered; i++) {
				EngineHost.RunFrame(1f / 30f);
				answered = MessageWindowUtility.MessageBox(pages, false);
			}
			Assert.True(answered);
			Assert.True(MessageWindowUtility.IsMessageClick(1));
			Assert.Equal(MessageWindowUtility.InputResult.Window, MessageWindowUtility.GetMessageBoxResult());
			Assert.False(MessageWindowManager.IsOpened());

			Assert.False(MessageWindowUtility.MessageBox("Rest here?", false, MessageWindow.Style.MessageWithSelect2));
			EngineHost.RunFrame(1f / 30f);
			Tap(win.popUpWindowPrefabTag.positionList[0].GetChild(0).gameObject, 1);
			EngineHost.RunFrame(1f / 30f);
			EngineHost.RunFrame(1f / 30f);
			Assert.True(MessageWindowUtility.MessageBox("Rest here?", false, MessageWindow.Style.MessageWithSelect2));
			Assert.Equal(MessageWindowUtility.InputResult.No, MessageWindowUtility.GetMessageBoxResult());
		}
		finally {
			FreeMessageWindow(mgr);
		}
	}

	// job: the hero's name put into text (CMessage makes every text through dq_mes.ConvertStringDQ): a box
	// that names the hero shows the name the player gave him
	[Fact]
	public void MessageText_PutsTheHerosNameForItsTag()
	{
		MessageWindowManager mgr = MakeMessageWindow();
		try {
			dq_main.SaveData = new CDqSaveData();
			dq_main.SaveData.UserData.PlayerName = "Eight";
			MessageWindowUtility.Open(new[] { "<hero> opened the chest.", "<Cap><hero>'s bag is full.", "○強主○ woke up." });
			Assert.Equal("Eight opened the chest.", mgr.WindowControl.GetLabelText());
			mgr.Controller.GoNextPage();
			Assert.Equal("Eight's bag is full.", mgr.WindowControl.GetLabelText());
			mgr.Controller.GoNextPage();
			Assert.Equal("Eight woke up.", mgr.WindowControl.GetLabelText());
		}
		finally {
			FreeMessageWindow(mgr);
		}
	}

	// job: field system messages (a barrel broken in the field gives its gold, or an item named from the
	// word table that the boot loads; the main loop opens the queued "you got" message in the system
	// message that the word-table load assigned to the scene, and steps it until it closes itself)
	[Theory]
	[InlineData(1, 50, "You got 50 gold!")]
	[InlineData(0, 12, "You got bronze knife!")]	// treasure d01-01's item
	public void FoundGold_OpensTheSystemMessageInTheMessageWindowFromTheMainLoop(int type, int no, string text)
	{
		MessageWindowManager mgr = null;
		try {
			Assert.DoesNotContain("Exception", CoreTests.Boot(DQLOOP.MAIN, 10, out App app, f => {
				if (f == 0) {
					main.instance.dbgStartMap = "a_1";
					mgr = MakeMessageWindow(false);
				}
				return false;
			}));
			CTreasure loot = FieldMapTests.PutGoldBarrel();
			loot.item_type[0] = type;
			loot.item_no[0] = no;
			var taru = new CTaru();
			Assert.Equal(1, dq_main.DqTrowObjMan.Entry(new THROW_OBJARG { parts = new CMapParts { name = "taru01" }, taru = taru }));
			taru.Broken(null, 0);
			for (int i = 0; i < 8; i++) {
				EngineHost.RunFrame(1f / 30f);
			}
			Assert.True(MessageWindowManager.IsOpened());
			Assert.Equal(text, mgr.WindowControl.GetLabelText());
			for (int i = 0; i < 75; i++) {		// the loop steps the scene's messages: the window closes itself
				EngineHost.RunFrame(1f / 30f);
			}
			Assert.False(MessageWindowManager.IsOpened());
		}
		finally {
			FreeMessageWindow(mgr);
		}
	}

	// job: the system strings: the boot's message load (mloop.LoadFontTexture) reads them from the font pack
	// (meswin/font_tex_l3s3_euro.pak/sysstr_1.txt); an event's _SET_MONS_TEAM_NAME 0, team, id names a
	// monster team with string id (mloop.GetSystemString)
	[Fact]
	public void SystemStrings_AnEventNamesAMonsterTeamFromThem()
	{
		CoreTests.BootA1();
		var code = new[] {
			new[] { VMCODE_T.PUSHI, 0, 0 }, new[] { VMCODE_T.PUSHI, 0, 0 }, new[] { VMCODE_T.PUSHI, 1, 0 },
			new[] { VMCODE_T.CALL, 0, 3 }, new[] { VMCODE_T.POP, 3, 0 }, new[] { VMCODE_T.END, 0, 0 },
		};
		ScriptFunc.SetEventScript(SceneEventTests.Script(new[] { new[] { 1, 0 } }, new[] { "_SET_MONS_TEAM_NAME" }, code));
		dq_main.EvBoot.SetBootTask(1, 1);
		for (int i = 0; i < 4; i++) EngineHost.RunFrame(1f / 30f);
		Assert.Equal("Dragon Riders", dq_main.SaveData.MonsterTeam.GetTeamName(0));
		dq_main.SaveData.MonsterTeam.SetTeamName(0, null);
		EngineHost.Reset();
	}

	// job: text made through a TempMessageControl (the skill points screen reads each line's points as
	// CMessage makes them from the common table): the skill list of the first member shows the points
	// of each line, "max" for a finished line
	[Fact]
	public void SkillPointsScreen_ShowsTheLinesPointsMadeThroughATempMessageControl()
	{
		EngineHost.Reset();
		dq_main.SaveData = new CDqSaveData();
		dq_main.SaveData.UserData.party_line = new int[] { 0, 1, 2, 3 };
		MessageTextTests.ClearCommonMsg();
		lang_func.SetLanguageCode(eDQ_LANG_CODE.LANG_USA, false);
		dq_menu.DQCommandLoad(null, 0, 0, 0);
		try {
			// the window as the scene holds it: the labels and the five list rows that PostCreate finds by name
			GameObject prefab = new GameObject("Skill(Clone)");
			PrefabTag tag = prefab.AddComponent<PrefabTag>();
			tag.textList = new[] { Add<UILabel>(prefab, "name"), Add<UILabel>(prefab, "point") };
			tag.tweenList = new UITweener[] { Tween(prefab) };
			foreach (string name in new[] { "ItemWindow", "Panel_Description", "IncreaseAndDecrease", "Skill_End_Btn", "win_01" }) {
				Add<Transform>(prefab, name);
			}
			for (int i = 1; i <= 5; i++) {
				ListItemTag row = Add<ListItemTag>(prefab, "skill_list_0" + i);
				row.spriteList = new[] { Add<UISprite>(row.gameObject, "icon") };
				row.textList = new UILabel[4];
				for (int j = 0; j < 4; j++) {
					row.textList[j] = Add<UILabel>(row.gameObject, "text" + j);
				}
			}
			var win = new GameObject("SkillWindow").AddComponent<StrategySkillDivideUpWindow>();
			prefab.transform.parent = win.transform;
			win.windowInstance = prefab;
			win.windowPrefabTag = tag;
			win.CreateStart();

			var kinds = new SkillKindRecord[5];
			for (int i = 0; i < 5; i++) {
				kinds[i] = new SkillKindRecord { originalPoint = i * 4 };
			}
			kinds[2].isMax = true;
			win.SetSkillRecords(new[] { new SkillRecord { afterSkillPoint = 9, records = kinds } });
			win.TargetPlayerIndex = 0;
			win.MoveWindow(true);

			ListItemTag[] rows = prefab.GetComponentsInChildren<ListItemTag>(true);
			Assert.Equal("4", rows[1].textList[3].text);
			Assert.Equal("100 (max)", rows[2].textList[3].text);
			Assert.Equal("9", tag.textList[1].text);
		}
		finally {
			MessageTextTests.ClearCommonMsg();
			ClearTalkTables();
			EngineHost.Reset();
		}
	}

	// an event of one command: the command called with the numbers given; when expect is set, local flag 20
	// tells whether the command's answer (left in its first argument's place) equals it
	static bool RunCommand(string name, int[] args, int expect = int.MinValue)
	{
		var code = new System.Collections.Generic.List<int[]>();
		foreach (int a in args) {
			code.Add(new[] { VMCODE_T.PUSHI, a, 0 });
		}
		code.Add(new[] { VMCODE_T.CALL, 0, args.Length });
		if (expect != int.MinValue) {
			if (args.Length > 1) {
				code.Add(new[] { VMCODE_T.POP, args.Length - 1, 0 });
			}
			code.Add(new[] { VMCODE_T.PUSHI, expect, 0 });
			code.Add(new[] { VMCODE_T.EQ, 0, 0 });
			code.Add(new[] { VMCODE_T.JZ, code.Count + 4, 0 });
			code.Add(new[] { VMCODE_T.PUSHI, 20, 0 });
			code.Add(new[] { VMCODE_T.PUSHI, 1, 0 });
			code.Add(new[] { VMCODE_T.CALL, 1, 2 });
		}
		code.Add(new[] { VMCODE_T.END, 0, 0 });
		App.mainEvent.mScriptData.SetLocalFlag(20, false);
		ScriptFunc.SetEventScript(SceneEventTests.Script(new[] { new[] { 1, 0 } }, new[] { name, "_SET_LOCAL_FLAG" }, code.ToArray()));
		ScriptFunc.RunEvent(1, App.mainEvent.mScriptData.mEventScene ?? dq_main.GetActiveScene());	// booted: the main scene, as the loop starts events
		Assert.True(App.mainEvent.Step());
		return App.mainEvent.mScriptData.GetLocalFlag(20);
	}

	// the event's scene with its message 3 on the message window, as a map's event gets them
	static CMessage EventMessage(MessageWindowManager mgr)
	{
		App.mainEvent = new EventScript();
		dqCScene scene = new dqCScene();
		scene.InitScene();
		ScriptFunc.InitEvent(scene);
		CMessage mes = dq_mes.CreateCMes(null, 0, new CMsgString[0], mgr.Controller);
		scene.AssignMessage(3, mes);
		return mes;
	}

	// a prefab, kept under an inactive holder, that GUIUtility.CreatePrefabUI finds loaded
	static GameObject UIPrefab(string path, string name)
	{
		GameObject assets = new GameObject("assets");
		assets.SetActive(false);
		GameObject prefab = new GameObject(name);
		prefab.transform.parent = assets.transform;
		EngineHost.AddResource(path, prefab);
		NGUIResource.CreateInstance();
		NGUIResource.Instance.Load(NGUIResource.LoadType.Resources, path);
		return prefab;
	}

	// job: the money display (the script command _DRAW_MONEY_FLAG shows or hides the party's gold: the money
	// message that the main loop's start makes on the field's MoneyMessageControl opens its money window)
	[Fact]
	public void DrawMoneyFlag_OpensTheMoneyWindowWithThePartysGoldAndClosesIt()
	{
		MoneyMessageControl ctrl = null;
		try {
			Assert.DoesNotContain("Exception", CoreTests.Boot(DQLOOP.MAIN, 10, out App app, f => {
				if (f == 0) {
					main.instance.dbgStartMap = "a_1";
				} else if (EngineHost.LoadedAdditiveLevel == "FieldNGUI" && ctrl == null) {
					// the field screen's money control, as its scene holds it once the main loop has asked for it
					GameObject obj = new GameObject("MoneyMessage");
					obj.SetActive(false);
					ctrl = obj.AddComponent<MoneyMessageControl>();
					PrefabTag t;
					ctrl._targetWindow = TownTests.Window<iMoneyWindow>(0, 0, 0, out t, create: false);
					t.textList = new[] { Add<UILabel>(t.gameObject, "g"), Add<UILabel>(t.gameObject, "unit"), Add<UILabel>(t.gameObject, "label") };
					obj.SetActive(true);
				}
				return false;
			}));
			Assert.True(ctrl.IsUsable());
			dq_main.SaveData.UserData.Money = 1234;
			Assert.False(dq_mes.IsMoneyMesDraw());

			RunCommand("_DRAW_MONEY_FLAG", new[] { 0, 1 });
			EngineHost.RunFrame(1f / 30f);
			Assert.True(dq_mes.IsMoneyMesDraw());
			Assert.True(ctrl.IsOpened());
			Assert.Equal(1234, ctrl._targetWindow.GetDispMoney());
			Assert.Equal("G", ctrl._targetWindow.windowPrefabTag.textList[0].text);	// the gold label, from the common messages

			RunCommand("_DRAW_MONEY_FLAG", new[] { 0, 0 });
			Assert.False(dq_mes.IsMoneyMesDraw());
			Assert.False(ctrl.IsOpened());
		}
		finally {
			EngineHost.Reset();
		}
	}

	// job: the second message window (the script command _DOUBLE_MESWINDOW opens the AnotherMessage panel for an
	// event message: its text goes to the panel's label; closed, the panel goes and the message window shows again)
	[Fact]
	public void DoubleMesWindow_ShowsTheEventMessageInTheSecondWindowUntilItCloses()
	{
		MessageWindowManager mgr = MakeMessageWindow();
		try {
			CMessage mes = EventMessage(mgr);
			GameObject root = new GameObject("AnotherMessage");
			UIPrefab("NGUI/Common/AnotherMessage", "AnotherMessagePanel").AddComponent<UILabel>();

			RunCommand("_DOUBLE_MESWINDOW", new[] { 3 });
			Assert.Same(mes, AnotherMessageControl.OpeningInstance.Owner);
			mes.MakeMesWin("The voice echoes from the deep.");
			UILabel label = root.GetComponentInChildren<UILabel>();
			Assert.Equal("The voice echoes from the deep.", label.text);
			Assert.False(MessageWindowManager.IsOpened());

			mes.CloseMesWin();
			Assert.Null(AnotherMessageControl.OpeningInstance);
			Assert.Equal(string.Empty, label.text);
			mes.MakeMesWin("It is quiet again.");
			Assert.Equal("It is quiet again.", mgr.WindowControl.GetLabelText());
		}
		finally {
			FreeMessageWindow(mgr);
		}
	}

	// job: the Ryujinou's prizes (the script command _RYUJINO_PRIZE hands the event message to a
	// RyujinouMessageControl, which opens the field's three-choice window with the message's pages, a button a
	// prize; _GET_WIN_STAT3 answers 1 while it is up); the button tapped is what _GET_MES_SELECT_IDX reads once
	// the main loop has stepped the message, which has its message window back
	[Fact]
	public void RyujinoPrize_OpensTheChoiceWindowWithTheMessagesPagesAndTheTappedOneComesBack()
	{
		MessageWindowManager mgr = null;
		try {
			Assert.DoesNotContain("Exception", CoreTests.Boot(DQLOOP.MAIN, 10, out App app, f => {
				if (f == 0) {
					main.instance.dbgStartMap = "a_1";
					mgr = MakeMessageWindow(false);
				}
				return false;
			}));
			// the field's sub menu roots and the three-choice panel's prefab: the UI with its window of five buttons
			new GameObject("FieldGUI").AddComponent<FieldGUIManager>().enabled = false;
			iSelect3overUI ui = TownJobsTests.Prefab<iSelect3overUI>("Select3over");
			PrefabTag t;
			iSelect3overWindow win = TownTests.Window<iSelect3overWindow>(0, 0, 5, out t, create: false);
			t.textList = new UILabel[5];
			for (int i = 0; i < 5; i++) {
				t.textList[i] = t.setInvokeList[i].gameObject.AddComponent<UILabel>();
			}
			win.transform.parent = ui.transform;
			ui.selectWindow = win;
			SubMenuPrefabs subs = TownJobsTests.SubMenu(ui.gameObject, "Field/Select3over", s => {
				s.select3overRoot = new GameObject("UI Root");
				s.select3overPrefabPath = "Field/Select3over";
			});
			CMessage mes = mloop.GetMainScene().GetMessage(5);
			mes.MakeMesWin("Strength");
			mes.AddMessage(new[] { "Wisdom", "Agility" });
			Assert.False(RunCommand("_GET_WIN_STAT3", new[] { 0 }, 1));

			RunCommand("_RYUJINO_PRIZE", new[] { 5 });
			Assert.IsType<RyujinouMessageControl>(SPSelectorMessageControl.Instance);
			Assert.True(RunCommand("_GET_WIN_STAT3", new[] { 0 }, 1));
			EngineHost.RunFrame(1f / 30f);
			EngineHost.RunFrame(1f / 30f);
			PrefabTag shown = subs.select3overRoot.GetComponentInChildren<iSelect3overWindow>().windowPrefabTag;
			Assert.Equal(new[] { "Strength", "Wisdom", "Agility", "", "" }, System.Array.ConvertAll(shown.textList, l => l.text));
			Assert.False(shown.setInvokeList[3].gameObject.activeSelf);

			shown.setInvokeList[1].SendMessage("OnClick");
			for (int i = 0; i < 20 && RunCommand("_GET_WIN_STAT3", new[] { 0 }, 1); i++) {
				EngineHost.RunFrame(1f / 30f);
			}
			Assert.False(RunCommand("_GET_WIN_STAT3", new[] { 0 }, 1));
			Assert.True(RunCommand("_GET_MES_SELECT_IDX", new[] { 0 }, 1));
			Assert.Null(SPSelectorMessageControl.Instance);
			mes.MakeMesWin("So be it.");
			Assert.Equal("So be it.", mgr.WindowControl.GetLabelText());
		}
		finally {
			FreeMessageWindow(mgr);
		}
	}

	// job: a two-button choice (a SelectorMessageControl takes over the message shown: the window gets its
	// yes/no buttons and the owner is the window's selector); the button tapped is what the event's
	// _GET_MES_SELECT_IDX reads; closed, the message has its window control back
	[Fact]
	public void Selector_TheButtonTappedIsReadBackByTheEventsSelectIndexCommand()
	{
		MessageWindowManager mgr = MakeMessageWindow();
		try {
			CMessage mes = EventMessage(mgr);
			mes.MakeMesWin("Will you help us?");
			var sel = new SelectorMessageControl(SelectorMessageControl.SelectorType.Button2, mgr.Controller);
			mes.SetControl(sel);
			sel.Owner = mes;
			Assert.Same(mes, mgr.Controller.Selector);
			Assert.Equal(MessageWindow.Style.MessageWithSelect2, mgr.WindowControl.WindowStyle);
			EngineHost.RunFrame(1f / 30f);
			Assert.True(RunCommand("_GET_MES_SELECT_IDX", new[] { 0 }, -1));

			Tap(mgr.WindowControl.popUpWindowPrefabTag.positionList[0].GetChild(0).gameObject, 1);
			EngineHost.RunFrame(1f / 30f);
			EngineHost.RunFrame(1f / 30f);
			Assert.True(RunCommand("_GET_MES_SELECT_IDX", new[] { 0 }, 1));

			sel.Close();
			Assert.Null(mgr.Controller.Selector);
			mes.MakeMesWin("Thank you!");
			Assert.Equal("Thank you!", mgr.WindowControl.GetLabelText());
		}
		finally {
			FreeMessageWindow(mgr);
		}
	}

	// job: event drama messages (the event's CDramaMessageManager: a voice line played shows its line of the
	// message's file, "number<TAB>text", in the event message; the streams' end closes it)
	[Fact]
	public void DramaVoice_ShowsTheVoicesLineOfTheMessageFileAndClosesWithTheStreams()
	{
		MessageWindowManager mgr = MakeMessageWindow();
		try {
			CMessage mes = EventMessage(mgr);
			byte[] file = System.Text.Encoding.UTF8.GetBytes("1\tAt last you are here.\r\n2\tFollow me.\r\n");
			mes.SetMesFileBuff(file, file.Length);
			CDramaMessageManager drama = App.mainEvent.mScriptData.mEventStreamMan;
			drama.SetMessageClass(mes);

			Assert.Equal(1, drama.PlayVoice(2));
			Assert.Equal("Follow me.", mgr.WindowControl.GetLabelText());
			Assert.True(MessageWindowManager.IsOpened());
			drama.DeleteStream();
			Assert.False(MessageWindowManager.IsOpened());
		}
		finally {
			FreeMessageWindow(mgr);
		}
	}

	// job: the console's yes/no (dq_mes.InitYesNoMessage puts "Yes/No" from the command strings in a small
	// window; LoopYesNoMessage answers 1 for decide on yes, 2 for cancel, 0 while nothing is pressed)
	[Fact]
	public void YesNoMessage_ShowsYesNoAndAnswersFromThePadsKeys()
	{
		MessageWindowManager mgr = MakeMessageWindow();
		CGamePad old = input.GamePad;
		try {
			input.EntryGamePad(new CGamePad());		// the pads and the drawing as the main loop's start makes them
			mglib.mgInit(SCR.SCR_512_448);
			CPadControl pad = mloop.GetMainPadCtrl();
			pad.Initialize();
			CMessage mes = dq_mes.CreateCMes(null, 0, new CMsgString[0], mgr.Controller);
			dq_mes.InitYesNoMessage(mes);
			Assert.True(dq_mes.CheckBootYesNoMessage());
			Assert.Equal("Yes\nNo", mgr.WindowControl.GetLabelText());
			Assert.Equal(0, dq_mes.LoopYesNoMessage());

			pad.SetBtnRequest(CTRLTYPE.RETURN, true);
			pad.Update(input.GamePad);
			Assert.Equal(1, dq_mes.LoopYesNoMessage());
			pad.SetBtnRequest(CTRLTYPE.RETURN, false);
			pad.SetBtnRequest(CTRLTYPE.CANSEL, true);
			pad.Update(input.GamePad);
			Assert.Equal(2, dq_mes.LoopYesNoMessage());

			dq_mes.EndYesNoMessage();
			Assert.False(dq_mes.CheckBootYesNoMessage());
			Assert.False(MessageWindowManager.IsOpened());
		}
		finally {
			mloop.GetMainPadCtrl().Initialize();
			input.GamePad = old;
			FreeMessageWindow(mgr);
		}
	}

	// the field GUI's talk balloons as its prefab holds them (BalloonManager's slots of windows), started
	internal static TalkBalloonControl Balloons(out BalloonManager man)
	{
		GameObject obj = new GameObject("Balloons");
		obj.SetActive(false);
		man = obj.AddComponent<BalloonManager>();
		TalkBalloonControl ctrl = obj.AddComponent<TalkBalloonControl>();
		man.targetSet = new BalloonManager.TargetSet[8];
		for (int i = 0; i < 8; i++) {
			man.targetSet[i] = new BalloonManager.TargetSet();
			for (int j = 0; j < 4; j++) {
				TalkBalloonWindow w = Add<TalkBalloonWindow>(obj, "balloon" + i + "_" + j);
				w.gameObject.AddComponent<BoxCollider>();
				w.invokeInf = new[] { new ButtonInvokeInf(ctrl, null, 0f) };
				man.targetSet[i].target[j] = w.gameObject;
			}
		}
		FieldGUIManager fgm = new GameObject("FieldGUI").AddComponent<FieldGUIManager>();
		fgm.enabled = false;
		fgm._guiBalloon = ctrl;
		obj.SetActive(true);
		EngineHost.RunFrame(1f / 30f);
		return ctrl;
	}

	// job: talk balloons (TalkBalloonControl over the field's BalloonManager slots: a balloon taken, shown as
	// talk, tapped; its press delegate runs after the short delay and the balloons' input is locked until it hides)
	[Fact]
	public void TalkBalloon_ShownAndTappedCallsItsDelegateAfterTheDelay()
	{
		EngineHost.Reset();
		try {
			TalkBalloonControl ctrl = Balloons(out BalloonManager man);
			int index = ctrl.GetBalloonIndex(0, 0);
			Assert.Equal(0, index);
			ctrl.SetDisplayType(BalloonType.Talk, index);
			bool pressed = false;
			ctrl.SetPressDelegate(() => pressed = true, index);
			ctrl.EnableDisplay(true, index, true);
			Assert.True(ctrl.IsDisplay(index));
			Assert.Equal(1, ctrl.GetBalloonIndex());		// the next free slot

			TalkBalloonWindow talk = man.targetSet[0].target[1].GetComponent<TalkBalloonWindow>();
			UIButtonInvoke.PlayButtonInvokeInf(talk.invokeInf[0]);	// the balloon's button: Press0
			Assert.Equal(0, ctrl.pressIndex);
			Assert.False(talk.GetComponent<Collider>().enabled);
			Assert.False(pressed);
			for (int f = 0; f < 8 && !pressed; f++) {
				EngineHost.RunFrame(1f / 30f);
				GameDeltaFrame.Step();		// as App's frame counts the game's time
			}
			Assert.True(pressed);
			ctrl.EnableDisplay(false, index);
			Assert.False(ctrl.IsDisplay(index));
		}
		finally {
			UICamera.SystemUnlockInput(UICamera.SystemBlock.TouchBalloon);
			EngineHost.Reset();
		}
	}
}
