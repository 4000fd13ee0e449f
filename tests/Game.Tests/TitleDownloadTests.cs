// Tests of the download and licence check before the title (iDownloadUI): the permission step that
// comes before the licence check, the quit that the device's dialog brings, and the failing licence check.
using System.Reflection;
using UnityEngine;
using Xunit;

namespace GameTests;

using Assert = Xunit.Assert;

public class TitleDownloadTests
{
	static eDownloadUIStatus Status(iDownloadUI ui)
	{
		return (eDownloadUIStatus)typeof(StateFlowBaseTemplate<iDownloadUI, eDownloadUIStatus>)
			.GetField("currentStatus", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(ui);
	}

	// job: the download and licence check before the title (iDownloadUI): on the stand-in device the
	// write-storage permission is refused, so the flow stops at the quit dialog before the licence check
	[Fact]
	public void StoragePermissionRefused_WaitsForTheDialogThenQuits()
	{
		EngineHost.Reset();
		var go = new GameObject("DownloadUI");
		var ui = go.AddComponent<iDownloadUI>();
		ui.mDownloadWindow = new GameObject("DownloadWindow").AddComponent<iDownloadWindow>();

		for (int i = 0; i < 5; i++) {
			EngineHost.RunFrame(0.1f);
		}
		Assert.Equal(eDownloadUIStatus.Init, Status(ui));
		Assert.False(EngineHost.QuitRequested);

		// the device dialog's OK comes back by message
		EngineHost.SetJavaAnswer("ShowAppQuitDialog", "");
		EngineHost.RunFrame(0.1f);
		Assert.True(EngineHost.QuitRequested);
		Assert.Equal(eDownloadUIStatus.Init, Status(ui));
		EngineHost.Reset();
	}

	// job: the licence check before the title: with the write permission granted, the licence
	// service's check (GooglePlayDownloader.CheckLVL) fails; the window asks to retry, the check runs
	// and fails again, and "no" quits the app without the title scene ever being loaded
	[Fact]
	public void LicenceCheckFails_RetryChecksAgainAndNoQuitsBeforeTheTitle()
	{
		EngineHost.Reset();
		EngineHost.SetJavaAnswer("IsPermissionGrantedWriteExternalStorage", true);
		var assets = new GameObject("assets");	// the prefab is an asset: it does not run
		assets.SetActive(false);
		var prefab = new GameObject("DownloadWindow_prefab");
		prefab.transform.parent = assets.transform;
		TitleJobsTests.Fill(prefab.AddComponent<PrefabTag>(), 8, 2);
		PrefabChildTag common = prefab.GetComponent<PrefabTag>().prefabChildList[0];
		common.otherGameObjectList[0].AddComponent<UISlider>();
		var go = new GameObject("DownloadUI");
		go.SetActive(false);
		var ui = go.AddComponent<iDownloadUI>();
		ui.mDownloadWindow = new GameObject("DownloadWindow").AddComponent<iDownloadWindow>();
		ui.mDownloadWindow.windowPrefab = prefab;
		go.SetActive(true);

		int checks = 0;
		eDownloadUIStatus last = eDownloadUIStatus.Init;
		for (int i = 0; i < 300 && !EngineHost.QuitRequested; i++) {
			EngineHost.RunFrame(1f / 30f);
			eDownloadUIStatus st = Status(ui);
			if (st == eDownloadUIStatus.UpdateDataCheckLVL && last != st) checks++;
			if (st == eDownloadUIStatus.RetryConfirm && !ui.mDownloadWindow.IsMove) {
				PrefabChildTag buttons = ui.mDownloadWindow.GetTagCommonWindow();
				buttons.setInvokeList[checks < 2 ? 1 : 2].SendMessage("OnClick");	// yes, then no
			}
			last = st;
		}
		Assert.Equal(2, checks);
		Assert.True(EngineHost.QuitRequested);
		Assert.NotEqual("DQTitle", Application.loadedLevelName);
		EngineHost.Reset();
	}
}
