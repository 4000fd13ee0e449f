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

	// the calculator prefab as both calculator windows read it: three gold boxes of three labels, fourteen buttons
	// (back, clear, 0-9, all/max, fix) each with a collider and a button sound, and the open/close tween
	static T Calculator<T>(out PrefabTag tag) where T : ShopDelayWindow
	{
		GameObject prefab = new GameObject("calc");
		PrefabTag t = prefab.AddComponent<PrefabTag>();
		t.prefabChildList = new PrefabChildTag[3];
		for (int i = 0; i < 3; i++) {
			GameObject box = new GameObject("gold" + i);
			box.transform.parent = prefab.transform;
			PrefabChildTag c = box.AddComponent<PrefabChildTag>();
			c.textList = new[] { Label(box.transform), Label(box.transform), Label(box.transform) };
			t.prefabChildList[i] = c;
		}
		t.setInvokeList = new UIButtonInvoke[14];
		for (int i = 0; i < 14; i++) {
			GameObject btn = new GameObject("btn" + i);
			btn.transform.parent = prefab.transform;
			btn.AddComponent<BoxCollider>();
			btn.AddComponent<UIButtonSound>();
			t.setInvokeList[i] = btn.AddComponent<UIButtonInvoke>();
		}
		UITweener tw = prefab.AddComponent<UiCommonTests.MoveTween>();
		tw.enabled = false;
		t.tweenList = new[] { tw };
		T win = new GameObject("window").AddComponent<T>();
		win.windowPrefab = prefab;
		win.CreateStart();
		tag = win.windowPrefabTag;
		return win;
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
		CommonMsg(MenuTests.CommonMsgTable((int)eMessageCommonList.GET_COMMON_MSG_63204, "Deposit"));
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
}
