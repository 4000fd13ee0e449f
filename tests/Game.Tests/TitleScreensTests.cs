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
}
