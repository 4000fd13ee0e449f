// Tests of the common UI's jobs not covered in UiCommonTests: the field menu's HUD (CommonOther, CommonTitleBar),
// the background (BackGroundUI), the flick area of the tabs (FlickTabArea), description texts (DescriptionMsg)
// and the console-era menu pieces. Windows are built as their prefabs hold them.
using UnityEngine;
using Xunit;

namespace GameTests;

using Assert = Xunit.Assert;

public class UiCommonJobsTests
{
	class Tw : UITweener
	{
		public float last = -1f;
		protected override void OnUpdate(float factor, bool isFinished) { last = factor; }
	}

	static T Child<T>(GameObject parent, string name) where T : Component
	{
		var c = new GameObject(name).AddComponent<T>();
		c.transform.parent = parent.transform;
		return c;
	}

	// a window as its prefab holds it: the tweens and labels the code indexes
	static T Window<T>(int tweens, int texts) where T : GUIDelayWindow
	{
		var assets = new GameObject("assets");
		assets.SetActive(false);
		var prefab = new GameObject(typeof(T).Name + "_prefab");
		prefab.transform.parent = assets.transform;
		var tag = prefab.AddComponent<PrefabTag>();
		tag.tweenList = new UITweener[tweens];
		for (int i = 0; i < tweens; i++) {
			tag.tweenList[i] = Child<Tw>(prefab, "tw" + i);
			tag.tweenList[i].duration = 0.05f;
			tag.tweenList[i].enabled = false;
		}
		tag.textList = new UILabel[texts];
		for (int i = 0; i < texts; i++) tag.textList[i] = Child<UILabel>(prefab, "text" + i);
		tag.tweenSpecialPlayList = new TweenPlayBase[] { null };
		var panel = new GameObject("panel").AddComponent<UIPanel>();
		var win = Child<T>(panel.gameObject, typeof(T).Name);
		win.windowPrefab = prefab;
		return win;
	}

	// job: the field menu's HUD (FieldGUIMenu starts CommonOther and CommonTitleBar with Begin): the clock, battery
	// and gold windows and the title bar are built and moved in, the menu reads them ready; the close button takes
	// them down
	[Fact]
	public void Hud_ClockBatteryGoldAndTitleBarAreBuiltThenClosed()
	{
		EngineHost.Reset();
		App.cameraManager = new GameObject("cameras").AddComponent<AppCameraManager>();
		App.cameraManager.menuBgCamera = Child<Camera>(App.cameraManager.gameObject, "MenuBgCamera");	// as the scene holds it
		App.cameraManager.menuBgCamera.gameObject.AddComponent<UICamera>();
		dq_main.SaveData = new CDqSaveData();
		dq_main.SaveData.UserData.Money = 120;
		var other = new GameObject("CommonOther").AddComponent<CommonOther>();
		other.currentTimeWindow = Window<CommonCurrentTime>(1, 1);
		other.batteryWindow = Window<CommonBattery>(9, 0);
		other.moneyWindow = Window<iMoneyWindow>(1, 3);
		var bar = new GameObject("CommonTitleBar").AddComponent<CommonTitleBar>();
		bar.titleBar = Window<CommonTitleScreen>(2, 1);
		EngineHost.RunFrame(0.016f);

		other.Begin();
		bar.Begin();
		Assert.False(other.IsStatusReadyToUse());
		for (int i = 0; i < 3; i++) EngineHost.RunFrame(0.016f);

		Assert.True(other.IsStatusReadyToUse());
		Assert.True(bar.IsStatusReadyToUse());
		Assert.False(App.cameraManager.menuBgCamera.GetComponent<UICamera>().enabled);
		Assert.True(other.moneyWindow.IsOpen);
		Assert.Equal(120, other.moneyWindow.GetDispMoney());
		Assert.Equal(string.Empty, bar.titleBar.titleLabel.text);

		other.CloseButton();
		bar.CloseButton();
		Assert.False(other.currentTimeWindow.IsCreateWindow);
		Assert.False(other.batteryWindow.IsCreateWindow);
		Assert.True(other.moneyWindow.IsCreateWindow);		// moved out, then destroyed
		for (int i = 0; i < 5; i++) EngineHost.RunFrame(0.016f);
		Assert.False(other.moneyWindow.IsCreateWindow);
		Assert.False(bar.titleBar.IsCreateWindow);
		Assert.True(other.CheckQuitEnd() && bar.CheckQuitEnd());
		EngineHost.Reset();
	}
}
