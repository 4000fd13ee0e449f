// Tests of the field part's jobs as the main loop runs them: the walk loop and the menu, the walk by the camera.
using UnityEngine;
using Xunit;

namespace GameTests;

using Assert = Xunit.Assert;

public class FieldJobsTests
{
	static readonly System.Reflection.FieldInfo Tilt = typeof(VirtualPadDir8).GetField("directionValue", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);

	// a frame with the stick tilted, as the drag sets it
	static float Step(CCharacter2 chara, VirtualPadDir8 pad, Vector2 tilt, out Vector3 moved)
	{
		Tilt.SetValue(pad, tilt);
		Vector3 p = chara.GetPosition();
		EngineHost.RunFrame(1f / 30f);
		moved = chara.GetPosition() - p;
		return moved.magnitude;
	}

	static T Part<T>(GameObject parent, string name) where T : Component
	{
		var go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go.AddComponent<T>();
	}

	static Transform Node(Transform parent, string name)
	{
		var go = new GameObject(name);
		go.transform.parent = parent;
		return go.transform;
	}

	// a map's model, the resource its load instantiates
	static Transform MapModel(string map)
	{
		var assets = new GameObject("assets");
		assets.SetActive(false);
		Transform model = Node(assets.transform, map);
		EngineHost.AddResource(map, model.gameObject);
		return model;
	}

	// a window of the field's screen as its prefab holds it, under the screen's root
	static T Window<T>(GameObject root, string name, int n = 12) where T : GUIDelayWindow
	{
		T win = MenuJobsTests.Win<T>(name, n);
		win.transform.parent.parent = root.transform;
		return win;
	}

	// the field's screen as the FieldNGUI scene holds it, once the main loop has asked for it: its root with the
	// balloon camera and the any-touch input, the field GUI manager with the controller (auto-run and button
	// panels, camera panels), the pad's window, the menu, the talk balloons, the small message, the menu background, the back button,
	// the companion's button and the money display; beside it the message window (unless App has it), in it the window's root (the menu's
	// background camera is App's). The buttons stand in a column on the right, the balloons above the centre.
	// Then (unless not up) the frames until the screen is up and the main loop has taken up the controls.
	internal static FieldGUIManager FieldScreen(bool up = true)
	{
		Assert.Equal("DQMain", Application.loadedLevelName);
		Assert.Equal("FieldNGUI", EngineHost.LoadedAdditiveLevel);
		if (MessageWindowManager.Instance == null) MessageTextJobsTests.MakeMessageWindow(false);
		var root = new GameObject("FieldNGUI");
		root.SetActive(false);
		new GameObject("MessageWindowRoot").transform.parent = root.transform;
		var ngui = root.AddComponent<FieldNGUI>();
		ngui._balloonCamera = Part<Camera>(root, "BalloonCamera").gameObject;
		var fgm = Part<FieldGUIManager>(root, "FieldGUIManager");
		fgm._anyTouchInput = root.AddComponent<AnyTouchInput>();
		fgm._controller = Part<FieldController>(root, "FieldController");
		fgm._controller.AutoPanel = Part<AutoPanelWindow>(root, "AutoPanel");
		fgm._controller.AutoPanel.windowInstance = Part<Transform>(fgm._controller.AutoPanel.gameObject, "AutoButton").gameObject;	// laid out in the scene
		fgm._controller.ButtonPanel = Window<ButtonPanelWindow>(root, "ButtonPanel", (int)ButtonPanelWindow.BtnIndex.ShinchoShadow + 1);
		fgm._controller.ButtonPanel.windowPrefab.transform.parent = Part<Transform>(root, "assets").transform;	// an asset, not on the screen
		fgm._controller.ButtonPanel.windowPrefab.transform.parent.gameObject.SetActive(false);
		GameObject[] buttons = fgm._controller.ButtonPanel.windowPrefab.GetComponent<PrefabTag>().otherGameObjectList;
		for (int i = 0; i < buttons.Length; i++) {
			GameObject b = buttons[i];
			b.transform.localPosition = new Vector3(560f, 420f - 70f * i, 0f);	// a column on the right
			b.AddComponent<BoxCollider>().size = new Vector3(60f, 60f, 1f);
			b.AddComponent<UIButtonInvoke>();
		}
		fgm._controller.CameraControl = Part<FieldCameraControl>(root, "CameraControl");
		fgm._controller.CameraControl.upperCameraPanel = Part<GUIDelayWindow>(root, "UpperCamera");
		fgm._controller.CameraControl.lowerCameraPanel = Part<CameraLowerPanelWindow>(root, "LowerCamera");
		fgm._joyWindow = Part<VirtualPadWindow>(root, "VirtualPad");
		fgm._joyWindow.windowPrefab = InputJobsTests.PadPrefab();
		fgm._guiMenu = Part<FieldGUIMenu>(root, "FieldGUIMenu");
		fgm._guiBalloon = Part<TalkBalloonControl>(root, "Balloons");
		var balloons = fgm._guiBalloon.gameObject.AddComponent<BalloonManager>();
		balloons.targetSet = new BalloonManager.TargetSet[8];
		for (int i = 0; i < 8; i++) {
			balloons.targetSet[i] = new BalloonManager.TargetSet();
			for (int j = 0; j < 4; j++) {
				TalkBalloonWindow w = Part<TalkBalloonWindow>(balloons.gameObject, "balloon" + i + "_" + j);
				w.invokeInf = new[] { new ButtonInvokeInf(fgm._guiBalloon, null, 0f) };
				w.transform.localPosition = new Vector3(0f, 200f, 0f);
				w.gameObject.AddComponent<BoxCollider>().size = new Vector3(120f, 80f, 1f);
				w.GetComponent<Collider>().enabled = false;		// on once shown (EnableDisplay, a variant's swap)
				balloons.targetSet[i].target[j] = w.gameObject;
			}
		}
		fgm._guiSmallMsg = Part<FieldGUISmallMessage>(root, "SmallMessage");
		fgm._guiSmallMsg.panelBase = Part<UIPanel>(root, "SmallMessagePanel");
		Part<BackGroundUI>(root, "BackGroundUI")._panel = Part<UIPanel>(root, "BackGroundPanel");
		Part<Camera>(root, "ConvMapPosCamera");
		fgm._backButton = Window<BackButtonWindow>(root, "BackButton");
		fgm._backButton.windowPrefab.AddComponent<UIButtonInvoke>();
		var npc = Part<AccompaniedNPC>(root, "AccompaniedNPC");
		npc.currentWindow = Window<AccompaniedNPCButtonWindow>(root, "NPCButton");
		npc.currentWindow.windowPrefab.AddComponent<UIRadioButton>();
		npc.currentWindow.windowPrefab.AddComponent<BoxCollider>();
		var money = Part<MoneyMessageControl>(root, "MoneyMessage");
		money._targetWindow = TownTests.Window<iMoneyWindow>(0, 0, 0, out PrefabTag t, create: false);
		t.textList = new[] { Part<UILabel>(t.gameObject, "gold"), Part<UILabel>(t.gameObject, "unit"), Part<UILabel>(t.gameObject, "label") };
		root.SetActive(true);
		if (!up) return fgm;
		for (int f = 0; f < 30 && !fgm.IsControl; f++) {
			EngineHost.RunFrame(1f / 30f);
		}
		NGUIResidentResource.LoadType = NGUIResource.LoadType.AssetBundle;	// the message window's resources are in
		Assert.True(fgm.IsInitControl);
		Assert.Same(ngui, App.GUIRoot);
		Assert.True(fgm.IsControl);
		return fgm;
	}

	[Fact]
	public void WalkLoop_TheMainLoopWalksOutsideTheFieldMenuAndNotWhileItIsOpen()
	{
		VirtualPadDir8 pad = InputJobsTests.BootFieldWithPad(out Vector2 origin);
		CCharacter2 chara = mloop.GetMainScene().GetControlChara();
		Assert.True(dq_main.IsWalkLoop());
		Assert.True(Step(chara, pad, new Vector2(1f, 0f), out _) > 0f);

		TouchGameUtility.fieldMenuOpened = true;		// FieldGUIMenu.Open
		Assert.Equal(0f, Step(chara, pad, new Vector2(1f, 0f), out _));
		Assert.True(dq_main.IsMenuMode(0));
		Assert.False(dq_main.IsWalkLoop());

		TouchGameUtility.fieldMenuOpened = false;		// closed again
		Assert.True(Step(chara, pad, new Vector2(1f, 0f), out _) > 0f);
		Assert.True(dq_main.IsWalkLoop());
		EngineHost.Reset();
	}

	[Fact]
	public void Walk_UpOnThePadGoesWhereTheMainCameraLooks()
	{
		VirtualPadDir8 pad = InputJobsTests.BootFieldWithPad(out Vector2 origin);
		dqCScene scene = mloop.GetMainScene();
		CCharacter2 chara = scene.GetControlChara();
		CCameraControl cam = scene.GetCamera(CameraID.MAIN);
		Vector3 at = chara.GetPosition();
		cam.SetPos(at + new Vector3(-10f, 5f, 0f));		// behind the player, looking along +x
		cam.SetRef(at);
		Step(chara, pad, new Vector2(0f, 1f), out Vector3 moved);
		Assert.True(moved.x > 0f);
		Assert.Equal(0f, moved.z, 3);
		Assert.Equal(Mathf.PI / 2f, chara.GetRotation().y, 3);	// and faces that way
		EngineHost.Reset();
	}

	// job: the main camera: each walk frame the main loop steps it after the walk; it follows the player,
	// keeping its arm, turns by the player's camera input; in the eye view it stands at the player, looking his way
	[Fact]
	public void MainCamera_FollowsTheWalkingPlayerAndStandsAtHimInTheEyeView()
	{
		VirtualPadDir8 pad = InputJobsTests.BootFieldWithPad(out Vector2 origin);
		dqCScene scene = mloop.GetMainScene();
		CCharacter2 chara = scene.GetControlChara();
		CCameraControl cam = scene.GetCamera(CameraID.MAIN);
		Vector3 arm = new Vector3(-10f, 5f, 0f);
		cam.SetPos(chara.GetPosition() + arm);
		cam.SetRef(chara.GetPosition());
		Assert.True(Step(chara, pad, new Vector2(0f, 1f), out _) > 0f);
		Step(chara, pad, new Vector2(0f, 1f), out _);
		Assert.Equal(0f, Vector3.Distance(chara.GetPosition(), cam.GetRef()), 3);
		Assert.Equal(0f, Vector3.Distance(chara.GetPosition() + arm, cam.GetPos()), 3);

		camctrl.unityControl.roth = Mathf.PI / 2f;		// the camera panel's drag turns it round the player
		Step(chara, pad, Vector2.zero, out _);
		Assert.Equal(0f, Vector3.Distance(chara.GetPosition() + Quaternion.Euler(0f, 90f, 0f) * arm, cam.GetPos()), 3);
		Assert.Equal(0f, camctrl.unityControl.roth);

		dq_ctrl.MainViewMode = MAINVIEW.MAINVIEW_EYE;
		Step(chara, pad, new Vector2(0f, 1f), out Vector3 moved);
		Assert.Equal(0f, Vector3.Distance(chara.GetPosition(), cam.GetPos()), 3);
		Assert.Equal(0f, Vector3.Distance(moved.normalized, cam.GetDir()), 3);
		dq_ctrl.MainViewMode = MAINVIEW.MAINVIEW_NORMAL;
		EngineHost.Reset();
	}

	// the navi tables come with the base data at the start; the town map names its files after the town
	// and reads its marks and its title from them, as the map window's create step does
	[Fact]
	public void NaviMap_TheBaseDataTellsTownsAndDungeonsAndTheTownMapReadsItsMarksAndTitle()
	{
		string log = CoreTests.Boot(DQLOOP.MAIN, 10, out App app, f => {
			if (f == 0) main.instance.dbgStartMap = "a_1";
			return false;
		});
		Assert.DoesNotContain("Exception", log);
		int e01 = dq_mapinfo.SearchMapNo("e01"), d01 = dq_mapinfo.SearchMapNo("d01");
		Assert.Equal(1, guidmap.IsEnableOpenNaviMap(e01));
		Assert.Equal(2, guidmap.IsEnableOpenNaviMap(d01));
		Assert.Equal(0, guidmap.IsEnableOpenNaviMap(dq_mapinfo.SearchMapNo("a_1")));
		Assert.True(guidmap.CheckOpenNaviMap(d01));		// its save flag lets the dungeon map show
		Assert.False(guidmap.CheckOpenNaviMap(e01));

		dqCScene scene = mloop.GetMainScene();
		SCN_LOADMAP_INFO2 info;
		dq_mapjump.GetLoadMapInfo(out info, e01);
		var jump = dq_mapjump.MapJump(scene, info, "e01", true);
		while (jump.MoveNext()) { }
		guidmap.Init();
		guidmap.InitGuidMapEach(scene);
		Assert.Equal(DQMAP.DQMAP_TOWN, guidmap.GetDQMapMode);
		string tex = string.Empty, icons = string.Empty;
		guidmap.GetLoadFileName(ref tex, ref icons, ref guidmap.pGuidMapInfo);
		Assert.Equal("menu/navi_frm/e01_navi.pak", icons);
		Assert.Equal("Texture/GUIMap/navi_e01", tex);
		guidmap.InitGuidMapReadBg(icons);
		Assert.True(guidmap.ReadTownInfo(icons));
		Assert.Equal(2, guidmap.GetTownMarkNum);
		TOWN_MARK_INFO church = guidmap.GetTownMarkInfo(1);
		Assert.Equal("church", guidmap.GetTownNaviMarkInfo(church.id).name);
		Assert.Equal(new[] { -56, -124 }, new[] { (int)church.xy[0], (int)church.xy[1] });	// from the map's centre (256, 224)
		Assert.Equal(Mathf.PI / 2f, guidmap.GetTownMapInfo.MapNorthRot, 4);
		guidmap.ReadTitleInfo();
		Assert.Equal("Town", guidmap.DngTitleInfo.DisplayName);

		// a dungeon: its map's .nav pack gives the map picture by its line number, and the title that line's
		dq_mapjump.GetLoadMapInfo(out info, d01);
		jump = dq_mapjump.MapJump(scene, info, "d01", true);
		while (jump.MoveNext()) { }
		guidmap.Init();
		guidmap.InitGuidMapEach(scene);
		Assert.Equal(DQMAP.DQMAP_DUNGEON, guidmap.GetDQMapMode);
		guidmap.GetLoadFileName(ref tex, ref icons, ref guidmap.pGuidMapInfo);
		Assert.Equal("map/d01/d01.nav", icons);
		string navi = string.Empty;
		guidmap.InitGuidMapReadBg(icons);
		Assert.True(guidmap.ReadNaviInfo(icons, scene.GetControlChara().GetPosition(), ref tex, ref navi));
		Assert.Equal("d01naviline1", navi);
		Assert.Equal("Texture/GUIMap/navi_d011", tex);
		guidmap.ReadTitleInfo();
		Assert.Equal("Cave", guidmap.DngTitleInfo.DisplayName);
		guidmap.Init();
		EngineHost.Reset();
	}

	// the walk step looks up the encounter tile and counts the steps: on the world field a block of
	// 56 walked counts the repel down
	[Fact]
	public void Walk_OnTheWorldFieldEachBlockWalkedCountsDownTheRepel()
	{
		VirtualPadDir8 pad = InputJobsTests.BootFieldWithPad(out Vector2 origin);
		CCharacter2 chara = mloop.GetMainScene().GetControlChara();
		CPersistItem items = dq_main.SaveData.UserData.PersistItem;
		MAIN_CTRL_INFO ctrl = dq_ctrl.main_ctrl_info;
		items.Initialize();
		items.Toherosu = 2;
		ctrl.resetWalkDistance();
		Step(chara, pad, new Vector2(1f, 0f), out Vector3 moved);
		Assert.True(ctrl.field_encflag);						// a_1 is world field
		Assert.Equal(moved.magnitude, ctrl.getWalkDist(), 3);
		Assert.Equal(0, ctrl.GetEncountTileNo());				// no tile under the feet: none appear
		for (int i = 0; i < 3000 && ctrl.getWalkDist() < 56f; i++) Step(chara, pad, new Vector2(1f, 0f), out moved);
		Assert.Equal(1, items.Toherosu);
		items.Initialize();
		ctrl.resetWalkDistance();
		EngineHost.Reset();
	}

	static readonly System.Reflection.BindingFlags Hidden = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;

	// a map's window under the map's prefab (its window prefab an asset named name, with n rows of tweens and labels)
	static T MapWindow<T>(GameObject parent, GameObject assets, string name, int rows = 0) where T : GUIDelayWindow
	{
		T win = TownTests.Window<T>(rows, 1, 1, out PrefabTag t, create: false);
		win.transform.parent = parent.transform;
		win.windowPrefab.name = name;
		win.windowPrefab.transform.parent = assets.transform;
		foreach (PrefabChildTag c in t.prefabChildList) c.tweenList = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Repeat(t.tweenList[0], 33));
		return win;
	}

	// the names of the world map's points, as the prefab names its point objects
	static System.Collections.Generic.IEnumerable<string> GUIMapWorldPoints()
	{
		var table = (System.Array)typeof(GUIMapWorld).GetField("MapIconNameTBL", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
		foreach (object point in table) yield return (string)point.GetType().GetField("pointName").GetValue(point);
	}

	// the map's prefab, handed in as its bundle, and the sub menus' root it goes under: GUIMap with its top, close, world and
	// town windows and the objects the maps look up by name in them (the top's buttons, the world map's parts, points and
	// icons, the town map's sprite, cursors and e01's marks); the town map's atlas for e01, its bundle
	static SubMenuPrefabs MapWindowPrefab()
	{
		var assets = new GameObject("assets");
		assets.SetActive(false);
		var prefab = new GameObject("GUIMap");
		prefab.transform.parent = assets.transform;
		var map = prefab.AddComponent<GUIMap>();
		map.windowControl = MapWindow<GUIMapWindow>(prefab, assets, "Map_Top");
		map.windowControl.name = "GUIMapWindow";
		GameObject top = map.windowControl.windowPrefab;
		foreach (string b in new[] { "btn_Plus", "btn_Minus", "btn_02", "btn_04blue" }) Part<UIButtonInvoke>(top, b);
		Part<UILabel>(top.transform.Find("btn_02").gameObject, "Label");
		Part<UILabel>(top.transform.Find("btn_04blue").gameObject, "Label_blue");
		Part<GUIScaleMapSlider>(top, "slide_bar").gameObject.AddComponent<TweenPosition>().enabled = false;
		map.closeBtn = MapWindow<FieldCloseButtonWindow>(prefab, assets, "Close");
		map.closeBtn.invokeInf = new[] { new ButtonInvokeInf(map, "CloseButton", 0f) };
		map.mapCommon = Part<GUIMapCommon>(prefab, "common");
		map.mapCommon.mapWorld = map.mapCommon.gameObject.AddComponent<GUIMapWorld>();
		map.mapCommon.mapTownAndDungeon = map.mapCommon.gameObject.AddComponent<GUIMapTownAndDungeon>();
		var world = map.mapCommon.mapWorld.windowControl = MapWindow<GUIMapWorldWindow>(map.mapCommon.gameObject, assets, "World_Map");
		Node(world.windowPrefab.transform, "FadeAlpha_pos");
		foreach (string size in new[] { "big", "small" }) {
			Transform part = Node(world.windowPrefab.transform, size + "_wmap");
			part.gameObject.AddComponent<TweenScale>().enabled = false;		// the zoom plays it
			Transform panel = Node(part, "change_panel"), icons = Node(panel, "icon"), points = Node(icons, "icon_pos_scale");
			foreach (string name in GUIMapWorldPoints()) Part<UISprite>(Node(points, name).gameObject, "sprite");
			string b = size == "big" ? "B" : "S";
			foreach (string name in new[] { "icon_cursor", "icon_star", "icon_ankokutaizyu" + b, "icon_Ship" + (size == "big" ? "Big" : "Small") }) Node(icons, name);
			Part<TweenPosition>(icons.gameObject, "icon_lightRoute" + b).enabled = false;
			if (size == "small") continue;
			Transform all = Node(panel, "map_all");
			Node(all, "Sprite (sea)");
			for (char y = 'a'; y < 'a' + 6; y++) for (int x = 0; x < 7; x++) Node(all, "Sprite (" + y + x.ToString("D2") + ")");
		}
		var town = map.mapCommon.mapTownAndDungeon.windowControl = MapWindow<GUIMapTownAndDungeonWindow>(map.mapCommon.gameObject, assets, "T&D_Map", 1);
		GameObject tdMap = Node(town.windowPrefab.transform, "map").gameObject;
		tdMap.AddComponent<TweenScale>().enabled = false;		// the zoom plays it
		Part<UISlicedSprite>(tdMap, "Sprite_map");
		Transform icon = Node(tdMap.transform, "icon");
		foreach (string c in new[] { "cursor", "star" }) Part<TweenColor>(Node(icon, "icon_" + c).gameObject, "map_" + c);
		foreach (string m in new[] { "inn", "church" }) Node(icon, m);
		// the maps' background: its atlas, as the resident load at the title (once a run) brings it
		if (NGUIResource.Instance.IsLoaded(BackGroundUI.DEFAULT_PREFAB_PATH)) NGUIResource.Instance.Unload(BackGroundUI.DEFAULT_PREFAB_PATH);	// left by other tests
		EngineHost.AddResource(BackGroundUI.DEFAULT_PREFAB_PATH, Part<UIAtlas>(assets, "outside_screen").gameObject);
		NGUIResidentResource.LoadType = NGUIResource.LoadType.Resources;
		for (var load = NGUIResidentResource.Load(); load.MoveNext(); ) { }
		NGUIResidentResource.LoadType = NGUIResource.LoadType.AssetBundle;
		GameObject atlas = Part<UIAtlas>(assets, "navi_e01Atlas").gameObject;
		EngineHost.AddAssetBundle(System.IO.Path.Combine(Application.streamingAssetsPath, "NGUI/Texture/GUIMap/navi_e01Atlas.unity3d"), atlas);
		return TownJobsTests.SubMenu(prefab, "GUIMap", subs => {
			subs.guiMapRoot = new GameObject("UI Root");
			subs.guiMapPrefabPath = "GUIMap";
		});
	}

	// a tap where the menus' background camera shows the object
	static void Tap(GameObject target)
	{
		Vector3 at = App.cameraManager.menuBgCamera.WorldToScreenPoint(target.transform.position);
		EngineHost.SetMouseButton(0, true, at);
		EngineHost.RunFrame(1f / 30f);
		EngineHost.SetMouseButton(0, false, at);
		EngineHost.RunFrame(1f / 30f);
	}

	// the map button tapped on the screen (the menu button and the others beside it)
	static GUIMap PressMapButton(SubMenuPrefabs subs)
	{
		FieldGUIManager fgm = FieldGUIManager.Get();
		Tap(FieldGUIManager.Controller.ButtonPanel.windowPrefabTag.otherGameObjectList[(int)ButtonPanelWindow.BtnIndex.Map]);
		EngineHost.RunFrame(1f / 30f);
		Assert.False(fgm.TryOpenMap);
		GUIMap opened = subs.guiMapRoot.GetComponentInChildren<GUIMap>();
		Assert.Equal(GUIMapEntrance.Field, opened.mapEntrance);
		return opened;
	}

	// the map's close button tapped: the map fades out and is gone, back to the field (no exception in the log), its GUI
	// restored and input let go
	static void TapMapClose(GUIMap opened, SubMenuPrefabs subs, System.IO.StringWriter log, System.IO.TextWriter was)
	{
		opened.closeBtn.windowPrefabTag.setInvokeList[0].SendMessage("OnClick");
		for (int f = 0; f < 60 && subs.guiMapRoot.transform.childCount > 0; f++) EngineHost.RunFrame(1f / 30f);
		EngineHost.RunFrame(1f / 30f);
		System.Console.SetOut(was);
		Assert.DoesNotContain("Exception", log.ToString());
		Assert.Equal(0, subs.guiMapRoot.transform.childCount);
		Assert.False(TouchGameUtility.mapWindowOpened);
		Assert.False(UICamera.IsBlockInput());		// input let go
		Assert.True(FieldGUIManager.Get().IsControl);
		TownJobsTests.Done();
	}

	// job: the map button in a town: the main loop opens the town map (the field's GUI hidden, e01's marks and atlas on the
	// map); its close button fades it out and back to the field, its GUI restored and input let go
	[Fact]
	public void MapButton_InATownTheMainLoopOpensTheTownMapAndItsCloseButtonClosesIt()
	{
		InputJobsTests.BootFieldWithPad(out Vector2 origin);
		dqCScene scene = mloop.GetMainScene();
		SCN_LOADMAP_INFO2 info;
		dq_mapjump.GetLoadMapInfo(out info, dq_mapinfo.SearchMapNo("e01"));
		var jump = dq_mapjump.MapJump(scene, info, "e01", true);
		while (jump.MoveNext()) { }
		SubMenuPrefabs subs = MapWindowPrefab();
		var log = new System.IO.StringWriter();
		System.IO.TextWriter was = System.Console.Out;
		System.Console.SetOut(log);
		GUIMap opened = PressMapButton(subs);
		Assert.Equal(DQMAP.DQMAP_TOWN, guidmap.GetDQMapMode);
		Assert.Equal(GUIMapMode.TownAndDungeon, GUIMap.gMapMode);
		for (int f = 0; f < 60 && !opened.mapCommon.IsThereCloseButton(); f++) EngineHost.RunFrame(1f / 30f);
		Assert.True(TouchGameUtility.mapWindowOpened);
		Assert.Same(opened.mapCommon.mapTownAndDungeon, opened.mapCommon.mapDetail);
		Transform map = opened.mapCommon.mapTownAndDungeon.windowControl.transform.Find("T&D_Map(Clone)/map");
		Assert.Equal("navi_e01Atlas(Clone)", map.Find("Sprite_map").GetComponent<UISlicedSprite>().atlas.name);
		Assert.Equal(6, map.Find("icon").childCount);		// e01's inn and church beside the templates

		TapMapClose(opened, subs, log, was);
	}

	// job: the map button on the field: the main loop opens the world map, its points the flagged maps of the world position
	// table; its close button fades it out and back to the field, its GUI restored and input let go
	[Fact]
	public void MapButton_OnTheFieldOpensTheWorldMapWithTheShownMapsPointsAndItsCloseButtonClosesIt()
	{
		InputJobsTests.BootFieldWithPad(out Vector2 origin);
		SubMenuPrefabs subs = MapWindowPrefab();
		var log = new System.IO.StringWriter();
		System.IO.TextWriter was = System.Console.Out;
		System.Console.SetOut(log);
		GUIMap opened = PressMapButton(subs);
		Assert.Equal(DQMAP.DQMAP_FIELD, guidmap.GetDQMapMode);
		Assert.Equal(GUIMapMode.World, GUIMap.gMapMode);
		Assert.Equal(2, guidmap.GetSaveWorldPointNum);			// m01 is not shown yet
		WORLDPOS_INFO_CONV town = guidmap.GetSaveWorldPoint()[0];
		Assert.Equal(0, town.map_no);
		Assert.Equal(-347.143, town.pos[0], 0.01);				// field x -20000 on the map, from its centre
		Assert.Equal(-194.955, town.pos[1], 0.01);
		Assert.Equal(2, guidmap.GetSaveWorldPoint()[1].map_no);
		for (int f = 0; f < 60 && !opened.mapCommon.IsThereCloseButton(); f++) EngineHost.RunFrame(1f / 30f);
		Assert.Same(opened.mapCommon.mapWorld, opened.mapCommon.mapDetail);
		Assert.True(opened.mapCommon.IsThereCloseButton());

		TapMapClose(opened, subs, log, was);
	}

	// the pad held from its centre toward dir until done (the pad sees the touch the frame after), then let go
	static void Drag(Vector2 origin, Vector2 dir, System.Func<bool> done)
	{
		EngineHost.SetMouseButton(0, true, origin);
		EngineHost.RunFrame(1f / 30f);
		EngineHost.SetMouseButton(0, true, origin + dir);
		for (int f = 0; f < 1000 && !done(); f++) EngineHost.RunFrame(1f / 30f);
		EngineHost.SetMouseButton(0, false, origin + dir);
		EngineHost.RunFrame(1f / 30f);
		Assert.True(done());
	}

	// job: talk to a plain villager (the town e01, entered by an event's map jump; villager 1 runs no program): the walk's
	// talk check gives the villager in front (none behind) the field's talk balloon; a tap on it opens the villager's line
	// in the message window (made with App, as its system prefabs are), the balloons' lock holding the field's input;
	// a touch on the line's window closes it and lets it go: the pad walks the hero up to villager 2, whose balloon
	// tapped opens its line; a second touch there starts no second talk but closes the line (the window covers the screen)
	[Fact]
	public void VillagerTalk_ALineClosedByATapLetsTheHeroWalkToTheNextVillager()
	{
		InputJobsTests.BootFieldWithPad(out Vector2 origin, () => MessageTextJobsTests.MakeMessageWindow(false));
		try {
			npcload.VillageConfig.check_dist_count = 1;
			SceneEventJobsTests.JumpByEvent("e01");
			dqCScene scene = mloop.GetMainScene();
			CCharacter2 hero = scene.GetControlChara();
			TalkBalloonControl balloon = FieldGUIManager.GUIBalloon;
			hero.SetPosition(new Vector3(10f, 0f, 3f));
			hero.SetRotation(new Vector3(0f, Mathf.PI, 0f));		// facing away from villager 1 at (10, 0, 5)
			for (int f = 0; f < 3; f++) EngineHost.RunFrame(1f / 30f);
			Assert.True(scene.IsBuildVillager(1));
			Assert.False(balloon.IsDisplay(0));
			hero.SetRotation(Vector3.zero);							// facing it
			EngineHost.RunFrame(1f / 30f);
			Assert.True(balloon.IsDisplay(0));

			Tap(BalloonManager.Get().targetSet[0].target[1]);
			CMessage mes = scene.GetMessage(5);
			for (int f = 0; f < 8 && mes.MakeMesNo < 0; f++) EngineHost.RunFrame(1f / 30f);
			Assert.Equal(scene.GetNowTimeBandNPC(), mes.MakeMesNo);		// e01's talk table: line 0 by day, 1 in the evening
			Assert.True(MessageWindowManager.IsOpened());
			Assert.Equal(1, scene.VillagerMan.GetVillagerInfoUniqueID(1).script.talk_cnt);
			Assert.True(UICamera.IsBlockInput());

			Tap(MessageWindowManager.Instance.WindowControl.linkWindowGameObject);
			for (int f = 0; f < 3; f++) EngineHost.RunFrame(1f / 30f);
			Assert.False(MessageWindowManager.IsOpened());
			Assert.False(UICamera.IsBlockInput());
			Drag(origin, new Vector2(-300f, 0f), () => hero.GetPosition().x <= -20f);		// left, then up to villager 2 at (-20, 0, 8)
			Drag(origin, new Vector2(0f, 300f), () => balloon.IsDisplay(0));
			for (int n = 0; n < 2; n++) {
				Tap(BalloonManager.Get().targetSet[0].target[1]);
				for (int f = 0; f < 8; f++) EngineHost.RunFrame(1f / 30f);
				Assert.Equal(n == 0, MessageWindowManager.IsOpened());
				if (n == 0) Assert.Equal(2 + scene.GetNowTimeBandNPC(), mes.MakeMesNo);	// villager 2's lines: 2 by day, 3 in the evening
				Assert.Equal(1, scene.VillagerMan.GetVillagerInfoUniqueID(2).script.talk_cnt);
			}
			Assert.False(UICamera.IsBlockInput());
		}
		finally {
			TownJobsTests.Done();
		}
	}

	// an event of the given script commands run by the main loop; a command named "NAME n" gets n
	static void RunEvent(params string[] funcs)
	{
		var code = new System.Collections.Generic.List<int[]>();
		for (int i = 0; i < funcs.Length; i++) {
			string[] w = funcs[i].Split(' ');
			funcs[i] = w[0];
			if (1 < w.Length) code.Add(new[] { VMCODE_T.PUSHI, int.Parse(w[1]), 0 });
			code.Add(new[] { VMCODE_T.CALL, i, w.Length - 1 });
			code.Add(new[] { VMCODE_T.POP, w.Length - 1, 0 });
		}
		code.Add(new[] { VMCODE_T.END, 0, 0 });
		ScriptFunc.SetEventScript(SceneEventTests.Script(new[] { new[] { 1, 0 } }, funcs, code.ToArray()));
		dq_main.EvBoot.SetBootTask(1, 1);
		var frame = dq_main.dqMainLoop();
		for (int i = 0; i < 10000 && frame.MoveNext() && frame.Current == null; i++) { }
		Assert.Equal(CM.CM_NORMAL, dq_main.GetMainCtrlMode());
	}

	// job: barrels: an event's _TARU_INIT (the held barrel's watering can off, thrown barrels forgotten)
	// run by the main loop: a barrel thrown before it gives no loot when it breaks afterwards (taru01: 50 gold
	// under treasure flag 3 in the treasure table the start reads)
	[Fact]
	public void TaruInit_AnEventForgetsTheThrownBarrelSoItsLootIsNotGiven()
	{
		CoreTests.BootA1();
		dq_main.SaveData.Scenario.SetTreasureFlag(3, false);
		dq_main.SaveData.UserData.Money = 100;
		var taru = new CTaru();
		Assert.Equal(1, dq_main.DqTrowObjMan.Entry(new THROW_OBJARG { parts = new CMapParts { name = "taru01" }, taru = taru }));
		RunEvent("_TARU_INIT", "_RESET_TARU_HOLD");
		Assert.Equal(0, dq_main.DqTrowObjMan.Check());
		Assert.Equal((int)CTaru.BRL.BRL_NONE, dq_main.DqTrowObjMan.GetObjStatus());	// the held barrel is whole
		taru.Broken(null, 0);
		for (int i = 0; i < 8; i++) EngineHost.RunFrame(1f / 30f);
		Assert.Equal(100, dq_main.SaveData.UserData.Money);
		Assert.False(dq_main.SaveData.Scenario.GetTreasureFlag(3));
		EngineHost.Reset();
	}

	// job: the found item's icon: a broken barrel's gold enters it (dq_evboot.FindItemEntry); the main loop loads
	// the battle's common material (the gold's icon is on its texture), shows it over the place, then lets it go
	[Fact]
	public void FoundItemIcon_ABrokenBarrelsGoldShowsItsIconFromTheMainLoopUntilItIsDone()
	{
		CoreTests.BootA1();
		var mat = new Material("");
		mat.SetTexture("_MainTex", new Texture2D { width = 512, height = 64 });
		EngineHost.AddAssetBundle(System.IO.Path.Combine(Application.streamingAssetsPath, dq_battle.GetBtCommonFilename()), mat);
		dq_main.SaveData.Scenario.SetTreasureFlag(3, false);
		var taru = new CTaru();
		dq_main.DqTrowObjMan.Entry(new THROW_OBJARG { parts = new CMapParts { name = "taru01" }, taru = taru });
		taru.Broken(null, 0);
		CFindItemControl icon = App.mainEvent.mScriptData.mFindItemCtrl;
		for (int i = 0; i < 10; i++) EngineHost.RunFrame(1f / 30f);
		Assert.True(icon.IsActive());
		for (int i = 0; i < 60; i++) EngineHost.RunFrame(1f / 30f);
		Assert.False(icon.IsActive());
		dq_main.SaveData.Scenario.SetTreasureFlag(3, false);
		EngineHost.Reset();
	}

	// a button of the field's button panel clicked
	internal static void Press(ButtonPanelWindow.BtnIndex button)
	{
		FieldGUIManager.Controller.ButtonPanel.windowPrefabTag.otherGameObjectList[(int)button].SendMessage("OnClick");
	}

	// job: rides and landing: the panther button tapped puts the party on its ride and calls it (the field script's
	// event 600, which the main loop runs, letting the field's controls go); the controls the walk takes up again
	// are the ride's, with the landing button; its tap (a pad button for that frame) gets the party off: the walk's
	// controls again (the field's screen and pad shown, the panther button back), the pad walks the hero; twice.
	// An event's _SET_RIDE_MODE 1 puts the party on the ride, _SET_RIDE_MODE 0 takes it off
	[Fact]
	public void Ride_ThePantherButtonRidesAndTheLandingButtonGetsThePartyOff()
	{
		InputJobsTests.BootFieldWithPad(out Vector2 origin);
		FieldGUIManager fgm = FieldGUIManager.Get();
		GameObject[] buttons = FieldGUIManager.Controller.ButtonPanel.windowPrefabTag.otherGameObjectList;
		CCharacter2 hero = mloop.GetMainScene().GetControlChara();
		var log = new System.IO.StringWriter();
		System.IO.TextWriter was = System.Console.Out;
		System.Console.SetOut(log);
		for (int ride = 0; ride < 2; ride++) {
			Tap(buttons[(int)ButtonPanelWindow.BtnIndex.KillerPanther]);
			for (int f = 0; f < 2; f++) EngineHost.RunFrame(1f / 30f);	// the call's event, then the ride's controls
			Assert.True(ride_obj.IsRideMode());
			Assert.True(fgm.IsControl);
			Assert.Equal(0, UICamera.GetLockCount());			// the press's input lock let go by the call
			Assert.Equal(FieldControllerType.KillerPanther, FieldGUIManager.Controller.Type);
			Assert.True(buttons[(int)ButtonPanelWindow.BtnIndex.Landing].activeSelf);

			Tap(buttons[(int)ButtonPanelWindow.BtnIndex.Landing]);
			EngineHost.RunFrame(1f / 30f);		// the main loop reads the press as the pad's landing bit
			Assert.False(ride_obj.IsRideMode());
			Assert.Equal(FieldControllerType.Default, FieldGUIManager.Controller.Type);
			Assert.True(fgm.IsShowEnabled(FieldGUIManager.PredefinedIndex.Joypad));
			Assert.True(FieldGUIManager.GUIPad.enabled);
			Assert.True(buttons[(int)ButtonPanelWindow.BtnIndex.KillerPanther].activeSelf);
			float x = hero.GetPosition().x;
			Drag(origin, new Vector2(300f, 0f), () => hero.GetPosition().x > x + 1f);
		}
		System.Console.SetOut(was);
		Assert.DoesNotContain("Exception", log.ToString());

		RunEvent("_SET_RIDE_MODE 1");		// an event puts the party on the ride
		Assert.True(ride_obj.IsRideMode());
		Assert.Equal(FieldControllerType.KillerPanther, FieldGUIManager.Controller.Type);
		RunEvent("_SET_RIDE_MODE 0");
		Assert.False(ride_obj.IsRideMode());
		Assert.Equal(FieldControllerType.Default, FieldGUIManager.Controller.Type);
		EngineHost.Reset();
	}

	// job: the god bird: the bird button puts the party on the god bird (dq_main.DalrenorTest_DoBird) and calls it
	// (the field script's event 420); the field's controls taken up again are the bird's, and the map button's
	// map of the field is then the high one
	[Fact]
	public void GodBird_TheBirdButtonFliesTheControlsAreTheBirdsAndTheMapIsTheHighOne()
	{
		InputJobsTests.BootFieldWithPad(out Vector2 origin);
		try {
			Press(ButtonPanelWindow.BtnIndex.Shincho);
			Assert.True(worldview_2.IsBird_2());
			for (int i = 0; i < 2; i++) EngineHost.RunFrame(1f / 30f);
			Assert.Equal(FieldControllerType.GodBird, FieldGUIManager.Controller.Type);
			Assert.Equal(0, UICamera.GetLockCount());
			guidmap.InitGuidMapEach(mloop.GetMainScene());
			Assert.Equal(DQMAP.DQMAP_FIELD_TAKA, guidmap.GetDQMapMode);
		}
		finally {
			worldview_2.SetBird_2(false);
			guidmap.Init();
			EngineHost.Reset();
		}
	}

	// the god bird lands: its shadow pressed, the main loop asks whether to land there over the hidden field
	// GUI; yes: the party is off the bird, the controls are the walk's and the field GUI is back
	[Fact]
	public void GodBird_ItsShadowAsksToLandAndYesLandsTheParty()
	{
		InputJobsTests.BootFieldWithPad(out Vector2 origin);
		FieldGUIManager fgm = FieldGUIManager.Get();
		MessageWindowManager mgr = MessageWindowManager.Instance;
		var hide = typeof(FieldGUIManager).GetField("_hideRequestBits", Hidden);
		try {
			Press(ButtonPanelWindow.BtnIndex.Shincho);
			for (int i = 0; i < 2; i++) EngineHost.RunFrame(1f / 30f);
			Assert.Equal(FieldControllerType.GodBird, FieldGUIManager.Controller.Type);
			Press(ButtonPanelWindow.BtnIndex.ShinchoShadow);
			for (int i = 0; i < 10; i++) EngineHost.RunFrame(1f / 30f);
			Assert.True(ShinchoLandingMsgWindow.IsOpened());
			Assert.NotEqual(0, (int)hide.GetValue(fgm) & (1 << (int)FieldGUIManager.HideRequestPatturn.HideAll));
			Assert.True(worldview_2.IsBird_2());

			GameObject select2 = mgr.WindowControl.popUpWindowPrefabTag.positionList[0].GetChild(0).gameObject;
			select2.GetComponent<PrefabTag>().setInvokeList[0].SendMessage("OnClick");		// yes
			for (int i = 0; i < 3; i++) EngineHost.RunFrame(1f / 30f);
			Assert.False(worldview_2.IsBird_2());
			Assert.Equal(FieldControllerType.Default, FieldGUIManager.Controller.Type);
			Assert.Equal(0, (int)hide.GetValue(fgm) & (1 << (int)FieldGUIManager.HideRequestPatturn.HideAll));
		}
		finally {
			worldview_2.SetBird_2(false);
			MessageTextJobsTests.FreeMessageWindow(mgr);
		}
	}

	// job: help: the help button opens the help window (its prefab, loaded as a UI resource, under the
	// sub menus' root) showing its page's texts; it hides the field's GUI while open, a second press opens no
	// other, and the back key closes it and gives the field back
	[Fact]
	public void Help_TheHelpButtonOpensTheHelpWindowAndTheBackKeyClosesIt()
	{
		InputJobsTests.BootFieldWithPad(out Vector2 origin);
		var assets = new GameObject("assets");
		assets.SetActive(false);
		var prefab = new GameObject("Tutorial");
		prefab.transform.parent = assets.transform;
		var help = prefab.AddComponent<TutorialLetice>();
		help.windowControl = MenuJobsTests.Win<TutorialLeticeWindow>("helpWindow");
		UILabel[] page = help.windowControl.windowPrefab.GetComponent<PrefabTag>().textList;
		page[0].text = "64900";			// the page's labels hold the numbers of their messages
		page[1].text = "64901";
		help.closeBtn = MenuJobsTests.Win<FieldCloseButtonWindow>("helpClose");
		SubMenuPrefabs subs = TownJobsTests.SubMenu(prefab, "Tutorial", s => {
			s.tutorialRoot = new GameObject("UI Root");
			s.tutorialPrefabPath = "Tutorial";
		});

		Press(ButtonPanelWindow.BtnIndex.Help);
		TutorialLetice opened = TutorialLetice.Get();
		Assert.Same(subs.tutorialRoot.transform, opened.transform.parent);
		for (int i = 0; i < 10; i++) EngineHost.RunFrame(1f / 30f);
		Assert.True(TouchGameUtility.fieldMenuOpened);
		Assert.True(help.windowControl.IsCreateWindow);
		page = help.windowControl.windowPrefabTag.textList;	// the page shown: the shipped help texts
		Assert.Equal(new[] { "How to play", "Walk: slide the pad at the lower left." }, new[] { page[0].text, page[1].text });
		Press(ButtonPanelWindow.BtnIndex.Help);
		Assert.Single(subs.tutorialRoot.GetComponentsInChildren<TutorialLetice>());

		opened.OnClickPhysicalBackButton();
		for (int i = 0; i < 10; i++) EngineHost.RunFrame(1f / 30f);
		Assert.False(TouchGameUtility.fieldMenuOpened);
		Assert.Empty(subs.tutorialRoot.GetComponentsInChildren<TutorialLetice>());
		Assert.False(UICamera.IsBlockInput());		// input let go
		EngineHost.Reset();
	}

	// job: first-person view: the one-person button presses the eye button; the main loop's walk step takes
	// the press and turns the eye view on; seen on, the field's GUI shows its back button and takes the
	// back key, which presses the eye button again, and the next frame the view is the usual one
	[Fact]
	public void EyeView_TheOnePersonButtonTurnsTheEyeViewOnAndTheBackKeyTurnsItOff()
	{
		InputJobsTests.BootFieldWithPad(out Vector2 origin);
		FieldGUIManager fgm = FieldGUIManager.Get();
		var onePerson = typeof(FieldGUIManager).GetField("_isOnePersonMode", Hidden);
		dq_ctrl.MainViewMode = MAINVIEW.MAINVIEW_NORMAL;
		Press(ButtonPanelWindow.BtnIndex.OnePersonViewPoint);
		EngineHost.RunFrame(1f / 30f);
		EngineHost.RunFrame(1f / 30f);
		Assert.Equal(MAINVIEW.MAINVIEW_EYE, dq_ctrl.MainViewMode);
		Assert.True((bool)onePerson.GetValue(fgm));
		Assert.True(fgm._backButton.windowInstance.activeSelf);
		Assert.False(camctrl.unityControlEye);			// the press taken once

		fgm.OnClickPhysicalBackButton();
		EngineHost.RunFrame(1f / 30f);
		Assert.Equal(MAINVIEW.MAINVIEW_NORMAL, dq_ctrl.MainViewMode);
		Assert.False((bool)onePerson.GetValue(fgm));
		Assert.False(fgm._backButton.windowInstance.activeSelf);
		EngineHost.Reset();
	}

	// job: the hanging bridge: the town's model holds a bridge part whose "hasi" piece has the bones b1..b7;
	// the map load places it and sets the bridge up on it; the main loop's frames take the player standing on
	// a plank (fitted to its height), a step on it swings it, and off it the bridge comes to rest and lets go
	[Fact]
	public void Bridge_PlacedWithTheMapCarriesThePlayerSwingsAndComesToRest()
	{
		CoreTests.BootA1();
		Transform hasi = Node(Node(MapModel("e01"), "hb01"), "hasi");
		for (int i = 0; i < 7; i++) {
			Node(hasi, "b" + (i + 1)).localPosition = new Vector3(i * 1.6f, 0f, 0f);	// 160 apart in map units
		}
		SceneEventJobsTests.JumpByEvent("e01");
		dqCScene scene = mloop.GetMainScene();
		Assert.Equal(dq_mapinfo.SearchMapNo("e01"), dq_mapjump.GetMainMapNo());
		CCharacter2 chara = scene.GetControlChara();
		Transform b4 = scene.GetMap(scene.GetMainMapID()).GetPlaceParts("hb01").unityNode.Find("hasi").Find("b4");

		chara.SetPosition(new Vector3(400f, 5f, 0f));	// on the third plank, a little above it
		EngineHost.RunFrame(1f / 30f);
		Assert.Equal(Conversion.ToDQ8PosY(0.04155f), chara.GetPosition().y, 3);	// on the plank
		chara.SetPosition(new Vector3(420f, chara.GetPosition().y, 0f));		// a step along it
		EngineHost.RunFrame(1f / 30f);
		EngineHost.RunFrame(1f / 30f);
		Assert.NotEqual(0f, b4.localPosition.y);		// the plank moves under the feet

		chara.SetPosition(new Vector3(2000f, 0f, 0f));	// off the bridge
		for (int i = 0; i < 3000 && b4.localPosition != new Vector3(4.8f, 0f, 0f); i++) EngineHost.RunFrame(1f / 30f);
		Assert.Equal(new Vector3(4.8f, 0f, 0f), b4.localPosition);		// let go: back in place
		Assert.Equal(0f, chara.GetPosition().y);
		EngineHost.Reset();
	}

	// job: glitter (CKira, sparkles from the chara's hands; nothing in the first commit sets one up: driven
	// from the class): the glitter particles (a resource) hang under the chara, shown and emitting while
	// on, and hidden again when off and no particle lives
	[Fact]
	public void Glitter_OnTheCharaEmitsWhileOnAndHidesWhenOff()
	{
		CoreTests.BootA1();
		CCharacter2 chara = mloop.GetMainScene().GetControlChara();
		chara.unityCharacter = new GameObject("hero").AddComponent<UnityCharacter>();	// its model
		var prefab = new GameObject("GlitterParticleSystem");
		prefab.AddComponent<ParticleSystem>();
		EngineHost.AddResource("WeatherParticleSystems/GlitterParticleSystem", prefab);
		var kira = new CKira();
		kira.Setup(chara, null, BytePtr.Null, 0);
		Transform glitter = chara.unityCharacter.transform.Find("GlitterParticleSystem");
		Assert.False(glitter.gameObject.activeSelf);
		kira.On();
		kira.Step();
		kira.Draw();
		Assert.True(glitter.gameObject.activeSelf);
		Assert.True(glitter.GetComponent<ParticleSystem>().enableEmission);
		kira.Off();
		kira.Step();
		kira.Draw();
		Assert.False(glitter.gameObject.activeSelf);
		Assert.False(glitter.GetComponent<ParticleSystem>().enableEmission);
		EngineHost.Reset();
	}

	// job: sky and weather as a map brings them: the village m01 (map table flag rain) has a sky in its model,
	// which the frames turn by its angular velocity; the map load sets up its rain (its particles, a resource)
	// under the map root, which the main loop's frames draw in front of the active camera; a jump to a map
	// where it does not rain takes the rain away
	[Fact]
	public void SkyAndWeather_TheMapsSkyTurnsAndItsRainIsDrawnInFrontOfTheCamera()
	{
		CoreTests.BootA1();
		Transform model = MapModel("m01");
		Part<SkyRotator>(model.gameObject, "sky").angularVelocity = Quaternion.Euler(0f, 2f, 0f);
		EngineHost.AddResource("WeatherParticleSystems/Rain", Part<WeatherParticleSystem>(model.parent.gameObject, "Rain").gameObject);
		SceneEventJobsTests.JumpByEvent("m01");
		Transform root = App.unityMain.mapManager.mapRoot;
		Transform sky = root.GetComponentInChildren<SkyRotator>().transform;
		float turned = sky.localEulerAngles.y;
		for (int i = 0; i < 3; i++) EngineHost.RunFrame(1f / 30f);
		Assert.Equal(turned + 6f, sky.localEulerAngles.y, 3);
		WeatherParticleSystem rain = root.GetComponentsInChildren<WeatherParticleSystem>(true)[0];
		Assert.Same(root, rain.transform.parent);
		Assert.True(rain.gameObject.activeSelf);
		Assert.Same(App.cameraManager.GetActiveUnityCamera().transform, rain.complianceTarget);

		SceneEventJobsTests.JumpByEvent("e01");
		EngineHost.RunFrame(1f / 30f);
		Assert.Empty(root.GetComponentsInChildren<WeatherParticleSystem>(true));
		EngineHost.Reset();
	}

	static TexPatternAnime.PatternData EyePattern(Texture2D eyes, int sx, int wait)
	{
		return new TexPatternAnime.PatternData { srcTex = eyes, srcTexName = "eyes", dstTexName = "face", sx = sx, sw = 16, sh = 8, dx = 20, dy = 20, dw = 16, dh = 8, wait = wait };
	}

	// job: texture animation (TexPatternAnime, a model's pattern animation; nothing in the first commit
	// builds one: no pattern data reader, CHRINFO_TPA.tpa never set: driven from the class): a blink of two
	// patterns, open for 3 steps then shut, bound to the model's face texture, which then shows the
	// animation's own render texture; it asks to be drawn again only when a pattern's wait is over, and
	// unbound the face shows its own texture again
	[Fact]
	public void TexAnime_ABlinkBoundToTheFaceAsksForADrawWhenItsPatternsWaitIsOver()
	{
		CoreTests.BootA1();
		var face = new Texture2D { name = "face", width = 64, height = 64 };
		var eyes = new Texture2D { name = "eyes", width = 32, height = 32 };
		var model = new GameObject("model").AddComponent<MeshRenderer>();
		model.material.SetTexture("_MainTex", face);
		var blink = new TexPatternAnime.AnimeData { crc = TpaBuilder.GetCRC("blink") };
		blink.Regist(new System.Collections.Generic.List<TexPatternAnime.PatternData> { EyePattern(eyes, 0, 3), EyePattern(eyes, 16, 1) });
		var tpa = new TexPatternAnime();
		tpa.RegistAnimData(new System.Collections.Generic.List<TexPatternAnime.AnimeData> { blink });
		tpa.Bind(new Renderer[] { model });
		DstObjManager.DstObj dst = App.tpaBuilder.dst_obj_mgr.Get(TpaBuilder.GetCRC("face"), model);
		Assert.Same(dst.renderTex, model.material.GetTexture("_MainTex"));
		Assert.Equal(2, dst.refCount);

		tpa.Enable("blink");
		Assert.True(tpa.Check(0));
		tpa.Draw();				// the open eyes
		Assert.True(dst.renderTex.IsCreated());
		Assert.False(tpa.need_draw);
		tpa.Step(1f);
		tpa.Step(1f);
		Assert.False(tpa.need_draw);
		tpa.Step(1f);
		Assert.True(tpa.need_draw);	// the shut eyes are due
		tpa.Draw();
		tpa.Disable("blink");
		Assert.False(tpa.Check(0));
		tpa.Unbind();
		Assert.Same(face, model.material.GetTexture("_MainTex"));

		// an animation without patterns (Bind lets it by with a warning) steps and unbinds as nothing
		var bare = new TexPatternAnime();
		bare.RegistAnimData(new System.Collections.Generic.List<TexPatternAnime.AnimeData> { new TexPatternAnime.AnimeData() });
		bare.Step(1f);
		bare.Unbind();
		EngineHost.Reset();
	}

	// job: the dark castle's shifting floors (map X05I02, row 435 of the map table): an event's map jump into it starts them,
	// the first two floors shown; each frame the main loop checks where the player is against the boxes of its light map
	// (function points of map/x05/x05i02_lgt.map on the way from the map's start along +x: lft_0, rst_1, rht_0, side by side):
	// walked from the left box through the reset box out past the right one, the floors move on by one (the floor left
	// behind hidden, the next one built and shown); walked back the other way, they move back by one
	[Fact]
	public void DarkCastle_WalkingThroughItsBoxesMovesTheFloorsOnAndBack()
	{
		VirtualPadDir8 pad = InputJobsTests.BootFieldWithPad(out Vector2 origin);
		dqCScene scene = mloop.GetMainScene();
		EngineHost.AddAssetBundle(System.IO.Path.Combine(Application.streamingAssetsPath, "map/x05/x05kairou_res.unity3d"), new GameObject("x05kairou_res"));
		try {
			Assert.Equal(MapNo.X05I02, dq_mapinfo.SearchMapNo("x05i02"));
			SceneEventJobsTests.JumpByEvent("x05i02", true);
			Assert.Equal(MapNo.X05I02, dq_mapjump.GetMainMapNo());
			int[] floor = new int[3];
			for (int i = 0; i < 3; i++) floor[i] = scene.GetMapID("x05i0" + (i + 2));
			Assert.True(scene.IsActive(SCNID.MAP, floor[0]));
			Assert.True(scene.IsActive(SCNID.MAP, floor[1]));
			Assert.False(scene.IsActive(SCNID.MAP, floor[2]));
			CCharacter2 chr = scene.GetControlChara();
			var sd = new CSuspendData();
			for (int i = 0; i < 1000 && chr.GetPosition().x < 160f; i++) Step(chr, pad, new Vector2(1f, 0f), out _);
			Assert.False(scene.IsActive(SCNID.MAP, floor[0]));
			Assert.True(scene.IsActive(SCNID.MAP, floor[1]));
			Assert.True(scene.IsActive(SCNID.MAP, floor[2]));
			x05map.WriteSuspendData(sd);
			Assert.Equal(1, sd.x05_chara_prog);

			for (int i = 0; i < 1000 && chr.GetPosition().x > 120f; i++) Step(chr, pad, new Vector2(-1f, 0f), out _);
			Assert.True(scene.IsActive(SCNID.MAP, floor[0]));
			Assert.True(scene.IsActive(SCNID.MAP, floor[1]));
			Assert.False(scene.IsActive(SCNID.MAP, floor[2]));
			x05map.WriteSuspendData(sd);
			Assert.Equal(0, sd.x05_chara_prog);
		}
		finally {
			x05map.EndAnkokuMajyoFunc(scene, 0);
			EngineHost.Reset();
		}
	}
}
