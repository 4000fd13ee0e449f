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
}
