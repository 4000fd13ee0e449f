/*
 * Tracks which main map and sub map are current and loads them as coroutines: a main map by its
 * build type (field, sea, sky, one special loader, or built piece by piece), then interiors,
 * battle stages, event scripts and NPC dialogue for the loaded map. The coroutines run nested
 * loaders by calling MoveNext in a loop and yielding null once per inner step, and any values the
 * inner steps yield are dropped. MapJump sets the main map number, loads its geometry, activates
 * it, loads its script and NPC text, and then resets all interior state. GotoInterior and
 * GotoBtlMap save the character and camera, switch the active map to the sub map ID and set
 * InteriorFlag; ExitInterior restores the saved state and clears the flags. All state is static
 * and shared by every caller: map numbers, the two MapJumpMapInfo objects, the current script path
 * and the saved positions.
 */
using System.Collections;
using UnityEngine;

public static class dq_mapjump
{
	/// <summary>
	/// Pack files read in LoadBuildNPCMessage. The text pack goes through the language-aware loader
	/// and the config pack through the plain file loader.
	/// </summary>
	public const string VTALK_TEXT_PACK_FULLPATH = "event/text/vtalk.pac";
	public const string VTALK_CFG_PACK_FULLPATH = "event/text/vtalk_cfg.pac";

	/// <summary>
	/// -1 means no main map (set by Init and at the start of MapJump).
	/// </summary>
	private static int NowMainMapNo;
	/// <summary>
	/// A value above 0 marks an active sub map; GetNowMapNo and GetNowMapName switch on it, so 0
	/// and -1 both count as none.
	/// </summary>
	private static int NowSubMapNo;
	private static int NowInteriorMapNo;
	/// <summary>
	/// Takes the previous NowInteriorMapNo on each interior entry or exit; MapJump sets both to -1.
	/// </summary>
	private static int OldInteriorMapNo;
	/// <summary>
	/// Path of the last script passed to LoadScript from LoadMapScript. Field maps compare against
	/// it to skip reloading a script that is already loaded.
	/// </summary>
	private static string now_script_file;

	/// <summary>
	/// Read through the current info objects, so the IDs follow whichever object SetMainMapInfo or
	/// SetSubMapInfo last stored.
	/// </summary>
	public static int MAIN_MAP_ID_VAL { get { return MainMapInfo.MapID; } }
	public static int SUB_MAP_ID_VAL { get { return SubMapInfo.MapID; } }


	public static string NowMapName { get; private set; }

	/// <summary>
	/// Replaced as a whole by SetMainMapInfo; MapJump and BuildNormalMap use its MapID, and
	/// GetLoadMapInfo takes its read_buf.
	/// </summary>
	private static MapJumpMapInfo MainMapInfo = new MapJumpMapInfo();
	private static MapJumpMapInfo SubMapInfo = new MapJumpMapInfo();

	/// <summary>
	/// メッセージデータを受け渡すバッファ
	/// </summary>
	private static mgCStack pMessageBuffer = null;

	/// <summary>
	/// Stored by reference in SetMapJumpCommonInfo; the loaders read it only through
	/// GetMapJumpCommonInfo's ShallowCopy call.
	/// </summary>
	private static COM_MAPJUMP_INFO mapjump_common_info = new COM_MAPJUMP_INFO();

	/// <summary>
	/// Cleared by every LoadMapScript call, that is, on each map, interior and exit load.
	/// </summary>
	public static bool CompulsionBattleSave = false;

	/// <summary>
	/// バトルステージ遷移フラグ
	/// </summary>
	private static bool now_battle_jump = false;

	/// <summary>
	/// NowMapName の初期化などをする
	/// </summary>
	public static void Init()
	{
		// Marks no main map until MapJump assigns one; InitInterior then also sets the sub map
		// number to -1 and clears the interior flags and names.
		NowMainMapNo = -1;
		NowMapName = string.Empty;

		InitInterior();
	}

	public static void SetMainMapInfo(MapJumpMapInfo map_info)
	{
		MainMapInfo = map_info;
	}

	public static void SetSubMapInfo(MapJumpMapInfo map_info)
	{
		SubMapInfo = map_info;
	}

	/// <summary>
	/// メッセージデータの格納場所を指定するメソッド
	/// </summary>
	/// <param name="stack"></param>
	public static void SetMessageBuffer(mgCStack stack)
	{
		pMessageBuffer = stack;
	}

	/// <summary>
	/// 街のNPCセリフデータをDQ8よりロード
	/// </summary>
	/// <param name="scene"></param>
	/// <param name="stack"></param>
	/// <param name="read_buff"></param>
	/// <param name="fsize"></param>
	public static void AssignNPCMessage(dqCScene scene, mgCStack stack, BytePtr read_buff, int fsize)
	{
		// BytePtr converts to bool, so a null data pointer ends the call before any stack
		// allocation.
		if (!read_buff) {
			return;
		}

		mgCStack p_message_buffer = mg_memory.NEW<mgCStack>(stack);
		p_message_buffer.SetName("Mess Buff");

		// One unit per 16 bytes of data plus one, for example fsize 1000 gives 62 + 1 = 63, which
		// is the count passed to stAlloc64 and SetBuffer.
		int size = (fsize >> 4) + 1;
		BytePtr buffer = stack.stAlloc64(size);
		p_message_buffer.SetBuffer(buffer, size);

		// Must come before LoadMessage, which returns without copying while pMessageBuffer is
		// null.
		SetMessageBuffer(p_message_buffer);
		// The text goes into message slot 5 of the scene.
		LoadMessage(read_buff, fsize, scene.GetMessage(5));
	}

	/// <summary>
	/// メッセージデータをコピーしてセリフ管理に渡すメソッド
	/// </summary>
	/// <param name="fp">読み込み開始アドレス</param>
	/// <param name="size">データサイズ</param>
	/// <param name="mes">対象のアドレス</param>
	private static void LoadMessage(BytePtr fp, int size, CMessage mes)
	{
		if( !fp )
			return;

		if (pMessageBuffer == null)
			return;

		// The buffer is cleared here, but the copied bytes go into a fresh array of exactly size
		// bytes, and that array is what the CMessage receives.
		pMessageBuffer.Clear();

		// 共通領域にデータをコピーして、そのアドレスをセリフ管理に渡す
		BytePtr b = new BytePtr(new byte[size]);
		Conversion.memcpy(b, fp, size);
		if (mes != null) {
			mes.SetBuff(b.bytes);
		}
	}
	

	public static void SetMapJumpCommonInfo( COM_MAPJUMP_INFO info )
	{
		mapjump_common_info = info;
	}

	public static void GetMapJumpCommonInfo( out COM_MAPJUMP_INFO info )
	{
		info = mapjump_common_info.ShallowCopy();
	}

	public static string GetNowMapName() 
	{
		// The interior name is returned only when a sub map number above 0 is set; otherwise the
		// main map name from MapJump is returned.
		if ( GetSubMapNo() > 0 ) 
		{
			return NowInterior;
		}
		return NowMapName;
	}

	public static int GetMainMapNo() 
	{
		return NowMainMapNo;
	}

	public static int GetSubMapNo() 
	{
		return NowSubMapNo;
	}

	public static int GetNowMapNo()
	{
		int map_no = GetMainMapNo();

		// Sub map wins when active: main 12 with sub -1 gives 12, main 12 with sub 40 gives 40.
		if (0 < GetSubMapNo()) {
			map_no = GetSubMapNo();
		}
		return map_no;
	}

	public static void SetMainMapNo(int map_no) 
	{
		NowMainMapNo = map_no;
	}

	public static void SetSubMapNo(int map_no) 
	{
		NowSubMapNo = map_no;
	}

	public static bool GetLoadMapInfo(out SCN_LOADMAP_INFO2 info, int map_no)
	{
		info = null;

		string map_name = dq_mapinfo.GetMapName(map_no);
		// Unknown map numbers log an error and return false with info left null.
		if (map_name == null) {
			Debug.LogError("not found map " + map_no);
			return false;
		}

		info = new SCN_LOADMAP_INFO2();

		// Reuses the main map's read buffer. Slot 5 is not involved; only the parts count and file
		// fields are filled below.
		info.read_buf = MainMapInfo.read_buf;
		// A non-positive parts count is raised to 320 (LoadBattleMap uses 24).
		if (info.place_parts_num <= 0)
		{
			info.place_parts_num = 320;
		}

		string path;
		dq_mapinfo.GetMapPath(out path, map_name);

		string fname;
		// The map path is split into directory and file name; map_name receives the file part, not
		// the logical map name. load_pak is false here, while the sub and battle loaders set it
		// true.
		file.DivPathName(path, out info.file_info.path, out fname);
		info.file_info.load_flag = true;
		info.file_info.load_pak = false;
		info.file_info.fname = fname;
		info.map_name = fname;
		return true;
	}

	public static IEnumerator MapJump(dqCScene scene, SCN_LOADMAP_INFO2 info, string map_name, bool load_flag) 
	{
		Debug.Assert(map_name != null);

		// Found once from the name and used for the save data, torch, rain and the special loader,
		// before the number state is reset below.
		int map_no = dq_mapinfo.SearchMapNo(map_name);

		// 前のマップ番号
		int OldMapNo = GetMainMapNo();
		NowMapName = map_name;

		// マップナンバーを初期化して、新しく来たマップに割り当てている
		SetMainMapNo(-1);
		SetSubMapNo(-1);

		// A new 262144-byte read buffer replaces whatever the caller put in info.
		info.read_buf = new BytePtr(new byte[262144]);

		SetMainMapNo(dq_mapinfo.SearchMapNo(map_name));
		scene.SetNowMapNo(GetMainMapNo());
		scene.SetNowSubMapNo(GetSubMapNo());

		xmap.InitMapOffsetPosition();		// とりあえずリセットする
		// 地上マップのロード時はフィールドのオブジェクトロードをさせないように変数を設定する
		dq_fieldmap.InitFieldLoad(false);
		dq_mapeffect.ChangeTreeLoadDist(700.0f, 1200.0f, 11000.0f);

		// The visit is recorded and torch and rain are set before any geometry loads.
		dq_main.SaveData.VisitMap(map_no, true);
		dq_ctrl.SetTorch(dq_mapinfo.IsTorchMap(map_no));	// a dark map: the hero holds a torch
		dq_main.RainEffect.Setup(dq_mapinfo.IsRainMap(map_no));

		// The build type picks the loader. The three field types load the base data and then the
		// blocks around a position; an X05 map uses its own init; any other map is built piece by
		// piece in BuildNormalMap.
		MAPBG map_build_type = dq_fieldmap.LoadBGMapType(GetMainMapNo());
		if (map_build_type == MAPBG.MAPBG_FIELD)
		{
			IEnumerator it;
			COM_MAPJUMP_INFO cinfo = null;
			GetMapJumpCommonInfo(out cinfo);

			// ベースのマップデータだけロード
			it = dq_fieldmap.FieldLoadBase(scene, info, cinfo, MAPBG.MAPBG_FIELD);
			// Drives the nested coroutine by hand so this coroutine pauses once for each of its
			// steps.
			while (it.MoveNext()) {
				yield return null;
			}

			CCharacter2 chr = scene.GetControlChara();

			// エリアの中心からロードする
			Vector3 pos;
			dq_fieldmap.GetFieldMapBlockPosition(map_name, out pos, MAPBG.MAPBG_FIELD);

			// The character is moved to the area's block position only while LoadFieldBlockFix
			// runs, because the blocks load around it; its old position is restored afterwards.
			Vector3 old_p = chr.GetPosition();
			chr.SetPosition(pos);

			// ロードされた位置を調整する（フィールドブロックのみ）
			it = dq_fieldmap.LoadFieldBlockFix(scene, map_name, load_flag);
			while (it.MoveNext()) {
				yield return null;
			}

			chr.SetPosition(old_p);
		}
		else if (map_build_type == MAPBG.MAPBG_SEA)
		{
			IEnumerator it;
			COM_MAPJUMP_INFO cinfo = null;
			GetMapJumpCommonInfo(out cinfo);

			it = dq_fieldmap.FieldLoadBase(scene, info, cinfo, MAPBG.MAPBG_SEA);
			while (it.MoveNext()) {
				yield return null;
			}

			CCharacter2 chr = scene.GetControlChara();

			string sea_area = string.Empty;
			string func_point;
			// The default landing point comes from ship_ctrl2. When the previous map number is not
			// 27 and has a name, it becomes "ship_land_" plus that name.
			ship_ctrl2.GetFieldToShipFunc(out func_point);

			// どの島にのったのかわからないので関数化
			if (OldMapNo != 27) {
				string old_map_name = dq_mapinfo.GetMapName(OldMapNo);
				if (old_map_name != null)
					func_point = "ship_land_" + old_map_name;
			}
			Vector3 rpos;
			// The search result is not checked; rpos is an out argument, so it is assigned either
			// way.
			if (field_sub.search_ship_function(func_point, out rpos)) {
			}

			// 海のエリアを指定する
			int dmyx, dmyy;
			dq_fieldmap.GetFieldMapBlockName(rpos, out sea_area, out dmyx, out dmyy, MAPBG.MAPBG_SEA);

			// デバッグ：とりあえず、おかしな値ならセルフィア沖にする
			if (string.IsNullOrEmpty(sea_area) || sea_area[0] == '\0') {
				rpos = Vector3.zero;
				sea_area = "c_04";
			}

			// 曲のiniに入らないビルドマップを持って行った時のフォロー
			if (OldMapNo == dq_mapinfo.SearchMapNo("m07e01")) {
				sea_area = "d_04";
			}


			Vector3 old_p = chr.GetPosition();
			chr.SetPosition(rpos);

			// ロードされた位置を調整する（フィールドブロックのみ）
			it = dq_fieldmap.LoadFieldBlockFix(scene, sea_area, load_flag);
			while (it.MoveNext()) {
				yield return null;
			}

			chr.SetPosition(old_p);
		}
		else if (map_build_type == MAPBG.MAPBG_BIRD)
		{
			IEnumerator it;
			COM_MAPJUMP_INFO cinfo = null;
			GetMapJumpCommonInfo(out cinfo);

			// ベースのマップデータだけロード
			it = dq_fieldmap.FieldLoadBase(scene, info, cinfo, MAPBG.MAPBG_BIRD);
			while (it.MoveNext()) {
				yield return null;
			}

			CCharacter2 chr = scene.GetControlChara();

			string bird_area = string.Empty;
			string func_point;

			// 実際の発着点のファンクションポイントを取得する
			ship_ctrl2.GetFieldToShipFunc(out func_point);
			Vector3 pos;
			// This call overwrites func_point from the line above, so the sky landing point comes
			// from worldview_2.
			worldview_2.GetMapJumpBirdFunction(out func_point, out pos);

			Vector3 rpos = Vector3.zero;
			if (field_sub.search_ship_function(func_point, out rpos)) {
			}

			// 空のエリアを指定する
			int dmyx, dmyy;
			dq_fieldmap.GetFieldMapBlockName(rpos, out bird_area, out dmyx, out dmyy, MAPBG.MAPBG_BIRD);

			// デバッグ：とりあえず、おかしな値ならセルフィア沖にする
			if (bird_area.Length == 0) {
				mg_calc.mgZeroVector(out rpos);
				bird_area = "c_04";
			}

			Vector3 old_p = chr.GetPosition();
			chr.SetPosition(rpos);

			// ロードされた位置を調整する（フィールドブロックのみ）
			it = dq_fieldmap.LoadFieldBlockFix(scene, bird_area, load_flag);
			while (it.MoveNext()) {
				yield return null;
			}

			chr.SetPosition(old_p);
		}
		else if (x05map.IsX05MapLoad(map_no)) {

			IEnumerator it_x05 = x05map.InitMapAnkokuMajyo(scene);
			while (it_x05.MoveNext()) {
				yield return null;
			}
		}
		else
		{
			// バラバラで構築されるマップの場合（イベント形式のマップ）
			IEnumerator it;
			it = BuildNormalMap(scene, info, map_name, map_no);
			while (it.MoveNext()) {
				yield return null;
			}
		}

		// Every branch ends here: the main map ID becomes the scene's main map and is marked
		// active.
		scene.SetMainMapID(MainMapInfo.MapID);
		scene.SetActive(SCNID.MAP, MainMapInfo.MapID);

		CCharacter2 chara = scene.GetControlChara();
		CMap map = scene.GetMap(MainMapInfo.MapID);
		// Compared through CppClass; the character is placed at the map's stored start position
		// only when both the character and the map exist.
		if ((CppClass)chara != null && (CppClass)map != null) {
			chara.SetPosition(map.GetMapInfo().chara_pos);
		}
		hanging_bridge.SetupBridge(scene, map);

		npcload.InitVillagerSceneData(scene);
		LoadMapScript(map_name);
		// Both entries are the map name, so the .bin and .cfg lookups share one base name.
		LoadBuildNPCMessage(scene, mloop.GetMainStack(), new string[] { map_name, map_name });
		ScriptFunc.GetPartyTalkMesMan().MapInit();
		cNaviWin.fst_move = 0;

		// インテリア初期化
		InitInterior();
		NowInteriorMapNo = -1;
		OldInteriorMapNo = -1;
	}

	static IEnumerator BuildNormalMap(dqCScene scene, SCN_LOADMAP_INFO2 info, string map_name, int map_no)
	{
		COM_MAPJUMP_INFO cinfo = null;
		GetMapJumpCommonInfo(out cinfo);

		// マップオブジェクトのロード
		mgCMemory read_stack = scene.GetReadMemory();
		// Enables field object loading, unlike the false passed in MapJump for field-type maps.
		dq_fieldmap.InitFieldLoad(true);

		///--- メインマップ ---///
		info.unityMapType = UnityMapType.Main;
		// LoadMap returns 0 once the map is ready; any other value is polled through
		// LoadMapFromMemory once per step until it reaches 0.
		int ret = scene.LoadMap(MainMapInfo.MapID, ref info, false);
		Debug.AssertMsg(ret >= 0, "dq_mapjump:526 [" + info.file_info.fname + "]");
		while (ret != 0) {
			yield return null;
			ret = scene.LoadMapFromMemory(info.map_id, info);
		}
		CMap map = scene.GetMap(MainMapInfo.MapID);
		// Fire and sound points are adjusted before the scene info is reset for the new map.
		ConvertDQ8MapData(map, map_no);

		// ロードしたマップ情報を解析する（読み込みだけ終わっている状態）
		AnalyzeDQ8MapInfo(scene, map);

		// Enters and leaves stack mode on the read memory and passes the buffer it returned to
		// Free.
		BytePtr read_buf = read_stack.StartStackMode(2, 0, 64);
		read_stack.EndStackMode();
		read_stack.Free(read_buf);
		dq_mapinfo.BuildMapUseEffect(map_name, map_no, -1);

		xmap.InitMapOffsetPosition();		// 地上マップのロードが終わった段階でリセット用意
	}

	/// <summary>
	/// サブマップをロードする
	/// </summary>
	/// <param name="scene"></param>
	/// <param name="map_no"></param>
	/// <param name="load_bg"></param>
	/// <param name="main_stack_release"></param>
	/// <returns></returns>
	public static IEnumerator LoadSubMap(dqCScene scene, int map_no, bool load_bg = false, bool main_stack_release = true)
	{
		string map_name = dq_mapinfo.GetMapName(map_no);
		Debug.Assert(map_name != null);

		// 前のマップを破棄
		scene.DeleteMap(SUB_MAP_ID_VAL, true);

		// インテリアシーン専用のスタックを取得
		if (main_stack_release) {
			scene.ReleaseChildStack(scene.MainMapStackID);
		}
		int sub_map_stack_id = scene.GetChildStack("submap");	// スタック解放忘れないように

		SCN_LOADMAP_INFO2 load_info = new SCN_LOADMAP_INFO2();
		load_info.map_id = SubMapInfo.MapID;
		// ExitInterior releases this stack ID through SubMapInfo.stack_no.
		SubMapInfo.stack_no = sub_map_stack_id;

		mgCStack read_stack = scene.GetReadMemory();
		load_info.read_buf = read_stack.StartStackMode(2, 0, 64);
		// If stack mode yields no buffer, a new 262144-byte array is used instead.
		if (!load_info.read_buf) {
			load_info.read_buf = new BytePtr(new byte[262144]);
		}
		read_stack.EndStackMode();
		read_stack.Free(load_info.read_buf);

		load_info.map_name = map_name;
		if (load_info.place_parts_num <= 0) {
			load_info.place_parts_num = 320;
		}
		string map_path;
		dq_mapinfo.GetMapPath(out map_path, map_name);

		string name;
		file.DivPathName(map_path, out load_info.file_info.path, out name);
		load_info.file_info.load_flag = true;
		load_info.file_info.load_pak = true;
		load_info.file_info.fname = name;
		load_info.map_name = name;
		load_info.unityMapType = UnityMapType.Sub;

		int ret = scene.LoadMap(SUB_MAP_ID_VAL, ref load_info, load_bg);
		Debug.AssertMsg(ret >= 0, "dq_mapjump:629 [" + load_info.file_info.fname + "]");

		// With load_bg set, nothing is polled: the sub map number is recorded right away while
		// loading may still be running.
		if (!load_bg) {
			while (ret != 0) {
				yield return null;
				ret = scene.LoadMapFromMemory(load_info.map_id, load_info);
			}
		}
		scene.SetNowSubMapNo(map_no);

		CMap map = scene.GetMap(SUB_MAP_ID_VAL);
		// Adjusts the sub map's fire and sound points as soon as the map object is available.
		ConvertDQ8MapData(map, map_no);

		// Set last, so GetNowMapNo and GetNowMapName switch to the sub map only after the load
		// loop.
		SetSubMapNo(map_no);
	}

	public static IEnumerator LoadBattleMap(dqCScene scene, int map_no, bool load_bg = false)
	{
		string map_name = dq_mapinfo.GetMapName(map_no);
		// An unknown map number logs a warning and ends the coroutine without deleting the current
		// sub map.
		if (map_name == null) {
			Debug.LogWarning(map_name != null, "map name none. [" + map_no + "]");
			yield break;
		}

		// 前のマップを破棄
		scene.DeleteMap(SUB_MAP_ID_VAL, true);

		// インテリアシーン専用のスタックを取得
		int sub_map_stack_id = scene.GetChildStack("submap");	// スタック解放忘れないように


		SCN_LOADMAP_INFO2 load_info = new SCN_LOADMAP_INFO2();
		load_info.map_id = SubMapInfo.MapID;
		SubMapInfo.stack_no = sub_map_stack_id;

		// Always a fresh 262144-byte buffer; the read stack is not used here.
		load_info.read_buf = new BytePtr(new byte[262144]);
		load_info.map_name = map_name;
		if (load_info.place_parts_num <= 0) {
			load_info.place_parts_num = 24;
		}
		string map_path;
		dq_mapinfo.GetMapPath(out map_path, map_name);

		string name;
		file.DivPathName(map_path, out load_info.file_info.path, out name);
		load_info.file_info.load_flag = true;
		load_info.file_info.load_pak = true;
		load_info.file_info.fname = name;
		load_info.map_name = name;
		load_info.unityMapType = UnityMapType.Battle;

		int ret = scene.LoadMap(SUB_MAP_ID_VAL, ref load_info, load_bg);
		// The assertion runs only with map logging on, but a negative result always ends the
		// coroutine before polling.
		if (DebugDefs.MapLogEnable) {
			Debug.AssertMsg(ret >= 0, "dq_mapjump:707 [" + load_info.file_info.fname + "]");
		}
		if (ret < 0) {
			yield break;
		}

		if (!load_bg) {
			while (ret != 0) {
				yield return null;
				ret = scene.LoadMapFromMemory(load_info.map_id, load_info);
			}
		}
		// Only the scene records the number here; GotoBtlMap sets this class's sub number and runs
		// ConvertDQ8MapData.
		scene.SetNowSubMapNo(map_no);
	}

	/// <summary>
	/// セーブ前にフィールドの位置を取得しておくメソッド
	/// </summary>
	/// <returns></returns>
	public static Vector3 GetFieldCharaPos()
	{
		// Holds the character position saved by the last SaveBeforeInterior.
		return OldPos;
	}

	/// <summary>
	/// マップに対応するスクリプトをロードするメソッド
	/// </summary>
	public static void LoadMapScript( string map_name )
	{
		CompulsionBattleSave = false;

		ResumeExtensionData.InitResumeData();

		string path;

		// Field maps share scripts: a non-zero field-name check or a FIELD map type takes this
		// branch.
		int ret = dq_mapinfo.CheckFieldMapName( map_name );
		if ( ret != 0 || dq_mapinfo.GetMapSelType(dq_mapinfo.SearchMapNo(map_name)) == DQ_MT.FIELD ) {
			
			// フィールドスクリプトにアクセスできる情報を取得してロード
			string map_script;
			// Without a script name from field_info, the common field.stb under the field data
			// path is used.
			if (!field_info.GetFieldScriptFileName(out map_script, map_name)) {
				dq_fieldmap.GetFieldDataPath("field.stb", out map_script, MAPBG.MAPBG_NONE);
			}

			// 違うスクリプトをロードする
			if (Conversion.strcmp(map_script, now_script_file) != 0) {
				now_script_file = map_script;
				LoadScript(now_script_file, true);
			}
		}
		else {
			dq_mapinfo.GetMapPath(out path, map_name);
			string script_path = path + ".stb";

			// 街マップがスクリプトを持っていない場合はデフォルトのスクリプトをロード
			bool load_default = true;

			int map_no = dq_mapinfo.SearchMapNo(map_name);
			// Battle stages get no default script when their own .stb is missing; every other map
			// falls back to map/default.stb.
			if (dq_mapinfo.GetMapSelType(map_no) == DQ_MT.BATTLE_FIELD) {
				load_default = false;
			}
			int load_result = LoadScript(script_path, load_default);

			// Set even when LoadScript fell back or found nothing, so ReloadMapScript tries this
			// same path again.
			now_script_file = script_path;
		}
	}

	public static void ReloadMapScript()
	{
		if (now_script_file == null) {
			return;
		}
		// Always allows the default fallback, whichever branch first loaded the path.
		LoadScript(now_script_file, true);
	}

	public static int GetNowScriptPath(out string path)
	{
		path = now_script_file;
		// The return value is always 1.
		return 1;
	}

	/// <summary>
	/// 戦闘から復帰時にフィールドのスクリプトが読み込まれないために
	/// 未来からレベルファイルを読み込むと、戦闘の前にロードしていたスクリプトが
	/// セットされてしまう。
	/// それを回避するためにシーケンスを抜けた場合新しいマップを読み込む事になるので
	/// そのタイミングで初期化
	/// </summary>
	public static void InitMapScriptPath()
	{
		// Empty rather than null, so ReloadMapScript does not return early, and the next field
		// load differs from it and reloads.
		now_script_file = string.Empty;
	}

	/// <summary>
	/// 指定されたパスのスクリプトデータをロードする。
	/// 戻り値 0:指定ファイルをロード 1:デフォルトをロード 2:スクリプトなし
	/// </summary>
	/// <param name="fname"></param>
	/// <param name="loaddefault"></param>
	/// <returns></returns>
	public static int LoadScript(string fname, bool loaddefault)
	{
		FileBytePtr fp = BytePtr.Null;
		int fszie = 0;
		int load_default = 0;

		// ファイルロード
		if (file.LoadFile2(fname, ref fp, out fszie)) {
			BytePtr dat = fp;

			// The script bytes are passed as a whole array, so the data must start at offset 0.
			Debug.Assert(dat.pos == 0);
			ScriptFunc.SetEventScript(dat.bytes);

			return load_default;
		}
		// キー指定でロードしたマップにスクリプトが設定されていないときは、デフォルトのスクリプトを使用する
		else if (loaddefault) {
			if (file.LoadFile2("map/default.stb", ref fp, out fszie)) {
				BytePtr dat = fp;
				Debug.Assert(dat.pos == 0);
				ScriptFunc.SetEventScript(dat.bytes);
				load_default = 1;
				return load_default;
			}
		}
		// スクリプトデータ設定
		ScriptFunc.SetEventScript(null);
		load_default = 2;

		return load_default;
	}

	//
	// 以下、インテリアマップカメラ



	public static Vector3 OldPos { get; private set; }
	/// <summary>
	/// Written by SaveBeforeInterior and written back to the character and camera by ExitInterior.
	/// </summary>
	public static Vector3 OldRot { get; private set; }
	public static Vector3 OldCamPos { get; private set; }
	public static Vector3 OldCamRef { get; private set; }
	/// <summary>
	/// A non-empty PrevInterior names the door SetInteriorDoorPos looks for; NowInterior is what
	/// GetNowMapName returns while a sub map is active.
	/// </summary>
	public static string PrevInterior { get; private set; }
	public static string NowInterior { get; private set; }

	/// <summary>
	/// Set true by GotoInterior and GotoBtlMap and cleared only through InitInterior; both entry
	/// paths return early while it is set.
	/// </summary>
	static bool InteriorFlag = false;
	static bool now_field_subjump = false;

	/// <summary>
	/// 初期化
	/// </summary>
	public static void InitInterior()
	{
		PrevInterior = string.Empty;
		NowInterior = string.Empty;
		InteriorFlag = false;
		now_battle_jump = false;
		now_field_subjump = false;
		// Also clears the sub map number, so map queries fall back to the main map.
		SetSubMapNo(-1);
	}

	/// <summary>
	/// サブマップに行っているか
	/// 街のインテリア・バトルフィールドも一応サブマップ扱い
	/// </summary>
	/// <returns></returns>
	public static bool InInterior()
	{
		return InteriorFlag;
	}

	/// <summary>
	/// インテリアマップに行く直前にフィールドの座標と角度を取得する
	/// </summary>
	/// <param name="scene"></param>
	public static void SaveBeforeInterior(dqCScene scene)
	{
		CCharacter2 control_chara = scene.GetControlChara();
		// If the character or camera is missing, the previous saved values stay as they were.
		if (control_chara != null) {
			OldPos = control_chara.GetPosition();
			OldRot = control_chara.GetRotation();
		}

		CCamera camera = scene.GetActiveCamera();
		if (camera != null) {
			OldCamPos = camera.GetPos();
			OldCamRef = camera.GetRef();
		}
	}

	/// <summary>
	/// インテリアへの移動
	/// </summary>
	/// <param name="scene"></param>
	/// <param name="map_name"></param>
	/// <param name="mainstack_release"></param>
	/// <returns></returns>
	public static IEnumerator GotoInterior(dqCScene scene, string map_name, bool mainstack_release)
	{
		// The number is looked up before the null assertion on the name.
		int map_no = dq_mapinfo.SearchMapNo(map_name);
		Debug.Assert(map_name != null);

		// Interiors do not nest through this path; moving from one interior to another uses
		// InteriorMapJump.
		if (InInterior()) {
			yield break;
		}

		SaveBeforeInterior(scene);
		int old_map_no = scene.GetNowMapNo();

		IEnumerator it = LoadSubMap(scene, map_no, false, mainstack_release);
		while (it.MoveNext()) {
			yield return null;
		}

		// The sub map becomes the active and main map, so SetInteriorDoorPos searches its function
		// points.
		scene.SetActive(SCNID.MAP, SUB_MAP_ID_VAL);
		scene.ResetActive(SCNID.MAP, MAIN_MAP_ID_VAL);
		scene.SetMainMapID(SUB_MAP_ID_VAL);

		// 街の人間を生成するために入口ファンクションポイントを取得しておく
		SetInteriorDoorPos(scene);

		// 街NPCデータロードしてからコピーする
		npcload.InitVillagerSceneData(scene);

		// インテリア マップスクリプトロード
		LoadMapScript(map_name);
		cNaviWin.fst_move = 0;


		// インテリア初期化
		OldInteriorMapNo = NowInteriorMapNo;
		NowInteriorMapNo = map_no;
		NowInterior = map_name;
		PrevInterior = string.Empty;
		InteriorFlag = true;

		// マップ背景の読み込み情報を初期化
		@file.ClearReadBG();
		ResourceUnloader.CallDirect();
		GarbageCollectManager.CollectDirect();
	}


	/// <summary>
	/// インテリアマップから出る
	/// </summary>
	/// <param name="scene"></param>
	/// <param name="sound_load"></param>
	public static void ExitInterior(dqCScene scene, bool sound_load = true)
	{
		// Does nothing unless an interior or battle stage is active.
		if (!InInterior()) {
			return;
		}

		// 鳴りっぱなしのエフェクト音（炎や水など）を消す
		scene.StopSeSrc();
		snd_mngr.sndSeAllStop(SND_PORT.OB);

		// Tears down the sub map, its skies and the stack recorded in SubMapInfo before the field
		// state is restored.
		scene.DeleteMap(SUB_MAP_ID_VAL, true);
		scene.DeleteSkyAll(1);
		scene.ReleaseStack(SubMapInfo.stack_no);

		// フィールドの座標情報を戻す
		CCharacter2 control_chara = scene.GetControlChara();
		if (control_chara != null) {
			// The character is set to the standing motion and advanced one step after its saved
			// position and rotation are applied.
			control_chara.SetMotion("立ち", MTN.NO_INT);
			control_chara.SetPosition(OldPos);
			control_chara.SetRotation(OldRot);
			control_chara.Step(1.0f);
		}
		CCamera camera = scene.GetActiveCamera();
		if (camera != null) {
			camera.SetPos(OldCamPos);
			camera.SetRef(OldCamRef);
		}

		scene.SetActive(SCNID.MAP, MAIN_MAP_ID_VAL);
		scene.SetMainMapID(MAIN_MAP_ID_VAL);

		// インテリア初期化処理
		OldInteriorMapNo = NowInteriorMapNo;
		NowInteriorMapNo = -1;

		BytePtr read_buf = scene.GetReadBufferEasy();

		// サウンドの再読み込み
		if (sound_load) {
			// Sound is reloaded for the scene's current map number, which is the main map again
			// after the switch above.
			int map_no = scene.GetNowMapNo();
			dq_sound.DqSoundLoad(scene, map_no, -1);
		}

		// バトルマップ・フィールドサブマップから出る場合は街NPCデータを作らない
		if (!now_battle_jump && !now_field_subjump) {
			npcload.InitVillagerSceneData(scene);
		}


		// バトルマップから出る場合はスクリプトロードしない フィールドマップがロードされているはず
		if (!now_battle_jump) {
			// マップスクリプトロード
			LoadMapScript(scene.GetMapName(MAIN_MAP_ID_VAL));
		}
		cNaviWin.fst_move = 0;

		now_battle_jump = false;

		PrevInterior = string.Empty;
		NowInterior = string.Empty;

		// Clears the names, the flags and the sub map number.
		InitInterior();

		// マップ背景の読み込み情報を初期化
		@file.ClearReadBG();
		ResourceUnloader.CallDirect();
		GarbageCollectManager.CollectDirect();
	}

	/// <summary>
	/// インテリアマップからインテリアマップに移動
	/// </summary>
	/// <param name="scene"></param>
	/// <param name="map_no"></param>
	/// <returns></returns>
	public static IEnumerator InteriorMapJump(CScene scene, int map_no)
	{
		Debug.AssertMsg(false, "InteriorMapJump() kita!");
		// Always releases the main map stack before loading the next interior.
		IEnumerator it = LoadSubMap(((dqCScene)scene), map_no, false, true);
		while (it.MoveNext()) {
			yield return null;
		}

		scene.SetActive(SCNID.MAP, SUB_MAP_ID_VAL);
		scene.ResetActive(SCNID.MAP, MAIN_MAP_ID_VAL);
		scene.SetMainMapID(SUB_MAP_ID_VAL);

		// 街の人間を生成するためにデータをコピーしておく
		npcload.InitVillagerSceneData((dqCScene)scene);

		string map_name = dq_mapinfo.GetMapName(map_no);
		// The interior being left becomes PrevInterior, so the character appears at the door named
		// after it instead of "exit".
		PrevInterior = NowInterior;
		if (map_name != null) {
			NowInterior = map_name;
		}
		else {
			// An unknown map number leaves the interior name empty.
			NowInterior = string.Empty;
		}

		// 街の人間を生成するために入口ファンクションポイントを取得しておく
		SetInteriorDoorPos(scene);

		LoadMapScript(map_name);
		cNaviWin.fst_move = 0;

		OldInteriorMapNo = NowInteriorMapNo;
		NowInteriorMapNo = map_no;

		@file.ClearReadBG();

		ResourceUnloader.CallDirect();
		GarbageCollectManager.CollectDirect();
	}

	/// <summary>
	/// バトルフィールドに行く。フィールドのスクリプトがチェックディスク（stb）に保存されてしまう対策
	/// ステージをサブマップにすることで、強力なモンスターに戦闘をしかけている途中で
	/// 未来からロードするしないの問題が出る。仮で対策する
	/// </summary>
	/// <param name="scene"></param>
	/// <param name="map_no"></param>
	/// <param name="sound_load"></param>
	public static void GotoBtlMap(dqCScene scene, int map_no, bool sound_load)
	{
		string map_name = dq_mapinfo.GetMapName(map_no);
		if (map_name == null) {
			return;
		}

		// Ignored when the name is unknown or a sub map is already active.
		if (InInterior()) {
			return;
		}

		// OldPos,OldRot変更
		SaveBeforeInterior(scene);

		// Deactivates map IDs 0 to 27 and then activates the sub map ID. No map is loaded here;
		// the map already held under that ID is used.
		for (int i = 0; i < 28; ++i)
			scene.ResetActive(SCNID.MAP, i);

		scene.SetActive(SCNID.MAP, SubMapInfo.MapID);
		scene.SetMainMapID(SubMapInfo.MapID);

		// バトルフィールドの入口ファンクションポイントを取得しておく
		SetInteriorDoorPos(scene);

		NowInterior = map_name;
		PrevInterior = string.Empty;

		// Makes GetNowMapName return the stage name while on the stage.
		SetSubMapNo(map_no);

		CMap map = scene.GetMap(SubMapInfo.MapID);		// バトルフィールドだけ
		ConvertDQ8MapData(map, map_no);

		// インテリアマップ・バトルフィールドロード中フラグ
		bool interior_flag = false;
		if (dq_fieldmap.IsFieldLoadBG()) {
			interior_flag = true;
		}

		// サブマップに行っている状態を作る
		InteriorFlag = true;

		// バトルフィールドに行っている状態を作る
		now_battle_jump = true;
	}


	/// <summary>
	/// NPC用のセリフデータをロードする
	/// </summary>
	/// <param name="scene"></param>
	/// <param name="stack"></param>
	/// <param name="path"></param>
	public static void LoadBuildNPCMessage(dqCScene scene, mgCStack stack, string[] path)
	{
		FileBytePtr fp = scene.GetReadBufferEasy();

		// Clears the buffer so a missing .bin leaves no dialogue from the previous map.
		SetMessageBuffer(null);		// 以前のメッセージデータを初期化して、メッセージバッファを使用しないようにしておく

		ScriptFunc.TalkMesIdMan.Initialize();	// セリフファイルの管理項目を初期化しておく

		//------------------------------------//

		// 引数は path[] の内容 (path[0] = 街のロケーション名)
		// ・path[0] .bin
		// ・path[1] .cfg
		// ・path[1] ex.cfg
		string[] file_array = new string[3];
		string add_str = string.Empty;			// 街ロケーションナンバーの後ろにつける文字

		CScenario scenario = dq_main.SaveData.Scenario;
		int progress = scenario.GetProgress();	// シナリオイベントの進行度
		// From progress 17, map "m01" uses files with suffix b: m01b.bin, m01b.cfg and m01bex.cfg.
		if(progress >= 17 && path[0] == "m01")
		{
			add_str = "b";
		}

		file_array[0] = path[0] + add_str + ".bin";
		file_array[1] = path[1] + add_str + ".cfg";
		file_array[2] = path[1] + add_str + "ex.cfg";

		// データロード
		BytePtr buff_dat = BytePtr.Null;
		BytePtr buff_cfg = BytePtr.Null;
		BytePtr buff_cfgex = BytePtr.Null;

		fp = BytePtr.Null;
		int fsize, fsize_cfg, fsize_cfgex, work_fp;

		// Each entry is taken from the loaded pack by name; the .bin text is copied into scene
		// message slot 5 through AssignNPCMessage.
		if (lang_func.LoadFile2_Lang(VTALK_TEXT_PACK_FULLPATH, ref fp, out work_fp)) {
			buff_dat = file.GetPackFile(fp, file_array[0], out fsize);
			if (buff_dat) {
				AssignNPCMessage(scene, stack, buff_dat, fsize);
			}
		}

		fp = BytePtr.Null;
		if (file.LoadFile2(VTALK_CFG_PACK_FULLPATH, ref fp, out work_fp)) {
			buff_cfg = file.GetPackFile(fp, file_array[1], out fsize_cfg);
			if (buff_cfg) {
				ScriptFunc.TalkMesIdMan.Load(buff_cfg, fsize_cfg, stack);
			}
			// The extra config is looked up only when the config pack loaded; if it is missing,
			// this is only logged.
			buff_cfgex = file.GetPackFile(fp, file_array[2], out fsize_cfgex);
			if (buff_cfgex) {
				ScriptFunc.TalkMesIdMan.LoadExCfg(buff_cfgex, fsize_cfgex, stack);
			}
			else {
				Debug.Log("not find file_name[2]=" + file_array[2]);
			}
		}

		// Only when both the text and the main config are missing is everything reset again.
		if (!buff_dat && !buff_cfg) {
			SetMessageBuffer(null);
			ScriptFunc.TalkMesIdMan.Initialize();	// セリフファイルの管理項目を初期化しておく
		}
	}

	/// <summary>
	/// DQ8用のマップ調整
	/// </summary>
	/// <param name="map"></param>
	/// <param name="map_no"></param>
	public static void ConvertDQ8MapData(CMap map, int map_no)
	{
		if (map == null) {
			return;
		}

		bool se_off_def = false;
		// Maps flagged for this have their fire sounds and their sound points with SE number 2
		// turned off.
		if ( dq_mapinfo.IsInteriorMapTorchSeOff(map_no) )
		{
			se_off_def = true;
		}

		int mapfpmax;
		CFuncPointMngr fp_mngr = map.FuncPointMngr;
		CFuncPoint fp;

		// Each fire point's raster flag is inverted, so running this twice on one map restores the
		// original value.
		fp_mngr.GetStart(FP_TYPE.FIRE);
		while ((fp = fp_mngr.Get()) != null) {
			fp.fire_data.raster_on = !fp.fire_data.raster_on;
			if (se_off_def) {
				fp.fire_data.se_no = -1;
			}
		}
		// GetStart and GetEnd bracket each walk over one type of function point.
		fp_mngr.GetEnd();

		fp_mngr.GetStart(FP_TYPE.SOUND);
		while ((fp = fp_mngr.Get()) != null) {
			if (se_off_def) {
				if (fp.sound_data.se_no == 2) {
					fp.sound_data.se_no = -1;
				}
			}
		}
		fp_mngr.GetEnd();

		// The same changes apply to each placed part, stopping at mapfpmax or at the first null
		// entry.
		CMapParts[] mp = map.GetPlacePartsTable(out mapfpmax);
		for (int i = 0; i < mapfpmax; i++) {
			if (mp[i] == null) {
				break;
			}

			fp_mngr = mp[i].FuncPointMngr;
			fp_mngr.GetStart(FP_TYPE.FIRE);
			while ((fp = fp_mngr.Get()) != null) {
				fp.fire_data.raster_on = !fp.fire_data.raster_on;
				if (se_off_def) {
					fp.fire_data.se_no = -1;
				}
			}
			fp_mngr.GetEnd();

			fp_mngr.GetStart(FP_TYPE.SOUND);
			while ((fp = fp_mngr.Get()) != null) {
				if (se_off_def) {
					if (fp.sound_data.se_no == 2) {
						fp.sound_data.se_no = -1;
					}
				}
			}
			fp_mngr.GetEnd();
		}
	}

	/// <summary>
	/// マップの情報を解析
	/// </summary>
	/// <param name="scene"></param>
	/// <param name="map"></param>
	public static void AnalyzeDQ8MapInfo(dqCScene scene, CMap map)
	{
		// Null scene, null map or missing scene info leaves the info unchanged.
		if ((CppClass)scene == null || (CppClass)map == null) {
			return;
		}

		CSceneInfo scene_info = scene.GetSceneInfo(SCENE_INFO.SCENE_INFO_ALL);
		if (scene_info == null) {
			return;
		}

		scene_info.Initialize();
		// After Initialize, the map change time is updated.
		scene_info.MapChngTime.Update();
	}

	/// <summary>
	/// インテリアマップの入口位置を設定する
	/// </summary>
	/// <param name="scene"></param>
	static void SetInteriorDoorPos(CScene scene)
	{
		CMap area_map = scene.GetMainMap();
		CCharacter2 chara = scene.GetControlChara();

		if ((CppClass)area_map == null || (CppClass)chara == null) {
			return;
		}

		// The door is "exit" unless a previous interior is set, in which case its name is the door
		// to match.
		string ev_fmt = "exit";
		if (PrevInterior.Length > 0) {
			ev_fmt = PrevInterior;
		}

		// Zeroed first, so if no door matches the character stays at the origin facing yaw 0.
		chara.SetPosition(0.0f, 0.0f, 0.0f);
		chara.SetRotation(0.0f, 0.0f, 0.0f);

		FP_TYPE ev = FP_TYPE.EVENT;
		CFuncPointMngr fp_mngr = area_map.FuncPointMngr;
		CFuncPoint fp;

		fp_mngr.GetStart(ev);

		while ((fp = fp_mngr.Get()) != null) {
			// The first function point with the door bit set and the matching name wins.
			if ((fp.event_data.type & EventTypeFlag.EV_DOOR) != 0) {
				if (ev_fmt == fp.event_data.str) {
					Vector3 ev_p = fp.GetPosition();
					Vector3 ev_r = fp.GetRotation();

					// Only yaw is kept, turned by π so the character faces away from the door: a
					// door yaw of 0 gives π before mgAngleLimit wraps it.
					ev_r.x = ev_r.z = 0.0f;
					ev_r.y = mg_calc.mgAngleLimit(ev_r.y + Mathf.PI);

					chara.SetPosition(ev_p);
					chara.SetRotation(ev_r);
					break;
				}
			}
		}
		// Runs after the break too, closing the walk on both the matched and unmatched paths.
		fp_mngr.GetEnd();
	}
}
