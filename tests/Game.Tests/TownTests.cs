// Tests of the town's money windows as their buttons call them: the bank's calculator (iBankColculatorWindow, deposit and
// withdraw limits), the church's treat fees (ChurchCtrlTreat), the casino's token calculator (iCoinColculatorWindow, 20 gold a
// token), the slot bet counter (CoinCounter), the slot drums (DrumController with SlotController) and the gold display (iMoneyWindow).
using UnityEngine;
using Xunit;

namespace GameTests;

using Assert = Xunit.Assert;

public class TownTests
{
	internal static UILabel Label(Transform parent)
	{
		GameObject go = new GameObject("label");
		go.transform.parent = parent;
		return go.AddComponent<UILabel>();
	}

	// a window made from its prefab: rows of labels (PrefabChildTag), buttons with a collider and a button sound, the move tween
	internal static T Window<T>(int rows, int labels, int buttons, out PrefabTag tag, string text = "", bool create = true) where T : GUIDelayWindow
	{
		GameObject prefab = new GameObject("prefab");
		PrefabTag t = prefab.AddComponent<PrefabTag>();
		t.prefabChildList = new PrefabChildTag[rows];
		for (int i = 0; i < rows; i++) {
			GameObject row = new GameObject("row" + i);
			row.transform.parent = prefab.transform;
			PrefabChildTag c = row.AddComponent<PrefabChildTag>();
			c.textList = new UILabel[labels];
			for (int j = 0; j < labels; j++) {
				c.textList[j] = Label(row.transform);
				c.textList[j].text = text;
			}
			t.prefabChildList[i] = c;
		}
		t.setInvokeList = new UIButtonInvoke[buttons];
		for (int i = 0; i < buttons; i++) {
			GameObject btn = new GameObject("btn" + i);
			btn.transform.parent = prefab.transform;
			btn.AddComponent<BoxCollider>();
			btn.AddComponent<UIButtonSound>().seId = SystemSeCall.SystemSeId.SY_OK;	// its sound, as the inspector sets it
			t.setInvokeList[i] = btn.AddComponent<UIButtonInvoke>();
		}
		UITweener tw = prefab.AddComponent<UiCommonTests.MoveTween>();
		tw.enabled = false;
		t.tweenList = new[] { tw };
		T win = new GameObject(typeof(T).Name).AddComponent<T>();
		win.windowPrefab = prefab;
		tag = t;
		if (create) {
			win.CreateStart();
			tag = win.windowPrefabTag;
		}
		return win;
	}

	// the calculator as both calculator windows read it: three gold boxes of three labels, fourteen buttons
	// (back, clear, 0-9, all/max, fix)
	static T Calculator<T>(out PrefabTag tag) where T : ShopDelayWindow
	{
		return Window<T>(3, 3, 14, out tag);
	}

	// a tap on the calculator's button idx, as UICamera sends it
	static void Tap(PrefabTag tag, int idx)
	{
		tag.setInvokeList[idx].SendMessage("OnClick");
	}

	static bool FixOn(PrefabTag tag) { return tag.setInvokeList[13].GetComponent<BoxCollider>().enabled; }
	static bool BackOn(PrefabTag tag) { return tag.setInvokeList[0].GetComponent<BoxCollider>().enabled; }

	// the common message table loads once a run: cleared, so each test reads its own
	static void CommonMsg(byte[] table)
	{
		typeof(MessageManager).GetField("commonMsgTable", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
		if (table != null) {
			MessageManager.SetCommonMsgBuff(table);
		}
	}

	static CUserData Purse(int money, int bank)
	{
		dq_main.SaveData = new CDqSaveData();
		CUserData ud = dq_main.SaveData.UserData;
		ud.Money = money;
		ud.BankMoney = bank;
		return ud;
	}

	[Fact]
	public void BankCalculator_DepositTypedAmountOnlyUpToTheGoldCarriedAndTheBankLimit()
	{
		EngineHost.Reset();
		CommonMsg(MenuTests.CommonMsgTable((int)eMessageCommonList.GET_COMMON_MSG_63204, "Deposit"));
		Purse(500, 99999900);
		PrefabTag tag;
		iBankColculatorWindow win = Calculator<iBankColculatorWindow>(out tag);
		win.Init(eBankMode.Deposit);
		Assert.Equal("Deposit", tag.prefabChildList[1].textList[2].text);
		Assert.False(BackOn(tag));

		Tap(tag, 2 + 1); Tap(tag, 2 + 2); Tap(tag, 2 + 0);		// 1, 2, 0
		Assert.Equal(120, win.GetDispMoney());
		Assert.True(BackOn(tag));
		Assert.False(FixOn(tag));			// the bank would pass 99999999
		Assert.True(win.IsOverMoney());

		// "all" deposits what the bank still holds room for
		Tap(tag, 12);
		Assert.Equal(99, win.GetDispMoney());
		Assert.True(FixOn(tag));
		Tap(tag, 13);
		Assert.Equal(eBankColculatorPressBtn.Fix, win.PressBtn);

		// back drops the last digit; more gold than carried cannot be fixed
		Purse(50, 0);
		win = Calculator<iBankColculatorWindow>(out tag);
		win.Init(eBankMode.Deposit);
		Tap(tag, 2 + 6); Tap(tag, 2 + 0);
		Assert.False(FixOn(tag));
		Tap(tag, 0);
		Assert.Equal(6, win.GetDispMoney());
		Assert.True(FixOn(tag));
		CommonMsg(null);
		EngineHost.Reset();
	}

	[Fact]
	public void BankCalculator_WithdrawAtMostTheBankMoneyAndTypingStopsAtEightDigits()
	{
		EngineHost.Reset();
		CommonMsg(MenuTests.CommonMsgTable((int)eMessageCommonList.GET_COMMON_MSG_63204, "Deposit"));
		Purse(0, 300);
		PrefabTag tag;
		iBankColculatorWindow win = Calculator<iBankColculatorWindow>(out tag);
		win.Init(eBankMode.Withdraw);
		Tap(tag, 2 + 4); Tap(tag, 2 + 0); Tap(tag, 2 + 0);
		Assert.False(FixOn(tag));
		Tap(tag, 12);
		Assert.Equal(300, win.GetDispMoney());
		Assert.True(FixOn(tag));

		for (int i = 0; i < 6; i++) {
			Tap(tag, 2 + 9);
		}
		Assert.Equal(30099999, win.GetDispMoney());	// typing goes on from 300, no digit past eight
		Assert.False(win.IsNumOn());
		Assert.Equal(SystemSeCall.SystemSeId.DISABLE_BUTTON, tag.setInvokeList[2].GetComponent<UIButtonSound>().seId);
		CommonMsg(null);
		EngineHost.Reset();
	}

	[Fact]
	public void TokenCalculator_BuysTokensAtTwentyGoldUpToTheGoldCarried()
	{
		EngineHost.Reset();
		Purse(1000, 0);
		dq_main.SaveData.CasinoData.Coin = 99999990;
		PrefabTag tag;
		iCoinColculatorWindow win = Calculator<iCoinColculatorWindow>(out tag);
		win.Init();
		Assert.False(BackOn(tag));

		Tap(tag, 12);						// max: all the gold carried
		Assert.Equal(50, win.GetDispCoinBuy());
		Assert.Equal(1000, win.GetDispPayMoney());
		Assert.True(FixOn(tag));
		Assert.True(win.IsOverCoin());		// the casino holds at most 99999999 tokens

		Tap(tag, 2 + 1);					// 501 tokens cost more than is carried
		Assert.Equal(10020, win.GetDispPayMoney());
		Assert.False(FixOn(tag));
		Tap(tag, 0); Tap(tag, 0);
		Assert.Equal(5, win.GetDispCoinBuy());
		Assert.True(FixOn(tag));
		Tap(tag, 1);
		Assert.Equal(eCoinColculatorPressBtn.Clear, win.PressBtn);
		EngineHost.Reset();
	}

	[Fact]
	public void CoinCounter_ShownBetRunsToTheBetOverTheFramesGiven()
	{
		EngineHost.Reset();
		GameObject go = new GameObject("counter");
		CoinCounter cc = go.AddComponent<CoinCounter>();
		cc._label = go.AddComponent<UILabel>();
		EngineHost.RunFrame(0.016f);

		cc.AddCasinoBetCoin(10, 3, 0);
		Assert.False(cc.IsAllStop());
		EngineHost.RunFrame(0.016f);
		Assert.Equal("4", cc._label.text);
		EngineHost.RunFrame(0.016f);
		EngineHost.RunFrame(0.016f);
		Assert.Equal("10", cc._label.text);
		Assert.True(cc.IsAllStop());

		// no frames: shown at once
		cc.AddCasinoBetCoin(-10, 0, 0);
		Assert.Equal("0", cc._label.text);
		Assert.True(cc.IsAllStop());
		EngineHost.Reset();
	}

	// job: the church's treat fee (ChurchUI -> ChurchCtrlTreat.Init/Update -> the treat list with each member's fee)
	[Fact]
	public void ChurchTreat_ListsEachMembersFeeByLevelAndCloseLeavesTheChurch()
	{
		EngineHost.Reset();
		CUserData ud = Purse(1000, 0);
		ud.JoinPartyChara(0);
		ud.JoinPartyChara(1);
		ud.GetUnitParamCharaID(0).level = 10;
		ud.GetUnitParamCharaID(1).level = 3;
		FieldCharacterTab tab = new GameObject("tab").AddComponent<FieldCharacterTab>();
		PrefabTag btnTag, treatTag, expTag;
		tab.backCloseBtn = Window<FieldBackCloseButtonWindow>(0, 0, 0, out btnTag);
		ChurchUI ui = new GameObject("church").AddComponent<ChurchUI>();
		ui.gameObject.SetActive(false);		// only its buttons' presses are read here
		tab.gameObject.SetActive(false);
		ChurchTreatWindow treat = Window<ChurchTreatWindow>(4, 2, 0, out treatTag, "<num0>G");
		ChurchTopExpWindow exp = Window<ChurchTopExpWindow>(0, 0, 0, out expTag);

		int[] death = { 60, 10 }, poison = { 5, 5 }, curse = { 300, 90 };
		ChurchCtrlTreat.eTreatKind[] kinds = { ChurchCtrlTreat.eTreatKind.Death, ChurchCtrlTreat.eTreatKind.Poison, ChurchCtrlTreat.eTreatKind.Curse };
		int[][] fees = { death, poison, curse };
		for (int k = 0; k < 3; k++) {
			ChurchCtrlTreat ctrl = new ChurchCtrlTreat(ui, treat, exp, null, null, tab.backCloseBtn, 1, 1100, new ColorChanger());
			ctrl.Init(kinds[k]);
			Assert.Equal(eChurchUIStatus.None, ctrl.Update());
			EngineHost.RunFrame(0.016f);		// the window draws its labels
			Assert.Equal(fees[k][0] + "G", treatTag.prefabChildList[0].textList[1].text);
			Assert.Equal(fees[k][1] + "G", treatTag.prefabChildList[1].textList[1].text);
			Assert.False(treatTag.prefabChildList[2].gameObject.activeSelf);	// no third member
		}

		// the close button leaves the church from any step
		ChurchCtrlTreat c = new ChurchCtrlTreat(ui, treat, exp, null, null, tab.backCloseBtn, 1, 1100, new ColorChanger());
		c.Init(ChurchCtrlTreat.eTreatKind.Death);
		ui.PressCloseBtn();
		Assert.Equal(eChurchUIStatus.InitLeaveChurchMessage, c.Update());
		EngineHost.Reset();
	}

	static GameObject Button(string name)
	{
		GameObject b = new GameObject(name);
		b.AddComponent<BoxCollider>();
		GameObject sprite = new GameObject("sprite");
		sprite.transform.parent = b.transform;
		sprite.AddComponent<UISlicedSprite>();
		return b;
	}

	// job: a slot spin (SlotController START_GAME -> DrumController.StartSpinning; each drum slows from the time the controller
	// asks, stops on a whole tile and tells the controller; the third drum's stop ends the spin)
	[Fact]
	public void SlotDrums_SpinThenStopInOrderOnWholeTiles()
	{
		EngineHost.Reset();
		Purse(0, 0);
		casino.cinfo = new CasinoGameInfo();
		DrumController[] drums = new DrumController[3];
		for (int i = 0; i < 3; i++) {
			drums[i] = new GameObject("Drum" + (i + 1)).AddComponent<DrumController>();
		}
		SlotMesh mesh = new GameObject("SlotMesh").AddComponent<SlotMesh>();
		mesh.textures = new Texture2D[5];
		GameObject machine = new GameObject("slot");
		machine.SetActive(false);
		SlotController slot = machine.AddComponent<SlotController>();
		slot._slotUI = machine.AddComponent<SlotUI>();
		slot._slotUI._prefabTag = machine.AddComponent<PrefabTag>();
		slot._slotUI._upBtn = Button("up");
		slot._slotUI._downBtn = Button("down");
		slot._slotUI._startBtn = Button("start");
		machine.SetActive(true);
		EngineHost.RunFrame(0.016f);		// Start: the drums are made from Drum1-3
		Assert.Same(slot, SlotController.Instance);
		Assert.False(slot._slotUI._startBtn.GetComponent<BoxCollider>().enabled);

		foreach (DrumController d in drums) {
			d.StartSpinning();
		}
		EngineHost.RunFrame(0.016f);
		Assert.Equal(0.5f, slot.GetDrumSpeed(0));
		Assert.False(slot.IsDrumFinished(0));
		var clock = System.Diagnostics.Stopwatch.StartNew();
		bool firstStoppedAlone = false;
		while (!slot.IsDrumFinished(2) && clock.ElapsedMilliseconds < 6000) {
			System.Threading.Thread.Sleep(5);
			EngineHost.RunFrame(0.016f);
			if (slot.IsDrumFinished(0) && !slot.IsDrumFinished(1)) {
				firstStoppedAlone = drums[1].speed > 0f && drums[2].speed > 0f;
			}
		}
		Assert.True(slot.IsDrumFinished(2));
		Assert.True(firstStoppedAlone);		// the drums stop left to right
		foreach (DrumController d in drums) {
			Assert.Equal(0f, d.speed);
			float x = d.transform.localRotation.eulerAngles.x;
			Assert.True(Mathf.Abs(x / 22.5f - Mathf.Round(x / 22.5f)) < 0.01f, "between tiles: " + x);
		}
		EngineHost.Reset();
	}

	// job: the gold display (iMoneyWindow, as the church's and the shops' money windows): opened it shows the party's gold,
	// then runs a gold a frame to a new sum; a counted display (a fee or a sale) reaches the sum when its time is up
	[Fact]
	public void GoldDisplay_ShowsThePartysGoldAndRunsToANewSum()
	{
		EngineHost.Reset();
		CommonMsg(MenuTests.CommonMsgTable(61011, "<num0>G"));
		CUserData ud = Purse(12, 0);
		GameObject prefab = new GameObject("money");
		PrefabTag t = prefab.AddComponent<PrefabTag>();
		t.textList = new[] { Label(prefab.transform), Label(prefab.transform), Label(prefab.transform) };
		UITweener tw = prefab.AddComponent<UiCommonTests.MoveTween>();
		tw.enabled = false;
		t.tweenList = new[] { tw };
		ChurchMoneyWindow win = new GameObject("window").AddComponent<ChurchMoneyWindow>();
		win.windowPrefab = prefab;
		win.CreateStart();
		UILabel gold = win.windowPrefabTag.textList[0];
		Assert.True(win.Open());
		EngineHost.RunFrame(0.016f);
		Assert.Equal("12G", gold.text);

		ud.Money = 10;			// a fee paid
		EngineHost.RunFrame(0.016f);
		Assert.Equal("11G", gold.text);
		Assert.False(win.IsFinishedAutoCount());
		EngineHost.RunFrame(0.016f);
		Assert.Equal("10G", gold.text);
		Assert.True(win.IsFinishedAutoCount());

		// counted over no time: at the new sum at once
		win.SetAutoFlg(false);
		ud.Money = 500;
		win.InitDispCount(win.GetDispMoney(), Time.realtimeSinceStartup, 0f);
		win.UpdateDispCount();
		Assert.True(win.IsFinishedDispCount());
		EngineHost.RunFrame(0.016f);
		Assert.Equal("500G", gold.text);
		CommonMsg(null);
		EngineHost.Reset();
	}
}
