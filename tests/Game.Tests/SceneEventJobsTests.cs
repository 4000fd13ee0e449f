// Tests of the scene and event jobs run from the main loop: event script commands that reach the save.
using UnityEngine;
using Xunit;

namespace GameTests;

using Assert = Xunit.Assert;

public class SceneEventJobsTests
{
	// job: the day clock: the main loop's init starts it (the scene's init stopped it) and each walk frame
	// steps it, by the unit app.Update sets; booted into the field before 17 o'clock, walking frames take it
	// past 17 into the evening band (the map's band hours), and it stands still while the field menu is open
	[Fact]
	public void DayClock_WalkFramesMoveTheClockIntoTheEveningBand()
	{
		InputJobsTests.BootFieldWithPad(out Vector2 origin);
		dqCScene scene = mloop.GetMainScene();
		scene.SetTime(16.99f);
		Assert.Equal(0, scene.GetNowTimeBand());
		for (int i = 0; i < 20; i++) EngineHost.RunFrame(1f / 30f);
		Assert.InRange(scene.GetTime(), 17f, 17.2f);
		Assert.Equal(1, scene.GetNowTimeBand());

		TouchGameUtility.fieldMenuOpened = true;		// the menu's frames are no walk frames
		float t = scene.GetTime();
		for (int i = 0; i < 5; i++) EngineHost.RunFrame(1f / 30f);
		Assert.Equal(t, scene.GetTime());
		TouchGameUtility.fieldMenuOpened = false;

		// the bands' hours are those the map's analysis hands on from its scene info (CMapChangeTime)
		xmap.SetTimeBandTime(0f, 0f, 0f, 0f, 0f);
		Assert.Equal(2, scene.GetNowTimeBand());
		dq_mapjump.AnalyzeDQ8MapInfo(scene, scene.GetMainMap());
		Assert.Equal(1, scene.GetNowTimeBand());
		scene.SetTime(19f);
		Assert.Equal(2, scene.GetNowTimeBand());
		EngineHost.Reset();
	}

	// job: characters' motions: the main loop steps each shown chara of the scene by the rate app.Update sets;
	// the player's walk motion, set on the field, plays on over the frames and loops
	[Fact]
	public void CharaMotion_TheMainLoopPlaysThePlayersMotion()
	{
		InputJobsTests.BootFieldWithPad(out Vector2 origin);
		CMotionManager man = mloop.GetMainScene().GetControlChara().GetMotionManager();
		man.CreateMotionData(0, 5, null, (DELETE_KEY)1).key_table = new[] {
			new MOTION_KEY { name = "walk", start_key = 0f, end_key = 100f, step = 1f },
		};
		man.SetAllMotion("walk");
		EngineHost.RunFrame(1f / 30f);
		float rate = man.GetPartsMotionRate(0);
		Assert.True(0f < rate);
		for (int i = 0; i < 3; i++) EngineHost.RunFrame(1f / 30f);
		Assert.Equal(4f * rate, man.GetPartsMotionRate(0), 3);
		EngineHost.Reset();
	}

	// the clock's rules: stopped until enabled; out of the day band a step is 1.5 units; past midnight a day more
	[Fact]
	public void DayClock_StepsOnlyWhenEnabledFasterAtNightAndCountsDays()
	{
		dqCScene scene = new dqCScene();
		scene.SetStepUnitTimeRate(1f);
		scene.SetTime(12f);
		scene.TimeStep();
		Assert.Equal(12f, scene.GetTime());
		scene.TimeStepEnable(true);
		scene.TimeStep();
		Assert.Equal(12f + 0.0011111111f, scene.GetTime(), 5);
		scene.SetTime(23.9995f);
		scene.TimeStep();
		Assert.Equal(23.9995f + 0.0011111111f * 1.5f - 24f, scene.GetTime(), 5);
		Assert.Equal(1, scene.GetDay());
	}

	// job: auto save (an event's _AUTO_SAVE n starts the save of the auto slot with n as the event to
	// resume with; _AUTO_SAVE 0 waits for it to end): booted into the field, an event takes the party to the
	// town e01 whose start event, run by the main loop, writes the auto slot that the title resumes from
	// job: back to the title from a script (_GOTO_TITLE): the main loop ends, the title's loop follows up to its top menu on
	// its own screen, and a book continued there starts the game again; first with the field's screen up, then as the
	// first event of the next game, its field's screen still starting (let go all the same)
	[Fact]
	public void GotoTitleCommand_TheMainLoopEndsIntoTheTitle()
	{
		TitleScreensTests.WithStorage(() => {
			CoreTests.BootA1();
			var book = new CDqSaveData();
			book.SaveMapNo = dq_mapinfo.SearchMapNo("a_1");
			Assert.True(book.Save(eSaveCommonProcess.Slot01, null));
			var log = new System.IO.StringWriter();
			foreach (bool up in new[] { true, false }) {
				FieldJobsTests.FieldScreen(up);
				var code = new[] { new[] { VMCODE_T.CALL, 0, 0 }, new[] { VMCODE_T.END, 0, 0 } };
				ScriptFunc.SetEventScript(SceneEventTests.Script(new[] { new[] { 1, 0 } }, new[] { "_GOTO_TITLE" }, code));
				dq_main.EvBoot.SetBootTask(1, 1);
				for (int f = 0; f < 30 && mloop.GetNowLoopNo() == DQLOOP.MAIN; f++) EngineHost.RunFrame(1f / 30f);
				Assert.Equal(DQLOOP.TITLE, mloop.GetNowLoopNo());
				bool top = false;
				TitleJobsTests.Title(log, 1, st => {
					if (st == eTitleUIStatus.UpdateTopMenu && !top) {
						top = true;
						Assert.False(FieldNGUI.Validate);		// the field's screen is gone
						Assert.IsType<TitleNGUI>(App.GUIRoot);
					}
					if (st == eTitleUIStatus.UpdateAdventure) TitleJobsTests.PickBook(0);
				});
				Assert.True(top);
				Assert.Equal(dq_mapinfo.SearchMapNo("a_1"), dq_mapjump.GetMainMapNo());
			}
		});
		EngineHost.Reset();
	}

	[Fact]
	public void AutoSaveCommand_WritesTheAutoSlotWithTheMapAndTheEventToResume()
	{
		TitleScreensTests.WithStorage(() => {
			CoreTests.BootA1();
			dq_main.SaveData.UserData.Money = 77;
			// event 1 takes the party to e01 with event 2 as its start event; event 2 saves
			var code = new[] {
				new[] { VMCODE_T.PUSHI, 0, 0 }, new[] { VMCODE_T.PUSHS, 0, 0 }, new[] { VMCODE_T.PUSHI, 2, 0 }, new[] { VMCODE_T.CALL, 1, 3 }, new[] { VMCODE_T.POP, 3, 0 },
				new[] { VMCODE_T.END, 0, 0 },
				new[] { VMCODE_T.PUSHI, 7, 0 }, new[] { VMCODE_T.CALL, 0, 1 }, new[] { VMCODE_T.POP, 1, 0 },
				new[] { VMCODE_T.PUSHI, 0, 0 }, new[] { VMCODE_T.CALL, 0, 1 }, new[] { VMCODE_T.POP, 1, 0 },
				new[] { VMCODE_T.END, 0, 0 },
			};
			byte[] stb = SceneEventTests.Script(new[] { new[] { 1, 0 }, new[] { 2, 6 } }, new[] { "_AUTO_SAVE", "_MAP_JUMP" }, code, strs: new[] { "e01" });
			dq_main.EvBoot.SetBootTask(1, 1);
			foreach (int ev in new[] { 1, 2 }) {
				Assert.False(SaveDataAccessor.ForNormal.exist(eSaveCommonProcess.AutoSlot));
				ScriptFunc.SetEventScript(stb);		// the jump loads the town's own map script
				var frame = dq_main.dqMainLoop();
				for (int i = 0; i < 10000 && frame.MoveNext() && frame.Current == null; i++) { }
			}
			Assert.Equal(CM.CM_NORMAL, dq_main.GetMainCtrlMode());

			Assert.Equal("e01", dq_mapjump.GetNowMapName());
			var saved = new CDqSaveData();
			CDqSaveData backup = null;
			Assert.True(saved.Load(eSaveCommonProcess.AutoSlot, ref backup));
			Assert.Equal(77, saved.UserData.Money);
			Assert.Equal("e01", saved.SuspendData.MapName);
			Assert.Equal(7, saved.SuspendData.ResumeEventNo);
			EngineHost.Reset();
		});
	}

	// job: an event's _MAP_JUMP 1 loads a field block (dq_fieldmap.LoadFieldBlockData; the command waits while the
	// load answers not yet), sets the block's world and boots the block's event; from the field, as the first
	// event and again after other events have run
	[Fact]
	public void MapJump_IntoAFieldBlock_LoadsItAndBootsItsEvent()
	{
		CoreTests.BootA1();
		// event 1: _MAP_JUMP 1 "b_02" 2 C_WORLD; event 2: _SET_FLAG 21 1
		var code = new[] {
			new[] { VMCODE_T.PUSHI, 1, 0 }, new[] { VMCODE_T.PUSHS, 0, 0 }, new[] { VMCODE_T.PUSHI, 2, 0 }, new[] { VMCODE_T.PUSHI, (int)FIELD_AREA.C_WORLD, 0 }, new[] { VMCODE_T.CALL, 0, 4 }, new[] { VMCODE_T.POP, 4, 0 },
			new[] { VMCODE_T.END, 0, 0 },
			new[] { VMCODE_T.PUSHI, 21, 0 }, new[] { VMCODE_T.PUSHI, 1, 0 }, new[] { VMCODE_T.CALL, 1, 2 }, new[] { VMCODE_T.POP, 2, 0 },
			new[] { VMCODE_T.END, 0, 0 },
		};
		ScriptFunc.SetEventScript(SceneEventTests.Script(new[] { new[] { 1, 0 }, new[] { 2, 7 } }, new[] { "_MAP_JUMP", "_SET_FLAG" }, code, strs: new[] { "b_02" }));
		for (int n = 0; n < 2; n++) {
			dq_main.SaveData.SetBitFlag(21, false);
			dq_main.EvBoot.SetBootTask(1, 1);
			for (int i = 0; i < 100 && !(dq_main.SaveData.GetBitFlag(21) && dq_main.GetMainCtrlMode() == CM.CM_NORMAL); i++) dq_main.dqMainLoop().MoveNext();
			Assert.True(dq_main.SaveData.GetBitFlag(21));		// the block's event ran
			Assert.Equal(CM.CM_NORMAL, dq_main.GetMainCtrlMode());
		}
		Assert.Equal(FIELD_AREA.C_WORLD, dq_fieldmap.GetFieldActiveWorldID());
		EngineHost.Reset();
	}

	// job: the talk tables on a map change (a map jump loads the town's villager tables from the vtalk packs,
	// which the villagers' talk commands read, and ends the party talk's interrupt): an event takes the
	// party from the field into the town e01; a walked interrupt ends after its distance
	[Fact]
	public void MapJump_IntoAVillage_LoadsItsVillagerTalkTables()
	{
		CoreTests.BootA1();
		Assert.Equal(-1, ScriptFunc.TalkMesIdMan.GetMessageCode(1, 0, 0, 0));
		CPartyTalkMesManager ptt = ScriptFunc.GetPartyTalkMesMan();
		ScriptFunc.PTT_INTERRUPT_CODE(7, (int)CPartyTalkMesManager.INTER_MODE.INTER_MODE_FLOOR, 0, 0, 0, 0);
		JumpByEvent("e01");
		Assert.Equal("e01", dq_mapjump.GetNowMapName());
		Assert.Equal(0, ScriptFunc.TalkMesIdMan.GetMessageCode(1, 0, 0, 0));
		Assert.Equal(1, ScriptFunc.TalkMesIdMan.GetMessageCode(1, 0, 1, 0));	// in the evening
		Assert.Equal(-1, ptt.GetInterCode());

		CCharacter2 hero = mloop.GetMainScene().GetControlChara();
		ScriptFunc.PTT_INTERRUPT_CODE(8, (int)CPartyTalkMesManager.INTER_MODE.INTER_MODE_STEPS, hero.GetPosition().x, hero.GetPosition().y, hero.GetPosition().z, 5f);
		hero.SetPosition(hero.GetPosition() + new Vector3(3f, 0f, 0f));
		dq_main.dqMainLoop().MoveNext();
		Assert.Equal(8, ptt.GetInterCode());
		hero.SetPosition(hero.GetPosition() + new Vector3(0f, 0f, 3f));
		dq_main.dqMainLoop().MoveNext();
		Assert.Equal(-1, ptt.GetInterCode());
		EngineHost.Reset();
	}

	// job: the event's voice streams (CDramaMessageManager, made by the event's script data: CreateEventStream
	// takes its buffers from the scene's "ev_voice" stack): a voice plays on a free stream until its data
	// has played, then the manager's step closes it (auto close) and the stream is free again. Nothing in
	// the first commit calls CreateEventStream or the manager's Play/Step: they are driven here as an event would
	[Fact]
	public void EventVoiceStream_PlaysOnAFreeStreamAndClosesWhenItsDataHasPlayed()
	{
		CoreTests.BootA1();
		ScriptFunctionData data = App.mainEvent.mScriptData;
		data.CreateEventStream(2);
		CDramaMessageManager man = data.mEventStreamMan;
		int h = man.Play("snd2/me/me_052");
		Assert.Equal(0, h);
		Assert.Equal(STRM_STAT.PLAY, man.GetStatus(h));
		Assert.Equal(1, man.Play("snd2/me/me_052"));		// the first is busy: the second stream
		Assert.Equal(-1, man.Play("snd2/me/me_052"));		// two made: none left
		for (int f = 0; f < 3; f++) {
			man.Step();
			Assert.Equal(STRM_STAT.PLAY, man.GetStatus(h));
			snd_strm.StreamDecode(null);
		}
		Assert.Equal(STRM_STAT.STOP, man.GetStatus(h));
		man.Step();
		Assert.Equal(STRM_STAT.IDLE, man.GetStatus(h));
		Assert.Equal(0, man.Play("snd2/me/me_052"));
		data.ReleaseEventStream();
		EngineHost.Reset();
	}

	// job: town villagers (a map jump reads the town's villager disposition, event/villager/disposition/e01.txt,
	// into the villager records, which AssignVillager gives scene ids from 64; each frame the main loop's
	// LoadBGVillager takes the near ones by distance, reads their model packs and builds them (BuildBGVillager,
	// the chara file's Unity model built), and drops those gone out of range once the change has held 5 checks)
	[Fact]
	public void MapJump_IntoATown_BuildsItsNearVillagersAndTheWalkChangesWhich()
	{
		dqCScene scene = EnterTown(1);				// the nearest villager only, checked every frame
		Assert.Equal(11, scene.VillagerMan.GetVillagerNum());
		Assert.Equal(new[] { 64, 65 }, new[] { scene.VillagerMan.GetSceneCharaID(1), scene.VillagerMan.GetSceneCharaID(2) });
		CCharacter2 hero = scene.GetControlChara();
		hero.SetPosition(new Vector3(9f, 0f, 5f));
		for (int f = 0; f < 3; f++) {
			dq_main.dqMainLoop().MoveNext();
		}
		Assert.True(scene.IsBuildVillager(1));
		Assert.True(scene.IsActive(SCNID.CHARA, 64));
		CCharacter2 first = scene.GetCharacter(64);
		Assert.True(first.EnableData());		// its Unity model built from the chara file
		Assert.Equal(new Vector3(10f, 0f, 5f), first.GetPosition());	// where its disposition record has it
		Assert.False(scene.IsBuildVillager(2));

		hero.SetPosition(new Vector3(-19f, 0f, 8f));				// beside the other one
		for (int f = 0; f < 5; f++) {
			dq_main.dqMainLoop().MoveNext();
			Assert.True(scene.IsBuildVillager(1));
		}
		dq_main.dqMainLoop().MoveNext();
		dq_main.dqMainLoop().MoveNext();
		Assert.False(scene.IsBuildVillager(1));
		Assert.Null(first.unityCharacter);
		Assert.True(scene.IsBuildVillager(2));
		npcload.Init();
		EngineHost.Reset();
	}

	// an event's _MAP_JUMP 0 "map", run by the main loop until the jump is over
	internal static void JumpByEvent(string map, bool frames = false)
	{
		var code = new[] {
			new[] { VMCODE_T.PUSHI, 0, 0 }, new[] { VMCODE_T.PUSHS, 0, 0 }, new[] { VMCODE_T.CALL, 0, 2 }, new[] { VMCODE_T.POP, 2, 0 },
			new[] { VMCODE_T.END, 0, 0 },
		};
		ScriptFunc.SetEventScript(SceneEventTests.Script(new[] { new[] { 1, 0 } }, new[] { "_MAP_JUMP" }, code, strs: new[] { map }));
		dq_main.EvBoot.SetBootTask(1, 1);
		for (int i = 0; frames && i < 60; i++) EngineHost.RunFrame(1f / 30f);	// or by the player loop, as the engine loads what the jump asks for
		var frame = dq_main.dqMainLoop();
		for (int i = 0; !frames && i < 10000 && frame.MoveNext() && frame.Current == null; i++) { }
	}

	// booted into the field, an event's _MAP_JUMP takes the party into the town e01 (eleven villagers in its
	// disposition file), the villagers' load configured to keep the near_num nearest, checked every frame
	static dqCScene EnterTown(int near_num)
	{
		CoreTests.BootA1();
		npcload.VillageConfig.near_num = near_num;
		npcload.VillageConfig.check_dist_count = 1;
		JumpByEvent("e01");
		return mloop.GetMainScene();
	}

	// job: field NPCs and animals (the field load reads the field's placed NPCs, field/fldmap_table.txt, into
	// field_sub.fldmap_table; entering the field puts them in the villager records and reads their model packs
	// and the field's NPC script pack; the main loop builds them in BuildBGVillager's field mode: scene ids from
	// 64, placed at the table's x z; an animal (its model in place_animal's table) gets its width and runs the
	// script pack's program 100, which the main loop steps each frame)
	[Fact]
	public void FieldEntered_PlacesItsNPCsAndAnimalsAndTheAnimalRunsItsScript()
	{
		CoreTests.BootA1();
		dqCScene scene = mloop.GetMainScene();
		Assert.True(scene.IsBuildVillager(3600));
		Assert.True(scene.IsBuildVillager(3601));
		CVillage_load_stateinfo animal = scene.VillagerMan.GetVillagerInfoUniqueID(3601);
		Assert.Equal(new[] { 64, 65 }, new[] { scene.VillagerMan.GetSceneCharaID(3600), animal.vls_chara_id });
		Assert.True(scene.IsActive(SCNID.CHARA, 65));
		Assert.Equal(-30f, scene.GetCharacter(65).GetPosition().x);
		Assert.Equal(40f, scene.GetCharacter(65).GetPosition().z);
		Assert.Equal(12f, animal.width_ext);			// animal type 1 (model 54)
		Assert.Equal(0f, scene.VillagerMan.GetVillagerInfoUniqueID(3600).width_ext);
		Assert.Equal(100, animal.script.prog_no);
		Assert.Equal(3600, animal.script.code);			// move type 1: motion 3600
		CNpcBaseList model = npclist.CheckBuildedNpcList(animal.model_info);	// the model built once, the NPC a copy of it
		Assert.Equal(65, model.pGetRefList().pGetData().chara_id);
		Assert.NotSame(model.m_chara.unityCharacter, scene.GetCharacter(65).unityCharacter);
		Assert.True(dq_main.SaveData.GetBitFlag(20));	// program 100: _SET_FLAG 20 1, WAIT, again
		dq_main.SaveData.SetBitFlag(20, false);
		dq_main.dqMainLoop().MoveNext();				// the main loop steps the villagers' scripts
		Assert.True(dq_main.SaveData.GetBitFlag(20));
		npcload.Init();
		EngineHost.Reset();
	}
}
