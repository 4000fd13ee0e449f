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

	[Fact]
	public void QuitDialog_OpeningItEndsTheGame()
	{
		CoreTests.Boot(DQLOOP.DBG_MENU, 10, out App app);
		var mgr = new PhysicalButtonManager();
		mgr.Init();
		var flow = new GameObject("quit").AddComponent<QuitDialogFlow>();
		Assert.Same(flow, QuitDialogFlow.Get());
		mgr.SendMessageOpenQuitDialog();
		for (int f = 0; f < 10 && !EngineHost.QuitRequested; f++) EngineHost.RunFrame(1f / 30f);
		Assert.True(EngineHost.QuitRequested);
		Object.Destroy(flow.gameObject);
		EngineHost.RunFrame(0.02f);
		Assert.Null(QuitDialogFlow.Get());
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
}
