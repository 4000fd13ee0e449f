// Tests of the sound part's jobs: the BGM/SE volume settings of the title kept in the system save,
// system SEs and button clicks, fanfares (the ME stream) and streamed BGM through the stream manager.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

namespace GameTests;

using Assert = Xunit.Assert;

public class SoundSystemTests : IDisposable
{
	readonly string oldPath;
	readonly string dir;

	public SoundSystemTests()
	{
		oldPath = Environment.GetEnvironmentVariable("GAME_PERSISTENT_PATH");
		dir = Path.Combine(Path.GetTempPath(), "sound-tests-" + Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("GAME_PERSISTENT_PATH", dir);
		EngineHost.Reset();
		dq_main.SystemSaveData.SoundOption.Initialize();
		mloop.GetStrmManager().Finish();
		mloop.GetStrmManager().Initialize();
		snd_strm.InitStream(40);
		snd_mngr.sndSeAllStop(SND_PORT.ALL);
	}

	public void Dispose()
	{
		dq_main.SystemSaveData.SoundOption.Initialize();
		EngineHost.Reset();
		Environment.SetEnvironmentVariable("GAME_PERSISTENT_PATH", oldPath);
		if (Directory.Exists(dir)) Directory.Delete(dir, true);
	}

	public class BarTween : UITweener
	{
		protected override void OnUpdate(float factor, bool isFinished) { }
	}

	// a window as its prefab holds it: buttons (each with its toggle image) and tweens
	static T MakeWindow<T>(int buttons, int tweens) where T : ShopDelayWindow
	{
		var prefab = new GameObject("prefab");
		var tag = prefab.AddComponent<PrefabTag>();
		tag.setInvokeList = new UIButtonInvoke[buttons];
		for (int i = 0; i < buttons; i++) {
			var b = new GameObject("btn" + i).AddComponent<UIButtonInvoke>();
			b.transform.parent = prefab.transform;
			var t = b.gameObject.AddComponent<UIToggleImageButton>();
			t.target = b.gameObject.AddComponent<UISprite>();
			t.normalSprite = "on";
			t.pressedSprite = "off";
			tag.setInvokeList[i] = b;
		}
		tag.tweenList = new UITweener[tweens];
		for (int i = 0; i < tweens; i++) {
			var tw = prefab.AddComponent<BarTween>();
			tw.duration = 0.01f;
			tw.enabled = false;
			tag.tweenList[i] = tw;
		}
		var win = new GameObject(typeof(T).Name).AddComponent<T>();
		win.windowPrefab = prefab;
		EngineHost.RunFrame(0.02f);
		win.CreateStart();
		return win;
	}

	static bool Lit(VolumeSettingsWindow w, VolumeSettingsWindow.TweenListID id)
	{
		return w.windowPrefabTag.tweenList[(int)id].tweenFactor == 1f;
	}

	static string Toggle(VolumeSettingsWindow w, VolumeSettingsWindow.InvokeListID id)
	{
		return w.windowPrefabTag.setInvokeList[(int)id].GetComponent<UIToggleImageButton>().target.spriteName;
	}

	// the title UI updates the settings every frame until they hand back the next title status
	static eTitleUIStatus Finish(CtrlVolumeSettings ctrl)
	{
		eTitleUIStatus st = eTitleUIStatus.None;
		for (int i = 0; i < 6 && st == eTitleUIStatus.None; i++) st = ctrl.Update();
		return st;
	}

	// job: the title's volume settings (iTitleUI opens them from the top menu), kept in the system save
	[Fact]
	public void VolumeSettings_ButtonsChangeTheOptionsAndDecideSavesThem()
	{
		var win = MakeWindow<VolumeSettingsWindow>(9, (int)VolumeSettingsWindow.TweenListID.Num);
		var close = MakeWindow<iCloseBtnWindow>(1, 1);
		var ctrl = new CtrlVolumeSettings(win, close);
		ctrl.Init();
		Assert.Equal(eTitleUIStatus.None, ctrl.Update());
		Assert.True(win.IsOpen);
		Assert.True(close.IsOpen);
		EngineHost.RunFrame(0.02f);
		Assert.True(Lit(win, VolumeSettingsWindow.TweenListID.BgmVolume04Blue));
		Assert.False(Lit(win, VolumeSettingsWindow.TweenListID.BgmVolume05Blue));

		dq_sound.OpenStreamingMe(1, false);
		win.PressBgmVolumeUpBtn();
		ctrl.Update();
		win.PressSeOnBtn();
		ctrl.Update();
		EngineHost.RunFrame(0.02f);
		SvSoundOption so = dq_main.SystemSaveData.SoundOption;
		Assert.Equal(5, so.BgmVol);
		Assert.Equal(0, so.SeSw);
		Assert.Equal(1f, mloop.GetStrmManager().GetStrmVolume(eSTRMHDL_ID.STRM_HDL_ID_1));	// full BGM volume at the top step
		Assert.True(Lit(win, VolumeSettingsWindow.TweenListID.BgmVolume05Blue));
		Assert.True(Lit(win, VolumeSettingsWindow.TweenListID.SeVolume04Gray));			// SE off: the bars go gray
		Assert.Equal("off", Toggle(win, VolumeSettingsWindow.InvokeListID.SeOn));
		Assert.Equal("on", Toggle(win, VolumeSettingsWindow.InvokeListID.BgmOn));

		win.PressDecideBtn();
		ctrl.Update();
		Assert.Equal(eTitleUIStatus.InitTopMenu, Finish(ctrl));
		Assert.False(win.IsOpen);

		var saved = new SysSaveDataManager();
		Assert.True(saved.Load());
		Assert.Equal(5, saved.SoundOption.BgmVol);
		Assert.Equal(0, saved.SoundOption.SeSw);
		dq_sound.CloseStreamingMe();
	}

	[Fact]
	public void VolumeSettings_StepsStopAtTheEndsSwitchOnAndCloseRevertsUnsaved()
	{
		var win = MakeWindow<VolumeSettingsWindow>(9, (int)VolumeSettingsWindow.TweenListID.Num);
		var close = MakeWindow<iCloseBtnWindow>(1, 1);
		var ctrl = new CtrlVolumeSettings(win, close);
		SvSoundOption so = dq_main.SystemSaveData.SoundOption;
		so.BgmSw = 0;
		so.BgmVol = CtrlVolumeSettings.VOLUME_MIN;
		so.SeVol = CtrlVolumeSettings.VOLUME_MAX;
		ctrl.Init();
		ctrl.Update();

		// a step down at the least volume keeps it and switches the BGM on; up at the most keeps it
		win.PressBgmVolumeDownBtn();
		ctrl.Update();
		Assert.Equal(CtrlVolumeSettings.VOLUME_MIN, so.BgmVol);
		Assert.Equal(1, so.BgmSw);
		win.PressSeVolumeUpBtn();
		ctrl.Update();
		Assert.Equal(CtrlVolumeSettings.VOLUME_MAX, so.SeVol);
		win.PressSeVolumeDownBtn();
		ctrl.Update();
		Assert.Equal(CtrlVolumeSettings.VOLUME_MAX - 1, so.SeVol);
		win.PressBgmOnBtn();
		ctrl.Update();
		Assert.Equal(0, so.BgmSw);
		Assert.Equal(0f, dq_sound.GetSoundVolumeBGM());

		// closing without deciding puts back the options as they were at Init, and saves nothing
		close.PressCloseBtn();
		EngineHost.RunFrame(0.02f);
		Assert.Equal(eTitleUIStatus.InitTopMenu, Finish(ctrl));
		Assert.Equal(0, so.BgmSw);
		Assert.Equal(CtrlVolumeSettings.VOLUME_MIN, so.BgmVol);
		Assert.Equal(CtrlVolumeSettings.VOLUME_MAX, so.SeVol);
		Assert.False(new SysSaveDataManager().Load());
	}

	static List<int> PlayingSe()
	{
		var list = (IList)typeof(snd_mngr).GetField("se_play", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
		var nos = new List<int>();
		foreach (object se in list) {
			if ((int)se.GetType().GetField("id").GetValue(se) == (int)dq_sound.SystemSND_ID) {
				nos.Add((int)se.GetType().GetField("se_no").GetValue(se));
			}
		}
		return nos;
	}

	// job: a button click plays its system SE (the NGUI scenes call GUISound.Setup on start)
	[Fact]
	public void ButtonClick_PlaysItsSystemSeFromTheSystemBank()
	{
		GUISound.Setup();
		var btn = new GameObject("btn").AddComponent<UIButtonSound>();
		btn.seId = SystemSeCall.SystemSeId.SY_CANCEL;
		btn.SendMessage("OnClick");
		Assert.Equal(new[] { 42 }, PlayingSe());

		// screen names play the same sound as the one they stand for; DUMMY plays nothing
		GUISound.PlaySystemSe(SystemSeCall.SystemSeId.APPLY);
		GUISound.PlaySystemSe(SystemSeCall.SystemSeId.SY_OPEN_MAP);
		GUISound.PlaySystemSe(SystemSeCall.SystemSeId.DUMMY);
		Assert.Equal(new[] { 42, 41, 31 }, PlayingSe());
		// a disabled button is silent
		btn.enabled = false;
		snd_mngr.sndSeAllStop(SND_PORT.ALL);
		btn.SendMessage("OnClick");
		Assert.Empty(PlayingSe());
	}

	// job: the sound system's start loads the system SEs' pack resident; a window's button SE plays from that bank, and
	// once the exit has let the resident banks go it is silent
	[Fact]
	public void ResidentSystemBank_LoadedAtStartAndFoundByAButtonSe()
	{
		CoreTests.Boot(DQLOOP.TITLE, 2, out App app);
		StationedSeBank st = dq_sound.stationedSeBank;
		Assert.Equal(1, st.bankNum);
		Assert.Equal("SY_000", st.bank[0].name);
		GUISound.Setup();
		var btn = new GameObject("btn").AddComponent<UIButtonSound>();
		btn.seId = SystemSeCall.SystemSeId.SY_OK;
		btn.SendMessage("OnClick");
		Assert.Equal(new[] { 41 }, PlayingSe());

		mloop.MainLoop_Exit();		// as App's Exit runs it
		Assert.Equal(0, st.bankNum);
		btn.SendMessage("OnClick");
		Assert.Empty(PlayingSe());
		CoreTests.Boot(DQLOOP.TITLE, 1, out app);		// a new run: the banks back for the tests after
	}

	// job: the SE volume option reaches what is heard: a step down on the volume settings (4 to 3 of 5) puts the
	// system SEs' port at 0.6, and the SE switched off silences them
	[Fact]
	public void SeVolumeOption_ScalesTheSystemSesHeard()
	{
		CoreTests.Boot(DQLOOP.TITLE, 2, out App app);		// the sound system started: the system SEs' port and table
		var win = MakeWindow<VolumeSettingsWindow>(9, (int)VolumeSettingsWindow.TweenListID.Num);
		var close = MakeWindow<iCloseBtnWindow>(1, 1);
		var ctrl = new CtrlVolumeSettings(win, close);
		ctrl.Init();
		ctrl.Update();
		win.PressSeVolumeDownBtn();
		ctrl.Update();
		GUISound.PlaySystemSe(SystemSeCall.SystemSeId.SY_OK);
		Assert.Equal(new[] { 0.6f }, HeardSe());
		win.PressSeOnBtn();
		ctrl.Update();
		Assert.Equal(new[] { 0f }, HeardSe());
		ctrl.RevertOptionData();
	}

	static List<float> HeardSe()
	{
		var list = (IList)typeof(snd_mngr).GetField("se_play", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
		var vols = new List<float>();
		foreach (object se in list) vols.Add((float)se.GetType().GetProperty("out_vol").GetValue(se));
		return vols;
	}

	// job: a fanfare (ME) plays on its stream and is watched until it ends or its time runs out
	[Fact]
	public void Fanfare_PlaysOnTheMeStreamUntilItsTimeLimit()
	{
		CStrmManager sman = mloop.GetStrmManager();
		GUISound.PlayMeLimit(7, 0.1f);
		Assert.True(GUISound.IsPlayMe());
		Assert.Equal(STRM_STAT.PLAY, sman.GetStatus(eSTRMHDL_ID.STRM_HDL_ID_1));
		Assert.Equal(CStrmObj.eSTRM_FILE_STATE._STRM_FILE_SAME, sman.pGetStrm(eSTRMHDL_ID.STRM_HDL_ID_1).CompareFile("snd2/me/me_007"));

		EngineHost.RunFrame(0.05f);
		Assert.True(GUISound.MonitorMe());		// the clock starts
		EngineHost.RunFrame(0.05f);
		Assert.True(GUISound.MonitorMe());
		EngineHost.RunFrame(0.06f);
		Assert.False(GUISound.MonitorMe());		// limit passed: closed
		Assert.False(GUISound.IsPlayMe());
		Assert.False(dq_sound.IsOpenStreamingMe());
		Assert.Equal(STRM_STAT.IDLE, sman.GetStatus(eSTRMHDL_ID.STRM_HDL_ID_1));
		Assert.False(GUISound.MonitorMe());		// nothing playing: nothing to watch
	}

	// job: a fanfare with no time limit (the inn's: its data lasts three frames) ends when its data has played, counted by
	// the stream decode of each frame, and MonitorMe closes it; one with no data ends at once
	[Fact]
	public void Fanfare_WithoutALimitEndsWhenItsDataHasPlayed()
	{
		CStrmManager sman = mloop.GetStrmManager();
		GUISound.PlayMe(52);
		for (int f = 0; f < 2; f++) {
			snd_strm.StreamDecode(null);
			Assert.True(GUISound.MonitorMe());
		}
		snd_strm.StreamDecode(null);
		Assert.Equal(STRM_STAT.STOP, sman.GetStatus(eSTRMHDL_ID.STRM_HDL_ID_1));
		Assert.False(GUISound.MonitorMe());
		Assert.False(GUISound.IsPlayMe());
		Assert.False(dq_sound.IsOpenStreamingMe());

		GUISound.PlayMe(7);
		Assert.True(GUISound.MonitorMe());
		snd_strm.StreamDecode(null);
		Assert.False(GUISound.MonitorMe());
	}

	[Fact]
	public void Fanfare_WaitedStartsAfterItsDelayAtTheBgmOptionVolume()
	{
		// as the casino plays one: the stream is made once and reused, the wait counted by the main loop's StepDelay
		CStrmManager sman = mloop.GetStrmManager();
		dq_sound.OpenStreamingMe(58, false);
		dq_sound.CloseStreamingMe();
		int hdl = sman.GetStrmHdl(eSTRMHDL_ID.STRM_HDL_ID_1);
		dq_main.SystemSaveData.SoundOption.BgmVol = 2;
		dq_sound.OpenStreamingMe(59, false);
		Assert.Equal(hdl, sman.GetStrmHdl(eSTRMHDL_ID.STRM_HDL_ID_1));
		dq_sound.WaitMe(0.8f);
		dq_sound.PlayStreamingMe(true);
		for (int i = 0; i < 48; i++) sman.StepDelay();
		Assert.Equal(STRM_STAT.BUSY, sman.GetStatus(eSTRMHDL_ID.STRM_HDL_ID_1));
		sman.StepDelay();
		Assert.Equal(STRM_STAT.PLAY, sman.GetStatus(eSTRMHDL_ID.STRM_HDL_ID_1));
		Assert.Equal((int)(0.4f * 127f), sman.GetNowVoiceLevel(eSTRMHDL_ID.STRM_HDL_ID_1));
		// the BGM switched off silences it
		dq_main.SystemSaveData.SoundOption.BgmSw = 0;
		dq_sound.SoundPortVolUpdate();
		Assert.Equal(0, sman.GetNowVoiceLevel(eSTRMHDL_ID.STRM_HDL_ID_1));
		dq_sound.CloseStreamingMe();
	}

	// job: a scene's streamed BGM, set up as the title does (dq_title: stream made, handed to the manager, opened, played)
	[Fact]
	public void StreamedBgm_SceneOpensPlaysAtTheSystemVolumeAndFadesOut()
	{
		CStrmManager sman = mloop.GetStrmManager();
		var scene = new dqCScene();
		scene.InitScene();
		scene.InitSnd();
		scene.InitStreamBGM(new BytePtr(new byte[16]), 16);
		scene.CreateStreamBGM();
		Assert.Equal(0, sman.AssignStrmDat(eSTRMHDL_ID.STRM_HDL_ID_0, scene.GetSceneStreamInfo(0)));
		dq_main.SystemSaveData.SoundOption.BgmVol = 3;
		dq_sound.SoundPortVolUpdate();					// the options applied, as the title's init does: BGM 3 of 5
		Assert.True(scene.OpenStreamBGM(12, true));		// looped, as PlayBGM opens it: it plays on with no data
		scene.PlayBGM(0, 127);
		Assert.Equal(STRM_STAT.PLAY, sman.GetStatus(eSTRMHDL_ID.STRM_HDL_ID_0));
		Assert.Equal(CStrmObj.eSTRM_FILE_STATE._STRM_FILE_SAME, scene.GetActiveBGMStream().CompareFile("snd2/bgm/bgm_012"));
		Assert.Equal((int)(0.6f * 127f), sman.GetNowVoiceLevel(eSTRMHDL_ID.STRM_HDL_ID_0));

		// a fade to silence, stepped by the stream decode each frame
		snd_strm.VolFadeOut(scene, 1f);
		for (int i = 0; i < 31; i++) snd_strm.StreamDecode(null);
		Assert.Equal(0, sman.GetNowVoiceLevel(eSTRMHDL_ID.STRM_HDL_ID_0));

		scene.StopStreamBGM();
		Assert.Equal(STRM_STAT.STOP, sman.GetStatus(eSTRMHDL_ID.STRM_HDL_ID_0));
		sman.Finish();
		Assert.Equal(STRM_STAT.ERR, sman.GetStatus(eSTRMHDL_ID.STRM_HDL_ID_0));
		// a deleted stream opens nothing
		Assert.False(scene.OpenStreamBGM(12, false));
	}

	[Fact]
	public void StreamManager_SlotsVolumesAndUnassignedIds()
	{
		CStrmManager sman = mloop.GetStrmManager();
		Assert.Equal(2, sman.AssignStrmDat((eSTRMHDL_ID)2, new CStrmObj()));
		Assert.Equal(-1, sman.AssignStrmDat((eSTRMHDL_ID)2, new CStrmObj()));		// taken
		Assert.Equal(0, sman.AssignStrmDat((eSTRMHDL_ID)(-1), new CStrmObj()));		// a free one
		Assert.Equal(-1, sman.AssignStrmDat((eSTRMHDL_ID)8, new CStrmObj()));

		// the system volume is kept within 0..1; outside the ids it is full
		sman.SetStrmVolume(eSTRMHDL_ID.STRM_HDL_ID_5, 3f);
		Assert.Equal(1f, sman.GetStrmVolume(eSTRMHDL_ID.STRM_HDL_ID_5));
		sman.SetStrmVolume(eSTRMHDL_ID.STRM_HDL_ID_5, -1f);
		Assert.Equal(0f, sman.GetStrmVolume(eSTRMHDL_ID.STRM_HDL_ID_5));
		Assert.Equal(1f, sman.GetStrmVolume((eSTRMHDL_ID)9));

		// a stream with no buffer is not created; an id with no stream answers as idle
		Assert.Equal(-1, sman.CreateStrm((eSTRMHDL_ID)2, 2));
		Assert.Equal(-1, sman.GetStrmHdl(eSTRMHDL_ID.STRM_HDL_ID_5));
		Assert.Equal(0, sman.OpenStrm(eSTRMHDL_ID.STRM_HDL_ID_5, "x"));
		Assert.Equal(180, sman.GetRestFrame(eSTRMHDL_ID.STRM_HDL_ID_5));
		Assert.Null(sman.pGetStrm((eSTRMHDL_ID)(-1)));
	}
}
