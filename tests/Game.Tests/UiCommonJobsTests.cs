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

	static void Touch(bool down, Vector2 pos)
	{
		EngineHost.SetMouseButton(0, down, pos);
		EngineHost.RunFrame(0.016f);
	}

	// job: the flick over the tabs (FlickTabArea, read by the skill-point tabs as FlickArea.Result): a press that
	// starts inside the table's box and is let go 5 or more pixels aside flicks that way; the box follows the
	// table entry asked for, and mirroring flips the child colliders
	[Fact]
	public void FlickTabArea_FlicksFromInsideItsTableBoxAndFollowsTheEntryAskedFor()
	{
		EngineHost.Reset();
		App.cameraManager = new GameObject("cameras").AddComponent<AppCameraManager>();
		Camera cam = App.cameraManager.menuCamera = Child<Camera>(App.cameraManager.gameObject, "MenuCamera");
		cam.orthographic = true;
		cam.transform.localPosition = new Vector3(0f, 0f, -10f);
		while (UICamera.GetLockCount() > 0) UICamera.UnlockInput("test");	// locks left by other screens
		new GameObject("UICamera").AddComponent<UICamera>();
		new GameObject("GameInputManager").AddComponent<GameInputManager>();
		var go = new GameObject("tabs");
		go.AddComponent<BoxCollider>();
		var flick = go.AddComponent<FlickTabArea>();
		flick.colliderTable = new[] {
			new FlickTabArea.BoxParam { center = new Vector3(-2f, 0f, 0f), size = new Vector3(2f, 2f, 0f) },
			new FlickTabArea.BoxParam { center = new Vector3(2f, 0f, 0f), size = new Vector3(2f, 2f, 0f) },
		};
		EngineHost.RunFrame(0.016f);
		flick.SetFlickAreaCollider(0);
		EngineHost.RunFrame(0.016f);
		Vector2 left = cam.WorldToScreenPoint(new Vector3(-2f, 0f, 0f));
		Vector2 right = cam.WorldToScreenPoint(new Vector3(2f, 0f, 0f));

		var got = new System.Collections.Generic.List<FlickArea.FlickDirection>();
		Touch(true, left);
		Touch(false, left + new Vector2(6f, 0f));
		got.Add(flick.Result);
		Touch(true, left);
		Touch(false, left + new Vector2(-3f, 0f));			// too short
		got.Add(flick.Result);
		Touch(true, right);								// outside entry 0's box
		Touch(false, right + new Vector2(-20f, 0f));
		got.Add(flick.Result);
		flick.SetFlickAreaCollider(1);
		EngineHost.RunFrame(0.016f);
		Touch(true, right);
		Touch(false, right + new Vector2(-20f, 0f));
		got.Add(flick.Result);
		Assert.Equal(new[] { FlickArea.FlickDirection.Right, FlickArea.FlickDirection.None, FlickArea.FlickDirection.None, FlickArea.FlickDirection.Left }, got);

		flick.IsMirror = true;
		Assert.Equal(-2f, go.GetComponent<BoxCollider>().center.x);
		EngineHost.Reset();
	}

	// job: the menu background (BackGroundUI in the scene; the resident UI load brings its atlases; the world
	// map, towns and scripts show it with DispStart): built once its atlas is in, shown, a solid colour, made to
	// follow another transform, taken down with DispEnd
	[Fact]
	public void Background_BuiltFromTheResidentAtlasShownFollowingAndTakenDown()
	{
		EngineHost.Reset();
		NGUIResidentResource.LoadType = NGUIResource.LoadType.Resources;
		try {
			App.cameraManager = new GameObject("cameras").AddComponent<AppCameraManager>();
			Camera cam = App.cameraManager.menuBgCamera = Child<Camera>(App.cameraManager.gameObject, "MenuBgCamera");
			var assets = new GameObject("assets");
			assets.SetActive(false);
			foreach (string path in new[] { BackGroundUI.DEFAULT_PREFAB_PATH, BackGroundUI.PARTYTALK_PREFAB_PATH }) {
				GameObject atlas = Child<UIAtlas>(assets, path).gameObject;
				EngineHost.AddResource(path, atlas);
			}
			foreach (string path in new[] { BackGroundUI.DEFAULT_PREFAB_PATH, BackGroundUI.PARTYTALK_PREFAB_PATH }) {
				if (NGUIResource.Instance != null && NGUIResource.Instance.IsLoaded(path)) NGUIResource.Instance.Unload(path);	// left by other tests
			}
			var load = NGUIResidentResource.Load();		// as App.LoadResidentUI at the title
			while (load.MoveNext()) { }
			var panel = new GameObject("BackGroundPanel").AddComponent<UIPanel>();
			var bg = Child<BackGroundUI>(panel.gameObject, "BackGroundUI");
			bg._panel = panel;
			EngineHost.RunFrame(0.016f);
			Assert.True(BackGroundUI.IsPrepareEnd());
			UISprite sprite = bg.GetComponentInChildren<UISprite>();
			Assert.Equal(new Vector3(640f, 1136f, 1f), sprite.transform.localScale);

			BackGroundUI.DispStart(true, BackGroundUI.DEFAULT_PREFAB_PATH);
			BackGroundUI.Instance.SetSolidColor(Color.black);
			Assert.True(panel.gameObject.activeSelf);
			Assert.Equal(CameraClearFlags.SolidColor, cam.clearFlags);
			Assert.Equal(0, cam.cullingMask);
			var target = new GameObject("target").transform;
			target.localPosition = new Vector3(10f, -20f, 5f);
			bg.transform.localPosition = new Vector3(0f, 0f, 3f);
			BackGroundUI.BackGroundUITransformSync = target;
			BackGroundUI.MoveSyncFlg = true;
			EngineHost.RunFrame(0.016f);
			Assert.Equal(new Vector3(10f, -20f, 3f), bg.transform.localPosition);

			BackGroundUI.DispEnd();
			Assert.False(panel.gameObject.activeSelf);
			Assert.Equal(CameraClearFlags.Depth, cam.clearFlags);
			Assert.Equal(1 << 19, cam.cullingMask);
		}
		finally {
			NGUIResidentResource.LoadType = NGUIResource.LoadType.AssetBundle;
			EngineHost.Reset();
		}
	}

	// job: description texts (DescriptionMsg, as the field spell list shows them: FieldMagicTopWindow's
	// SetDescriptionMagic): the action's description and its MP cost, or the MP-short text when the caster lacks
	// it, in the menu's common messages as the menu load reads them
	[Fact]
	public void Description_SpellShowsItsDescriptionAndCostOrTheMpShortText()
	{
		EngineHost.Reset();
		try {
			lang_func.SetLanguageCode(eDQ_LANG_CODE.LANG_USA, false);
			MessageTextTests.ClearCommonMsg();
			dq_menu.DQCommandLoad(null, 0, 0, 0);
			var param = new CMonsterParam();			// the battle's action table, with the costs
			param.Init();
			param.Load(new BytePtr());
			dq_battle.monsterAI.Load(new BytePtr(), param);
			dq_main.SaveData = new CDqSaveData();
			dq_main.SaveData.UserData.JoinPartyChara(0);
			int cost = btl_act.bactGetActionData(ACTION_LIST_E.ATTACK).usedMP;
			var label = new GameObject("description").AddComponent<UILabel>();

			DescriptionMsg.Spell(DescriptionMsg.AddLabel(label), ACTION_LIST_E.ATTACK, 0);
			Assert.Equal("Strikes one enemy with the weapon in hand.\nMP: " + cost, label.text);
			DescriptionMsg.SpellMpNotEnough(DescriptionMsg.AddLabel(label), ACTION_LIST_E.ATTACK, 0);
			Assert.Equal("Strikes one enemy with the weapon in hand.\nNot enough MP (" + cost + " needed).", label.text);
		}
		finally {
			dq_battle.monsterAI = new CMonsterAI();
			MessageTextTests.ClearCommonMsg();
			EngineHost.Reset();
		}
	}
}
