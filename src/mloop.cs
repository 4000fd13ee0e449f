/*
 * Drives the game as a series of loops. Each DQLOOP value indexes one init, one main and one exit
 * coroutine in three parallel tables. MainLoop_Update runs init once, then the main coroutine
 * frame by frame until it yields an end code, then exit, and then switches to the loop chosen
 * through NextLoop and loads the next scene through App.LoadLevel. MainLoop_Start must run first,
 * because it performs the sound, pad, draw and stack setup in init_main and takes BootLoopNo as
 * the first loop. The class also owns the shared objects returned by its getters, the play-time
 * counter fed by VSyncCallBack, and the font and message-text loading.
 */
using System;
using System.Collections;
using UnityEngine;
using TM2_head = tim2.TM2_head;



public static class mloop
{
	//------------------------------------------------------
	// 定数定義
	//------------------------------------------------------
	public const int FONT_TYPE_MAIN	= 0;
	public const int FONT_TYPE_NAVI	= 1;
	public const int FONT_TYPE_MAX	= 2;
	
    /// <summary>
    /// 3142 * 1024 = 3,217,408 bytes, allocated once by init_main as the main stack's backing
    /// array.
    /// </summary>
    private const int	MAIN_STACK_SIZE		= 3142 * 1024;
    private const int	FONT_TEX_NUM		= 8;
    
	//-------------------------------------------
	// 汎用初期化ルーチン(各ロードループの前に呼ばれる)
	private delegate IEnumerator LOOP_INIT(InitLoopArg arg);
	
	//-------------------------------------------
	// マルチ用のメインループ
	private delegate IEnumerator LOOP_MAIN();

	//-------------------------------------------
	// 汎用終了ルーチン
	private delegate IEnumerator LOOP_EXIT();

	
	/// <summary>
	/// All three tables are indexed by (int)LoopNo, so their order must follow the DQLOOP values,
	/// and each needs an entry for every value the loop can reach, including DQLOOP.NUM.
	/// </summary>
	private static LOOP_INIT[] LoopInit =
	{
		dq_main.dqMainInit,
		dbgloop.dq_debugmenu_init,
		null,								// BATTLE
		null,								// GAME_OVER
		dq_title.DqTitleInit,				// TITLE
		null,								// START
		null,								// end
		null,								// render
		null,								// flipbook
		null,								// electryEvent
		null,								// minigame
		null,								// battlecheck
		DummyLoopInit,						// DQLOOP.NUM
	};
	
	
	//-------------------------------------------
	// メインループのテーブル
	private static LOOP_MAIN[]	LoopMain =
	{
		dq_main.dqMainLoop,
		dbgloop.dq_debugmenu_loop,
		null,					// BATTLE
		null,					// GAME_OVER
		dq_title.DqTitleLoop,	// TITLE
		null,					// START
		null,					// END
		null,					// RENDER
		null,					// FLIPBOOK
		null,					// MINI_EVENT
		null,					// MINIGAME
		null,					// BATTLE_CHECK
		DummyLoopMain,			// NUM
	};

	
	//-------------------------------------------
	// 終了ルーチン毎のテーブル
	private static LOOP_EXIT[] LoopExit =
	{
		dq_main.dqMainExit,
		dbgloop.dq_debugmenu_exit,
		null,					// BATTLE
		null,					// GAME_OVER
		dq_title.DqTitleExit,	// TITLE
		null,					// START
		null,					// END
		null,					// RENDER
		null,					// FLIPBOOK
		null,					// MINI_EVENT
		null,					// MINIGAME
		null,					// BATTLE_CHECK
		DummyLoopExit,			// DQLOOP.NUM
	};

	//-------------------------------------------
	// 現在のループ番号
	private static DQLOOP		LoopNo;				// ◆ 現在のループ番号
	private static DQLOOP		NextLoopNo;			// ◆ 次のループNo
	private static DQLOOP		PrevLoopNo;			// ◆ １ つ前のループ番号
	/// <summary>
	/// True while the current main coroutine has paused mid-loop by yielding null; false once it
	/// yields an end code, and at startup.
	/// </summary>
	public  static bool			loopInterrupt=false;

	public  static bool softResetKey
	{
		get;
		set;
	}
	
	public static bool boot
	{
		get;
		private set;
	}
	
	public static  DQLOOP BootLoopNo
	{
		get;
		set;
	}

	private static mgCStack 	MainStack = new mgCStack();
	private static dqCScene 	MainScene = new dqCScene();
	public static CPadControl	PadCtrl = new CPadControl();
	public static CGamePad		GamePad = new CGamePad();
	public static  CGamePad		GamePad2 = new CGamePad();
	public static bool			GameBootInit = false;

	private static InitLoopArg	InitArg = new InitLoopArg();
	private static InitLoopArg	NextInitArg = new InitLoopArg();

    private static geff.CEffectMngr     EffectMan = new geff.CEffectMngr();
	private static CStrmManager			StrmManager = new CStrmManager();

	public static string _chara_build_cfgname = "info.cfg";
	
	public static DEBUG_INFO	DebugInfo = new DEBUG_INFO();
	
	
	//-------------------------------------------------------------------
	// VSync()でもSdNumParamSndStepを走らせるかのフラグ
	private static bool			SoundStepThread = false;		// VSync()で snd_mngr.sndStep()を呼ばない(sync制御する時はtrue)
	private static bool 		PlayTimeCountFlag = false;
	private static double 		play_time_sec = 0;
	
	private static CFont		debug_font = null;
	private static bool			FontNaviMapMode = false;
	
	/// <summary>
	/// One texture block number per font type, FONT_TYPE_MAIN and FONT_TYPE_NAVI; InitFontTexSet
	/// writes -1 to mark a type with no block.
	/// </summary>
	private static short[]		font_tex_b = new short[2];					// メッセージウィンドウの画面固定(インデックスは言内部言語番号)
	private static mgCTexture	font_texwork = null;	// メッセージウィンドウの作業テクスチャ

	public static object		p_system_string;

	//------------------------------------------------------
	//	スクリプト使わないローダ(ダミーでもなにか置かないと, Updateのコーディングが複雑になる)
	//------------------------------------------------------
	private static IEnumerator DummyLoopInit(InitLoopArg arg)
	{
		yield break;
	}
	
	private static IEnumerator DummyLoopMain()
	{
		yield break;
	}
	
	private static IEnumerator DummyLoopExit()
	{
		yield break;
	}

	//---------------------------------------
	// 引数loop_noに対応するループへ遷移
	private static void LoadLevel( DQLOOP loop_no )
    {
        string lv_name = null;

        // DBG_MENU loads DebugMain; TITLE, MAIN and every other value load Refresh, so lv_name is
        // never null after the switch.
        switch( loop_no )
        {
            case DQLOOP.DBG_MENU:
                lv_name = "DebugMain" ;
                break;

            case DQLOOP.TITLE:
                lv_name = "Refresh" ;
                break;

            case DQLOOP.MAIN:
            default:
                lv_name = "Refresh" ;
                break;
        }

        if (null != lv_name) {
            App.LoadLevel( lv_name ) ;
        }
    }

	
	/// <summary>
	/// When flag is true, VsyncThread steps the sound manager; when false, MainLoop_Update does it
	/// once per main pass at the previous frame rate. Exactly one of the two calls
	/// snd_mngr.sndStep. Always returns 0.
	/// </summary>
	public static int SoundStepThreadEnable(bool flag)
	{
		SoundStepThread = flag;
		return 0;
	}
	
	
	public static void VsyncThread()
	{
		// ゲームパッド情報へのステップ
		input.GamePadStep();
		
		// Snd Lib のステップ
		if ( SoundStepThread ) {
			snd_mngr.sndStep(1.0f);
		}
		
		// The scene's BGM wait and sound control are stepped on every call, whatever
		// SoundStepThread holds.
		dqCScene	pMainScene = GetMainScene();		
		pMainScene.PlayBGMWaitStep();
		pMainScene.GetSndCtrl().Step( 1f );
	}
	
	public static BytePtr AlignAddress(BytePtr src)
	{
		return src;
	}
	
	//----------------------------------------------------
	// call起動前の初期化(ec07f0)
	public static void MainLoop_Start()
	{
		init_main(); 					// during
		dq_main.init_dq_main();			// during
		
		softResetKey = false;			// ソフトリセットキー情報のクリア

		boot = true;					// 起動時の立ち上げ
		// The first pass of MainLoop_Update runs the loop named by BootLoopNo; boot stays true
		// until that loop's init coroutine finishes.
		LoopNo = BootLoopNo;					// 最初に開始するローダ
		loopInterrupt=false;			// ループを抜ける
	}
	
	
	// 本当のゲームのメインループ
	public static IEnumerator MainLoop_Update()
	{
		mgCStack		main_stack = GetMainStack();
		mgCDrawManager	dman = mglib.mgGetDrawManager();
		CGamePad		pGPad = GetMainGamePad();
		
		// Each pass of this outer loop runs one whole game loop. The main stack is cleared and the
		// font blocks are reset first, so nothing a previous loop placed on the stack survives the
		// switch.
		while(true)
		{
			// Gamepad情報Update
			pGPad.Update();
			
			//スタックの初期化
			main_stack.Clear();
			
			// 横スクロールフォントの初期化
			InitFontTex();

			{
				// Init is run to completion, giving up one frame per step, before the main
				// coroutine starts.
				IEnumerator it = LoopInit[(int)LoopNo]( InitArg );
				while( it.MoveNext() )
				{ yield return null; }
			}

			boot = false;
			
			int end_code = 0;
			
			// main loop
			while(true)
			{
				// A new main coroutine starts whenever the last one ends. Yielding null ends the
				// frame; any other value ends the pass and must be a boxed int, because it is cast
				// to int. For example, yield return 1 sets end_code to 1 and leaves after the
				// updates below, while yield return 0 or simply finishing keeps end_code at 0, and
				// the main coroutine restarts next frame.
				IEnumerator it = LoopMain[(int)LoopNo]();
				while( it.MoveNext() )
				{
					object	ret = it.Current;
					if ( null == ret )
					{
						loopInterrupt=true;
						yield return null;
					}
					else
					{
						loopInterrupt=false;
						end_code = (int)ret;
						break;
					}
				}
				
				// Gamepad情報の更新
				pGPad.Step(0);
				
				// サウンドのステップ(VSyncが全く走らないときにも呼ばれるように1回だけ毎ループ呼ぶ)
				if ( !SoundStepThread ) {
					snd_mngr.sndStep( dman.GetPrevFrameRate() );
				}
				
				MainScene.StepSnd();
				
				pGPad.Update();
				PadCtrl.Update(pGPad);
				
				// The end code is checked only after the pad and sound updates, so the last main
				// frame still gets them.
				if ( end_code != 0 ) {
					break;
				}
				
				yield return null;
			}

			{
				// Exit runs to completion before the effect manager is cleared and the loop
				// numbers change.
				IEnumerator it = LoopExit[(int)LoopNo]();
				while( it.MoveNext() )
				{ yield return null; }
			}

			mloop_sub.EventSkipSwitch(false);
		
			GetEffectManager().Delete();
			pGPad.Update();
	
			// マクロ処理用に１ つ前のループ番号を残しておく
			PrevLoopNo = LoopNo;
			// NextLoopNo and NextInitArg hold whatever NextLoop last stored, and they are reused
			// if it was not called during this loop. The argument is copied into InitArg so that
			// the next init coroutine receives it.
			LoopNo = NextLoopNo;
			
			NextInitArg.CopyTo(InitArg);
			LoadLevel( LoopNo );
			
			yield return null;
		}
	}
	
	//-------------------------------------
	// ゲーム終了時の後処理
	//-------------------------------------
	public static void MainLoop_Exit()
	{
		// The flag is cleared before the manager is finalized, so VsyncThread stops calling
		// sndStep.
		SoundStepThreadEnable(false);
		
		snd_mngr.sndFinalizeMngr();

		//フロントパッドの入力終了
		input.EndGamePad();

		// これはメインループを抜けた時にすでに停止している
		// しかし、IOP を再起動する前にアルタイム性の高いサウンドを停止しないとうるさいので EE側からも停止するようにします 
		snd_strm.PlayStop();

		// これ以外もすでに EE側では行っている。 IOP を再起動する前にアルタイム性のないものも EE側からすべて停止します 
		snd_strm.ExitStream();
		sndrv.DeleteSound();
		snd_utl.ExitIopService();
		
		if (!DebugDefs.SoundNotUsePlugin) {
			dq_sound.stationedSeBank.ClearSeBank();
		}
	}
	
	static void init_main()
	{
		snd_utl.InitIopService();
		sndrv.InitSound();
		
		// Soundロード中は派手に音を使うので、優先度を吊り上げる。
		sndrv.CreateParam	cparam = new sndrv.CreateParam();
		cparam.StackSize = 8 * 1024;
		cparam.Priority = 30;
		sndrv.CreateSound(cparam);

		//------------------------------
		// ストリームライブラリの初期化
		game_stream.InitLibStream();
		game_stream.SetGameStreamFlag(true);
		
		dq_sound.SoundPortVolDefCtrlInit();
		dq_sound.SoundPluginInit();
		dq_sound.StationedSeInit();
		
		nowload.SetEnableNowLoading(false);
		
		//------------------------------
		//フロントパッド関連初期化
		// ゲームパッドクラスのEntryを行う必要がある。
		input.EntryGamePad(GamePad);
		
		// MeshLib初期化
		mglib.mgInit(SCR.SCR_512_448);

		lang_func.SetLanguageCode(lang_func.GetPS2SettingLanguage(), true);
		snd_mngr.sndInitMngr(sndSettingMacro.sndSetting_DQ8);
		
		
		prog_libparam.InitPs2GameParam(); 	// 30. ps2用サウンドパラメタ(DLL相当なのでload_sound_file()より後)

		// main mgCStack初期化
		mgCStack	pMstk = GetMainStack();
		// The main stack gets a fresh MAIN_STACK_SIZE byte array here; MainLoop_Update clears it
		// again at the start of every loop.
		BytePtr		work = new BytePtr(new byte[MAIN_STACK_SIZE]);
        pMstk.SetBuffer(work, 201088);
		pMstk.Clear();
		
		// ゲーム初期化が完了するまでの時間が長いので
		// 先にメインループのパッドをWaitに入れておく
		input.InitGamePad();
		GamePad.Init(0,0);
		PadCtrl.Initialize();
		
		MainScene.InitScene();
		MainScene.FadeInit();
		
		SoundStepThreadEnable(false);
		
		CStrmManager pSman = GetStrmManager();
		// Re-initializing empties all stream slots and resets their volumes to 1.0.
		if (null != pSman) {
			pSman.Initialize();
		}
		
		// Play Time Counter初期化
		PlayTimeCount(false);
		InitPlayTime();
		
		menu_base.MenuDataInit();
		
		DEBUG_INFO	p_dbginfo = DebugInfo;
		
		p_dbginfo.CaptureMode = 0;
		p_dbginfo.CtrlAlwaysFlag(eDBG_VIEW_AL.EV_SND_TEST, true);
	
		p_dbginfo.CtrlAlwaysFlag(eDBG_VIEW_AL.BTLDBG_VIEW, true);
		p_dbginfo.CtrlAlwaysFlag(eDBG_VIEW_AL.BTL_LIGHTONOFF, true);

		mloop_sub.SetEventViewInfo(EVVIEW.ALL, false);
		
		// ゲームパッドをWaitに入れておく
		GamePad.WaitEnable();
	}
	
	
	
	//====================================================================
	// mloopクラスのメソッド
	//====================================================================
	public static mgCStack GetMainStack()
	{
		return MainStack;
	}

	public static dqCScene GetMainScene()
	{
		return MainScene;
	}
	
	
	public static CPadControl GetMainPadCtrl()
	{
		return PadCtrl;
	}
		
	// CGamePadへのポインタを渡す
	public static CGamePad GetMainGamePad()
	{
		return GamePad;
	}
	
	
	public static void NextLoop(DQLOOP loop_no, InitLoopArg init_arg)
	{
		NextLoopNo = loop_no;
		init_arg.CopyTo(NextInitArg);
	}

	public static InitLoopArg GetNowInitArg()
	{
		return InitArg;
	}

	public static DQLOOP GetNowLoopNo()
	{
		return LoopNo;
	}

	public static DQLOOP GetNextLoopNo()
	{
		return NextLoopNo;
	}

	public static DQLOOP GetPrevLoopNo()
	{
		return PrevLoopNo;
	}

	
	//-------------------------------------------------------------------
	// ゲームのメインループ(Iop Vsync の Setter面から呼ばれる関数)
	// 28..vsync
	public static int VSyncCallBack()
	{
		// Adds Unity's frame delta in seconds while counting is on; always returns 0.
		if (PlayTimeCountFlag == true) {
			play_time_sec += Time.deltaTime;
		}
		
		return 0;
	}
	
	// プレイ時間を初期化
	public static void InitPlayTime()
	{
		play_time_sec = 0;
	}
	
	// プレイ時間でカウントするかのフラグ
	public static void PlayTimeCount(bool onoff)
	{
		PlayTimeCountFlag = onoff;
	}
	
	public static bool GetPlayTimeCountFlag()
	{
		return PlayTimeCountFlag;
	}
	
	public static UInt64 GetPlayTimeSec()
	{
		// Truncates toward zero, so 125.9 seconds reports 125.
		return (UInt64)play_time_sec;
	}
	
	public static void SetCaptureFrame(int start, int end)
	{
	}
	
	
	//-------------------------------------------
	public static CFont GetDebugFont()
	{
		return debug_font;
	}
	
	
	//入力地点が戦闘中かどうか
	public static bool IsBattleCheckLoop()
	{
		return false;
	}
	
	
	//-------------------------------------------
	public static void SetFontNaviMapMode(bool f)
	{
		FontNaviMapMode = f;
	}
	
	public static bool GetFontNaviMapMode()
	{
		return FontNaviMapMode;
	}
	
	
	//-------------------------------------------
	public static void InitFontTexSet(int mode_set)
	{
		// Out-of-range font types are ignored.
		if( (mode_set < 0) || ( mode_set >= FONT_TYPE_MAX) )
		{
			return;
		}
		
		font_tex_b[mode_set] = -1;
	}
	
	public static void InitFontTex()
	{
		for( int i = 0 ; i < FONT_TYPE_MAX ; i++ )
		{
			InitFontTexSet( i );
		}
	}
	
	// 6-1-3
	public static int LoadFontTexture(mgCStack stack, FileBytePtr read_buff, int tex_no)
	{
		// Returns 0 both when stack or read_buff is missing and after a full load, so the result
		// does not tell the two apart.
		if (!stack || !read_buff) {
			return 0;
		}
		
		// Six pack-entry names come from the font module, and a seventh null entry stops the
		// texture loop below.
		string[]	font_files = new string[7];
		string[]	read_files = new string[6];

		for (int i = 0; i < 6; i++) {
			font.GetFontTexturePack(0, i, out read_files[i]);	//6*uchar8 + kanji8
			font_files[i] = read_files[i];
		}

		font_files[6] = null;
		
		InitFontTex();				// Fontテクスチャのバッファ初期化(ctx3)
		font_texwork = null;			// Fontテクスチャ作業用バッファの初期化
		
		// A nonzero font id loads the euro pak by its fixed name; zero loads the language-specific
		// pak through lang_func.
		if( font.GetFontId() != 0)	// EURO
		{
			/// 60fpsに耐えられる速度でロードできるようにpak分割
            /// 全角、半角のpakに分割する

			// ユーロ言語対応 font_tex_l3_euroを読む
			string		file_euro = "meswin/font_tex_l3s3_euro.pak";

			@file.LoadFile2(file_euro, ref read_buff);
		}
		else
		{

			// 多国対応の為 font_tex_l3  * lang_func_LoadFile2_Lang* を使用
			lang_func.LoadFile2_Lang("meswin/font_tex_l3s3.pak", ref read_buff);
		}
		
		// GetMessageTexBlock reads this value; it is -1 until this point because InitFontTex has
		// just reset it.
		font_tex_b[FONT_TYPE_MAIN] = (Int16)tex_no;
		
		mgCTextureManager		pTm = mglib.mgGetTextureManager();

		for (int i = 0; font_files[i] != null; i++) {
			int		size;
			
			// TM2をファイルから読む
			BytePtr	pfile = (BytePtr)@file.GetPackFile(read_buff, font_files[i], out size);
	   		
			// TM2のディレクトリ内にあるTM2へのポインタ
			if (!pfile) {
				// Entries missing from the pak are skipped and produce no texture.
				continue;
			}

			{
				if (i < 0) {
					continue;
				}

				// Each found TM2 is copied into a stack allocation of (size >> 4) + 1, so a
				// 1000-byte entry requests 62 + 1 = 63, and is then registered under tex_no as
				// font_<i>.tm2.
				int		capacity = (size >> 4) + 1;	// mgCTextureManager::EnterTexture2DのloadバッファサイズはNとEは同じ。
				
				// 移動元 ロード用バッファ TM2を一時的に展開するバッファはスタック上から確保
				BytePtr		tmp = stack.Alloc(capacity);
				Conversion.memcpy( tmp, pfile, size );
				string filename = "font_" + i + ".tm2";
				pTm.EnterTexture( tex_no, filename, new TM2_head(tmp) );
			}
		}
		
		// System strings are reset and reloaded only when sysstr.txt gives a positive size;
		// otherwise p_system_string stays null.
		p_system_string = null;
		int	stringsize;
		// 多国対応の為 lang_func_LoadFile2_Lang使用
		BytePtr		sys_strbuf = lang_func.GetPackFile_Lang(read_buff, "sysstr.txt", out stringsize);
		
		if (stringsize > 0) {
			p_system_string = menu_mes.LoadIDMessageText(stack, sys_strbuf, stringsize); //mallocで確保している、後で解放が必要
		}
		
		// 7-lang
		LoadWordArticlePack( stack, read_buff );
		
		/// テクスチャ追加
        /// メッセージ用の作業テクスチャ
        mgCDrawManager pDraw = mglib.mgGetDrawManager();
		int wide = pDraw.GetScreenWidth();
		int high = pDraw.GetScreenHeight();
		
		// テクスチャのアライメントを調整
		if (wide % 64 != 0) {
			wide += 64 - (wide %  64);
		}
		
		if (high % 64 != 0) {
			high += 64 - (high %  64);
		}
		
		font_texwork = pTm.EnterTexture(tex_no, "meswinbg", null, wide, high, 32, null, 0, false);
		
		return 0;
	}

	public static void LoadWordArticlePack( mgCStack stack, FileBytePtr read_buff )
	{
		BytePtr		filep;
		int size;
		
		// The article and word tables load only if wa.pak loads; system messages are read from
		// read_buff in either case and then assigned.
		if (lang_func.LoadFile2_Lang( "meswin/wa.pak", ref read_buff)) {
			filep = (BytePtr)@file.GetPackFile(read_buff, "article.txt", out size);
			lang_func.LoadWordArticle (stack, filep, size);
			
			filep = (BytePtr)@file.GetPackFile(read_buff, "word.txt", out size);
			lang_func.LoadWordTable (stack, filep, size);
		}
		
		sysmes.LoadSystemMes(read_buff,  stack);
		sysmes.AssignSystemMessage(stack);
	}
	
	public static mgCTexture GetMessageWorkTexture()
	{
		return font_texwork;
	}	

	public static int GetMessageTexBlock()
	{
		// Index 0 is FONT_TYPE_MAIN, so this returns the block stored by LoadFontTexture, or -1
		// before that.
		return font_tex_b[0];
	}
	
	public static string GetSystemString(int mes_id)
	{
		return menu_mes.GetMesStringData(p_system_string, mes_id);
	}
	
	public static geff.CEffectMngr GetEffectManager()
	{
		return EffectMan;
	}
	
	public static CStrmManager GetStrmManager()
	{
		return StrmManager;
	}
	

	//----------------------------------
	// systemへのフレームレート情報wrapper
	public static eFRAMERATE GetNowFrameRate()
	{
		return mglib.mgGetDrawManager().GetFrameRate60();
	}

	
	//-------------------------------------------------
	// メッセージウィンドウの文字の表示速度取得
	// 1.7fは60fps時の文字描画スピード
	public static float getMessDrawSpeedRate()
	{
		eFRAMERATE frate = GetNowFrameRate();
		
		// 30 fps gives 1.0 and any other frame rate gives 0.5.
		if (frate == eFRAMERATE.FRMRATE_30) {
			return 1.0f;
		}
		
		return 0.5f;
	}

	
	//--------------------------------------------------

	public static IEnumerator SceneRefresh( string scene_name )
	{
        // Resources are unloaded and garbage is collected, then one frame passes before the scene
        // load and one more after it.
        ResourceUnloader.CallDirect();
        GarbageCollectManager.CollectDirect();
        yield return null;
        // LoadLevel して Unityの仕組みで動いている RenderToTexure を確実に破棄する
        Application.LoadLevel( scene_name );
        yield return null;
    }

}
