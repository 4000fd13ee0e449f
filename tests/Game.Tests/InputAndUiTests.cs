// Tests of the first-commit input and UI behaviours: text entry, input locks, relays, taps, panels, tweens and sounds.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace GameTests;

using Assert = Xunit.Assert;

/// <summary>
/// Tests that create GameObjects wrap their work in EngineHost.Reset calls. EngineHost.RunFrame
/// advances one frame of the given length.
/// </summary>
public class InputAndUiTests
{
	/// <summary>
	/// Target that records each OnPress and OnDrag message it gets, so relay tests can check what
	/// got through and in what order.
	/// </summary>
	public class PressLog : MonoBehaviour
	{
		public List<string> got = new List<string>();
		void OnPress(bool p) { got.Add("press " + p); }
		void OnDrag(Vector2 d) { got.Add("drag " + d.x); }
	}

	/// <summary>
	/// Tweener with an empty OnUpdate, for tests that look only at enabled state and event
	/// receivers.
	/// </summary>
	public class TestTween : UITweener
	{
		protected override void OnUpdate(float factor, bool isFinished) { }
	}

	static T Make<T>(string name = "go") where T : Component { return new GameObject(name).AddComponent<T>(); }

	[Fact]
	public void AlphabetInputData_CutsToMaxCharsAndShowsTheCaret()
	{
		var d = new AlphabetInputData();
		d.maxChars = 3;
		// maxChars 3 cuts "ABCDE" to "ABC". displayText adds a "|" caret, so after one backspace
		// it shows "AB|".
		d.text = "ABCDE";
		Assert.Equal("ABC", d.text);
		d.BackSpaceText();
		Assert.Equal("AB|", d.displayText);
		d.maxChars = -2;	// stored as 0: no limit
		Assert.Equal(0, d.maxChars);
		d.text = "ABCDE";
		Assert.Equal("ABCDE", d.text);
		d.ClearText();
		// BackSpaceText on empty text leaves it empty.
		d.BackSpaceText();
		Assert.Equal("", d.text);
	}

	[Fact]
	public void CodeInput_CommitsOnlyAFullCodeAndSplitsItIntoFours()
	{
		EngineHost.Reset();
		var input = new AlphabetInputData();
		var ci = new CodeInput();
		ci.SetInput(input);
		UILabel[] l = { Make<UILabel>(), Make<UILabel>(), Make<UILabel>(), Make<UILabel>() };
		ci.SetLabel(l[0], l[1], l[2], l[3]);
		ci.Open();
		input.text = "ABCD1234EFGH5678XYZ";	// cut to the 16 code characters
		Assert.Equal("ABCD1234EFGH5678", ci.GetNowText());
		// UpdateLabel splits the code over four labels of four characters each, putting the caret
		// on the last one: "5678|".
		ci.UpdateLabel();
		Assert.Equal("1234", l[1].text);
		Assert.Equal("5678|", l[3].text);
		ci.PressSubmitKey(input.text);
		Assert.True(ci.IsCommit());
		Assert.Equal("ABCD1234EFGH5678", ci.GetCodeText());
		// a code that is no longer full is not committed
		input.BackSpaceText();
		// IsCommit follows the current text, so it turns false once a backspace leaves 15
		// characters.
		Assert.False(ci.IsCommit());
		ci.ResetCommitedCode();
		// After ResetCommitedCode, submitting 15 characters commits nothing and GetCodeText is
		// empty.
		ci.PressSubmitKey(input.text);
		Assert.False(ci.IsCommit());
		Assert.Equal("", ci.GetCodeText());
		EngineHost.Reset();
	}

	[Fact]
	public void NoColliderInput_UnlocksWhenEveryLockIsReleased()
	{
		NoColliderInput.LockInput();
		NoColliderInput.LockInput();
		// Locks are counted. UnlockInput returns the locks still held, and EnableInput stays false
		// until the count reaches 0.
		Assert.Equal(1, NoColliderInput.UnlockInput());
		Assert.False(NoColliderInput.EnableInput);
		Assert.Equal(0, NoColliderInput.UnlockInput());
		Assert.True(NoColliderInput.EnableInput);
		Assert.Equal(0, NoColliderInput.UnlockInput());	// extra unlocks stay at 0
	}

	[Fact]
	public void PcKeyMap_RequestLastsOneUpdateAndTheHookCanSetIt()
	{
		var k = new CPC_KEY_MAP();
		k.Init();
		k.SetRequest(true);
		// A SetRequest shows in flag for one Update only. Once requestFunc is set, it fills flag
		// through its ref argument on each Update.
		k.Update();
		Assert.True(k.flag);
		k.Update();
		Assert.False(k.flag);
		k.requestFunc = (ref bool f) => f = true;
		k.Update();
		Assert.True(k.flag);
	}

	/// <summary>
	/// Exposes the protected decide step and its result flag to the test.
	/// </summary>
	class TapManager : UITwiceTapManager
	{
		public void Decide() { UpdateTapItemDecide(); }
		public bool Decided { get { return isDecideTapItem; } }
	}

	[Fact]
	public void TwiceTap_TheSameItemTappedTwiceIsDecided()
	{
		EngineHost.Reset();
		var mgr = Make<TapManager>("list");
		var item = Make<UITwiceTap>("item");
		item.transform.parent = mgr.transform;
		item.GetTwiceTapManager();
		item.SetUniqueIndex(2);
		item.targetValue = 9;
		// The first Call makes the item's targetValue 9 current without deciding it; a second Call
		// on the same item decides it.
		item.Call();
		mgr.Decide();
		Assert.False(mgr.Decided);
		Assert.Equal(9, mgr.GetCurrentTapValue());
		item.Call();
		mgr.Decide();
		Assert.True(mgr.Decided);
		EngineHost.Reset();
	}

	[Fact]
	public void RelayComponents_PassPressAndDragUntilInputIsBlocked()
	{
		// Each relay type gets the same messages. After OnBlockInput(true), the release press is
		// not forwarded.
		foreach (System.Type relay in new[] { typeof(RelayTouchInputMessage), typeof(RelayBaseCenterToAnyTouchInput), typeof(RelayBaseCenterToVirtulPadDir8) })
		{
			EngineHost.Reset();
			var log = Make<PressLog>("target");
			var go = new GameObject("relay");
			var r = (RelayMessageBase)go.AddComponent(relay);
			r.target = log.gameObject;
			go.SendMessage("OnPress", true);
			go.SendMessage("OnDrag", new Vector2(2f, 0f));
			go.SendMessage("OnBlockInput", true);
			go.SendMessage("OnPress", false);
			Assert.Equal(new[] { "press True", "drag 2" }, log.got);
		}
		EngineHost.Reset();
	}

	[Fact]
	public void BackEndCollider_ClickLastsUntilTheNextInputUpdate()
	{
		EngineHost.Reset();
		var b = Make<BackEndCollider>();
		Assert.Same(b, BackEndCollider.Instance);
		b.gameObject.SendMessage("OnPress", true);
		b.gameObject.SendMessage("OnClick");
		Assert.True(b.IsPress());
		Assert.True(b.IsClick());
		b.gameObject.SendMessage("OnBeginInputUpdate");
		// OnBeginInputUpdate clears the click flag, so a click lasts only until the next input
		// update.
		Assert.False(b.IsClick());
		EngineHost.Reset();
	}

	[Fact]
	public void ImageStateButton_ShowsThePressedSpriteUnlessBlocked()
	{
		EngineHost.Reset();
		var b = Make<UIImageStateButton>();
		b.target = b.gameObject.AddComponent<UISprite>();
		b.normalSprite = "n";
		b.pressedSprite = "p";
		b.gameObject.SendMessage("OnPress", true);
		Assert.Equal("p", b.target.spriteName);
		b.gameObject.SendMessage("OnBlockInput", true);
		// While input is blocked the release is ignored, so the pressed sprite "p" stays.
		b.gameObject.SendMessage("OnPress", false);
		Assert.Equal("p", b.target.spriteName);
		EngineHost.Reset();
	}

	[Fact]
	public void FieldUIPanelManager_StartShowsOnlyTheBaseLayer()
	{
		EngineHost.Reset();
		var m = Make<FieldUIPanelManager>("panels");
		m.panelList = new UIPanel[26];
		for (int i = 0; i < 26; i++) m.panelList[i] = Make<UIPanel>("p" + i);
		// After one frame only the base layer is shown: panel 1 is on, and panels 3 and 21 are
		// off.
		EngineHost.RunFrame(0.02f);
		Assert.Same(m, FieldUIPanelManager.Get());
		Assert.True(m.panelList[1].gameObject.activeSelf);
		Assert.False(m.panelList[3].gameObject.activeSelf);
		Assert.False(m.panelList[21].gameObject.activeSelf);
		Assert.True(m.panelList[2].gameObject.activeSelf);	// the field controller is left as it is
		// Panel_Magic maps to index 12 of panelList.
		m.EnableFieldPanel(FieldUIPanelManager.FieldPanelIndex.Panel_Magic, true);
		Assert.True(m.panelList[12].gameObject.activeSelf);
		EngineHost.Reset();
	}

	[Fact]
	public void DrawTriggerManager_QueuedCallsRunOnceInTheNextUpdate()
	{
		EngineHost.Reset();
		var m = Make<DrawTriggerManager>();
		int calls = 0;
		m.AddDelegate(v => calls++, DrawTrg.Type.CharStatus, 0, 0);
		m.CallEvent(DrawTrg.Type.CharStatus, 0, 0);
		m.CallEvent(DrawTrg.Type.CharStatus, 0, 0);
		// CallEvent only queues. Two calls in one frame give one call in the next frame and none
		// in the frame after that.
		Assert.Equal(0, calls);
		EngineHost.RunFrame(0.02f);
		Assert.Equal(1, calls);
		EngineHost.RunFrame(0.02f);
		Assert.Equal(1, calls);
		m.CallEventImmediate(DrawTrg.Type.CharStatus, 0, 0);
		Assert.Equal(2, calls);
		EngineHost.Reset();
	}

	[Fact]
	public void TweenPauser_RevertRestoresTheStateBeforeTheFirstPause()
	{
		EngineHost.Reset();
		var on = Make<TestTween>();
		var off = Make<TestTween>();
		off.SetEnable(false);
		var p = new TweenPauser();
		// The null entry is skipped, and pausing disables on.
		p.SetPause(new UITweener[] { on, off, null }, true);
		Assert.False(on.enabled);
		p.SetPause(off, false);
		Assert.True(off.enabled);
		// Revert restores each tween's state from before its first pause: on is enabled again, and
		// off goes back to disabled although it was unpaused in between.
		p.Revert(new UITweener[] { on, off });
		Assert.True(on.enabled);
		Assert.False(off.enabled);
		EngineHost.Reset();
	}

	[Fact]
	public void TweenPosition_BlendsLocksInputWhilePlayingAndJumpsWithNoDuration()
	{
		EngineHost.Reset();
		var go = new GameObject("mover");
		int locks = UICamera.GetLockCount();
		var t = TweenPosition.Begin(go, 1f, new Vector3(10f, 0f, 0f), TweenPosition.BlockInputOnPlay.All);
		// BlockInputOnPlay.All holds one UICamera lock while playing. Twelve frames of 0.1 s pass
		// the 1 s duration, which disables the tween and drops the lock.
		Assert.Equal(locks + 1, UICamera.GetLockCount());
		t.Sample(0.25f, false);
		// Sampling 0.25 of the way from zero to (10, 0, 0) gives (2.5, 0, 0).
		Assert.Equal(new Vector3(2.5f, 0f, 0f), go.transform.localPosition);
		for (int i = 0; i < 12; i++) EngineHost.RunFrame(0.1f);
		Assert.False(t.enabled);
		Assert.Equal(locks, UICamera.GetLockCount());
		// A duration of 0 places the object at the end position at once.
		TweenPosition.Begin(new GameObject("jump"), 0f, new Vector3(0f, 3f, 0f), TweenPosition.BlockInputOnPlay.None);
		Assert.Equal(new Vector3(0f, 3f, 0f), GameObject.Find("jump").transform.localPosition);
		EngineHost.Reset();
	}

	[Fact]
	public void TweenDelayPlay_StartsEachTweenAfterItsDelay()
	{
		EngineHost.Reset();
		var tw = new[] { Make<TestTween>(), Make<TestTween>(), Make<TestTween>() };
		float[] delays = { 0.2f, 0.5f, 0.1f };
		var dp = Make<TweenDelayPlay>();
		dp.delayPlayTweenList = new TweenDelayPlay.TweenList[3];
		for (int i = 0; i < 3; i++)
		{
			tw[i].SetEnable(false);
			dp.delayPlayTweenList[i] = new TweenDelayPlay.TweenList { tween = tw[i], delay = delays[i] };
		}
		EngineHost.RunFrame(0.01f);
		var recv = new GameObject("recv");
		// the callback goes to the tween that ends last
		dp.PlayForward(TweenDelayPlay.DelayIndex.Max, recv, "Done", false);
		// DelayIndex.Max gives the receiver to the tween with the largest delay, 0.5 s at index 1.
		Assert.Same(recv, tw[1].eventReceiver);
		for (int i = 0; i < 3; i++) EngineHost.RunFrame(0.1f);
		// After 0.3 s the tweens delayed 0.2 s and 0.1 s have started, but the one delayed 0.5 s
		// has not.
		Assert.True(tw[0].enabled);
		Assert.True(tw[2].enabled);
		Assert.False(tw[1].enabled);
		EngineHost.Reset();
	}

	[Fact]
	public void SePlayer_FindsSoundsThroughOneHolderPerId()
	{
		EngineHost.Reset();
		var h = Make<SeHolder>();
		var h2 = Make<SeHolder>();
		var se = h.gameObject.AddComponent<AudioSource>();
		h.audioSources = new AudioSource[] { null, se };
		// A FIELD holder already set refuses a second one, and removing an unregistered holder
		// fails.
		Assert.True(SePlayer.SetSeHolder(SePlayer.HolderId.FIELD, h));
		Assert.False(SePlayer.SetSeHolder(SePlayer.HolderId.FIELD, h2));
		// SY_000_003 resolves to entry 1 of the holder's audioSources, and Play starts it.
		Assert.Same(se, SePlayer.Play(SePlayer.SeId.SY_000_003));
		Assert.True(se.isPlaying);
		Assert.Null(SePlayer.Get(SePlayer.SeId.SY_000_006));	// past the holder's list
		Assert.False(SePlayer.RemoveSeHolder(SePlayer.HolderId.FIELD, h2));
		Assert.True(SePlayer.RemoveSeHolder(SePlayer.HolderId.FIELD, h));
		// Once the holder is removed, lookups give null.
		Assert.Null(SePlayer.Get(SePlayer.SeId.SY_000_003));
		EngineHost.Reset();
	}

	[Fact]
	public void BgmPlayer_JumpsBackByTheLoopLength()
	{
		EngineHost.Reset();
		var p = Make<BgmPlayer>();
		p.bgm = p.gameObject.AddComponent<AudioSource>();
		p.loopStartPoint = 1000;
		p.loopEndPoint = 5000;
		p.bgm.timeSamples = 5030;
		EngineHost.RunFrame(0.02f);
		Assert.True(p.bgm.isPlaying);
		// Playback past loopEndPoint jumps back by the loop length: 5030 - (5000 - 1000) = 1030.
		// The source is also started.
		Assert.Equal(1030, p.bgm.timeSamples);
		p.loopEndPoint = 0;	// no loop
		p.bgm.timeSamples = 9000;
		EngineHost.RunFrame(0.02f);
		// With loopEndPoint 0 there is no jump, so 9000 is kept.
		Assert.Equal(9000, p.bgm.timeSamples);
		EngineHost.Reset();
	}

	[Fact]
	public void WeatherParticleSystem_FollowsAheadOfItsTarget()
	{
		EngineHost.Reset();
		var w = Make<WeatherParticleSystem>();
		var target = new GameObject("cam").transform;
		target.position = new Vector3(1f, 0f, 0f);
		w.complianceTarget = target;
		EngineHost.RunFrame(0.02f);
		// A target at (1, 0, 0) puts the system at (1, 4, 8), an offset of (0, 4, 8).
		Assert.Equal(new Vector3(1f, 4f, 8f), w.transform.position);
		EngineHost.Reset();
	}

	[Fact]
	public void SkyRotator_AddsItsTurnEachFrame()
	{
		EngineHost.Reset();
		var s = Make<SkyRotator>();
		s.angularVelocity = Quaternion.Euler(0f, 10f, 0f);
		EngineHost.RunFrame(0.02f);
		EngineHost.RunFrame(0.02f);
		// The turn is added once per frame: two frames at 10 degrees give 20.
		Assert.Equal(20f, s.transform.localRotation.eulerAngles.y, 3);
		EngineHost.Reset();
	}

	[Fact]
	public void TurnHead_AppliesRegisteredPosesAndResetsThem()
	{
		EngineHost.Reset();
		var t = new GameObject("C3").transform;
		t.localPosition = new Vector3(1f, 1f, 1f);
		Quaternion r = Quaternion.Euler(0f, 30f, 0f);
		turn_head.Regist(t, r, Vector3.zero, true);
		turn_head.Apply();
		// Apply sets the registered rotation and position. Reset restores identity and the
		// position held before, (1, 1, 1).
		Assert.Equal(30f, t.localRotation.eulerAngles.y, 3);
		Assert.Equal(Vector3.zero, t.localPosition);
		turn_head.Reset();
		Assert.Equal(Quaternion.identity, t.localRotation);
		Assert.Equal(new Vector3(1f, 1f, 1f), t.localPosition);
		EngineHost.Reset();
	}

	[Fact]
	public void BingoSlime_PlaysTheClipOfEachStateAndLoopsTheWait()
	{
		EngineHost.Reset();
		var crane = new GameObject("crane");
		var anim = crane.AddComponent<Animation>();
		anim.AddClip(new AnimationClip(), "待ち");
		anim.AddClip(new AnimationClip(), "落とす02");
		var b = Make<BingoSlime>();
		b._crane = crane;
		b.SetAnim(BingoSlime.Anim.DunkRight);
		// DunkRight plays "落とす02". Under WaitLoop, once the animation stops, the next frame starts
		// "待ち" again.
		Assert.True(anim.IsPlaying("落とす02"));
		b.SetAnim(BingoSlime.Anim.WaitLoop);
		anim.Stop();
		EngineHost.RunFrame(0.02f);
		Assert.True(anim.IsPlaying("待ち"));
		EngineHost.Reset();
	}

	[Fact]
	public void TimeMeasure_KeepsTheFirstSpanAndUpdatesTheLast()
	{
		var t = new TimeMeasure();
		t.StartMeasure();
		t.EndMeasure();
		float first = t.second;
		t.StartMeasure();
		System.Threading.Thread.Sleep(30);
		t.EndMeasure();
		// second keeps the first measured span, while lastSecond holds the latest, at least 0.02
		// after a 30 ms sleep.
		Assert.Equal(first, t.second);
		Assert.True(t.lastSecond >= 0.02f);
	}
}
