// Tests of the battle command menu as its buttons drive it: the order recorded through BattleMenuProcess
// and the order text shown in the member's balloon from the common messages.
using UnityEngine;
using Xunit;

namespace GameTests;

using Assert = Xunit.Assert;

public class BattleCommandMenuTests
{
	// a window built from a prefab holding the labels named
	static T MakeWindow<T>(string name, string[] labels) where T : GUIDelayWindow
	{
		var prefab = new GameObject(name + "Prefab");
		var tag = prefab.AddComponent<PrefabTag>();
		tag.textList = System.Array.ConvertAll(labels, l => {
			var label = new GameObject(l).AddComponent<UILabel>();
			label.transform.parent = prefab.transform;
			return label;
		});
		prefab.SetActive(false);
		var win = new GameObject(name).AddComponent<T>();
		win.windowPrefab = prefab;
		win.CreateStart();
		return win;
	}

	// the menus of the BattleNGUI_V2 scene with their (not yet built) windows, the common messages loaded
	static BattleGUIMenu MakeMenus(out BattleCommandMenu_V2 cmd, out UILabel[] balloons, out UILabel current)
	{
		EngineHost.Reset();
		lang_func.SetLanguageCode(eDQ_LANG_CODE.LANG_USA, false);
		MessageTextTests.ClearCommonMsg();
		dq_menu.DQCommandLoad(null, 0, 0, 0);
		dq_main.SaveData = new CDqSaveData();
		var gui = new GameObject("BattleGUIMenu").AddComponent<BattleGUIMenu>();
		var top = new GameObject("BattleTopMenu_V2").AddComponent<BattleTopMenu_V2>();
		top.windowControl = MakeWindow<BattleTopMenu_V2_Window>("TopWindow", new string[0]);
		cmd = new GameObject("BattleCommandMenu_V2").AddComponent<BattleCommandMenu_V2>();
		cmd.windowControl = MakeWindow<BattleCommandMenu_V2_Window>("CommandWindow", new[] { "CurrentAction" });
		current = cmd.windowControl.windowPrefabTag.textList[0];
		new GameObject("BattleMonsterName").AddComponent<BattleMonsterName>().windowControl = MakeWindow<BattleMonsterNameWindow>("NameWindow", new string[0]);
		gui.EnableUpdateGUI(true);
		balloons = new UILabel[4];
		for (int i = 0; i < 4; i++) balloons[i] = new GameObject("balloon" + i).AddComponent<UILabel>();
		gui.Process.SetActionTextUILabel(balloons);
		return gui;
	}

	// job: the command menu (BattleTopMenu_V2 member tab -> BattleCommandMenu_V2 defend button -> BattleMenuProcess)
	[Fact]
	public void CommandMenu_DefendRecordsTheOrderAndShowsItInTheMembersBalloon()
	{
		try {
			BattleGUIMenu gui = MakeMenus(out BattleCommandMenu_V2 cmd, out UILabel[] balloons, out UILabel current);
			cmd.SetPlayerIndex(1, 1);

			cmd.SendMessage("PressDefense");

			BattlePlayerCommand order = gui.Process.GetValidPlayerMovesInputing(1);
			Assert.True(order.isSetted);
			Assert.Equal(BattleCommand.Guard, order.command);
			Assert.Equal(BattleTactics.MeireiSasero, order.operation);
			gui.Process.SetPlayerActionText(1);
			EngineHost.RunFrame(1f / 30f);			// the window draws its labels' messages
			Assert.Equal("Defend", balloons[1].text);
			gui.Process.SetCurrentActionText(1);
			EngineHost.RunFrame(1f / 30f);
			Assert.Equal("Defend", current.text);
		}
		finally {
			MessageTextTests.ClearCommonMsg();
			EngineHost.Reset();
		}
	}

	// charge records its order with its own text; an order still being input goes before the decided one,
	// and cancelling the input brings the decided one back
	[Fact]
	public void CommandMenu_ChargeIsDecidedAndACancelledInputLeavesTheDecidedOrder()
	{
		try {
			BattleGUIMenu gui = MakeMenus(out BattleCommandMenu_V2 cmd, out UILabel[] balloons, out UILabel current);
			cmd.SetPlayerIndex(2, 1);
			cmd.SendMessage("PressCharge");
			gui.Process.SetPlayerActionText(2);
			EngineHost.RunFrame(1f / 30f);
			Assert.Equal("Psyche Up", balloons[2].text);

			gui.Process.CopyInputingToDecide();
			gui.Process.BattleCommandDefence();
			Assert.Equal(BattleCommand.Guard, gui.Process.GetValidPlayerMovesInputing(2).command);
			gui.Process.CancelPlayerInputCommand();
			Assert.Equal(BattleCommand.Store, gui.Process.GetValidPlayerMovesInputing(2).command);
			Assert.Equal(BattleCommand.Store, gui.Process.GetDecidePlayerMovesExt(2).command);
		}
		finally {
			MessageTextTests.ClearCommonMsg();
			EngineHost.Reset();
		}
	}
}
