// Test of the download and licence check before the title (iDownloadUI): the permission step that
// comes before the licence check, and the quit that the device's dialog brings.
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
		go.SendMessage("OnAppQuitMessageOK", "");
		Assert.True(EngineHost.QuitRequested);
		EngineHost.Reset();
	}
}
