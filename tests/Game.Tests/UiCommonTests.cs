// Tests of the common UI part: state flows, button invokes, input buttons, circular list pages and the console-era list manager.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace GameTests;

using Assert = Xunit.Assert;

/// <summary>
/// Most tests start and end with EngineHost.Reset, so objects, input and frame state from one test
/// never reach the next. The list manager, tactics list and cursor record tests build plain objects
/// and skip it.
/// </summary>
public class UiCommonTests
{
	// a screen's flow as the menus write one: Begin turns updateStatus on, End off
	public class CountFlow : StateFlowBase
	{
		/// <summary>
		/// These count calls to UpdateStatus and Quit, so the tests can tell how many frames the
		/// flow ran and how often its close path ran.
		/// </summary>
		public int updates;
		public int quits;
		public override void Begin() { base.Begin(); updateStatus = true; }
		/// <summary>
		/// End only clears updateStatus and does not call the base. The test at 279 shows that this
		/// alone stops further UpdateStatus calls.
		/// </summary>
		public override void End() { updateStatus = false; }
		protected override void UpdateStatus() { updates++; }
		protected override void Quit() { quits++; }
	}

	/// <summary>
	/// Each method appends its own name to got, so tests can compare the order of calls. The
	/// methods are reached only through the method names the tests hand to invoke components.
	/// </summary>
	public class Handler : MonoBehaviour
	{
		public List<string> got = new List<string>();
		void PressTalk() { got.Add("PressTalk"); }
		void CountStop() { got.Add("CountStop"); }
	}

	/// <summary>
	/// Builds a fresh GameObject named name ("go" by default) and returns its single new component
	/// of type T.
	/// </summary>
	static T Make<T>(string name = "go") where T : Component { return new GameObject(name).AddComponent<T>(); }

	[Fact]
	public void StateFlow_RunsUpdateStatusEachFrameFromStartMenuUntilEnd()
	{
		EngineHost.Reset();
		var flow = Make<CountFlow>("flow");
		// A frame before StartMenu must leave updates at 0. Flow only starts counting once it is
		// started.
		EngineHost.RunFrame(0.016f);
		Assert.Equal(0, flow.updates);
		// enableState is turned on before StartMenu. The next test turns it off after StartMenu to
		// show the other case.
		flow.enableState = true;
		flow.StartMenu();
		// Two frames give exactly 2 updates: one UpdateStatus per frame while the flow runs.
		EngineHost.RunFrame(0.016f);
		EngineHost.RunFrame(0.016f);
		Assert.Equal(2, flow.updates);
		flow.End();
		// This frame after End must leave the count at 2.
		EngineHost.RunFrame(0.016f);
		Assert.Equal(2, flow.updates);
		EngineHost.Reset();
	}

	[Fact]
	public void StateFlow_DisabledStateStopsUpdatesAndQuitRunsOncePerBegin()
	{
		EngineHost.Reset();
		var flow = Make<CountFlow>("flow");
		flow.StartMenu();
		// Turning enableState off after StartMenu is enough to stop the next frame's UpdateStatus.
		// The test also shows the component itself ends up disabled.
		flow.enableState = false;
		EngineHost.RunFrame(0.016f);
		Assert.Equal(0, flow.updates);
		Assert.False(flow.enabled);

		// the close button takes the windows down once, until the flow begins again
		flow.CloseButton();
		// CloseButton followed by CallQuit counts a single Quit. Begin at 301 re-arms it, so the
		// next CallQuit brings the count to 2.
		flow.CallQuit();
		Assert.Equal(1, flow.quits);
		Assert.True(flow.CheckQuitEnd());
		flow.Begin();
		flow.CallQuit();
		Assert.Equal(2, flow.quits);
		EngineHost.Reset();
	}

	[Fact]
	public void ButtonInvoke_ClickCallsTheHandlerByName()
	{
		EngineHost.Reset();
		var h = Make<Handler>("window");
		var button = Make<UIButtonInvoke>("button");
		// Binds the button to target h and method name "PressTalk" with no delay, so the OnClick
		// message calls the handler at once.
		UIButtonInvoke.SetInvokeParameter(button, h, "PressTalk");
		button.SendMessage("OnClick");
		Assert.Equal(new[] { "PressTalk" }, h.got);
		EngineHost.Reset();
	}

	[Fact]
	public void ButtonInvoke_DelayedDisabledAndUnsetCalls()
	{
		EngineHost.Reset();
		var h = Make<Handler>("window");
		var button = Make<UIButtonInvoke>("button");

		// a delay waits for its time
		UIButtonInvoke.SetInvokeParameter(button, h, "PressTalk", 0.1f);
		// With a 0.1 s delay nothing runs on the click itself. Three 0.05 s frames make 0.15 s,
		// which passes the delay, and exactly one call follows.
		button.SendMessage("OnClick");
		Assert.Empty(h.got);
		for (int i = 0; i < 3; i++) EngineHost.RunFrame(0.05f);
		Assert.Single(h.got);

		// a disabled button or one with no method calls nothing
		UIButtonInvoke.SetInvokeParameter(button, h, "PressTalk");
		// The button is re-enabled before the next two cases, so only the method name and the
		// target decide them.
		button.enabled = false;
		button.SendMessage("OnClick");
		button.enabled = true;
		UIButtonInvoke.SetInvokeParameter(button, h, "");
		button.SendMessage("OnClick");
		UIButtonInvoke.SetInvokeParameter(button, null, "PressTalk");
		button.SendMessage("OnClick");
		// None of the three clicks since the delayed one added an entry: a disabled button, an
		// empty method name and a null target each call nothing.
		Assert.Single(h.got);
		EngineHost.Reset();
	}

	[Fact]
	public void InputButton_PassesInputUntilEveryBlockIsReleased()
	{
		EngineHost.Reset();
		var b = Make<UIInputButton>("button");
		var got = new List<string>();
		b.ClickMethod = () => got.Add("click");
		b.PressMethod = p => got.Add("press " + p);
		// Trace: the press comes before any block, so it is recorded. Two blocks need two
		// releases. The click at 357 is dropped, the one at 359 is dropped with one block still
		// held, and only the click at 361 passes.
		b.SendMessage("OnPress", true);
		b.SendMessage("OnBlockInput", true);
		b.SendMessage("OnBlockInput", true);
		b.SendMessage("OnClick");
		b.SendMessage("OnBlockInput", false);
		b.SendMessage("OnClick");
		b.SendMessage("OnBlockInput", false);
		b.SendMessage("OnClick");
		Assert.Equal(new[] { "press True", "click" }, got);
		EngineHost.Reset();
	}

	/// <summary>
	/// panels is the number of page objects, pages the number of logical pages, and the label shows
	/// "current/total". InitPageNum is called after both counts are set.
	/// </summary>
	static NGUICircularListManager MakeCircular(int panels, int pages, UILabel label)
	{
		var man = new GameObject("list").AddComponent<NGUICircularListManager>();
		man.circularPages = new NGUICircularPage[panels];
		for (int i = 0; i < panels; i++) man.circularPages[i] = Make<NGUICircularPage>("page" + i);
		man.pageNumberLabel = label;
		man.SetPhysicalPageNum(panels);
		man.SetLogicalPageNum(pages);
		man.InitPageNum();
		return man;
	}

	[Fact]
	public void CircularList_PageTurnShowsTheNextPanelAndFillsIt()
	{
		EngineHost.Reset();
		var label = Make<UILabel>("label");
		var man = MakeCircular(2, 3, label);
		var filled = new List<string>();
		// Records the third and fourth arguments of the move-forward delegate for each page
		// filled.
		man.SetDelegateWhenMoveForward((o, t, p, l) => filled.Add(p + ":" + l));
		// From page 1 of 3, one turn forward gives "2/3". The delegate receives 1 and 1, panel 0
		// is hidden and panel 1 is shown.
		man.MoveForward(true);
		Assert.Equal("2/3", label.text);
		Assert.Equal(new[] { "1:1" }, filled);
		Assert.False(man.GetCircularPage(0).gameObject.activeSelf);
		Assert.True(man.GetCircularPage(1).gameObject.activeSelf);
		EngineHost.Reset();
	}

	[Fact]
	public void CircularList_EndsWrapOrCallTheNoMoveDelegate()
	{
		EngineHost.Reset();
		var label = Make<UILabel>("label");
		var man = MakeCircular(2, 3, label);

		// back from the first page wraps to the last
		man.MoveBack(true);
		Assert.Equal("3/3", label.text);
		Assert.Equal(1, man.currentPanelIndex);

		// with a no-move delegate the page stays
		int noMove = 0;
		man.SetDelegateWhenNoMoveForward((o, t, p, l) => noMove++);
		// On the last page with a no-move delegate set, a forward turn calls that delegate once
		// and leaves the label at "3/3".
		man.MoveForward(true);
		Assert.Equal(1, noMove);
		Assert.Equal("3/3", label.text);

		// restarting on a given panel and page
		man.RestartInitialPanel(man.GetCircularPage(0), 0);
		Assert.Equal("1/3", label.text);
		Assert.True(man.GetCircularPage(0).gameObject.activeSelf);

		// a single page does not turn
		man.SetLogicalPageNum(1);
		man.SetDelegateWhenNoMoveForward(null);
		man.MoveForward(true);
		Assert.Equal(0, man.currentPanelIndex);
		EngineHost.Reset();
	}

	public class Entry { public int v; }

	[Fact]
	public void ListMan_WalksAddsAndRemovesByIdAndKey()
	{
		var man = new CListMan<Entry>();
		// NewList takes an id and a delete key and returns the new entry. Entries 2 and 3 share
		// key 1, which RemoveDeleteKey uses at 451.
		man.NewList(1, (DELETE_KEY)0).v = 10;
		man.NewList(2, (DELETE_KEY)1).v = 20;
		man.NewList(3, (DELETE_KEY)1).v = 30;
		Assert.Equal(3, man.GetNum());

		var seen = new List<int>();
		// The first GetStart returns 0 and a second call returns -1. Get(out id) then walks the
		// entries and returns null past the last.
		Assert.Equal(0, man.GetStart());
		Assert.Equal(-1, man.GetStart());
		int id;
		Entry e;
		while ((e = man.Get(out id)) != null) seen.Add(id * 100 + e.v);
		// Each value is id*100+v, so entry id 1 with v 10 gives 110. The walk order follows the
		// order of NewList calls.
		Assert.Equal(new[] { 110, 220, 330 }, seen);
		// past the end Back steps onto the last entry
		man.Back();
		// GetEnd's result is not checked. It only ends the walk before the removals.
		Assert.Equal(30, man.Get(out id).v);
		man.GetEnd();

		// RemoveID drops one entry (3 to 2). RemoveDeleteKey(1) then drops both entries keyed 1,
		// leaving 0.
		man.RemoveID(1);
		Assert.Equal(2, man.GetNum());
		man.RemoveDeleteKey((DELETE_KEY)1);
		Assert.Equal(0, man.GetNum());
	}

	public enum TestStatus { None, Wait, Ready }

	// a screen's flow with its status as the menus write one
	public class TestFlow : StateFlowBaseTemplate<TestFlow, TestStatus>
	{
		public List<TestStatus> seen = new List<TestStatus>();
		/// <summary>
		/// Awake runs as soon as the component is added, so Get at 477 already returns this
		/// instance.
		/// </summary>
		void Awake() { InitInstance(this); }
		/// <summary>
		/// Begin queues Wait, which UpdateStatus applies on its first frame.
		/// </summary>
		public override void Begin() { base.Begin(); updateStatus = true; SetNextStatus(TestStatus.Wait); }
		protected override TestStatus GetStatusReadyToUse() { return TestStatus.Ready; }
		protected override void UpdateStatus()
		{
			// The pending status is applied before it is recorded. A status queued here therefore
			// shows up one frame later: Wait, then Ready, then Ready again.
			ChangeNextStatus();
			seen.Add(currentStatus);
			if (currentStatus == TestStatus.Wait) SetNextStatus(TestStatus.Ready);
		}
	}

	[Fact]
	public void StateFlowTemplate_SingletonStepsToTheNextStatusEachFrame()
	{
		EngineHost.Reset();
		var flow = Make<TestFlow>("flow");
		Assert.Same(flow, StateFlowBaseTemplate<TestFlow, TestStatus>.Get());
		flow.StartMenu();
		// Before any frame the queued Wait has not been applied, so the status is not yet Ready.
		Assert.False(flow.IsStatusReadyToUse());
		EngineHost.RunFrame(0.016f);
		EngineHost.RunFrame(0.016f);
		EngineHost.RunFrame(0.016f);
		Assert.Equal(new[] { TestStatus.Wait, TestStatus.Ready, TestStatus.Ready }, flow.seen);
		Assert.True(flow.IsStatusReadyToUse());

		// destroying the flow clears the singleton
		Object.Destroy(flow.gameObject);
		EngineHost.RunFrame(0.016f);
		Assert.Null(StateFlowBaseTemplate<TestFlow, TestStatus>.Get());
		EngineHost.Reset();
	}

	/// <summary>
	/// Push registers a flow with callbacks that record back, close and bring, including bring's
	/// int argument. CloseAll exposes the protected CloseMenuFlowWindows.
	/// </summary>
	public class TestMenu : StateMenu
	{
		public List<string> got = new List<string>();
		void Awake() { InitFlowParam(); }
		public void Push(string name, StateFlowBase flow)
		{
			SetStateFlow(name, flow, () => got.Add("back " + name), () => got.Add("close " + name), t => got.Add("bring " + name + " " + t));
		}
		public void CloseAll() { CloseMenuFlowWindows(); }
	}

	[Fact]
	public void StateMenu_BackButtonGoesToTheTopFlowAndBackBringsThePreviousIn()
	{
		EngineHost.Reset();
		var menu = Make<TestMenu>("menu");
		var top = Make<CountFlow>("top");
		var sub = Make<CountFlow>("sub");
		// After two pushes the last one, "sub", is the current menu and its flow is the control
		// interface.
		menu.Push("top", top);
		menu.Push("sub", sub);
		Assert.Equal("sub", menu.GetCurrentMenuName());
		Assert.Same(sub, menu.GetControlInterface());

		// CallBackButton fires sub's back callback. BackStateFlow then returns to "top" and passes
		// 1 to top's bring callback.
		menu.CallBackButton();
		menu.BackStateFlow();
		Assert.Equal("top", menu.GetCurrentMenuName());
		menu.CallCloseButton();
		menu.BackStateFlow();		// the last flow backs out: there is none to bring in
		Assert.Equal(new[] { "back sub", "bring top 1", "close top" }, menu.got);

		// closing takes down every flow that was registered, once each
		menu.CloseAll();
		// A second CloseAll adds no Quit calls: each flow's quits stays at 1.
		menu.CloseAll();
		Assert.Equal(1, top.quits);
		Assert.Equal(1, sub.quits);
		EngineHost.Reset();
	}

	[Fact]
	public void StateMenu_BackWithRemoveDropsTheFlowAndAReturnTypeIsPassedOn()
	{
		EngineHost.Reset();
		var menu = Make<TestMenu>("menu");
		var top = Make<CountFlow>("top");
		var sub = Make<CountFlow>("sub");
		menu.Push("top", top);
		menu.Push("sub", sub);
		// This call hands 0 to top's bring callback, against 1 after the plain back in the test
		// above. With its second argument true, sub is dropped, so CloseAll quits only top.
		menu.BackStateFlow(StateMenu.BACKSTATE_RETURN, true);
		Assert.Equal(new[] { "bring top 0" }, menu.got);
		menu.CloseAll();
		Assert.Equal(1, top.quits);
		Assert.Equal(0, sub.quits);
		EngineHost.Reset();
	}

	[Fact]
	public void GUIWindow_StartCreatesThePrefabInstanceAndWiresItsButtons()
	{
		EngineHost.Reset();
		var h = Make<Handler>("owner");
		var prefab = new GameObject("prefab");
		// The prefab's local y of 40 must survive instancing (checked at 571). It is left
		// inactive, like the prefabs in the other window helpers.
		prefab.transform.localPosition = new Vector3(0f, 40f, 0f);
		var tag = prefab.AddComponent<PrefabTag>();
		var btn = new GameObject("btn").AddComponent<UIButtonInvoke>();
		btn.transform.parent = prefab.transform;
		tag.setInvokeList = new[] { btn };
		prefab.SetActive(false);

		var win = new GameObject("window").AddComponent<GUIWindow>();
		win.windowPrefab = prefab;
		// Wires the prefab tag's invoke buttons to h.PressTalk with no delay.
		win.invokeInf = new[] { new ButtonInvokeInf(h, "PressTalk", 0f) };
		Assert.False(win.IsCreateWindow);
		// No Create call is made. Two frames alone make the window build its instance under its
		// own transform.
		EngineHost.RunFrame(0.016f);
		EngineHost.RunFrame(0.016f);

		Assert.True(win.IsCreateWindow);
		Assert.NotNull(win.windowInstance);
		Assert.Same(win.transform, win.windowInstance.transform.parent);
		Assert.Equal(40f, win.windowInstance.transform.localPosition.y);
		// windowPrefabTag points into the instance, so clicking its first listed button reaches
		// the handler.
		win.windowPrefabTag.setInvokeList[0].SendMessage("OnClick");
		Assert.Equal(new[] { "PressTalk" }, h.got);
		EngineHost.Reset();
	}

	[Fact]
	public void ListUtility_TacticsListFillsPagesAndBlanksTheRest()
	{
		// With 4 rows a page, 6 valid entries make 2 pages of 4 and 2. The sixth entry, the second
		// on page 1, is the NULL type, and a third page does not exist.
		ListPageData data = new ListUtility().ApplyBattleTacticsList(4);
		Assert.Equal(2, data.totalPageNum);
		Assert.Equal(6, data.totalValidDataNum);
		Assert.Equal(4, data.GetPage(0).totalDataNum);
		Assert.Equal(2, data.GetPage(1).totalDataNum);
		Assert.Equal((int)PLAYER_AI_TYPE.LIFE, data.GetPage(0).GetData(2).item_no);
		Assert.Equal((int)PLAYER_AI_TYPE.NULL, data.GetPage(1).GetData(1).item_no);
		Assert.Null(data.GetPage(2));

		// the battle's list has no "none" row
		ListPageData battle = new ListUtility().ApplyBattleTacticsListForBattle(5);
		// The battle list holds one entry fewer, so 5 entries fit one page of 5.
		Assert.Equal(1, battle.totalPageNum);
		Assert.Equal(5, battle.totalValidDataNum);
	}

	[Fact]
	public void RadioButton_OneButtonOfAGroupIsOn()
	{
		EngineHost.Reset();
		// RadioButtonGroup is static state, cleared here and at the end so groups from other tests
		// cannot join.
		RadioButtonGroup.RemoveAllGroup();
		var a = Make<UIRadioButton>("a");
		var b = Make<UIRadioButton>("b");
		var c = Make<UIRadioButton>("c");
		// Only a and b share group 7. c is never added to a group.
		a.radioGroup = b.radioGroup = 7;
		RadioButtonGroup.Add(a);
		RadioButtonGroup.Add(b);
		var pressed = new List<string>();
		b.SetOnPressTrueDelegate(o => pressed.Add(o.name));
		// Clicking b turns a off. c, outside the group, stays on alone.
		a.SendMessage("OnClick");
		b.SendMessage("OnClick");
		c.SendMessage("OnClick");
		Assert.False(a.Value);
		Assert.True(b.Value);
		Assert.True(c.Value);
		// With control off, a click leaves b off. pressed keeps only the first click by b.
		b.controlIsEnabled = false;
		a.Value = true;
		b.SendMessage("OnClick");
		Assert.False(b.Value);
		Assert.Equal(new[] { "b" }, pressed);
		RadioButtonGroup.RemoveAllGroup();
		EngineHost.Reset();
	}

	public class MoveTween : UITweener
	{
		public float last = -1f;
		/// <summary>
		/// Records the last factor the tween applied, so tests can see whether it ran to 1 or back
		/// to 0.
		/// </summary>
		protected override void OnUpdate(float factor, bool isFinished) { last = factor; }
	}

	static GUIDelayWindow MakeDelayWindow(Handler h, out UIPanel panel)
	{
		var prefab = new GameObject("prefab");
		var tag = prefab.AddComponent<PrefabTag>();
		// The tween sits on the prefab's root, so after CreateStart its tag entry is the
		// instance's own GameObject (checked at 659).
		var tw = prefab.AddComponent<MoveTween>();
		tw.duration = 0.1f;
		tw.enabled = false;
		tag.tweenList = new UITweener[] { tw };
		panel = Make<UIPanel>("panel");
		var win = new GameObject("window").AddComponent<GUIDelayWindow>();
		// Parented under a panel whose active state the next test toggles.
		win.transform.parent = panel.transform;
		win.windowPrefab = prefab;
		win.finishedInvoke = new[] { new InvokeParam { activeScript = h, methodToInvoke = "PressTalk" } };
		return win;
	}

	[Fact]
	public void GUIDelayWindow_CreatesOnRequestMovesInAndIsDestroyedWhenMovedOut()
	{
		EngineHost.Reset();
		var h = Make<Handler>("owner");
		UIPanel panel;
		var win = MakeDelayWindow(h, out panel);
		EngineHost.RunFrame(0.016f);
		// Unlike GUIWindow, a frame alone creates nothing. CreateStart must be called.
		Assert.False(win.IsCreateWindow);

		win.CreateStart();
		Assert.True(win.IsCreateWindow);
		var inst = win.windowInstance;
		var tw = (MoveTween)win.windowPrefabTag.tweenList[0];
		Assert.Same(inst, tw.gameObject);
		win.MoveWindow(true);
		// Eight 0.02 s frames make 0.16 s, past the 0.1 s duration, so the factor reaches 1 with
		// no finish call yet.
		for (int i = 0; i < 8; i++) EngineHost.RunFrame(0.02f);
		Assert.Equal(1f, tw.last);
		Assert.Empty(h.got);

		// moving out plays the tween back, then the instance goes and the finish call is made
		win.MoveWindowAndDestroy();
		for (int i = 0; i < 8; i++) EngineHost.RunFrame(0.02f);
		Assert.Equal(0f, tw.last);
		Assert.False(win.IsCreateWindow);
		Assert.Null(win.windowInstance);
		// This uses Unity's == on purpose: a destroyed object compares equal to null although the
		// C# reference remains.
		Assert.True(inst == null);
		Assert.Equal(new[] { "PressTalk" }, h.got);
		EngineHost.Reset();
	}

	[Fact]
	public void GUIDelayWindow_UnderAHiddenPanelIsDestroyedAtOnce()
	{
		EngineHost.Reset();
		var h = Make<Handler>("owner");
		UIPanel panel;
		var win = MakeDelayWindow(h, out panel);
		EngineHost.RunFrame(0.016f);
		win.CreateStart();
		var inst = win.windowInstance;
		// Sets the factor to 1 without running any frame.
		win.MoveWindowImmediate(true);
		Assert.Equal(1f, ((MoveTween)win.windowPrefabTag.tweenList[0]).last);
		panel.gameObject.SetActive(false);
		// With the panel hidden, the instance goes at once with no frames run and no finish call.
		win.MoveWindowAndDestroy();
		Assert.False(win.IsCreateWindow);
		Assert.True(inst == null);
		Assert.Empty(h.got);
		EngineHost.Reset();
	}

	// the scene's UI camera: an orthographic camera, a pixel a unit, whose UICamera takes the touches
	internal static UICamera UiCamera()
	{
		var cam = new GameObject("UI camera").AddComponent<Camera>();
		cam.orthographic = true;
		// orthographicSize is half the view height, so the view is 720 units high.
		cam.orthographicSize = 360f;
		return cam.gameObject.AddComponent<UICamera>();
	}

	// a touch as the player makes it: the mouse held, then let go, where the UI camera shows the object
	internal static void Touch(GameObject obj, bool down)
	{
		// Takes the first enabled UICamera in the scene, such as one made by UiCamera(). At least
		// one must exist and be enabled. Each touch runs two frames after setting the button.
		Camera cam = System.Array.Find((UICamera[])Object.FindObjectsOfType(typeof(UICamera)), c => c.enabled).GetComponent<Camera>();
		EngineHost.SetMouseButton(0, down, cam.WorldToScreenPoint(obj.transform.position));
		EngineHost.RunFrame(0.016f);
		EngineHost.RunFrame(0.016f);
	}

	[Fact]
	public void ItemPanel_FirstTapSelectsARowAndASecondTapDecidesIt()
	{
		EngineHost.Reset();
		// input locks left by windows of other screens
		while (UICamera.GetLockCount() > 0) UICamera.UnlockInput("test");
		UiCamera();
		var panel = new GameObject("panel");
		var rows = new UIRadioButton[3];
		for (int i = 0; i < 3; i++) {
			rows[i] = Make<UIRadioButton>("row" + i);
			rows[i].gameObject.AddComponent<BoxCollider>();
			rows[i].transform.parent = panel.transform;
			// Rows sit 40 units apart downward (y 0, -40, -80), each with a collider the camera
			// can hit.
			rows[i].transform.localPosition = new Vector3(0f, -40f * i, 0f);
		}
		var area = panel.AddComponent<UIAreaItemPanelRadioButton>();
		area.listItems = rows;
		var got = new List<string>();
		area.SetOnceTapDelegate(() => got.Add("select " + area.selectBtnIndex));
		area.SetTwiceTapDelegate(() => got.Add("decide " + area.selectBtnIndex));
		EngineHost.RunFrame(0.016f);

		Touch(rows[1].gameObject, true);
		// The first tap on row 1 selects it and turns its radio value on.
		Touch(rows[1].gameObject, false);
		Assert.True(rows[1].Value);
		Touch(rows[2].gameObject, true);
		Touch(rows[2].gameObject, false);
		// A second tap on the already selected row 2 decides it rather than selecting again.
		Touch(rows[2].gameObject, true);
		Touch(rows[2].gameObject, false);
		Assert.Equal(new[] { "select 1", "select 2", "decide 2" }, got);

		// a row whose control is off takes no tap; in ONCE mode one tap selects and decides
		rows[0].controlIsEnabled = false;
		// A tap on row 0, whose control is off, adds nothing to got.
		Touch(rows[0].gameObject, true);
		Touch(rows[0].gameObject, false);
		area.tapDecideAction = AreaItemTAPACTIVE.ONCE;
		// In ONCE mode a single tap on row 1 adds both "select 1" and "decide 1".
		Touch(rows[1].gameObject, true);
		Touch(rows[1].gameObject, false);
		Assert.Equal(new[] { "select 1", "select 2", "decide 2", "select 1", "decide 1" }, got);
		EngineHost.Reset();
	}

	[Fact]
	public void CursorRecord_SwapsInANewRecordAndRestoresThroughItsHandlers()
	{
		var rec = new CursorRecordList();
		var got = new List<string>();
		rec.InitCusrorRecord((p, c) => got.Add("backup " + p + "," + c), p => got.Add("page " + p), c => got.Add("cursor " + c));
		var a = new TabedCursorRecordData();
		var b = new CursorRecordData();
		// The first set of a record returns null.
		Assert.Null(rec.SetCursorRecordData(a));
		// setting the same record again gives nothing back; another hands back the last one
		Assert.Null(rec.SetCursorRecordData(a));
		Assert.Same(a, rec.SetCursorRecordData(b));
		Assert.Same(b, rec.GetLastCursorRecordData());

		// The page and cursor read back are 1 and 3. They pass through the backup, page and cursor
		// handlers in that order.
		a.Set(2, 1, 3);
		Assert.True(a.IsSet());
		rec.BackupCursor(a.GetPage(), a.GetCursor());
		rec.RestorePage(a.GetPage());
		rec.RestoreCursor(a.GetCursor());
		Assert.Equal(new[] { "backup 1,3", "page 1", "cursor 3" }, got);
		a.Reset();
		Assert.False(a.IsSet());
		// After Reset, the tab and page read back as the invalid constants.
		Assert.Equal(TabedCursorRecordData.INVALID_TAB, a.GetTab());
		Assert.Equal(CursorRecordData.INVALID_PAGE, a.GetPage());
	}

	static void Hold(int ms)
	{
		// Sleeps the thread for the given milliseconds and then runs one 0.016 s frame, so both
		// wall-clock and frame time move on between checks.
		System.Threading.Thread.Sleep(ms);
		EngineHost.RunFrame(0.016f);
	}

	[Fact]
	public void LongPress_HoldingInTheAreaStartsThenStopsTheCount()
	{
		EngineHost.Reset();
		var h = Make<Handler>("owner");
		var lp = Make<UIButtonLongPress>("button");
		lp.gameObject.AddComponent<BoxCollider>();
		lp.scriptWithMethodToInvoke = h;
		lp.methodToInvoke = "PressTalk";
		lp.countStopMono = h;
		lp.countStopInvoke = "CountStop";
		lp.countUpSec = 0.02f;
		lp.intervalSec = 1f;
		EngineHost.RunFrame(0.016f);
		// Start takes the collider's area; the window sets its own after
		lp.SetArea(new Rect(0f, 0f, 100f, 100f), true);

		// a press outside the area does nothing
		UICamera.lastTouchPosition = new Vector2(500f, 500f);
		// A touch at (500, 500) lies outside the 100 by 100 area set at 803.
		lp.SendMessage("OnPress", true);
		Hold(5);
		Hold(5);
		Assert.Empty(h.got);

		UICamera.lastTouchPosition = new Vector2(10f, 10f);
		// At (10, 10) inside the area, two holds pass the 0.02 s count-up and PressTalk runs once.
		lp.SendMessage("OnPress", true);
		Hold(5);
		Hold(5);
		Assert.Equal(new[] { "PressTalk" }, h.got);
		// Later holds add CountStop, and PressTalk is not called again during them.
		Hold(30);
		Hold(5);
		Hold(5);
		Assert.Equal(new[] { "PressTalk", "CountStop" }, h.got);

		// a release goes back to idling, and a new hold starts again
		lp.SendMessage("OnPress", false);
		Hold(5);
		lp.SendMessage("OnPress", true);
		Hold(5);
		Hold(5);
		Assert.Equal(new[] { "PressTalk", "CountStop", "PressTalk" }, h.got);
		EngineHost.Reset();
	}
}
