// Tests of the title's jobs as the program runs them: the boot into the TITLE loop, the title scene's
// objects (TitleNGUI with TitleGUIManager and TitlePrefabs) and the iTitleUI prefab with its windows,
// built as the scene and prefabs would hold them; then dq_title runs the title through to the main loop.
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace GameTests;

using Assert = Xunit.Assert;

public class TitleJobsTests : IDisposable
{
	const string TITLE_UI = "NGUI/Field/Title/iTitleUI";
	readonly string oldPath;
	readonly string dir;
	static GameObject assets;
	StringWriter log = new StringWriter();

	public TitleJobsTests()
	{
		oldPath = Environment.GetEnvironmentVariable("GAME_PERSISTENT_PATH");
		dir = Path.Combine(Path.GetTempPath(), "title-jobs-" + Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("GAME_PERSISTENT_PATH", dir);
	}

	public void Dispose()
	{
		mloop.GetMainScene().ResetFade();		// the title leaves the screen faded out
		MessageTextJobsTests.FreeMessageWindow(msgWin);
		Environment.SetEnvironmentVariable("GAME_PERSISTENT_PATH", oldPath);
		if (Directory.Exists(dir)) Directory.Delete(dir, true);
	}

	// a prefab's parts: every list of the tag gets n parts (child tags one level down)
	internal static void Fill(Component tag, int n, int depth)
	{
		foreach (FieldInfo f in tag.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
			Type et = f.FieldType.GetElementType();
			if (et == null || !(typeof(Component).IsAssignableFrom(et) || et == typeof(GameObject))) continue;
			if (et == typeof(PrefabChildTag) && depth == 0) continue;
			if (et == typeof(ListItemTag) || et == typeof(UIAreaItemPanelRadioButton) || et == typeof(NGUICircularListManager) || et == typeof(ColorSetGroup)) continue;
			int len = et == typeof(PrefabChildTag) ? (depth > 1 ? Math.Min(n, 8) : 1) : et == typeof(TweenPlayBase) ? Math.Min(n, 8) : n;
			Array a = Array.CreateInstance(et, len);
			for (int i = 0; i < len; i++) {
				var go = new GameObject(f.Name + i);
				go.transform.parent = tag.transform;
				object v;
				if (et == typeof(GameObject)) v = go;
				else if (et == typeof(Transform)) v = go.transform;
				else if (et == typeof(UITweener)) {
					v = Tween<TweenSprite>(go);
					Tween<TweenColor>(go);
					go.AddComponent<UISprite>();
				}
				else if (et == typeof(TweenPlayBase)) {
					var d = go.AddComponent<TweenDelayPlay>();
					d.delayPlayTweenList = new TweenDelayPlay.TweenList[8];
					for (int k = 0; k < 8; k++) {
						var t = new GameObject("delay" + k);
						t.transform.parent = go.transform;
						d.delayPlayTweenList[k] = new TweenDelayPlay.TweenList { tween = Tween<TweenColor>(t) };
					}
					v = d;
				}
				else if (et == typeof(PrefabChildTag)) {
					var c = go.AddComponent<PrefabChildTag>();
					Fill(c, 8, depth - 1);
					v = c;
				}
				else {
					v = go.AddComponent(et);
					if (et == typeof(UIButtonInvoke)) go.AddComponent<BoxCollider>();
				}
				a.SetValue(v, i);
			}
			f.SetValue(tag, a);
		}
	}

	static T Part<T>(GameObject parent, string name) where T : Component
	{
		var go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go.AddComponent<T>();
	}

	// a part of a prefab: its lists of n, and kids parts under it (each with grandKids of its own)
	static PrefabChildTag Child(Component parent, int n, int kids = 0, int grandKids = 0)
	{
		var c = Part<PrefabChildTag>(parent.gameObject, "child");
		Fill(c, n, 0);
		c.prefabChildList = new PrefabChildTag[kids];
		for (int i = 0; i < kids; i++) c.prefabChildList[i] = Child(c, n, grandKids);
		return c;
	}

	static ButtonInvokeInf Inf(MonoBehaviour target, string method) { return new ButtonInvokeInf(target, method, 0f); }

	static T Tween<T>(GameObject go) where T : UITweener
	{
		T tw = go.AddComponent<T>();
		tw.duration = 0.1f;
		tw.enabled = false;
		return tw;
	}

	// a window of the title prefab and its own prefab (kept in the asset holder, so it does not run)
	static T Window<T>(GameObject ui, int n, string name = null, int depth = 2) where T : GUIDelayWindow
	{
		var prefab = new GameObject(name ?? typeof(T).Name + "_prefab");
		prefab.transform.parent = assets.transform;
		Fill(prefab.AddComponent<PrefabTag>(), n, depth);
		var win = new GameObject(typeof(T).Name);
		win.transform.parent = ui.transform;
		T w = win.AddComponent<T>();
		w.windowPrefab = prefab;
		return w;
	}

	// what the iTitleUI prefab holds: the screen and its windows
	static GameObject TitlePrefab()
	{
		var ui = new GameObject("iTitleUI");
		ui.transform.parent = assets.transform;
		ui.AddComponent<UIPanel>();
		var t = ui.AddComponent<iTitleUI>();
		t.mTopMenu = Window<iTitleTopWindow>(ui, 8);
		UIButtonInvoke[] top = t.mTopMenu.windowPrefab.GetComponent<PrefabTag>().prefabChildList[0].setInvokeList;
		Part<UISprite>(top[3].gameObject, "Sprite (_sound)");
		Part<UISprite>(top[4].gameObject, "Sprite (_crown)");
		t.mTopMenu.invokeInf = new[] { new ButtonInvokeInf(t.mTopMenu, "PressStartBtn", 0f) };	// the tap-to-start button
		t.mCloseBtn = Window<iCloseBtnWindow>(ui, 4);
		t.mCloseBtn.invokeInf = new[] { Inf(t.mCloseBtn, "PressCloseBtn") };
		t.mBackBtn = Window<iBackBtnWindow>(ui, 4);
		t.mAdvWindow = Window<iTitleWritingOfAdventureWindow>(ui, 27, "WritingOfAdventure");
		Part<UISprite>(t.mAdvWindow.windowPrefab, "_arrowBig");
		t.mAdvWindow.invokeInf = new[] { Inf(t.mAdvWindow, "Press01Btn"), Inf(t.mAdvWindow, "Press02Btn"), Inf(t.mAdvWindow, "Press03Btn"),
			Inf(t.mAdvWindow, "PressCreateAdventureBtn"), Inf(t.mAdvWindow, "PressDeleteAdventureBtn") };
		t.mNameInputWindow = Window<iNameInputWindow>(ui, 4);
		t.mNameInputWindow.windowPrefab.GetComponent<PrefabTag>().otherGameObjectList[0].AddComponent<UIInput>();
		t.mVolumeSettingsWindow = Window<VolumeSettingsWindow>(ui, 8);
		t.mCommunicationWindow = Window<CommunicationWindow>(ui, 4, null, 0);
		PrefabTag comm = t.mCommunicationWindow.windowPrefab.GetComponent<PrefabTag>();	// the code, code input, common (twelve texts) and data windows
		comm.prefabChildList = new[] { Child(comm, 13, 1, 2), Child(comm, 13), Child(comm, 13), Child(comm, 13, 1) };
		Part<NGUICircularListManager>(comm.prefabChildList[3].gameObject, "list");
		t.mDaltalorLogoWindow = Window<iDaltalorLogoWindow>(ui, 4);
		t.mLicenseWindow = Window<iLicenseWindow>(ui, 4);
		t.mAlphabetInputWindow = Window<AlphabetInputWindow>(ui, 4);
		t.mAlphabetInputWindow.windowPrefab.GetComponent<PrefabTag>().otherGameObjectList[0].AddComponent<UIInput>();	// the keyboard's input field
		return ui;
	}

	// what the TitleNGUI scene holds once it is loaded
	static void TitleScene()
	{
		var scene = new GameObject("TitleNGUI");
		scene.SetActive(false);
		scene.AddComponent<TitleNGUI>();
		scene.AddComponent<TitleGUIManager>();
		var prefabs = scene.AddComponent<TitlePrefabs>();
		prefabs.titleUIPath = TITLE_UI;
		prefabs.titleRoot = new GameObject("UIRoot");
		prefabs.titleRoot.transform.parent = scene.transform;
		new GameObject("MessageWindowRoot").transform.parent = prefabs.titleRoot.transform;	// where the message window goes
		scene.SetActive(true);
	}

	static eTitleUIStatus Status()
	{
		iTitleUI ui = StateFlowBaseTemplate<iTitleUI, eTitleUIStatus>.Get();
		return ui == null ? eTitleUIStatus.None : (eTitleUIStatus)typeof(StateFlowBaseTemplate<iTitleUI, eTitleUIStatus>)
			.GetField("currentStatus", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(ui);
	}

	static iTitleUI UI() { return StateFlowBaseTemplate<iTitleUI, eTitleUIStatus>.Get(); }

	static void Tap(GUIDelayWindow win, int button)
	{
		win.windowPrefabTag.setInvokeList[button].SendMessage("OnClick");
	}

	void Frames(int n, Func<bool> until = null) { Frames(log, n, until); }

	static void Frames(StringWriter log, int n, Func<bool> until = null)
	{
		TextWriter old = Console.Out;
		Console.SetOut(log);
		try {
			for (int i = 0; i < n && (until == null || !until()); i++) EngineHost.RunFrame(1f / 30f);
		} finally {
			Console.SetOut(old);
		}
	}

	MessageWindowManager msgWin;
	bool noMovieBundle;

	// the boot scene (as CoreTests.Boot builds it) started into TITLE with the system scene's message window
	void BootTitle()
	{
		typeof(NGUIResource).GetProperty("Instance").SetValue(null, null);	// the UI loader starts empty, as in a fresh run
		msgWin = MessageTextJobsTests.MakeMessageWindow();
		var sys = new GameObject("AppSystemData");
		sys.AddComponent<AppSystemData>().systemPrefabs = new GameObject[0];
		var appObj = new GameObject("App");
		appObj.SetActive(false);
		new GameObject("AppCameraManager").transform.parent = appObj.transform;
		appObj.transform.GetChild(0).gameObject.AddComponent<AppCameraManager>();
		App app = appObj.AddComponent<App>();
		app.bootLoop = DQLOOP.TITLE;
		app.appSystemData = sys;
		new GameObject("main").AddComponent<main>();
		appObj.SetActive(true);
	}

	// what the title's resources and bundles hold: the iTitleUI prefab, the movie bundle's prefab (the movie texture on a quad)
	static void TitleAssets(bool noMovieBundle)
	{
		assets = new GameObject("assets");
		assets.SetActive(false);
		GameObject.DontDestroyOnLoad(assets);
		GameObject ui = TitlePrefab();
		EngineHost.AddResource(TITLE_UI, ui);		// as the message window's load leaves the loader (Resources) on a fresh boot
		EngineHost.AddAssetBundle(Path.Combine(Application.streamingAssetsPath, TITLE_UI + ".unity3d"), ui);	// as the game loads it
		var movie = new GameObject("MoviePrefab");
		movie.transform.parent = assets.transform;
		movie.AddComponent<MeshRenderer>();
		movie.AddComponent<MMT.MobileMovieTexture>();
		if (!noMovieBundle) EngineHost.AddAssetBundle(Path.Combine(Application.streamingAssetsPath, "mv/MoviePrefab.unity3d"), movie);
	}

	// runs the title from the boot: waits out the BGM's start (it counts on the wall clock:
	// dqCScene.PlayBGMWaitStep), taps to start, picks the top menu's button, and then lets the
	// screen's step act on each status until the loop is in MAIN and its init is over
	void RunTitle(int topButton, Action<eTitleUIStatus> step, Func<bool> until = null)
	{
		BootTitle();
		Title(log, topButton, step, until, noMovieBundle);
	}

	// the title once the game has asked for it: its assets; once the title's GUI scene is loaded, its objects are put in;
	// then the title runs as RunTitle says
	internal static void Title(StringWriter log, int topButton, Action<eTitleUIStatus> step, Func<bool> until = null, bool noMovieBundle = false)
	{
		TitleAssets(noMovieBundle);
		Frames(log, 120, () => EngineHost.LoadedAdditiveLevel == "TitleNGUI");
		TitleScene();
		bool waited = false;
		Frames(log, 1200, () => {
			if (until != null ? until() : mloop.GetNowLoopNo() == DQLOOP.MAIN) return true;
			eTitleUIStatus st = Status();
			if (st == eTitleUIStatus.InitTitle && !waited) { waited = true; System.Threading.Thread.Sleep(300); }
			if (st == eTitleUIStatus.UpdateTitle) Tap(UI().mTopMenu, 0);
			if (st == eTitleUIStatus.UpdateTopMenu && topButton >= 0) UI().mTopMenu.windowPrefabTag.prefabChildList[0].setInvokeList[topButton].SendMessage("OnClick");
			if (st != eTitleUIStatus.None) step(st);
			return false;
		});
		Assert.DoesNotContain("Exception", log.ToString());
		if (until != null) return;
		Frames(log, 30);		// the main loop's init
		Assert.DoesNotContain("Exception", log.ToString());
		Assert.Equal(DQLOOP.MAIN, mloop.GetNowLoopNo());
	}

	// a slot's button once the book window is open and still
	internal static void PickBook(int button)
	{
		iTitleWritingOfAdventureWindow adv = UI().mAdvWindow;
		if (adv.IsOpen && !adv.IsMove && adv.PressBtn == eAdventurePressBtn.None) Tap(adv, button);
	}

	static void SaveSlot(eSaveCommonProcess slot, int money, string map)
	{
		var data = new CDqSaveData();
		data.UserData.Money = money;
		data.SaveMapNo = dq_mapinfo.SearchMapNo(map);
		Assert.True(data.Save(slot, null));
	}

	// job: the title top menu (dq_title.DqTitleLoop → TitleGUIManager.OpenTitle → iTitleUI): logos,
	// attract movie, tap to start, "continue the adventure", the second book picked; the title ends
	// with LOAD and dq_title starts the main loop at the book's save place
	[Fact]
	public void TopMenu_ContinueFromASlotEntersTheMainLoopAtItsSavePlace()
	{
		SaveDataAccessor.create();
		SaveSlot(eSaveCommonProcess.Slot02, 321, "a_1");
		RunTitle(1, st => { if (st == eTitleUIStatus.UpdateAdventure) PickBook(1); });
		Assert.Equal(321, dq_main.SaveData.UserData.Money);
		Assert.Equal(dq_mapinfo.SearchMapNo("a_1"), dq_mapjump.GetMainMapNo());
	}

	// a message box waiting for its answer gets a tap: the window for a click box, yes (or no) for a choice
	int openFrames;
	string lastText;
	void Answer(bool yes = true)
	{
		MessageWindow w = msgWin.WindowControl;
		string text = MessageWindowManager.IsOpened() ? w.GetLabelText() : null;
		openFrames = text != null && text == lastText ? openFrames + 1 : 0;
		lastText = text;
		if (openFrames != 5) return;		// one tap a box, once it is up
		if (w.WindowStyle == MessageWindow.Style.MessageClick) w.windowPrefabTag.setInvokeList[0].SendMessage("OnClick");
		if (w.WindowStyle != MessageWindow.Style.MessageWithSelect2) return;
		GameObject select2 = w.popUpWindowPrefabTag.positionList[0].GetChild(0).gameObject;
		if (select2.activeInHierarchy) select2.GetComponent<PrefabTag>().setInvokeList[yes ? 0 : 1].SendMessage("OnClick");
	}

	// job: a new game with a name: "continue", "new adventure", the name typed and decided and
	// confirmed, an empty book picked, SaveCommonProcess.StartSave writes it; the title ends with
	// CREATE and dq_title starts the main loop at the opening map e01
	[Fact]
	public void TopMenu_NewGameNamedAndSavedToAnEmptyBookEntersTheOpening()
	{
		int picks = 0, typing = 0;
		bool refused = false;
		RunTitle(1, st => {
			if (st != eTitleUIStatus.UpdateAdventure) return;
			Answer();
			refused |= lastText == "That name can't be used.";
			iNameInputWindow name = UI().mNameInputWindow;
			typing = name.IsOpen && !name.IsMove && UI().mCloseBtn.IsOpen ? typing + 1 : 0;
			if (typing == 45) {		// typed in a second and a half, the message window has gone: a blank name first
				name.windowPrefabTag.otherGameObjectList[0].GetComponent<UIInput>().text = refused ? "Hero" : " ";
				Tap(name, 0);
			}
			iTitleWritingOfAdventureWindow adv = UI().mAdvWindow;
			if (adv.IsOpen && !adv.IsMove && adv.PressBtn == eAdventurePressBtn.None) Tap(adv, picks++ == 0 ? 3 : 0);
		});
		Assert.True(refused);
		Assert.Equal(dq_mapinfo.SearchMapNo("e01"), dq_mapjump.GetMainMapNo());
		Assert.Equal("Hero", dq_main.SaveData.UserData.PlayerName);
		var book = new CDqSaveData();
		Assert.True(book.Load(eSaveCommonProcess.Slot01));
		Assert.Equal("Hero", book.UserData.PlayerName);
	}

	// job: resume the suspend save: the top menu's "resume" (shown as the suspend file exists), yes to
	// the question; the title ends with LOAD and dq_title starts the main loop at the suspend's map
	[Fact]
	public void TopMenu_ResumeTheSuspendSaveEntersTheMainLoopWhereItStopped()
	{
		SaveDataAccessor.create();
		var data = new CDqSaveData();
		data.UserData.Money = 77;
		data.SuspendData.SuspendFlag = true;
		data.SuspendData.MapName = "a_1";
		data.SuspendData.KillerPanther = true;		// suspended on the ride
		data.SuspendData.CharacterPosition = new Vector3(3, 0, -5);
		data.SuspendData.CharacterRotationY = 90;
		Assert.True(data.Save(eSaveCommonProcess.SuspendSlot, null));
		RunTitle(0, st => { if (st == eTitleUIStatus.UpdateAdventure) Answer(); });
		Assert.Equal(77, dq_main.SaveData.UserData.Money);
		Assert.True(dq_main.SaveData.SuspendData.SuspendFlag);
		Assert.Equal(dq_mapinfo.SearchMapNo("a_1"), dq_mapjump.GetMainMapNo());
		Assert.True(ride_obj.IsRideMode());
		Assert.Equal(new Vector3(3, 0, -5), mloop.GetMainScene().GetControlChara().GetPosition());
		Assert.Equal(90, mloop.GetMainScene().GetControlChara().GetRotation().y);
		ride_obj.DeleteRideObj(null);
	}

	// job: resume a suspend made in a building: the main loop enters the building again, the party where it stopped
	// inside, and leaving puts it at the door it went in by
	[Fact]
	public void TopMenu_ResumeASuspendInABuildingEntersItAgain()
	{
		SaveDataAccessor.create();
		var data = new CDqSaveData();
		data.SuspendData.SuspendFlag = true;
		data.SuspendData.MapName = "a_1";
		data.SuspendData.InteriorNowMapName = "m01";
		data.SuspendData.CharacterPosition = new Vector3(1, 0, 2);			// inside (the save swaps the places)
		data.SuspendData.InteriorCharacterPosition = new Vector3(7, 0, 8);	// at the door
		Assert.True(data.Save(eSaveCommonProcess.SuspendSlot, null));
		RunTitle(0, st => { if (st == eTitleUIStatus.UpdateAdventure) Answer(); });
		CCharacter2 chr = mloop.GetMainScene().GetControlChara();
		Assert.Equal("m01", dq_mapjump.NowInterior);
		Assert.Equal(new Vector3(1, 0, 2), chr.GetPosition());
		dq_mapjump.ExitInterior(mloop.GetMainScene(), false);
		Assert.Equal(new Vector3(7, 0, 8), chr.GetPosition());
	}

	// job: delete a book: "continue", the delete button, the second book picked, yes to the question;
	// the book is erased and the title is back at its top menu
	[Fact]
	public void TopMenu_DeleteABookErasesItAndReturnsToTheTopMenu()
	{
		SaveDataAccessor.create();
		SaveSlot(eSaveCommonProcess.Slot01, 10, "a_1");
		SaveSlot(eSaveCommonProcess.Slot02, 20, "a_1");
		int picks = 0;
		bool gone = false;
		RunTitle(1, st => {
			if (st != eTitleUIStatus.UpdateAdventure) return;
			Answer();
			iTitleWritingOfAdventureWindow adv = UI().mAdvWindow;
			if (adv.IsOpen && !adv.IsMove && adv.PressBtn == eAdventurePressBtn.None && picks < 2) Tap(adv, picks++ == 0 ? 4 : 1);
			gone |= !SaveDataAccessor.ForNormal.exist(eSaveCommonProcess.Slot02);
		}, () => gone && Status() == eTitleUIStatus.UpdateTopMenu);
		Assert.Equal(eTitleUIStatus.UpdateTopMenu, Status());
		Assert.False(SaveDataAccessor.ForNormal.exist(eSaveCommonProcess.Slot02));
		Assert.True(SaveDataAccessor.ForNormal.exist(eSaveCommonProcess.Slot01));
	}

	// job: the licence page, the portal link and the notice page from the top menu: the licence
	// window opens and its close button brings the menu back; the portal app is not on the device, so
	// its store page is opened; the notice page is opened by its address
	[Fact]
	public void TopMenu_LicencePagePortalAndNoticeEachReturnToTheMenu()
	{
		var buttons = new System.Collections.Generic.Queue<int>(new[] { 5, 6, 7 });
		bool licence = false;
		RunTitle(-1, st => {
			if (st == eTitleUIStatus.UpdateTopMenu && buttons.Count > 0) UI().mTopMenu.windowPrefabTag.prefabChildList[0].setInvokeList[buttons.Dequeue()].SendMessage("OnClick");
			if (st == eTitleUIStatus.UpdateLicense && UI().mLicenseWindow.IsOpen && !UI().mCloseBtn.IsMove) {
				licence = true;
				Tap(UI().mCloseBtn, 0);
			}
		}, () => buttons.Count == 0 && Status() == eTitleUIStatus.UpdateTopMenu);
		Assert.True(licence);
		Assert.False(UI().mLicenseWindow.IsOpen);
		Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=", log.ToString());
		Assert.Contains("OpenURL http://www.publisher.example/dqsp/dq8/attention", log.ToString());
	}

	// a book saved at map 8 before anything else was done (no suspend) starts the opening instead
	[Fact]
	public void TopMenu_ContinueABookOfTheGameStartBeginsTheOpening()
	{
		SaveDataAccessor.create();
		var data = new CDqSaveData();
		data.UserData.Money = 5;
		data.SaveMapNo = 8;
		Assert.True(data.Save(eSaveCommonProcess.Slot01, null));
		RunTitle(1, st => { if (st == eTitleUIStatus.UpdateAdventure) PickBook(0); });
		Assert.Equal(5, dq_main.SaveData.UserData.Money);
		Assert.Equal(dq_mapinfo.SearchMapNo("e01"), dq_mapjump.GetMainMapNo());
	}

	// job: the attract movie plays its length (the placeholder mv/TAKA_N.ogv: a second) and the title opens
	// after it; with no movie bundle it never loads, and a tap on skip goes on to the title all the same
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void AttractMovie_PlaysItsLengthOrIsSkippedBeforeItLoads(bool noBundle)
	{
		noMovieBundle = noBundle;
		int movieFrames = 0;
		RunTitle(-1, st => {
			if (st != eTitleUIStatus.UpdateMovie) return;
			movieFrames++;
			if (noBundle) UI().mDaltalorLogoWindow.windowPrefabTag.setInvokeList[0].SendMessage("OnClick");
		}, () => Status() == eTitleUIStatus.UpdateTopMenu);
		Assert.InRange(movieFrames, noBundle ? 1 : 28, noBundle ? 3 : 32);
	}

	static string Comment() { return UI().mCommunicationWindow.GetTagCommonWindow().textList[0].text; }

	// job: a broken book at the title's start: it is erased, the communication window says so until its
	// OK, and the title goes on to its top menu
	[Fact]
	public void TitleStart_ABrokenBookIsErasedAndTheTitleSaysSo()
	{
		SaveDataAccessor.create();
		SaveSlot(eSaveCommonProcess.Slot01, 10, "a_1");
		string file = StorageAccessor.getBinaryFilenameFromSlot(eSaveCommonProcess.Slot01);
		byte[] bytes = File.ReadAllBytes(file);
		bytes[bytes.Length - 1] ^= 0xff;
		File.WriteAllBytes(file, bytes);
		string said = null;
		RunTitle(-1, st => {
			if (st != eTitleUIStatus.UpdateMsgSaveDataBroken) return;
			said = Comment();
			UI().mCommunicationWindow.GetTagCommonWindow().setInvokeList[(int)CommunicationWindow.eCommonListIndex.Invoke_BtnOK].SendMessage("OnClick");
		}, () => Status() == eTitleUIStatus.UpdateTopMenu);
		Assert.Equal("Adventure book 1 was damaged, so it has been erased.", said);
		Assert.False(SaveDataAccessor.ForNormal.exist(eSaveCommonProcess.Slot01));
	}

	// job: the communication screen from the top menu asks what to do; its input button asks for the code, and a code
	// typed on the keyboard and decided is sent to the campaign server, which the device does not reach: the connection
	// error, until its OK
	[Fact]
	public void TopMenu_CommunicationAsksWhatToDoThenACodeMeetsTheConnectionError()
	{
		// the device lets the game see its accounts
		RunTitle(4, st => EngineHost.SetJavaAnswer("IsPermissionGrantedGetAccounts", true), () => Status() == eTitleUIStatus.UpdateCommunication);
		Frames(5);
		Assert.Equal("What would you like to do?", Comment());

		CommunicationWindow comm = UI().mCommunicationWindow;
		comm.GetTagCommonWindow().setInvokeList[(int)CommunicationWindow.eCommonListIndex.Invoke_BtnTopInput].SendMessage("OnClick");
		Frames(5);
		Assert.Equal("Please enter your code.", comm.GetTagCodeInputWindow().textList[(int)CommunicationWindow.eCodeInputListIndex.Text_Message].text);
		UI().mAlphabetInputWindow.windowPrefabTag.otherGameObjectList[0].GetComponent<UIInput>().text = "ABCD1234EFGH5678";
		Frames(2);
		comm.GetTagCodeInputWindow().setInvokeList[(int)CommunicationWindow.eCodeInputListIndex.Invoke_BtnDecide].SendMessage("OnClick");
		Frames(3);
		Assert.Equal("Could not connect to the server.", Comment());
	}

	// with an automatic record kept, "continue" first asks whether to give it up; yes goes on to the books
	[Fact]
	public void TopMenu_ContinueWithAnAutoRecordAsksFirstThenLoadsTheBook()
	{
		SaveDataAccessor.create();
		SaveSlot(eSaveCommonProcess.AutoSlot, 1, "a_1");
		SaveSlot(eSaveCommonProcess.Slot03, 33, "a_1");
		bool asked = false;
		RunTitle(1, st => {
			if (st == eTitleUIStatus.AutoSavedataEraseConfirm) { asked = true; Answer(); }
			if (st == eTitleUIStatus.UpdateAdventure) PickBook(2);
		});
		Assert.True(asked);
		Assert.Equal(33, dq_main.SaveData.UserData.Money);
	}
}
