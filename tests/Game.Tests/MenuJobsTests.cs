// Tests of the field menu's jobs run from the field: the menu opened by the menu button through the
// main loop, a top command picked, and what the menu engine does with the keys the screens press.
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace GameTests;

using Assert = Xunit.Assert;

public class MenuJobsTests : System.IDisposable
{
	// what a test leaves: the engine's objects, an open menu, the common table the main loop loaded
	public void Dispose()
	{
		if (messages != null) MessageTextJobsTests.FreeMessageWindow(messages);
		messages = null;
		while (UICamera.GetLockCount() > 0) UICamera.UnlockInput("test");	// the menu button's press, the menu still open
		EngineHost.Reset();
		NGUIResidentResource.LoadType = NGUIResource.LoadType.AssetBundle;
		TouchGameUtility.fieldMenuOpened = false;
		typeof(MessageManager).GetField("commonMsgTable", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
	}

	// a window as its prefab holds it: labels, buttons with colliders, tweens, positions, other objects and child parts
	internal static T Win<T>(string name, int n = 12) where T : GUIDelayWindow
	{
		var prefab = new GameObject(name + "_prefab");
		var tag = prefab.AddComponent<PrefabTag>();
		Fill(tag, prefab, n);
		tag.prefabChildList = new PrefabChildTag[n];
		for (int i = 0; i < n; i++) {
			var c = Child(prefab, "child" + i).AddComponent<PrefabChildTag>();
			Fill(c, c.gameObject, 4);
			tag.prefabChildList[i] = c;
		}
		var panel = new GameObject(name + "_panel").AddComponent<UIPanel>();
		var win = new GameObject(name).AddComponent<T>();
		win.transform.parent = panel.transform;
		win.windowPrefab = prefab;
		return win;
	}

	static GameObject Child(GameObject parent, string name)
	{
		var go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go;
	}

	// child parts of a prefab named name0, name1..., each with n of Fill's parts
	static PrefabChildTag[] ChildTags(GameObject parent, string name, int count, int n)
	{
		var tags = new PrefabChildTag[count];
		for (int i = 0; i < count; i++) {
			tags[i] = Child(parent, name + i).AddComponent<PrefabChildTag>();
			Fill(tags[i], tags[i].gameObject, n);
		}
		return tags;
	}

	static void Fill(dynamic tag, GameObject go, int n)
	{
		var texts = new UILabel[n];
		var invokes = new UIButtonInvoke[n];
		var tweens = new UITweener[n];
		var pos = new Transform[n];
		var others = new GameObject[n];
		var sprites = new UISprite[n];
		for (int i = 0; i < n; i++) {
			texts[i] = Child(go, "label" + i).AddComponent<UILabel>();
			var b = Child(go, "btn" + i);
			b.AddComponent<BoxCollider>();
			invokes[i] = b.AddComponent<UIButtonInvoke>();
			tweens[i] = go.AddComponent<UiCommonTests.MoveTween>();
			tweens[i].enabled = false;
			tweens[i].duration = 0.05f;
			pos[i] = Child(go, "pos" + i).transform;
			others[i] = Child(go, "other" + i);
			sprites[i] = Child(go, "sprite" + i).AddComponent<UISprite>();
		}
		tag.textList = texts;
		tag.setInvokeList = invokes;
		tag.tweenList = tweens;
		tag.positionList = pos;
		tag.otherGameObjectList = others;
		if (tag is PrefabChildTag) tag.spriteList = sprites;
	}

	// a list window as its prefab holds it: Win's parts, the circular list of two pages of twelve tappable rows, each
	// page with its description (seven labels, five tweens, six buttons); its first child holds the bag's five tabs
	// and the party's four faces
	static int listRows;
	internal static T ListWin<T>(string name) where T : GUIDelayWindow
	{
		T win = Win<T>(name);
		PrefabTag t = win.windowPrefab.GetComponent<PrefabTag>();
		var list = Child(t.gameObject, "list").AddComponent<NGUICircularListManager>();
		list.pageNumberLabel = Child(list.gameObject, "pageNo").AddComponent<UILabel>();
		list.circularPages = new NGUICircularPage[2];
		t.areaItemPanelList = new UIAreaItemPanelRadioButton[2];
		for (int p = 0; p < 2; p++) {
			list.circularPages[p] = Child(list.gameObject, "page" + p).AddComponent<NGUICircularPage>();
			GameObject page = list.circularPages[p].gameObject;
			page.SetActive(false);
			var area = page.AddComponent<UIAreaItemPanelRadioButton>();
			area.descriptionTag = Child(page, "desc").AddComponent<DescriptionTag>();
			Fill(area.descriptionTag, area.descriptionTag.gameObject, 7);
			area.listItems = new UIRadioButton[12];
			for (int r = 0; r < 12; r++) {
				GameObject row = Child(page, "row" + r);
				row.transform.localPosition = new Vector3(300f * ++listRows, 0f, 0f);	// each its own place, clear of the buttons
				row.AddComponent<BoxCollider>();
				var tag = row.AddComponent<ListItemTag>();
				tag.textList = new[] { Child(row, "name").AddComponent<UILabel>(), Child(row, "num").AddComponent<UILabel>(), Child(row, "mark").AddComponent<UILabel>() };
				tag.spriteList = new[] { Child(row, "icon").AddComponent<UISprite>() };
				area.listItems[r] = row.AddComponent<UIRadioButton>();
			}
			page.SetActive(true);
			t.areaItemPanelList[p] = area;
		}
		t.circularList = new[] { list };
		PrefabChildTag first = t.prefabChildList[0];
		var tabs = Child(first.gameObject, "tabs").AddComponent<PrefabChildTag>();
		Fill(tabs, tabs.gameObject, 5);
		first.prefabChildList = new[] { tabs };
		first.gameObject.SetActive(false);
		first.gameObject.AddComponent<UIAreaItemPanelRadioButton>().listItems = System.Array.ConvertAll(first.setInvokeList, b => b.gameObject.AddComponent<UIRadioButton>());
		first.gameObject.SetActive(true);
		var assets = new GameObject("assets");		// a prefab is not on the scene: its rows take no taps
		assets.SetActive(false);
		t.transform.parent = assets.transform;
		return win;
	}

	// the party window as its prefab holds it: Win's parts, on its fourth child the four faces named for their members
	// (a name and a collider each), the members' labels and their status windows, the faces' panel as the third of its
	// lists (tappable rows, each its own place), its slide-in tweens
	static FieldMenuPartySelectWindow PartyWin(string name)
	{
		var win = Win<FieldMenuPartySelectWindow>(name);
		PrefabTag t = win.windowPrefab.GetComponent<PrefabTag>();
		PrefabChildTag faces = t.prefabChildList[3];
		Fill(faces, faces.gameObject, 14);
		faces.otherGameObjectList = faces.otherGameObjectList.Take(4).ToArray();
		string[] names = { "btnFace_Eight", "btnFace_Yangus", "btnFace_Jessica", "btnFace_Kukulu" };
		for (int i = 0; i < 4; i++) faces.otherGameObjectList[i].name = names[i];
		var bad = Child(faces.gameObject, "status").AddComponent<PrefabChildTag>();
		Fill(bad, bad.gameObject, 1);
		bad.prefabChildList = ChildTags(bad.gameObject, "status", 4, 1);
		faces.prefabChildList = new[] { bad };
		foreach (GameObject face in faces.otherGameObjectList) {
			Child(face, "name").AddComponent<UILabel>();
			Child(face, "hit").AddComponent<BoxCollider>();
		}
		t.areaItemPanelList = new UIAreaItemPanelRadioButton[3];
		for (int p = 0; p < 3; p++) {
			GameObject panel = Child(t.gameObject, "faces" + p);
			panel.SetActive(false);
			t.areaItemPanelList[p] = panel.AddComponent<UIAreaItemPanelRadioButton>();
			t.areaItemPanelList[p].listItems = System.Array.ConvertAll(t.prefabChildList[3].otherGameObjectList, f => Child(panel, f.name).AddComponent<UIRadioButton>());
			foreach (UIRadioButton row in t.areaItemPanelList[p].listItems) {
				row.gameObject.AddComponent<BoxCollider>();
				row.transform.localPosition = new Vector3(300f * ++listRows, 300f, 0f);
			}
			panel.SetActive(true);
		}
		t.tweenSpecialPlayList = new TweenPlayBase[] { t.gameObject.AddComponent<TweenPlayBase>(), t.gameObject.AddComponent<TweenPlayBase>(), t.gameObject.AddComponent<TweenPlayBase>() };
		var assets = new GameObject("assets");		// a prefab is not on the scene: its faces take no taps
		assets.SetActive(false);
		t.transform.parent = assets.transform;
		return win;
	}

	// the tool screen as the scene holds it: its flow with the member list, the bag list (and its tab control), the
	// party target window, the pass window and the Rula list
	static FieldTool ToolScreen()
	{
		var tool = Flow<FieldTool>("FieldTool");
		tool.enableState = false;
		tool.panelTop = ListWin<FieldToolPanel_TopWindow>("tool_top");
		tool.commonItem = ListWin<FieldToolCommonItemWindows>("tool_bag");
		tool.commonItem.tabCtrl = tool.commonItem.gameObject.AddComponent<FieldToolCommonItemWindowsTabCtrl>();
		tool.partySelect = PartyWin("tool_party");
		tool.characterSelect = ListWin<FieldToolCharaSelectWindow>("tool_pass");
		tool.magicRulaWindow = ListWin<FieldMagcLuraWindow>("tool_rula");
		return tool;
	}

	// the spell screen as the scene holds it: its flow with the spell list, the party target window and the Rula list
	static FieldMagic MagicScreen()
	{
		var magic = Flow<FieldMagic>("FieldMagic");
		magic.enableState = false;
		magic.windowControl = ListWin<FieldMagicTopWindow>("magic_top");
		magic.partySelect = PartyWin("magic_party");
		magic.magicRulaWindow = ListWin<FieldMagcLuraWindow>("magic_rula");
		return magic;
	}

	static T Flow<T>(string name) where T : Component
	{
		return new GameObject(name).AddComponent<T>();
	}

	// the field at a_1 with the field menu's scene objects: the menu, its top, the character tab, title bar and the rest
	// (with the screen: the field's screen as InputJobsTests.BootFieldWithPad builds it, its pad let go, App's menu
	// background camera, the menu button)
	static FieldGUIManager BootFieldMenu(bool screen = false)
	{
		App app;
		if (screen) {
			InputJobsTests.BootFieldWithPad(out Vector2 origin);
			app = (App)UnityEngine.Object.FindObjectsOfType(typeof(App))[0];
		} else {
			string log = CoreTests.Boot(DQLOOP.MAIN, 10, out app, f => {
				if (f == 0) main.instance.dbgStartMap = "a_1";
				return false;
			});
			Assert.DoesNotContain("Exception", log);
			var bg = new GameObject("MenuBgCamera");	// the scene's menu background camera
			App.cameraManager.menuBgCamera = bg.AddComponent<Camera>();
			bg.AddComponent<UICamera>();
		}
		App.captureNGUI = CapturedBgNGUI.CreateInstance(app.gameObject, "CapturedBg");
		FieldGUIManager fgm = screen ? FieldGUIManager.Get() : new GameObject("FieldGUI").AddComponent<FieldGUIManager>();
		fgm.enabled = screen;
		fgm._guiMenu = screen ? fgm._guiMenu : Flow<FieldGUIMenu>("FieldGUIMenu");
		var tab = Flow<FieldCharacterTab>("FieldCharacterTab");
		tab.characterTabStatus = Win<FieldCharacterTabPlayerStatusWindow>("status");
		tab.characterTab = Win<FieldCharacterTabWindow>("tab");
		tab.characterTabStatus.tabWindow = tab.characterTab;
		foreach (PrefabChildTag c in tab.characterTab.windowPrefab.GetComponent<PrefabTag>().prefabChildList) {	// the member tabs, each tappable at its own place
			c.gameObject.AddComponent<BoxCollider>();
			c.gameObject.AddComponent<UIRadioButton>().radioGroup = 4;	// one group: a tab on turns the others off
			c.transform.localPosition = new Vector3(300f * ++listRows, 600f, 0f);
		}
		var offScene = new GameObject("assets");	// a prefab is not on the scene: its tabs take no taps
		offScene.SetActive(false);
		tab.characterTab.windowPrefab.transform.parent = offScene.transform;
		tab.backCloseBtn = Win<FieldBackCloseButtonWindow>("backclose");
		tab.closeBtn = Win<FieldCloseButtonWindow>("close");
		tab.closeBtn.windowPrefab.AddComponent<UIButtonInvoke>();
		tab.closeBtn.invokeInf = new[] { new ButtonInvokeInf(fgm._guiMenu, "PressClose", 0f) };
		tab.backCloseBtn.invokeInf = new[] { new ButtonInvokeInf(fgm._guiMenu, "PressBack", 0f), new ButtonInvokeInf(fgm._guiMenu, "PressClose", 0f) };
		tab.partyBag = Win<FieldPartyBagWindow>("bag");
		var bagButton = Child(tab.partyBag.windowPrefab, "bagButton");	// the bag's button
		bagButton.AddComponent<BoxCollider>();
		bagButton.AddComponent<UIRadioButton>();
		Flow<CommonTitleBar>("CommonTitleBar").titleBar = Win<CommonTitleScreen>("title");
		var other = Flow<CommonOther>("CommonOther");
		other.currentTimeWindow = Win<CommonCurrentTime>("time");
		other.batteryWindow = Win<CommonBattery>("battery");
		other.moneyWindow = Win<iMoneyWindow>("money");
		Flow<FieldTopMenu>("FieldTopMenu").windowControl = Win<FieldTopMenuWindow>("top");
		Flow<TalkPartyMember>("TalkPartyMember").enableState = false;	// a screen waits off until picked
		UiCommonTests.UiCamera();
		EngineHost.RunFrame(1f / 30f);
		return fgm;
	}

	static void Frames(int n)
	{
		var log = new System.IO.StringWriter();
		var old = System.Console.Out;
		System.Console.SetOut(log);
		try { for (int i = 0; i < n; i++) EngineHost.RunFrame(1f / 30f); } finally { System.Console.SetOut(old); }
		Assert.True(!log.ToString().Contains("Exception"), log.ToString());
	}

	internal static FieldGUIManager OpenFieldMenu(System.Action party = null)
	{
		FieldGUIManager fgm = BootFieldMenu(true);
		dq_main.SaveData = new CDqSaveData();
		party?.Invoke();	// the party the menu opens on (its member tabs)
		FieldJobsTests.Press(ButtonPanelWindow.BtnIndex.Menu);
		Frames(13);
		return fgm;
	}

	// job: open the field menu and pick a top command (menu button -> main loop -> FieldGUIManager.OpenMenu
	// -> FieldGUIMenu.Open -> FieldTopMenu; a press waits for the menu engine's top key, then branches)
	[Fact]
	public void FieldMenu_TheMenuButtonOpensItAndAPickedCommandStartsItsScreen()
	{
		FieldGUIManager fgm = OpenFieldMenu();
		Assert.True(TouchGameUtility.fieldMenuOpened);
		Assert.False(fgm.TryOpenMenu);
		Assert.Equal("k_fld_main", dq_menu.GetMenuCtrlIF().GetActiveKeyName());
		FieldTopMenu top = FieldTopMenu.Get();
		Assert.True(top.IsReady);

		top.SendMessage("PressPartyTalk");
		Assert.Equal(FieldMenuCommand.Main.TalkParty, FieldGUIManager.GUIMenu.GetMenuCommand());
		Assert.False(TalkPartyMember.Get().enableState);
		Frames(2);
		Assert.True(TalkPartyMember.Get().enableState);
	}

	// job: the talk command (the top's talk -> TalkPartyMember, which waits for the engine's top key): its end steps back
	// to the top, which brings in again the window and the close button that the press took out, and the close button closes
	[Fact]
	public void TalkParty_TheTopMenuComesBackAndItsCloseButtonCloses()
	{
		OpenFieldMenu();
		FieldTopMenu top = FieldTopMenu.Get();
		FieldCharacterTab tab = FieldCharacterTab.Get();
		top.SendMessage("PressPartyTalk");
		Frames(8);
		Assert.Equal(1f, top.windowControl.GetMoveWindowFactor());
		Assert.True(tab.IsThereCloseOrBackClose());
		tab.closeBtn.windowPrefabTag.setInvokeList[0].SendMessage("OnClick");
		Frames(12);
		Assert.False(TouchGameUtility.fieldMenuOpened);
	}

	// a pick waits while the menu engine is on another control, and goes on when it is back on the top
	[Fact]
	public void FieldMenu_APickWaitsUntilTheEngineIsBackOnTheTopControl()
	{
		OpenFieldMenu();
		dq_menu.GetMenuCtrlIF().SetActiveKey("k_fld_itemsel", true);
		FieldTopMenu.Get().SendMessage("PressPartyTalk");
		Frames(3);
		Assert.False(TalkPartyMember.Get().enableState);
		mloop.GetMainPadCtrl().SetBtnRequest(50, true);	// cancel: back to the top
		Frames(3);
		Assert.Equal("k_fld_main", dq_menu.GetMenuCtrlIF().GetActiveKeyName());
		Assert.True(TalkPartyMember.Get().enableState);
	}

	// the tool screen opened from the top's tool button on member 0's list (not pressed: only the scene's windows)
	static MessageWindowManager messages;
	static FieldTool OpenTool(bool press = true)
	{
		messages = MessageTextJobsTests.MakeMessageWindow(false);	// the scene's message window, which the screen's messages use
		Frames(2);
		while (UICamera.GetLockCount() > 0) UICamera.UnlockInput("test");	// the message window's start
		FieldTool tool = ToolScreen();
		if (!press) return tool;
		FieldTopMenu.Get().SendMessage("PressTool");
		Frames(8);
		return tool;
	}

	// a tap on the row of the list window's page on screen
	static void TapRow(ListWindowBase win, int row)
	{
		GameObject r = win.windowPrefabTag.areaItemPanelList[0].listItems[row].gameObject;
		UiCommonTests.Touch(r, true);
		UiCommonTests.Touch(r, false);
	}

	// the list window's action button that calls the named press
	static void PressAction(ListWindowBase win, string press)
	{
		win.windowPrefabTag.areaItemPanelList[0].descriptionTag.setInvokeList.First(b => b.methodToInvoke == press && b.gameObject.activeSelf).SendMessage("OnClick");
		Frames(6);
	}

	// job: use an item on a party member (the tool screen's row and use button -> FieldTool's OK -> the menu engine:
	// the item's action asks whom -> the party window; the tapped member is healed and the item used up)
	[Fact]
	public void ItemUse_AHerbAsksWhomThenHealsThatMemberAndIsUsedUp()
	{
		OpenFieldMenu();
		// the action table, as dqCScene.LoadDQNPC loads the battle data on a map with battles (nothing calls it yet)
		dq_battle.monsterAI.Load(new BytePtr(), dq_battle_data.btlMonsterParam);
		CUserData ud = dq_main.SaveData.UserData;
		ud.JoinPartyChara(0);
		ud.JoinPartyChara(1);
		for (int i = 0; i < 2; i++) ud.GetUnitParamCharaID(i).SetHpMax(100);
		ud.AddHp(0, 100);		// the user up (a down member's list has no use button)
		ud.AddHp(1, 50);
		ud.PartyItemData.GetItem(0, 1);		// a herb (item 1: action YAKUSOU, heals 30)
		ud.PartyItemData.GetItem(0, 1);
		FieldTool tool = OpenTool();

		TapRow(tool.panelTop, 0);
		PressAction(tool.panelTop, "PressUse");
		Assert.True(dq_menu.GetMenuCtrlIF().IsActiveKeyReadyToUse("k_fld_itemcmd_target_sel"));
		Assert.True(tool.partySelect.IsCreateWindow);
		Assert.Equal(50, ud.GetHp(1, GETUSER_PARAM.GETUSER_PARAM_NOW));

		TapMember(tool.partySelect, 1);
		Assert.Equal(80, ud.GetHp(1, GETUSER_PARAM.GETUSER_PARAM_NOW));
		Assert.Equal(1, ud.PartyItemData.CountNumChara(0));
		Assert.True(dq_menu.GetMenuCtrlIF().IsActiveKeyReadyToUse("k_fld_itemsel"));

		// the heal stops at the most HP
		TapRow(tool.panelTop, 0);
		PressAction(tool.panelTop, "PressUse");
		TapMember(tool.partySelect, 1);
		Assert.Equal(100, ud.GetHp(1, GETUSER_PARAM.GETUSER_PARAM_NOW));
		Assert.Equal(0, ud.PartyItemData.CountNumChara(0));
	}

	// a tap on the party window's face of the member at that place in the line, then the use's message tapped through
	static void TapMember(FieldMenuPartySelectWindow win, int order)
	{
		GameObject face = win.windowPrefabTag.areaItemPanelList[2].listItems[order].gameObject;
		UiCommonTests.Touch(face, true);
		UiCommonTests.Touch(face, false);
		Frames(20);
	}

	// the party: members 0-2, member 0 at 50 of 100 HP (1 down), member 2 at level 1 with the heal spell that
	// player_grow.txt gives it there (action 96 of the action table: heals 30 for 3 MP) and 8 MP
	static CUserData HealParty(int hp)
	{
		OpenFieldMenu(() => {
			dq_battle.monsterAI.Load(new BytePtr(), dq_battle_data.btlMonsterParam);
			CUserData ud = dq_main.SaveData.UserData;
			for (int i = 0; i < 3; i++) ud.JoinPartyChara(i);
			user_param.PlayerLevelUp(2, 1);
			ud.GetUnitParamCharaID(0).SetHpMax(100);
			ud.AddHp(0, hp);
		});
		return dq_main.SaveData.UserData;
	}

	// job: a field heal spell (spell screen's use -> FieldMagic.SendUseMagic's command and OK -> the menu engine:
	// the user's field spell at the list place, its MP for the picked member's HP; back on the top key)
	[Fact]
	public void FieldMagic_AHealSpellHealsThePickedMemberForItsMp()
	{
		CUserData ud = HealParty(50);
		UseSpellOfMember2(0);
		Assert.Equal(80, ud.GetHp(0, GETUSER_PARAM.GETUSER_PARAM_NOW));
		Assert.Equal(5, ud.GetMp(2, GETUSER_PARAM.GETUSER_PARAM_NOW));
		Assert.True(dq_menu.GetMenuCtrlIF().IsActiveKeyReadyToUse("k_fld_main"));
	}

	// job: open the spell screen (the top's spell button -> the menu engine's top key, whose bare OK is the screen's
	// start, not a cast -> FieldMagic: the first member's field spells listed, the cursor on the first; no MP spent; a tap
	// on the first shows its shipped description)
	[Fact]
	public void FieldMagic_TheSpellButtonListsTheFirstMembersFieldSpells()
	{
		CUserData ud = HealParty(50);
		FieldMagic magic = MagicScreen();
		ud.party_line = new[] { 2, 0, 1, -1 };	// the save's order: the caster first
		FieldTopMenu.Get().SendMessage("PressMagic");
		Frames(8);
		Assert.True(magic.windowControl.IsCreateWindow);
		UIAreaItemPanelRadioButton page = magic.windowControl.windowPrefabTag.areaItemPanelList[0];
		Assert.Equal("mend", page.listItems[0].GetComponent<ListItemTag>().textList[0].text);	// the heal spell's word
		UiCommonTests.Touch(page.listItems[0].gameObject, true);		// a tap on it shows its description
		UiCommonTests.Touch(page.listItems[0].gameObject, false);
		Assert.StartsWith("Heals the wounds of one ally.", page.descriptionTag.textList[0].text);
		Assert.Equal(0, page.selectBtnIndex);
		Assert.Equal("k_fld_main", dq_menu.GetMenuCtrlIF().GetActiveKeyName());
		Assert.Equal(8, ud.GetMp(2, GETUSER_PARAM.GETUSER_PARAM_NOW));
	}

	// job: the spell screen's party target selector (FieldMagicTopWindow hands it the faces of its first child): the
	// faces stand in party order, a tap on one names that member, a second tap asks whom for the spell
	// (FieldMagic.ToUseMagicWithSide: the party window comes in)
	[Fact]
	public void FieldMagic_TheFacesStandInPartyOrderATapNamesTheMemberASecondAsksWhom()
	{
		CUserData ud = HealParty(50);
		FieldMagic magic = MagicScreen();
		PrefabChildTag faces = magic.windowControl.windowPrefab.GetComponent<PrefabTag>().prefabChildList[0];
		for (int i = 0; i < 4; i++) faces.positionList[i].localPosition = new Vector3(-300f + 100f * i, 200f, 0f);	// the prefab's places
		ud.party_line = new[] { 0, 2, 1, -1 };	// hero, then units 2 and 1
		ud.name[2] = "Unit2";
		FieldTopMenu.Get().SendMessage("PressMagic");
		Frames(8);

		faces = magic.windowControl.windowPrefabTag.prefabChildList[0];
		Assert.Equal(faces.positionList[1].localPosition, faces.setInvokeList[1].transform.localPosition);	// unit 2's face, 2nd
		Assert.Equal(faces.positionList[2].localPosition, faces.setInvokeList[3].transform.localPosition);	// unit 1's face, 3rd
		var who = (UiCommonTests.MoveTween)magic.windowControl.windowPrefabTag.tweenList[2];	// the window's whom part
		TapFace(faces, 1);
		Assert.Equal("Unit2", faces.textList[0].text);
		Assert.Equal(0f, who.last);
		TapFace(faces, 1);
		Frames(4);
		Assert.Equal(1f, who.last);
	}

	// a tap on a face where the UI camera shows it, with no exception in what it starts
	static void TapFace(PrefabChildTag faces, int face)
	{
		var log = new System.IO.StringWriter();
		var old = System.Console.Out;
		System.Console.SetOut(log);
		try {
			UiCommonTests.Touch(faces.setInvokeList[face].gameObject, true);
			UiCommonTests.Touch(faces.setInvokeList[face].gameObject, false);
		} finally { System.Console.SetOut(old); }
		Assert.DoesNotContain("Exception", log.ToString());
	}

	// job: Rula cast from the spell screen (the top's spell button, the spell's row and use button -> FieldMagic.SendUseMagic's
	// command and OK -> the menu engine: the visited Rula maps become the destinations on the jump key -> FieldMagic brings
	// up their list (FieldMagcLuraWindow); a row tapped twice goes to the engine, passes dq_evboot.CheckRoolaBoot, spends
	// the MP and closes the menu; the main loop jumps)
	[Fact]
	public void Rula_TheVisitedTownsAreListedAndAPickJumpsThere()
	{
		CUserData ud = HealParty(50);
		dq_main.SaveData.VisitMap(1, true);
		dq_main.SaveData.VisitMap(2, true);
		ud.party_line = new[] { 2, 0, 1, -1 };	// the save's order: the caster first
		OpenTool(false);	// the scene's message window and tool screen
		FieldMagic fm = MagicFlow();
		fm.enableState = false;
		FieldTopMenu.Get().SendMessage("PressMagic");
		Frames(8);
		TapRow(fm.windowControl, 1);		// Rula, his second field spell (action 110, 2 MP, of 8)
		PressAction(fm.windowControl, "PressUse");
		Assert.True(dq_menu.GetMenuCtrlIF().IsActiveKeyReadyToUse("k_field_jumpto"));
		FieldMagcLuraWindow list = fm.magicRulaWindow;
		Assert.True(list.IsCreateWindow);
		UIRadioButton[] rows = list.windowPrefabTag.areaItemPanelList[0].listItems;
		Assert.Equal(new[] { "Village", "Field", "" }, new[] { 0, 1, 2 }.Select(r => rows[r].GetComponent<ListItemTag>().textList[0].text));

		TapRow(list, 0);
		TapRow(list, 0);
		Frames(30);
		Assert.Null(list.windowInstance);
		Assert.Equal("m01", dq_mapjump.GetNowMapName());
		Assert.Equal(6, ud.GetMp(2, GETUSER_PARAM.GETUSER_PARAM_NOW));
		Assert.False(TouchGameUtility.fieldMenuOpened);
	}

	// Rula cast by member 2 (his second field spell: action 110, 2 MP, of 8) as FieldMagic.SendUseMagic sends it, with
	// m01 and f01 visited (Rula's destinations; a_1, where the party stands, is not one): the engine waits on the jump key
	static CUserData CastRula()
	{
		CUserData ud = HealParty(50);
		dq_main.SaveData.VisitMap(1, true);
		dq_main.SaveData.VisitMap(2, true);
		UseSpellOfMember2(1);
		Assert.True(dq_menu.GetMenuCtrlIF().IsActiveKeyReadyToUse("k_field_jumpto"));
		return ud;
	}

	// member 2's field spell at the list place, used on member 0, as FieldMagic.SendUseMagic sends it (its command and OK)
	static void UseSpellOfMember2(int selectIndex)
	{
		var param = new FieldMenuCommand.MCParam();
		param.type = FieldMenuCommand.MCType.Action;
		param.actionCmd.mainCmd = FieldMenuCommand.Main.Magic;
		param.actionCmd.fromOrderIndex = 2;
		param.actionCmd.subCmd = FieldMenuCommand.Sub.Use;
		param.actionCmd.selectIndex = selectIndex;
		param.actionCmd.toOrderIndex = 0;
		dq_menu.GetMenuCtrlIF().GetEnvOrder("k_fld_main").pos.x = (short)FieldMenuCommand.Main.Magic;
		FieldMenuCommand.Get().SendBtnCmdOK2(ref param);
		Frames(2);
	}

	// Rula's pick refused by dq_evboot.CheckRoolaBoot where the map table gives the map where the party stands a Rula kind (no jump,
	// no MP, the menu stays), and the back key on the list: back to the top without a cast
	[Fact]
	public void Rula_RefusedOnARulaMapAndBackCancelsTheList()
	{
		CUserData ud = CastRula();
		dq_mapjump.SetMainMapNo(dq_mapinfo.SearchMapNo("d01"));	// standing in the cave
		var pick = new FieldMenuCommand.MCParam();
		pick.type = FieldMenuCommand.MCType.Action;
		pick.actionCmd.fromOrderIndex = 2;
		FieldMenuCommand.Get().SendBtnCmdOK2(ref pick);
		Frames(10);
		Assert.Equal(dq_mapinfo.SearchMapNo("d01"), dq_mapjump.GetNowMapNo());
		Assert.Equal(8, ud.GetMp(2, GETUSER_PARAM.GETUSER_PARAM_NOW));
		Assert.True(TouchGameUtility.fieldMenuOpened);
		Assert.True(dq_menu.GetMenuCtrlIF().IsActiveKeyReadyToUse("k_fld_main"));

		dq_menu.GetMenuCtrlIF().SetActiveKey("k_field_jumpto", true);
		FieldMenuCommand.Get().SendBtnCmdCancel2();
		Frames(2);
		Assert.True(dq_menu.GetMenuCtrlIF().IsActiveKeyReadyToUse("k_fld_main"));
		Assert.Equal(8, ud.GetMp(2, GETUSER_PARAM.GETUSER_PARAM_NOW));
	}

	// job: the Rula shortcut (the Loura button -> FieldGUIManager.PressLoura -> the main loop opens the menu at Rula's
	// destinations -> the spell screen's flow brings up their list alone and lets go the button's input lock -> a row
	// tapped twice -> dq_evboot.CheckShortcutRoolaBoot -> the menu closes and the loop jumps as after a cast): no MP
	// spent; standing on a Rula map, the pick is refused and the menu is back on its top
	[Fact]
	public void RulaShortcut_ThePickJumpsWithoutMpAndOnARulaMapIsRefused()
	{
		FieldGUIManager fgm = BootFieldMenu();
		dq_main.SaveData = new CDqSaveData();
		CUserData ud = dq_main.SaveData.UserData;
		for (int i = 0; i < 3; i++) ud.JoinPartyChara(i);
		user_param.PlayerLevelUp(2, 1);
		dq_main.SaveData.VisitMap(1, true);
		dq_main.SaveData.VisitMap(2, true);
		int mp = ud.GetMp(2, GETUSER_PARAM.GETUSER_PARAM_NOW);
		FieldMagic fm = MagicFlow();
		fm.enableState = false;		// a screen waits off until picked
		while (UICamera.GetLockCount() > 0) UICamera.UnlockInput("test");	// input locks left by other tests' screens
		MethodInfo press = typeof(FieldGUIManager).GetMethod("PressLoura", BindingFlags.NonPublic | BindingFlags.Instance);

		press.Invoke(fgm, null);
		Frames(13);
		Assert.True(TouchGameUtility.fieldMenuOpened);
		Assert.True(dq_menu.GetMenuCtrlIF().IsActiveKeyReadyToUse("k_field_jumpto"));
		FieldMagcLuraWindow list = fm.magicRulaWindow;
		Assert.True(list.IsCreateWindow);
		UIRadioButton[] rows = list.windowPrefabTag.areaItemPanelList[0].listItems;
		Assert.Equal(new[] { "Village", "Field", "" }, new[] { 0, 1, 2 }.Select(r => rows[r].GetComponent<ListItemTag>().textList[0].text));
		Assert.False(UICamera.IsBlockInput());
		TapRow(list, 0);	// m01
		TapRow(list, 0);
		Frames(30);
		Assert.Equal("m01", dq_mapjump.GetNowMapName());
		Assert.Equal(mp, ud.GetMp(2, GETUSER_PARAM.GETUSER_PARAM_NOW));
		Assert.False(TouchGameUtility.fieldMenuOpened);
		Assert.False(fgm.IsRequestShortcutLoura());
		Assert.False(UICamera.IsBlockInput());

		dq_mapjump.SetMainMapNo(dq_mapinfo.SearchMapNo("d01"));	// standing in the cave
		press.Invoke(fgm, null);
		Frames(13);
		TapRow(fm.magicRulaWindow, 0);
		TapRow(fm.magicRulaWindow, 0);
		Frames(10);
		Assert.Equal(dq_mapinfo.SearchMapNo("d01"), dq_mapjump.GetNowMapNo());
		Assert.True(TouchGameUtility.fieldMenuOpened);
		Assert.True(dq_menu.GetMenuCtrlIF().IsActiveKeyReadyToUse("k_fld_main"));
		Assert.Equal("FieldTopMenu", FieldGUIManager.GUIMenu.GetCurrentMenuName());
		Assert.False(UICamera.IsBlockInput());
	}

	// the spell screen's flow with its spell list and party windows and the destination list window as its prefab holds it
	// (the shop list's two panels of six tappable rows, the class and place labels, the icons, the decide button)
	static FieldMagic MagicFlow()
	{
		var fm = Flow<FieldMagic>("FieldMagic");
		var rula = TownJobsTests.SellWindow<FieldMagcLuraWindow>();
		rula.DestroyImmediateWindow();		// made when the list is asked for
		rula.transform.parent = new GameObject("rula_panel").AddComponent<UIPanel>().transform;
		PrefabTag t = rula.windowPrefab.GetComponent<PrefabTag>();
		t.textList = new[] { t.textList[0], new GameObject("place").AddComponent<UILabel>() };
		foreach (UIAreaItemPanelRadioButton area in t.areaItemPanelList) {
			area.descriptionTag.otherGameObjectList = new GameObject[6];
			for (int i = 0; i < 6; i++) area.descriptionTag.otherGameObjectList[i] = new GameObject("icon" + i, typeof(UISprite));
			area.descriptionTag.setInvokeList = new[] { new GameObject("decide", typeof(BoxCollider)).AddComponent<UIButtonInvoke>() };
			foreach (UIRadioButton row in area.listItems) {
				row.gameObject.AddComponent<BoxCollider>();
				row.transform.localPosition = new Vector3(300f * ++listRows, -300f, 0f);
			}
		}
		var assets = new GameObject("assets");		// a prefab is not on the scene: its rows take no taps
		assets.SetActive(false);
		t.transform.parent = assets.transform;
		fm.magicRulaWindow = rula;
		fm.windowControl = ListWin<FieldMagicTopWindow>("magic_top");
		fm.partySelect = PartyWin("magic_party");
		return fm;
	}

	// job: HP full (strategy top's button -> StrategyHPFull's OK -> the menu engine): the heal spells cast while
	// the MP lasts, on the living member short of HP; the down one is left
	[Fact]
	public void HpFull_HealsWithTheMembersSpellsWhileTheirMpLasts()
	{
		CUserData ud = HealParty(10);
		var hpFull = Flow<StrategyHPFull>("StrategyHPFull");
		hpFull.enableState = false;
		Flow<StrategyTop>("StrategyTop").SendMessage("PressHPFull");
		Frames(4);
		Assert.Equal(70, ud.GetHp(0, GETUSER_PARAM.GETUSER_PARAM_NOW));
		Assert.Equal(2, ud.GetMp(2, GETUSER_PARAM.GETUSER_PARAM_NOW));
		Assert.Equal(0, ud.GetHp(1, GETUSER_PARAM.GETUSER_PARAM_NOW));
	}

	// job: party order (strategy top's order button -> StrategyRearrangement: the members picked one by one
	// into the new line; the last pick sets the line and the menu engine closes the menu)
	[Fact]
	public void PartyOrder_PickedOneByOneBecomesTheLineAndTheMenuCloses()
	{
		OpenFieldMenu();
		CUserData ud = dq_main.SaveData.UserData;
		for (int i = 0; i < 3; i++) ud.JoinPartyChara(i);
		Flow<StrategyTop>("StrategyTop").windowControl = Win<StrategyTopMenuWindow>("strategy");
		var order = Flow<StrategyRearrangement>("StrategyRearrangement");
		order.windowControl = Win<StrategyRearrangementWindow>("order");
		order.enableState = false;
		StrategyTop.Get().windowControl.CreateStart();	// the strategy top on screen (its prefab comes from the asset bundle)
		StrategyTop.Get().SendMessage("PressRearrangement");
		Frames(3);
		Assert.True(order.windowControl.IsCreateWindow);

		foreach (int pick in new[] { 2, 0 }) {
			order.windowControl.windowPrefabTag.setInvokeList[pick].SendMessage("OnClick");
			Frames(2);
		}
		Assert.Equal(new[] { 0, 1, 2, -1 }, ud.party_line);	// not yet: one left
		Assert.True(TouchGameUtility.fieldMenuOpened);
		order.windowControl.windowPrefabTag.setInvokeList[1].SendMessage("OnClick");
		Frames(2);
		Assert.Equal(new[] { 2, 0, 1, -1 }, ud.party_line);
		Frames(10);
		Assert.False(TouchGameUtility.fieldMenuOpened);
	}

	// job: tactics (strategy top's change button -> StrategyChange: member 0's button, a tactics picked from the
	// list and decided becomes its tactics)
	[Fact]
	public void Tactics_PickedFromTheListBecomesTheMembersTactics()
	{
		OpenFieldMenu();
		CUserData ud = dq_main.SaveData.UserData;
		for (int i = 0; i < 2; i++) ud.JoinPartyChara(i);
		Flow<StrategyTop>("StrategyTop").windowControl = Win<StrategyTopMenuWindow>("strategy");
		var change = Flow<StrategyChange>("StrategyChange");
		change.windowControl = Win<StrategyChangeTopWindow>("tactics", 4);
		change.changeWindowControl = Win<StrategyChangeWindow>("list");
		PrefabTag list = change.changeWindowControl.windowPrefab.GetComponent<PrefabTag>();	// the list: six rows
		var panel = Child(list.gameObject, "panel").AddComponent<UIAreaItemPanelRadioButton>();
		panel.listItems = new UIRadioButton[6];
		list.listItemTagList = new ListItemTag[6];
		for (int r = 0; r < 6; r++) {
			panel.listItems[r] = Child(panel.gameObject, "row" + r).AddComponent<UIRadioButton>();
			list.listItemTagList[r] = panel.listItems[r].gameObject.AddComponent<ListItemTag>();
			list.listItemTagList[r].textList = new[] { panel.listItems[r].gameObject.AddComponent<UILabel>() };
			list.listItemTagList[r].spriteList = new[] { panel.listItems[r].gameObject.AddComponent<UISprite>() };
		}
		panel.listItemsOpt = new int[6];
		panel.listItemsIndex = new int[6];
		list.areaItemPanelList = new[] { panel };
		StrategyTop.Get().windowControl.CreateStart();
		StrategyTop.Get().SendMessage("PressChange");
		Frames(3);
		Assert.True(change.changeWindowControl.IsCreateWindow);

		change.SendMessage("PressChangeOfIndex0");
		Frames(2);
		panel = change.changeWindowControl.windowPrefabTag.areaItemPanelList[0];	// the list on screen
		panel.selectBtnIndex = 4;
		change.SendMessage("PressDecide");
		Frames(2);
		Assert.Equal((PLAYER_AI_TYPE)panel.listItemsOpt[4], GUIUtility.GetTacticsByOrder(0));
		Assert.NotEqual(GUIUtility.GetTacticsByOrder(1), GUIUtility.GetTacticsByOrder(0));
	}

	// job: back on the strategy screens (the menu's back -> the screen on top of the menu's state stack: the tactics
	// screen steps back to the strategy top, whose bring-in-back makes it wait for a command with its window in; the
	// strategy top's own back, handed to the menu as its base's, steps back to the top menu)
	[Fact]
	public void Back_TheTacticsScreenReturnsToTheStrategyTopAndItToTheTopMenu()
	{
		OpenFieldMenu();
		dq_main.SaveData.UserData.JoinPartyChara(0);
		var top = Flow<StrategyTop>("StrategyTop");
		top.windowControl = Win<StrategyTopMenuWindow>("strategy");
		NGUIResidentResource.LoadType = NGUIResource.LoadType.Resources;	// its prefab from Resources
		EngineHost.AddResource("NGUI/Field/Strategy/StrategyTop_4ver", top.windowControl.windowPrefab);
		top.enableState = false;
		var change = Flow<StrategyChange>("StrategyChange");
		change.windowControl = Win<StrategyChangeTopWindow>("tactics", 4);
		change.changeWindowControl = Win<StrategyChangeWindow>("list");
		change.enableState = false;
		FieldTopMenu.Get().SendMessage("PressStrategy");
		Frames(4);
		Assert.Equal(typeof(StrategyTop).FullName, FieldGUIManager.GUIMenu.GetCurrentMenuName());
		top.SendMessage("PressChange");
		Frames(3);
		FieldInfo status = typeof(StateFlowBaseTemplate<StrategyTop, StrategyTopStatus>).GetField("currentStatus", BindingFlags.NonPublic | BindingFlags.Instance);
		Assert.Equal(StrategyTopStatus.Change, status.GetValue(top));

		FieldGUIManager.GUIMenu.SendMessage("PressBack");
		Frames(3);
		Assert.Equal(StrategyTopStatus.WaitCommand, status.GetValue(top));
		Assert.Equal(typeof(StrategyTop).FullName, FieldGUIManager.GUIMenu.GetCurrentMenuName());
		FieldGUIManager.GUIMenu.SendMessage("PressBack");
		Frames(3);
		Assert.Equal("FieldTopMenu", FieldGUIManager.GUIMenu.GetCurrentMenuName());
	}

	// job: the team organisation (the strategy top's team button -> TeamOrganization): no screen of it stands in the
	// menu; its end steps back to the strategy top, whose window the press took out comes back
	[Fact]
	public void TeamOrganization_StepsBackToTheStrategyTop()
	{
		OpenFieldMenu();
		var top = Flow<StrategyTop>("StrategyTop");
		top.windowControl = Win<StrategyTopMenuWindow>("strategy");
		NGUIResidentResource.LoadType = NGUIResource.LoadType.Resources;	// its prefab from Resources
		EngineHost.AddResource("NGUI/Field/Strategy/StrategyTop_4ver", top.windowControl.windowPrefab);
		top.enableState = false;
		Flow<TeamOrganization>("TeamOrganization").enableState = false;
		FieldTopMenu.Get().SendMessage("PressStrategy");
		Frames(4);
		top.SendMessage("PressTeamOrganization");
		Frames(6);
		Assert.Equal(typeof(StrategyTop).FullName, FieldGUIManager.GUIMenu.GetCurrentMenuName());
		Assert.Equal(1f, top.windowControl.GetMoveWindowFactor());
	}

	// job: return to title (strategy top's button -> FieldReturnTitle: the title asked for, the menu closes,
	// then the menu engine ends the main loop into the title loop)
	[Fact]
	public void ReturnToTitle_TheMenuClosesThenTheMainLoopGoesToTheTitle()
	{
		OpenFieldMenu();
		Flow<StrategyTop>("StrategyTop").windowControl = Win<StrategyTopMenuWindow>("strategy");
		Flow<FieldReturnTitle>("FieldReturnTitle").enableState = false;
		StrategyTop.Get().windowControl.CreateStart();	// the strategy top on screen (its prefab comes from the asset bundle)
		StrategyTop.Get().SendMessage("PressReturnToTitle");
		Assert.Equal(DQLOOP.MAIN, mloop.GetNowLoopNo());
		Frames(12);
		Assert.False(TouchGameUtility.fieldMenuOpened);
		Assert.Equal(DQLOOP.TITLE, mloop.GetNowLoopNo());
		Assert.Equal(DQ_CMDENDACT.DQ_CMDENDACT_NONE, dq_menu.GetCmdArgInfo().endact);
	}

	// job: suspend (the top's suspend button -> FieldSuspend: the game saved to the suspend slot, which the title offers to
	// resume, the menu closes, then the main loop goes to the title); the saved place is the party's map and tile
	[Fact]
	public void Suspend_SavesToTheSuspendSlotAndGoesToTheTitle()
	{
		OpenFieldMenu();
		dq_main.SaveData.UserData.JoinPartyChara(0);
		dq_ctrl.main_ctrl_info.enc_poly.attr.encountNo = 101;	// standing on an encounter tile, where the suspend save is let
		Assert.True(SaveCommonProcess.IsThisPlaceCanSuspendSave());
		SaveDataAccessor.ForNormal.delete(eSaveCommonProcess.SuspendSlot);
		Flow<FieldSuspend>("FieldSuspend").enableState = false;
		try {
			FieldTopMenu.Get().SendMessage("PressSuspended");
			Frames(12);
			Assert.True(SaveDataAccessor.ForNormal.exist(eSaveCommonProcess.SuspendSlot));
			Assert.False(TouchGameUtility.fieldMenuOpened);
			Assert.Equal(DQLOOP.TITLE, mloop.GetNowLoopNo());
			var saved = new CDqSaveData();
			CDqSaveData backup = null;
			Assert.True(SaveDataAccessor.ForNormal.load(eSaveCommonProcess.SuspendSlot, saved, ref backup));
			Assert.Equal("a_1", saved.SuspendData.MapName);
			Assert.Equal(FieldSaveInfo.MakeSaveNameID_FromEncountNo(101), saved.SaveMapNo);	// the next start's place
		}
		finally {
			SaveDataAccessor.ForNormal.delete(eSaveCommonProcess.SuspendSlot);	// the title's resume is other tests' start
			dq_ctrl.main_ctrl_info.enc_poly.attr.encountNo = 0;
		}
	}

	// job: pad settings (the strategy top's settings button -> SettingVirtualPad: the field pad switched to its other size,
	// kept in the save's UI options; pressed again, back to the large one)
	[Fact]
	public void PadSettings_TheSettingsButtonSwitchesTheFieldPadToItsOtherSize()
	{
		OpenFieldMenu();
		var top = Flow<StrategyTop>("StrategyTop");
		top.windowControl = Win<StrategyTopMenuWindow>("strategy");
		top.windowControl.CreateStart();	// the strategy top on screen (its prefab comes from the asset bundle)
		Flow<SettingVirtualPad>("SettingVirtualPad").enableState = false;
		Transform pad = FieldGUIManager.GUIVPad.windowInstance.transform;

		top.SendMessage("PressSettingVirtualPad");
		Frames(3);
		Assert.Equal((int)VirtualPadWindow.VirtualPadSize.Small, dq_main.SaveData.UiOption.PadSize);
		Assert.Equal(VirtualPadWindow.PadSmallRate, pad.localScale.x, 5);
		top.SendMessage("PressSettingVirtualPad");
		Frames(3);
		Assert.Equal((int)VirtualPadWindow.VirtualPadSize.Large, dq_main.SaveData.UiOption.PadSize);
		Assert.Equal(1f, pad.localScale.x, 5);
	}

	// the equip screen as its prefab holds it: the five equipment rows (name, separator, icon), the list of two panels
	// of six rows turned by the circular list, each panel with its description (the buttons' labels, invokes and tweens)
	static StrategyEquipWindow EquipWindow()
	{
		var win = Win<StrategyEquipWindow>("equip", 5);
		PrefabTag t = win.windowPrefab.GetComponent<PrefabTag>();
		var list = Child(win.windowPrefab, "list").AddComponent<NGUICircularListManager>();
		list.pageNumberLabel = Child(list.gameObject, "page").AddComponent<UILabel>();
		list.circularPages = new NGUICircularPage[2];
		t.areaItemPanelList = new UIAreaItemPanelRadioButton[2];
		for (int p = 0; p < 2; p++) {
			list.circularPages[p] = Child(list.gameObject, "panel" + p).AddComponent<NGUICircularPage>();
			var area = t.areaItemPanelList[p] = list.circularPages[p].gameObject.AddComponent<UIAreaItemPanelRadioButton>();
			area.descriptionTag = Child(area.gameObject, "desc").AddComponent<DescriptionTag>();
			Fill(area.descriptionTag, area.descriptionTag.gameObject, 5);
			area.listItems = new UIRadioButton[6];
			for (int r = 0; r < 6; r++) {
				area.listItems[r] = Child(area.gameObject, "row" + r).AddComponent<UIRadioButton>();
				var tag = area.listItems[r].gameObject.AddComponent<ListItemTag>();
				tag.textList = new[] { Child(tag.gameObject, "name").AddComponent<UILabel>() };
				tag.spriteList = new[] { Child(tag.gameObject, "icon").AddComponent<UISprite>() };
			}
			area.listItemsOpt = new int[6];
			area.listItemsIndex = new int[6];
		}
		t.circularList = new[] { list };
		return win;
	}

	// job: equip and unequip (strategy top's equip button -> StrategyEquip: the member's weapons listed, the first lit;
	// the equip button equips it in place of the weapon he had, then the remove button takes it off)
	[Fact]
	public void EquipScreen_ListsTheMembersWeaponsAndEquipsAndRemovesThePicked()
	{
		OpenFieldMenu();
		CUserData ud = dq_main.SaveData.UserData;
		ud.JoinPartyChara(0);
		CPartyItemData pd = ud.PartyItemData;
		foreach (short no in new short[] { 1, 4, 6, 7 }) pd.GetItem(0, no);	// a tool, a weapon, armour, a weapon
		pd.EquipItem(0, 3);	// he comes with the second weapon on
		Flow<StrategyTop>("StrategyTop").windowControl = Win<StrategyTopMenuWindow>("strategy");
		var equip = Flow<StrategyEquip>("StrategyEquip");
		equip.windowControl = EquipWindow();
		equip.enableState = false;
		StrategyTop.Get().windowControl.CreateStart();
		StrategyTop.Get().SendMessage("PressEquip");
		Frames(3);
		UIAreaItemPanelRadioButton area = equip.windowControl.windowPrefabTag.areaItemPanelList[0];
		Assert.Equal(new[] { 4, 7, 0 }, area.listItemsOpt.Take(3));
		Assert.Equal(0, area.selectBtnIndex);

		UIButtonInvoke button = area.descriptionTag.setInvokeList[1];	// the left of two buttons: equip
		button.SendMessage("OnClick");
		Frames(1);
		Assert.Equal(new[] { 0, 1, 0, 0 }, Enumerable.Range(0, 4).Select(i => pd.CheckEquipListNo(0, i)));
		button.SendMessage("OnClick");	// now: remove
		Frames(1);
		Assert.Equal(-1, pd.SearchNowEquip(0, 0));
	}

	// the battle record's prefab (its root RecordOfBattleUI with the top window, whose buttons invoke the monster and the
	// item list, and the two list windows) loaded as a UI resource, the root it goes under, the strategy top on screen
	static SubMenuPrefabs RecordPrefab()
	{
		Flow<StrategyTop>("StrategyTop").windowControl = Win<StrategyTopMenuWindow>("strategy");
		Flow<FieldRecordOfBattle>("FieldRecordOfBattle").enableState = false;
		var assets = new GameObject("assets");
		assets.SetActive(false);
		var prefab = new GameObject("RecordOfBattle");
		prefab.transform.parent = assets.transform;
		var ui = prefab.AddComponent<RecordOfBattleUI>();
		ui.topWindow = Win<RecordOfBattleWindowBase>("recordTop", 2);
		ui.topWindow.invokeInf = new[] { new ButtonInvokeInf(ui, "PressMonsterList", 0f), new ButtonInvokeInf(ui, "PressItemList", 0f) };
		ui.itemListWindow = prefab.AddComponent<RecordOfBattleItemListWindow>();
		ui.itemListWindow.window = Win<FieldCloseButtonWindow>("recordList");
		ui.itemListWindow.dispNumLabel = new GameObject("num").AddComponent<UILabel>();
		var monsters = ui.monsterListWindow = Win<RecordOfBattleMonsterListWindow>("monsterList", 3);
		monsters.invokeInf = new[] { new ButtonInvokeInf(monsters, "PressLineage", 0f), new ButtonInvokeInf(monsters, "PressHabitat", 0f), new ButtonInvokeInf(monsters, "PressAll", 0f) };
		var panel = Child(monsters.windowPrefab, "panel").AddComponent<UIAreaItemPanelRadioButton>();
		panel.transform.localPosition = new Vector3(200f, 100f, 0f);	// the list beside the buttons
		panel.listItems = new UIRadioButton[4];
		for (int r = 0; r < 4; r++) {
			panel.listItems[r] = Child(panel.gameObject, "row" + r).AddComponent<UIRadioButton>();
			panel.listItems[r].transform.localPosition = new Vector3(0f, -40f * r, 0f);
			panel.listItems[r].gameObject.AddComponent<BoxCollider>();
			var tag = panel.listItems[r].gameObject.AddComponent<ListItemTag>();
			tag.textList = new[] { Child(tag.gameObject, "name").AddComponent<UILabel>() };
			tag.spriteList = new[] { Child(tag.gameObject, "icon").AddComponent<UISprite>() };
		}
		monsters.windowPrefab.GetComponent<PrefabTag>().areaItemPanelList = new[] { panel };
		monsters.windowPrefab.transform.parent = assets.transform;	// an asset: only its copy on screen takes taps
		foreach (GUIDelayWindow w in new GUIDelayWindow[] { ui.topWindow, monsters }) w.transform.parent.parent = prefab.transform;
		var subs = TownJobsTests.SubMenu(prefab, "RecordOfBattle", s => {
			s.recordOfBattleRoot = new GameObject("UI Root");
			s.recordOfBattlePrefabPath = "RecordOfBattle";
		});
		StrategyTop.Get().windowControl.CreateStart();
		return subs;
	}

	// job: the battle record's items (strategy top's record button -> FieldRecordOfBattle creates the record's prefab,
	// whose root RecordOfBattleUI shows its top; its item button makes and runs the item list's controller): a category
	// picked lists its items; back goes to the categories, the top, the menu; opened again, close closes to the field
	[Fact]
	public void RecordOfBattle_OpenedFromTheStrategyTopListsACategoryAndBackOrCloseLeaves()
	{
		OpenFieldMenu();
		dq_main.SaveData.UserData.PartyItemData.GetItemHukuro(7, 1);
		SubMenuPrefabs subs = RecordPrefab();
		StrategyTop.Get().SendMessage("PressRecord");
		Frames(3);
		RecordOfBattleUI ui = subs.recordOfBattleRoot.GetComponentInChildren<RecordOfBattleUI>();
		Assert.True(ui.topWindow.IsOpen);
		ui.topWindow.windowPrefabTag.setInvokeList[1].SendMessage("OnClick");	// items
		Frames(2);
		RecordOfBattleItemListWindow list = ui.itemListWindow;
		Assert.Equal("1/5", list.dispNumLabel.text);
		Assert.True(list.window.IsCreateWindow);
		list.PressBtn = (nsRecordOfBattle.ItemListPressBtnc)1;	// weapons
		Frames(3);
		Assert.Equal(1, list.SelectedCategory);

		foreach (int n in new[] { 3, 4, 6 }) {	// the back/close window's back, thrice: the items, the categories, the top
			FieldGUIManager.GUIMenu.SendMessage("PressBack");
			Frames(n);
		}
		Assert.Null(subs.recordOfBattleRoot.GetComponentInChildren<RecordOfBattleUI>());
		Assert.True(TouchGameUtility.fieldMenuOpened);

		StrategyTop.Get().SendMessage("PressRecord");
		Frames(3);
		FieldGUIManager.GUIMenu.SendMessage("PressClose");
		Frames(12);
		Assert.Null(subs.recordOfBattleRoot.GetComponentInChildren<RecordOfBattleUI>());
		Assert.False(TouchGameUtility.fieldMenuOpened);
		Assert.False(UICamera.IsBlockInput());		// input let go
	}

	// job: the battle record's monsters (the record's top, its monster button -> CtrlRecordOfBattleMonsterList and its
	// window): by family lists the families; one tapped twice lists its monsters, named once slain; back, back and by
	// habitat lists the habitats where monsters live; back goes a step back each time, to the record's top
	[Fact]
	public void RecordOfBattle_MonstersByFamilyNamedOnceSlainAndByHabitat()
	{
		OpenFieldMenu();
		dq_main.SaveData.BattleData.m_monster_data[1] = new SAVE_MONSTER_DATA { kill_num = 2 };	// the bestiary's second
		SubMenuPrefabs subs = RecordPrefab();
		StrategyTop.Get().SendMessage("PressRecord");
		Frames(3);
		RecordOfBattleUI ui = subs.recordOfBattleRoot.GetComponentInChildren<RecordOfBattleUI>();
		ui.topWindow.windowPrefabTag.setInvokeList[0].SendMessage("OnClick");	// monsters
		Frames(2);
		RecordOfBattleMonsterListWindow win = ui.monsterListWindow;
		Assert.True(win.IsOpen);
		UIAreaItemPanelRadioButton rows = win.windowPrefabTag.areaItemPanelList[0];
		System.Func<int, string> text = r => rows.listItems[r].GetComponent<ListItemTag>().textList[0].text;
		win.windowPrefabTag.setInvokeList[0].SendMessage("OnClick");	// by family
		Frames(2);
		Assert.Equal(new[] { "Slimes", "Dragons" }, new[] { text(0), text(1) });	// monsters 100 and 101 are of family 0, 102 of 1
		Assert.Equal(new[] { 100, 102 }, rows.listItemsOpt.Take(2));
		Assert.False(rows.listItems[2].GetComponent<Collider>().enabled);	// the page's empty third row is off

		for (int i = 0; i < 4; i++) UiCommonTests.Touch(rows.listItems[0].gameObject, i % 2 == 0);	// tapped twice
		Assert.Equal(new[] { MsgUtility.GetInvalidListItemString(), "Cave bat", "" }, new[] { text(0), text(1), text(2) });
		FieldGUIManager.GUIMenu.SendMessage("PressBack");
		Frames(2);
		Assert.Equal("Slimes", text(0));
		FieldGUIManager.GUIMenu.SendMessage("PressBack");
		Frames(2);
		win.windowPrefabTag.setInvokeList[1].SendMessage("OnClick");	// by habitat
		Frames(2);
		Assert.Equal(new[] { "Torapetta", "Waterfall Cave", "" }, new[] { text(0), text(1), text(2) });

		foreach (int n in new[] { 2, 2, 3 }) {	// the habitats, the kinds, the monster list
			FieldGUIManager.GUIMenu.SendMessage("PressBack");
			Frames(n);
		}
		Assert.False(win.IsOpen);
		Assert.True(ui.topWindow.IsOpen);
	}

	// job: the memo screen (the tool screen's row and use button on a memo item -> the menu engine drives the memo event ->
	// MorryMemo shows that memo; the back button takes it down and the engine is back on the item list)
	[Fact]
	public void Memo_UsingAMemoItemShowsThatMemoAndBackReturnsToTheItems()
	{
		OpenFieldMenu();
		CUserData ud = dq_main.SaveData.UserData;
		ud.JoinPartyChara(0);
		ud.GetUnitParamCharaID(0).SetHpMax(10);
		ud.AddHp(0, 10);
		ud.PartyItemData.GetItem(0, 370);	// the second memo
		var memo = Flow<MorryMemo>("MorryMemo");
		memo.memoWindow = Win<MorryMemoWindow>("memo");
		memo.enableState = false;
		FieldTool tool = OpenTool();

		TapRow(tool.panelTop, 0);
		PressAction(tool.panelTop, "PressUse");
		Assert.Equal(1, field_use_item.morimemo);
		Assert.True(dq_menu.GetMenuDriver().IsCheckDriveEvent(menu_drive_id.eMENU_EV_ID.MENUEVID_MORI_MEMO));
		Assert.True(memo.memoWindow.IsCreateWindow);
		Assert.Equal("k_fld_itemcmd_use", dq_menu.GetMenuCtrlIF().GetActiveKeyName());

		FieldGUIManager.GUIMenu.SendMessage("PressBack");	// the back/close window's back
		Frames(6);
		Assert.False(memo.memoWindow.IsCreateWindow);
		Assert.True(memo.IsStatusExit());
		Assert.True(dq_menu.GetMenuCtrlIF().IsActiveKeyReadyToUse("k_fld_itemsel"));
		Frames(6);
		Assert.Equal(FieldToolStatus.WaitCommand, typeof(StateFlowBaseTemplate<FieldTool, FieldToolStatus>).GetField("currentStatus", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(tool));
		Assert.False(UICamera.IsBlockInput());
	}

	// job: sort the bag (the bag tab -> the bag's list; its sort button -> FieldTool asks how (a three-button message):
	// by kind -> the bag-sort control with the order -> the menu engine sorts and is back on the item list)
	[Fact]
	public void BagSort_TheBagsSortButtonSortsItByKind()
	{
		OpenFieldMenu();
		dq_main.SaveData.UserData.JoinPartyChara(0);
		CPartyItemData pd = dq_main.SaveData.UserData.PartyItemData;
		pd.GetItemHukuro(7, 1);
		pd.GetItemHukuro(2, 1);
		pd.GetItemHukuro(4, 1);
		FieldTool tool = OpenTool();
		FieldCharacterTab.Get().partyBag.windowInstance.transform.Find("bagButton").SendMessage("OnClick");
		Frames(2);
		Assert.Equal(new[] { 0f, 1f }, new FieldToolWindowBase[] { tool.panelTop, tool.commonItem }.Select(w => ((UiCommonTests.MoveTween)w.windowPrefabTag.tweenList[0]).last));	// the bag's list slid in
		tool.commonItem.windowPrefabTag.setInvokeList[2].SendMessage("OnClick");	// sort
		Frames(10);
		GameObject select3 = messages.WindowControl.popUpWindowPrefabTag.positionList[0].GetChild(1).gameObject;	// the three buttons
		select3.GetComponent<PrefabTag>().setInvokeList[1].SendMessage("OnClick");	// by kind (the left one)
		Frames(10);
		Assert.Equal(new short[] { 4, 7, 2 }, new[] { pd.hukuro[0].item_no, pd.hukuro[1].item_no, pd.hukuro[2].item_no });
		Assert.True(dq_menu.GetMenuCtrlIF().IsActiveKeyReadyToUse("k_fld_itemsel"));
	}

	// job: tidy a member's items (tool screen's tidy button -> FieldTool.RunDisposeCmd: the member's tab as the row of
	// the tidy key -> the menu engine): what he carries unequipped goes into the bag, the equipped item stays
	[Fact]
	public void Tidy_TheMembersUnequippedItemsGoIntoTheBag()
	{
		OpenFieldMenu();
		CUserData ud = dq_main.SaveData.UserData;
		ud.JoinPartyChara(0);
		ud.JoinPartyChara(1);
		CPartyItemData pd = ud.PartyItemData;
		pd.GetItem(0, 1);
		pd.GetItem(0, 4);	// a weapon, equipped
		pd.GetItem(0, 1);
		pd.GetItem(0, 2);
		pd.EquipItem(0, 1);
		pd.GetItem(1, 1);	// the other member's is left
		pd.GetItemHukuro(1, 3);
		FieldTool tool = OpenTool();
		tool.panelTop.windowPrefabTag.setInvokeList[0].SendMessage("OnClick");	// tidy
		Frames(6);
		Assert.Equal(new short[] { 4, 0 }, new[] { pd.item[0][0].item_no, pd.item[0][1].item_no });
		Assert.Equal(1, pd.CheckEquipListNo(0, 0));
		Assert.Equal(5, pd.CountNumItemNo(CPartyItemData.HUKURO_WHO, 1));
		Assert.Equal(1, pd.CountNumItemNo(CPartyItemData.HUKURO_WHO, 2));
		Assert.Equal(1, pd.CountNumChara(1));
		Assert.True(dq_menu.GetMenuCtrlIF().IsActiveKeyReadyToUse("k_fld_itemsel"));
	}

	// job: equip and unequip (tool screen's equip / remove -> FieldTool.RunEquipCmd, RunRemoveCmd -> the menu engine)
	[Fact]
	public void EquipFromTheToolList_EquipsThePickedItemAndRemoveTakesItOff()
	{
		OpenFieldMenu();
		CUserData ud = dq_main.SaveData.UserData;
		ud.JoinPartyChara(0);
		CPartyItemData pd = ud.PartyItemData;
		pd.GetItem(0, 1);
		pd.GetItem(0, 4);	// a weapon
		FieldTool tool = OpenTool();
		TapRow(tool.panelTop, 1);
		PressAction(tool.panelTop, "PressEquip");
		Assert.Equal(1, pd.CheckEquipListNo(0, 1));
		Assert.True(dq_menu.GetMenuCtrlIF().IsActiveKeyReadyToUse("k_fld_itemsel"));

		TapRow(tool.panelTop, 1);
		PressAction(tool.panelTop, "PressUnEquip");
		Assert.Equal(0, pd.CheckEquipListNo(0, 1));
	}

	// job: discard (tool screen's discard -> FieldTool.RunDiscardCmd -> the menu engine; no button of the screen
	// starts it, so the screen is asked as its buttons ask it, InvokeFieldTool): the tapped item leaves the list,
	// an equipped one too
	[Fact]
	public void DiscardFromTheToolList_TheItemLeavesTheListEquippedOrNot()
	{
		OpenFieldMenu();
		dq_main.SaveData.UserData.JoinPartyChara(0);
		CPartyItemData pd = dq_main.SaveData.UserData.PartyItemData;
		foreach (short no in new short[] { 1, 4, 2 }) pd.GetItem(0, no);
		pd.EquipItem(0, 1);	// the weapon
		FieldTool tool = OpenTool();
		foreach (int row in new[] { 1, 0 }) {
			TapRow(tool.panelTop, row);
			tool.InvokeFieldTool(FieldMenuCommand.Sub.Discard);
			Frames(6);
		}
		Assert.Equal(new[] { 2, 0 }, new[] { pd.GetItemListNo(0, 0), pd.GetItemListNo(0, 1) });
		Assert.Equal(-1, pd.SearchNowEquip(0, 0));
		Assert.True(dq_menu.GetMenuCtrlIF().IsActiveKeyReadyToUse("k_fld_itemsel"));
	}

	// job: give or swap an item (the tool screen's row and pass button -> the pass window -> FieldTool.RunTransferDoneCmd
	// -> the menu engine): a tapped member's face gives to his first empty place; the window opens again on him, and his
	// place tapped twice is an exchange with its item; an equipped item stays
	[Fact]
	public void PassFromTheToolList_GivesToAnEmptyPlaceExchangesWithATakenOne()
	{
		OpenFieldMenu();
		CUserData ud = dq_main.SaveData.UserData;
		ud.JoinPartyChara(0);
		ud.JoinPartyChara(1);
		CPartyItemData pd = ud.PartyItemData;
		pd.GetItem(0, 1);
		pd.GetItem(0, 2);
		pd.GetItem(1, 7);
		NGUIResidentResource.LoadType = NGUIResource.LoadType.Resources;	// the windows' prefabs from Resources
		FieldTool tool = OpenTool();
		// the pass window's prefab, loaded on the first pass: its slide-in and the faces of the members and the bag
		// (a tap picks one)
		FieldToolCharaSelectWindow win = tool.characterSelect;
		PrefabTag t = win.windowPrefab.GetComponent<PrefabTag>();
		t.gameObject.AddComponent<TweenDelayPlay>();
		GameObject faces = Child(t.gameObject, "faces");
		faces.SetActive(false);
		t.areaItemPanelList[1] = faces.AddComponent<UIAreaItemPanelRadioButton>();
		t.areaItemPanelList[1].tapDecideAction = AreaItemTAPACTIVE.ONCE;
		t.areaItemPanelList[1].listItems = new UIRadioButton[5];
		for (int i = 0; i < 5; i++) {
			t.areaItemPanelList[1].listItems[i] = Child(faces, "face" + i).AddComponent<UIRadioButton>();
			t.areaItemPanelList[1].listItems[i].gameObject.AddComponent<BoxCollider>();
			t.areaItemPanelList[1].listItems[i].transform.localPosition = new Vector3(300f * ++listRows, 600f, 0f);
		}
		faces.SetActive(true);
		win.windowPrefabFilename = "Field/Tool/PassChara";
		win.UpdateRealWindowPrefabFilename();
		EngineHost.AddResource("NGUI/Field/Tool/PassChara", win.windowPrefab);

		PressPass(tool);
		GameObject face = win.windowPrefabTag.areaItemPanelList[1].listItems[1].gameObject;
		UiCommonTests.Touch(face, true);
		UiCommonTests.Touch(face, false);
		Frames(20);
		Assert.Equal(new[] { 2, 0 }, new[] { pd.GetItemListNo(0, 0), pd.GetItemListNo(0, 1) });
		Assert.Equal(new[] { 7, 1 }, new[] { pd.GetItemListNo(1, 0), pd.GetItemListNo(1, 1) });

		PressPass(tool);
		TapRow(win, 0);
		TapRow(win, 0);
		Frames(20);
		Assert.Equal(7, pd.GetItemListNo(0, 0));
		Assert.Equal(new[] { 2, 1 }, new[] { pd.GetItemListNo(1, 0), pd.GetItemListNo(1, 1) });

		pd.EquipItem(0, 0);
		PressPass(tool);
		TapRow(win, 0);
		TapRow(win, 0);
		Frames(20);
		Assert.Equal(7, pd.GetItemListNo(0, 0));
		Assert.True(dq_menu.GetMenuCtrlIF().IsActiveKeyReadyToUse("k_fld_itemsel"));
	}

	// member 0's first item: its row and the pass button
	static void PressPass(FieldTool tool)
	{
		TapRow(tool.panelTop, 0);
		PressAction(tool.panelTop, "PressPass");
		Assert.True(tool.characterSelect.IsCreateWindow);
	}

	// the skill screen as its prefab holds it: the rows and other parts that PostCreate finds by name, the list of
	// the five lines, and the points window (IncreaseAndDecrease: arrows, decide, the ten skills of a line, the tabs)
	static StrategySkillDivideUpWindow SkillWindow()
	{
		var win = Win<StrategySkillDivideUpWindow>("Skill");
		GameObject prefab = win.windowPrefab;
		foreach (string name in new[] { "ItemWindow", "Panel_Description", "Skill_End_Btn", "win_01" }) Child(prefab, name);
		for (int i = 1; i <= 5; i++) {
			var row = Child(prefab, "skill_list_0" + i).AddComponent<ListItemTag>();
			row.spriteList = new[] { row.gameObject.AddComponent<UISprite>() };
			row.textList = new[] { Child(row.gameObject, "t0").AddComponent<UILabel>(), Child(row.gameObject, "t1").AddComponent<UILabel>(), Child(row.gameObject, "t2").AddComponent<UILabel>(), Child(row.gameObject, "t3").AddComponent<UILabel>() };
		}
		var panel = Child(prefab, "panel").AddComponent<UIAreaItemPanelRadioButton>();
		panel.listItems = new UIRadioButton[5];
		for (int i = 0; i < 5; i++) {
			panel.listItems[i] = Child(panel.gameObject, "line" + i).AddComponent<UIRadioButton>();
			panel.listItems[i].target = panel.listItems[i].gameObject.AddComponent<UISprite>();
		}
		panel.listItemsOpt = new int[5];
		panel.listItemsIndex = new int[5];
		panel.descriptionTag = Child(prefab, "desc").AddComponent<DescriptionTag>();
		Fill(panel.descriptionTag, panel.descriptionTag.gameObject, 2);
		prefab.GetComponent<PrefabTag>().areaItemPanelList = new[] { panel };
		var points = Child(prefab, "IncreaseAndDecrease").AddComponent<PrefabChildTag>();
		Fill(points, points.gameObject, 6);
		points.prefabChildList = ChildTags(points.gameObject, "skills", 3, 10);
		Child(points.gameObject, "page").AddComponent<PageCountManager>();
		var tabs = Child(points.gameObject, "Tab_Set").AddComponent<PrefabChildTag>();
		Fill(tabs, tabs.gameObject, 5);
		tabs.prefabChildList = ChildTags(tabs.gameObject, "tab", 5, 2);
		GameObject nextBack = Child(points.gameObject, "btn_NextBack");
		Child(nextBack, "ImageButton_Back").AddComponent<UIButtonInvoke>();
		Child(nextBack, "ImageButton_Next").AddComponent<UIButtonInvoke>();
		win._settingWindow = Flow<StrategySkillDivideUpSettingWindow>("SkillSetting");
		win._settingWindow._tabCtrl = win._settingWindow.gameObject.AddComponent<StrategySkillDivideUpSettingTabCtrl>();
		return win;
	}

	// job: allot skill points (strategy top's skill button -> StrategySkillDivideUp: the first member's lines; divide
	// up, the forward arrow a point at a time from the points a skill seed gave, decide: the line's points are his
	// and the skill that skill_info.txt puts at 4 points in it is learned, on his battle skill list)
	[Fact]
	public void SkillPoints_AllottedByTheArrowsAndDecidedTeachTheLinesSkill()
	{
		OpenFieldMenu();
		dq_battle.monsterAI.Load(new BytePtr(), dq_battle_data.btlMonsterParam);
		CUserData ud = dq_main.SaveData.UserData;
		for (int i = 0; i < 2; i++) ud.JoinPartyChara(i);
		SkillUtility.AddRemainSkillPoint(0, 5);		// as a skill seed gives them (btl_viscom: SKILL_TANE, 5)
		try {
			Flow<StrategyTop>("StrategyTop").windowControl = Win<StrategyTopMenuWindow>("strategy");
			var skill = Flow<StrategySkillDivideUp>("StrategySkillDivideUp");
			skill._windowControl = SkillWindow();
			skill.enableState = false;
			StrategyTop.Get().windowControl.CreateStart();
			StrategyTop.Get().SendMessage("PressSkill");
			Frames(4);
			StrategySkillDivideUpWindow win = skill._windowControl;
			Assert.True(win.IsCreateWindow);
			Assert.Equal("5", win.windowPrefabTag.textList[1].text);

			win.windowPrefabTag.areaItemPanelList[0].descriptionTag.setInvokeList[0].SendMessage("OnClick");	// divide up
			PrefabChildTag points = win.GetSettingWindowObj().GetComponent<PrefabChildTag>();
			for (int i = 0; i < 4; i++) points.setInvokeList[2].SendMessage("OnClick");	// the forward arrow
			Frames(2);
			Assert.Equal(0, ud.GetUnitParamCharaID(0).GetSkillParam(0));	// not before the decision
			Assert.Equal("1", points.textList[1].text);
			points.setInvokeList[0].SendMessage("OnClick");		// decide
			Frames(2);
			Assert.Equal(4, ud.GetUnitParamCharaID(0).GetSkillParam(0));
			Assert.Equal(1, SkillUtility.GetRemainSkillPointByOrder(0));
			Assert.Equal(1, SkillUtility.GetGetSkillLevel(0, 0));
			Assert.Equal(new[] { ACTION_LIST_E.MIGAWARI }, GUIUtility.GetUsableSkillList(0, ACTION_RADIUS.BATTLE));
		}
		finally {
			SkillUtility.AddRemainSkillPoint(0, -SkillUtility.GetRemainSkillPointByOrder(0));
		}
	}

	// job: the landing prompt (ShinchoLandingMsgWindow; the main loop opens it from the god bird's shadow, see
	// FieldJobsTests.GodBird_*): the shop talk's question with yes/no over the hidden field GUI;
	// No, once closed, brings the field GUI back
	[Fact]
	public void LandingPrompt_AsksOverTheHiddenFieldGuiAndNoBringsItBack()
	{
		MessageWindowManager mgr = MessageTextJobsTests.MakeMessageWindow();
		try {
			var fgm = new GameObject("FieldGUI").AddComponent<FieldGUIManager>();
			fgm.enabled = false;
			FieldInfo hide = typeof(FieldGUIManager).GetField("_hideRequestBits", BindingFlags.NonPublic | BindingFlags.Instance);
			ShinchoLandingMsgWindow.Open();
			for (int i = 0; i < 10; i++) EngineHost.RunFrame(1f / 30f);	// the text drawn
			Assert.True(ShinchoLandingMsgWindow.IsOpened());
			Assert.Equal("Land here?", mgr.WindowControl.GetLabelText());
			Assert.Equal(1 << (int)FieldGUIManager.HideRequestPatturn.HideAll, hide.GetValue(fgm));
			Assert.Equal(ShinchoLandingMsgWindow.InputResult.None, ShinchoLandingMsgWindow.GetInputResult());

			GameObject select2 = mgr.WindowControl.popUpWindowPrefabTag.positionList[0].GetChild(0).gameObject;
			select2.GetComponent<PrefabTag>().setInvokeList[1].SendMessage("OnClick");
			EngineHost.RunFrame(1f / 30f);
			EngineHost.RunFrame(1f / 30f);
			Assert.Equal(ShinchoLandingMsgWindow.InputResult.No, ShinchoLandingMsgWindow.GetInputResult());
			ShinchoLandingMsgWindow.Close();
			EngineHost.RunFrame(1f / 30f);
			Assert.Equal(0, hide.GetValue(fgm));
			Assert.False(ShinchoLandingMsgWindow.IsOpened());
		}
		finally {
			MessageTextJobsTests.FreeMessageWindow(mgr);
		}
	}

	// a tap on the character tab of the member at that place in the line
	static void TapTab(int order)
	{
		GameObject tab = FieldCharacterTab.Get().characterTab.windowPrefabTag.prefabChildList[order].gameObject;
		UiCommonTests.Touch(tab, true);
		UiCommonTests.Touch(tab, false);
		Frames(2);
	}

	// job: the member tabs (a tab's radio button -> CharacterTabWindowBase.ValueChangedDelegate -> the screen's
	// TapCharacterTab): the spell screen lists the tapped member's spells, on a member with none it takes the chosen
	// spell's description and use button down (nothing to use, no exception), back on the caster his spell heals as
	// before; back to the top, the tool screen his items
	[Fact]
	public void MemberTabs_TheSpellAndToolScreensSwitchToTheTappedMember()
	{
		CUserData ud = HealParty(50);
		ud.PartyItemData.GetItem(0, 1);
		ud.PartyItemData.GetItem(1, 4);
		ud.party_line = new[] { 2, 0, 1, -1 };	// the caster first, the hero (no field spell) second
		FieldTool tool = OpenTool(false);
		FieldMagic magic = MagicScreen();
		DescriptionTag desc = magic.windowControl.windowPrefab.GetComponent<PrefabTag>().areaItemPanelList[0].descriptionTag;
		var slide = desc.setInvokeList[0].gameObject.AddComponent<TweenPosition>();	// the use button slides in and out of the screen
		slide.blockInputOnPlay = TweenPosition.BlockInputOnPlay.None;
		slide.enabled = false;
		slide.duration = 0.05f;
		slide.from = slide.transform.localPosition = new Vector3(0f, -3000f, 0f);
		slide.to = new Vector3(0f, -600f, 0f);
		desc.tweenList[1] = slide;
		FieldTopMenu.Get().SendMessage("PressMagic");
		Frames(8);
		UIAreaItemPanelRadioButton spells = magic.windowControl.windowPrefabTag.areaItemPanelList[0];
		Assert.Equal(96, spells.listItemsOpt[0]);	// the caster's heal spell
		TapRow(magic.windowControl, 0);
		Frames(4);
		GameObject use = spells.descriptionTag.setInvokeList[0].gameObject;
		var usePlace = new GameObject("use's place");
		usePlace.transform.position = use.transform.position;

		TapTab(1);
		UiCommonTests.Touch(usePlace, true);
		UiCommonTests.Touch(usePlace, false);
		Assert.True(((UiCommonTests.MoveTween)magic.windowControl.windowPrefabTag.tweenList[2]).last <= 0f);	// nothing to use there: whom is not asked
		TapMember(magic.partySelect, 0);	// the hero's face
		Assert.Equal(8, ud.GetMp(2, GETUSER_PARAM.GETUSER_PARAM_NOW));

		TapTab(0);
		TapRow(magic.windowControl, 0);
		Frames(4);
		UiCommonTests.Touch(use, true);
		UiCommonTests.Touch(use, false);
		TapMember(magic.partySelect, 0);	// the hero's face
		Assert.Equal(80, ud.GetHp(0, GETUSER_PARAM.GETUSER_PARAM_NOW));
		Assert.Equal(5, ud.GetMp(2, GETUSER_PARAM.GETUSER_PARAM_NOW));

		FieldGUIManager.GUIMenu.SendMessage("PressBack");
		Frames(8);
		FieldTopMenu.Get().SendMessage("PressTool");
		Frames(8);
		UIAreaItemPanelRadioButton items = tool.panelTop.windowPrefabTag.areaItemPanelList[0];
		TapTab(1);
		Assert.Equal(1, items.listItemsOpt[0]);
		TapTab(2);
		Assert.Equal(4, items.listItemsOpt[0]);
	}

	// job: view status (the top's status button -> FieldStrength: the first member's status, a member's tab shows
	// that member, the all button the whole party); the windows' prefabs as Resources hold them
	[Fact]
	public void ViewStatus_ShowsTheTappedMemberAndTheWholeParty()
	{
		OpenFieldMenu(() => {
			CUserData ud = dq_main.SaveData.UserData;
			for (int i = 0; i < 2; i++) {
				ud.JoinPartyChara(i);
				ud.name[i] = "Member" + i;
				ud.GetUnitParamCharaID(i).SetHpMax(20 + i);
				ud.AddHp(i, 20 + i);
			}
		});
		var status = Flow<FieldStrength>("FieldStrength");
		lang_func.SetLanguageCode(eDQ_LANG_CODE.LANG_USA, false);
		NGUIResidentResource.LoadType = NGUIResource.LoadType.Resources;	// the English single view's prefab from Resources
		status.singleCharcterWindow = Win<FieldStrengthStatusSingle>("single");
		EngineHost.AddResource("NGUI/Field/Strength/StatusSingle_localise", status.singleCharcterWindow.windowPrefab);
		status.buttonAllWindow = Win<FieldStrengthButtonAll>("all_button");
		status.partyAllWindow = Win<FieldStrengthStatusAll>("all");
		status.partyAllWindow.windowPrefabFilename = "Field/Strength/StatusAll";	// loaded when first asked for
		status.partyAllWindow.UpdateRealWindowPrefabFilename();
		EngineHost.AddResource("NGUI/Field/Strength/StatusAll", status.partyAllWindow.windowPrefab);
		status.enableState = false;
		FieldTopMenu.Get().SendMessage("PressStrength");
		Frames(6);
		UILabel[] single = status.singleCharcterWindow.windowPrefabTag.textList;
		Assert.Equal("Member0", single[0].text);
		Assert.Equal("20/20", single[2].text);

		TapTab(1);
		Assert.Equal("Member1", single[0].text);
		Assert.Equal("21/21", single[2].text);

		status.buttonAllWindow.windowPrefabTag.setInvokeList[0].SendMessage("OnClick");	// all
		Frames(4);
		PrefabChildTag[] members = status.partyAllWindow.windowPrefabTag.prefabChildList;
		Assert.Equal(new[] { "Member0", "Member1" }, new[] { members[0].textList[0].text, members[1].textList[0].text });
		Assert.False(members[2].gameObject.activeSelf);
	}

	// job: tutorials (the field's help button -> FieldGUIManager.PressHelp puts the tutorial prefab under its root:
	// TutorialLetice shows its window over the hidden field GUI as the menu would; its close takes it all down)
	[Fact]
	public void Tutorial_TheHelpButtonShowsItAndItsCloseTakesItDown()
	{
		FieldGUIManager fgm = BootFieldMenu();
		var assets = new GameObject("assets");
		assets.SetActive(false);
		var prefab = new GameObject("Tutorial");		// the tutorial prefab, as the host hands it in
		prefab.transform.parent = assets.transform;
		var tut = prefab.AddComponent<TutorialLetice>();
		tut.windowControl = Win<TutorialLeticeWindow>("page");
		tut.closeBtn = Win<FieldCloseButtonWindow>("tutorial_close");
		tut.windowControl.transform.parent.parent = prefab.transform;
		tut.closeBtn.transform.parent.parent = prefab.transform;
		var subs = TownJobsTests.SubMenu(prefab, "Tutorial/Letice", s => {
			s.tutorialRoot = new GameObject("UI Root");
			s.tutorialPrefabPath = "Tutorial/Letice";
		});
		FieldInfo hide = typeof(FieldGUIManager).GetField("_hideRequestBits", BindingFlags.NonPublic | BindingFlags.Instance);

		typeof(FieldGUIManager).GetMethod("PressHelp", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(fgm, null);	// the button's delegate
		Frames(6);
		TutorialLetice shown = TutorialLetice.Get();
		Assert.Same(subs.tutorialRoot.transform, shown.transform.parent);
		Assert.True(shown.windowControl.IsCreateWindow);
		Assert.True(TouchGameUtility.fieldMenuOpened);
		Assert.Equal(1 << (int)FieldGUIManager.HideRequestPatturn.HideAll, hide.GetValue(fgm));

		shown.CloseButton();
		Frames(6);
		Assert.Null(TutorialLetice.Get());
		Assert.False(TouchGameUtility.fieldMenuOpened);
		Assert.Equal(0, hide.GetValue(fgm));
	}

	// job: talk to the companion NPC, as far as src takes it (FieldGUIManager.InitControl starts AccompaniedNPC, the
	// map load asks for the talk button as npcload.PresetNPCTalkButton does): the button comes in, its press is the
	// talk request (nothing in src reads the request, and no companion table is loaded: the face stays as it is)
	[Fact]
	public void CompanionNpc_TheTalkButtonComesInAndItsPressRequestsTheTalk()
	{
		BootFieldMenu();
		var npc = Flow<AccompaniedNPC>("AccompaniedNPC");
		npc.currentWindow = Win<AccompaniedNPCButtonWindow>("npc_button");
		npc.currentWindow.windowPrefab.AddComponent<UIRadioButton>();
		npc.currentWindow.windowPrefab.AddComponent<BoxCollider>();
		npc.StartMenu();
		Frames(3);
		Assert.True(npc.IsReadyToUse());
		Assert.False(npc.IsVisibleNPCTalkButton());

		npc.SetDisplayNPCTalkButton(true, 5);
		Frames(1);
		Assert.True(npc.IsVisibleNPCTalkButton());
		Assert.False(npc.IsRequestTalkNPC());
		npc.currentWindow.windowPrefabTag.setInvokeList[0].SendMessage("OnClick");
		Assert.True(npc.IsRequestTalkNPC());
		Assert.False(npc.IsExceptionalTalkMode());	// on the field, not in the menu
	}
}
