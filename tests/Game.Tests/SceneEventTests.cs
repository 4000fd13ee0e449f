// Tests of the scene and event part: the map's event script loaded from StreamingAssets and run
// by the script machine, frame by frame, through its extension commands; events started by CEvBoot.
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

namespace GameTests;

using Assert = Xunit.Assert;

public class SceneEventTests
{
	// a compiled script as RunScript reads it: header, programs, functions, code, strings
	internal static byte[] Script(int[][] progs, string[] funcs, int[][] code, int magic = RS_PROG_HEADER.MAGIC, string[] strs = null)
	{
		strs = strs ?? new string[0];
		var ms = new MemoryStream();
		var w = new BinaryWriter(ms);
		w.Write(magic); w.Write(progs.Length); w.Write(funcs.Length); w.Write(code.Length); w.Write(strs.Length);
		foreach (int[] p in progs) { w.Write(p[0]); w.Write(p[1]); }
		foreach (string f in funcs) { byte[] b = System.Text.Encoding.UTF8.GetBytes(f); w.Write(b.Length); w.Write(b); }
		foreach (int[] c in code) { w.Write(c[0]); w.Write(c[1]); w.Write(c[2]); }
		foreach (string t in strs) { byte[] b = System.Text.Encoding.UTF8.GetBytes(t); w.Write(b.Length); w.Write(b); }
		return ms.ToArray();
	}

	static void NewEvent()
	{
		EngineHost.Reset();
		App.mainEvent = new EventScript();
		dq_main.SaveData = new CDqSaveData();
	}

	// App as the boot scene holds it: its Awake makes the asset manager that the loads use
	internal static void NewApp()
	{
		var appObj = new GameObject("App");
		new GameObject("AppCameraManager").transform.parent = appObj.transform;
		appObj.transform.GetChild(0).gameObject.AddComponent<AppCameraManager>();
		appObj.AddComponent<App>();
	}

	[Fact]
	public void MapScript_LoadedFromTheDefaultFile_RunsItsCommandsOverTwoFrames()
	{
		NewEvent();
		// a map with no script of its own gets map/default.stb
		Assert.Equal(1, dq_mapjump.LoadScript("map/nothing_here.stb", true));
		// RunEvent returns 1 when the loaded script has the program; the null second argument
		// means no scene is passed in.
		Assert.Equal(1, ScriptFunc.RunEvent(1, null));
		// The commands before the WAIT have already run inside this first Step, so false means
		// still waiting rather than nothing done.
		Assert.False(App.mainEvent.Step());					// stops at WAIT
		Assert.True(dq_main.SaveData.GetBitFlag(10));		// _SET_FLAG 10 1
		Assert.Equal(500, dq_main.SaveData.CasinoData.Coin);	// _CASINO_COIN 0 500
		Assert.Equal(2, dq_main.SaveData.GetSmallMedal());	// _SMALL_MEDAL_ADD 2
		// Local flag 3 is set only by the command after the WAIT, so between the two frames it
		// must still read false.
		Assert.False(App.mainEvent.mScriptData.GetLocalFlag(3));
		Assert.True(App.mainEvent.Step());					// resumes and ends
		Assert.True(App.mainEvent.mScriptData.GetLocalFlag(3));
		// Once a program has ended, further Step calls keep returning true.
		Assert.True(App.mainEvent.Step());					// nothing left to run

		// program 2 branches on _GET_FLAG
		ScriptFunc.RunEvent(2, null);
		// Save flag 10 is still set from program 1, so this run takes the branch that sets local
		// flag 4, all within one Step.
		Assert.True(App.mainEvent.Step());
		Assert.True(App.mainEvent.mScriptData.GetLocalFlag(4));
		// Both flags are cleared so that the second run of program 2 takes the other branch and
		// leaves local flag 4 unset.
		App.mainEvent.mScriptData.SetLocalFlag(4, false);
		dq_main.SaveData.SetBitFlag(10, false);
		ScriptFunc.RunEvent(2, null);
		Assert.True(App.mainEvent.Step());
		Assert.False(App.mainEvent.mScriptData.GetLocalFlag(4));
	}

	[Fact]
	public void LoadScript_WithoutDefaultOrWithNoProgram_RunsNothing()
	{
		NewEvent();
		// With the fallback off and no map/nothing_here.stb, LoadScript returns 2 and no script is
		// loaded.
		Assert.Equal(2, dq_mapjump.LoadScript("map/nothing_here.stb", false));
		ScriptFunc.RunEvent(1, null);
		// With nothing loaded, running a program gives a Step that ends at once instead of
		// throwing.
		Assert.True(App.mainEvent.Step());
		dq_mapjump.LoadScript("map/default.stb", false);
		ScriptFunc.RunEvent(99, null);						// no such program
		// A program number missing from the program table also ends at the first Step without an
		// error.
		Assert.True(App.mainEvent.Step());
	}

	[Fact]
	public void ScriptMachine_RejectsBadDataAndUnknownCommands()
	{
		NewEvent();
		// The header carries 0x1234 in place of RS_PROG_HEADER.MAGIC, and SetEventScript rejects
		// it before anything can run.
		var data = Script(new[] { new[] { 1, 0 } }, new string[0], new[] { new[] { VMCODE_T.END, 0, 0 } }, 0x1234);
		Assert.Throws<ScriptAssertException>(() => ScriptFunc.SetEventScript(data));
		// An unknown command name passes SetEventScript and fails only when the CALL that uses it
		// runs inside Step.
		data = Script(new[] { new[] { 1, 0 } }, new[] { "_NO_SUCH_COMMAND" }, new[] { new[] { VMCODE_T.CALL, 0, 0 }, new[] { VMCODE_T.END, 0, 0 } });
		ScriptFunc.SetEventScript(data);
		ScriptFunc.RunEvent(1, null);
		Assert.Throws<ScriptAssertException>(() => App.mainEvent.Step());
		// The program opens with POP 1 on an empty stack, and that Step throws.
		data = Script(new[] { new[] { 1, 0 } }, new string[0], new[] { new[] { VMCODE_T.POP, 1, 0 } });
		ScriptFunc.SetEventScript(data);
		ScriptFunc.RunEvent(1, null);
		Assert.Throws<ScriptAssertException>(() => App.mainEvent.Step());
	}

	[Fact]
	public void ScriptMachine_GosubAddAndEqualDriveACommand()
	{
		NewEvent();
		// var0 = 2 + 3; gosub sets local flag 7 when var0 == 5
		var code = new[] {
			new[] { VMCODE_T.PUSHI, 2, 0 }, new[] { VMCODE_T.PUSHI, 3, 0 }, new[] { VMCODE_T.ADD, 0, 0 }, new[] { VMCODE_T.POPV, 0, 0 },
			new[] { VMCODE_T.GOSUB, 6, 0 }, new[] { VMCODE_T.END, 0, 0 },
			new[] { VMCODE_T.PUSHV, 0, 0 }, new[] { VMCODE_T.PUSHI, 5, 0 }, new[] { VMCODE_T.EQ, 0, 0 }, new[] { VMCODE_T.JZ, 13, 0 },
			new[] { VMCODE_T.PUSHI, 7, 0 }, new[] { VMCODE_T.PUSHI, 1, 0 }, new[] { VMCODE_T.CALL, 0, 2 },
			new[] { VMCODE_T.RET, 0, 0 },
		};
		// Trace: 2 + 3 = 5 goes into var0; GOSUB 6 jumps to code index 6 (counting from 0); 5 == 5
		// leaves 1, so JZ 13 does not jump; CALL 0 2 runs _SET_LOCAL_FLAG 7 1; RET at index 13
		// returns to END at index 5.
		ScriptFunc.SetEventScript(Script(new[] { new[] { 1, 0 } }, new[] { "_SET_LOCAL_FLAG" }, code));
		ScriptFunc.RunEvent(1, null);
		// The program has no WAIT, so a single Step runs it to the end and returns true.
		Assert.True(App.mainEvent.Step());
		Assert.True(App.mainEvent.mScriptData.GetLocalFlag(7));
	}

	[Fact]
	public void EvBoot_SetBootTask_KeepsEachEventOnceUpToFourTasks()
	{
		var boot = new CEvBoot();
		boot.SetBootTask(1, 100);
		boot.SetBootTask(1, 100);							// the same event again is not added
		Assert.Equal(1, boot.CountTask());
		// CheckSameTask matches on both values, the first and the event number.
		Assert.True(boot.CheckSameTask(1, 100));
		// Three more distinct events fill the four slots, so the fifth, 104, is not kept.
		boot.SetBootTask(1, 101);
		boot.SetBootTask(1, 102);
		boot.SetBootTask(1, 103);
		boot.SetBootTask(1, 104);							// over four: dropped
		Assert.Equal(4, boot.CountTask());
		Assert.False(boot.CheckSameTask(1, 104));
	}

	// the debug start file, read where main's debug start runs (a boot into the main loop) when the debug build's
	// switch is on: its flags, chapter, map counter and start event
	[Fact]
	public void DebugStartFile_TheBootSetsFlagsChapterCounterAndTheStartEvent()
	{
		// Fresh save data makes scenario flag 12 start cleared, so the first boot can show that
		// the file was not read.
		dq_main.SaveData = new CDqSaveData();
		CoreTests.BootA1();
		Assert.False(dq_main.SaveData.Scenario.GetBitFlag(12));		// off: the file is not read
		// The switch is static and read by other tests, so its value is saved and put back in
		// finally even if the boot throws.
		bool was = DebugDefs.SCRIPT_DEBUG_SCRIPT_INITIAL;
		DebugDefs.SCRIPT_DEBUG_SCRIPT_INITIAL = true;
		try {
			CoreTests.BootA1();
		} finally {
			DebugDefs.SCRIPT_DEBUG_SCRIPT_INITIAL = was;
		}
		// The flag, chapter and map counter now hold values from the file read during the second
		// boot.
		Assert.True(dq_main.SaveData.Scenario.GetBitFlag(12));
		Assert.Equal(3, dq_main.SaveData.Scenario.GetChapter(1));
		Assert.Equal(2, dq_main.SaveData.Scenario.GetMapCounter(7));
		// The start event from the file is passed to the main loop as its init argument.
		Assert.Equal(150, mloop.GetNowInitArg().EventNo);
		// The boot leaves engine state behind, so it is reset for the tests that follow.
		EngineHost.Reset();
	}

	[Fact]
	public void ConfigParser_ReadsQuotedAndPlainArgumentsAndSkipsComments()
	{
		var got = new List<string>();
		// The ONE callback walks its n arguments by advancing st and records each one as a string,
		// in order.
		SPI_TAG_PARAM[] tags = {
			new SPI_TAG_PARAM("ONE", (SPI_STACK st, int n) => { for (int i = 0; i < n; i++) got.Add(strinput.spiGetStackString(st++)); return 0; }),
		};
		CScriptInterpreter.Analysis("/* ONE 9; */\nOTHER 1;\nONE \"a b\",2,3.5;\n  ONE 4;", tags);
		Assert.Equal(new[] { "a b", "2", "3.5", " 4" }, got);
		// a text that ends at a closing quote or a closing comment, with no newline after it
		got.Clear();
		CScriptInterpreter.Analysis("ONE \"c\"", tags);
		CScriptInterpreter.Analysis("ONE 5;\n/* end */", tags);
		Assert.Equal(new[] { "c", " 5" }, got);
	}

	[Fact]
	public void TreasureList_LoadedFromItsCfg_GivesContentsUntilTheFlagIsSet()
	{
		// Treasure counts depend on the save data's treasure flags, so they start from a fresh
		// CDqSaveData.
		dq_main.SaveData = new CDqSaveData();
		var fp = new FileBytePtr();
		int size;
		// LoadFile2 reports success and fills fp and size, which Load then reads.
		Assert.True(@file.LoadFile2("map/treasure.cfg", ref fp, out size));
		var man = new CTreasureManager();
		var stack = new mgCStack();
		// The stack is initialised before Load is given it.
		stack.Init();
		man.Load(stack, fp, size);
		CTreasure t = man.GetTreasure("d01-02");
		Assert.Equal(30, t.item_no[0]);
		Assert.Equal(6, t.save_flag);
		Assert.Equal(1, t.key);
		// A name that is not in the file gives null rather than an empty treasure.
		Assert.Null(man.GetTreasure("d09-01"));
		// d01 has two boxes with contents; a picked one no longer counts
		Assert.Equal(2, man.GetTreasureContentsNum("d01"));
		// Setting treasure flag 5 drops the count for d01 from 2 to 1.
		dq_main.SaveData.Scenario.SetTreasureFlag(5, true);
		Assert.Equal(1, man.GetTreasureContentsNum("d01"));
		Assert.Equal(0, man.GetTreasureContentsNum("d02"));	// an empty box
	}

	[Fact]
	public void VillagerTalk_TablesLoadedFromTheVtalkPacks_PickTheMessageForTheTimeOfDay()
	{
		NewEvent();
		var scene = new dqCScene();
		// InitScene runs before the message slot is assigned.
		scene.InitScene();
		// AssignMessage returns the slot it filled, 5.
		Assert.Equal(5, scene.AssignMessage(5, new CMessage()));	// the villagers' message slot
		var stack = new mgCStack();
		stack.Init();
		// LoadBuildNPCMessage fills both the table held by ScriptFunc.TalkMesIdMan and the message
		// in scene slot 5.
		dq_mapjump.LoadBuildNPCMessage(scene, stack, new[] { "m01", "m01" });
		CTalkMasIdManager man = ScriptFunc.TalkMesIdMan;
		// For talk id 1, a third argument of 0 gives message code 0 and a third argument of 1
		// gives code 1.
		Assert.Equal(0, man.GetMessageCode(1, 0, 0, 0));
		Assert.Equal(1, man.GetMessageCode(1, 0, 1, 0));
		Assert.Equal(1, man.GetMessageCode(2, 0, 0, 0));		// from the ex table
		// Id 3 is in neither table, so the lookup gives -1.
		Assert.Equal(-1, man.GetMessageCode(3, 0, 0, 0));
		CMessage mes = scene.GetMessage(5);
		// The entry at index 1 of the buffer is the text for message code 1.
		Assert.Equal("Good evening, traveller.", mes.GetBuff()[1].str);

		// a town with no talk files clears the table
		dq_mapjump.LoadBuildNPCMessage(scene, stack, new[] { "m99", "m99" });
		// After the reload with m99, an id that had a code before now gives -1.
		Assert.Equal(-1, man.GetMessageCode(1, 0, 0, 0));
	}

	[Fact]
	public void VillagerTalkCommand_WithNoMessageInTheTable_StopsTheScript()
	{
		NewEvent();
		var code = new[] {
			new[] { VMCODE_T.PUSHI, 0, 0 }, new[] { VMCODE_T.PUSHI, 9, 0 }, new[] { VMCODE_T.PUSHI, 0, 0 }, new[] { VMCODE_T.PUSHI, 0, 0 },
			new[] { VMCODE_T.PUSHI, 0, 0 }, new[] { VMCODE_T.PUSHI, 0, 0 }, new[] { VMCODE_T.CALL, 0, 6 }, new[] { VMCODE_T.END, 0, 0 },
		};
		// _VCMD_OPERATION gets six arguments, the second being 9; with no table loaded, the
		// failure message carries the second to fifth of them as "9 : 0 : 0 : 0".
		ScriptFunc.SetEventScript(Script(new[] { new[] { 1, 0 } }, new[] { "_VCMD_OPERATION" }, code));
		ScriptFunc.RunEvent(1, null);
		// The exception is kept so that its message can be checked.
		var e = Assert.Throws<ScriptAssertException>(() => App.mainEvent.Step());
		Assert.Contains("9 : 0 : 0 : 0", e.Message);
	}

	[Fact]
	public void EvBoot_CheckBoot_StartsTheBootEventOnTheMainEvent()
	{
		NewEvent();
		// This is the same default script as in the first test, whose program 1 sets flag 10 and
		// then waits.
		dq_mapjump.LoadScript("map/default.stb", false);
		dqCScene scene = mloop.GetMainScene();
		var boot = new CEvBoot();
		boot.SetBootTask(1, 1);
		// CheckBoot returns true when it has started a task: it switches the main mode to CM_EVENT
		// and removes the task from the list.
		Assert.True(boot.CheckBoot(scene));
		Assert.Equal(CM.CM_EVENT, dq_main.GetMainCtrlMode());
		Assert.Equal(0, boot.CountTask());
		// As in the first test, program 1 stops at its WAIT, so this Step returns false with save
		// flag 10 already set.
		Assert.False(App.mainEvent.Step());
		Assert.True(dq_main.SaveData.GetBitFlag(10));
		// The task list is empty now, so nothing more is started and CheckBoot returns false.
		Assert.False(boot.CheckBoot(scene));				// nothing more to start
	}

	[Fact]
	public void SceneClock_WrapsTheHourStepsFasterAtNightAndCountsDays()
	{
		var scene = new dqCScene();
		scene.InitScene();
		// SetTime wraps into 0 to 24: 25.5 becomes 1.5, and below -1 becomes 23.
		scene.SetTime(25.5f);
		// The third argument compares to three decimal places, because the times are floats.
		Assert.Equal(1.5f, scene.GetTime(), 3);
		scene.SetTime(-1f);
		Assert.Equal(23f, scene.GetTime(), 3);
		// In this test, 23 gives band 2, 18 gives band 1 and 12 gives band 0.
		Assert.Equal(2, scene.GetNowTimeBand());			// night
		Assert.Equal(1, scene.GetNowTimeBandNPC());			// night counts as evening for villagers
		scene.SetTime(18f);
		Assert.Equal(1, scene.GetNowTimeBand());
		scene.SetTime(12f);
		Assert.Equal(0, scene.GetNowTimeBand());

		scene.SetStepUnitTimeRate(90f);						// 0.1 hour a step by day
		// While stepping is disabled, TimeStep leaves the time at 12.
		scene.TimeStepEnable(false);
		scene.TimeStep();
		Assert.Equal(12f, scene.GetTime(), 3);
		scene.TimeStepEnable(true);
		scene.TimeStep();
		Assert.Equal(12.1f, scene.GetTime(), 3);
		scene.SetTime(23.9f);
		// The day is read before the step so that the increase can be compared: 23.9 + 0.15 =
		// 24.05, which wraps to 0.05 and counts one day.
		int day = scene.GetDay();
		scene.TimeStep();									// 0.15 at night: past midnight
		Assert.Equal(0.05f, scene.GetTime(), 3);
		Assert.Equal(day + 1, scene.GetDay());
	}

	[Fact]
	public void SceneFade_OutHoldsAtFullThenInClearsAfterItsFrames()
	{
		// mgInit is run only if no draw manager exists yet, because the state is shared by the
		// tests that need it.
		if (mglib.mgGetDrawManager() == null) {
			mglib.mgInit(default(SCR));						// the frame rate the fade counts are scaled by
		}
		var scene = new dqCScene();
		scene.InitScene();
		// A fade of 4 lasts 4 times the scene fade rate in frames, and that rate depends on the
		// frame rate set up by mgInit.
		int frames = 4 * dq_scene.getSceneFadeRate();
		scene.FadeOut(4);
		// -1 marks a fade out in progress.
		Assert.Equal(-1, scene.GetFadeInOut());
		// After all frames but one the fade is not finished; the last FadeStep finishes it.
		for (int i = 0; i < frames - 1; i++) {
			scene.FadeStep();
		}
		Assert.False(scene.FadeCheck());
		scene.FadeStep();
		Assert.True(scene.FadeCheck());
		Assert.Equal(0, scene.FadeCheck(1));				// ended: waits one more check
		Assert.Equal(1, scene.FadeCheck(1));
		// A new FadeIn starts the count again, so the finished state from the fade out is cleared
		// at once.
		scene.FadeIn(4);
		Assert.False(scene.FadeCheck());
		for (int i = 0; i < frames; i++) {
			scene.FadeStep();
		}
		Assert.True(scene.FadeCheck());
		// Once the fade in has run all its frames, the direction goes back to 0.
		Assert.Equal(0, scene.GetFadeInOut());
	}

	[Fact]
	public void FlagShopCommand_ReadsTheShopFileLoadedInTheBackground()
	{
		NewEvent();
		// The entry is reset so that a load left by an earlier test cannot satisfy the shop
		// command.
		@file.ResetReadBGFile("event/fs.cfg");
		// _FLAG_SHOP 3 1 is called with nothing loaded.
		var flag_shop = new[] { new[] { VMCODE_T.PUSHI, 3, 0 }, new[] { VMCODE_T.PUSHI, 1, 0 }, new[] { VMCODE_T.CALL, 0, 2 }, new[] { VMCODE_T.END, 0, 0 } };
		ScriptFunc.SetEventScript(Script(new[] { new[] { 1, 0 } }, new[] { "_FLAG_SHOP" }, flag_shop));
		ScriptFunc.RunEvent(1, null);
		Assert.Throws<ScriptAssertException>(() => App.mainEvent.Step());	// the file was not loaded

		// _SET_LOADBG_FILE with string 0 ("event/fs.cfg") runs before _FLAG_SHOP 3 1; its one
		// argument is popped afterwards.
		var load_then_shop = new[] {
			new[] { VMCODE_T.PUSHS, 0, 0 }, new[] { VMCODE_T.CALL, 1, 1 }, new[] { VMCODE_T.POP, 1, 0 },
			new[] { VMCODE_T.PUSHI, 3, 0 }, new[] { VMCODE_T.PUSHI, 1, 0 }, new[] { VMCODE_T.CALL, 0, 2 }, new[] { VMCODE_T.END, 0, 0 },
		};
		ScriptFunc.SetEventScript(Script(new[] { new[] { 1, 0 } }, new[] { "_FLAG_SHOP", "_SET_LOADBG_FILE" }, load_then_shop, strs: new[] { "event/fs.cfg" }));
		ScriptFunc.RunEvent(1, null);
		// Both commands run within one Step, so in this test the background load is done by the
		// time the shop command reads it.
		Assert.True(App.mainEvent.Step());
		Assert.True(@file.GetReadBGFile("event/fs.cfg").flag_);
	}

	[Fact]
	public void MapJumpAndTitleCommands_SetTheJumpAndWaitForTheLoopToEnd()
	{
		NewEvent();
		// EdEventInit runs first; the jump details are then read back from mScriptData.mEvInfo.
		ScriptFunc.EdEventInit();
		// _MAP_JUMP 0 "t_01" 120 is called and its three arguments popped, then _GOTO_TITLE with
		// no arguments.
		var code = new[] {
			new[] { VMCODE_T.PUSHI, 0, 0 }, new[] { VMCODE_T.PUSHS, 0, 0 }, new[] { VMCODE_T.PUSHI, 120, 0 }, new[] { VMCODE_T.CALL, 0, 3 }, new[] { VMCODE_T.POP, 3, 0 },
			new[] { VMCODE_T.CALL, 1, 0 }, new[] { VMCODE_T.END, 0, 0 },
		};
		ScriptFunc.SetEventScript(Script(new[] { new[] { 1, 0 } }, new[] { "_MAP_JUMP", "_GOTO_TITLE" }, code, strs: new[] { "t_01" }));
		// The exit flag is cleared so that the assertion shows the commands set it.
		dq_main.ExitDQMainLoop = false;
		ScriptFunc.RunEvent(1, null);
		// Step returns false because the title command keeps the script waiting.
		Assert.False(App.mainEvent.Step());
		ED_EVENT_INFO ev = App.mainEvent.mScriptData.mEvInfo;
		Assert.Equal("t_01", ev.in_name);
		Assert.Equal(120, ev.in_start_event);
		Assert.Equal(8, ev.ret);
		Assert.True(dq_main.ExitDQMainLoop);
		// the title command asks once, then waits frame after frame
		dq_main.ExitDQMainLoop = false;
		Assert.False(App.mainEvent.Step());
		Assert.False(dq_main.ExitDQMainLoop);
	}

	[Fact]
	public void EventTextCommand_LoadsTheTextPackOfTheLanguageInTheBackground()
	{
		NewEvent();
		@file.ResetReadBGFile("event/text/event_text_1.pac");
		// _SET_LOADBG_FILE "ev001.txt" is called, then _CHECK_LOADBG_FILE 0 with its result stored
		// in var0.
		var code = new[] {
			new[] { VMCODE_T.PUSHS, 0, 0 }, new[] { VMCODE_T.CALL, 0, 1 }, new[] { VMCODE_T.POP, 1, 0 },
			new[] { VMCODE_T.PUSHI, 0, 0 }, new[] { VMCODE_T.CALL, 1, 1 }, new[] { VMCODE_T.POPV, 0, 0 }, new[] { VMCODE_T.END, 0, 0 },
		};
		ScriptFunc.SetEventScript(Script(new[] { new[] { 1, 0 } }, new[] { "_SET_LOADBG_FILE", "_CHECK_LOADBG_FILE" }, code, strs: new[] { "ev001.txt" }));
		ScriptFunc.RunEvent(1, null);
		Assert.True(App.mainEvent.Step());
		// The script names only the text file, but the load is recorded under the pack
		// event_text_1.pac, and GetPackFile takes the entry out of it.
		BG_READ_INFO info = @file.GetReadBGFile("event/text/event_text_1.pac");
		Assert.True(info.flag_);
		var mes = new CMessage();
		mes.SetBuff(@file.GetPackFile(info.adr, "ev001.txt").bytes);
		// The entry at index 1 of the buffer is the text being checked.
		Assert.Equal("Take this with you.", mes.GetBuff()[1].str);
	}

	[Fact]
	public void PartyTalkCommands_CountTalksAndPickTheMessageOrTheInterrupt()
	{
		NewEvent();
		// The test and the script commands share this manager, which ScriptFunc hands out.
		CPartyTalkMesManager man = ScriptFunc.GetPartyTalkMesMan();
		var fp = new FileBytePtr();
		int size;
		// The cfg is read from inside the vtalk_cfg.pac pack, and its bytes become the message
		// table.
		@file.LoadFile2("event/text/vtalk_cfg.pac/m01.cfg", ref fp, out size);
		man.CreateMessageData(new mgCStack(), fp.bytes, size);
		// _PTT_ACTIVE_FNAME "m01"; _PTT_TALK_COUNT 0 2 5; _PTT_TALK_COUNT 1 2 -> var0; _GET_PTT_MES_CODE 1 0 1 0 -> var1
		var code = new[] {
			new[] { VMCODE_T.PUSHS, 0, 0 }, new[] { VMCODE_T.CALL, 0, 1 }, new[] { VMCODE_T.POP, 1, 0 },
			new[] { VMCODE_T.PUSHI, 0, 0 }, new[] { VMCODE_T.PUSHI, 2, 0 }, new[] { VMCODE_T.PUSHI, 5, 0 }, new[] { VMCODE_T.CALL, 1, 3 }, new[] { VMCODE_T.POP, 3, 0 },
			new[] { VMCODE_T.PUSHI, 1, 0 }, new[] { VMCODE_T.PUSHI, 2, 0 }, new[] { VMCODE_T.PUSHI, 0, 0 }, new[] { VMCODE_T.CALL, 1, 3 }, new[] { VMCODE_T.POPV, 0, 0 }, new[] { VMCODE_T.POP, 2, 0 },
			new[] { VMCODE_T.PUSHI, 1, 0 }, new[] { VMCODE_T.PUSHI, 0, 0 }, new[] { VMCODE_T.PUSHI, 1, 0 }, new[] { VMCODE_T.PUSHI, 0, 0 }, new[] { VMCODE_T.PUSHI, 0, 0 },
			new[] { VMCODE_T.CALL, 2, 5 }, new[] { VMCODE_T.POPV, 1, 0 }, new[] { VMCODE_T.POP, 4, 0 },
			new[] { VMCODE_T.PUSHV, 0, 0 }, new[] { VMCODE_T.PUSHV, 1, 0 }, new[] { VMCODE_T.ADD, 0, 0 }, new[] { VMCODE_T.PUSHI, 6, 0 }, new[] { VMCODE_T.EQ, 0, 0 },
			new[] { VMCODE_T.JZ, 31, 0 },
			new[] { VMCODE_T.PUSHI, 20, 0 }, new[] { VMCODE_T.PUSHI, 1, 0 }, new[] { VMCODE_T.CALL, 3, 2 },
			new[] { VMCODE_T.END, 0, 0 },
		};
		// Trace: the count for id 2 is set to 5, read back into var0 = 5; the message code lands
		// in var1 = 1; 5 + 1 == 6, so JZ 31 (the END) does not jump and _SET_LOCAL_FLAG 20 1 runs.
		ScriptFunc.SetEventScript(Script(new[] { new[] { 1, 0 } }, new[] { "_PTT_ACTIVE_FNAME", "_PTT_TALK_COUNT", "_GET_PTT_MES_CODE", "_SET_LOCAL_FLAG" }, code, strs: new[] { "m01" }));
		ScriptFunc.RunEvent(1, null);
		Assert.True(App.mainEvent.Step());
		Assert.Equal("m01", man.GetActiveFileName());
		Assert.Equal(5, man.GetTalkCount(2));
		Assert.True(App.mainEvent.mScriptData.GetLocalFlag(20));	// count 5 + message 1

		// an interrupt code stands for the chapter until the map changes
		ScriptFunc.PTT_INTERRUPT_CODE(7, (int)CPartyTalkMesManager.INTER_MODE.INTER_MODE_FLOOR, 0, 0, 0, 0);
		Assert.Equal(-1, man.GetMessageCode(1, 0, 0, 0));
		// MapInit clears the interrupt code to -1, along with the table and the talk counts.
		man.MapInit();
		Assert.Equal(-1, man.GetInterCode());
		Assert.Equal(-1, man.GetMessageCode(1, 0, 0, 0));		// the map's table is gone too
		Assert.Equal(-1, man.GetTalkCount(6));

		// a wrong mode stops the script
		ScriptFunc.SetEventScript(Script(new[] { new[] { 1, 0 } }, new[] { "_PTT_TALK_COUNT" },
			new[] { new[] { VMCODE_T.PUSHI, 3, 0 }, new[] { VMCODE_T.PUSHI, 0, 0 }, new[] { VMCODE_T.CALL, 0, 2 }, new[] { VMCODE_T.END, 0, 0 } }));
		// Modes 0 and 1 were accepted above; mode 3 makes the command throw.
		ScriptFunc.RunEvent(1, null);
		Assert.Throws<ScriptAssertException>(() => App.mainEvent.Step());
	}

	[Fact]
	public void NpcList_BuildsAModelOnceSharesItAndFreesItWithItsLastVillager()
	{
		EngineHost.Reset();
		NewApp();
		// The list is initialised after NewApp, because the builds use the asset manager that App
		// creates.
		npclist.InitializeNpcList();
		var mem = new mgCStack();
		mem.Init();
		// Both memory slots are the same stack.
		var stacks = new mgCMemory[] { mem, mem };
		var model = new VILLAGER_DATA_STR(default(VILLGER_MODEL), "chara/n001.chr", 0, 40, 8);
		// A blank 64-byte buffer serves as the chr data.
		var chr = new FileBytePtr(new byte[64]);
		var a = new CNpcListInfo { chara_id = 40, unique_id = 7, map_id = 1 };
		var b = new CNpcListInfo { chara_id = 41, unique_id = 8, map_id = 1 };
		Assert.Equal(1, npclist.BuildNpcList(stacks, new CCharacter2(), a, model, chr, mem));
		Assert.Equal(1, npclist.BuildNpcList(stacks, new CCharacter2(), b, model, chr, mem));
		// CheckBuildedNpcList finds the built model from the same villager data.
		CNpcBaseList built = npclist.CheckBuildedNpcList(model);
		Assert.Same(built, npclist.GetNpcList().pGetData());
		Assert.Null(npclist.GetNpcList().GetNext());			// one model for both villagers
		// Villager b, with chara id 41, is linked after a in the model's reference list.
		Assert.Equal(41, built.pGetRefList().GetNext().pGetData().chara_id);

		Assert.Equal(1, npclist.DeleteNpcList(1, 7));			// by unique id: the model stays
		Assert.NotNull(npclist.CheckBuildedNpcList(model));
		// Nothing matches unique id 99, so the call returns 0.
		Assert.Equal(0, npclist.DeleteNpcList(0, 99));
		Assert.Equal(2, npclist.DeleteNpcList(2, 1));			// by map: the last one frees the model
		Assert.Null(npclist.GetNpcList());
		Assert.Null(npclist.CheckBuildedNpcList(model));
		// kilobytes a villager needs: model and copy while its model is not built
		Assert.Equal(50, npclist.CheckNeedBuildNPCSize(model));
		Assert.Equal(41, npclist._get_npclist_needsize(model, 1));
		// The two parts add up to the total: 41 + 9 = 50.
		Assert.Equal(9, npclist._get_npclist_needsize(model, 0));
	}

	[Fact]
	public void MotionManager_PlaysLoopsBlendsAndDeletesPartMotions()
	{
		var man = new CMotionManager();
		// A new manager has no motion data.
		Assert.False(man.IsEnableData());
		// The data is created for part 0 with id 5 and delete key 1, which DeleteMotion matches
		// later.
		CMotionData data = man.CreateMotionData(0, 5, null, (DELETE_KEY)1);
		data.key_table = new[] {
			new MOTION_KEY { name = "wait", start_key = 0f, end_key = 10f, step = 1f },
			new MOTION_KEY { name = "walk", start_key = 20f, end_key = 24f, step = 1f },
		};
		Assert.Same(data, man.SearchMotionData(0, 5));
		Assert.Equal(MTN_ST.MTN_ST_NOT, man.GetNowMotionStatus(0));

		man.SetAllMotion("walk");
		// walk runs from key 20 to key 24, which is 4 frames, so 3 frames give a rate of 3 / 4 =
		// 0.75.
		man.StepMotion(3f);
		Assert.Equal(0.75f, man.GetPartsMotionRate(0), 3);
		// 3 + 2 = 5 frames passes 4, so the motion wraps to 1 / 4 = 0.25 and the end check reports
		// true.
		man.StepMotion(2f);									// past the end: loops round
		Assert.True(man.CheckMotionEnd(0));
		Assert.Equal(0.25f, man.GetPartsMotionRate(0), 3);

		man.SetChangeStep(0, 0.5f);							// blend from walk to wait over two frames
		// 5 is the motion data id; wait is set to play without looping.
		man.SetAllMotion(5, "wait", MTN.NO_LOOP);
		CMotionControl.MotionInfo info;
		man.GetNowMotionInfo(0, out info);
		// While the blend runs, the motion reported as now is still walk.
		Assert.True(info.change_motion);
		Assert.Equal("walk", info.now_motion.name);
		man.StepMotion(2f);
		man.GetNowMotionInfo(0, out info);
		Assert.False(info.change_motion);
		// wait spans keys 0 to 10; stepping 20 passes the end and holds at rate 1 with status END.
		man.StepMotion(20f);								// no loop: holds the last frame
		Assert.Equal(1f, man.GetPartsMotionRate(0), 3);
		Assert.Equal(MTN_ST.MTN_ST_END, man.GetNowMotionStatus(0));

		// No data has delete key 2, so nothing is deleted; key 1 removes the one entry and leaves
		// part 0 with no motion.
		Assert.Equal(0, man.DeleteMotion((DELETE_KEY)2));
		Assert.Equal(1, man.DeleteMotion((DELETE_KEY)1));
		Assert.True(man.CheckMotionNot(0));
	}

	[Fact]
	public void MainLoop_StartsTheBootEventAndRunsItFrameByFrameUntilItEnds()
	{
		NewEvent();
		if (mglib.mgGetDrawManager() == null) {
			mglib.mgInit(default(SCR));
		}
		NewApp();
		mloop.GetMainScene().InitScene();
		// InitSystemMessInfo is called here because dqMainLoop is run without dqMainInit.
		dq_mes.InitSystemMessInfo();						// as dqMainInit does
		dq_mapjump.LoadScript("map/default.stb", false);
		dq_main.SetMainCtrlMode(CM.CM_NORMAL);
		dq_main.ExitDQMainLoop = false;
		// EvBoot is cleared before the task is added, so that tasks left by other tests do not
		// start.
		dq_main.EvBoot.Initialize();
		dq_main.EvBoot.SetBootTask(1, 1);
		// dqMainLoop gives an enumerator, and each MoveNext runs one frame.
		var frame = dq_main.dqMainLoop();
		frame.MoveNext();									// starts the event and runs it to its WAIT
		Assert.Equal((int)LoopExitCode.CONTINUE, frame.Current);
		Assert.Equal(CM.CM_EVENT, dq_main.GetMainCtrlMode());
		Assert.True(dq_main.SaveData.GetBitFlag(10));
		Assert.False(App.mainEvent.mScriptData.GetLocalFlag(3));
		// The walk loop does not run while the event holds the main mode.
		Assert.False(dq_main.IsWalkLoop());
		// A second call gives a new enumerator whose first MoveNext is the next frame, since the
		// event and mode are held outside the enumerator.
		dq_main.dqMainLoop().MoveNext();					// the next frame ends it
		Assert.True(App.mainEvent.mScriptData.GetLocalFlag(3));
		Assert.Equal(CM.CM_NORMAL, dq_main.GetMainCtrlMode());
	}

	[Fact]
	public void MainLoop_AnEventThatRunsMapJump_MovesThePlayerToThatMapWhenItEnds()
	{
		CoreTests.BootA1();
		dqCScene scene = mloop.GetMainScene();
		// _MAP_JUMP 0 "e01" is called and its two arguments popped.
		var code = new[] {
			new[] { VMCODE_T.PUSHI, 0, 0 }, new[] { VMCODE_T.PUSHS, 0, 0 }, new[] { VMCODE_T.CALL, 0, 2 }, new[] { VMCODE_T.POP, 2, 0 },
			new[] { VMCODE_T.END, 0, 0 },
		};
		ScriptFunc.SetEventScript(Script(new[] { new[] { 1, 0 } }, new[] { "_MAP_JUMP" }, code, strs: new[] { "e01" }));
		dq_main.EvBoot.SetBootTask(1, 1);
		var frame = dq_main.dqMainLoop();
		// Frames are pumped while Current is null; the 10000 cap makes a jump that never ends fail
		// the assert instead of hanging.
		for (int i = 0; i < 10000 && frame.MoveNext() && frame.Current == null; i++) { }
		Assert.Equal((int)LoopExitCode.CONTINUE, frame.Current);
		Assert.Equal(dq_mapinfo.SearchMapNo("e01"), dq_mapjump.GetMainMapNo());
		Assert.Equal(new Vector3(40f, 0f, -60f), scene.GetControlChara().GetPosition());	// map/e01/e01.map's start
		Assert.Equal(CM.CM_NORMAL, dq_main.GetMainCtrlMode());
	}

	[Fact]
	public void MainLoop_EventsThatGoIntoABuildingAndOut_LoadItAsTheSubMapAndPutThePlayerBack()
	{
		CoreTests.BootA1();
		dqCScene scene = mloop.GetMainScene();
		// The position before entering is kept, to check that leaving puts the player back there.
		Vector3 door = scene.GetControlChara().GetPosition();
		var code = new[] {
			new[] { VMCODE_T.PUSHI, 0, 0 }, new[] { VMCODE_T.PUSHS, 0, 0 }, new[] { VMCODE_T.PUSHI, 2, 0 }, new[] { VMCODE_T.CALL, 0, 3 }, new[] { VMCODE_T.POP, 3, 0 },
			new[] { VMCODE_T.END, 0, 0 },
			new[] { VMCODE_T.PUSHI, 0, 0 }, new[] { VMCODE_T.PUSHS, 1, 0 }, new[] { VMCODE_T.CALL, 1, 2 }, new[] { VMCODE_T.POP, 2, 0 },
			new[] { VMCODE_T.END, 0, 0 },
		};
		// event 1 goes into m01 with event 2 as its start event; event 2 goes back out
		byte[] stb = Script(new[] { new[] { 1, 0 }, new[] { 2, 6 } }, new[] { "_GOTO_INTERIOR", "_GOTO_OUTSIDE" }, code, strs: new[] { "m01", "a_1" });
		// Only event 1 is booted; event 2 runs as the building's start event.
		dq_main.EvBoot.SetBootTask(1, 1);
		foreach (int ev in new[] { 1, 2 }) {
			ScriptFunc.SetEventScript(stb);		// entering loads the building's own map script
			var frame = dq_main.dqMainLoop();
			for (int i = 0; i < 10000 && frame.MoveNext() && frame.Current == null; i++) { }
			Assert.Equal((int)LoopExitCode.CONTINUE, frame.Current);
			if (ev == 1) {
				Assert.Equal("m01", dq_mapjump.NowInterior);
				Assert.Equal(dq_mapjump.SUB_MAP_ID_VAL, scene.GetMainMapID());
				Assert.Equal(dq_mapinfo.SearchMapNo("m01"), scene.GetNowSubMapNo());
				scene.GetControlChara().SetPosition(new Vector3(1f, 0f, 1f));	// walked about inside
			}
		}
		// Even though the player was moved while inside, leaving restores the main map and the
		// position at the door.
		Assert.False(dq_mapjump.InInterior());
		Assert.Equal(dq_mapjump.MAIN_MAP_ID_VAL, scene.GetMainMapID());
		Assert.Equal(door, scene.GetControlChara().GetPosition());
		Assert.Equal(dq_mapinfo.GetMapSndDataID(dq_mapinfo.SearchMapNo("a_1")), scene.NowSndDataID);	// the map's sounds again
		Assert.Equal(CM.CM_NORMAL, dq_main.GetMainCtrlMode());
	}

	[Fact]
	public void VillageModelInfo_GivesFreeSlotsFindsByUniqueIdAndFreesTheModel()
	{
		vill_manager.InitVillageModelInfo();
		// SearchVillageModelSpace gives a free slot; once it has a unique id it is found by that
		// id and no longer offered as free.
		VILLAGE_BUILD_MODELINFO slot = vill_manager.SearchVillageModelSpace();
		slot.unique_id	= 12;
		slot.scene_id	= 70;
		slot.m_chara	= new CCharacter2();
		Assert.Same(slot, vill_manager.SearchVillageModelInfo(12));
		Assert.NotSame(slot, vill_manager.SearchVillageModelSpace());
		Assert.Null(vill_manager.SearchVillageModelInfo(13));
		// Deleting by unique id clears m_chara and makes the slot free again.
		vill_manager.DeleteVillageModelInfo(12);
		Assert.Null(vill_manager.SearchVillageModelInfo(12));
		Assert.Null(slot.m_chara);
		Assert.Same(slot, vill_manager.SearchVillageModelSpace());
	}

	/// <summary>
	/// Adds up num over every bag entry with this item number, so several entries of one item all
	/// count.
	/// </summary>
	static int BagCount(int item_no)
	{
		int n = 0;
		foreach (USER_ITEM_DATA d in dq_main.SaveData.UserData.PartyItemData.GetItemAdrHukuro()) {
			if (d.item_no == item_no) n += d.num;
		}
		return n;
	}

	[Fact]
	public void AddItemCommand_PutsItemsInTheBagAndTakesThemOut()
	{
		NewEvent();
		// The owner value CHARATYPE.MAX selects the bag as the target of _ADD_ITEM.
		int bag = (int)CUserData.CHARATYPE.MAX;
		var code = new[] {
			new[] { VMCODE_T.PUSHI, bag, 0 }, new[] { VMCODE_T.PUSHI, 5, 0 }, new[] { VMCODE_T.PUSHI, 3, 0 }, new[] { VMCODE_T.CALL, 0, 3 }, new[] { VMCODE_T.POP, 3, 0 },
			new[] { VMCODE_T.WAIT, 0, 0 },
			new[] { VMCODE_T.PUSHI, -1, 0 }, new[] { VMCODE_T.PUSHI, 5, 0 }, new[] { VMCODE_T.PUSHI, -2, 0 }, new[] { VMCODE_T.CALL, 0, 3 }, new[] { VMCODE_T.POP, 3, 0 },
			new[] { VMCODE_T.END, 0, 0 },
		};
		ScriptFunc.SetEventScript(Script(new[] { new[] { 1, 0 } }, new[] { "_ADD_ITEM" }, code));
		ScriptFunc.RunEvent(1, null);
		// _ADD_ITEM bag 5 3 runs before the WAIT, so 3 of item 5 are in the bag at the first Step.
		Assert.False(App.mainEvent.Step());
		Assert.Equal(3, BagCount(5));
		// After the WAIT, _ADD_ITEM -1 5 -2 takes 2 out, leaving 3 - 2 = 1.
		Assert.True(App.mainEvent.Step());
		Assert.Equal(1, BagCount(5));
	}

	[Fact]
	public void BgmCancelCommand_MarksTheSceneThenStopsAndTheNextPlayOnlyClearsIt()
	{
		NewEvent();
		var scene = new dqCScene();
		scene.InitScene();
		ScriptFunc.SetEventScript(Script(new[] { new[] { 1, 0 } }, new[] { "_BGM_PALY_CANCEL" },
			new[] { new[] { VMCODE_T.CALL, 0, 0 }, new[] { VMCODE_T.END, 0, 0 } }));
		// The scene is passed to RunEvent, and the command marks it.
		ScriptFunc.RunEvent(1, scene);
		Assert.Throws<ScriptAssertException>(() => App.mainEvent.Step());	// the command is not to be used
		// The scene flag is already set even though the Step threw.
		Assert.True(scene.GetBgmPlayFlag());
		scene.PlayBGM();									// cancelled: plays nothing
		Assert.False(scene.GetBgmPlayFlag());
	}

	[Fact]
	public void CameraModeCommand_SetsTheScenesModeAndReadsItBack()
	{
		NewEvent();
		var scene = new dqCScene();
		scene.InitScene();
		// _CAMERA_CTRL_MODE 0 2; _CAMERA_CTRL_MODE 1 -> var0; var0 + 1 -> _CAMERA_CTRL_MODE 0 var0+1
		var code = new[] {
			new[] { VMCODE_T.PUSHI, 0, 0 }, new[] { VMCODE_T.PUSHI, 2, 0 }, new[] { VMCODE_T.CALL, 0, 2 }, new[] { VMCODE_T.POP, 2, 0 },
			new[] { VMCODE_T.PUSHI, 1, 0 }, new[] { VMCODE_T.PUSHI, 0, 0 }, new[] { VMCODE_T.CALL, 0, 2 }, new[] { VMCODE_T.POPV, 0, 0 }, new[] { VMCODE_T.POP, 1, 0 },
			new[] { VMCODE_T.PUSHI, 0, 0 }, new[] { VMCODE_T.PUSHV, 0, 0 }, new[] { VMCODE_T.PUSHI, 1, 0 }, new[] { VMCODE_T.ADD, 0, 0 }, new[] { VMCODE_T.CALL, 0, 2 },
			new[] { VMCODE_T.END, 0, 0 },
		};
		ScriptFunc.SetEventScript(Script(new[] { new[] { 1, 0 } }, new[] { "_CAMERA_CTRL_MODE" }, code));
		ScriptFunc.RunEvent(1, scene);
		Assert.True(App.mainEvent.Step());
		Assert.Equal(3, (int)scene.GetCameraCtrlMode());
	}
}
