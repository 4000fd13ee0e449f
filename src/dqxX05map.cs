/*
 * Manages a multi-floor terrain in which only two floor maps are built at a time, and defines
 * shared data types for lighting, movement, walking-distance counters and collision polygons.
 * InitMapAnkokuMajyo is a coroutine that loads a fixed light map, fills the floor cache and builds
 * the first two floors. StepMapAnkokuMajyo then runs each frame while the terrain is loaded. It
 * tests the controlled character against the light map's "lft", "rst" and "rht" boxes, moves the
 * floor progress and swaps floor maps in and out of the scene. EndAnkokuMajyoFunc writes the route
 * and last progress to save flags and releases everything. CCPoly and CPolyAttrData turn a raycast
 * hit into a triangle, a normal and collision attributes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 暗黒魔城用定数
/// </summary>
public static class x05map {

	/// <summary>
	/// フロア移動元ビット
	/// </summary>
	[System.Flags]
	public enum POS_BIT {
		/// <summary>
		/// Bits are OR-ed into one value per frame, so a character standing in several boxes at
		/// once yields a combination such as RESET|LFET.
		/// </summary>
		RESET	= (1<<0),					// リセット
		LFET	= (1<<1),					// 左側
		RIGHT	= (1<<2),					// 右側
	};

	/// <summary>
	/// 前回の読み込みフロアの階層
	/// </summary>
	public const int FROM_X05I11 = 0;		// X05I11から来た
	/// <summary>
	/// Stored in the SF_DQ_x05map short flag by EndAnkokuMajyoFunc and read back by
	/// InitMapAnkokuMajyo to pick the reversed floor table.
	/// </summary>
	public const int FROM_X05I01 = 1;		// X05I01から来た

	/// <summary>
	/// Both floor tables below have exactly this many entries.
	/// </summary>
	public const int X05MAP_NUM = 8;		// フロア数の上限

	public const int X05LAST_PROGRESS = 6;	// 最終サブ値

	public const string X05_FILEPATH = "map/x05/";		// 暗黒魔城のフロアの場所

	//----------

	/// <summary>
	/// build用の配列数
	/// </summary>
	public const int MAPX05_BUILD_NUM = 2;

	/// <summary>
	/// 使用マップ情報
	/// </summary>
	static MAP_ANKOKUMAJYO_INFO pX05MapInfo;

	/// <summary>
	/// Created in InitMapAnkokuMajyo and released and nulled in EndAnkokuMajyoFunc;
	/// BuildMapAnkokuMajyo looks up each floor's scene id through it by map data name.
	/// </summary>
	static x05_ijigen_map_cache cache = null;	// キャッシュ情報

	/// <summary>
	/// X05暗黒魔城地形を利用したかどうか.
	/// </summary>
	static bool AnkokuMajyoFlag = false;

	/// <summary>
	/// FUNCテーブルフォーマット
	/// </summary>
	private struct X05FUNC_INFO {
		/// <summary>
		/// Three-character prefix compared against the first three characters of a function point
		/// name.
		/// </summary>
		public string		name;
		public POS_BIT		bit;
		public X05FUNC_INFO( string n, POS_BIT b ) {
			name = n;
			bit = b;
		}
	};

	/// <summary>
	/// FUNC名から、テーブルを探すためのハッシュ
	/// </summary>
	private static readonly Dictionary<string, X05FUNC_INFO> x05_fnc_info = create_x05_fnc_info(new X05FUNC_INFO[]{
			new X05FUNC_INFO("lft",		x05map.POS_BIT.LFET),
			new X05FUNC_INFO("rst",		x05map.POS_BIT.RESET),
			new X05FUNC_INFO("rht",		x05map.POS_BIT.RIGHT),
		} );
	/// <summary>
	/// Keys the table by name; Dictionary.Add throws on a repeated name, so every entry needs a
	/// distinct prefix.
	/// </summary>
	private static Dictionary<string, X05FUNC_INFO> create_x05_fnc_info(X05FUNC_INFO[] table) {
		Dictionary<string, X05FUNC_INFO> dic = new Dictionary<string, X05FUNC_INFO>();
		foreach(X05FUNC_INFO info in table) {
			dic.Add(info.name, info);
		}
		return dic;
	}
	//----------
	/// <summary>
	/// 暗黒魔城編で利用するフロアデータ名
	/// </summary>
	private static readonly X05MAP_DATANAME[] ankoku_map_name = new X05MAP_DATANAME[] {
				new X05MAP_DATANAME("x05i02"),	// Ｂ１	
				new X05MAP_DATANAME("x05i03"),	// Ｂ２
				new X05MAP_DATANAME("x05i04"),	// Ｂ３
				new X05MAP_DATANAME("x05i06"),	// Ｂ４
				new X05MAP_DATANAME("x05i05"),	// Ｂ５
				new X05MAP_DATANAME("x05i08"),	// Ｂ６
				new X05MAP_DATANAME("x05i07"),	// Ｂ７
				new X05MAP_DATANAME("x05i08"),	// Ｂ８
			};
	//----------
	/// <summary>
	/// 暗黒魔城編で２階から逆にいく場合のフロアデータ名
	/// </summary>
	/// <remarks>
	/// 開閉扉を閉じるために、UsedPrgKeyでギミック起動チェック(1ビットでみる)
	/// </remarks>
	private static readonly X05MAP_DATANAME[] ankoku_map_name_rev = new X05MAP_DATANAME[] {
				new X05MAP_DATANAME("x05i07"),	// Ｂ８
				new X05MAP_DATANAME("x05i08"),	// Ｂ７
				new X05MAP_DATANAME("x05i05"),	// Ｂ６
				new X05MAP_DATANAME("x05i06"),	// Ｂ５
				new X05MAP_DATANAME("x05i04"),	// Ｂ４
				new X05MAP_DATANAME("x05i03"),	// Ｂ３
				new X05MAP_DATANAME("x05i02"),	// Ｂ２
				new X05MAP_DATANAME("x05i03"),	// Ｂ８
			};

	/// <summary>
	/// 暗黒魔城編のmapをLoadする.
	/// データがなかったときに読み込みはAsyncで行うため、
	/// 呼び出しの下では読み込みが終了していないことがあるので
	/// 処理が終了するまで、毎フレーム呼び続けること\n
	/// </summary>
	public static IEnumerator InitMapAnkokuMajyo(dqCScene scene) {
		// Cleared first so the per-frame and pause entry points stay inactive while the info
		// structure is rebuilt.
		x05map.AnkokuMajyoFlag = false;
		Debug.Assert(scene != null);
		cache = new x05_ijigen_map_cache();
		// The scene's shared read buffer is reused for every file loaded below.
		FileBytePtr read_buff = (FileBytePtr)scene.GetReadBufferEasy();
		// 構造体作り
		pX05MapInfo = new MAP_ANKOKUMAJYO_INFO();
		pX05MapInfo.chara_prog		= 0;							// キャラプログレス
		pX05MapInfo.ResetInFlag		= false;						// リセット判定flg
		pX05MapInfo.BeforeFrameBit	= 0;							// 一つ前のフレームのビットエリア
		pX05MapInfo.ResetInBit		= 0;							// リセットいんぶつ
		pX05MapInfo.debug_mode		= 0;							// debugmode初期化
		pX05MapInfo.m_pause = false;
		// Set before any file loading, so IsX05MapLoadFunc already reports true during the yields
		// further down.
		x05map.AnkokuMajyoFlag = true;
		//データを読みこみ。
		//------------X05I02を先読み１階専用地形------------------
		CMap pX05Map = pX05MapInfo.pLightMap;
		// pLightMap holds the fixed light map whose function points CheckX05FuncBox later scans
		// for the left, reset and right boxes.
		pX05Map.Initialize();
		int map_file_size;
		if(@file.LoadFile2("map/x05/x05i02_lgt.map", ref read_buff, out map_file_size)) {
			pX05Map.GetMapInfo().LoadMapInfo( read_buff, map_file_size );
		}
		//--------------------------------------
		// マップファイル
		if(file.LoadFile2("map/x05/x05i02_lgt.map", ref read_buff, out map_file_size)) {
			pX05Map.LoadMapFile( read_buff, map_file_size, false );
		}
		pX05Map.PlacePartsEnd();
		// 8DQ地形使用の場合に、マップのLightをMapEx6.(ambient変更は無し)
		dq_mapjump.ConvertDQ8MapData( pX05Map, MapNo.X05I02 );
		pX05Map.SetPosition(0,0,0);
		pX05Map.EnableMapPose();
		// cfgファイルの読み込み
		if(@file.LoadFile2("map/x05/x05i22.cfg", ref read_buff, out map_file_size)) {
			pX05Map.LoadCfgFile( read_buff, map_file_size );
		}
		// パーツ点灯状態
		field_sub.CheckMapPartsFlgCtrl(pX05Map);

		//-------------構造体初期化-----------------
		for( int icnt = 0; icnt < x05map.MAPX05_BUILD_NUM; icnt ++ ) {
			// Clears all MAPX05_BUILD_NUM (2) floor slots before any floor is assigned to them.
			pX05MapInfo.X05Info[icnt].Init();
		}
		
		// キャッシュ情報の作成.
		IEnumerator e = cache.Initialize(scene);
		// Steps the cache coroutine one move per frame, so callers must keep driving this
		// enumerator until it ends.
		while(e.MoveNext()) {
			yield return null;
		}

		//----------フロアを読み込み-------------
		// ルートデータセット
		pX05MapInfo.x05_rootdata = ankoku_map_name;
		pX05MapInfo.chara_prog = 0;
		int old_map_no = scene.GetOldMapNo();
		// Holds 0 (FROM_X05I11) or 1 (FROM_X05I01), as written by the last EndAnkokuMajyoFunc.
		int fromX05i02 = dq_main.SaveData.GetShortFlag(SF_DQ.SF_DQ_x05map);
		// 戻り経路が2階経由になった場合、8DQのトレース情報から作成するので追加
		if((fromX05i02 == x05map.FROM_X05I01) || (old_map_no == dq_mapinfo.SearchMapNo("x05i01"))) {
			// 逆データセット
			pX05MapInfo.x05_rootdata = ankoku_map_name_rev;
		}
		// フロア初期読み込み予約２つ
		for( int icnt = 0; icnt < x05map.MAPX05_BUILD_NUM; icnt ++ ) {
			// A new ClassType per iteration, because BuildMapAnkokuMajyo keeps a reference to its
			// data through SetInfo.
			X05MAP_ANA.ClassType load_map = new X05MAP_ANA.ClassType();
			// At most two floors are built here, one per slot, and only when CheckNextLoading
			// reports one to load.
			if( pX05MapInfo.CheckNextLoading(ref load_map.data) ) {
				BuildMapAnkokuMajyo(scene, load_map);	// フロアの作成
			}
		}
		// 有効検査
		CheckActive(scene);
	}

	/// <summary>
	/// 暗黒魔城情報の読みこみ
	/// </summary>
	public static void ReadSuspendData(CSuspendData suspendData, dqCScene scene) {
		// Suspend files below this version threshold carry no terrain fields, so the freshly
		// initialised state is kept. Expects InitMapAnkokuMajyo to have run, since pX05MapInfo is
		// used without a check.
		if( 20140109 <= suspendData.Version ) {
			pX05MapInfo.chara_prog	 = suspendData.x05_chara_prog;
			pX05MapInfo.ResetInBit	 = (POS_BIT)suspendData.x05_bitflag;
			pX05MapInfo.ResetInFlag	 = suspendData.x05_checkflag;

			// ロードフロア回す
			X05MAP_ANA.ClassType load_map = new X05MAP_ANA.ClassType();
			// Repeats until no further floor is pending, so every floor implied by the restored
			// progress is rebuilt in one call rather than one per frame.
			while( pX05MapInfo.CheckNextLoading(ref load_map.data) ) {
				// チェックヤクを足したため、専用
				// [開閉扉：暗黒魔城][読み込み]
				X05MAP_INFO ptr = pX05MapInfo.NonNeedX05Info();		// 読み込み前に削除する前に削除
				if(ptr != null) {
					DeleteMapAnakokuMajyo(scene, ptr);
				}
				BuildMapAnkokuMajyo(scene, load_map);
			}
			// 有効検査
			CheckActive(scene);
		}
	}

	/// <summary>
	/// 暗黒魔城情報の保存
	/// </summary>
	public static void WriteSuspendData(CSuspendData suspendData) {
		// Narrowing casts: progress must fit in -128..127 and the bit set in one byte to survive a
		// save/load round trip.
		suspendData.x05_chara_prog	 = (sbyte)pX05MapInfo.chara_prog;
		suspendData.x05_bitflag		 = (byte)pX05MapInfo.ResetInBit;
		suspendData.x05_checkflag	 = pX05MapInfo.ResetInFlag;
	}

	/// <summary>
	/// マップLightを返す.
	/// </summary>
	/// <returns>The x05 map light.</returns>
	public static CMap GetX05MapLight()
	{
		// Returns null once EndAnkokuMajyoFunc has run or before InitMapAnkokuMajyo has set the
		// flag.
		if (!IsX05MapLoadFunc()) {
			return null;
		}
		return pX05MapInfo.pLightMap;
	}

	/// <summary>
	/// 地形フラグセットしているか。
	/// </summary>
	public static bool	IsX05MapLoadFunc() {
		return x05map.AnkokuMajyoFlag;
	}
	/// <summary>
	/// フレーム処理終了したか
	/// </summary>
	private static bool IsPauseAnkokuMajyo()
	{
		return pX05MapInfo.m_pause;
	}

	/// <summary>
	/// 毎フレーム処理に飛ばす.
	/// </summary>
	public static void StepMapAnkokuMajyo( dqCScene scene )
	{
		// The guard order matters. The flag is checked before pX05MapInfo is read, because
		// EndAnkokuMajyoFunc nulls the info.
		if(!IsX05MapLoadFunc()) {
			// 地形信仰出ない場合は、なにもやらないよ。
			return;
		}
		if(!scene) {
			//  dqcsceneへのポインタがNullの場合もやってはいけない。
			return;
		}
		// Set through PauseAnkokuMajyo and cleared again by ReloadMapAnkokuMajyo.
		if(IsPauseAnkokuMajyo()) {	// フレーム処理停止ならリターン.
			return;		// シリアライズするときにStepができない。
						// Update→Serialize→LateUpdate→もろもろ
						// 地形処理は、LateUpdateだが、Serializeがファイル書き込み中はupdate等は呼ばれないよう。
		}
		// The box check runs before CheckActive, so a floor built during this frame is enabled in
		// the same frame.
		CheckX05FuncBox( scene );
		CheckActive(scene);
	}

	/// <summary>
	/// 終了処理.
	/// </summary>
	public static void EndAnkokuMajyoFunc( dqCScene scene, int map_no ) {
		if(!IsX05MapLoadFunc()) {
			return;
		}
		// Only two outcomes: leaving to x05i01 records FROM_X05I01 (1), and any other destination
		// records FROM_X05I11 (0).
		int fromX05i02 = 0;
		// 初めてx05i02に行くときにキック
		if(map_no == dq_mapinfo.SearchMapNo("x05i01") ) {
			fromX05i02 = x05map.FROM_X05I01;
		} else {
			fromX05i02 = x05map.FROM_X05I11;
		}
		// 最終Progressを保存する。
		if(x05map.FROM_X05I11 < fromX05i02) {	// FROM_X05I01(昇順)ならば、保存する。
			int save = pX05MapInfo.chara_prog;	// 保存するprogress
			if(save <= 0) {						// 0未満なら0
				save = 0;
			}
			dq_main.SaveData.SetShortFlag(SF_DQ.SF_DQ_x05map_last	, (short)save);
		}
		// Read back on the next InitMapAnkokuMajyo to decide between the forward and reversed
		// floor tables.
		dq_main.SaveData.SetShortFlag(SF_DQ.SF_DQ_x05map, (short)fromX05i02);	// 階層を保存する。
		if( cache != null ) {
			cache.Uninitialize(scene);
			cache = null;
		}
		// After this every guarded entry point returns early; CheckActive, ReadSuspendData and
		// WriteSuspendData have no guard and need a new InitMapAnkokuMajyo first.
		pX05MapInfo = null;
		x05map.AnkokuMajyoFlag = false;
	}

	/// <summary>
	/// 暗黒魔城地形Map処理の一時停止をセットとリセットする.
	/// </summary>
	public static void PauseAnkokuMajyo( bool flag ) {
		if(!IsX05MapLoadFunc()) {
			return;
		}
		// Ignored unless the terrain is loaded; while true, StepMapAnkokuMajyo does nothing.
		pX05MapInfo.m_pause = flag;
	}
	
	/// <summary>
	/// 暗黒魔城地形のロード機会をずらす.
	/// </summary>
	public static void ReloadMapAnkokuMajyo(dqCScene scene) {
		// Only clears the pause, so the next StepMapAnkokuMajyo resumes box checks and floor
		// swaps.
		PauseAnkokuMajyo(false);
	}
	/// <summary>
	/// 暗黒魔城地形のbuild処理
	/// </summary>
	/// <param name="ana_dat">ANAデータ</param>
	private static void BuildMapAnkokuMajyo( dqCScene scene, X05MAP_ANA.ClassType ana_dat ) {
		// Builds nothing new. It takes a free slot, finds the already cached scene map for the
		// floor's map data name and records it in the slot. Enabling is left to CheckActive.
		Debug.Assert(scene != null);
		Debug.Assert(ana_dat != null);

		// Must be called only when a slot is free, which is why callers release a slot with
		// NonNeedX05Info first when needed.
		X05MAP_INFO ptr = pX05MapInfo.GetX05InfoPlace();
		Debug.Assert( ptr != null );
		// The cache is keyed by the floor's map data name; a name missing from the cache trips the
		// assert with that name as the message.
		x05_ijigen_map_cache.Info info = cache[ana_dat.data.map_data];
		Debug.AssertMsg(info != null, ana_dat.data.map_data);
		ptr.scene_id = info.scene_id;
		CMap pX05Map = scene.GetMap(ptr.scene_id);
		Debug.Assert( pX05Map != null );
		// パーツ点灯状態
		field_sub.CheckMapPartsFlgCtrl(pX05Map);
		// 暗黒魔城地形の確保
		ptr.SetInfo( pX05Map, ref ana_dat.data );
	}

	/// <summary>
	/// 暗黒魔城地形のBuildで利用するデータを破棄.
	/// </summary>
	public static void CancelLoadMapAnkokuMajyo(dqCScene scene) {
		if(!IsX05MapLoadFunc()) {
			return;
		}
	}
	/// <summary>
	/// フロアの操作要求地点にキャラがいるかチェックする.
	/// </summary>
	public static void X05MapActive(dqCScene scene) {
		if(!IsX05MapLoadFunc()) {
			return;
		}
		if(!scene) {
			return;
		}
		CheckActive(scene);
	}

	// x05のmapをロードしました。
	public static bool IsX05MapLoad( int map_no ) {
		// True only for X05I02, the map whose light data InitMapAnkokuMajyo loads.
		return (map_no == MapNo.X05I02);
	}

	/// <summary>
	/// Per-frame state machine. It gathers which boxes contain the character and arms on a reset
	/// box. When the character has left every box, it compares the side occupied on the previous
	/// frame with the side recorded before reset. It then moves progress by -1, +1 or 0 and loads
	/// or unloads floors.
	/// </summary>
	private static void CheckX05FuncBox(dqCScene scene) {
		if(!IsX05MapLoadFunc()) {
			return;
		}
		Debug.Assert(scene != null);

		// Union of the bits of every box containing the character this frame; 0 means inside none.
		POS_BIT cur = 0;
		// Kept so the exact reset box name (rst_0 or rst_1) can be tested below.
		CFuncPoint ncp_bak = null;	// リセットのばあい、PlusかMinusの算出のために退避する.
		// キャラ位置
		CCharacter2 chara = scene.GetControlChara();
		if(!chara) {
			return;
		}
		Vector3 posf = chara.GetPosition();
		// Lightmap
		CMap		pLight = GetX05MapLight();
		Debug.Assert(pLight != null);
		CFuncPointMngr pFunc = pLight.FuncPointMngr;
		// Only POS function points are walked, between the GetStart and GetEnd calls.
		pFunc.GetStart(FP_TYPE.POS);
		while(true) {
			CFuncPoint ncp = pFunc.Get();			// ループと取り出し
			if(!ncp) {	
				break;
			}
			// 条件を絞る
			string fnc = ncp.name.Substring(0, 3);	// 左から数えて、3字を取り出す
			X05FUNC_INFO bit_t;
			if(x05_fnc_info.TryGetValue(fnc, out bit_t) == false) {
				continue;
			}
			// 位置判定
			Vector3 vec1 = ncp.GetPosition();
			Vector3 vec2 = ncp.GetScale();
			// The box is the point's position plus and minus its scale, so scale acts as
			// half-extents; for example, a centre (10,0,10) with scale (2,1,2) spans
			// (8,-1,8)..(12,1,12).
			bool pos_chk = mg_calc.mgClipBoxVertex(posf, vec1 + vec2, vec1 - vec2);
			if(pos_chk) {
				cur |= bit_t.bit;
				if(bit_t.bit == POS_BIT.RESET) {
					ncp_bak = ncp;
				}
			}
		}
		pFunc.GetEnd();

		// Not armed: the character's side is remembered and a pure reset hit may arm the state.
		if( pX05MapInfo.ResetInFlag == false ) {
			// 両サイドを指定したら、リセットしても何もなし
			if((cur == POS_BIT.LFET)||(cur == POS_BIT.RIGHT)) {	// チェックビットを退避。
				pX05MapInfo.ResetInBit = cur;
			}
			// Requires exactly the reset box; a reset plus side overlap does not arm.
			if(cur == POS_BIT.RESET) {							// 開始する
				// Hitting rst_0 at progress 0 or rst_1 at the last progress leaves the state
				// unarmed, so the ends of the floor sequence cannot be passed.
				if((pX05MapInfo.chara_prog == 0)&&(ncp_bak.name == "rst_0"))	// 先頭
				{
					//OK
				}				
				else if((pX05MapInfo.CheckLastProgX05() == true) && (ncp_bak.name == "rst_1")) // 最終
				{
					//OK
				} else {
					// Armed: from now on the side the character exits through decides the progress
					// change.
					pX05MapInfo.ResetInFlag = true;
				}
			}
		} else {
			// Evaluated only on the first frame with no box hit, so BeforeFrameBit holds the last
			// box the character stood in.
			if(cur == 0) {										// 両側座標から離れた
				// 変更値
				int change = 0;
				// For example, with ResetInBit RIGHT and BeforeFrameBit containing LFET, change is
				// -1. With ResetInBit LFET and an exit through RIGHT, change is +1. Leaving
				// through the entry side gives 0.
				if((pX05MapInfo.BeforeFrameBit & POS_BIT.LFET) != 0) {
					// 左からのスタート
					if((pX05MapInfo.ResetInBit & POS_BIT.RIGHT) != 0) {
						change = -1;
					}				
				} else if((pX05MapInfo.BeforeFrameBit & POS_BIT.RIGHT) != 0) {
					// 右からのスタート
					if((pX05MapInfo.ResetInBit & POS_BIT.LFET) != 0) {
						change = 1;
					}				
				}
				// Progress is untouched when the character returns the way it came.
				if(change != 0) {
					// 移動数を加算
					pX05MapInfo.AddProgX05( change );
				}
				// フロア確認(削除と作成フロアが!=0で返す).
				X05MAP_ANA.ClassType load_map = new X05MAP_ANA.ClassType();
				// The loading check runs even when change is 0, and the armed state is cleared in
				// all cases.
				if( pX05MapInfo.CheckNextLoading(ref load_map.data) ) {
					X05MAP_INFO delptr = pX05MapInfo.NonNeedX05Info();	// 読み込むには、不要かもしれないので不要かどうかチェックしてから追加。
					if(delptr != null) {
						DeleteMapAnakokuMajyo( scene, delptr );
					}
					BuildMapAnkokuMajyo(scene, load_map);	// フロアの作成
				}
				// Disarms so the next pass through a reset box starts a new crossing.
				pX05MapInfo.ResetInFlag = false;				// 終了
			}
		}
		// Saved unconditionally so the next frame can tell which box the character last stood in.
		pX05MapInfo.BeforeFrameBit = cur;						// 前回の判定データを保存
	}

	/// <summary>
	/// 実メモリから消える状態にしておく
	/// </summary>
	private static void DeleteMapAnakokuMajyo(dqCScene scene, X05MAP_INFO ptr) {
		// Releases a floor slot. It disables the floor map and hides it from the scene, then
		// resets the slot so it can hold another floor.
		Debug.Assert(scene != null);
		Debug.Assert(ptr != null);

		// 無効にして隠す。
		ToDisableMap(scene, ptr.scene_id);
		// The slot is reset after disabling, because ToDisableMap needs its scene_id.
		ptr.Init();
	}

	/// <summary>
	/// 暗黒魔城地形の表示判定.
	/// </summary>
	private static void CheckActive(dqCScene scene) {
		// Enables every used slot on each call, so enabling an already active map must be
		// harmless.
		foreach( X05MAP_INFO info in pX05MapInfo.X05Info ) {
			if( info.IsUsed() == false ) {
				continue;
			}
			// Only enables; disabling is done solely by DeleteMapAnakokuMajyo.
			ToEnableMap( scene, info.scene_id );
		}
	}

	/// <summary>
	/// マップを有効にする(描画する).
	/// </summary>
	/// <param name="id">マップID.. </param>
	public static void ToEnableMap( dqCScene scene, int id ) {
		// The map must exist for the id; scene active state is set alongside Enable so both stay
		// in step.
		CMap map = scene.GetMap(id);
		Debug.Assert( map != null );
		map.Enable();
		scene.SetActive( SCNID.MAP, id );
	}
	/// <summary>
	/// マップを無効にする(描画しない).
	/// </summary>
	/// <param name="id">マップID..</param>
	public static void ToDisableMap( dqCScene scene, int id ) {
		// Mirror of ToEnableMap: disables the map and removes it from the scene's active map set.
		CMap map = scene.GetMap(id);
		Debug.Assert( map != null );
		map.Disable();
		scene.ResetActive( SCNID.MAP, id );
	}
}



/// <summary>
/// キャラライティング情報のパラメータ
/// </summary>
public class CMapLightingInfo : CppClass
{
	// 背景単色描画のクリアカラー
	public Color			bg_color;				// ＢＧクリアカラー
	/// <summary>
	/// Colour used for the sky clear, per its label, next to bg_color for the background clear.
	/// </summary>
	public Color			bg_color2;				// 空クリアカラー(fog)

	// ディレクショナルライト
	public DirLight[]		dirlight = new DirLight[4];

	// キャラAmbient
	public Color			ambient;				// 主任務と同じ

	// マップAmbient
	public Color			env_col;

	// フォグ設定
	public bool				fog_flag;
	/// <summary>
	/// Copied by ShallowCopy in CopyFrom, so each instance keeps its own fog parameter object.
	/// </summary>
	public mgFogParam		fog_param = new mgFogParam();	// ★本当はmgSetFog()内の検査に使われているだけ。

	/// <summary>
	/// Only fog_flag and env_col.r are set here; all other fields keep their default values.
	/// </summary>
	public CMapLightingInfo()
	{
		Initialize();
	}
	public void Initialize()
	{
		fog_flag = false;
		// Only the red channel is set, to -1, a value outside the usual 0..1 colour range.
		env_col.r = -1.0f;
	}

	/// <summary>
	/// Copies values into this object's own dirlight array rather than sharing the source array.
	/// </summary>
	public void CopyFrom( CMapLightingInfo src )
	{
		bg_color  =  src.bg_color;
		bg_color2 =  src.bg_color2;
		// Assumes the source array is at least as long as this one's 4 entries.
		for( int i = 0; i < dirlight.Length; ++i ) dirlight[i] = src.dirlight[i];
		ambient   =  src.ambient;
		env_col   =  src.env_col;
		fog_flag  =  src.fog_flag;
		// Creates a separate fog parameter object, so later fog changes on one instance do not
		// reach the other.
		fog_param =  src.fog_param.ShallowCopy();
	}
}
/// <summary>
/// メインコントロールメンバの情報
/// </summary>
public class MAIN_CTRL_INFO : CppClass
{
	/// <summary>
	/// Bit values for mes_draw_sys, one bit per message drawing state.
	/// </summary>
	public const int MESDRAW_NOW = (1 << 0);			// 現フレームでメッセージが描画
	public const int MESDRAW_NOW_STS = (1 << 1);		// 現フレームでメッセージウインドウが描画
	public const int MESDRAW_PRVFRM_STS = (1 << 2);		// 前フレームでメッセージウインドウが描画

	// 歩く距離を計算するタイプ定義
	public enum F_ACTCNT
	{
		F_ACTCNT_TOHEROSU = 0,					// トヘロス効果
		F_ACTCNT_SHINOBI,						// 忍び足効果
		F_ACTCNT_SEISUI,						// 聖水効果
		F_ACTCNT_SEISUI_SUPER,					// 超聖水効果
		F_ACTCNT_NUM,
	}

	// C2DXL.cpp キャラコリジョン用 法線強制移動量算出
	public enum ATR {
		ATR_R = 0,		// 新規設定用の法線方向向き
		ATR_G = 1,		// 移動前の半径
		ATR_B = 2,		// クリッピングして移動させる向き
		ATR_A = 3,		// 必要移動量
	}

	// 移動カウンタ値へのアクセサ
	public class FieldJyumonCountAccessor
	{
		/// <summary>
		/// Indexes 0..3 as F_ACTCNT and reads or writes save-data fields. Any other index logs an
		/// error, returns 0 on read and ignores a write.
		/// </summary>
		public int this[int f_actcnt] {
			get {
				switch((MAIN_CTRL_INFO.F_ACTCNT)f_actcnt)
				{
				case MAIN_CTRL_INFO.F_ACTCNT.F_ACTCNT_TOHEROSU:	return dq_main.SaveData.UserData.PersistItem.Toherosu;
				case MAIN_CTRL_INFO.F_ACTCNT.F_ACTCNT_SHINOBI:	return dq_main.SaveData.UserData.PersistItem.Shinobi;
				case MAIN_CTRL_INFO.F_ACTCNT.F_ACTCNT_SEISUI:	return dq_main.SaveData.UserData.PersistItem.Seisui;
				case MAIN_CTRL_INFO.F_ACTCNT.F_ACTCNT_SEISUI_SUPER: return dq_main.SaveData.UserData.PersistItem.SuperSeisui;
				}
				// Reached only when no case matched, since every case returns.
				Debug.LogError(f_actcnt + " : out of range");
				return 0;
			}
			// The counters live in save data, so every MAIN_CTRL_INFO instance sees the same
			// values.
			set {
				switch((MAIN_CTRL_INFO.F_ACTCNT)f_actcnt)
				{
				case MAIN_CTRL_INFO.F_ACTCNT.F_ACTCNT_TOHEROSU:	dq_main.SaveData.UserData.PersistItem.Toherosu = value;	break;
				case MAIN_CTRL_INFO.F_ACTCNT.F_ACTCNT_SHINOBI:	dq_main.SaveData.UserData.PersistItem.Shinobi = value;	break;
				case MAIN_CTRL_INFO.F_ACTCNT.F_ACTCNT_SEISUI:	dq_main.SaveData.UserData.PersistItem.Seisui = value;	break;
				case MAIN_CTRL_INFO.F_ACTCNT.F_ACTCNT_SEISUI_SUPER: dq_main.SaveData.UserData.PersistItem.SuperSeisui = value;	break;
				// An out-of-range write is logged and dropped.
				default:
					Debug.LogError(f_actcnt + " : out of range");
					break;
				}
			}
		}
	}


	/// <summary>
	/// Static and stateless: all counter state is held in save data behind the indexer.
	/// </summary>
	public static FieldJyumonCountAccessor field_jyumon_count = new FieldJyumonCountAccessor();		// 進化 [byte] 歩く距離による効果を蓄積する箇所

	// 移動判定
	public MoveCheckInfo		g_MoveInfo;			// 移動判定用
	/// <summary>
	/// Second MoveCheckInfo created with g_MoveInfo in Initialize.
	/// </summary>
	public MoveCheckInfo		g_MoveInfo_his;		// 過去のもの

	// 落下状態
	public bool now_falling;						// 落ちています
	/// <summary>
	/// Fall state counter paired with now_falling.
	/// </summary>
	public int fall_counter;						// 落下状態カウンター

	// 放射状態
	public bool field_encflag;						// エンカウント可能状態
	public int env_seq_no;							// エンカウントの踏んでいる足音

	// 	 歩いた距離
	public float walk_dist;							// 全区画で蓄積する歩いた距離
	/// <summary>
	/// Carries the remainder below 56 between calls to addWalkDistance.
	/// </summary>
	public float walk_dist_one;						// 一区画あたりの歩いた距離

	// ゲーム状態
	public short ownview_endcnt;					// 主観視点状態を継続させるフレーム数

	// 放射共通チェック
	public bool ev_wait_bit;						// 強制停止有効中
	/// <summary>
	/// Holds the MESDRAW_* bits.
	/// </summary>
	public byte mes_draw_sys;						// メッセージ描画状態

	/// <summary>
	/// Filled by GetEncTile through CheckEncTile; GetEncountTileNo, GetEncountBtlMapNo and
	/// GetAreaCode all read it.
	/// </summary>
	public CCPoly					enc_poly = new CCPoly();		// 現在のエンカウントポリゴン

	// 滑り落ち
	public CCTRL_SLIP				m_SlipInfo;						// 滑り落ち情報



	// トヘロスの効果が出ているかどうか
	public bool IsOnTarap()
	{
		// Delegates to the movement info, which GetEncTile also uses to zero encounter data.
		return g_MoveInfo.IsOnTarap();
	}

	// 歩いた距離の取得
	public float getWalkDist()
	{
		return walk_dist;
	}

	// 歩いた距離の加算(※負の数を指定すると減算になる) chng : 加算の結果ちょうど区切りだったもの(ビット立ち状態で返ってくる)
	public float addWalkDistance( float add, out int chng, bool encount )
	{
		// 全区画で蓄積する歩いた距離計算
		{
			// The running total is clamped at 0, so a large negative add cannot make it negative.
			float walking = walk_dist + add;
			if( walking < 0.0f )	walking = 0.0f;
			walk_dist = walking;
		}

		// chng bits: 0 for Toherosu, 1 for Shinobi, 3 for Seisui, 4 for SuperSeisui, matching
		// GetFieldActionStatus.
		chng = 0;

		// １区画あたりの距離計算
		{
			// Clamped separately, so subtracting past zero resets the segment counter to 0 without
			// carrying a debt.
			float walking_one = walk_dist_one + add;
			if( walking_one < 0.0f )	walking_one = 0.0f;
			walk_dist_one = walking_one;

			// One pass per full 56 units. For example, 50 + 130 = 180 runs three passes (180, 124,
			// 68) and leaves 12, lowering each positive counter by up to 3 when encount is true.
			while( walk_dist_one >= 56.0f ) 
			{
				// エンカウント値を覚醒方向へ移動させる
				if (encount)
				{
					// A counter is decremented only while positive, and its chng bit is set on the
					// pass it reaches 0.
					if (0 < field_jyumon_count[0])
					{
						field_jyumon_count[0]--;
						if (field_jyumon_count[0] <= 0)
						{
							// Set only when the counter reaches 0 during this call, not when it
							// was already 0.
							chng |= (1 << 0);	// トヘロス効果が無くなった
						}
					}
					if (0 < field_jyumon_count[1])
					{
						field_jyumon_count[1]--;
						if (field_jyumon_count[1] <= 0)
						{
							chng |= (1 << 1);	// 忍び足効果が無くなった
						}
					}
					if (0 < field_jyumon_count[2])
					{
						field_jyumon_count[2]--;
						if( field_jyumon_count[2] <= 0)
						{
							// Bit 3, not bit 2, is used for Seisui.
							chng |= (1 << 3);	// 聖水効果が無くなった
						}
					}
					if (0 < field_jyumon_count[3])
					{
						field_jyumon_count[3]--;
						if (field_jyumon_count[3] <= 0) {
							chng |= (1 << 4);	// 超聖水効果が無くなった
						}
					}
				}

				// 規定距離になった場合、規定距離分内部変数を減らす
				walk_dist_one -= 56.0f;
			}
		}
		// Returns the clamped running total, not the segment remainder.
		return walk_dist;
	}

	// 歩いた距離用変数を初期化
	public void resetWalkDistance()
	{
		walk_dist = 0.0f;
		walk_dist_one = 0.0f;
	}

	/// <summary>
	/// Sets only the chosen counter to 255; with one decrement per 56 units that lasts 255 × 56 =
	/// 14280 distance units of encounter-enabled walking.
	/// </summary>
	public void SetFieldAction( F_ACTCNT action)
	{
		if( action == F_ACTCNT.F_ACTCNT_TOHEROSU)
		{
			// Overwrites any remaining count rather than adding to it.
			field_jyumon_count[(int)F_ACTCNT.F_ACTCNT_TOHEROSU] = 255;		// トヘロス
		}

		if( action == F_ACTCNT.F_ACTCNT_SHINOBI)
		{
			field_jyumon_count[(int)F_ACTCNT.F_ACTCNT_SHINOBI] = 255;		// 忍び足
		}

		if( action == F_ACTCNT.F_ACTCNT_SEISUI)
		{
			field_jyumon_count[(int)F_ACTCNT.F_ACTCNT_SEISUI] = 255;		// 聖水
		}

		if (action == F_ACTCNT.F_ACTCNT_SEISUI_SUPER)
		{
			field_jyumon_count[(int)F_ACTCNT.F_ACTCNT_SEISUI_SUPER] = 255;	// 超聖水
		}
	}

	// 各フィールドアクションのステータス取得
	public int GetFieldActionStatus()
	{
		// Bits follow the same layout as addWalkDistance's chng, so a caller can compare the two
		// directly.
		int num = 0;

		if (0 < field_jyumon_count[(int)F_ACTCNT.F_ACTCNT_TOHEROSU]) num |= (1 << 0);
		if (0 < field_jyumon_count[(int)F_ACTCNT.F_ACTCNT_SHINOBI]) num |= (1 << 1);
		if (0 < field_jyumon_count[(int)F_ACTCNT.F_ACTCNT_SEISUI]) num |= (1 << 3);
		if (0 < field_jyumon_count[(int)F_ACTCNT.F_ACTCNT_SEISUI_SUPER]) num |= (1 << 4);

		return num;
	}
	
	// 強制停止要求
	public void OnCtrlCancel()
	{
		ev_wait_bit = true;
	}
	// 強制停止OFF
	public void OffCtrlCancel()
	{
		ev_wait_bit = false;
	}
	// 強制停止判定
	public bool CheckCtrlCancel()
	{
		return ev_wait_bit;
	}

	// 足元のポリゴンを得る
	public CCPoly CheckFootPoly()
	{
		// Returns null when the character is not on the ground, while GetFootPoly returns the
		// polygon either way.
		if(g_MoveInfo.foot == true)	return g_MoveInfo.fpoly;
		return null;
	}

	// 足元ポリゴン
	public CCPoly GetFootPoly()
	{
		return g_MoveInfo.fpoly;
	}

	// ポリゴン管理のクリア
	public void InitPoly()
	{
		// Clears the foot and encounter polygons in place and drops the encounter-enabled state.
		g_MoveInfo.fpoly.ZeroClear();
		enc_poly.ZeroClear();
		field_encflag = false;
	}

	// エンカウント検査タイル(戦闘用)
	public int GetEncountBtlMapNo()
	{
		return (enc_poly.attr.btlmap);
	}

	// エンカウント検査タイル番号
	//※ (MapNo * 100) + TileNo
	public int GetEncountTileNo()
	{
		// Combined encounter number; for example, 1203 gives area 12 in GetAreaCode.
		int num = enc_poly.attr.encountNo;
		if( num < 0 )
		{
			return 0;	// 出現なし
		}
		// With both field_encflag and the save bit set, a positive number is raised by 50. For
		// example, 1203 becomes 1253, while 0 stays 0.
		if( field_encflag && dq_main.SaveData.GetBitFlag(BF_DQ.BF_DQ_ENCOUNT_METAL_UP) )
		{
			if( num > 0 )
			{
				// Raised only for values above 0, so "no encounter" stays 0.
				num += 50;
			}
		}
		return num;
	}


	// エンカウク用のポリゴン取得
	public int CheckEncTile(dqCScene scene, Vector3 chara_pos)
	{
		return GetEncTile(scene, chara_pos, ref enc_poly);
	}

	/// <summary>
	/// Always returns 0. The results are field_encflag, env_seq_no and the polygon written to
	/// encPoly, which is enc_poly when called from CheckEncTile.
	/// </summary>
	private int GetEncTile(dqCScene scene, Vector3 chara_pos, ref CCPoly encPoly)
	{
		// Cleared first, so any branch that does not set it leaves encounters disabled; the X05I27
		// branch never sets it.
		field_encflag = false;	// エンカウク可能状態
		// Field branch. It sets the footstep sound and chooses the encounter polygon from the foot
		// polygon or a field tile lookup. Encounters are then disabled outside area 19 for three
		// listed areas.
		if(dq_mapinfo.IsCheckWorldField(dq_mapjump.GetNowMapNo()))	// エンカウント付き地帯
		{
			field_encflag = true;
			// 足音を変更
			dq_ctrl.main_ctrl_info.env_seq_no = g_MoveInfo.fpoly.attr.envSound * 4;	// 関数化するの忘れた
			if(g_MoveInfo.foot == false)
			{
				// 地面のサウンドを得る
				CCPoly return_poly = new CCPoly();
				// When airborne, the ground below the character is probed and its sound used
				// instead of the foot polygon's.
				dq_move.CheckPositionY(scene, ref chara_pos, return_poly, 2600.0f, 400.0f);
				dq_ctrl.main_ctrl_info.env_seq_no = return_poly.attr.envSound * 4;
			}

			// 足音だけでなく、エンカウントもまもの使い仕様への切り替え必要
			scene.AutoChangeEnvOffset(dq_ctrl.main_ctrl_info.env_seq_no);

			// World id is read once and used both for the foot polygon shortcut and the area rule
			// below.
			FIELD_AREA active_world_id = dq_fieldmap.GetFieldActiveWorldID();
			// In B or C world, a foot polygon with both encounterNo and btlmap positive is used
			// directly, skipping the field tile search.
			if(((active_world_id == FIELD_AREA.B_WORLD) || (active_world_id == FIELD_AREA.C_WORLD))	// 天空編(B and C)にいる。
			 && (g_MoveInfo.fpoly.attr.encountNo > 0) && (g_MoveInfo.fpoly.attr.btlmap > 0))
			{
				// 足元の地形にエンカウント情報及び、戦闘用地形指定が入っていれば、
				// あとで呼ぶフィールドメッシュ探索で、RayCastしなくていい。
				encPoly = g_MoveInfo.fpoly;
			} else {
				// Toherosu clears the found tile's encounter and battle map fields, so that spot
				// yields no encounter.
				if(dq_fieldmap.GetFieldEncTile(scene, chara_pos, ref encPoly)) {
					if( IsOnTarap() ) {	// トヘロス
						// Zeroes fields on the polygon written into encPoly by GetFieldEncTile.
						encPoly.attr.btlmap = 0;
						encPoly.attr.encountNo = 0;
					}
				}
				else {
					// When no field tile is found, encPoly is made to refer to the same CCPoly
					// object as the foot polygon, not a copy.
					encPoly = g_MoveInfo.fpoly;
				}
			}
			// エリアコード19以外では、以下の地域はエンカウントしない
			if( (GetAreaCode() != 19) &&
				((active_world_id == FIELD_AREA.I_SAVERRA) || (active_world_id == FIELD_AREA.RETHISIA_OMOTE) || (active_world_id == FIELD_AREA.RETHISIA_URA)) ) {
				// GetAreaCode reads enc_poly, which holds the polygon chosen above when reached
				// through CheckEncTile.
				field_encflag = false;
			}
		} else if (dq_mapjump.GetNowMapNo() == MapNo.X05I27) {		// X05I27(47階層)はエンカ検査を行うので、AreaエンカウントIDを取りに行きます
			// X05I27 takes its encounter tile from the field data, or from the foot polygon if
			// none is found, but leaves field_encflag false.
			if (!dq_fieldmap.GetFieldEncTile(scene, chara_pos, ref encPoly)) {
				encPoly = g_MoveInfo.fpoly;
			}
		}
		else
		{
			// Off the field, bird areas still enable encounters; every other map disables them.
			if (dq_mapinfo.IsBirdArea(dq_mapjump.GetNowMapNo()))	// 鳥移動エリア
			{
				field_encflag = true;
			}
			// Same-object assignment as above: changes through one reference are seen through the
			// other.
			encPoly = g_MoveInfo.fpoly;
		}
		// Constant result; callers rely on the side effects instead.
		return 0;
	}

	//! エンカウントタイルのエリアコードを索く
	public int GetAreaCode()
	{
		// Hundreds part of the absolute encounter number; for example, -1905 becomes 1905 and
		// gives area 19.
		int result;
		short num = enc_poly.attr.encountNo;
		if( num < 0 ) {
			num = (short)(-num);
		}
		// Integer division drops the tile part; 1999 gives 19, and any value below 100 gives 0.
		result = num / 100;	// ソースでは Tile_ID[0] から取得してくるが、 = num と比較しても同じ結果になる
		return result;
	}

	/// <summary>
	/// 滑り落ち情報の取得
	/// </summary>
	public CCTRL_SLIP GetSlipInfo()
	{
		return m_SlipInfo;
	}
	// 主観視点状態を継続する為のフレーム計測を行う
	public void StepOwnView()
	{
		// Counts down to 0 and stays there, so IsOwnView turns false once the count is used up.
		if(0 < ownview_endcnt) {
			ownview_endcnt --;
		}
	}
	/// <summary>
	/// 主観視点中か
	/// </summary>
	public bool IsOwnView()
	{
		if(0 < ownview_endcnt) {
			return true;
		}
		return false;
	}

	public void SetOwnViewCnt( int cnt )
	{
		// The count is narrowed to short, so it must fit in that range.
		ownview_endcnt = (short)cnt;
	}

	/// <summary>
	/// Movement and slip objects are created only once, keyed on g_MoveInfo being null; slip info
	/// is reinitialised on every call.
	/// </summary>
	public void Initialize() {
		// The objects are created together, so a non-null g_MoveInfo implies the other two exist.
		if( g_MoveInfo == null ) {
			g_MoveInfo      = new MoveCheckInfo();
			g_MoveInfo_his  = new MoveCheckInfo();
			m_SlipInfo      = new CCTRL_SLIP();
		}
		// Runs on every call, including the first.
		m_SlipInfo.Init();
	}
}



/// <summary>
/// ポリゴン情報
/// </summary>
public class CCPoly : CppClass
{
	/// <summary>
	/// Vertices, normal and attributes start zeroed; triangleIndex starts at -1, so ConvertVertex
	/// does nothing until Convert runs.
	/// </summary>
	public CCPoly() {
	}

	/// <summary>
	/// Stores the collider and triangle index; vertex and normal are computed lazily by the first
	/// getter.
	/// </summary>
	public CCPoly(RaycastHit hit) {
		Convert(hit);
	}

	/// <summary>
	/// Returns the internal array itself, so a caller writing to it changes this polygon.
	/// </summary>
	public Vector3[] vert {
		get {
			ConvertVertex();
			return m_vert;
		}
	}

	public Vector3 Vert0 {
		get {
			ConvertVertex();
			return m_vert[0];
		}
	}

	public Vector3 Vert1 {
		get {
			ConvertVertex();
			return m_vert[1];
		}
	}

	public Vector3 Vert2	{
		get {
			ConvertVertex();
			return m_vert[2];
		}
	}

	/// <summary>
	/// Same value as Normal; both trigger the lazy conversion.
	/// </summary>
	public Vector3 normal {
		get {
			ConvertVertex();
			return m_normal;
		}
	}

	/// <summary>
	/// Zero when Convert failed, because ZeroClear leaves no collider to convert from.
	/// </summary>
	public Vector3 Normal {
		get {
			ConvertVertex();
			return m_normal;
		}
	}

	public void ResetAttr()	{
		attr.SetZero();
	}

	/// <summary>
	/// MemberwiseClone shares m_vert and attr with the original, so edits through either copy
	/// affect both.
	/// </summary>
	public CCPoly ShallowCopy() {
		return (CCPoly)MemberwiseClone();
	}

	/// <summary>
	/// Copies into existing storage, so this polygon keeps its own arrays and attribute object.
	/// </summary>
	public void CopyFrom( CCPoly src ) {
		m_vert[0]     = src.m_vert[0];
		m_vert[1]     = src.m_vert[1];
		m_vert[2]     = src.m_vert[2];
		m_normal      = src.m_normal;
		attr.CopyFrom( src.attr );
		// Copying the pending collider and index lets this copy resolve its vertices later if the
		// source had not yet done so.
		m_meshCollider= src.m_meshCollider;
		triangleIndex = src.triangleIndex;
	}

	/// <summary>
	/// Zeroing the vertices alone is not enough; triangleIndex is also set to -1 so a later getter
	/// does not recompute over the zeroes.
	/// </summary>
	public void ZeroClear() {
		m_vert[0] = Vector3.zero;
		m_vert[1] = Vector3.zero;
		m_vert[2] = Vector3.zero;
		m_normal  = Vector3.zero;
		attr.SetZero();
		m_meshCollider = null;
		// -1 makes ConvertVertex return at once.
		triangleIndex = -1;
	}


	//-------------------

	public void Convert(RaycastHit hit) {
		// Only mesh colliders with a mesh are accepted; anything else asserts and clears the
		// polygon.
		MeshCollider mc = hit.collider as MeshCollider;
		if(mc == null || mc.sharedMesh == null) {
			// The message names whichever part is missing: the MeshCollider itself, or its
			// sharedMesh.
			Debug.AssertMsg(false, "Convert failure [{0}] {1}", hit.collider.name, mc ? "sharedMesh":"MeshCollider");
			ZeroClear();
			return;
		}

		// Attributes come from the per-triangle CollisionAttr component if present; otherwise they
		// are zeroed.
		CollisionAttr ca = mc.GetComponent<CollisionAttr>();
		if(ca) {
			attr.Set(ca.FindData(hit.triangleIndex));
		}
		else {
			attr.SetZero();
		}
		// Only recorded here; vertices are computed on demand in ConvertVertex.
		m_meshCollider = mc;
		triangleIndex = hit.triangleIndex;
	}

	/// <summary>
	/// Resolves the stored collider and triangle into world-space vertices and a normal in DQ8
	/// space, then drops the collider so later reads reuse the results.
	/// </summary>
	private void ConvertVertex() {
		// Already resolved, never converted or cleared; the stored vertices and normal are
		// returned as they are.
		if(m_meshCollider == null || triangleIndex < 0) {
			return;
		}

		// Mesh arrays are cached statically per collider instance id, so repeated hits on the same
		// collider avoid copying vertices and triangles again.
		if(m_MeshInstanceID != m_meshCollider.GetInstanceID()) {
			m_MeshInstanceID = m_meshCollider.GetInstanceID();
			Mesh mesh = m_meshCollider.sharedMesh;
			m_MeshVertices = mesh.vertices;
			m_MeshTriangles= mesh.triangles;
		}
		else if(m_MeshInstanceID < 0) {
			// Reached when the ids match but are negative, so such colliders reload the arrays
			// every time.
			m_MeshInstanceID = m_meshCollider.GetInstanceID();
			Mesh mesh = m_meshCollider.sharedMesh;
			m_MeshVertices = mesh.vertices;
			m_MeshTriangles= mesh.triangles;
		}

		// Three indices per triangle; for example, triangle 5 reads triangle entries 15, 16 and
		// 17.
		int index = triangleIndex * 3;			// 3つ並んでる
		Vector3 v0 = m_MeshVertices[m_MeshTriangles[index+0]];
		Vector3 v1 = m_MeshVertices[m_MeshTriangles[index+1]];
		Vector3 v2 = m_MeshVertices[m_MeshTriangles[index+2]];
		// Vertices are moved to world space before conversion, so the normal below is computed
		// from world-space edges.
		Transform tf = m_meshCollider.transform;
		v0 = tf.TransformPoint(v0);
		v1 = tf.TransformPoint(v1);
		v2 = tf.TransformPoint(v2);

		// The vertices stored for callers are in DQ8 coordinates.
		m_vert[0] = Conversion.ToDQ8Pos(v0);
		m_vert[1] = Conversion.ToDQ8Pos(v1);
		m_vert[2] = Conversion.ToDQ8Pos(v2);

		// 座標変換の拡縮は、法線方向の算出のため除去しておく
		Vector3 tfScl = tf.lossyScale;
		// Normalize removes the magnitude, so only the sign matters. A negative product, from an
		// odd number of mirrored axes, flips the cross product back to the winding's orientation.
		float tsCross = tfScl.x * tfScl.y * tfScl.z;
		// Normal from the edges v1-v0 and v2-v0, taken before the DQ8 direction conversion.
		m_normal = Vector3.Normalize(Vector3.Cross(v1 - v0, v2 - v0) * tsCross);
		m_normal = Conversion.ToDQ8Dir(m_normal);

		// Marks the conversion done; the next getter returns early and keeps these values.
		m_meshCollider = null;
	}

	// 法線情報rayが外側は0,0,0 になる
	public static Vector3 ConvertNormal(RaycastHit hit) {
		// A temporary polygon; its normal is zero when Convert fails.
		CCPoly mc = new CCPoly();
		mc.Convert(hit);
		return mc.Normal;
	}

	/// <summary>
	/// Valid only after ConvertVertex has run or CopyFrom has copied it.
	/// </summary>
	private Vector3			m_normal;						// 交点の法線
	private Vector3[]		m_vert = new Vector3[3];		// 各頂点
	public CPolyAttr		attr = new CPolyAttr();			// ポリゴンの属性情報

	// 頂点の情報算出の為の保存
	private	UnityEngine.MeshCollider m_meshCollider;
	private int	triangleIndex = -1;
	/// <summary>
	/// Static, so all CCPoly instances share one cached mesh, replaced whenever a different
	/// collider is converted.
	/// </summary>
	private static UnityEngine.Vector3[] m_MeshVertices;
	private static int[] m_MeshTriangles;
	/// <summary>
	/// Starts at -1, so the first conversion always loads the mesh arrays.
	/// </summary>
	private static int m_MeshInstanceID = -1;
}




/// <summary>
/// Thin subclass whose methods forward to CPolyAttrData.
/// </summary>
public class CPolyAttr : CPolyAttrData
{
	public CPolyAttr() {	// data_defaultはシリアライズで参照されるので
	}
	/// <summary>
	/// Hides the base method of the same name and only calls it.
	/// </summary>
	public void SetZero() {
		base.SetZero();
	}
	public void CopyFrom(CPolyAttr src) {
		base.CopyFrom(src);
	}
}

/// <summary>
/// Holds the collision attributes of one polygon, filled from a raycast hit or from another
/// attribute set.
/// </summary>
public class CPolyAttrData : CppClass	// 参照とやりくりするのに、基底クラスを作成
{
	// マップ属性関連
	public short				btlmap;						// 戦闘マップ
	
	// int atrribute		足元ポリゴンからの情報
	public COLATR_CHARA_FOOT	foot;						// 足場の属性
	public COLATR_CHARA_ATARI	atari;						// 当り判定の属性
	public COLATR_CHARA_PASS	pass;						// 通行判定属性
	public short				encountNo;					// 戦闘マップ種別
	public short				envSound;					// 足音属性
	public COLATR_CHARA_TOUCH_ATTR	touch_attr;				// キャラがどういうタッチ感覚になるかの属性
	public COL_SELECT			mask;						// マスク属性

	public CPolyAttrData() {	// data_defaultはシリアライズで参照されるので
	}

	public CPolyAttrData(RaycastHit hit) {
		Convert(hit);
	}

	/// <summary>
	/// Reinterprets the character hit attribute value as a camera hit attribute, with no separate
	/// storage.
	/// </summary>
	public COLATR_CAMERA_ATARI	camAtari {
		get {
			return (COLATR_CAMERA_ATARI)atari;
		}
	}

	/// <summary>
	/// Resets each field to its zero or default value; GetEncTile and GetEncountTileNo then treat
	/// the polygon as having no encounter or battle map.
	/// </summary>
	public void SetZero() {
		btlmap		= 0;
		foot		= COLATR_CHARA_FOOT.Default;
		atari		= COLATR_CHARA_ATARI.NONE;
		pass		= COLATR_CHARA_PASS.NONE;
		mask		= COL_SELECT.NONE;
		encountNo	= 0;
		envSound	= 0;
		touch_attr	= COLATR_CHARA_TOUCH_ATTR.NONE;
	}

	public void Set( CPolyAttrData a ) {
		btlmap		= a.btlmap;
		foot		= a.foot;
		atari		= a.atari;
		pass		= a.pass;
		mask		= a.mask;
		encountNo	= a.encountNo;
		envSound	= a.envSound;
		touch_attr	= a.touch_attr;
	}

	/// <summary>
	/// Narrows btlmap, encountNo and envSound to short, so their source values must fit that range.
	/// </summary>
	public void Set( CollisionAttrData a ) {
		btlmap		= (short)a.btlmap;
		foot		= a.foot;
		atari		= a.atari;
		pass		= a.pass;
		mask		= a.mask;
		// Negative values are kept; GetEncountTileNo maps them to 0 and GetAreaCode uses their
		// absolute value.
		encountNo	= (short)a.encountNo;
		envSound	= (short)a.envSound;
		touch_attr	= a.touch_attr;
	}

	public void CopyFrom( CPolyAttrData src )
	{
		Set( src );
	}

	/// <summary>
	/// Unlike CCPoly.Convert, this uses the static hit lookup and does not require a mesh collider.
	/// </summary>
	public void Convert(RaycastHit hit) {
		// A null result zeroes all fields rather than keeping older values.
		CollisionAttrData data = CollisionAttr.FindData(hit);
		if(data != null) {
			Set(data);
		}
		else {
			SetZero();
		}
	}
}
