/*
 * Runs the title screen as three coroutines, and DqTitleInit must run first. It loads the title
 * scene and GUI, splits the main stack into a work heap and scene buffers, and builds a 65536-byte
 * fixed stack for sound, data, menu, stream and font allocations. DqTitleLoop then advances
 * TitleMode one step per call and yields CONTINUE until a new or saved game is chosen. At that
 * point it queues the MAIN loop and yields NEXT. DqTitleExit stops streaming and sound and tears
 * the GUI down.
 */
using System;
using System.Collections;
using UnityEngine;

static public class dq_title
{
	public const int TITLE_MENU_BGMNO		= 1;	 // コマンドメニューに遷移する際に鳴らすBGM
	public const int TITLE_OPNENING_BGM		= 2;

	#region [TEXB CONST]

	/// <summary>
	/// Texture block numbers for the title scene. NUM bounds the loop that deletes blocks 0 to 296
	/// during init.
	/// </summary>
	enum TITLE_TEXB
	{
		MAPBG				= 1,
		MAPBG_END			= 66,

		MAIN				= 74,
		MAIN2				= 80,

		MAIN_CHARA			= 84,
		SUB_CHARA			= 108,
		EV_CHARA			= 140,
		SP_CHARA			= 172,
		EXT_CHARA			= 180,
		STAY_CHARA			= 196,

		MOVIE				= 208,
		GAIJI				= 211,
		HDDIMG				= 215,
		MENU				= 225,
		WIN					= 241,
		EFFECT				= 257,
		WORK				= 269,

		SHADOW				= 270,
		FLARE				= 271,
		GLARE				= 272,
		CHRBLUR				= 273,

		SKY1_0				= 274,
		SKY1_3				= 277,
		DMY					= 280,
		TREE				= 285,
		GRASS				= 286,
		SPRITE_S			= 287,
		SPRITE_E			= 293,
		MOVIE_WORK			= 294,
		FADEWORK			= 295,

		TAIKEN				= 296,

		NUM					= 297,
	}

	#endregion

	/// <summary>
	/// Steps of DqTitleLoop. INIT loads the title prefab, INIT_WAIT waits for the title UI, and
	/// MAIN waits for it to close. CREATE or LOAD then queue the next loop.
	/// </summary>
	enum TITLE_MODE
	{
		None = -1,
		INIT,
		INIT_WAIT,
		MAIN,
		CREATE,
		LOAD,
		END,

		NUM,
	};

	/// <summary>
	/// Set by DqTitleInit and read by the loop and exit coroutines, so neither of those may run
	/// before init.
	/// </summary>
	static dqCScene	TitleScene;
	static  TITLE_MODE	TitleMode;

	static dq_title()
	{ }

	public static void title_init_rand()
	{
		// The 64-bit tick count is truncated to int for the seed.
		Utility.SetRandomSeed((int)DateTime.Now.Ticks);
	}

	/// <summary>
	/// 初期化ローダ
	/// </summary>
	public static IEnumerator DqTitleInit(InitLoopArg arg)
	{
		// カメラシステム初期化.
		App.cameraManager.Init();

		// Stays shown until the INIT step of DqTitleLoop finds the title prefab loaded.
		LoadingSlime.IsDisp = true;

		SaveCommonProcess.Initialize();

		//シーン
		{
			// Nested loaders are drained one step per frame by yielding null after each MoveNext.
			IEnumerator it = mloop.SceneRefresh("DQTitle");
			while (it.MoveNext()) yield return null;
		}

		// GUI 共通リソースの読み込み
		{
			IEnumerator it = App.LoadResidentUI();
			while (it.MoveNext()) yield return null;
		}

		// 本編 GUI の読み込み
		App.LoadGUIScene(App.GUIScene.Title);

		// GUI の読み込み完了待ち.
		while (!App.isLoadedGUI) {
			yield return null;
		}

		// Unity スレッドで生成するバッファを生成.
		App.unityMain.Init();

		// シーンを取得
		TitleScene = mloop.GetMainScene();
		TitleScene.InitScene();

		//パスのカレントを解除
		file.SetCurrentDir(null);

		mgCStack	main_stack = mloop.GetMainStack();
		mgCDrawManager dman=mglib.mgGetDrawManager();
		dman.SetFrameRate60(App.FrameRate60, false);		// 60fpsまたは30fps

		// シーン描画基礎情報の初期化
		mglib.mgSetBackGround(new Color(0, 0, 0, 128));

		// TextureBlockを初期化
		mgCTextureManager texman=mglib.mgGetTextureManager();
		dman.InitTextureManager();
		for(int i=0; i<(int)TITLE_TEXB.NUM; i++) {
			texman.DeleteBlock(i);
		}

		// 残像を初期化
		TitleScene.InitCharaBlurInit((int)TITLE_TEXB.CHRBLUR);

		// キャッシュを初期化
		file.InitFileCache(BytePtr.Null, 0, -1);

		// マップジャンプ
		dq_fieldmap.InitCacheFileFieldFile();
		dq_mapjump.InitMapScriptPath();

		// インテリア
		dq_mapjump.InitInterior();

		// フィールド初期化
		dq_fieldmap.InitFieldLoad(true);

		dq_mes.InitMessageClip();

		// サウンドマルチスレッド化
		dq_sound.InitSoundTranslateThread();

		// ##### ヒープバッファ #####
		mgCStack[] HeapMem=mg_memory.NEW_TABLE<mgCStack>(null,2);
		BytePtr buff;
		{
			int size = 20000;
			// The first 20000 bytes of the main stack become the work heap that DqTitleLoop clears
			// on each call. After a 64-byte align, all that remains goes to the scene's main stack
			// buffer.
			buff=main_stack.Alloc64(size);
			HeapMem[0].SetName("workstack");
			HeapMem[0].SetHeapMem(buff, size);

			main_stack.Align64();
			//メインスタック初期化
			int ssize=main_stack.GetRemain();	// スタック余り
			buff = main_stack.Alloc( ssize );
			TitleScene.SetMainStackBuff( buff, ssize );
			BytePtr        read_buf = mloop.AlignAddress(buff + (ssize - 200000) * 16);
			TitleScene.SetReadStack( read_buf, 199936 );

			// ヒープ登録
			TitleScene.SetWorkMemory(HeapMem[0]);	// 単一ヒープ単位
		}

		//シーンのシステム初期化
		TitleScene.InitDrawSubFunc();				// 描画フィルタ

		//固定マップスタックの初期化
		TitleScene.SetFixStack(1, 65536);
		// Stack 1 is the fixed stack. Sound memory, sound info, villager and base data, the menu,
		// the sound thread stack, stream work and the font texture are allocated from it in this
		// order, so reordering these calls moves their addresses.
		mgCStack fix_stack = TitleScene.GetStack(1);
		fix_stack.Clear();

		TitleScene.MainScnStackID = TitleScene.GetChildStack("scn_main");

		//サウンド初期化
		TitleScene.InitSndMemory(fix_stack);
		TitleScene.InitSnd(0);

		// SeDataInfo
		FileBytePtr read_buff = (FileBytePtr)TitleScene.GetReadBufferEasy();
		// read_buff is the scene's shared read buffer and is passed by ref again below to load the
		// menu pack.
		dq_sound.LoadSndFileInfo(read_buff, fix_stack);

		npcload.AssignVillagerStack(TitleScene, fix_stack);		// npc スタック
		npcload.InitVillagerSceneData(TitleScene);				// 村人シーン
		dq_main.LoadBaseDataFile2(TitleScene, (BytePtr)read_buff, fix_stack, BASEDATA.TITLE);

		// MES
		BytePtr mesbuff = BytePtr.Null;
		int packSize;
		// The message file is copied out of the pack into its own array, so it no longer lives in
		// the shared read buffer. If the pack fails to load, mesbuff stays null and the assert
		// below fires.
		if (lang_func.LoadFile2_Lang("menu/cmd4.pac", ref read_buff, out packSize)) {
			int mes_size;
			BytePtr mes_ptr = (BytePtr)file.GetPackFile(read_buff, "allmenu9.mes", out mes_size);
			mesbuff = new BytePtr(new byte[mes_size]);
			Conversion.memcpy(mesbuff, mes_ptr, mes_size);
		}
		Debug.Assert((bool)mesbuff);

		//##########################
		//カメラ初期化
		CCameraControl TitleCamera = new CCameraControl();
		// The main camera is both the active camera and the one to return to. The event camera is
		// assigned and enabled but not made active.
		TitleScene.AssignCamera(CameraID.MAIN, TitleCamera);
		TitleScene.SetActiveCamera(CameraID.MAIN);					// 現在のカメラを切り替え
		TitleScene.SetBeforeCamera(CameraID.MAIN);					// 戻るカメラを切り替え

		// 現在のカメラ
		TitleCamera.ControlOn();

		CCameraControl EventCamera = new CCameraControl();
		TitleScene.AssignCamera(CameraID.EVENT, EventCamera);
		EventCamera.ControlOn();

		//メニューシステム初期化
		fix_stack.Align64();

		DQ_CMDARG	dqMenuInfoPtr = dq_menu.GetCmdArgInfo();
		dqMenuInfoPtr.Initialize();
		// The menu load is bracketed by 64-byte aligns of the fixed stack and uses the MENU and
		// GAIJI texture blocks.
		dq_menu.DQCommandLoad(fix_stack, (int)TITLE_TEXB.MENU, 12, (int)TITLE_TEXB.GAIJI);
		fix_stack.Align64();

		// 分割ロードスレッド実行用スタック
		dq_sound.AllocSoundThreadStack(fix_stack);

		// ストリーム初期化
		CStrmManager pStrmMan=mloop.GetStrmManager();
		// Streaming is set up only when a stream manager exists, and handle 0 is bound to the
		// scene's first stream info.
		if(pStrmMan) {
			pStrmMan.Initialize();

			BytePtr strm_adr = fix_stack.Alloc64(16/8);
			TitleScene.InitStreamBGM(strm_adr, 16);
			TitleScene.CreateStreamBGM();
			pStrmMan.AssignStrmDat(eSTRMHDL_ID.STRM_HDL_ID_0, TitleScene.GetSceneStreamInfo(0));
			pStrmMan.SetReadTiming(eSTRMHDL_ID.STRM_HDL_ID_0, 0.8f);
		}

		fix_stack.Alloc(23680);

		fix_stack.Align64();

		TitleScene.OpenStreamBGM(dq_title.TITLE_OPNENING_BGM, false);

		ScriptFunc.InitEvent(TitleScene);				// EDイベント関数
		ScriptFunc.EdEventInit();
		ScriptFunc.EdEventMapInit();					// マップイベント

		//パスのカレントを解除
		file.SetCurrentDir(null);

		// ジャンプフラグ
		TitleMode = TITLE_MODE.INIT;

		// ゲームの起動初期化フラグ
		if (!mloop.GameBootInit) {
			mloop.GameBootInit = true;
		}

		CUserData userData = dq_main.SaveData.UserData;
		if (userData) {
			userData.InitJoinParyChara(CUserData.PTLINE.PTLINE_INIT);
		}

		// ライト・背景色の設定
		Color back_color = new Color(0, 0, 0, 128);
		DirLight[] light_set = new DirLight[] {
			new DirLight(new Vector3(1, 0, 0), new Color(80, 80, 80, 128)),
			new DirLight(new Vector3(1, 0, 0), new Color(0, 0, 0, 0)),
			new DirLight(new Vector3(1, 0, 0), new Color(0, 0, 0, 0)),
			new DirLight(new Vector3(0, 0, 0), new Color(0, 0, 0, 0)),
		};
		Color ambient = new Color(0, 0, 0, 128);
		mglib.mgSetAmbient(ambient);
		mglib.mgSetLight(light_set);
		mglib.mgSetAmbient(ambient);
		mglib.mgSetBackGround(back_color);

		TitleScene.FadeIn(10);

		dq_sound.SoundPortVolUpdate();

		//  word_article.pac = 128KB
		mloop.LoadFontTexture(fix_stack,new FileBytePtr( new byte[128*1024] ),(int)TITLE_TEXB.WIN);

		yield break;
	}

	/// <summary>
	/// 終了
	/// </summary>
	public static IEnumerator DqTitleExit()
	{
		// ストリーム終了チェック
		if (@file.ReadBGSync()) {
			@file.BreakReadBG();
		}

		CStrmManager pStrmMan = mloop.GetStrmManager();
		if (pStrmMan) {
			snd_strm.VolFadeOut(TitleScene, 1.2f);

			pStrmMan.Finish();
		}

		dq_sound.DeleteLoadSoundThread();
		snd_mngr.sndSeAllStop(SND_PORT.ALL);
		TitleScene.StopBGM(0);
		TitleScene.InitBGM();

		TitleGUIManager.Instance.UnloadTitlePrefab();
		App.DestroyGUI();

		// Unity スレッドで生成したバッファを解放.
		{
			// Buffers made by unityMain.Init are released by draining its Exit enumerator one
			// frame at a time.
			IEnumerator it = App.unityMain.Exit();
			while (it.MoveNext()) yield return null;
		}

		ImageEffectManager.GetInstance().Release();
	}

	// タイトルループ
	public static IEnumerator DqTitleLoop()
	{
		CStrmManager pStrmMan=mloop.GetStrmManager();
		dqCScene	scene = TitleScene;

		//Heapの初期化
		mgCStack wstack = (mgCStack)TitleScene.GetWorkMemory();
		// The work heap is cleared at the start of every call, so anything allocated from it lasts
		// only until the next call.
		if (wstack) {
			wstack.ClearHeapMem();
		}

		// メッセージクリップ処理
		dq_mes.StepMessageClip();

		// Only CREATE and LOAD change this to NEXT, and every other path yields CONTINUE.
		int end_code = (int)LoopExitCode.CONTINUE;
		switch (TitleMode)
		{
			case TITLE_MODE.INIT:
				{
					TitleGUIManager gui_man = TitleGUIManager.Instance;
					if (gui_man)
					{
						// LoadTitlePrefab is called on every INIT pass until IsTitlePrefabLoadEnd
						// reports done. Then the loading indicator hides, play time is reset
						// without counting, and the title opens.
						gui_man.LoadTitlePrefab();
						if (gui_man.IsTitlePrefabLoadEnd())
						{
							LoadingSlime.IsDisp = false;

							mloop.InitPlayTime();
							mloop.PlayTimeCount(false);

							// タイトル画面ＵＩ表示開始
							gui_man.OpenTitle();
							TitleMode = TITLE_MODE.INIT_WAIT;
						}
					}
				}
				break;

			case TITLE_MODE.INIT_WAIT:
				// INIT_WAIT waits for the title UI state flow to appear. MAIN below waits for it
				// to disappear, which marks the menu choice as made.
				if (StateFlowBaseTemplate<iTitleUI, eTitleUIStatus>.Get() != null)
				{
					TitleMode = TITLE_MODE.MAIN;
				}
				break;

			case TITLE_MODE.MAIN:
				//ボタンイベントはタイトルのUIから受け取る
				if (StateFlowBaseTemplate<iTitleUI, eTitleUIStatus>.Get() == null)
				{
					title_init_rand();

					mloop.InitPlayTime();
					mloop.PlayTimeCount(true);

					TitleGUIManager titleGUIManager = TitleGUIManager.Instance;
					if (titleGUIManager)
					{
						// END starts a new game. LOAD also starts a new game when the save is on
						// map 8 with neither a suspend map name nor the suspend flag, and
						// otherwise it loads. Any other code keeps the mode at MAIN.
						switch (titleGUIManager.ReturnCord)
						{
							case eTitleUIReturnCord.END:
								TitleMode = TITLE_MODE.CREATE;
								break;
							case eTitleUIReturnCord.LOAD:
								if (dq_main.SaveData.SaveMapNo == 8
								 && dq_main.SaveData.SuspendData.MapName == null
								 && !dq_main.SaveData.SuspendData.SuspendFlag)
								{
									//ゲーム開始時
									TitleMode = TITLE_MODE.CREATE;
								}
								else
								{
									TitleMode = TITLE_MODE.LOAD;
								}
								break;
						}
					}
				}
				break;

			case TITLE_MODE.CREATE:
				// A new game cancels any pending BGM load. It then enters map e01 with event 1000,
				// the two lowest FuncBit bits set and environment time 12.
				TitleScene.BgmLoadCancel();
				
				{
					InitLoopArg nextloop = new InitLoopArg();
					nextloop.MapNo =  dq_mapinfo.SearchMapNo( "e01" );
					nextloop.MapName = "e01";
					nextloop.EventNo =  1000;
					nextloop.FuncBit |= (0x1 | 0x2);
					nextloop.EnvTime = 12.0f;
					mloop.NextLoop(DQLOOP.MAIN, nextloop);
				}
				
				end_code = (int)LoopExitCode.NEXT;
				break;

			case TITLE_MODE.LOAD:
				{
					InitLoopArg nextloop = new InitLoopArg();

					// Event 101 is the default for a normal save. A suspend save uses 99 unless
					// ResumeEventUse supplies its own event.
					nextloop.EventNo = 101;
					nextloop.EnvTime = dq_main.SaveData.EnvTime;

					string map_n = null;
					nextloop.McLoad = true;
					if( !dq_main.SaveData.SuspendData.SuspendFlag ) {
						map_n = dq_mapinfo.GetMapName( dq_main.SaveData.SaveMapNo );
						nextloop.MapNo = dq_main.SaveData.SaveMapNo;
					}
					else {
						map_n = dq_main.SaveData.SuspendData.MapName;
						nextloop.EventNo = 99;
						nextloop.MapNo = dq_mapinfo.SearchMapNo( map_n );
						nextloop.AreaType = dq_main.SaveData.SuspendData.AreaType;
						nextloop.MapSnowLevel = dq_main.SaveData.SuspendData.MapSnowLevel;
						nextloop.KillerPanther = dq_main.SaveData.SuspendData.KillerPanther;
						nextloop.Position = dq_main.SaveData.SuspendData.CharacterPosition;
						nextloop.RotationY = dq_main.SaveData.SuspendData.CharacterRotationY;
						nextloop.BgmNo = dq_main.SaveData.SuspendData.BgmNo;
						nextloop.BgmPlay = dq_main.SaveData.SuspendData.BgmPlay;
						nextloop.ResumeFlag = true;
						if(dq_main.SaveData.SuspendData.ResumeEventUse) {
							nextloop.EventNo = dq_main.SaveData.SuspendData.ResumeEventNo;
						}

						if(dq_mapinfo.IsCheckFieldShip( nextloop.MapNo )) {
							nextloop.FieldShip = true;
						}

						//インテリア情報(インテリアデータがなければ行わない)
						if(dq_main.SaveData.SuspendData.IsInteriorData())
						{
							nextloop.InteriorFlag = true;
							nextloop.InteriorNowMapName = dq_main.SaveData.SuspendData.InteriorNowMapName;
							nextloop.InteriorPrevMapName = dq_main.SaveData.SuspendData.InteriorPrevMapName;
							nextloop.InteriorPosition = dq_main.SaveData.SuspendData.InteriorCharacterPosition;
							nextloop.InteriorRotationY = dq_main.SaveData.SuspendData.InteriorCharacterRotationY;
							nextloop.InteriorCameraPos = dq_main.SaveData.SuspendData.InteriorCameraPos;
							nextloop.InteriorCameraRef = dq_main.SaveData.SuspendData.InteriorCameraRef;
						}
					}
					// A null map name, from either branch, falls back to map m01.
					if( map_n != null ) {
						nextloop.MapName = map_n;
					}
					else {
						nextloop.MapNo =  dq_mapinfo.SearchMapNo( "m01" );
						nextloop.MapName = "m01";
					}

					mloop.NextLoop(DQLOOP.MAIN, nextloop);
				}
				end_code = (int)LoopExitCode.NEXT;
				break;
		}

		// Fade, stream and BGM stepping run on every call, including the one that yields NEXT.
		TitleScene.FadeDraw();
		TitleScene.FadeStep();

		// ストリーム実行
		if (pStrmMan)
		{
			pStrmMan.Step();
		}

		// BGM読み込み終了
		scene.StepStreamBGM();

		yield return end_code;
	}
}
