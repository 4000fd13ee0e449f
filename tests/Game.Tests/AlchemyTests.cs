// Tests of the alchemy part: opening the pot from the strategy menu, the recipe table and hints (renkin_recipe5_touch.bin,
// rkn.txt) and brewing while walking (CRenkinData).
using UnityEngine;
using Xunit;

namespace GameTests;

using Assert = Xunit.Assert;

public class AlchemyTests
{
	static void LoadRecipes()
	{
		Assert.True(dq_renkin.LoadRenkinRecipeInfo((FileBytePtr)BytePtr.Null, null));
	}

	static RENKIN_MAKINF Pot(int item, int a, int b)
	{
		RENKIN_MAKINF inf = new RENKIN_MAKINF();
		inf.item_no = item;
		inf.recipe_item_no[0] = a;
		inf.recipe_item_no[1] = b;
		return inf;
	}

	// job: open the pot from the strategy menu of the field menu that the menu button opened (the pot button's invoke ->
	// StrategyTop.PressAlchemyPot -> FieldAlchemyPot): the pot's screen is made from its prefab under its root, entered from
	// the field menu, and makes its windows; its top menu (CtrlAlchemyPotTop, run by the screen) opens; the menu's back
	// from a mix returns to it, and the menu's close button closes the screen and the menu to the field. The pot's level
	// is short flag 7 of the save data.
	[Fact]
	public void OpenPot_FromTheStrategyMenuMakesThePotScreenWhoseCloseButtonClosesIt()
	{
		MenuJobsTests.OpenFieldMenu();
		dq_main.SaveData.SetShortFlag(7, 1);		// the pot's level, kept in the save data
		try {
			SubMenuPrefabs sub = PotScreen(out StrategyTop top, out FieldAlchemyPot pot);
			AlchemyPotUI screen = OpenPot(top, sub);
			Assert.Equal(FieldMenuCommand.Main.AlchemyPot, FieldGUIManager.GUIMenu.GetMenuCommand());
			Assert.True(pot.enableState);
			Assert.NotNull(sub.alchemyPotRoot.GetComponentInChildren<AlchemyPot>());
			Assert.Equal(AlchemyPotUIEntrance.FieldTopMenu, AlchemyPotUI.GetAlchemyPotUIEntrance());
			AlchemyPotTopWindow menu = screen.topWindow;
			Assert.True(menu.IsOpen);
			Assert.True(screen.candidateWindow.IsCreateWindow && screen.partyBagWindow.IsCreateWindow);	// made with the screen, shown once a mix begins
			Tap(menu.windowPrefabTag.setInvokeList[1]);		// free
			Assert.True(screen.candidateWindow.IsOpen);
			Assert.False(menu.IsOpen);
			FieldGUIManager.GUIMenu.SendMessage("PressBack");		// the mix's windows go, the top menu comes back
			Frames(2);
			Assert.False(screen.candidateWindow.IsOpen);
			Assert.True(menu.IsOpen);

			FieldGUIManager.GUIMenu.SendMessage("PressClose");
			Frames(12);
			Assert.False(menu.IsOpen);
			Assert.Null(sub.alchemyPotRoot.GetComponentInChildren<AlchemyPotUI>());
			Assert.False(TouchGameUtility.fieldMenuOpened);
			Assert.False(UICamera.IsBlockInput());		// the field takes touches again
		} finally {
			PotDone();
		}
	}

	// what a pot screen test leaves: the pot's level, the brew and recipes, the town's state
	static void PotDone()
	{
		TouchGameUtility.fieldMenuOpened = false;
		dq_main.SaveData.SetShortFlag(7, 0);
		dq_main.SaveData.RenkinData.Initialize();
		TownJobsTests.Done();
	}

	// the field menu, its strategy top with the pot button, the pot's flow and the pot screen's prefab under the sub menus'
	// pot root: the pot's window and AlchemyPotUI with its windows as its inspector holds them (the top menu with the
	// recipe and free buttons, the candidate window, the free mix's bag window); the FieldNGUI scene's input manager and
	// the UI camera
	static SubMenuPrefabs StrategyMenu(FieldCharacterTab tab, out StrategyTop top, out FieldAlchemyPot pot)
	{
		PrefabTag t;
		tab.backCloseBtn.CreateStart();
		FieldGUIManager.Get()._guiMenu = new GameObject("menu").AddComponent<FieldGUIMenu>();
		typeof(StateMenu).GetMethod("InitFlowParam", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(FieldGUIManager.GUIMenu, null);	// the flow table, as Open makes it
		CommonOther other = new GameObject("other").AddComponent<CommonOther>();
		other.currentTimeWindow = TownTests.Window<CommonCurrentTime>(0, 0, 0, out t, create: false);
		other.batteryWindow = TownTests.Window<CommonBattery>(0, 0, 0, out t, create: false);
		other.moneyWindow = TownTests.Window<iMoneyWindow>(0, 0, 0, out t, create: false);
		return PotScreen(out top, out pot);
	}

	// the strategy top with the pot button, the pot's flow and the pot screen's prefab (below)
	static SubMenuPrefabs PotScreen(out StrategyTop top, out FieldAlchemyPot pot)
	{
		PrefabTag t;
		GameObject topObj = new GameObject("strategy");
		topObj.SetActive(false);
		top = topObj.AddComponent<StrategyTop>();
		top.windowControl = TownTests.Window<StrategyTopMenuWindow>(0, 0, 0, out t);
		topObj.SetActive(true);
		pot = new GameObject("pot").AddComponent<FieldAlchemyPot>();
		GameObject assets = new GameObject("assets");
		assets.SetActive(false);
		GameObject screen = new GameObject("AlchemyPot");		// the pot screen's prefab, as the host hands it in
		screen.transform.parent = assets.transform;
		screen.AddComponent<AlchemyPot>();
		AlchemyPotUI ui = screen.AddComponent<AlchemyPotUI>();
		ui.topWindow = TownTests.Window<AlchemyPotTopWindow>(0, 0, 2, out t, create: false);
		ui.topWindow.invokeInf = new[] { new ButtonInvokeInf(ui.topWindow, "PressRecipeBtn", 0f), new ButtonInvokeInf(ui.topWindow, "PressFreeBtn", 0f) };
		t.setInvokeList[0].transform.localPosition = new Vector3(-400f, 300f, 0f);
		t.setInvokeList[1].transform.localPosition = new Vector3(-400f, 200f, 0f);
		ui.candidateWindow = CandidateWindow();
		ui.partyBagWindow = MenuJobsTests.ListWin<AlchemyPotFreePartyBagWindow>("potBag");
		foreach (GUIDelayWindow w in new GUIDelayWindow[] { ui.topWindow, ui.candidateWindow, ui.partyBagWindow }) {
			w.transform.parent = screen.transform;
			w.windowPrefab.transform.parent = assets.transform;		// a prefab is not on the scene
			foreach (UIButtonSound se in w.windowPrefab.GetComponentsInChildren<UIButtonSound>(true)) se.seId = SystemSeCall.SystemSeId.SY_OK;
		}
		new GameObject("GameInputManager").AddComponent<GameInputManager>();
		UiCommonTests.UiCamera();
		return TownJobsTests.SubMenu(screen, "Renkin/AlchemyPot", s => {
			s.alchemyPotRoot = new GameObject("alchemyRoot");
			s.alchemyPotPrefabPath = "Renkin/AlchemyPot";
		});
	}

	// the candidate window as its prefab holds it: the draggable list, whose area holds five candidates (each a box of a
	// row's size with its touch area, three labels, its frame and two marks), and the scroll bar; its button decides
	static AlchemyPotCandidateWindow CandidateWindow()
	{
		PrefabTag t;
		AlchemyPotCandidateWindow win = TownTests.Window<AlchemyPotCandidateWindow>(2, 0, 1, out t, create: false);
		win.invokeInf = new[] { new ButtonInvokeInf(win, "PressDecideBtn", 0f) };
		t.setInvokeList[0].transform.localPosition = new Vector3(400f, -300f, 0f);
		t.prefabChildList[0].gameObject.AddComponent<UIDraggablePanel>();
		PrefabChildTag area = Part<PrefabChildTag>(t.prefabChildList[0].gameObject, "area");
		t.prefabChildList[0].prefabChildList = new[] { area };
		area.prefabChildList = new PrefabChildTag[5];
		for (int i = 0; i < 5; i++) {
			PrefabChildTag row = area.prefabChildList[i] = Part<PrefabChildTag>(area.gameObject, "candidate" + i);
			row.transform.localPosition = new Vector3(0f, 200f - 185f * i, 0f);
			row.gameObject.AddComponent<BoxCollider>().size = new Vector3(480f, 185f, 1f);
			row.gameObject.AddComponent<AlchemyPotCandidateCollision>();
			row.gameObject.AddComponent<TweenDelayPlay>();
			row.textList = new[] { Part<UILabel>(row.gameObject, "material1"), Part<UILabel>(row.gameObject, "material2"), Part<UILabel>(row.gameObject, "result") };
			row.prefabChildList = new[] { Part<PrefabChildTag>(row.gameObject, "frame"), Part<PrefabChildTag>(row.gameObject, "mark1"), Part<PrefabChildTag>(row.gameObject, "mark2") };
			row.prefabChildList[0].gameObject.AddComponent<UISlicedSprite>();
			row.prefabChildList[1].spriteList = new[] { Part<UISprite>(row.gameObject, "sprite1") };
			row.prefabChildList[2].spriteList = new[] { Part<UISprite>(row.gameObject, "sprite2") };
		}
		return win;
	}

	static T Part<T>(GameObject parent, string name) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go.AddComponent<T>();
	}

	// the strategy top's pot button (its invoke calls StrategyTop.PressAlchemyPot): the screen made and its top menu in
	static AlchemyPotUI OpenPot(StrategyTop top, SubMenuPrefabs sub)
	{
		top.SendMessage("PressAlchemyPot");
		Frames(3);
		return sub.alchemyPotRoot.GetComponentInChildren<AlchemyPotUI>();
	}

	static void Frames(int n)
	{
		for (int f = 0; f < n; f++) EngineHost.RunFrame(1f / 30f);
	}

	// a tap as the player makes it on a button or a row, and on a candidate, which the window finds from the touch's
	// place in the screen's base coordinates (640 by 960 about the centre); what it runs logs no exception
	static void Tap(Component c)
	{
		NoException(() => {
			UiCommonTests.Touch(c.gameObject, true);
			UiCommonTests.Touch(c.gameObject, false);
		});
	}

	static void TapCandidate(AlchemyPotCandidateWindow win, int row)
	{
		Vector3 p = win.windowPrefabTag.prefabChildList[0].prefabChildList[0].prefabChildList[row].transform.position;
		Vector2 r = TouchInputEventBase.ConvertRatio_GUIBaseToRealScreen;
		Vector3 screen = new Vector3((p.x + 320f) * r.x, (p.y + 480f) * r.y, 0f);
		NoException(() => {
			EngineHost.SetMouseButton(0, true, screen);
			Frames(2);
			EngineHost.SetMouseButton(0, false, screen);
			Frames(2);
		});
	}

	static void NoException(System.Action run)
	{
		System.IO.StringWriter log = new System.IO.StringWriter();
		System.IO.TextWriter old = System.Console.Out;
		System.Console.SetOut(log);
		try { run(); } finally { System.Console.SetOut(old); }
		Assert.True(!log.ToString().Contains("Exception"), log.ToString());
	}

	// jobs: mix freely, and a brew's begin and end, through the pot screen opened from the strategy menu (AlchemyPotUI, the
	// root of the pot's prefab, runs its top menu and CtrlAlchemyPotFree): the free button shows the bag's items; a tapped
	// row puts its item in (item 2 once: the bag holds one; item 4), the candidate window's decide button: recipe 2 brews
	// item 5 (the two taken from the bag, its walk to go, the recipe known) and the screen closes; walked down, the pot
	// opened again takes item 5 out into the bag, the recipe made, the pot empty
	[Fact]
	public void MixFreely_ThePutItemsBrewAndTheMadeItemIsTakenOutAtTheNextOpening()
	{
		FieldCharacterTab tab = TownJobsTests.BootTown();
		LoadRecipes();
		dq_main.SaveData.SetShortFlag(7, 1);
		try {
			CPartyItemData bag = dq_main.SaveData.UserData.PartyItemData;
			bag.GetItemHukuro(2, 1);
			bag.GetItemHukuro(4, 1);
			SubMenuPrefabs sub = StrategyMenu(tab, out StrategyTop top, out FieldAlchemyPot pot);
			AlchemyPotUI screen = OpenPot(top, sub);
			Tap(screen.topWindow.windowPrefabTag.setInvokeList[1]);		// free
			UIAreaItemPanelRadioButton rows = screen.partyBagWindow.windowPrefabTag.areaItemPanelList[0];
			ListItemTag row0 = rows.listItems[0].GetComponent<ListItemTag>();
			Assert.Equal(new[] { 2, 4 }, rows.listItemsOpt[0..2]);		// the rows' items
			Assert.Equal(Color.white, row0.textList[0].color);
			Tap(rows.listItems[0]);
			Assert.Equal(1, CtrlAlchemyPotFree.GetExistItemNumInAlchemyPot(2, null));
			Assert.Equal(Color.cyan, row0.textList[0].color);		// shown as in the pot
			Tap(rows.listItems[0]);
			Assert.Equal(1, CtrlAlchemyPotFree.GetExistItemNumInAlchemyPot(2, null));
			Tap(rows.listItems[1]);
			Tap(screen.candidateWindow.windowPrefabTag.setInvokeList[0]);	// decide
			Frames(2);

			CRenkinData data = dq_main.SaveData.RenkinData;
			Assert.Equal(CRenkinData.RENKIN_MIX_ST.MAKING, data.CheckRenkinState());
			Assert.Equal(dq_renkin.RenkinRecipeInfo.m_header.dat[1].walk, data.GetRemainDist());
			Assert.True(data.CheckKnowRecipe(2));
			Assert.Equal(0, bag.CountNumItemNo(CPartyItemData.HUKURO_WHO, 2) + bag.CountNumItemNo(CPartyItemData.HUKURO_WHO, 4));
			Assert.True(screen == null);			// the screen closed

			data.Step(data.GetRemainDist() + 1f);	// walked down
			OpenPot(top, sub);
			Assert.Equal(1, bag.CountNumItemNo(CPartyItemData.HUKURO_WHO, 5));
			Assert.True(data.IsCompleteRenkin(2));
			Assert.Equal(CRenkinData.RENKIN_MIX_ST.NONE, data.CheckRenkinState());
		} finally {
			PotDone();
		}
	}

	// job: mix from a known recipe (the pot screen's recipe button, CtrlAlchemyPotRecipe): the known recipes are the
	// candidates, their materials white when held, grey when not; the decide button is off until one is picked; recipe 2
	// tapped twice while item 4 is missing is refused and the choice stays open; with item 4 in the bag the decide button
	// makes it: item 2 taken from the hero and item 4 from the bag, the brew begun, the screen closed
	[Fact]
	public void MixFromRecipe_TheChosenRecipeTakesItsMaterialsFromTheirHoldersAndBrews()
	{
		FieldCharacterTab tab = TownJobsTests.BootTown();
		LoadRecipes();
		dq_main.SaveData.SetShortFlag(7, 1);
		try {
			CUserData ud = dq_main.SaveData.UserData;
			ud.JoinPartyChara(0);
			ud.GetItem(0, 2, 1);
			CRenkinData data = dq_main.SaveData.RenkinData;
			data.KnowRecipe(1);
			data.KnowRecipe(2);
			SubMenuPrefabs sub = StrategyMenu(tab, out StrategyTop top, out FieldAlchemyPot pot);
			AlchemyPotUI screen = OpenPot(top, sub);
			AlchemyPotCandidateWindow candidate = screen.candidateWindow;
			Tap(screen.topWindow.windowPrefabTag.setInvokeList[0]);		// recipe
			PrefabChildTag[] rows = candidate.windowPrefabTag.prefabChildList[0].prefabChildList[0].prefabChildList;
			Assert.Equal(Color.white, rows[1].textList[0].color);		// recipe 2: item 2, held
			Assert.Equal(Color.gray, rows[1].textList[1].color);		// item 4, not held
			Assert.False(rows[2].gameObject.activeSelf);				// two known
			Tap(candidate.windowPrefabTag.setInvokeList[0]);		// nothing picked: the decide button is off
			Assert.Equal(nsAlchemyPot.CandidatePressBtn.None, candidate.PressBtn);
			TapCandidate(candidate, 1);
			Assert.Equal(1, candidate.SelectCandidateRecipeIndex);
			TapCandidate(candidate, 1);		// the second tap decides
			Assert.Equal(nsAlchemyPot.CandidatePressBtn.None, candidate.PressBtn);
			Assert.Equal(CRenkinData.RENKIN_MIX_ST.NONE, data.CheckRenkinState());
			Assert.NotNull(sub.alchemyPotRoot.GetComponentInChildren<AlchemyPotUI>());
			ud.PartyItemData.GetItemHukuro(4, 1);
			Tap(candidate.windowPrefabTag.setInvokeList[0]);
			Frames(2);

			Assert.Equal(CRenkinData.RENKIN_MIX_ST.MAKING, data.CheckRenkinState());
			data.GetRenkinInfo(out RENKIN_MAKINF inf);
			Assert.Equal(5, inf.item_no);
			Assert.Equal(new[] { 0, CPartyItemData.HUKURO_WHO, 0 }, inf.recipe_item_who);
			Assert.Equal(0, ud.CountNumItemNo(0, 2));
			Assert.Equal(0, ud.PartyItemData.CountNumItemNo(CPartyItemData.HUKURO_WHO, 4));
			Assert.Null(sub.alchemyPotRoot.GetComponentInChildren<AlchemyPotUI>());
			Assert.False(UICamera.IsBlockInput());		// input let go
		} finally {
			PotDone();
		}
	}

	// jobs: the recipes come with the base data as the main loop boots; the pot brewing in the save data
	// steps by the distance the walk step counts, and is made once it is walked down
	[Fact]
	public void BrewWhileWalking_TheMainLoopsWalkStepsThePotUntilMade()
	{
		dq_renkin.RenkinRecipeInfo = null;
		VirtualPadDir8 pad = InputJobsTests.BootFieldWithPad(out Vector2 origin);
		try {
			Assert.Equal(3, dq_renkin.RenkinRecipeInfo.m_header.num);	// read at the boot
			CRenkinData data = dq_main.SaveData.RenkinData;
			data.BeginRenkin(Pot(3, 1, 1), 1f);
			typeof(VirtualPadDir8).GetField("directionValue", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(pad, new Vector2(1f, 0f));
			EngineHost.RunFrame(1f / 30f);
			Assert.True(data.GetRemainDist() < 1f);
			for (int f = 0; f < 300 && data.CheckRenkinState() == CRenkinData.RENKIN_MIX_ST.MAKING; f++) {
				EngineHost.RunFrame(1f / 30f);
			}
			Assert.Equal(CRenkinData.RENKIN_MIX_ST.MAKED, data.CheckRenkinState());
		} finally {
			dq_main.SaveData.RenkinData.Initialize();
			dq_ctrl.main_ctrl_info.resetWalkDistance();
			EngineHost.Reset();
		}
	}

	[Fact]
	public void BrewWhileWalking_BeginStepsDownTheDistanceThenEnds()
	{
		LoadRecipes();
		CRenkinData data = new CRenkinData();
		data.BeginRenkin(Pot(3, 1, 1), 100f);
		Assert.Equal(CRenkinData.RENKIN_MIX_ST.MAKING, data.Step(60f));
		Assert.Equal(40f, data.GetRemainDist());
		Assert.Equal(CRenkinData.RENKIN_MIX_ST.MAKING, data.Step(40f));	// done only once below zero
		Assert.Equal(CRenkinData.RENKIN_MIX_ST.MAKED, data.Step(1f));
		Assert.Equal(CRenkinData.RENKIN_MIX_ST.MAKED, data.Step(50f));	// no more steps once made
		RENKIN_MAKINF made;
		data.GetRenkinInfo(out made);
		Assert.Equal(3, made.item_no);
		Assert.Equal(1, data.GetRenkinAction());

		data.EndRenkin();
		Assert.Equal(CRenkinData.RENKIN_MIX_ST.NONE, data.CheckRenkinState());
		data.GetRenkinInfo(out made);
		Assert.Equal(0, made.item_no);
		Assert.Equal(0, made.recipe_item_no[0]);
		Assert.Equal(CRenkinData.RENKIN_MIX_ST.NONE, data.Step(10f));	// not brewing: nothing moves
	}

	[Fact]
	public void RecipeTable_ReadsTheRecordsAndHintsAndFindsByRecipeNumber()
	{
		LoadRecipes();
		DQ_RECIPE_INFO_HEADER h = dq_renkin.RenkinRecipeInfo.m_header;
		Assert.Equal(3, h.num);
		int index = 0;
		DQ_RECIPE_INFO r = dq_renkin.RenkinRecipeInfo.GetRecipeInfo(3, ref index);
		Assert.Equal(2, index);
		Assert.Equal(8, r.item);
		Assert.Equal(new short[] { 3, 5, 6 }, r.material);
		Assert.Equal(300, r.walk);
		Assert.Equal(new short[] { 3, 4, 0, 0 }, r.hint_id);
		Assert.Null(dq_renkin.RenkinRecipeInfo.GetRecipeInfo(9, ref index));
		Assert.Equal(-1, index);

		// hint level 1 gives the hint text of rkn.txt; level 0 the text of a row not known yet
		string buff = null;
		dq_renkin.GetRenkinRecipeString(ref buff, 2, 5, 1);
		Assert.Equal("Something stronger from what heals", buff);
		dq_renkin.GetRenkinRecipeString(ref buff, 2, 5, 0);
		Assert.Equal(MsgUtility.GetInvalidListItemString(), buff);
		Assert.False(dq_renkin.GetRenkinHintString(99, ref buff));
	}

	[Fact]
	public void RecipesKnownAndMade_KeptByRecipeNumberAndUnknownNumbersRefused()
	{
		LoadRecipes();
		CRenkinData data = new CRenkinData();
		data.KnowRecipe(2);
		data.CompleteRenkin(3);
		Assert.True(data.CheckKnowRecipe(2));
		Assert.False(data.CheckKnowRecipe(3));
		Assert.True(data.IsCompleteRenkin(3));
		Assert.False(data.IsMaked(2));
		data.KnowRecipe(2, false);
		Assert.False(data.CheckKnowRecipe(2));

		// a number that is not in the table is neither kept nor found
		data.KnowRecipe(42);
		Assert.False(data.CheckKnowRecipe(42));
		Assert.Null(data.GetRecipeArray(-1));

		// a new record forgets it all
		data.Initialize();
		Assert.False(data.IsCompleteRenkin(3));
	}
	// job: mix from a recipe, the recipe list (AlchemyPotRecipeGetSetListPage, as the pot's recipe screen fills its rows):
	// a row of a recipe number shows the item it makes, grey until the party holds every material, and a
	// recipe of three materials grey below the pot's second level
	[Fact]
	public void MixFromRecipe_TheRecipeListShowsTheResultGreyUntilThePartyHoldsTheMaterials()
	{
		TownJobsTests.BootTown();
		LoadRecipes();
		try {
			AlchemyPotRecipeGetSetListPage page = new AlchemyPotRecipeGetSetListPage();
			ListPageOne rows = new ListPageOne(1, AlchemyPotRecipeItemData.Create);
			GameObject areaObj = new GameObject("area");
			areaObj.SetActive(false);
			UIAreaItemPanelRadioButton area = areaObj.AddComponent<UIAreaItemPanelRadioButton>();
			area.listItems = new[] { new GameObject("row").AddComponent<UIRadioButton>() };
			areaObj.SetActive(true);
			ListItemTag tag = new GameObject("tag").AddComponent<ListItemTag>();
			tag.textList = new[] { new GameObject("name").AddComponent<UILabel>() };
			tag.spriteList = new[] { new GameObject("icon").AddComponent<UISprite>() };
			System.Func<int, Color> row = recipe => {
				PARTYBAG_USER_ITEM_DATA bag = new PARTYBAG_USER_ITEM_DATA();
				bag.item_no = (short)recipe;
				Assert.True(page.SetListDataOne(rows.GetData(0), n => bag, 0, 0));
				Assert.True(page.SetUIRadioButtonFromListDataOne(area, tag, rows, 0));
				return tag.textList[0].color;
			};
			dq_main.SaveData.SetShortFlag(7, 1);
			Assert.Equal(Color.gray, row(2));
			AlchemyPotRecipeItemData made = (AlchemyPotRecipeItemData)rows.GetData(0);
			Assert.Equal(5, made.item_no);						// recipe 2 makes item 5
			Assert.Equal(2, made.optValue);
			Assert.Equal(MsgUtility.GetNameStringForItem(5), tag.textList[0].text);
			CUserData ud = dq_main.SaveData.UserData;
			ud.JoinPartyChara(0);
			ud.GetItem(0, 2, 1);
			Assert.Equal(Color.gray, row(2));					// one material still missing
			ud.GetItem(0, 4, 1);
			Assert.Equal(Color.white, row(2));
			ud.GetItem(0, 3, 1);
			ud.GetItem(0, 5, 1);
			ud.GetItem(0, 6, 1);
			Assert.Equal(Color.gray, row(3));					// three materials: the pot's second level
			dq_main.SaveData.SetShortFlag(7, 2);
			Assert.Equal(Color.white, row(3));
		} finally {
			dq_main.SaveData.SetShortFlag(7, 0);
			TownJobsTests.Done();
		}
	}
	// job: mix freely. The bag list (AlchemyPotFreeGetSetListPage, as the free screen fills its rows) shows the items a
	// recipe takes, grey those none takes and those only a three-material recipe takes below the pot's second level;
	// the items put in make the recipe that takes them, in any order (CRenkinRecipeInfo.GetCreationItem), and the
	// known recipes that take them are the candidates (GetCandidateRecipe)
	[Fact]
	public void MixFreely_TheBagListGreysWhatNoRecipeTakesAndThePutItemsMakeTheirRecipe()
	{
		TownJobsTests.BootTown();
		LoadRecipes();
		try {
			AlchemyPotFreeGetSetListPage page = new AlchemyPotFreeGetSetListPage();
			PrefabTag t;
			page.SetGUIWindow(TownTests.Window<AlchemyPotFreePartyBagWindow>(1, 2, 0, out t));	// the bag window the page writes counts through
			ListPageOne rows = new ListPageOne(1, () => new AlchemyPotBagItemData());
			UIAreaItemPanelRadioButton area = new GameObject("area").AddComponent<UIAreaItemPanelRadioButton>();
			area.listItems = new[] { new GameObject("row").AddComponent<UIRadioButton>() };
			area.listItemsOpt = new int[1];
			area.listItemsIndex = new int[1];
			ListItemTag tag = new GameObject("tag").AddComponent<ListItemTag>();
			tag.textList = t.prefabChildList[0].textList;
			tag.spriteList = new[] { new GameObject("icon").AddComponent<UISprite>() };
			System.Func<int, Color> row = item => {
				AlchemyPotBagItemData bag = new AlchemyPotBagItemData();
				bag.item_no = item;
				bag.item_num = 1;
				Assert.True(page.SetListDataOne(rows.GetData(0), n => bag, 0, 0));
				Assert.True(page.SetUIRadioButtonFromListDataOne(area, tag, rows, 0));
				return tag.textList[0].color;
			};
			dq_main.SaveData.SetShortFlag(7, 1);
			Assert.Equal(Color.white, row(2));				// recipe 2 takes it
			Assert.Equal(Color.gray, row(7));				// no recipe takes it
			Assert.Equal(Color.gray, row(6));				// only recipe 3, of three materials
			dq_main.SaveData.SetShortFlag(7, 2);
			Assert.Equal(Color.white, row(6));

			CRenkinRecipeInfo recipes = dq_renkin.RenkinRecipeInfo;
			Assert.Equal(5, recipes.GetCreationItem(new[] { 4, 2, 0 }, 2).item);
			Assert.Equal(8, recipes.GetCreationItem(new[] { 6, 3, 5 }, 3).item);
			Assert.Null(recipes.GetCreationItem(new[] { 2, 2, 0 }, 2));
			int[] candidate = new int[3];
			Assert.Equal(0, recipes.GetCandidateRecipe(candidate, new[] { 5, 0, 0 }, 1));	// none known yet
			dq_main.SaveData.RenkinData.KnowRecipe(3);
			Assert.Equal(1, recipes.GetCandidateRecipe(candidate, new[] { 5, 0, 0 }, 1));
			Assert.Equal(3, candidate[0]);
		} finally {
			dq_main.SaveData.SetShortFlag(7, 0);
			dq_main.SaveData.RenkinData.Initialize();
			TownJobsTests.Done();
		}
	}
}
