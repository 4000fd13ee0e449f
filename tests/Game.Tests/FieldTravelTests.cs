// Tests of the field part's travel: map jumps between maps, buildings, time bands.
using System.Collections;
using UnityEngine;
using Xunit;

namespace GameTests;

using Assert = Xunit.Assert;

public class FieldTravelTests
{
	static void Run(IEnumerator it)
	{
		for (int i = 0; i < 10000 && it.MoveNext(); i++) { }
	}

	static dqCScene BootAtA1()
	{
		string log = CoreTests.Boot(DQLOOP.MAIN, 10, out App app, f => {
			if (f == 0) main.instance.dbgStartMap = "a_1";
			return false;
		});
		Assert.DoesNotContain("Exception", log);
		return mloop.GetMainScene();
	}

	[Fact]
	public void MapJump_FromTheFieldBlockIntoATownPutsThePlayerAtItsStart()
	{
		dqCScene scene = BootAtA1();
		int e01 = dq_mapinfo.SearchMapNo("e01");
		SCN_LOADMAP_INFO2 info;
		Assert.True(dq_mapjump.GetLoadMapInfo(out info, e01));
		Run(dq_mapjump.MapJump(scene, info, "e01", true));
		Assert.Equal(e01, dq_mapjump.GetMainMapNo());
		Assert.Equal(e01, scene.GetNowMapNo());
		Assert.Equal(new Vector3(40f, 0f, -60f), scene.GetControlChara().GetPosition());	// map/e01/e01.map's start
		Assert.True(dq_main.SaveData.GetVisitMap(e01));
		EngineHost.Reset();
	}

	[Fact]
	public void Interior_EnteringABuildingLoadsItAsTheSubMapAndLeavingPutsThePlayerBack()
	{
		dqCScene scene = BootAtA1();
		CCharacter2 chr = scene.GetControlChara();
		Vector3 door = chr.GetPosition();
		Run(dq_mapjump.GotoInterior(scene, "m01", true));
		Assert.True(dq_mapjump.InInterior());
		Assert.Equal("m01", dq_mapjump.NowInterior);
		Assert.Equal(dq_mapjump.SUB_MAP_ID_VAL, scene.GetMainMapID());
		Assert.Equal(dq_mapinfo.SearchMapNo("m01"), scene.GetNowSubMapNo());

		// a second door while inside: nothing happens
		Run(dq_mapjump.GotoInterior(scene, "e01", true));
		Assert.Equal("m01", dq_mapjump.NowInterior);

		chr.SetPosition(new Vector3(1f, 0f, 1f));		// walked about inside
		dq_mapjump.ExitInterior(scene, false);
		Assert.False(dq_mapjump.InInterior());
		Assert.Equal(string.Empty, dq_mapjump.NowInterior);
		Assert.Equal(dq_mapjump.MAIN_MAP_ID_VAL, scene.GetMainMapID());
		Assert.Equal(door, chr.GetPosition());
		EngineHost.Reset();
	}

	[Fact]
	public void TimeBand_DayEveningNightByTheHourAndTheClockRunsFasterOutsideTheDay()
	{
		dqCScene scene = BootAtA1();
		scene.SetTime(5.9f);
		Assert.Equal(2, scene.GetNowTimeBand());
		scene.SetTime(6f);
		Assert.Equal(0, scene.GetNowTimeBand());
		scene.SetTime(17f);
		Assert.Equal(1, scene.GetNowTimeBand());
		scene.SetTime(19f);
		Assert.Equal(2, scene.GetNowTimeBand());
		scene.SetTime(-1f);								// wraps into the day
		Assert.Equal(23f, scene.GetTime());
		scene.SetTime(25.5f);
		Assert.Equal(1.5f, scene.GetTime(), 4);

		scene.SetStepUnitTimeRate(900f);				// one step = 1 hour
		scene.TimeStepEnable(true);
		scene.SetTime(10f);
		scene.TimeStep();
		Assert.Equal(11f, scene.GetTime(), 3);
		scene.SetTime(20f);
		scene.TimeStep();
		Assert.Equal(21.5f, scene.GetTime(), 3);
		EngineHost.Reset();
	}

	[Fact]
	public void FieldControls_TheSettingsRulaRequestIsTakenWhenTheMapOpens()
	{
		EngineHost.Reset();
		var fgm = new GameObject("FieldGUI").AddComponent<FieldGUIManager>();
		fgm.enabled = false;	// its Start loads the back button window
		var rula = new ShortcutLoura();
		Assert.Equal(0, rula.CheckLouraWindowStatus());		// not started: running
		fgm.InitShortcutLoura();
		Assert.True(fgm.IsRequestShortcutLoura());
		rula.StartShortcutLoura();
		Assert.Equal(0, rula.CheckLouraWindowStatus());		// waiting for the window

		fgm.OpenMap(GUIMapMode.TownAndDungeon, GUIMapEntrance.Field);
		Assert.Equal(GUIMapMode.TownAndDungeon, GUIMap.gMapMode);
		Assert.Equal(GUIMapEntrance.Field, GUIMap.gMapEntrance);
		Assert.False(fgm.IsRequestShortcutLoura());
		Assert.False(fgm.TryOpenMap);
		Assert.Equal(1, rula.CheckLouraWindowStatus());		// the request was taken
		EngineHost.Reset();
	}

	// job: the battle's map: the walk's encounter takes the party onto the battle map of its tile (3, b01) as the
	// sub map, the field's map put away; the battle over (the party fled), it is back on the field where it stood
	[Fact]
	public void BattleMap_AnEncounterGoesToItsBattleMapAndTheBattlesEndComesBack()
	{
		BattleJobsTests.WalkOnEncounterTile();
		dqCScene scene = mloop.GetMainScene();
		Vector3 at = scene.GetControlChara().GetPosition();
		BattleJobsTests.Frame();
		Assert.True(dq_main.IsBattleMode());
		Assert.Equal("b01", dq_mapjump.NowInterior);
		Assert.Equal(dq_mapinfo.SearchMapNo("b01"), dq_mapjump.GetSubMapNo());
		Assert.Equal(dq_mapjump.SUB_MAP_ID_VAL, scene.GetMainMapID());
		Assert.False(scene.IsActive(SCNID.MAP, dq_mapjump.MAIN_MAP_ID_VAL));

		dq_battle.BtlResult.GetResult().result = BTL_ROUND_RESULT.ESCAPE;
		BattleJobsTests.Frame();
		Assert.False(dq_main.IsBattleMode());
		Assert.False(dq_mapjump.InInterior());
		Assert.Equal(dq_mapjump.MAIN_MAP_ID_VAL, scene.GetMainMapID());
		Assert.True(scene.IsActive(SCNID.MAP, dq_mapjump.MAIN_MAP_ID_VAL));
		Assert.InRange(Vector3.Distance(at, scene.GetControlChara().GetPosition()), 0f, 1f);	// where the encounter's step ended
		BattleJobsTests.Clear();
	}

	// job: a town's own script: an event's _GOTO_INTERIOR into the village m01, run by the main loop, loads the
	// village's script (map/m01/m01.stb) and runs its start event (100), which marks the village entered
	[Fact]
	public void TownScript_EnteringTheVillageRunsItsOwnStartEvent()
	{
		dqCScene scene = BootAtA1();
		dq_main.SaveData.SetBitFlag(12, false);
		var code = new[] {
			new[] { VMCODE_T.PUSHI, 0, 0 }, new[] { VMCODE_T.PUSHS, 0, 0 }, new[] { VMCODE_T.CALL, 0, 2 }, new[] { VMCODE_T.POP, 2, 0 },
			new[] { VMCODE_T.END, 0, 0 },
		};
		ScriptFunc.SetEventScript(SceneEventTests.Script(new[] { new[] { 1, 0 } }, new[] { "_GOTO_INTERIOR" }, code, strs: new[] { "m01" }));
		dq_main.EvBoot.SetBootTask(1, 1);
		for (int i = 0; i < 4; i++) EngineHost.RunFrame(1f / 30f);
		Assert.Equal("m01", dq_mapjump.NowInterior);
		Assert.True(dq_main.SaveData.GetBitFlag(12));
		dq_mapjump.GetNowScriptPath(out string path);
		Assert.Equal("map/m01/m01.stb", path);
		dq_mapjump.ExitInterior(scene, false);
		dq_mapjump.GetNowScriptPath(out path);
		Assert.Equal("field/field.stb", path);			// the field's common script again
		dq_main.SaveData.SetBitFlag(12, false);
		EngineHost.Reset();
	}

	// job: the standing motion: a map jump into the cave d01 (a torch map in the map table) puts a torch in the
	// hero's hand, and his standing motion is the torch's; back on the field it is the plain one
	[Fact]
	public void Torch_TheCavesMapGivesTheHeroATorchToStandWith()
	{
		dqCScene scene = BootAtA1();
		Assert.Equal("立ち", dq_ctrl.GetStandMotion(scene));
		SCN_LOADMAP_INFO2 info;
		dq_mapjump.GetLoadMapInfo(out info, dq_mapinfo.SearchMapNo("d01"));
		Run(dq_mapjump.MapJump(scene, info, "d01", true));
		Assert.True(dq_ctrl.HaveTorch());
		Assert.Equal("松明立ち", dq_ctrl.GetStandMotion(scene));
		dq_mapjump.GetLoadMapInfo(out info, dq_mapinfo.SearchMapNo("a_1"));
		Run(dq_mapjump.MapJump(scene, info, "a_1", true));
		Assert.Equal("立ち", dq_ctrl.GetStandMotion(scene));
		EngineHost.Reset();
	}

	// job: treasures: the base data read at the start holds map/treasure.cfg, each box's or barrel's contents and
	// the save flag that marks it taken
	[Fact]
	public void Treasures_TheStartReadsTheTreasureTable()
	{
		BootAtA1();
		CTreasure box = ScriptFunc.GetTreasureManager().GetTreasure("d01-02");
		Assert.Equal(0, box.item_type[0]);
		Assert.Equal(30, box.item_no[0]);
		Assert.Equal(6, box.save_flag);
		Assert.Null(ScriptFunc.GetTreasureManager().GetTreasure("nothing"));
		EngineHost.Reset();
	}

	// job: lights: each frame the main loop hands the map's light (its map file's, as the map load read it)
	// to the drawing (dqCScene.UpDateMapInfo): on the field the field's own light map, in a town the town's
	[Fact]
	public void Lights_AMapLoadSetsTheDrawingsLightsFromItsMapFile()
	{
		dqCScene scene = BootAtA1();
		DirLight[] light = new DirLight[4];
		EngineHost.RunFrame(1f / 30f);
		mglib.mgGetLight(ref light);
		Assert.Equal(new Vector3(0f, -1f, 0f), light[0].dir);				// map/a_1/a_1.map
		Assert.Equal(new Color(0.4f, 0.4f, 0.4f, 1f), mglib.mgGetAmbient());

		SCN_LOADMAP_INFO2 info;
		dq_mapjump.GetLoadMapInfo(out info, dq_mapinfo.SearchMapNo("e01"));
		Run(dq_mapjump.MapJump(scene, info, "e01", true));
		EngineHost.RunFrame(1f / 30f);
		mglib.mgGetLight(ref light);
		Assert.Equal(new Vector3(0.5f, -0.5f, 0f), light[0].dir);			// map/e01/e01.map
		Assert.Equal(new Color(1f, 0.8f, 0.6f, 1f), light[0].color);
		Assert.Equal(new Color(0.3f, 0.3f, 0.35f, 1f), mglib.mgGetAmbient());
		EngineHost.Reset();
	}
}
