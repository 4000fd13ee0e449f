// Villager (NPC) loading: the build stacks villagers are loaded into, the distance sort table, the load settings and state,
// party NPCs, and the checks done when an NPC is built (footstep sound and lighting from the floor under it).
using UnityEngine;

public static class npcload
{
	public const int VILLAGER_BUILD_STACK_NUM	= 32;		// 村人のビルド用スタック数
	const int VILLAGER_MAX					= 192;
	const int VILLAGER_STACK_SIZE			= 0x20000 >> 4;	// ビルド用スタック１つのサイズ（16バイト単位）
	const int VILLAGER_LOAD_STACK_SIZE		= 0x40000 >> 4;	// 読み込み用スタックのサイズ（16バイト単位）

	// 村人ロードの設定
	public class VILLAGE_CONFIG
	{
		public int		near_num			= 8;	// 読み込む近くの村人の数
		public int		near_disp_num		= 0;	// 表示する近くの村人の数（0 はすべて）
		public int		check_dist_count	= 30;	// 距離を調べ直す間隔（フレーム）
		public int		load_file_num		= 1;	// 一度に読み込むファイル数
	}

	// 村人ロードの状態
	public class NPC_LOAD_INFO
	{
		public bool		script_pause;
		public bool		nowload;
		public int		dist_check_cnt;
		public mgCStack	LoadStack			= new mgCStack();
	}

	public static VILLAGE_CONFIG		VillageConfig			= new VILLAGE_CONFIG();
	public static NPC_LOAD_INFO			NpcLoadInfo				= new NPC_LOAD_INFO();
	public static MoveCheckInfo			npcMoveInfo				= new MoveCheckInfo();
	public static VILLAGE_MEM_DATA[]	villager_build_stack	= mg_memory.NEW_TABLE<VILLAGE_MEM_DATA>(null, VILLAGER_BUILD_STACK_NUM);
	public static VILG_SORT_STR[]		l_distsort_tbl			= new VILG_SORT_STR[VILLAGER_MAX];

	// 仲間になる NPC（顔の表と同じ並び）
	static VILLAGE_PARTYNPC_INFO[]		partynpc_tbl			= new VILLAGE_PARTYNPC_INFO[0];
	static int[]						village_prog			= new int[64];	// 村ごとの進行番号

	public static void Init()
	{
		VillageConfig			= new VILLAGE_CONFIG();
		NpcLoadInfo.script_pause	= false;
		NpcLoadInfo.nowload			= false;
		NpcLoadInfo.dist_check_cnt	= 0;
	}

	// ビルド用・読み込み用スタックを fix_stack から取る
	public static void AssignVillagerStack(dqCScene scene, mgCStack fix_stack)
	{
		for (int i = 0; i < VILLAGER_BUILD_STACK_NUM; i++) {
			villager_build_stack[i].stack.SetBuffer(fix_stack.Alloc64(VILLAGER_STACK_SIZE), VILLAGER_STACK_SIZE);
		}
		NpcLoadInfo.LoadStack.SetBuffer(fix_stack.Alloc64(VILLAGER_LOAD_STACK_SIZE), VILLAGER_LOAD_STACK_SIZE);
	}

	// シーンに入る時：スタックを空にし、ソート表と状態を初期化
	public static void InitVillagerSceneData(dqCScene scene)
	{
		for (int i = 0; i < VILLAGER_BUILD_STACK_NUM; i++) {
			VILLAGE_MEM_DATA data = villager_build_stack[i];
			data.stack_type	= 0;
			data.not_used	= true;
			data.chara_id	= -1;
			data.stack.Clear();
		}
		Local_Village_Data();
		npclist.InitializeNpcList();	// the built models' list went with the stacks
		NpcLoadInfo.nowload			= false;
		NpcLoadInfo.dist_check_cnt	= 0;
		NpcLoadInfo.LoadStack.Clear();
		talk_npc					= -1;
		talk_balloon				= -1;

		// 街NPCデータ: the villagers placed on the map, then their scene ids
		scene.InitVillageInfo();
		vill_manager.InitVillageModelInfo();
		LoadVillagerPos(scene, scene.GetMapName(scene.GetMainMapID()));
		scene.AssignVillager(mloop.GetMainStack());
		if (dq_fieldmap.IsFieldLoadBG()) {
			LoadFieldVillager(scene);
		}
	}

	// the field's placed NPCs (field_sub.fldmap_table) take the free villager records, where they stand, with no scene
	// id yet: their model packs and the field's NPC script pack are read in the background, and BuildBGVillager's field
	// mode gives them their ids and builds them
	static void LoadFieldVillager(dqCScene scene)
	{
		if (field_sub.fldmap_table == null) {
			return;
		}
		FileBytePtr spt = FileBytePtr.Null;
		@file.LoadFileBG(dq_fieldmap.GetFieldNPCScriptPath((int)dq_fieldmap.IsMapBGMode()), ref spt);
		int no = scene.VillagerMan.GetVillagerNum();
		foreach (FIELD_NPC_BASEINFO npc in field_sub.fldmap_table) {
			CVillage_load_stateinfo info = scene.VillagerMan.GetVillagerInfo(no++);
			if (!info) {
				break;
			}
			info.vls_unique_id	= npc.unique_id;
			info.init_pos		= new Vector3(npc.pos[0], 0f, npc.pos[1]);
			info.m_pos			= info.init_pos;
			info.model_info		= new VILLAGER_DATA_STR(default(VILLGER_MODEL), "chara/npc" + npc.model_type.ToString("000") + ".chr", 0, 0, 0);
			scene.LoadBGFileVillager(info.vls_unique_id, NpcLoadInfo.LoadStack);
		}
	}

	// the map's villager disposition (VILLPOS_PATH + map name + ".txt", no file: no villagers), a villager a line, the
	// record's fields in order: unique id, chara type, attribute, position x y z, rotation, talk, script program, model pack.
	// Not built yet: out of range until the distance check takes the near ones.
	static void LoadVillagerPos(dqCScene scene, string map_name)
	{
		FileBytePtr fp = FileBytePtr.Null;
		int size;
		if (map_name == null || !@file.LoadFile2(ScriptExtFunctionCode.VILLPOS_PATH + map_name + ".txt", ref fp, out size)) {
			return;
		}
		string[] lines = System.Text.Encoding.ASCII.GetString(fp.bytes, 0, size).Split('\n', System.StringSplitOptions.RemoveEmptyEntries);
		for (int i = 0; i < lines.Length && i < CVillagerManager.VILLAGER_MAX; i++) {
			string[] v = lines[i].Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
			CVillage_load_stateinfo info = scene.VillagerMan.GetVillagerInfo(i);
			info.vls_unique_id	= int.Parse(v[0]);
			info.chara_type		= int.Parse(v[1]);
			info.npc_attrib		= int.Parse(v[2]);
			info.init_pos		= new Vector3(float.Parse(v[3]), float.Parse(v[4]), float.Parse(v[5]));
			info.init_rot		= float.Parse(v[6]);
			info.talk_enable	= int.Parse(v[7]);
			info.spt_progno		= int.Parse(v[8]);
			info.model_info		= new VILLAGER_DATA_STR(default(VILLGER_MODEL), v[9].Trim(), 0, 0, 0);
			info.InitObjectChara(2);
		}
	}

	// 距離ソート表をクリア
	public static void Local_Village_Data()
	{
		for (int i = 0; i < l_distsort_tbl.Length; i++) {
			l_distsort_tbl[i].chara_id	= -1;
			l_distsort_tbl[i].dist		= float.MaxValue;
		}
	}

	// 近い順
	public static int cmpVillageData(VILG_SORT_STR a, VILG_SORT_STR b)
	{
		if (a.chara_id < 0 || b.chara_id < 0) {
			return b.chara_id.CompareTo(a.chara_id);
		}
		return a.dist.CompareTo(b.dist);
	}

	// 会話できる NPC の優先順（近い順）
	public static int cmpTALK_ENABLE_NPC(TALK_ENABLE_NPC a, TALK_ENABLE_NPC b)
	{
		return a.dist.CompareTo(b.dist);
	}

	// キャラのビルド用スタックを空きにする
	public static void ClearVillagerVillageBuildStack(int chara_id)
	{
		for (int i = 0; i < VILLAGER_BUILD_STACK_NUM; i++) {
			VILLAGE_MEM_DATA data = villager_build_stack[i];
			if (data.chara_id == chara_id) {
				data.chara_id	= -1;
				data.not_used	= true;
				data.stack.Clear();
			}
		}
	}

	// 空いているビルド用スタック（遠い村人は後ろから）
	public static VILLAGE_MEM_DATA SearchVillagerBuildStackSpaceDist(int dist)
	{
		for (int n = 0; n < VILLAGER_BUILD_STACK_NUM; n++) {
			int i = (dist == 0) ? n : VILLAGER_BUILD_STACK_NUM - 1 - n;
			VILLAGE_MEM_DATA data = villager_build_stack[i];
			if (data.stack_type != -1 && data.not_used) {
				return data;
			}
		}
		return null;
	}

	// 読み込み中なら true
	public static bool CheckVillagerLoad()
	{
		return NpcLoadInfo.nowload;
	}

	// まだビルドされていないタイプ1の村人がいれば 1
	public static int CheckVillagerType1Stat()
	{
		CVillagerManager man = mloop.GetMainScene().VillagerMan;
		for (int i = 0; i < man.GetVillagerNum(); i++) {
			CVillage_load_stateinfo info = man.GetVillagerInfo(i);
			if (info && info.IsCharaType() == 1 && !info.build_state) {
				return 1;
			}
		}
		return 0;
	}

	public static int GetVillagerProgNo(int village_no)
	{
		if (village_no < 0 || village_prog.Length <= village_no) {
			return 0;
		}
		return village_prog[village_no];
	}

	public static int GetPartyNPCVillagerInfoTBLIndex(int unique_id)
	{
		for (int i = 0; i < partynpc_tbl.Length; i++) {
			if (partynpc_tbl[i].unique_id == unique_id) {
				return i;
			}
		}
		return -1;
	}

	public static VILLAGE_PARTYNPC_INFO GetPartyNPCVillagerInfo(int unique_id)
	{
		int idx = GetPartyNPCVillagerInfoTBLIndex(unique_id);
		return (idx < 0) ? null : partynpc_tbl[idx];
	}

	// フィールドに置かれた動物か
	public static bool IsPlacedAnimal(int unique_id)
	{
		return place_animal.GetFieldNPCAnimalType(unique_id) != 0;
	}

	// NPC の組み立てを終える: its chara file is in, so its scene character is loaded (as CScene.LoadChara marks one), and
	// stands where its record has it (m_pos, m_rot: AssignVillager's place)
	public static void BuildNPCSub(dqCScene scene, CVillage_load_stateinfo info, mgCStack stack, int bit)
	{
		info.build_state = true;
		scene.GetCharacter(info.vls_chara_id).SetPosition(info.m_pos);
		scene.GetCharacter(info.vls_chara_id).SetRotation(0f, info.m_rot, 0f);
		scene.SetStatus(SCNID.CHARA, info.vls_chara_id, SCN_ST.LOAD);
	}

	// 足元の床から足音を決める
	public static void CheckNPCFoot(dqCScene scene, CCharacter2 chara, CVillage_load_stateinfo info)
	{
		chara.SetFootSeNo((int)dq_move.GetFootSoundID(scene.GetMainMap(), info.fpoly));
	}

	// 足元の床からライトを決める
	public static void CheckNPCLight(dqCScene scene, CCharacter2 chara, CCPoly fpoly)
	{
		for (int id = 0; id < VILLAGER_MAX; id++) {
			if (scene.GetCharacter(id) == chara) {
				scene.SetMapCharaLighting(id, dq_move.GetAttrLightNo(fpoly), true);
				return;
			}
		}
	}

	// the talk check of the walk: the talk-enabled villager nearest in front of the player (TALK_ENABLE_NPC, sorted near
	// first) within TALK_CHECK_DIST gets the talk balloon; the balloon pressed, it talks
	const float TALK_CHECK_DIST = 3f;	// ours: the code names no reach
	static int talk_npc = -1;
	static int talk_balloon = -1;

	public static void CheckTalkNPC(dqCScene scene)
	{
		TalkBalloonControl balloon = FieldGUIManager.Get() ? FieldGUIManager.GUIBalloon : null;
		TALK_CHECK_INFO chk = new TALK_CHECK_INFO();
		chk.scene = scene;
		chk.mc = scene.GetControlChara();
		if (balloon == null || !chk.mc) {
			return;
		}
		chk.mc_pos = chk.mc.GetPosition();
		chk.mc_rotv = new Vector3(Mathf.Sin(chk.mc.GetRotation().y), 0f, Mathf.Cos(chk.mc.GetRotation().y));
		System.Collections.Generic.List<TALK_ENABLE_NPC> list = new System.Collections.Generic.List<TALK_ENABLE_NPC>();
		for (int i = 0; i < scene.VillagerMan.GetVillagerNum(); i++) {
			CVillage_load_stateinfo info = scene.VillagerMan.GetVillagerInfo(i);
			Vector3 d = info.m_pos - chk.mc_pos;
			if (info.build_state && info.talk_enable != 0 && 0f < Vector3.Dot(d, chk.mc_rotv) && d.magnitude <= TALK_CHECK_DIST) {
				list.Add(new TALK_ENABLE_NPC { npc_id = info.vls_chara_id, dist = d.magnitude });
			}
		}
		list.Sort();
		int id = (0 < list.Count) ? list[0].npc_id : -1;
		if (id == talk_npc) {
			return;
		}
		EndTalkNPC();
		talk_npc = id;
		if (id < 0) {
			return;
		}
		talk_balloon = balloon.GetBalloonIndex(0, 0);
		balloon.SetDisplayType(BalloonType.Talk, talk_balloon);
		balloon.SetPressDelegate(() => TalkNPC(scene, id), talk_balloon);
		balloon.EnableDisplay(true, talk_balloon);
	}

	// the villager talks: its line in the town's talk table for the story's progress, the time band and how often it
	// was talked to, in the villagers' message window
	public static void TalkNPC(dqCScene scene, int chara_id)
	{
		CVillage_load_stateinfo info = scene.VillagerMan.GetVillagerInfoCharaID(chara_id);
		dq_mes.SetNPCTalkID(chara_id);
		// a town villager with a program (a shopkeeper, the innkeeper, the priest, the banker): it runs in the map's script
		if (info.script.prog_no < 0 && 0 <= info.spt_progno) {
			dq_main.EvBoot.SetBootTask(1, info.spt_progno);
			EndTalkNPC();	// the program's event takes the talk on
			return;
		}
		int code = ScriptFunc.TalkMesIdMan.GetMessageCode(info.vls_unique_id, dq_main.SaveData.Scenario.GetProgress(), scene.GetNowTimeBandNPC(), info.script.talk_cnt);
		scene.GetMessage(5).MakeMesWin(code);
		info.script.talk_cnt++;
		// a tap closes the line and ends the talk: the window where the message window's own open puts it
		MessageWindowUtility.SetPosition(MessageWindow.Position.Upper);
		MessageWindowUtility.ChangeStyle(MessageWindow.Style.MessageClick);
		MessageWindowManager.Instance.Controller.AutoClose = true;
		MessageWindowUtility.SetCloseDelegate(EndTalkNPC);
	}

	// the talk's end: the balloon hidden (which lets the balloons' lock go); the villager in front gets one again
	static void EndTalkNPC()
	{
		if (0 <= talk_balloon) {
			FieldGUIManager.GUIBalloon.EnableDisplay(false, talk_balloon);
			talk_balloon = -1;
		}
		talk_npc = -1;
	}

	// 仲間の NPC がいれば会話ボタンを出しておく
	public static void PresetNPCTalkButton(dqCScene scene)
	{
		AccompaniedNPC anpc = StateFlowBaseTemplate<AccompaniedNPC, AccompaniedNPCStatus>.Get();
		if (anpc == null) {
			return;
		}
		if (0 < scene.GetPartyNPCNum()) {
			anpc.SetDisplayNPCTalkButton(true, scene.GetPartyNPCID(0));
		} else {
			anpc.SetDisplayNPCTalkButton(false, -1);
		}
	}
}
