/*
 * Boots the game and drives its main loop from one component that persists across scenes. Awake
 * keeps only one live instance, builds the static managers and system prefabs, and sets the frame
 * cap. The Start coroutine then sets up caching, runs Init to start the main-loop enumerator, and
 * waits for the shared shader bundles. Each frame, Update handles delta timing, garbage collection
 * and asset work, one step of the main loop, the sound message loops, and any level change queued
 * by LoadLevel. GUI scenes load additively and are tracked through guiScene and GUIRoot.
 */
using System.Collections;
using UnityEngine;

[AddComponentMenu("")]
public class App : MonoBehaviour
{
	/// <summary>
	/// Must be set in the inspector; Awake asserts it is not None and passes it to
	/// mloop.BootLoopNo.
	/// </summary>
	public DQLOOP bootLoop=DQLOOP.None;
	// PROPERTIES ----------------------------------------------------
	public static GarbageCollectManager gcManager { get; private set; }
	public static AssetManager assetManager { get; private set; }
	public static AssetBundleSettingAnalyzer assetAnalyzer { get; private set; }
	public static AppCameraManager cameraManager { get; set; }
	public static EventScript mainEvent { get; set; }
	public static CapturedBgNGUI captureNGUI { get; set; }
	public static CharacterAttribute charaAttr { get; set; }
	public static GameObject soundPlace { get; private set; }
	public static UnityMain unityMain { get; private set; }
	public static TpaBuilder tpaBuilder{ get; private set; }
	public static AppLateEvent appLateEvent{ get; private set; }

	/// <summary>
	/// Returns false while the additive GUI scene has no registered root or IsAlready reports it is
	/// not ready, so callers can poll it after LoadGUIScene.
	/// </summary>
	public static bool isLoadedGUI
	{
		get
		{
			Debug.Assert(instance.guiScene != GUIScene.None);
			if (GUIRoot==null) return false;
			if (GUIRoot.IsAlready()==false) return false;
			return true;
		}
	}

	public static INGUIRoot GUIRoot { get; set; }
	// PUBLIC METHODS ------------------------------------------------
	private const long UNITYCACHE_LIMIT_SIZE = 1024L*1024L*1024L;
	/// <summary>
	/// Counts every App that ran Awake, including duplicates that destroy themselves at once, so
	/// OnDestroy clears instance only when the last one is gone.
	/// </summary>
	private static int instanceCount;
	public GameObject appSystemData;
	public GameObject[] testPrefabs;
	public enum GUIScene
	{
		None,
		Field,
		Battle,
		Slot,
		Bingo,
		Roulette,
		Title,
	}
	private GUIScene guiScene;
	static private bool isLoadResidentUIEnd=false;
	/// <summary>
	/// A request for the scene that is already current does nothing.
	/// </summary>
	static public void LoadGUIScene(GUIScene guiScene)
	{
		if (instance.guiScene != guiScene)
		{
			// DestroyGUI resets guiScene to None, so the new value has to be stored after this
			// call.
			DestroyGUI();
			instance.guiScene = guiScene;
			// Entering Battle removes every input lock, calling UnlockInput until the count it
			// returns reaches zero.
			if (guiScene == GUIScene.Battle && UICamera.GetLockCount() > 0)
			{
				while (UICamera.UnlockInput("App:LoadGUIScene") > 0){};
			}
			string sceneName = string.Empty;
			switch (guiScene)
			{
			case GUIScene.Field:		sceneName = "FieldNGUI";		break;
			case GUIScene.Battle:		sceneName = "BattleNGUI_V2";		break;
			case GUIScene.Slot:			sceneName = "Slot";				break;
			case GUIScene.Roulette:		sceneName = "Roulette";			break;
			case GUIScene.Bingo:		sceneName = "Bingo";			break;
			case GUIScene.Title:		sceneName = "TitleNGUI";		break;
			}
			// None has no scene name, so requesting it only clears the current GUI.
			if(!string.IsNullOrEmpty(sceneName)){
				Application.LoadLevelAdditive(sceneName);
			}
		}
	}
	/// <summary>
	/// The static flag makes this run once per process; later calls finish at once. The System
	/// group is pushed around the load, and the coroutine yields one frame per step of
	/// NGUIResidentResource.Load.
	/// </summary>
	public static IEnumerator LoadResidentUI()
	{
		if(isLoadResidentUIEnd==false){
			App.assetManager.PushGroup(AssetManager.Group.System);
			IEnumerator enumerator = NGUIResidentResource.Load();
			while(enumerator.MoveNext())yield return null;
			UIDebug.Log("NGUIResidentResource.Load complete");
			App.assetManager.PopGroup();
			captureNGUI	= CapturedBgNGUI.CreateInstance(instance.gameObject,"CapturedBg");
			isLoadResidentUIEnd=true;
		}
	}
	/// <summary>
	/// Field scenes clear the navigation window before their root is destroyed; GUIRoot and
	/// guiScene are reset even when no root existed.
	/// </summary>
	static public void DestroyGUI()
	{
		if (GUIRoot != null)
		{
			if (instance.guiScene == GUIScene.Field)
			{
				cNaviWin.NaviWinClean();
			}
			GUIRoot.Destroy();
		}
		GUIRoot = null;
		instance.guiScene = GUIScene.None;
	}
	
	/// <summary>
	/// Only records the name. Update loads it at the end of the frame and clears it, so a second
	/// call in the same frame replaces the first.
	/// </summary>
	static public void LoadLevel(string levelname)
	{
		if (Application.loadedLevelName == levelname)
		{
			return;
		}
		instance.levelName = levelname;
	}
	// MonoBehaviour METHODS ----------------------------------------------
	void Awake()
	{
		GameObject	temporaryInstance = gameObject;
		++instanceCount;
		// A second App destroys its own object and skips all setup; the increment above is
		// balanced in OnDestroy.
		if (instance != null)
		{
			Destroy(temporaryInstance);
			return;
		}
		instance = this;
		DontDestroyOnLoad(temporaryInstance);
		gcManager = new GarbageCollectManager();
		gcManager.Initialize();
		assetManager = new AssetManager();
		assetAnalyzer = new AssetBundleSettingAnalyzer();
		mainEvent = new EventScript();
		unityMain = new UnityMain();
		charaAttr = new CharacterAttribute();
		charaAttr.SettingTable("character.attr");
		appLateEvent = gameObject.AddComponent<AppLateEvent>();
		gameObject.AddComponent<QuitDialogFlow>();	// the back key's quit dialog
		Utility.CalcUseScreenRect();
		ImageEffectManager.Create(instance.transform);
		cameraManager = GetComponentInChildren<AppCameraManager>();
		UICamera.physicalButtons = new UICameraPhysicalButtons();
		soundPlace = new GameObject("SoundPlace");
		DontDestroyOnLoad(soundPlace);
		// Each non-null system prefab is cloned under this persistent object and keeps the
		// prefab's name, so the clones also survive scene loads.
		AppSystemData systemdata = appSystemData.GetComponent<AppSystemData>();
		foreach (GameObject prefab in systemdata.systemPrefabs)
		{
			if (!prefab)
			{
				continue;
			}
			GameObject systemPrefab = Instantiate(prefab) as GameObject;
			systemPrefab.name = prefab.name;
			systemPrefab.transform.parent = transform;
		}
		// Dropping these inspector references after use stops them being held for the life of App.
		appSystemData = null;
		testPrefabs   = null;

		// With 15, maximumDeltaTime becomes 1/15, about 0.067 seconds.
		SetFixedFrame(15);
		
		Debug.AssertMsg(bootLoop != DQLOOP.None, "App BootLoop が設定されていません");
		mloop.BootLoopNo = bootLoop;
	}

	public static int FixedFrameRate{ get; private set; }//FrameRate 変数で保持
	public static eFRAMERATE FrameRate60{ get; private set; }//FrameRateを60で動かす変数で保持

	/// <summary>
	/// In free-frame-rate debug mode the cap is removed and one step may span up to 1/3 second;
	/// otherwise one step spans at most one frame, so 30 gives 1/30, about 0.033 seconds.
	/// </summary>
	public static void SetFixedFrame(int frame)
	{
		if( DebugDefs.FREE_FRAMERATE ){
			FixedFrameRate = 0;
			Application.targetFrameRate = 0;
			Time.maximumDeltaTime       = 1.0f/3.0f;
		}else{
			FixedFrameRate = frame;
			Application.targetFrameRate = frame;
			Time.maximumDeltaTime       = 1.0f/frame;
		}

		FrameRate60 = eFRAMERATE.FRMRATE_30;
	}
	IEnumerator Start()
	{
		Caching.maximumAvailableDiskSpace = UNITYCACHE_LIMIT_SIZE;
		Caching.CleanCache();

		DebugSetting.AppSettings();

		cameraManager.SystemInit();
		UrgeSaving.SetCheckPointTime (Time.realtimeSinceStartup);
		Init();
		// Shared Shaderの読み込み
		assetManager.PushGroup(AssetManager.Group.System);
		// These asserts hold only on the first run, since nothing resets the accessors.
		Debug.Assert(sharedShaderChr == null);
		Debug.Assert(sharedShaderEfc == null);
		sharedShaderChr = assetManager.LoadDataAsync("share/shader_chara.unity3d");
		sharedShaderEfc = assetManager.LoadDataAsync("share/shader_effect.unity3d");
		assetManager.PopGroup();
		while ( !sharedShaderChr.isLoaded
		||		!sharedShaderEfc.isLoaded)
		{
			yield return 0;
		}
		// Storing the sub-objects in fields keeps the shared shaders referenced for as long as App
		// lives.
		sharedShaderObjChr = sharedShaderChr.getSubObjects();
		sharedShaderObjEfc = sharedShaderEfc.getSubObjects();
		Shader.WarmupAllShaders();
	}
	
	/// <summary>
	/// Used by Start and SystemReset, and undone by Exit. The read thread starts after the file
	/// system is ready, and the enumerator is taken only after MainLoop_Start.
	/// </summary>
	void Init()
	{
		GameDeltaFrame.Init();
		Utility.SetRandomSeed((int)System.DateTime.Now.Ticks);
		TouchGameUtility.Init();
		dq_main.StaticInitAll();
		mgfs.InitFileSystem();
		file.CreateReadBGThread();
		DestroyGUI();
		// Exit removes this same handler, so each Init must be paired with an Exit to avoid adding
		// it twice.
		UILabel.ReplaceFunc += TextReplacer.ReplaceGaiji;
		tpaBuilder = new TpaBuilder();
		mloop.MainLoop_Start();
		mainLoop = mloop.MainLoop_Update();
	}
	
	void Update()
	{
		GameDeltaFrame.Step();//ゲーム処理フレーム番号の取得
		
		dqCScene scene = mloop.GetMainScene();
		if( scene ){
			//ゲームフレーム調整率：最終調整フレーム時間を計算し、登録
			float motion_adjust_rate      = GameDeltaFrame.MOTSPEED_ADJUSTRATE();

			scene.SetCharaStepRate(motion_adjust_rate);
			scene.SetStepUnitTimeRate(motion_adjust_rate);
		}

		gcManager.Main();
		
		gl.Clear();
		
		//アセット更新
		assetManager.Update();
		assetAnalyzer.Update();
		ResourceUnloader.Exec();
		turn_head.Reset();
		
		unityMain.LoadUpdate();
		// Advances the game by one step per frame; PostUpdate is skipped while mloop.loopInterrupt
		// is set.
		mainLoop.MoveNext();
		if (!mloop.loopInterrupt)
		{
			unityMain.PostUpdate();
		}
		mloop.VsyncThread();
		mloop.VSyncCallBack();
		
		// スレッドのストリーム再生（シーンが進行しない場合のため）
		snd_strm.StreamDecode( null );
		//停止待ちSE処理
		StationedSeProcess.StationdSeMessageLoop( ref dq_sound.stationedSeBank );
		//SEコマンドメッセージ処理
		SeMessageProcess.SeMessageLoop();
		
		// Applied last so this frame's work finishes in the current scene.
		if (levelName != null)
		{
			Application.LoadLevel(levelName);
			levelName = null;
		}
	}
	void LateUpdate()
	{
		turn_head.Apply();
		//マップのビューボリューム射影サイズを更新		
		if( unityMain != null && unityMain.mapManager != null)
			unityMain.mapManager.OnLateUpdate();
	}
	void OnRenderObject()
	{
		// gl.Clear runs early in each Update, and the buffer is drawn only for the battle camera.
		if (Camera.current == cameraManager.battleCamera)
		{
			gl.Draw();
		}
	}
	/// <summary>
	/// Shuts down in roughly the reverse order of Init; tpaBuilder is released only if present.
	/// </summary>
	void Exit()
	{
		UILabel.ReplaceFunc -= TextReplacer.ReplaceGaiji;

		mloop.MainLoop_Exit();
		
		file.DeleteReadBGThread();
		mgfs.ExitFileSystem();
		
		if (tpaBuilder != null)
		{
			tpaBuilder.Release();
			tpaBuilder = null;
		}
		ResourceUnloader.CallDirect();
	}
	public static void Quit()
	{
		// Started by name, so QuitCoroutine must keep its name.
		instance.StartCoroutine("QuitCoroutine");
	}
	
	//バグ:5098 シーン解体時にレンダーテクスチャがないとコケるため
	// quitをやるタイミングでカメラを作って無理やりレンダーテクスチャをなくす
	public IEnumerator QuitCoroutine()
	{
		// 解体前にやることやる　催促とか
		dq_sound.soundSystem.OnApplicationQuit();

		// Depth 100, culling mask 0 and a solid black clear make this camera draw nothing but
		// black over every camera with a lower depth.
		if(cameraManager != null && cameraManager.transform != null)
		{
			GameObject quitCamera = new GameObject("quitCamera");
			quitCamera.AddComponent("Camera");
			quitCamera.transform.parent = cameraManager.transform;
			Camera cam = quitCamera.GetComponent<Camera>();
			cam.depth = 100;
			cam.cullingMask = 0;
			cam.clearFlags = CameraClearFlags.SolidColor;
			cam.backgroundColor = new Color(0, 0, 0, 1);
		}
		yield return 0;
		yield return 0;	// ホントはもっとまちたい
		yield return 0;
		yield return 0;
		yield return 0;
		Application.Quit();
	}
	
	private void OnDestroy()
	{
		// The instance is cleared only when no App remains.
		--instanceCount;
		if (instanceCount > 0)
		{
			return;
		}
		instance = null;
		GUIRoot = null;		// the GUI scene goes with the last App
	}
	/// <summary>
	/// Restarts the game systems in place by running Exit and then Init.
	/// </summary>
	private void SystemReset()
	{
		Exit();
		Init();
	}
	private void DependentClass()
	{
		Projector projector = null;
	}
	
	private static App instance = null;
	private string levelName;
	private IEnumerator mainLoop;
	private AssetAccessor sharedShaderChr;
	private AssetAccessor sharedShaderEfc;
	private Object[] sharedShaderObjChr;
	private Object[] sharedShaderObjEfc;
}
