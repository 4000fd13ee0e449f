// Tests of the title part's screens and displays: the battery and clock windows, the staff roll's
// data, the save reminder.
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
		Assert.Equal(-1f, Tw(win, 0).last);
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

	// job: the save reminder (UrgeSaving): drawn only once two hours have passed since the check point
	[Fact]
	public void UrgeSaving_ShowsOnlyTwoHoursAfterTheCheckPointAndOnceLoaded()
	{
		MethodInfo isRender = typeof(UrgeSaving).GetMethod("IsRender", BindingFlags.Static | BindingFlags.NonPublic);
		UrgeSaving.Init();
		UrgeSaving.Load();
		UrgeSaving.SetCheckPointTime(Time.realtimeSinceStartup);
		Assert.False((bool)isRender.Invoke(null, null));
		UrgeSaving.SetCheckPointTime(Time.realtimeSinceStartup - UrgeSaving.BEGIN_DISP_ELAPSE_TIME - 1f);
		Assert.True((bool)isRender.Invoke(null, null));
		UrgeSaving.SetCheckPointTime(0f);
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

	// job: the staff roll (StaffRollUI over StaffRollWindow, data from staffroll/staffroll.txt): once
	// started with the ending's movie, the first fade page is shown and held as long as the movie's
	// time stands; quitting takes the staff roll down
	[Fact]
	public void StaffRoll_ShowsTheFirstFadePageOnStartAndGoesOnQuit()
	{
		EngineHost.Reset();
		App.SetFixedFrame(30);						// a frame rate, as the boot sets one
		var win = MakeWindow<StaffRollWindow>(1, 0);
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
		var go = new GameObject("StaffRollUI");
		go.SetActive(false);
		var ui = go.AddComponent<StaffRollUI>();
		ui._staffRollWindow = win;
		go.SetActive(true);
		for (int i = 0; i < 5; i++) EngineHost.RunFrame(0.02f);
		Assert.True(win.IsCreateWindow);
		Assert.False(win.windowPrefabTag.textList[0].gameObject.activeSelf);	// nothing shown before the start

		StaffRollUI.StartStaffRoll(-1, new CMovie());	// a movie whose time stands (not loaded)
		for (int i = 0; i < 10; i++) EngineHost.RunFrame(0.02f);
		PrefabTag shown = win.windowPrefabTag;
		Assert.Equal("STAFF", shown.textList[0].text);
		Assert.Equal("Executive Producer", shown.textList[1].text);
		Assert.Equal("Producer A", shown.textList[2].text);
		Assert.True(shown.textList[1].gameObject.activeSelf);

		var log = new System.IO.StringWriter();
		System.IO.TextWriter old = Console.Out;
		Console.SetOut(log);
		try {
			StaffRollUI.QuitStaffRoll();
			EngineHost.RunFrame(0.02f);
			EngineHost.RunFrame(0.02f);
		} finally {
			Console.SetOut(old);
		}
		Assert.True(go == null);
		Assert.DoesNotContain("Exception", log.ToString());
		EngineHost.Reset();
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

	// job: the ending save (EndingSaveUI writes the picked book with SaveCommonProcess.StartSave):
	// the book is written, the auto-save goes and the save reminder starts counting again
	[Fact]
	public void EndingSave_WritesTheBookDropsTheAutoSaveAndResetsTheReminder()
	{
		WithStorage(() => {
			MethodInfo isRender = typeof(UrgeSaving).GetMethod("IsRender", BindingFlags.Static | BindingFlags.NonPublic);
			UrgeSaving.Init();
			UrgeSaving.Load();
			UrgeSaving.SetCheckPointTime(-UrgeSaving.BEGIN_DISP_ELAPSE_TIME);
			Assert.True((bool)isRender.Invoke(null, null));
			Assert.True(new CDqSaveData().Save(eSaveCommonProcess.AutoSlot, null));

			dq_main.SaveData.UserData.Money = 999;
			int writeId = 1;									// the pray window's second book
			Assert.True(SaveCommonProcess.StartSave(writeId));
			SaveCommonProcess.EndSave();

			var book = new CDqSaveData();
			Assert.True(book.Load((eSaveCommonProcess)writeId));
			Assert.Equal(999, book.UserData.Money);
			Assert.False(SaveDataAccessor.ForNormal.exist(eSaveCommonProcess.AutoSlot));
			Assert.False((bool)isRender.Invoke(null, null));
			UrgeSaving.SetCheckPointTime(0f);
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
