/*
 * Drives a full-screen map overlay with two views, a world view drawn on the small-map panel and a
 * local view drawn on the big-map panel. OnUpdate steps one state per frame: fade the field out,
 * load and create three windows, then place the map chunks, cursors and icons from the player's
 * position. It then waits in an interactive state and reverses the fades on close. Button handlers
 * toggle between interactive states, and a captured screenshot cross-fades each world/local
 * exchange. Static fields written during setup (MapTexPutPos, MapTexPutIndex, calc_offset,
 * interior) carry layout results between the placement methods.
 */
using UnityEngine;



public class GUIMapWorld : GUIMapDetailBase
{
	//_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/
	//! ワールドマップアイコン定義
	//_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/

	private const int TandD_MAP_ICON_MAX = 43;
	/// <summary>
	/// Pairs a child icon object under an icon container with the map number used to look up its
	/// visit flag.
	/// </summary>
	private class MapIcon
	{
		public GameObject gameObject;
		public int mapNo;
	}
	/// <summary>
	/// Row of the icon table: a map number and the exact child name looked up under each
	/// "icon_pos_scale" container.
	/// </summary>
	private class MapIconName
	{
		public int mapNo;
		public string pointName;
		public MapIconName(int map_no, string name)
		{
			mapNo = map_no;
			pointName = name;
		}
	}
	/// <summary>
	/// Filled by InitGameObject with one entry per MapIconNameTBL row, at the same index, so both
	/// arrays line up with the table.
	/// </summary>
	private MapIcon[] mBigMapIcon = new MapIcon[TandD_MAP_ICON_MAX];
	private MapIcon[] mSmallMapIcon = new MapIcon[TandD_MAP_ICON_MAX];
	/// <summary>
	/// Holds exactly TandD_MAP_ICON_MAX (43) rows, and InitGameObject indexes it up to that
	/// constant. Adding or removing a row means changing the constant too. Every pointName must
	/// exist as a child in both the big and small icon containers.
	/// </summary>
	private static MapIconName[] MapIconNameTBL = 
	{
		new MapIconName(1,   "point_mapBlue_01Trapetta"),
		new MapIconName(25,  "point_mapBlue_02Leezath"),
		new MapIconName(26,  "point_mapBlue_03Portlink"),
		new MapIconName(49,  "point_mapBlue_04Docks"),
		new MapIconName(56,  "point_mapBlue_05MaellaMonestary"),
		new MapIconName(54,  "point_mapBlue_06Doni"),
		new MapIconName(83,  "point_mapBlue_07RiverSideChurch"),
		new MapIconName(57,  "point_mapBlue_08Askanta"),
		new MapIconName(58,  "point_mapBlue_09Parmido"),
		new MapIconName(247, "point_mapBlue_10BattleRoad"),
		new MapIconName(119, "point_mapBlue_11Torodaine"),
		new MapIconName(273, "point_mapBlue_12WestChurch"),
		new MapIconName(140, "point_mapBlue_13Bergarac"),
		new MapIconName(156, "point_mapBlue_14SeaSideChurch"),
		new MapIconName(164, "point_mapBlue_15MedalQueen"),
		new MapIconName(184, "point_mapBlue_16Rapan'sHouse"),
		new MapIconName(178, "point_mapBlue_17SazanbeakC"),
		new MapIconName(207, "point_mapBlue_18Ribblearch"),
		new MapIconName(271, "point_mapBlue_19Media'sHouse"),
		new MapIconName(275, "point_mapBlue_20SnowOverChurch"),
		new MapIconName(240, "point_mapBlue_21Orknith"),
		new MapIconName(274, "point_mapBlue_22DesertChurch"),
		new MapIconName(296, "point_mapBlue_23Savella"),
		new MapIconName(295, "point_mapBlue_24PapalManor"),
		new MapIconName(60, "point_mapBlue_25Letticia"),
		new MapIconName(287, "point_mapBlue_26DeltaValley"),
		new MapIconName(166, "point_mapBlue_27Goulde"),
		new MapIconName(5, "point_mapRed_01CascadeCaves"),
		new MapIconName(259, "point_mapRed_02Bridge"),
		new MapIconName(33, "point_mapRed_03LeezathTower"),
		new MapIconName(59, "point_mapRed_04OldMonastery"),
		new MapIconName(95, "point_mapRed_05WishingHill"),
		new MapIconName(124, "point_mapRed_06Cavern"),
		new MapIconName(131, "point_mapRed_07MolePit"),
		new MapIconName(397, "point_mapRed_08QMonument"),
		new MapIconName(298, "point_mapRed_09SazanbeakV"),
		new MapIconName(161, "point_mapRed_10NoblePeak"),
		new MapIconName(172, "point_mapRed_11RuinsOfDarkness"),
		new MapIconName(219, "point_mapRed_12Rhydon"),
		new MapIconName(250, "point_mapRed_13HerbgardenCaverns"),
		new MapIconName(154, "point_mapRed_14Dragon'sMausoleum"),
		new MapIconName(276, "point_mapRed_15DivineAerie"),
		new MapIconName(376, "point_mapRed_16LastDungeon"),
	};

	//_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/
	//! ローカルマップ定義
	//_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/

	private const float WORLD_OBJECT_FLOAT_PER_METER = 20.0f;
	/// <summary>
	/// 20 units per meter times 200 meters per block gives 4000, the value written directly into
	/// WORLD_OBJECT_BLOCK_SIZE.
	/// </summary>
	private const float WORLD_OBJECT_METER_PER_BLOCK = 200.0f;
	private const float WORLD_OBJECT_BLOCK_NUM_X = 28.0f;
	private const float WORLD_OBJECT_BLOCK_NUM_Z = 22.0f;
	private const float WORLD_OBJECT_BLOCK_SIZE = 4000.0f;
	/// <summary>
	/// 4000 × 28 = 112000 field units across the world; dividing a field x by this gives its
	/// fraction of the map width.
	/// </summary>
	private const float WORLD_OBJECT_SCALE_X = WORLD_OBJECT_BLOCK_SIZE * WORLD_OBJECT_BLOCK_NUM_X; // この値で割ると位置を正規化できる
	/// <summary>
	/// 4000 × 22 = 88000 field units along z for the same normalization.
	/// </summary>
	private const float WORLD_OBJECT_SCALE_Z = WORLD_OBJECT_BLOCK_SIZE * WORLD_OBJECT_BLOCK_NUM_Z; // この値で割ると位置を正規化できる
	private const float WORLD_MAP_OFFSET_Y = 38.0f; // ワールドマップをローカル座標を位置合わせするために使用（col_map.txt参照）
	/// <summary>
	/// Extra scale applied after CONV_FLDtoGUIDMAP_X/Y for anything placed on the small (world)
	/// map: cursor, ship and tower icon.
	/// </summary>
	private const float WORLD_MAP_RATE_X = 1.25f;
	private const float WORLD_MAP_RATE_Y = 1.1383928f;

	/// <summary>
	/// Center and size of the world map image in GUI units, used by the CONV_FLDtoGUIDMAP
	/// converters.
	/// </summary>
	public const float WLDMAP_GUIDBIG_CENTER_X = -4.0f;
	public const float WLDMAP_GUIDBIG_CENTER_Y = -18.0f;
	public const float WLDMAP_GUIDBIG_W        = 488.0f;
	public const float WLDMAP_GUIDBIG_H        = 414.0f;
	 
	/// <summary>
	/// 488 / 112000 ≈ 0.004357 GUI units per field unit; the converters below compute the same
	/// ratio inline.
	/// </summary>
	public const float WMAP_CONV_SCALE_X       = WLDMAP_GUIDBIG_W / WORLD_OBJECT_SCALE_X;
	public const float WMAP_CONV_SCALE_Z       = WLDMAP_GUIDBIG_H / WORLD_OBJECT_SCALE_Z;
	// この定数の値は、任意に決め打ちした値で、ワールドマップやローカルマップに密接しているわけではない。
	private const float TRUE_W = 512f;
	/// <summary>
	/// Field-to-texture factors used by GetLocalMapInfo: 16000 field units × 0.032 = 512 texture
	/// units across one chunk.
	/// </summary>
	private const float MAP_RATE_X = 0.032f;
	private const float MAP_RATE_Z = 0.028f;
	/// <summary>
	/// Multiplier applied to chunk scale, chunk offsets and the big-map icon layer so local-map
	/// contents line up at the same zoom.
	/// </summary>
	private const float localMapScale = 1.5f;
	private const float MAP_SLIDE_CORRECT = 1.1f;
	/// <summary>
	/// Chunk sprites are named "Sprite (&lt;row letter&gt;&lt;two-digit column&gt;)". Rows run 'a'
	/// to 'f' (MAP_CODE_NUM = 6) and columns 00 to 06 (MAP_INDEX_NUM = 7).
	/// </summary>
	private const char MAP_CODE_MIN = 'a';
	private const int MAP_CODE_NUM = 6;
	private const int MAP_INDEX_NUM = 7;
	/// <summary>
	/// Neighbour radius around the player's chunk: 1 gives a 3 × 3 block of chunks in
	/// SetLocalMapPos.
	/// </summary>
	private const int AROUND_MAP_NUM = 1;
	private const float HALF_DEGREE = 180.0f;
	private const float HALF_SIZE = 0.5f;

	/// <summary>
	/// Set from outside this code; OnUpdate calls Load/CreateStart on it, and it is the parent
	/// searched for "World_Map(Clone)".
	/// </summary>
	public GUIMapWorldWindow windowControl;

	// 各画面が持つ独自データ（変更する可能性がある）
	private GUIMapWorldStatus currentStatus;

	/// <summary>
	/// Small-map position saved when zooming in; ScaleMap restores it, which also undoes any
	/// SlideMap offset.
	/// </summary>
	private Vector3 mapPosDefault;
	/// <summary>
	/// Which view is showing: true for the local (big) map, false for the world (small) map. Read
	/// from guidmap in OnInit and flipped by OnExchangeWorldLocal.
	/// </summary>
	private bool isLocalMap = false;
	/// <summary>
	/// Set when a cross-fade starts, so AlphaFadeUpdate swaps the panels only once per fade.
	/// </summary>
	private bool isCapturedStart = false;

	private Vector3 playerPos;
	private Vector3 playerRot;

	/// <summary>
	/// Width and height of one local-map chunk after the 1.5 correction; filled by GetLocalMapSize
	/// and used by SetLocalMapPos.
	/// </summary>
	private Vector3 localMapSize;

	/// <summary>
	/// Screenshot overlay and its fade controller. Both are created in OnInit, used by the
	/// world/local exchange, and the overlay is destroyed in ResetMapDrawItem.
	/// </summary>
	private CapturedBgNGUI capturedBgNGUI = null;
	private CapturedBgNGUIFade capturedBgNGUIFade = null;

	//マップ関連
	private GameObject guiMap = null;
	private GameObject guiMapWindow = null;
	private GameObject mapTop = null;
	private GameObject worldMap = null;

	private GameObject bigMap = null;
	private GameObject bigMapAll = null;
	private GameObject smallMap = null;
	private GameObject bigMapPanel = null;
	private GameObject bigMapIcon = null;
	private GameObject smallMapPanel = null;
	private GameObject smallMapIcon = null;
	private GameObject mapAlphaFadeCapture = null;

	private GameObject plusButton = null;
	private GameObject minusButton = null;

	// close button, top ボタン, back処理のため
	private GUIMapWindow pMapTopWindow;
	private FieldCloseButtonWindow	pCloseBtn;
	private Vector3 mapAlphaFadeCapturePos;

	/// <summary>
	/// Results of GetLocalMapInfo: [0] is x and [1] is the vertical axis. They are static, so every
	/// instance shares them, and SetLocalMapPos reads them right after.
	/// </summary>
	public static int[] MapTexPutPos = new int[2];
	public static int[] MapTexPutIndex = new int[2];
	private static int interior = DQMAP_INFO.F_INTERIOR_OFF;		// 屋内判別用（フィールド：０／屋内：１／ワールド：２）

	/// <summary>
	/// Offset for the big-map icon layer that puts the player's texture position at the origin;
	/// written by GetLocalMapInfo and applied in SetLocalMapPos.
	/// </summary>
	public static Vector2 calc_offset;

	//! フェード終了時に呼ばれるデリゲートの関数ポインタ
	public delegate void FadeFuncion();
	/// <summary>
	/// One-shot callbacks run when the opening or closing fade-out completes; each is cleared after
	/// it runs.
	/// </summary>
	private FadeFuncion openFadeOut = null;
	private FadeFuncion closeFadeOut = null;


	/// <summary>
	/// Maps a field x to the world map image: -4 + x / 112000 × 488. For example x = 0 gives -4,
	/// and x = 56000 gives -4 + 244 = 240.
	/// </summary>
	public static float CONV_FLDtoGUIDMAP_X( float _x )
	{
		return WLDMAP_GUIDBIG_CENTER_X + ( _x / WORLD_OBJECT_SCALE_X * WLDMAP_GUIDBIG_W );
	}
	/// <summary>
	/// Same mapping for field z: -18 + z / 88000 × 414. For example z = 0 gives -18, and z = 44000
	/// gives 189.
	/// </summary>
	public static float CONV_FLDtoGUIDMAP_Y( float _z)
	{
		return WLDMAP_GUIDBIG_CENTER_Y + ( _z / WORLD_OBJECT_SCALE_Z * WLDMAP_GUIDBIG_H );
	}

	//------------------------------------------
	// 開始
	//------------------------------------------
	private void Awake()
	{
	}

	//------------------------------------------
	// 開始
	//------------------------------------------
	private void Start()
	{
	}

	//------------------------------------------
	// 解放前処理
	//------------------------------------------
	protected override void OnDestroyInner()
	{
		// References are released only while this debug flag is set; the base cleanup always runs.
		if( UIDebug.IsMeasuresMemoryLeak ) {
			windowControl = null;

			capturedBgNGUI = null;
			capturedBgNGUIFade = null;

			(guiMap) = null;

			(guiMapWindow) = null;

			(mapTop) = null;
			(worldMap) = null;

			// マップ類
			bigMap = null;
			bigMapAll = null;
			smallMap = null;
			bigMapPanel = null;
			bigMapIcon = null;
			smallMapPanel = null;
			smallMapIcon = null;
			mapAlphaFadeCapture = null;

			plusButton = null;
			minusButton = null;

			mBigMapIcon = null;
			mSmallMapIcon = null;

			pMapTopWindow = null;
			pCloseBtn = null;
		}

		base.OnDestroyInner();
	}

	//------------------------------------------
	// 初期化
	//------------------------------------------
	#region
	public override void OnInit( GUIMapWindow mapTopWindow, FieldCloseButtonWindow closeBtn ) {
		// Stores the shared top window and close button; the state machine loads, creates and
		// queries both together with windowControl.
		pMapTopWindow = mapTopWindow;
		pCloseBtn = closeBtn;

		mapPosDefault = Vector3.zero;
		mapAlphaFadeCapturePos = Vector3.zero;
		// The map mode active when the screen opens decides whether it starts on the local or the
		// world view.
		isLocalMap = guidmap.GetDQActiveMap() == (int)DQMAP.DQMAP_LOCAL;
		isCapturedStart = false;
		interior = DQMAP_INFO.F_INTERIOR_OFF;
		
		// The capture overlay is parented beside App.captureNGUI and stays disabled until a
		// world/local exchange enables it.
		capturedBgNGUI = CapturedBgNGUI.CreateInstance( App.captureNGUI.gameObject.transform.parent.gameObject, "CapturedBg" );
		capturedBgNGUIFade = new CapturedBgNGUIFade();

		playerRot = Vector3.zero;
		localMapSize = Vector3.zero;
		// Starting in OpenFadeOut makes the next OnUpdate begin the opening sequence.
		currentStatus = GUIMapWorldStatus.OpenFadeOut;

	}
	#endregion

	//------------------------------------------
	// 更新
	//------------------------------------------
	#region
	public override GUIMapUpdateRetCmd OnUpdate()
	{
		// Reports None on most frames. It reports a command only on the frames that start or
		// finish the field fades, and End once the closing sequence is done.
		GUIMapUpdateRetCmd ret_cmd = GUIMapUpdateRetCmd.None;
		// Each case does one step and moves to the next state, so the open or close sequence
		// spreads over many frames. AlphaFadeUpdate runs after the switch on every call, whatever
		// the state.
		switch(currentStatus)
		{
		case GUIMapWorldStatus.OpenFadeOut:
			// フィールドマップのフェードアウト開始要求
			mloop.GetMainScene().FadeOut( 8, 0.0f, 0.0f, 0.0f, true );
			// Tells the caller that the opening fade-out has begun; the next states poll FadeCheck
			// until it is finished.
			ret_cmd = GUIMapUpdateRetCmd.OpenFadeOut;
			currentStatus = GUIMapWorldStatus.WaitOpenFadeOut;
			break;

		case GUIMapWorldStatus.WaitOpenFadeOut:
			if( mloop.GetMainScene().FadeCheck() ) {
				currentStatus = GUIMapWorldStatus.PostOpenFadeOut;
			}
			break;

		case GUIMapWorldStatus.PostOpenFadeOut:
			// フェードアウトした時点で実行
			CallOpenFadeOutDelegate();
			// The open callback runs only after the screen is fully dark, before any map window is
			// loaded.
			ret_cmd = GUIMapUpdateRetCmd.PostOpenFadeOut;
			currentStatus = GUIMapWorldStatus.Load;
			break;

		// Starts loading all three windows at once; WaitLoad then moves on only when every one
		// reports IsLoaded.
		case GUIMapWorldStatus.Load:
			windowControl.Load();
			pMapTopWindow.Load();
			pCloseBtn.Load();
			currentStatus = GUIMapWorldStatus.WaitLoad;
			break;
			
		case GUIMapWorldStatus.WaitLoad:
			{
				// AND-combines the three flags, so one unloaded window keeps the machine in
				// WaitLoad on later frames.
				bool isLoaded = true;
				isLoaded &= windowControl.IsLoaded;
				isLoaded &= pMapTopWindow.IsLoaded;
				isLoaded &= pCloseBtn.IsLoaded;
				if( isLoaded == true ) {
					currentStatus = GUIMapWorldStatus.PostLoad;
				}
			}
			break;
			
		case GUIMapWorldStatus.PostLoad:
			currentStatus = GUIMapWorldStatus.Create;
			break;

		case GUIMapWorldStatus.Create:
			windowControl.CreateStart();
			pMapTopWindow.CreateStart();
			pCloseBtn.CreateStart();
			currentStatus = GUIMapWorldStatus.WaitCreate;
			break;
	
		case GUIMapWorldStatus.WaitCreate:
			{	
				// As in WaitLoad, creation is complete only when all three windows report
				// IsCreateWindow; the close button is then moved in.
				bool isWindowCreated = true;
				isWindowCreated &= windowControl.IsCreateWindow;
				isWindowCreated &= pMapTopWindow.IsCreateWindow;
				isWindowCreated &= pCloseBtn.IsCreateWindow;
				if( isWindowCreated == true ) {
					pCloseBtn.MoveWindow( true );
					currentStatus = GUIMapWorldStatus.PostCreate;
				}
			}
			break;

		case GUIMapWorldStatus.PostCreate:
			// Order matters here. InitGameObject finds every object the later calls use. Player
			// position and interior must be known before GetLocalMapInfo and the cursor placement
			// read them. localMapSize and the MapTexPut arrays must be filled before
			// SetMapDrawItem calls SetLocalMapPos.
			InitGameObject();
			SetButtonInvoke();
			GetPlayerInfo( out playerPos, out playerRot );
			// May adjust playerPos in place and reports the indoor state that chooses cursor or
			// star icons.
			guidmap.SetSpecificPlayerPos( ref playerPos, out interior );
			localMapSize = GetLocalMapSize();

			GetLocalMapInfo( MapTexPutPos, MapTexPutIndex );
			SetMapDrawItem();

			// ワールドマップで開く場合は、切り替えボタンと描画物を初期化する
			if( !isLocalMap )
			{
				// Opening on the world view flips the switch label and swaps the two panels once.
				// For the local view, the arrangement left by SetMapDrawItem is kept as is.
				ChangeSwitchButtonDisp();
				ExchangeMapDrawItem();
			}
			currentStatus = GUIMapWorldStatus.OpenFadeIn;
			break;

		case GUIMapWorldStatus.OpenFadeIn:
			// マップが変わるのを確認してからフェードインを開始する
			mloop.GetMainScene().FadeIn( 8 );
			currentStatus = GUIMapWorldStatus.WaitOpenFadeIn;
			break;

		case GUIMapWorldStatus.WaitOpenFadeIn:
			if( mloop.GetMainScene().FadeCheck() ) {
				currentStatus = GUIMapWorldStatus.PostOpenFadeIn;
			}
			break;

		case GUIMapWorldStatus.PostOpenFadeIn:
			// Enters the interactive state matching the starting view. The small map is unzoomed
			// at this point, so the world view starts at UpdateSmallMap.
			currentStatus = isLocalMap ? GUIMapWorldStatus.UpdateLocalMap : GUIMapWorldStatus.UpdateSmallMap;
			break;
		case GUIMapWorldStatus.UpdateLocalMap:
			break;
		case GUIMapWorldStatus.UpdateSmallMap:
			break;
		case GUIMapWorldStatus.UpdateBigMap:
			// Only the zoomed world view follows the slide bar, and it re-reads the bar position
			// every frame.
			SlideMap();
			break;

		// Reached through OnClose; the closing sequence mirrors the opening one with the field
		// fade.
		case GUIMapWorldStatus.CloseFadeOut:
			mloop.GetMainScene().FadeOut( 8, 0.0f, 0.0f, 0.0f, true );
			ret_cmd = GUIMapUpdateRetCmd.CloseFadeOut;
			currentStatus = GUIMapWorldStatus.WaitCloseFadeOut;
			break;

		case GUIMapWorldStatus.WaitCloseFadeOut:
			if( mloop.GetMainScene().FadeCheck() ) {
				currentStatus = GUIMapWorldStatus.PostCloseFadeOut;
			}
			break;

		// With the screen dark, the map UI and capture overlay are torn down before the close
		// callback runs and the field fades back in.
		case GUIMapWorldStatus.PostCloseFadeOut:
			ResetMapDrawItem();
			CallCloseFadeOutDelegate();
			ret_cmd = GUIMapUpdateRetCmd.PostCloseFadeOut;
			currentStatus = GUIMapWorldStatus.CloseFadeIn;
			break;

		case GUIMapWorldStatus.CloseFadeIn:
			mloop.GetMainScene().FadeIn( 8 );
			currentStatus = GUIMapWorldStatus.WaitCloseFadeIn;
			break;

		case GUIMapWorldStatus.WaitCloseFadeIn:
			if( mloop.GetMainScene().FadeCheck() ) {
				currentStatus = GUIMapWorldStatus.PostCloseFadeIn;
			}
			break;

		case GUIMapWorldStatus.PostCloseFadeIn:
			// End is returned exactly once; in state None the switch does nothing on later calls.
			ret_cmd = GUIMapUpdateRetCmd.End;
			currentStatus = GUIMapWorldStatus.None;
			break;
		
		default:
			break;
		}

		// フェード
		AlphaFadeUpdate();

		return ret_cmd;
	}
	#endregion

    /*******************************************************/
    //GameObjectの取得
    //マップで利用するオブジェクトを取得する
    /*******************************************************/
    /// <summary>
    /// ゲームオブジェクトの初期化処理
    /// </summary>
    private void InitGameObject()
    {
        // Fixed hierarchy names: each FindChild(...).gameObject throws if the named child is
        // missing. The map top window is expected under the sibling "GUIMapWindow".
        guiMap = transform.parent.gameObject;
        guiMapWindow = guiMap.transform.FindChild("GUIMapWindow").gameObject;

        mapTop = guiMapWindow.transform.FindChild("Map_Top(Clone)").gameObject;
        plusButton = mapTop.gameObject.transform.FindChild("btn_Plus").gameObject;
        minusButton = mapTop.gameObject.transform.FindChild("btn_Minus").gameObject;

        worldMap = windowControl.gameObject.transform.FindChild("World_Map(Clone)").gameObject;

        bigMap = worldMap.transform.FindChild("big_wmap").gameObject;
        smallMap = worldMap.transform.FindChild("small_wmap").gameObject;
        mapAlphaFadeCapture = worldMap.transform.FindChild("FadeAlpha_pos").gameObject;

        bigMapPanel = bigMap.transform.FindChild("change_panel").gameObject;

        bigMapAll = bigMapPanel.transform.FindChild("map_all").gameObject;
        bigMapIcon = bigMapPanel.transform.FindChild("icon").gameObject;

        smallMapPanel = smallMap.transform.FindChild("change_panel").gameObject;
        smallMapIcon = smallMapPanel.transform.FindChild("icon").gameObject;
		
		// Both containers must hold one child per table row; a missing pointName throws on the
		// .gameObject access.
		GameObject bigIconObj   = bigMapIcon.transform.Find("icon_pos_scale").gameObject;
		GameObject smallIconObj = smallMapIcon.transform.Find("icon_pos_scale").gameObject;
		{
			GameObject obj;
			// マップ店舗、イベント発生表示のためアイコンのゲームオブジェクトを保持しておく
			for(int i=0; i<TandD_MAP_ICON_MAX; ++i)
			{
				// Fills both icon arrays from the table by index, so mBigMapIcon[i],
				// mSmallMapIcon[i] and MapIconNameTBL[i] all describe the same point.
				mBigMapIcon[i] = new MapIcon();
				mBigMapIcon[i].mapNo = MapIconNameTBL[i].mapNo;
				UIDebug.Log("" + MapIconNameTBL[i].pointName);
				obj = bigIconObj.transform.FindChild(MapIconNameTBL[i].pointName).gameObject;
				mBigMapIcon[i].gameObject = obj;
				
				mSmallMapIcon[i] = new MapIcon();	
				mSmallMapIcon[i].mapNo = MapIconNameTBL[i].mapNo;
				obj = smallIconObj.transform.FindChild(MapIconNameTBL[i].pointName).gameObject;
				mSmallMapIcon[i].gameObject = obj;
			}
		}
    }

	/// <summary>
	/// Lays out every drawable item for the current playerPos, then sets up the buttons, background
	/// and capture position. It expects InitGameObject, GetLocalMapSize and GetLocalMapInfo to have
	/// run first.
	/// </summary>
	private void SetMapDrawItem()
	{
		
		// Places the local chunks and the big-map icon layer before the cursors and icons that sit
		// on them.
		SetLocalMapPos();

		// 描画物の描画座標を決める
		SetWorldCursor();
		SetLocalCursor();
		SetShipPosition();
		SetFieldIconPos();

		// Each helper below is called once with 0 and once with 1, covering the small (world) and
		// big (local) icon containers.
		guidmap.SetBlackDogPos();
		SetHikariKouroActivity( 0 );
		SetHikariKouroActivity( 1 );
		SetAnkokuTaijyuPosition( 0 );
		SetAnkokuTaijyuPosition( 1 );

		// The exchange button is always shown; zoom buttons appear only on the world view.
		GameObject switch_button = mapTop.gameObject.transform.FindChild("btn_04blue").gameObject;
		switch_button.SetActive( true );	// 地図切り替えボタン
		plusButton.SetActive( !isLocalMap );	// ＋ボタン
		minusButton.SetActive( !isLocalMap );	// −ボタン

		BackGroundUI.DispStart( true, "NGUI/Texture/BackGround/outside_screen" );
		BackGroundUI.Instance.SetSolidColor( Color.black );

		// Saved so OnExchangeWorldLocal can place the screenshot overlay at the "FadeAlpha_pos"
		// marker.
		mapAlphaFadeCapturePos = mapAlphaFadeCapture.transform.localPosition;

		// Moves the close button to z = -10 while keeping its x and y.
		Vector3 pos = pCloseBtn.transform.localPosition;
		pos.z = -10.0f;
		pCloseBtn.transform.localPosition = pos;
	}

	/// <summary>
	/// Called at PostCloseFadeOut. It restores both zoom buttons, destroys the map windows and the
	/// capture overlay, and ends the background started by SetMapDrawItem.
	/// </summary>
	public void ResetMapDrawItem()
	{
		BackGroundUI.DispEnd();

		(plusButton).SetActive( true );
		(minusButton).SetActive( true );

		guiMap.GetComponent<GUIMap>().DestroyMapTopWindow();
		windowControl.DestroyImmediateWindow();

		// The overlay is disabled first if a cross-fade left it enabled, then destroyed; the field
		// keeps pointing at the destroyed instance.
		if( capturedBgNGUI.IsEnabled() ) {
			capturedBgNGUI.Disable();
		}
		CapturedBgNGUI.DestroyInstance( capturedBgNGUI );
	}

    /// <summary>
    /// 閉じるボタンを表示するか
    /// </summary>
    /// <returns>表示：true 非表示：false</returns>
    #region
    public override bool IsThereCloseButton() 
    {
        // The close button is offered only while one of the three interactive states is active,
        // not during fades, loading or closing.
        bool isThere = false;

        //終了ボタンが押されていないか
        if (currentStatus == GUIMapWorldStatus.UpdateLocalMap ||
            currentStatus == GUIMapWorldStatus.UpdateSmallMap ||
            currentStatus == GUIMapWorldStatus.UpdateBigMap)
        {
            isThere = true;
        }

        return isThere;
    }
    #endregion

    // 閉じる
    public override void OnClose()
    {
        // Stops the icon color tweens before the closing fade begins.
        StopTweenColor();
        currentStatus = GUIMapWorldStatus.CloseFadeOut;
    }

    /// <summary>
    /// TweenColorの停止処理
    /// </summary>
    public void StopTweenColor()
    {
        //==================================
        //マップ上のアイコン達のTweenColorを止める

        TweenColor[] mapSmallIconTween = smallMapIcon.GetComponentsInChildren<TweenColor>();

        // GetComponentsInChildren without includeInactive returns only components on active
        // objects, so tweens under a hidden icon container are not found here.
        foreach (TweenColor scripts in mapSmallIconTween)
        {
            scripts.enabled = false;
        }

        mapSmallIconTween = bigMapIcon.GetComponentsInChildren<TweenColor>();

        foreach (TweenColor scripts in mapSmallIconTween)
        {
            scripts.enabled = false;
        }
        //==================================
    }


    //------------------------------------------
    // アイコンの表示切替を行う
    //------------------------------------------
    #region
    public override void OnSwitchIconVisible()
    {

		// Each container is flipped from its own activeInHierarchy, so both stay in step only if
		// they start with the same visibility.
		smallMapIcon.SetActive(!smallMapIcon.activeInHierarchy);
        bigMapIcon.SetActive(!bigMapIcon.activeInHierarchy);

        GameObject butoonIconBtn = mapTop.transform.FindChild("btn_02").gameObject;
        GameObject labelObject = butoonIconBtn.transform.FindChild("Label").gameObject;
        UILabel label = labelObject.GetComponent<UILabel>();

        int buttonMessageIDOff = 61100;
        int buttonMessageIDOn  = 61101;

        string buttonTextOff = MessageManager.GetCommonMsgBody(buttonMessageIDOff, true);
        string buttonTextOn  = MessageManager.GetCommonMsgBody(buttonMessageIDOn, true);

        // The label alternates by comparing its current text with the two message bodies. Any text
        // other than the "off" body, including an unmatched one, is replaced by the "off" text.
        if (label.text == buttonTextOff)
        {
            label.messageId = buttonMessageIDOn;
            label.text = buttonTextOn;
        }
        else
        {
            label.messageId = buttonMessageIDOff;
            label.text = buttonTextOff;
        }

    }
    #endregion

    // マップ拡大縮小
    #region
	public void OnPlus()
	{
		// Zoom-in is ignored when already zoomed; OnMinus does the same for zoom-out from the
		// unzoomed state.
		if( currentStatus == GUIMapWorldStatus.UpdateBigMap ) {
			return;
		}
        OnPlusMinus();
	}

	public void OnMinus()
	{
		if( currentStatus == GUIMapWorldStatus.UpdateSmallMap ) {
			return;
		}
        OnPlusMinus();
	}

    // 地図拡大ボタンが押された際に呼ばれる
    public override void OnPlusMinus()
    {
        // ScaleMap and SetSlideBar read currentStatus to choose a direction, so they must run
        // before the status toggle. From UpdateLocalMap neither plays and the toggle changes
        // nothing.
        ScaleMap();
        SetSlideBar();

        //拡大・縮小切り替え
        ToggleCurrentStatus( GUIMapWorldStatus.UpdateSmallMap, GUIMapWorldStatus.UpdateBigMap );
    }
	#endregion

    // アルファフェード処理画像を作成する
    /*******************************************************/
    //地図状態切り替え
    /*******************************************************/
    public void OnExchangeWorldLocal()
    {
        // Starts the world/local cross-fade. The current 2D camera view is captured and shown over
        // the map, the capture's layer is added to that camera's culling mask, and input is locked
        // until AlphaFadeUpdate releases it.
        Camera camera = NGUICamera2DControl.GetCamera();
        capturedBgNGUI.Enable( camera, true );
        capturedBgNGUI.RenderCamera = camera;

        camera.cullingMask |= capturedBgNGUI.LayerBit;

        capturedBgNGUI.SetLocalPosition( mapAlphaFadeCapturePos );

        // Fade values 1, 0 and 0.5f go to the fade controller; AlphaFadeUpdate advances it every
        // frame.
        capturedBgNGUIFade.Start( capturedBgNGUI, 1, 0, 0.5f );
        UICamera.LockInput( gameObject.name );

        isCapturedStart = true;
        // isLocalMap flips now, but the panels are swapped later, inside AlphaFadeUpdate, while
        // the capture covers the screen.
        isLocalMap = !isLocalMap;

        ChangeSwitchButtonDisp();

        // UpdateSmallMap and UpdateLocalMap swap. A call while zoomed in (UpdateBigMap) leaves the
        // status unchanged.
        ToggleCurrentStatus( GUIMapWorldStatus.UpdateSmallMap, GUIMapWorldStatus.UpdateLocalMap );
    }

    public void ChangeSwitchButtonDisp()
    {
        // Same two-text toggle as OnSwitchIconVisible, on the exchange button's blue label.
        GameObject labelObject = mapTop.transform.FindChild("btn_04blue").gameObject;
        GameObject buttonLabel = labelObject.transform.FindChild("Label_blue").gameObject;
        UILabel label = buttonLabel.GetComponent<UILabel>();
        
        int buttonMessageIDOff = 61102;
        int buttonMessageIDOn  = 61103;
        
        string buttonTextOff = MessageManager.GetCommonMsgBody(buttonMessageIDOff, true);
        string buttonTextOn  = MessageManager.GetCommonMsgBody(buttonMessageIDOn, true);
        
        if (label.text == buttonTextOff)
        {
            label.messageId = buttonMessageIDOn;
            label.text = buttonTextOn;
        }
        else
        {
            label.messageId = buttonMessageIDOff;
            label.text = buttonTextOff;
        }
    }
    /*******************************************************/

    /*******************************************************/
    //アルファフェード更新
    /*******************************************************/
    public void AlphaFadeUpdate()
    {
        // Null only before OnInit has run.
        if( capturedBgNGUI == null ) {
            return;
        }

        // Called from OnUpdate every frame; it does nothing visible unless an exchange fade has
        // been started.
        capturedBgNGUIFade.Update();

        if( capturedBgNGUIFade.IsFading() ) {

            // During a fade, the panels are swapped once, at the first frame the capture is
            // enabled but its component is off; isCapturedStart stops a second swap.
            if( capturedBgNGUI.IsEnabled() && capturedBgNGUI.enabled == false && isCapturedStart == true ) {

	        	ExchangeMapDrawItem();
                isCapturedStart = false;
            }
        }
        else if( capturedBgNGUI.IsEnabled() ) {

            // Once the fade has finished, input is unlocked, the render camera goes back to the
            // capture object's camera, and the layer bit added in OnExchangeWorldLocal is cleared.
            // The overlay is then disabled, so this branch runs once.
            UICamera.UnlockInput( gameObject.name );
            Camera cap_camera= capturedBgNGUI.capturedTexObj.GetComponent<Camera>();
            capturedBgNGUI.RenderCamera = cap_camera;
            Camera current_camera = NGUICamera2DControl.GetCamera();
            current_camera.cullingMask &= ~capturedBgNGUI.LayerBit;
            capturedBgNGUI.Disable();
        }
    }

    /*******************************************************/
    //描画するマップの差し替え
    /*******************************************************/
    public void ExchangeMapDrawItem()
    {
		// Swaps only the z values of the two panels and keeps their x and y; a second call
		// restores the first arrangement.
		Vector3 bigMapPos = Vector3.zero;
		bigMapPos = bigMapPanel.transform.localPosition;
		bigMapPos.z = smallMapPanel.transform.localPosition.z;
		
		Vector3 smallMapPos = Vector3.zero;
		smallMapPos = smallMapPanel.transform.localPosition;
		smallMapPos.z = bigMapPanel.transform.localPosition.z;

		// Zoom buttons and slide bar follow isLocalMap, which must already hold the new view when
		// this runs.
		bigMapPanel.transform.localPosition = bigMapPos;
		smallMapPanel.transform.localPosition = smallMapPos;

        // ＋−ボタン
        (plusButton).SetActive(!isLocalMap);
        (minusButton).SetActive(!isLocalMap);

        GameObject slideBar = mapTop.transform.FindChild("slide_bar").gameObject;
        slideBar.SetActive(!isLocalMap);
    }

    /*******************************************************/
    //プレイヤ情報の取得
    //プレイヤ情報を取得して、その情報を返す
    /*******************************************************/
    private void GetPlayerInfo( out Vector3 pos, out Vector3 rot )
    {
        // The assert reports a missing controlled character; the position and rotation are read
        // from it right after.
        CCharacter2 player = mloop.GetMainScene().GetControlChara();
        Debug.AssertMsg( player != null, "player not exist!" );

        pos = player.GetPosition();
        rot = player.GetRotation();
    }

    /*******************************************************/
    //ローカルマップのサイズを取得
    //ローカルマップサイズを取得する。
    /*******************************************************/
    private Vector3 GetLocalMapSize()
    {
        // Chunk "a00" is taken as the size of every chunk; for example a localScale of 512 × 512
        // gives 768 × 768.
        GameObject mapPartsChunk = bigMapAll.transform.FindChild("Sprite (a00)").gameObject;
        Vector3 size = Vector3.zero;
        size.x = mapPartsChunk.transform.localScale.x * localMapScale; //NGUI補正
        size.y = mapPartsChunk.transform.localScale.y * localMapScale; //NGUI補正
        return size;
    }

    /*******************************************************/
    //ボタンの登録処理
    //ボタンが押された時に実行する関数を登録する
    /*******************************************************/
    //NGUIに対応する為の関数
    private void SetButtonInvoke()
    {
        // Buttons call these methods by name through UIButtonInvoke, so renaming any of them
        // breaks the binding with no compile error.
        SetButtonInvoke(mapTop, "btn_02", this, "OnSwitchIconVisible");
        SetButtonInvoke(mapTop, "btn_Plus", this, "OnPlus");
        SetButtonInvoke(mapTop, "btn_Minus", this, "OnMinus");
        SetButtonInvoke(mapTop, "btn_04blue", this, "OnExchangeWorldLocal");
    }

    /// <summary>
    /// Points the named child's UIButtonInvoke at instance and funcName.
    /// </summary>
    private void SetButtonInvoke(GameObject obj, string buttonName, MonoBehaviour instance, string funcName)
    {
        GameObject goButton = obj.transform.FindChild(buttonName).gameObject;
        UIButtonInvoke buttonScript = goButton.GetComponent<UIButtonInvoke>();

        buttonScript.scriptWithMethodToInvoke = instance;
        buttonScript.methodToInvoke = funcName;
    }

    // マップを拡大
    #region
    private void ScaleMap()
    {
        // Input is blocked while the scale tween plays.
        TweenScale smallMapScale = smallMap.GetComponent<TweenScale>();

        // 再生中のキャンセルを有効に設定
        smallMapScale.blockInputOnPlay = TweenScale.BlockInputOnPlay.All;

		// Zooming in stores the unzoomed position and plays forward; zooming out plays in reverse.
		// Either way the saved position is restored, cancelling any slide.
		if( currentStatus == GUIMapWorldStatus.UpdateSmallMap ) {
			mapPosDefault = smallMap.transform.localPosition;
            smallMapScale.Play(true);
		}
		else if( currentStatus == GUIMapWorldStatus.UpdateBigMap ) {
            smallMapScale.Play(false);
		}

		smallMap.transform.localPosition = mapPosDefault;
    }

    /*******************************************************/
    //マップスライドバーを切り替える
    //マップを拡大縮小に応じてスライドバーの表示
    //非表示を切り替える（拡大されている時のみ表示）
    /*******************************************************/
    private void SetSlideBar()
    {
        // The slide bar is reset and shown when zooming in, and hidden by a reverse tween when
        // zooming out, again based on the status before the toggle.
        GameObject slideBar = mapTop.transform.FindChild("slide_bar").gameObject;
        TweenPosition slideBarPos = slideBar.GetComponent<TweenPosition>();
        if (currentStatus == GUIMapWorldStatus.UpdateSmallMap)
        {
            slideBar.GetComponent<GUIScaleMapSlider>().InitSlidePos();
            slideBarPos.Play(true);
        }
        else if (currentStatus == GUIMapWorldStatus.UpdateBigMap)
        {
            slideBarPos.Play(false);
        }
    }

    /*******************************************************/
    //マップスライド
    //拡大状態でスライド移動できるようにする
    /*******************************************************/
    private void SlideMap()
    {
        // x = -slidePos × scaleX × 1.1, with y and z unchanged. For example slide position 100 at
        // scale 2 puts the map at x = -220.
        GameObject slideBar = mapTop.transform.FindChild("slide_bar").gameObject;
        GUIScaleMapSlider slidepos = slideBar.GetComponent<GUIScaleMapSlider>();
        Vector3 mapPos = smallMap.transform.localPosition;
        float size = smallMap.transform.localScale.x;
        float pos = slidepos.GetSlidePos();

        smallMap.transform.localPosition = new Vector3(-pos * size * MAP_SLIDE_CORRECT, mapPos.y, mapPos.z);
    }
    #endregion

    /*******************************************************/
    //ローカルマップの情報を取得
    //ローカルマップに描画するための情報を取得する
    /*******************************************************/
    private void GetLocalMapInfo(int[] wmapputpos, int[] wmapputindex)
    {

        // ローカルマップ描画座標
        Vector3 playerPosOrigin = Vector3.zero;
        
        // Shifts the player into a grid whose origin is 0. For example x = 0 becomes 0 + 56000 +
        // 2000 = 58000, and z = 0 becomes 40000 + 2000 = 42000.
        playerPosOrigin.x = playerPos.x;
        playerPosOrigin.z = playerPos.z;
        playerPosOrigin.x -= -56000;
        playerPosOrigin.z -= -40000;
        playerPosOrigin.x += 2000;
        playerPosOrigin.z += 2000;

        float left_offset = 16000f;
        float top_offset  = 16000;

        // Chunk index = origin / 16000, truncated. 58000 gives column 3 and 42000 gives row 2.
        wmapputindex[0] = (int)(playerPosOrigin.x / left_offset);
        wmapputindex[1] = (int)(playerPosOrigin.z / top_offset);

        // A cast truncates toward zero, so -8000 / 16000 = -0.5 becomes 0; subtracting 1 gives -1.
        if (playerPosOrigin.x < 0)
        {
            wmapputindex[0] -= 1;
        }

        if (playerPosOrigin.z < 0)
        {
            wmapputindex[1] -= 1;
        }

        float[] wposx = new float[3];

        // Chunk corner in field units, in texture units: 3 × 16000 = 48000 → 1536 and 2 × 16000 =
        // 32000 → 896. wposx[2] holds the row value; wposx[1] is not used.
        wposx[0] = left_offset * wmapputindex[0];
        wposx[2] = top_offset * wmapputindex[1];
        // ワールドマップ補正
        wmapputpos[0] = (int)(wposx[0] * MAP_RATE_X);
        wmapputpos[1] = (int)(wposx[2] * MAP_RATE_Z);

        int[] playerpos_tex = new int[2];
        // Player in texture units: 58000 × 0.032 = 1856 and 42000 × 0.028 = 1176.
        playerpos_tex[0] = (int)(playerPosOrigin.x * MAP_RATE_X);
        playerpos_tex[1] = (int)(playerPosOrigin.z * MAP_RATE_Z);
        // プレイヤ座標補正
        wmapputpos[0] -= playerpos_tex[0];
        // Corner minus player: 1536 - 1856 = -320 and 896 - 1176 = -280, the chunk's offset from
        // the player.
        wmapputpos[1] -= playerpos_tex[1];

        // The negated player texture position (-1856, -1176) becomes the offset for the icon
        // layer.
        calc_offset.x = -playerpos_tex[0];
        calc_offset.y = -playerpos_tex[1];

        // Scale by 1.5 and flip the vertical sign: (-320, -280) becomes (-480, 420), and
        // calc_offset becomes (-2784, 1764).
        wmapputpos[0] = (int)(wmapputpos[0] * localMapScale);
        wmapputpos[1] = (int)(wmapputpos[1] * (-localMapScale));

        calc_offset.x = (int)(calc_offset.x * localMapScale);
        calc_offset.y = (int)(calc_offset.y * (-localMapScale));
    }

    //------------------------------------------
    // マップ管理
    //------------------------------------------
    #region
    private void SetLocalMapPos()
    {
        // Visits the 3 × 3 chunks around MapTexPutIndex; y steps through rows and x through
        // columns.
        for (int y = -AROUND_MAP_NUM; y <= AROUND_MAP_NUM; ++y)
        {
            for (int x = -AROUND_MAP_NUM; x <= AROUND_MAP_NUM; ++x)
            {
                int xIndex = MapTexPutIndex[0] + x;
                int yIndex = MapTexPutIndex[1] + y;
                GameObject mapPartsChunk;

                // マップ入れ替え
                if (xIndex >= 0 && xIndex < MAP_INDEX_NUM && yIndex >= 0 && yIndex < MAP_CODE_NUM)
                {
                    // Column and row become a sprite name; for example row 2, column 3 gives
                    // "Sprite (c03)".
                    int numX = xIndex;
                    char codeY = (char)(yIndex + MAP_CODE_MIN);
                    string mapChunkCode = string.Format("Sprite ({0}{1:D2})", codeY, numX);
                    mapPartsChunk = bigMapAll.transform.FindChild(mapChunkCode).gameObject;
                }
                else
                {
                    // 海
                    string mapChunkCode = "Sprite (sea)";
                    // Indices outside the 7 × 6 grid get a fresh clone of the sea sprite added to
                    // bigMapAll on each call, instead of a named chunk.
                    mapPartsChunk = bigMapAll.transform.FindChild(mapChunkCode).gameObject;
                    mapPartsChunk = NGUITools.AddChild(bigMapAll, mapPartsChunk, true);
                }

                // Positions are offsets from MapTexPutPos in whole chunks, with y negated so a
                // higher row index lands lower. Worked example: x = 1, size 768, base -480 gives
                // -480 + 768 = 288.
                Vector3 newPos = Vector3.zero;
                // X座標計算
                newPos.x = localMapSize.x * x + MapTexPutPos[0];
                // Y座標計算
                newPos.y = localMapSize.y * -y + MapTexPutPos[1];

                // Z座標
                newPos.z = mapPartsChunk.transform.position.z;
                // Sets world position, keeping the chunk's own world z, then the chunk scale from
                // localMapSize.
                mapPartsChunk.transform.position = newPos;
                mapPartsChunk.transform.localScale = new Vector3(localMapSize.x, localMapSize.y, 1f);
            }
        }

		// Moves the icon layer by calc_offset and scales it by 1.5, so icons share the chunks'
		// offset and zoom.
		bigMapIcon.transform.position = new Vector3(calc_offset.x, calc_offset.y, bigMapIcon.transform.position.z);
		bigMapIcon.transform.localScale = new Vector3(localMapScale, localMapScale, 1f);
    }

    /// <summary>
    /// Returns each of the 42 named chunks and the big-map cursor to local (0, 0), keeping z; sea
    /// clones are not touched.
    /// </summary>
    private void ResetLocalMapPos()
    {
		GameObject cursor = bigMapIcon.transform.FindChild("icon_cursor").gameObject;

        // 描画するマップチップの座標を全部同じにする
        for (int xIndex = 0; xIndex < MAP_INDEX_NUM; ++xIndex)
        {
            for (int yIndex = 0; yIndex < MAP_CODE_NUM; ++yIndex)
            {
                int numX = xIndex;
                char codeY = (char)(yIndex + MAP_CODE_MIN);
                string mapChunkCode = string.Format("Sprite ({0}{1:D2})", codeY, numX);
				GameObject mapPartsChunk =  bigMapAll.transform.FindChild(mapChunkCode).gameObject;
                mapPartsChunk.transform.localPosition = new Vector3(0, 0, mapPartsChunk.transform.localPosition.z);
            }
        }
		cursor.transform.localPosition= new Vector3(0,0,cursor.transform.localPosition.z);
    }
    #endregion

    //_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/
    // マップ切り替えに関わる 

    //------------------------------------------
    // 現在のステータスの切り替え
    //------------------------------------------
    #region
    private void ToggleCurrentStatus(GUIMapWorldStatus toggle_a, GUIMapWorldStatus toggle_b)
    {
        // Swaps between the two given states; any other current state is left unchanged.
        if (currentStatus == toggle_a)
        {
            currentStatus = toggle_b;
        }
        else if (currentStatus == toggle_b)
        {
            currentStatus = toggle_a;
        }
    }
    #endregion

    //------------------------------------------
    // 地域マップ上のプレイヤー情報の差し替え
    //------------------------------------------
    public void SetWorldCursor()
    {
		// interior comes from guidmap.SetSpecificPlayerPos: the rotating cursor is shown only when
		// it equals F_INTERIOR_OFF, otherwise a star icon is used.
		bool worldView = interior == DQMAP_INFO.F_INTERIOR_OFF;
        string iconName = worldView ? "icon_cursor" : "icon_star";	// 表示するアイコンを判別する
		GameObject cursor = smallMapIcon.transform.FindChild(iconName).gameObject;

		Vector3 cursorPos = Vector3.zero;
		// Converted, then scaled, with y negated. Player at (0, 0) gives x = -4 × 1.25 = -5 and y
		// = 18 × 1.1383928 ≈ 20.49.
		cursorPos.x = CONV_FLDtoGUIDMAP_X( playerPos.x );
		cursorPos.x *= WORLD_MAP_RATE_X;
		cursorPos.y = -CONV_FLDtoGUIDMAP_Y( playerPos.z );
		cursorPos.y *= WORLD_MAP_RATE_Y;
		// Keeps the icon's world z; this icon is placed by world position, not local.
		cursorPos.z = cursor.transform.position.z;

		// はみ出し補正
		if(guidmap.GetDQMapMode == DQMAP.DQMAP_WORLD ||
		   guidmap.GetDQMapMode == DQMAP.DQMAP_FIELD_TAKA )
		{
			// Clamping applies only in the DQMAP_WORLD and DQMAP_FIELD_TAKA modes. x stays in
			// [-295, 282.5] and y in about [-232.23, 232.23], so x = 56000 (converted 240 × 1.25 =
			// 300) becomes 282.5.
			float half_width  = 320.0f;
			float half_height = 255.0f;
			float amarin      = 37.5f;

			float left  = -half_width + 25.0f;
			float right = half_width - amarin;
			float top   = half_height - 22.767857f;
			float bottom= -half_height + 22.767857f;

			if (cursorPos.x < left) {		cursorPos.x = left;		}
			if (cursorPos.x > right) {	cursorPos.x = right;	}
			if (cursorPos.y > top) {		cursorPos.y = top;		}
			if (cursorPos.y < bottom) {	cursorPos.y = bottom;	}
		}
		// The y offset is added after clamping, so the final y ranges up to about 270.23.
		cursorPos.y += WORLD_MAP_OFFSET_Y;

		cursor.transform.position = cursorPos;

		// playerRot.y is treated as radians: 0 gives -180 degrees of z rotation, and π/2 gives
		// -90.
		if( worldView ) {
			// ワールドマップのプレイヤーアイコン方向
			float rot_z = playerRot.y * Mathf.Rad2Deg - HALF_DEGREE;
			cursor.transform.localRotation = Quaternion.Euler(0f,0f,rot_z);
		}
    }

    //------------------------------------------
    // ローカルマップ上のプレイヤー情報の差し替え
    //------------------------------------------
    #region
    public void SetLocalCursor()
    {
		bool worldView = interior == DQMAP_INFO.F_INTERIOR_OFF;
        string iconName = worldView ? "icon_cursor" : "icon_star";	// 表示するアイコンを判別する
		GameObject cursor = bigMapIcon.transform.FindChild(iconName).gameObject;
		// The local map is laid out around the player, so its cursor goes to world x = 0, y = 0
		// with z kept; rotation follows the same rule as the world cursor.
		cursor.transform.position = new Vector3(0, 0, cursor.transform.position.z);

		if( worldView ) {
			// ローカルマップのプレイヤーアイコン方向
			float rot_z = playerRot.y * Mathf.Rad2Deg - HALF_DEGREE;
			cursor.transform.localRotation = Quaternion.Euler(0f,0f,rot_z);
		}
    }
	#endregion

    /// <summary>
    /// For each saved world point, every big and small icon with the same map number shows or hides
    /// all its UISprites by the point's visit flag. Icons matching no saved point keep their state.
    /// </summary>
    private void SetFieldIconPos()
    {
        WORLDPOS_INFO_CONV[] fieldIconPosTbl = guidmap.GetSaveWorldPoint();
        bool enable = false;

        for (int i = 0; i < guidmap.GetSaveWorldPointNum; i++)
        {
            // マップのアイコンチェック
			enable = dq_main.SaveData.GetVisitMap( fieldIconPosTbl[i].map_no );
			// The scan does not stop at a match, so any icon sharing the point's map number is
			// updated.
			for(int j=0; j<TandD_MAP_ICON_MAX; ++j)
			{
				if(mBigMapIcon[j] != null && mBigMapIcon[j].mapNo == fieldIconPosTbl[i].map_no)
				{
					UISprite[] sprites = mBigMapIcon[j].gameObject.GetComponentsInChildren<UISprite>();
					SetEnableUISprite(sprites, enable);
				}
				if(mSmallMapIcon[j] != null && mSmallMapIcon[j].mapNo == fieldIconPosTbl[i].map_no)
				{
					UISprite[] sprites = mSmallMapIcon[j].gameObject.GetComponentsInChildren<UISprite>();
					SetEnableUISprite(sprites, enable);
				}	
			}
        }
    }

	/// <summary>
	/// Null array is ignored; an empty one changes nothing.
	/// </summary>
	private void SetEnableUISprite(UISprite[] sprits, bool enable)
	{
		if(sprits == null) return;
		for(int i=0; i<sprits.Length; ++i)
		{
			sprits[i].enabled = enable;	
		}
	}

	//------------------------------------------
	// 暗黒大塔の設定処理を行う
	// <param name='type'> マップタイプ[0:ワールドマップ, 1:ローカルマップ] </param>
	//------------------------------------------
	#region
	public void SetAnkokuTaijyuPosition(int type)
	{
		// type must equal World or Local, which pick the small or big container; the icon is shown
		// only while guidmap.IsAnkokuTaijyu holds.
		GameObject ankokuTaijyu = null;

		if(type == (int)DQMAP_INFO.MapType.World) {		// ワールドマップ
			ankokuTaijyu = smallMapIcon.transform.FindChild("icon_ankokutaizyuS").gameObject;
		} else if(type == (int)DQMAP_INFO.MapType.Local) {	// ローカルマップ
			ankokuTaijyu = bigMapIcon.transform.FindChild("icon_ankokutaizyuB").gameObject;
		}
		bool active = guidmap.IsAnkokuTaijyu();
		ankokuTaijyu.SetActive(active);

		if(active) {
			Vector3 posOnWorld = Vector3.zero;
			Vector3 posOnLocal = Vector3.zero;
			guidmap.GetAnkokuTaijyuPos(ref posOnWorld, ref posOnLocal);

			// World position uses the cursor's scale, y flip and 38 offset, without clamping; the
			// local position only flips y.
			posOnWorld.x *= WORLD_MAP_RATE_X;
			posOnWorld.y *= -WORLD_MAP_RATE_Y;
			posOnWorld.y += WORLD_MAP_OFFSET_Y;

			posOnLocal.y *= -1f;

			Vector3 conv = Vector3.zero;
			// Only the chosen map's position is applied, as a local position that keeps the icon's
			// own z.
			conv = (type == (int)DQMAP_INFO.MapType.World) ? posOnWorld : posOnLocal;
			conv.z = ankokuTaijyu.transform.localPosition.z;
			ankokuTaijyu.transform.localPosition = conv;
		}
	}
	#endregion

	//------------------------------------------
	// 光の勇者の行動オブジェクトの設定処理を行う
	// <param name='type'> マップタイプ[0:ワールドマップ, 1:ローカルマップ] </param>
	//------------------------------------------
	#region
	public void SetHikariKouroActivity(int type)
	{
		// Chooses the icon by type like SetAnkokuTaijyuPosition, and restarts its position tween
		// only when guidmap.IsHikariKouro reports it active.
		GameObject hikariKouro = null;

		if(type == (int)DQMAP_INFO.MapType.World) {		// ワールドマップ
			hikariKouro = smallMapIcon.transform.FindChild("icon_lightRouteS").gameObject;
		} else if(type == (int)DQMAP_INFO.MapType.Local) {	// ローカルマップ
			hikariKouro = bigMapIcon.transform.FindChild("icon_lightRouteB").gameObject;
		}
		bool active = guidmap.IsHikariKouro();
		hikariKouro.SetActive(active);

		if(active) {
			TweenPosition pos = hikariKouro.GetComponent<TweenPosition>();
			pos.PlayImmediate(active);
		}
	}
	#endregion

	/// <summary>
	/// Runs only when the FIELD flag is set; otherwise both ship icons keep whatever state they
	/// already have.
	/// </summary>
	public void SetShipPosition()
	{
		if( field_sub.CheckFieldFlag( (int)field_sub.FLAG_POS.FIELD ) ) {

			Vector3 posOnWorld = Vector3.zero;
			Vector3 posOnLocal = Vector3.zero;
			guidmap.GetShipPos(ref posOnWorld, ref posOnLocal);

			// Same conversion as the tower icon: world x × 1.25, y × -1.1383928 + 38; local y
			// negated.
			posOnWorld.x *= WORLD_MAP_RATE_X;
			posOnWorld.y *= -WORLD_MAP_RATE_Y;
			posOnWorld.y += WORLD_MAP_OFFSET_Y;

			posOnLocal.y *= -1f;

			GameObject ship = null;
			Vector3 conv = Vector3.zero;
			// Starts visible and ANDs in each hiding condition, so either icon is shown only if
			// all three checks pass.
			bool active = true;
			int	now_map_no = dq_mapjump.GetNowMapNo();
			active &= !ship_ctrl2.IsShipCtrl_2();							// ２人乗り船に乗船している時は表示停止
			active &= !dq_mapinfo.IsCheckFieldShip( now_map_no );			// 空・海マップでは表示しない
			active &= !dq_mapinfo.IsYamiWorld( now_map_no );			// 闇のせかいでは表示しない

			// The small icon is placed by world position and the big icon by local position; each
			// keeps its own z.
			ship = smallMapIcon.transform.FindChild("icon_ShipSmall").gameObject;
			ship.SetActive(active);
			if( active ) {
				conv = posOnWorld;
				conv.z = ship.transform.position.z;
				ship.transform.position = conv;
			}

			ship = bigMapIcon.transform.FindChild("icon_ShipBig").gameObject;
			ship.SetActive(active);
			if( active ) {
				conv = posOnLocal;
				conv.z = ship.transform.localPosition.z;
				ship.transform.localPosition = conv;
			}
		}
	}

    //_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/
    //! フェード終了コールバック
    //_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/
    public void SetOpenFadeOutDelegate( FadeFuncion ffunc )
    {
        // Must be set before OnUpdate reaches PostOpenFadeOut to take effect; a later set waits
        // for no further call.
        openFadeOut = ffunc;
    }
    public void SetCloseFadeOutDelegate( FadeFuncion ffunc )
    {
        closeFadeOut = ffunc;
    }
    /// <summary>
    /// Runs the stored callback once and clears it, so a second call in the same session does
    /// nothing.
    /// </summary>
    public void CallOpenFadeOutDelegate()
    {
        if( openFadeOut != null ) {
			openFadeOut();
           	openFadeOut = null;
        }
    }
    /// <summary>
    /// Same one-shot pattern for the closing fade, run from PostCloseFadeOut after the map UI is
    /// torn down.
    /// </summary>
    public void CallCloseFadeOutDelegate()
    {
        if( closeFadeOut != null ) {
			closeFadeOut();
           	closeFadeOut = null;
        }
    }
	//_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/
} // end class GUIMapWorld
