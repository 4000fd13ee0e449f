// Tests of the input jobs: the back key and the quit dialog, input locks, the pad control of the main loop.
using UnityEngine;
using Xunit;

namespace GameTests;

using Assert = Xunit.Assert;

public class InputJobsTests
{
	static void ReleaseLocks() { while (UICamera.GetLockCount() > 0) UICamera.UnlockInput("test"); }

	static void TapKey(KeyCode key)
	{
		EngineHost.SetKey(key, true);
		EngineHost.RunFrame(0.02f);
		EngineHost.SetKey(key, false);
	}

	static T Child<T>(GameObject parent, string name) where T : Component
	{
		var go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go.AddComponent<T>();
	}

	// the field's GUI as its prefabs hold it: the manager with the controller, the auto-run panel and
	// the pad window, whose prefab holds the 8-way pad, its arrows, frame, centre button and positions.
	static VirtualPadWindow BuildFieldPad(out GameObject autoBtn)
	{
		EngineHost.Reset();
		SceneEventTests.NewApp();	// the asset manager the windows load by
		var fgm = new GameObject("FieldGUI").AddComponent<FieldGUIManager>();
		fgm.enabled = false;	// its Start loads the back button window
		var ctrl = new GameObject("controller").AddComponent<FieldController>();
		ctrl.AutoPanel = new GameObject("auto").AddComponent<AutoPanelWindow>();
		ctrl.AutoPanel.enabled = false;
		autoBtn = new GameObject("autoBtn");
		autoBtn.transform.localPosition = new Vector3(100f, -50f, 0f);
		ctrl.AutoPanel.windowInstance = autoBtn;
		ctrl.CameraControl = new GameObject("cam").AddComponent<FieldCameraControl>();
		fgm._controller = ctrl;
		var held = new GameObject("held");	// parts the pad only refers to
		held.SetActive(false);
		var msg = new GameObject("MessageWindowManager");
		msg.SetActive(false);
		var mwm = msg.AddComponent<MessageWindowManager>();
		mwm._controller = held.AddComponent<MessageWindowControl>();
		mwm._window = held.AddComponent<MessageWindow>();
		msg.SetActive(true);

		var win = new GameObject("joy").AddComponent<VirtualPadWindow>();
		win.windowPrefab = PadPrefab();
		fgm._joyWindow = win;
		for (int f = 0; f < 4; f++) EngineHost.RunFrame(0.02f);
		return win;
	}

	// the pad window's prefab: the 8-way pad, its arrows, frame, centre button and positions
	internal static GameObject PadPrefab()
	{
		var assets = new GameObject("assets");
		assets.SetActive(false);	// a prefab asset runs no Awake
		var prefab = new GameObject("pad");
		prefab.transform.parent = assets.transform;
		prefab.AddComponent<BoxCollider>().size = new Vector3(200f, 200f, 1f);
		var tag = prefab.AddComponent<PrefabTag>();
		var pad = prefab.AddComponent<VirtualPadDir8>();
		pad.buttonBase = Child<UISprite>(prefab, "base");
		tag.otherGameObjectList = new[] { Child<UISprite>(prefab, "frame").gameObject };
		tag.prefabChildList = new PrefabChildTag[9];
		for (int i = 0; i < 9; i++) {
			tag.prefabChildList[i] = Child<PrefabChildTag>(prefab, "arrow" + i);
			tag.prefabChildList[i].spriteList = new[] { tag.prefabChildList[i].gameObject.AddComponent<UISprite>() };
		}
		for (int i = 0; i < 8; i++) {
			var dir = new GameObject("dir" + i);
			dir.transform.parent = prefab.transform;
			var b = Child<UIImageButton>(dir, "btn");
			b.target = b.gameObject.AddComponent<UISprite>();
			b.normalSprite = "n";
			b.pressedSprite = "p";
			pad.btnObject[i] = dir;
		}
		var center = Child<PrefabChildTag>(prefab, "center");
		center.spriteList = new[] { Child<UISprite>(center.gameObject, "s0"), Child<UISprite>(center.gameObject, "s1"), Child<UISprite>(center.gameObject, "s2") };
		center.gameObject.AddComponent<BoxCollider>();
		center.gameObject.AddComponent<VirtualPadCenterButton>();
		tag.positionList = new Transform[3];
		for (int i = 0; i < 3; i++) {
			tag.positionList[i] = new GameObject("pos" + i).transform;
			tag.positionList[i].parent = prefab.transform;
			tag.positionList[i].localPosition = new Vector3(-300f + 300f * i, -200f, 0f);
		}

		return prefab;
	}

	// the field at a_1 with its screen: the pad taken by InitControl as the screen starts, then let go by the
	// main loop as the walk begins (StartControl)
	internal static VirtualPadDir8 BootFieldWithPad(out Vector2 origin, System.Action atStart = null)
	{
		CoreTests.BootA1(atStart);
		FieldJobsTests.FieldScreen();
		VirtualPadDir8 pad = FieldGUIManager.GUIPad;
		Assert.Same(FieldGUIManager.GUIVPad.Pad, pad);
		Assert.True(pad.enabled);				// not blocked: control has started
		UICamera.fallThrough = pad.gameObject;	// NGUI's raycast would hit the pad's collider
		origin = pad.transform.position;		// the pad's centre on the screen, as the pad works it out
		TouchInputEventBase.AdjustPos(ref origin, true);
		TouchInputEventBase.ConvertAxisGUIToUnity(ref origin, origin);
		TouchInputEventBase.ConvertBaseToRealPos(ref origin, origin);
		return pad;
	}

	// the pad updates before the UI camera sends the touch: it sees it the frame after
	static void Touch(bool down, Vector2 pos)
	{
		EngineHost.SetMouseButton(0, down, pos);
		EngineHost.RunFrame(1f / 30f);
		EngineHost.RunFrame(1f / 30f);
	}

	static string ArrowSprite(VirtualPadDir8 pad, int dir) { return pad.btnObject[dir].GetComponentInChildren<UIImageButton>().target.spriteName; }

	[Fact]
	public void VirtualPad_PressingAndDraggingRightGivesTheMainLoopTheRightDirection()
	{
		VirtualPadDir8 pad = BootFieldWithPad(out Vector2 origin);
		Vector3 start = mloop.GetMainScene().GetControlChara().GetPosition();
		Touch(true, origin);
		Touch(true, origin + new Vector2(300f, 0f));
		Assert.True(pad.isOperating);
		Assert.Equal(new Vector2(1f, 0f), pad.direction);
		Assert.Equal("p", ArrowSprite(pad, 4));		// the right arrow lights
		dq_ctrl_ext.GetCtrlInputVolume(out float mx, out float my, false);	// what the main loop reads
		Assert.Equal(1f, mx);
		Assert.Equal(0f, my);
		// the main loop's walk step moves the control character right (+x) while the pad is held
		Touch(true, origin + new Vector2(300f, 0f));
		Vector3 now = mloop.GetMainScene().GetControlChara().GetPosition();
		Assert.True(now.x > start.x);
		Assert.Equal(start.z, now.z, 3);
		EngineHost.Reset();
	}

	// the walk step's rules: no input no move; under half tilt walk speed, over it run speed (per second, by the map's rate)
	[Fact]
	public void Walk_NoInputStaysWalkUnderHalfTiltRunOver()
	{
		VirtualPadDir8 pad = BootFieldWithPad(out Vector2 origin);
		dqCScene scene = mloop.GetMainScene();
		CCharacter2 chara = scene.GetControlChara();
		float rate = dq_move.dqCtrlMapMoveRate(scene.GetNowMapNo());
		var tilt = typeof(VirtualPadDir8).GetField("directionValue", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
		float Frame(Vector2 dir)
		{
			tilt.SetValue(pad, dir);		// the stick's tilt, as the drag sets it
			Vector3 p = chara.GetPosition();
			EngineHost.RunFrame(1f / 30f);
			return (chara.GetPosition() - p).magnitude;
		}
		Assert.Equal(0f, Frame(Vector2.zero));
		Assert.Equal(ConstDef.PlayerWalkSpeed * rate / 30f, Frame(new Vector2(0.3f, 0f)), 3);
		Assert.Equal(ConstDef.PlayerRunSpeed * rate / 30f, Frame(new Vector2(0f, 1f)), 3);
		EngineHost.Reset();
	}

	[Fact]
	public void VirtualPad_DeadZoneEightDirectionsAndReleaseStops()
	{
		VirtualPadDir8 pad = BootFieldWithPad(out Vector2 origin);
		Touch(true, origin);
		float dead = 40f * TouchInputEventBase.ConvertRatio_GUIBaseToRealScreen.x / 2f;
		Touch(true, origin + new Vector2(dead * 0.9f, 0f));	// inside the dead zone: no direction
		Assert.True(pad.isOperating);
		Assert.Equal(Vector2.zero, pad.direction);
		Vector2 r = TouchInputEventBase.ConvertRatio_GUIBaseToRealScreen;
		Touch(true, origin + new Vector2(-300f * r.x, 300f * r.y));	// up-left on the base screen: the diagonal arrow
		Assert.Equal(-0.7071f, pad.direction.x, 3);
		Assert.Equal(0.7071f, pad.direction.y, 3);
		Assert.Equal("p", ArrowSprite(pad, 7));
		Assert.Equal("n", ArrowSprite(pad, 4));
		Touch(true, origin + new Vector2(-300f * r.x, 100f * r.y));	// 18 degrees above left: still left
		Assert.Equal("p", ArrowSprite(pad, 0));
		Assert.Equal("n", ArrowSprite(pad, 7));
		Touch(true, origin + new Vector2(0f, -300f));		// down
		Assert.Equal("p", ArrowSprite(pad, 2));
		Touch(false, origin + new Vector2(0f, -300f));		// let go: it stops
		Assert.False(pad.isOperating);
		Assert.Equal(Vector2.zero, pad.direction);
		Assert.Equal("n", ArrowSprite(pad, 2));
		EngineHost.Reset();
	}

	[Fact]
	public void VirtualPad_SpeedUpIsTheMainLoopsButtonAndAutoRunShowsOnThePanel()
	{
		var win = BuildFieldPad(out GameObject autoBtn);
		Assert.True(win.Pad.IsReadyVirtualPad);
		var pc = new CPadControl();
		pc.Initialize();
		win.PressSpeedUp();
		Assert.True(pc.Btn(32));
		Assert.True(FieldGUIManager.Controller.AutoPanel.GetPressed());
		win.PressSpeedUp();
		Assert.False(pc.Btn(32));
		win.PressAutoRun();
		Assert.True(win.Pad.isAutorun);
		Assert.True(FieldGUIManager.Controller.AutoPanel.GetPressed());
		Assert.False(win.Pad.collider.enabled);		// the pad hides while it runs
		win.Pad.Show(false);						// hiding the pad stops the run
		Assert.False(win.Pad.isAutorun);
		Assert.False(FieldGUIManager.Controller.AutoPanel.GetPressed());
		EngineHost.Reset();
	}

	[Fact]
	public void VirtualPad_SmallSizeMovesTowardsItsCornerAndMirrorFlipsTheAutoButton()
	{
		var win = BuildFieldPad(out GameObject autoBtn);
		Transform pad = win.windowInstance.transform;
		win.ChangeSize(2, VirtualPadWindow.VirtualPadSize.Small);
		Assert.Equal(VirtualPadWindow.PadSmallRate, pad.localScale.x, 5);
		float shift = (250f - 250f * VirtualPadWindow.PadSmallRate) / 2f;
		Assert.Equal(300f + shift, pad.localPosition.x, 3);
		Assert.Equal(-200f - shift + 23f, pad.localPosition.y, 3);
		win.ChangeSize(0, VirtualPadWindow.VirtualPadSize.Large);
		Assert.Equal(new Vector3(-300f, -200f, 0f), pad.localPosition);
		Assert.Equal(1f, pad.localScale.x);
		win.Mirror(0, VirtualPadWindow.VirtualPadSize.Large, true);
		win.PressAutoRun();
		win.PressAutoRun();			// the auto button goes back to its place, now mirrored
		Assert.Equal(-100f, autoBtn.transform.localPosition.x);
		EngineHost.Reset();
	}

	[Fact]
	public void BackKey_PressesCloseOnTheTopWindowAndLocksInput()
	{
		EngineHost.Reset();
		ReleaseLocks();
		new GameObject("ui").AddComponent<UICamera>();
		var win = new GameObject("close").AddComponent<iCloseBtnWindow>();
		UICamera.PushInterface(win);		// as iCloseBtnWindow.Open does
		TapKey(KeyCode.Escape);
		EngineHost.RunFrame(0.02f);
		Assert.Equal(1, UICamera.GetLockCount());
		UICamera.PopInterface(win);
		ReleaseLocks();
		EngineHost.Reset();
	}

	[Fact]
	public void PhysicalButtonManager_TheTopWindowDecidesElseTheQuitDialogWaitsForNoLocks()
	{
		EngineHost.Reset();
		ReleaseLocks();
		var mgr = new PhysicalButtonManager();
		mgr.Init();
		var win = new GameObject("close").AddComponent<iCloseBtnWindow>();
		mgr.PushInterface(win);
		mgr.PushInterface(new GameObject("plain").AddComponent<UISprite>());	// not a back-key window: not pushed
		TapKey(KeyCode.Escape);
		mgr.CheckPhysicalButton();
		Assert.True(mgr.IsPressedEscape());
		Assert.False(mgr.CanOpenQuitDialog());		// the close window never lets it open
		mgr.SendMessagePressPhysicalButton();
		Assert.Equal(1, UICamera.GetLockCount());	// the window pressed close
		Assert.Same(win.gameObject, mgr.PopInterface());
		Assert.Null(mgr.PopInterface());
		Assert.False(mgr.CanOpenQuitDialog());		// no window: only with no lock held
		UICamera.UnlockInput("test");
		Assert.True(mgr.CanOpenQuitDialog());
		mgr.SendMessageOpenQuitDialog();			// no quit dialog flow: nothing opens
		EngineHost.RunFrame(0.02f);
		mgr.CheckPhysicalButton();
		Assert.False(mgr.IsPressed(KeyCode.Escape));	// a key counts only in the frame it is let go
		mgr.Term();
		EngineHost.Reset();
	}

	// the quit dialog (App's flow) is the device's: the game goes on until its OK comes back, then ends
	[Fact]
	public void QuitDialog_TheDevicesDialogsOkEndsTheGame()
	{
		CoreTests.Boot(DQLOOP.DBG_MENU, 10, out App app);
		var mgr = new PhysicalButtonManager();
		mgr.Init();
		mgr.SendMessageOpenQuitDialog();
		for (int f = 0; f < 10; f++) EngineHost.RunFrame(1f / 30f);
		Assert.False(EngineHost.QuitRequested);		// the dialog is up, not answered
		EngineHost.SetJavaAnswer("ShowAppQuitDialog", "");
		for (int f = 0; f < 10 && !EngineHost.QuitRequested; f++) EngineHost.RunFrame(1f / 30f);
		Assert.True(EngineHost.QuitRequested);
		Assert.NotNull(GameObject.Find("quitCamera"));	// through App.Quit
		EngineHost.Reset();
	}

	[Fact]
	public void PadControl_AButtonRequestHoldsForOneMainLoopStep()
	{
		string log = CoreTests.Boot(DQLOOP.DBG_MENU, 10, out App app);
		Assert.DoesNotContain("Exception", log);
		CPadControl pc = mloop.GetMainPadCtrl();
		pc.SetBtnRequest(45, true);			// as the tutorial's button does
		EngineHost.RunFrame(1f / 30f);
		Assert.True(pc.Btn(45));
		EngineHost.RunFrame(1f / 30f);
		Assert.False(pc.Btn(45));
		EngineHost.Reset();
	}

	[Fact]
	public void PadControl_KeysOutsideTheTablesAreIgnored()
	{
		var pc = new CPadControl();
		pc.Initialize();
		var pad = new CGamePad();
		pad.Init(0, 0);
		Assert.False(pc.RegisterBtn(128, null));
		pc.SetBtnRequest(1005, true);
		Assert.Null(pc.GetBtnSetting(-1));
		Assert.False(pc.Btn(200));
		Assert.False(pc.RegisterAnalog(32, 0));
		Assert.Equal(0f, pc.Analog(32));
		Assert.True(pc.RegisterBtn(3, (ref bool f) => f = true));	// a registered hook sets the button each update
		pc.Update(pad);
		Assert.True(pc.Btn(3));
		pc.Initialize();
		pc.Update(pad);
		Assert.False(pc.Btn(3));
	}

	// job: tap anywhere to advance (the event's _ANY_TAP_WAIT, run by the main loop, waits until the
	// FieldNGUI scene's GameInputManager, NGUI's generic handler, hears a click anywhere on the screen; two in a row
	// take a tap each)
	[Fact]
	public void AnyTapWait_TheMainLoopsEventWaitsUntilATapAnywhere()
	{
		CoreTests.BootA1();
		ReleaseLocks();		// left by windows of other screens
		new GameObject("GameInputManager").AddComponent<GameInputManager>();
		new GameObject("ui").AddComponent<UICamera>();
		var code = new[] { new[] { VMCODE_T.CALL, 0, 0 }, new[] { VMCODE_T.CALL, 0, 0 }, new[] { VMCODE_T.END, 0, 0 } };
		ScriptFunc.SetEventScript(SceneEventTests.Script(new[] { new[] { 1, 0 } }, new[] { "_ANY_TAP_WAIT" }, code));
		dq_main.EvBoot.SetBootTask(1, 1);
		for (int f = 0; f < 5; f++) EngineHost.RunFrame(1f / 30f);
		Assert.Equal(CM.CM_EVENT, dq_main.GetMainCtrlMode());		// still waiting
		EngineHost.SetMouseButton(0, true, new Vector3(10f, 10f, 0f));
		EngineHost.RunFrame(1f / 30f);
		EngineHost.SetMouseButton(0, false, new Vector3(10f, 10f, 0f));
		EngineHost.RunFrame(1f / 30f);
		Assert.Equal(CM.CM_EVENT, dq_main.GetMainCtrlMode());		// a press alone goes on waiting; the click is heard after the loop's step
		for (int f = 0; f < 5; f++) EngineHost.RunFrame(1f / 30f);
		Assert.Equal(CM.CM_EVENT, dq_main.GetMainCtrlMode());		// the second wait needs a tap of its own
		EngineHost.SetMouseButton(0, true, new Vector3(10f, 10f, 0f));
		EngineHost.RunFrame(1f / 30f);
		EngineHost.SetMouseButton(0, false, new Vector3(10f, 10f, 0f));
		for (int f = 0; f < 3; f++) EngineHost.RunFrame(1f / 30f);
		Assert.Equal(CM.CM_NORMAL, dq_main.GetMainCtrlMode());
		Assert.False(GameInputManager.Get().IsAnywhereClick());		// a click lasts one input update
		EngineHost.Reset();
	}

	// job: input locks: while a fanfare plays the game's input manager (NGUI's generic handler) holds an
	// input lock, so a tap goes unheard; the lock goes when the fanfare is closed
	[Fact]
	public void InputLock_HeldWhileAFanfarePlaysSoATapGoesUnheard()
	{
		EngineHost.Reset();
		ReleaseLocks();
		mloop.GetStrmManager().Finish();
		mloop.GetStrmManager().Initialize();
		snd_strm.InitStream(40);
		new GameObject("GameInputManager").AddComponent<GameInputManager>();
		new GameObject("ui").AddComponent<UICamera>();
		EngineHost.RunFrame(1f / 30f);
		GUISound.PlayMeLimit(52, 0.5f);
		EngineHost.RunFrame(1f / 30f);
		Assert.Equal(1, UICamera.GetLockCount());
		EngineHost.SetMouseButton(0, true, Vector3.zero);
		EngineHost.RunFrame(1f / 30f);
		EngineHost.SetMouseButton(0, false, Vector3.zero);
		EngineHost.RunFrame(1f / 30f);
		Assert.False(GameInputManager.Get().IsAnywhereClick());
		Assert.False(GameInputManager.Get().IsAnywherePress());

		for (int f = 0; f < 30 && GUISound.MonitorMe(); f++) EngineHost.RunFrame(1f / 30f);	// as the inn watches it
		EngineHost.RunFrame(1f / 30f);
		Assert.Equal(0, UICamera.GetLockCount());
		// the manager told not to block: no lock while one plays
		GameInputManager.Get().SetMeInputBlock(false);
		GUISound.PlayMeLimit(52, 0.5f);
		EngineHost.RunFrame(1f / 30f);
		Assert.Equal(0, UICamera.GetLockCount());
		dq_sound.CloseStreamingMe();
		GUISound.MonitorMe();
		EngineHost.Reset();
	}

	// job: the back key from the start: App hands NGUI's back-key stack to a PhysicalButtonManager; a window
	// on top takes the key (its close), and with none the quit dialog (App's flow, the device's dialog) opens and its OK ends the game
	[Fact]
	public void BackKey_TheTopWindowClosesElseTheQuitDialogEndsTheGame()
	{
		CoreTests.BootA1();
		ReleaseLocks();
		new GameObject("ui").AddComponent<UICamera>();
		EngineHost.SetJavaAnswer("ShowAppQuitDialog", "");	// the device's quit dialog: OK
		var win = new GameObject("close").AddComponent<iCloseBtnWindow>();
		UICamera.PushInterface(win);		// as iCloseBtnWindow.Open does
		TapKey(KeyCode.Escape);
		EngineHost.RunFrame(1f / 30f);
		Assert.Equal(1, UICamera.GetLockCount());	// the window pressed its close
		Assert.False(EngineHost.QuitRequested);
		UICamera.PopInterface(win);
		TapKey(KeyCode.Escape);
		EngineHost.RunFrame(1f / 30f);
		Assert.False(EngineHost.QuitRequested);		// not while input is locked
		ReleaseLocks();
		TapKey(KeyCode.Escape);
		for (int f = 0; f < 10 && !EngineHost.QuitRequested; f++) EngineHost.RunFrame(1f / 30f);
		Assert.True(EngineHost.QuitRequested);
		EngineHost.Reset();
	}
}
