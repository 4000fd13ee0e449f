// Tests of the town's money windows as their buttons call them: the bank's calculator (iBankColculatorWindow, deposit and
// withdraw limits), the casino's token calculator (iCoinColculatorWindow, 20 gold a token) and the slot bet counter (CoinCounter).
using UnityEngine;
using Xunit;

namespace GameTests;

using Assert = Xunit.Assert;

public class TownTests
{
	static UILabel Label(Transform parent)
	{
		GameObject go = new GameObject("label");
		go.transform.parent = parent;
		return go.AddComponent<UILabel>();
	}

	// a window made from its prefab: rows of labels (PrefabChildTag), buttons with a collider and a button sound, the move tween
	static T Window<T>(int rows, int labels, int buttons, out PrefabTag tag, string text = "") where T : GUIDelayWindow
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
			btn.AddComponent<UIButtonSound>();
			t.setInvokeList[i] = btn.AddComponent<UIButtonInvoke>();
		}
		UITweener tw = prefab.AddComponent<UiCommonTests.MoveTween>();
		tw.enabled = false;
		t.tweenList = new[] { tw };
		T win = new GameObject(typeof(T).Name).AddComponent<T>();
		win.windowPrefab = prefab;
		win.CreateStart();
		tag = win.windowPrefabTag;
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
}
