// The game's main loop (walking, menus, events, battles on the map) run by mloop's table, and what it holds: the save data, the scene, draw info, control mode, weather, NPC followers and loading state.
using System.Collections;
using System.Linq;
using UnityEngine;

public static class dq_main
{
	//-------------------------------------------
	// rain around the camera: a map where it rains sets up its particles (drawn by the map manager in the
	// frames the weather is drawn)
	public class CRainEffect
	{
		private Vector3	m_pos;
		private UnityWeatherEffect	m_effect = new UnityWeatherEffect();
		public void Setup(bool rain)
		{
			if (rain) {
				m_effect.Setup("WeatherParticleSystems/Rain");
			} else {
				m_effect.Cleanup();
			}
		}
		public void Step(Vector3 cam_pos)						{ m_pos = cam_pos; }
		public void Draw(sceVu0FVECTOR cam_pos, bool flag)
		{
			m_effect.visible = flag;
			m_effect.Draw();
		}
	}

	//-------------------------------------------
	// snow around the camera, by snow level
	public class CSnowEffect
	{
		private SnowLevel	m_level;
		private bool		m_pause;
		private bool		m_start;
		private Vector3		m_pos;
		private Vector3		m_ref;

		public void ChangeLevel(SnowLevel level)				{ m_level = level; }
		public void Pause(bool f)								{ m_pause = f; }
		public void Start()										{ m_start = true; }
		public void Step(Vector3 cam_ref, Vector3 cam_pos)
		{
			if (!m_start || m_pause) {
				return;
			}
			m_ref = cam_ref;
			m_pos = cam_pos;
		}
		public void Draw(sceVu0FVECTOR cam_pos)					{ }
	}

	//-------------------------------------------
	// a party NPC that follows the control chara
	public class CNpcTask
	{
		private CCharacter2	m_npc;
		private CCharacter2	m_ctrl;
		private mgCStack	m_trace_stack;
		private int			m_trace_num;

		public void SetTraceStack(mgCStack stack, int num)
		{
			m_trace_stack	= stack;
			m_trace_num		= num;
		}

		public void SetNPC(CCharacter2 npc, CCharacter2 ctrl)
		{
			m_npc	= npc;
			m_ctrl	= ctrl;
		}

		// keeps the NPC within move_limit of the control chara, moving at most move_rate a step
		public void Step(COL_SELECT col, UNITY_COL_FLAG flag, float move_limit, float move_rate)
		{
			if (!m_npc || !m_ctrl) {
				return;
			}
			Vector3 p = m_npc.GetPosition();
			Vector3 d = m_ctrl.GetPosition() - p;
			d.y = 0f;
			float dist = d.magnitude;
			if (dist <= move_limit) {
				return;
			}
			m_npc.SetPosition(p + d.normalized * Mathf.Min(dist - move_limit, move_rate));
			m_npc.SetRotation(new Vector3(0f, Mathf.Atan2(d.x, d.z), 0f));
		}
	}

	public const int NPC_TASK_NUM = 4;
	public const int SND_TEMP_STACK_NUM = 2;

	public static CDqSaveData			SaveData		= new CDqSaveData();
	public static CDqSaveData			PrvSaveData		= new CDqSaveData();	// the data as last saved
	public static SysSaveDataManager	SystemSaveData	= new SysSaveDataManager();

	public static LM				MainLoopMode;
	public static bool				ExitDQMainLoop;
	public static short				LastTalkNPCID;
	public static CEvBoot			EvBoot			= new CEvBoot();
	public static CThrowObjManager	DqTrowObjMan	= new CThrowObjManager();
	public static CRainEffect		RainEffect		= new CRainEffect();
	public static CSnowEffect		SnowEffect		= new CSnowEffect();
	public static CNpcTask[]		NpcTask			= new CNpcTask[NPC_TASK_NUM];
	public static float				test_stream_timing = 0.8f;

	private static MAIN_DRAW_INFO		MainDrawInfo	= new MAIN_DRAW_INFO();
	private static MoveCheckInfo		CtrlMoveInfo	= new MoveCheckInfo();
	private static CM					MainCtrlMode;
	private static int					ProhibitCmdOpen;
	private static geff.CEffectMngr		FootEffect		= new geff.CEffectMngr();
	private static dq_menu.MENUWIN_MAN	MainMesWindowMan = new dq_menu.MENUWIN_MAN();
	private static mgCStack[]			SndTempStack	= new mgCStack[SND_TEMP_STACK_NUM];
	private static bool					LoadingThread;
	private static int					LoadingWait;
	private static bool					BattleMode;
	private static BattleGUIMain		BattleGUI;		// the battle GUI started
	private static bool					RoundOn;		// a decided round is being played
	private static int					PlayedRound;	// the monster AI's last round played to its end
	private static bool					LevelUpFlow;	// won: the level-up window is up
	private static bool					BattleMapJump;	// the battle went to its map (dq_mapjump.GotoBtlMap)
	public static System.Collections.Generic.List<CUserData.LEVELUP_INFO>[] BattleLevelUp = { new(), new(), new(), new() };	// the last win's level ups, by unit
	private static BASEDATA				BaseDataType;

	//-------------------------------------------
	// init of the statics at game start
	public static void StaticInitAll()
	{
		for (int i = 0; i < NPC_TASK_NUM; i++) {
			NpcTask[i] = new CNpcTask();
		}
		for (int i = 0; i < SND_TEMP_STACK_NUM; i++) {
			SndTempStack[i] = new mgCStack();
		}
		ExitDQMainLoop	= false;
		LastTalkNPCID	= 0;
		dq_mapjump.SetSubMapInfo(new MapJumpMapInfo { MapID = 1 });	// interiors load beside the main map (0)
	}

	public static void init_dq_main()
	{
		SystemSaveData.Load();
		MainDrawInfo.MainOffBit = 0;
		ProhibitCmdOpen = 0;
	}

	//-------------------------------------------
	// the main loop
	public static IEnumerator dqMainInit(InitLoopArg arg)
	{
		dqCScene scene = GetActiveScene();
		dq_menu.GetCmdEnvInfo().m_scene = scene;	// the menus (inn, church) work on the main scene
		App.unityMain.Init();		// the Unity-side buffers, as each loop's init makes them (the title's exit let its own go)

		if (mloop.boot || mloop.GetPrevLoopNo() == DQLOOP.DBG_MENU) {
			// started straight into the main loop (or from the debug menu): the scene's memory as the title's init lays it,
			// and at a boot main's debug start
			mgCStack main_stack = mloop.GetMainStack();
			mgCStack heap = new mgCStack();
			heap.SetName("workstack");
			heap.SetHeapMem(main_stack.Alloc64(20000), 20000);
			scene.SetWorkMemory(heap);	// 単一ヒープ単位
			int ssize = main_stack.GetRemain();
			BytePtr buff = main_stack.Alloc(ssize);
			scene.SetMainStackBuff(buff, ssize);
			scene.SetReadStack(mloop.AlignAddress(buff + (ssize - 200000) * 16), 199936);
			// the cameras as the title's init assigns them
			CCameraControl cam = new CCameraControl();
			scene.AssignCamera(CameraID.MAIN, cam);
			scene.SetActiveCamera(CameraID.MAIN);
			scene.SetBeforeCamera(CameraID.MAIN);
			cam.ControlOn();
			CCameraControl ev_cam = new CCameraControl();
			scene.AssignCamera(CameraID.EVENT, ev_cam);
			ev_cam.ControlOn();
			dq_menu.DQCommandLoad(main_stack, 225, 12, 211);	// the menu system, as the title's init loads it (TITLE_TEXB MENU, GAIJI)
			dq_mapjump.InitMapScriptPath();		// no map's script loaded yet, and no building entered, as the title's init sets them
			dq_mapjump.InitInterior();
			mloop.LoadFontTexture(main_stack, new FileBytePtr(new byte[128 * 1024]), 241);	// the system strings, the word tables and system message (TITLE_TEXB WIN)
			scene.InitSndMemory(main_stack);		// the scene's sound, and the sound sets
			scene.InitSnd(0);
			dq_sound.LoadSndFileInfo((FileBytePtr)scene.GetReadBufferEasy(), main_stack);
			if (mloop.boot) {
				main.instance.TestSettings();
			}
			LoadBaseDataFile2(scene, scene.GetReadBufferEasy(), main_stack, BASEDATA.TITLE);
			// the UI's common resources (and the captured background the town's windows show), as the title loads them
			IEnumerator ui = App.LoadResidentUI();
			while (ui.MoveNext()) {
				yield return null;
			}
		}
		// the main scene, as the title's init loads its own; the field's screen loads on it (its controls are
		// taken up by the loop once it is there)
		IEnumerator refresh = mloop.SceneRefresh("DQMain");
		while (refresh.MoveNext()) {
			yield return null;
		}
		App.LoadGUIScene(App.GUIScene.Field);
		yield return null;		// its objects are there the frame after it is asked for

		ExitDQMainLoop	= false;
		BattleMode		= false;
		MainLoopMode	= LM.LM_WALK;
		MainDrawInfo.MainOffBit = 0;
		dq_ctrl.main_ctrl_info.Initialize();
		dq_mes.InitSystemMessInfo();
		dq_mes.CreateMoneyMes(mloop.GetMainStack());	// the money window that _DRAW_MONEY_FLAG shows, on the field's money control

		int map_no = (arg.MapName != null) ? dq_mapinfo.SearchMapNo(arg.MapName) : arg.MapNo;
		string map_name = dq_mapinfo.GetMapName(map_no);
		dq_mapjump.SetMainMapNo(map_no);
		scene.SetTime(arg.EnvTime);
		scene.TimeStepEnable(true);		// the scene's init stopped the clock (dqCScene.InitScene): it runs from here

		// the control chara (the jump puts it at the map's start)
		IEnumerator ld = dq_mainchara.LoadControlCharaPack1(scene, scene.GetControlCharaID(), map_no, mloop.GetMainStack());
		while (ld.MoveNext()) {
			yield return null;
		}

		SCN_LOADMAP_INFO2 info;
		if (dq_mapjump.GetLoadMapInfo(out info, map_no)) {
			IEnumerator it = dq_mapjump.MapJump(scene, info, map_name, true);
			while (it.MoveNext()) {
				yield return null;
			}
		}

		// the battle data where the map has battles (the part of dqCScene.LoadDQNPC, which nothing calls, that loads it)
		if (dq_mapinfo.IsBootBattle(map_no)) {
			dq_battle.LoadBattleDataFile((FileBytePtr)scene.GetReadBufferEasy());
		}

		if (arg.ResumeFlag) {		// a suspend resumed: the party stands where it stopped
			CCharacter2 chr = scene.GetControlChara();
			if (arg.InteriorFlag) {	// in a building: it goes in again from where it went in (the save swaps the two places)
				chr.SetPosition(arg.InteriorPosition);
				chr.SetRotation(0.0f, arg.InteriorRotationY, 0.0f);
				IEnumerator inside = dq_mapjump.GotoInterior(scene, arg.InteriorNowMapName, true);
				while (inside.MoveNext()) {
					yield return null;
				}
			}
			chr.SetPosition(arg.Position);
			chr.SetRotation(0.0f, arg.RotationY, 0.0f);
		}
		ride_obj.SetRideMode(scene, arg.KillerPanther);	// a suspend resumed on the ride: the party rides again (the title hands its flag)
		if (0 < arg.EventNo) {
			EvBoot.SetBootTask(1, arg.EventNo);
		}
		mloop.PlayTimeCount(true);
	}

	public static IEnumerator dqMainLoop()
	{
		dqCScene scene = GetActiveScene();

		if (ExitDQMainLoop) {
			ExitDQMainLoop = false;
			mloop.NextLoop(DQLOOP.TITLE, new InitLoopArg());	// left as a whole (a script's _GOTO_TITLE, a menu's end action): to the title
			yield return (int)LoopExitCode.NEXT;
			yield break;
		}

		EvBoot.CheckBoot(scene);
		// an event, a battle or a casino game lets go of the field's controls
		FieldGUIManager fgm = FieldGUIManager.Get();
		if (fgm && fgm.IsInitControl && (MainCtrlMode == CM.CM_EVENT || BattleMode || casino.IsRunCasinoGame())) {
			fgm.EndControl();
		}
		// the event CheckBoot started runs on a step a frame; the player walks again when it ends
		if (MainCtrlMode == CM.CM_EVENT && App.mainEvent.Step()) {
			MainCtrlMode = CM.CM_NORMAL;
			dq_fieldmap.PauseLoadFieldBlock(false);	// the field's block loading and the dark castle's floors, paused by the event's start (dq_evboot.PreEventFunc), go on
			x05map.ReloadMapAnkokuMajyo(scene);
			// the event asked for another map: _MAP_JUMP (ret 8) to that map, _GOTO_INTERIOR (ret 4)
			// into a building, _GOTO_OUTSIDE (ret 7) back out; then that map's start event
			ED_EVENT_INFO ev = App.mainEvent.mScriptData.mEvInfo;
			SCN_LOADMAP_INFO2 info;
			IEnumerator jump = null;
			if (ev.ret == 8 && dq_mapjump.GetLoadMapInfo(out info, dq_mapinfo.SearchMapNo(ev.in_name))) {
				ev.ret = 0;
				jump = dq_mapjump.MapJump(scene, info, ev.in_name, true);
			} else if (ev.ret == 4) {
				jump = dq_mapjump.GotoInterior(scene, ev.in_name, true);
			}
			if (jump != null || ev.ret == 7) {
				while (jump != null && jump.MoveNext()) {
					yield return null;
				}
				if (ev.ret == 7) {
					dq_mapjump.ExitInterior(scene);
				}
				ev.ret = 0;
				EvBoot.SetBootTask(1, ev.in_start_event);
			}
		}
		// a casino game (casino.InitCasinoGame) is played in its GUI scene in place of the walk; its loop
		// fades out and ends it once the game asks to close, and steps the fade itself
		bool casino_game = casino.IsRunCasinoGame();
		// the field menu's button asks for the menu; while it is open the loop is in menu mode;
		// the map button: the map of where the player is (the town or dungeon map where the navi tables have one, else the world map)
		if (casino_game) {
			casino.CasinoGameLoop();
		} else if (fgm && fgm.TryOpenMenu && MainCtrlMode == CM.CM_NORMAL && !BattleMode && ProhibitCmdOpen <= 0) {
			dq_menu.OpenFieldMenu();
		} else if (fgm && fgm.TryOpenMap && MainCtrlMode == CM.CM_NORMAL) {
			guidmap.InitGuidMapEach(scene);
			DQMAP mode = guidmap.GetDQMapMode;
			bool local = mode == DQMAP.DQMAP_TOWN || mode == DQMAP.DQMAP_DUNGEON || mode == DQMAP.DQMAP_DUNGEON_NOMAP;
			fgm.OpenMap(local ? GUIMapMode.TownAndDungeon : GUIMapMode.World, GUIMapEntrance.Field);
			guidmap.InitGuidMap(scene, mloop.GetMainStack(), 0, -1);
		}
		MainLoopMode = TouchGameUtility.fieldMenuOpened ? LM.LM_MENU : LM.LM_WALK;
		// the field's controls (the pad, the buttons) are taken up again as the walk goes on
		if (fgm && fgm.IsInitControl && !casino_game && IsWalkLoop()) {
			fgm.StartControl();
		}
		if (!casino_game && IsWalkLoop()) {
			StepBirdLanding(fgm);
			dq_ctrl.CtrlMainView();
			dq_ctrl.CtrlCharaWalk(scene);
			dq_ctrl.CtrlMainCamera(scene);
			scene.TimeStep();		// the day clock, by the frame's step (app.Update sets its unit)
			npcload.CheckTalkNPC(scene);	// the talk balloon of the villager in front
			mos_team_arange.StartMyTeamBtl();	// the arena's match its reception decided
			btl_cmn.EventEncount();
			btl_cmn.DebugEncount();
			// an encounter started (the walk's, an event's or the debug order's): the battle's screens take over from the walk
			if (btl_cmn.IsRunBattle()) {
				BattleMode = true;
				dq_battle.BtlResult.Clear();
				dq_battle_cond.btlConditionMan.InitializeForBeginBattle();
				dq_battle.SetupBattleChara();
				PlayedRound = -1;
				// the road's battle where the party's team fights for it, else one where a called team may be sent back
				dq_battle.btlMainInfo.btl_mode = dq_battle_cond.btlConditionMan.BattleLoadInMyTeam() ? DQ_BATTLE_MODE.BATTLEROAD : DQ_BATTLE_MODE.ROAD;
				App.LoadGUIScene(App.GUIScene.Battle);
				// the battle's map (the encounter's) in place of the walk's, as a sub map; not from inside a building
				BattleMapJump = !dq_mapjump.InInterior();
				if (BattleMapJump) {
					IEnumerator btl_map = dq_mapjump.LoadBattleMap(scene, btl_cmn.GetBattleMapNo());
					while (btl_map.MoveNext()) {
						yield return null;
					}
					dq_mapjump.GotoBtlMap(scene, btl_cmn.GetBattleMapNo(), false);
				}
			}
		} else if (BattleMode) {
			// the battle: its GUI (once the scene is up) starts and asks for the party's orders; decided, the round
			// is decided and played a turn a frame, then the next turn's orders are asked for; until its monsters
			// have all fallen (the level-up window first, if any) or the party has fled
			BattleGUIMain gui = BattleGUIMain.Instance;
			if (LevelUpFlow) {
				if (gui.IsLevelUpFlowEnd()) {
					LeaveBattle();
				}
			} else if (gui && gui != BattleGUI) {
				BattleGUI = gui;
				gui.GUIStart();
				DamagePop()?.LoadData();		// the pops' picture (the battle's common texture)
			} else if (gui && !RoundOn && !gui.IsCommandMenuStarted()) {
				gui.CommandMenuStart();
			} else if (gui && !RoundOn && BattleTopMenu_V2.Get().IsDecideCommand) {
				DecideRound();
			} else if ((RoundOn || !gui && PlayedRound < dq_battle.monsterAI.getRoundCount()) && !dq_battle.StepRound()) {	// none before a round is decided: its end clears the first strike
				PlayedRound = dq_battle.monsterAI.getRoundCount();
				RoundOn = false;
				if (gui) {
					gui.GoNextTurn();
				}
			}
			CHK_BTLROUND_INFO result = dq_battle.BtlResult.GetResult();
			if (0 < dq_battle.BtlResult.GetDefeatedCount() && !dq_battle.btlChrMan.GetAliveMonsters().Any(m => 0 < m.GetHp())) {
				result.result = BTL_ROUND_RESULT.WIN;
			} else if (result.result == BTL_ROUND_RESULT.NONE && (!dq_battle.btlChrMan.GetCharaInfoPtr().Any(c => c.group_id == GROUP_ID.HEROES && dq_battle.btlChrMan.IsValidCharaInfo(c) && 0 < c.GetHp())
					|| dq_battle_cond.btlConditionMan.BattleLoadInMyTeam() && !btl_monsterteam.IsMonsterTeamEnable())) {
				result.result = BTL_ROUND_RESULT.LOSE;	// the whole party has fallen, or in a rank's fight the team
			}
			if (result.result != BTL_ROUND_RESULT.NONE && BattleMode && !LevelUpFlow) {
				ExitBattle();
			}
		}
		if (0 < ProhibitCmdOpen) {
			ProhibitCmdOpen--;
		}
		dq_menu.MenuStep();
		// Rula cast from the menu: to its destination
		int rula_map = dq_menu.TakeRulaJump();
		SCN_LOADMAP_INFO2 rula_info;
		if (0 <= rula_map && dq_mapjump.GetLoadMapInfo(out rula_info, rula_map)) {
			IEnumerator rula = dq_mapjump.MapJump(scene, rula_info, dq_mapinfo.GetMapName(rula_map), true);
			while (rula.MoveNext()) {
				yield return null;
			}
		}
		DqTrowObjMan.Step(scene);
		dq_mainchara.EquipListMan.LoadStep(scene);	// a member's changed equipment (CEquipMan.LoadCheck): its models and motions, as they load
		dq_mainchara.EquipListMan.StepScene(scene);
		dq_evboot.FindItemStep(scene);	// the icon of what a broken barrel gave (FindItemEntry): loaded, then shown rising over the place
		dq_evboot.FindItemDraw(scene);
		x05map.StepMapAnkokuMajyo(scene);	// the dark castle's floors, each frame
		hanging_bridge.StepBridge(scene);
		scene.StepWeather();
		scene.DrawWeather();
		dq_mes.OpenSystemMessInfo(scene);	// "you got ..." of what was found
		for (int i = 0; i < scene.MesNum; i++) {
			CMessage mes = scene.GetMessage(i);
			if (mes) {
				mes.Step();		// the scene's messages: the found-item window closes itself
			}
		}
		ScriptFunc.GetPartyTalkMesMan().InterruptModeStep(scene);
		for (int i = 0; i < xscene.SCN_CHARA_NUM; i++) {
			scene.StepChara(i);		// each shown chara's motion, by the rate app.Update sets (SetCharaStepRate)
		}
		scene.EffectStep();
		scene.UpDateMapInfo(scene.GetTime());	// the maps' time, and their light to the drawing
		scene.FadeDraw();
		if (!casino_game) {
			scene.FadeStep();
		}
		mloop.GetStrmManager().Step();
		mloop.GetStrmManager().StepDelay();
		scene.StepStreamBGM();
		scene.LoadBGVillager();		// the town's villagers: the near ones loaded and built, their heads and scripts stepped
		if (dq_fieldmap.IsFieldLoadBG()) {
			scene.BuildBGVillager(dqCScene.VILLAGE_BUILD_FIELD);	// the field's placed NPCs and animals, once read
		}
		scene.StepVillager();
		scene.StepVillagerScript();

		yield return (int)LoopExitCode.CONTINUE;
	}

	// the god bird: its shadow pressed (the pad's landing bit) asks whether to land there; yes lands the party
	// and the field's controls are the walk's again (which shows the field's GUI again), no flies on.
	// The ride's landing button (the same bit, the field's GUI hidden by its press) gets the party off at once
	static bool BirdLandingAsked;
	static void StepBirdLanding(FieldGUIManager fgm)
	{
		if (ride_obj.IsRideMode() && mloop.GetMainPadCtrl().Btn(31)) {
			ride_obj.SetRideMode(mloop.GetMainScene(), false);
			fgm.RestoreRequest(FieldGUIManager.HideRequestPatturn.HideAll);
			fgm.SetControlType(FieldControllerType.Default);
		}
		if (!worldview_2.IsBird_2()) {
			return;
		}
		if (!BirdLandingAsked) {
			if (mloop.GetMainPadCtrl().Btn(31)) {
				ShinchoLandingMsgWindow.Open();
				BirdLandingAsked = true;
			}
			return;
		}
		ShinchoLandingMsgWindow.InputResult answer = ShinchoLandingMsgWindow.GetInputResult();
		if (answer == ShinchoLandingMsgWindow.InputResult.None) {
			return;
		}
		ShinchoLandingMsgWindow.Close();
		BirdLandingAsked = false;
		if (answer == ShinchoLandingMsgWindow.InputResult.Yes) {
			worldview_2.SetBird_2(false);
			fgm.SetControlType(FieldControllerType.Default);
		}
	}

	// the round decided: the party's orders into the roster (fight: each member's command, or his tactics for the
	// AI; run / intimidate: the whole party's), then the monster AI's turn order and actions
	static void DecideRound()
	{
		BattleMenuProcess process = BattleGUIMenu.Get().Process;
		BattleMenu menu = process.GetPartyMoves();
		dq_battle.btlChrMan.AdjustForBeginRound();	// the round begins: who stands by (the party while its monster team fights), who is gone
		for (int i = 0; i < GUIUtility.GetCurrentPartyPlayerNum(); i++) {
			if (!BattleGUIMain.CanAction(i)) {
				continue;
			}
			BattlePlayerCommand cmd = process.GetDecidePlayerMovesExt(i);
			BTL_CHARA_INFO chara = dq_battle.btlChrMan.GetCharaInfoPtrUnitId(1000 + GUIUtility.GetUnitIDByOrder(i));
			BTL_AI_PARAM ai = chara.ai_params;
			// the item ordered, from the user's items (none else: the tactics' AI may pick one)
			chara.sts_param.use_item_no = (short)((menu == BattleMenu.Battle && cmd.command == BattleCommand.Tools) ? cmd.subject : -1);
			chara.sts_param.use_item_who = (short)GUIUtility.GetUnitIDByOrder(i);
			ai.playerAIType = (menu == BattleMenu.Battle) ? BattleUtility.ConvertTacticsType(cmd.operation) : PLAYER_AI_TYPE.NULL;
			ai.action_id = (menu == BattleMenu.Escape) ? ACTION_LIST_E.RUNAWAY_P : (menu == BattleMenu.Threaten) ? ACTION_LIST_E.THREATEN_P : cmd.command switch {
				BattleCommand.Attack	=> BattleUtility.GetAttackActionID(i),
				BattleCommand.Guard		=> ACTION_LIST_E.GUARD,
				BattleCommand.Store		=> ACTION_LIST_E.ACCMULATE,
				BattleCommand.Tools		=> (ACTION_LIST_E)itemdata.GetActionBattleID(cmd.subject),
				BattleCommand.Strategy	=> ACTION_LIST_E.NULL,
				_						=> (ACTION_LIST_E)cmd.subject,	// spell, skill
			};
			ai.p_action_data = dq_battle.monsterAI.getActionDataPtr(ai.action_id);
			ai.range = ai.p_action_data.range;
			ai.target_group_id = cmd.targetGroupId;
			ai.target_group_list_id = cmd.targetGroupListId;
		}
		// the monster team sent back: its monsters' order (the first living one plays it: CMonsterAI._checkPlayerTeamback)
		if (menu == BattleMenu.TeamBack) {
			foreach (BTL_CHARA_INFO c in dq_battle.btlChrMan.GetCharaInfoPtr()) {
				if (c.group_id == GROUP_ID.NPC && c.GetUnitCategory() == UNIT_CATEGORY.MONSTER_EX) {
					c.ai_params.action_id = ACTION_LIST_E.TEAM_BACK;
					c.ai_params.p_action_data = dq_battle.monsterAI.getActionDataPtr(ACTION_LIST_E.TEAM_BACK);
				}
			}
		}
		dq_battle.monsterAI.decideMonsterAction(dq_battle.btlChrMan.GetCharaInfoPtr());
		RoundOn = true;
	}

	// the party's HP and MP, as the battle left them, go back to the save data (after each turn, for the status tabs, and at the end)
	public static void WriteBackPartyHpMp()
	{
		CUserData ud = SaveData.UserData;
		for (int order = 0; order < 4; order++) {
			BTL_CHARA_INFO c = dq_battle.btlChrMan.GetPartyCharaInfoPtrByOrder(order);
			int id = ud.GetPartyOrder(order);
			if (c != null && ud.CheckCharaNowParty(id)) {
				ud.AddHp(id, c.GetHp() - ud.GetHp(id, GETUSER_PARAM.GETUSER_PARAM_NOW));
				ud.AddMp(id, c.GetMp() - ud.GetMp(id, GETUSER_PARAM.GETUSER_PARAM_NOW));
			}
		}
	}

	// the battle over: won, each living member gains its experience (a level up where it reaches one, kept for
	// the level-up window), the party its gold, the bag the stolen items and each defeated kind's drop item if its roll comes up; then
	// the level-up window where a member went up and the battle's GUI is there, else the field at once
	public static void ExitBattle()
	{
		CHK_BTLROUND_INFO result = dq_battle.BtlResult.GetResult();
		CUserData ud = SaveData.UserData;
		WriteBackPartyHpMp();
		if (result.result == BTL_ROUND_RESULT.WIN) {
			for (int i = 0; i < 4; i++) {
				BattleLevelUp[i].Clear();
				if (ud.CheckCharaNowParty(i) && 0 < ud.GetHp(i, GETUSER_PARAM.GETUSER_PARAM_NOW)) {
					ud.AddExp(i, result.exp);
					ud.LevelUp(i, BattleLevelUp[i]);
				}
			}
			ud.Money += result.gold;
			for (int i = 0; i < result.item_cnt; i++) {		// the stolen items
				ud.GetItem((int)CUserData.CHARATYPE.MAX, (short)result.item[i], 1);
			}
			for (int i = 0; i < result.defeat_unit_types && result.item_cnt < result.item.Length; i++) {
				bool rate_0p;
				int item_no = btl_act.bactJudgeDropItem(result.defeat_unit_id[i], 100, out rate_0p);
				if (0 < item_no) {
					result.item[result.item_cnt++] = item_no;
					ud.GetItem((int)CUserData.CHARATYPE.MAX, (short)item_no, 1);
				}
			}
		}
		LevelUpFlow = result.result == BTL_ROUND_RESULT.WIN && BattleGUIMain.Instance && BattleLevelUp.Any(l => 0 < l.Count);
		if (LevelUpFlow) {
			BattleGUIMain.Instance.LevelUpStart();
			return;
		}
		LeaveBattle();
	}

	// the battle scene's damage and HP pops, under its main
	public static BattleDamagePop DamagePop()
	{
		return BattleGUIMain.Instance ? BattleGUIMain.Instance.GetComponentInChildren<BattleDamagePop>() : null;
	}

	// the encounter ends: the battle's GUI is asked to end, and the field's screens come back
	static void LeaveBattle()
	{
		if (BattleGUIMain.Instance) {
			DamagePop()?.ReleaseData();
			BattleGUIMain.Instance.bgc.Request(BattleGUIController.Req.EndBattleGUI);
		}
		btl_putmons.btlPutMons.ReleaseMonsters(GetActiveScene());
		btl_cmn.PostEncount();
		btl_cmn.PreCheckSymbolEncount();
		mos_team_arange.EndBtl(dq_battle.BtlResult.GetResult().result);	// the road's: a rank's next fight, or its victory
		dq_ctrl_ext.ExitEventBattle();
		BattleMode = RoundOn = LevelUpFlow = false;
		if (BattleMapJump) {
			dq_mapjump.ExitInterior(GetActiveScene(), false);	// back from the battle's map to where the party stood
			BattleMapJump = false;
		}
		App.LoadGUIScene(App.GUIScene.Field);
	}

	public static IEnumerator dqMainExit()
	{
		while (FieldNGUI.Validate && App.GUIRoot == null) {
			yield return null;		// a field's screen still starting is let go once up (the next loop's DestroyGUI takes only a root that is up)
		}
		if (@file.ReadBGSync()) {
			@file.BreakReadBG();
		}
		mloop.PlayTimeCount(false);
		mloop.GetStrmManager().Finish();
		snd_mngr.sndSeAllStop(SND_PORT.ALL);
		GetActiveScene().StopBGM(0);
		yield break;
	}

	//-------------------------------------------
	public static dqCScene GetActiveScene()
	{
		return mloop.GetMainScene();
	}

	public static MAIN_DRAW_INFO GetMainDrawInfo()
	{
		return MainDrawInfo;
	}

	public static MoveCheckInfo GetCtrlMoveInfo()
	{
		return CtrlMoveInfo;
	}

	public static CM GetMainCtrlMode()
	{
		return MainCtrlMode;
	}

	public static void SetMainCtrlMode(CM mode)
	{
		MainCtrlMode = mode;
	}

	public static void SetProhibitCmdOpen(int frame)
	{
		ProhibitCmdOpen = frame;
	}

	public static bool IsBattleMode(bool check_load = true)
	{
		return BattleMode;
	}

	public static bool IsMenuMode(int mode)
	{
		return MainLoopMode == LM.LM_MENU;
	}

	// walking on the map: no menu, no battle, no event
	public static bool IsWalkLoop()
	{
		return MainLoopMode != LM.LM_MENU && !BattleMode && MainCtrlMode != CM.CM_EVENT;
	}

	public static geff.CEffectMngr GetDqFootEffect()
	{
		return FootEffect;
	}

	public static dq_menu.MENUWIN_MAN GetMainMesWindowMan()
	{
		return MainMesWindowMan;
	}

	public static mgCStack GetSndTempStack(int no)
	{
		return SndTempStack[no];
	}

	public static void SetBackupSaveData(CDqSaveData backup)
	{
		backup.CopyTo(PrvSaveData);
	}

	//-------------------------------------------
	// loading
	public static void BeginLoadingThread(int wait)
	{
		LoadingThread	= true;
		LoadingWait		= wait;
		nowload.SetEnableNowLoading(true);
	}

	public static void EndLoadingThread()
	{
		LoadingThread = false;
		nowload.SetEnableNowLoading(false);
	}

	// true while the background read still runs
	public static bool dqReadBGSync()
	{
		return @file.ReadBGSync();
	}

	// the base data: the navi map tables, the maps' world positions, the pot's recipes, the slain-monster list, the monsters'
	// habitats and the treasures
	public static void LoadBaseDataFile2(dqCScene scene, BytePtr read_buff, mgCStack stack, BASEDATA type)
	{
		BaseDataType = type;
		guidmap.LoadNaviMapInfoFile((FileBytePtr)read_buff, stack);
		FileBytePtr buff = (FileBytePtr)read_buff;
		if (@file.LoadFile2("bin/world_pos.bin", ref buff)) {
			guidmap.p_world_position_info_header = new WORLDPOS_INFO_HEADER((BytePtr)buff);
		}
		dq_renkin.LoadRenkinRecipeInfo(buff, stack);
		mons_dic_data.LoadMonsterListBin(buff, stack);
		mons_dic.MonsterHabitat.Load(buff, stack);
		int size;
		if (@file.LoadFile2("map/treasure.cfg", ref buff, out size)) {
			ScriptFunc.GetTreasureManager().Load(stack, (BytePtr)buff, size);	// the treasure boxes' and barrels' contents
		}
		FieldSaveInfo.Load(read_buff, stack, (int)lang_func.GetLanguageCode());	// the save points and the save places' titles
	}

	// villagers are read at once: nothing is left to wait for
	public static void NPCVillager_LoadWait()
	{
	}

	public static void NPCVillager_RecoverStatus()
	{
		GetMainDrawInfo().SetBit(MAIN_DRAW_INFO.MAIN_NPCDRAWOFF, false);
	}

	//-------------------------------------------
	// camera projection of the scene's active camera
	public static void ChangeProjection(dqCScene scene)
	{
	}

	// a script's _SET_RIDE_MODE 1: the party rides (the walk's controls are then the ride's)
	public static void scRideObjInit()
	{
		DqTrowObjMan.Initialize();
		ride_obj.SetRideMode(mloop.GetMainScene(), true);
	}

	// debug: ride / bird (the panther button: the party rides; the field script's call of the ride, event 600,
	// runs, and the field's controls taken up again after it are the ride's)
	public static void DalrenorTest_DoRide()
	{
		ride_obj.SetRideMode(mloop.GetMainScene(), true);
		EvBoot.SetBootTask(1, 600);
	}

	// the bird button: the party flies on the god bird (its call, event 420, as the ride's)
	public static void DalrenorTest_DoBird()
	{
		worldview_2.SetBird_2(true);
		EvBoot.SetBootTask(1, 420);
	}
}
