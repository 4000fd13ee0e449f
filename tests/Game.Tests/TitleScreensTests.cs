// Tests of the title part's screens and displays: the battery and clock windows, the staff roll's
// data, the save reminder, the ending (movie, staff roll, ending save).
using System;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace GameTests;

using Assert = Xunit.Assert;

public class TitleScreensTests
{
	public class RecTween : UITweener
	{
		public float last = -1f;
		protected override void OnUpdate(float factor, bool isFinished) { last = factor; }
	}

	// a window as its prefab holds it: a PrefabTag with the tweens (and labels) the code indexes
	static T MakeWindow<T>(int tweens, int labels) where T : GUIDelayWindow
	{
		var prefab = new GameObject(typeof(T).Name + "_prefab");
		var tag = prefab.AddComponent<PrefabTag>();
		tag.tweenList = new UITweener[tweens];
		for (int i = 0; i < tweens; i++) {
			var tw = new GameObject("tw" + i).AddComponent<RecTween>();
			tw.transform.parent = prefab.transform;
			tw.duration = 0.05f;
			tw.enabled = false;
			tag.tweenList[i] = tw;
		}
		tag.textList = new UILabel[labels];
		for (int i = 0; i < labels; i++) {
			tag.textList[i] = new GameObject("label" + i).AddComponent<UILabel>();
			tag.textList[i].transform.parent = prefab.transform;
		}
		var panel = new GameObject("panel").AddComponent<UIPanel>();
		var win = new GameObject(typeof(T).Name).AddComponent<T>();
		win.transform.parent = panel.transform;
		win.windowPrefab = prefab;
		return win;
	}

	static RecTween Tw(GUIDelayWindow win, int i) { return (RecTween)win.windowPrefabTag.tweenList[i]; }

	// job: the battery display (CommonBattery): created hidden with the device's level drawn as bars
	[Fact]
	public void Battery_DrawsTheLevelOnCreateAndRedrawsOnlyAfterAHide()
	{
		EngineHost.Reset();
		var win = MakeWindow<CommonBattery>(9, 0);
		EngineHost.RunFrame(0.016f);
		win.CreateStart();
		// the stand-in device: full and discharging, so five bars shown, no charge mark, not red
		for (int i = 1; i <= 5; i++) Assert.Equal(0f, Tw(win, i).last);
		Assert.Equal(0f, Tw(win, 7).last);
		Assert.Equal(0f, Tw(win, 0).last);
		Assert.Equal(1f, Tw(win, 6).last);			// hidden at once: the move tween played forward

		// shown again after a snap hide: the old info is kept, nothing redraws
		Tw(win, 1).last = -1f;
		win.EnableImmediate(true);
		Assert.Equal(0f, Tw(win, 6).last);
		Assert.Equal(-1f, Tw(win, 1).last);
		// a hide through Enable forgets it, so showing redraws
		win.Enable(false);
		win.Enable(true);
		Assert.Equal(0f, Tw(win, 1).last);
		EngineHost.Reset();
	}

	// job: the clock display (CommonCurrentTime): the label shows the device time as HH:mm
	[Fact]
	public void Clock_WritesTheTimeOnCreateAndKeepsItWhileShown()
	{
		EngineHost.Reset();
		var win = MakeWindow<CommonCurrentTime>(1, 1);
		EngineHost.RunFrame(0.016f);
		win.CreateStart();
		UILabel label = win.windowPrefabTag.textList[0];
		Assert.Equal(DateTime.Now.ToString("HH:mm"), label.text);
		Assert.Equal(1f, Tw(win, 0).last);			// created hidden

		// the label is written only when the minute changes
		label.text = "";
		win.EnableImmediate(true);
		EngineHost.RunFrame(0.016f);
		Assert.Equal("", label.text);
		EngineHost.Reset();
	}

	// the staff roll's data from staffroll/staffroll.txt: fade timings, fade pages, scroll pages
	[Fact]
	public void StaffRollData_ReadsTheTimingsAndPagesAndBreaksStaffLinesAtSlashes()
	{
		var data = new StaffRollData();
		data.Create();
		Assert.True(data.IsCreate);
		Assert.Equal(1.0f, data.FadingTime);
		Assert.Equal(2.0f, data.FadeWaitTime);
		Assert.True(data.FadeDataNum >= 2);
		Assert.Equal("Executive Producer", data.GetFadeData(0).job);
		Assert.Equal("STAFF", data.GetFadeData(0).title);
		Assert.Equal("Programmer A\nProgrammer B\nProgrammer C", data.GetScrollData(0).staff);
		Assert.Equal(0.5, data.GetScrollData(0).waitTime);
		int fades = data.FadeDataNum;
		data.Create();								// a second read starts over
		Assert.Equal(fades, data.FadeDataNum);
	}

	// job: the save reminder (UrgeSaving): App's start loads its picture and draws it over the scene camera
	// drawn last once the time since the last save has passed (main's debug auto-save time: 1 second)
	[Fact]
	public void UrgeSaving_IsDrawnOverTheFieldOnceItsTimeSinceTheStartHasPassed()
	{
		try {
			float t0 = Time.realtimeSinceStartup;
			bool drawn = false;
			string log = CoreTests.Boot(DQLOOP.MAIN, 600, out App app, f => {
				if (f == 0) {
					EngineHost.AddResource("RecommendSave_eng", new Texture2D { width = 64, height = 32 });	// the picture, as the build's resources hold it
					main.instance.dbgStartMap = "a_1";
					main.instance.dbgAutoSaveTime = 1;
				} else if (EngineHost.GLDrawn > 0) {
					Assert.True(Time.realtimeSinceStartup - t0 >= 1f);		// never before its time
					Assert.Equal(1, EngineHost.GLDrawn);					// once a frame, over one camera
					drawn = true;
				} else {
					System.Threading.Thread.Sleep(20);
				}
				return drawn;
			});
			Assert.DoesNotContain("Exception", log);
			Assert.True(drawn);
		} finally {
			UrgeSaving.BEGIN_DISP_ELAPSE_TIME = 120 * 60;
			EngineHost.Reset();
		}
	}

	// job: movies (CMovie over MovieControl): the movie's prefab comes from the asset bundle
	// mv/MoviePrefab.unity3d; until it has loaded the movie counts as playing and a start is held
	[Fact]
	public void Movie_CountsAsPlayingWhileItsBundleLoadsAndEndsWhenDisposed()
	{
		typeof(App).GetProperty("assetManager").SetValue(null, new AssetManager());
		if (dq_sound.soundSystem == null) dq_sound.SoundPluginInit();
		var movie = new CMovie();
		movie.Init("TAKA_N", false, false);
		movie.Start();
		Assert.Equal(1, movie.Step());
		Assert.Equal(1, movie.Step());
		Assert.Equal(-1.0, movie.GetNowTime());	// no movie texture yet

		movie.Dispose();
		Assert.Equal(0, movie.Step());
		Assert.Equal(-1.0, movie.GetNowTime());
		Assert.Equal(0, new CMovie().Step());		// never started
	}

	static UILabel Label(Transform parent)
	{
		var l = new GameObject("label").AddComponent<UILabel>();
		l.transform.parent = parent;
		return l;
	}

	// job: the ending at the program's frame rate: villager 11 of the town e01 runs program 28 of map/e01/e01.stb: its movie
	// loaded (mv/ENDING.ogv, a blank placeholder of 300 seconds), the staff roll called (_DQ_COMMAND 9) keeps time with the
	// playing movie and shows its fade pages, then scrolls to its last scroll page (staffroll/staffroll.txt); with the movie
	// over the roll goes and the ending save opens (EndingSaveUI): an empty book's row names itself, the
	// second book picked and written over, the auto-save goes, the save reminder counts again and the clear flag (scenario
	// 822) is set; the save screen closes and the event goes on to the title
	[Fact]
	public void Ending_MovieAndStaffRollThenTheEndingSaveWritesABookAndTheTitleFollows()
	{
		WithStorage(() => {
			FieldCharacterTab tab = TownJobsTests.BootTown();
			MessageWindow msg = TownJobsTests.MessageWindows();
			FieldInfo checkPoint = typeof(UrgeSaving).GetField("_checkPointTime", BindingFlags.Static | BindingFlags.NonPublic);
			float before = Time.realtimeSinceStartup;
			Assert.True(new CDqSaveData().Save(eSaveCommonProcess.AutoSlot, null));
			dq_main.SaveData.UserData.Money = 999;
			PrefabTag t;
			tab.closeBtn = TownTests.Window<FieldCloseButtonWindow>(0, 0, 1, out t, create: false);
			tab.closeBtn.transform.parent = tab.transform;
			var panels = new GameObject("panels").AddComponent<FieldUIPanelManager>();
			panels.panelList = new UIPanel[26];
			for (int i = 0; i < 26; i++) panels.panelList[i] = new GameObject("p" + i).AddComponent<UIPanel>();
			var movie = TownJobsTests.Prefab<MeshRenderer>("MoviePrefab").gameObject;	// the movie bundle's prefab: the movie texture on a quad
			movie.AddComponent<MMT.MobileMovieTexture>();
			EngineHost.AddAssetBundle(System.IO.Path.Combine(Application.streamingAssetsPath, "mv/MoviePrefab.unity3d"), movie);

			StaffRollUI roll = TownJobsTests.Prefab<StaffRollUI>("StaffRoll");
			var win = roll._staffRollWindow = MakeWindow<StaffRollWindow>(1, 0);
			PrefabTag tag = win.windowPrefab.GetComponent<PrefabTag>();
			tag.textList = new[] { Label(tag.transform), Label(tag.transform), Label(tag.transform) };
			var root = new GameObject("scroll");
			root.transform.parent = tag.transform;
			tag.otherGameObjectList = new[] { root };
			tag.prefabChildList = new PrefabChildTag[3];
			for (int i = 0; i < 3; i++) {
				tag.prefabChildList[i] = new GameObject("page").AddComponent<PrefabChildTag>();
				tag.prefabChildList[i].transform.parent = root.transform;
				tag.prefabChildList[i].textList = new[] { Label(tag.prefabChildList[i].transform), Label(tag.prefabChildList[i].transform) };
			}
			EndingSaveUI save = TownJobsTests.Prefab<EndingSaveUI>("EndingSave");
			ChurchPrayWindow pray = save.prayWindow = TownJobsTests.PrayWindow();
			EngineHost.AddAssetBundle(System.IO.Path.Combine(Application.streamingAssetsPath, "NGUI/EndingSave/EndingSave.unity3d"), save.gameObject);
			SubMenuPrefabs sub = TownJobsTests.TalkInTown(11, roll.gameObject, "StaffRoll/StaffRoll", s => {
				s.staffRollRoot = new GameObject("staffRollRoot");
				s.staffRollPrefabPath = "StaffRoll/StaffRoll";
				s.endingSaveRoot = new GameObject("endingSaveRoot");
				s.endingSavePrefabPath = "EndingSave/EndingSave";
			});
			try {
				bool paged = false, scrolled = false, picked = false, saving = false;
				double movieEnd = -1;
				for (int f = 0; f < 8000 && mloop.GetNowLoopNo() == DQLOOP.MAIN; f++) {
					EngineHost.RunFrame(1f / App.FixedFrameRate);
					paged |= win.IsCreateWindow && win.windowPrefabTag.textList[1].text == "Executive Producer";
					if (win.IsCreateWindow && movieEnd < 0) {	// the fourth scroll page, in the first page's place, scrolled to
						UILabel[] last = win.windowPrefabTag.prefabChildList[0].textList;
						scrolled |= last[0].text == "Test" && last[1].text == "Tester A\nTester B" && win.windowPrefabTag.otherGameObjectList[0].transform.localPosition.y >= 3 * 240f;
					}
					if (movieEnd < 0 && sub.endingSaveRoot.transform.childCount > 0) {
						movieEnd = Time.time;
						Assert.Equal(0, sub.staffRollRoot.transform.childCount);		// the roll has gone
					}
					if (!picked && pray.IsOpen) {
						Assert.Equal("1：Empty", pray.windowPrefabTag.prefabChildList[0].textList[0].text);	// book 1 has nothing in it
						pray.PressSlot1Btn();
						picked = true;
					}
					if (MessageWindowManager.IsOpened() && !msg.IsInput) {
						Assert.NotEqual("", msg.GetLabelText());		// the save's words
						saving |= msg.WindowStyle == MessageWindow.Style.MessageWithSelect2;
						TownJobsTests.TapMessage(msg, msg.WindowStyle == MessageWindow.Style.MessageWithSelect2 ? 0 : -1);
					}
					if (dq_sound.IsOpenStreamingMe()) dq_sound.CloseStreamingMe();	// the save fanfare has run out
					if (movieEnd >= 0) System.Threading.Thread.Sleep(5);			// the save's wait after its fanfare is in real time
				}
				Assert.True(paged);
				Assert.True(scrolled);
				Assert.InRange(movieEnd, 300f, 302f);						// the roll lasted as long as the movie
				Assert.True(saving);
				Assert.Equal(0, sub.endingSaveRoot.transform.childCount);	// the save screen closed itself
				var book = new CDqSaveData();
				Assert.True(book.Load((eSaveCommonProcess)1));
				Assert.Equal(999, book.UserData.Money);
				Assert.True(dq_main.SaveData.Scenario.GetBitFlag(822));
				Assert.False(SaveDataAccessor.ForNormal.exist(eSaveCommonProcess.AutoSlot));
				Assert.True((float)checkPoint.GetValue(null) >= before);		// the reminder counts from the save
				Assert.Equal(DQLOOP.TITLE, mloop.GetNowLoopNo());
			} finally {
				dq_main.SaveData.Scenario.SetBitFlag(822, false);
				dq_menu.GetCmdArgInfo().Initialize();
				TownJobsTests.Done();
			}
		});
	}

	// runs a test against a fresh save storage in a temporary folder
	internal static void WithStorage(Action test)
	{
		string oldPath = Environment.GetEnvironmentVariable("GAME_PERSISTENT_PATH");
		string dir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "title-screens-" + Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("GAME_PERSISTENT_PATH", dir);
		try {
			Assert.True(SaveDataAccessor.create());
			test();
		} finally {
			Environment.SetEnvironmentVariable("GAME_PERSISTENT_PATH", oldPath);
			if (System.IO.Directory.Exists(dir)) System.IO.Directory.Delete(dir, true);
		}
	}

	// job: resume the auto-save from the title: an event's _AUTO_SAVE n,reverse in the field saves at the
	// point n of map/autosave.cfg (which the boot loads, with the place titles the books show), the title's
	// resume loads the auto slot (CtrlAdventure: slot 4)
	[Fact]
	public void AutoSave_AtAConfigPointIsWrittenForTheTitleToResume()
	{
		WithStorage(() => {
			CoreTests.BootA1();
			dq_main.SaveData.UserData.Money = 4321;
			var code = new[] {
				new[] { VMCODE_T.PUSHI, 1, 0 }, new[] { VMCODE_T.PUSHI, 1, 0 }, new[] { VMCODE_T.CALL, 0, 2 }, new[] { VMCODE_T.POP, 2, 0 },
				new[] { VMCODE_T.PUSHI, 0, 0 }, new[] { VMCODE_T.CALL, 0, 1 }, new[] { VMCODE_T.POP, 1, 0 },
				new[] { VMCODE_T.END, 0, 0 },
			};
			ScriptFunc.SetEventScript(SceneEventTests.Script(new[] { new[] { 1, 0 } }, new[] { "_AUTO_SAVE" }, code));
			dq_main.EvBoot.SetBootTask(1, 1);
			Assert.False(SaveDataAccessor.ForNormal.exist(eSaveCommonProcess.AutoSlot));
			var frame = dq_main.dqMainLoop();
			for (int i = 0; i < 1000 && frame.MoveNext() && frame.Current == null; i++) { }

			var resumed = new CDqSaveData();
			CDqSaveData backup = null;
			Assert.True(resumed.Load((eSaveCommonProcess)4, ref backup));
			Assert.Equal(4321, resumed.UserData.Money);
			Assert.Equal(dq_mapinfo.SearchMapNo("a_1"), resumed.SaveMapNo);
			Assert.Equal("a_1", resumed.SuspendData.MapName);
			Assert.Equal(new Vector3(10.5f, 0f, -4f), resumed.SuspendData.CharacterPosition);
			Assert.Equal(1.5f + 3.14f, resumed.SuspendData.CharacterRotationY, 4);		// turned round
			Assert.Equal("Field", FieldSaveInfo.GetSaveMapName(resumed.SaveMapNo));
			Assert.Equal("no.77 NoName", FieldSaveInfo.GetSaveMapName(77));

			// an unknown point writes nothing
			Assert.False(SaveCommonProcess.StartSave((int)eSaveCommonProcess.AutoSlot, 9));
			EngineHost.Reset();
		});
	}

	// the title's start checks each save file (iTitleUI.IsBrokeSaveFile, file types System, slots
	// 1-3, Suspend, Auto, ClearData) and deletes a broken one (DeleteSaveData) before the menu
	[Fact]
	public void TitleStart_ABrokenSuspendFileIsFoundAndDeletedToAnEmptyRecord()
	{
		WithStorage(() => {
			Type fileType = typeof(iTitleUI).GetNestedType("eSaveFile", BindingFlags.NonPublic);
			MethodInfo isBroke = typeof(iTitleUI).GetMethod("IsBrokeSaveFile", BindingFlags.Static | BindingFlags.NonPublic);
			MethodInfo delete = typeof(iTitleUI).GetMethod("DeleteSaveData", BindingFlags.Static | BindingFlags.NonPublic);
			object suspend = Enum.ToObject(fileType, 4);
			for (int i = 0; i < 7; i++) {
				Assert.False((bool)isBroke.Invoke(null, new[] { Enum.ToObject(fileType, i) }));
			}

			Assert.True(new CDqSaveData().Save(eSaveCommonProcess.SuspendSlot, null));
			string file = StorageAccessor.getBinaryFilenameFromSlot(eSaveCommonProcess.SuspendSlot);
			byte[] bytes = System.IO.File.ReadAllBytes(file);
			bytes[bytes.Length - 1] ^= 0xff;
			System.IO.File.WriteAllBytes(file, bytes);
			Assert.True((bool)isBroke.Invoke(null, new[] { suspend }));
			Assert.False((bool)isBroke.Invoke(null, new[] { Enum.ToObject(fileType, 3) }));

			Assert.True((bool)delete.Invoke(null, new[] { suspend }));
			Assert.False((bool)isBroke.Invoke(null, new[] { suspend }));
			Assert.False(SaveDataAccessor.ForNormal.exist(eSaveCommonProcess.SuspendSlot));

			System.IO.File.Delete(file);				// a missing file counts as broken too
			Assert.True((bool)isBroke.Invoke(null, new[] { suspend }));
		});
	}

	// the arena reception's branches (iBattleLoadReceptionUI.IsVictory): a rank's win is scenario
	// bit |rank - 7| + 175, so S is bit 175 and G bit 182
	[Fact]
	public void Reception_RankWinsAreScenarioBitsCountedFromS()
	{
		CScenario sc = dq_main.SaveData.Scenario;
		sc.SetBitFlag(175, true);
		sc.SetBitFlag(182, true);
		try {
			Assert.True(iBattleLoadReceptionUI.IsVictory(mos_team_arange.BL_RANK.S));
			Assert.True(iBattleLoadReceptionUI.IsVictory(mos_team_arange.BL_RANK.G));
			Assert.False(iBattleLoadReceptionUI.IsVictory(mos_team_arange.BL_RANK.A));
			Assert.False(iBattleLoadReceptionUI.IsVictory(mos_team_arange.BL_RANK.F));
		} finally {
			sc.SetBitFlag(175, false);
			sc.SetBitFlag(182, false);
		}
	}
}
