/*
 * Decides whether the field warp spells may start and runs the pop-up shown when an item is found.
 * CheckRoolaBoot, CheckShortcutRoolaBoot and CheckRilemitBoot each work out a numeric type from
 * the control character's foot polygon, the scene's rula flag, the scenario chapter and the map
 * tables. Each returns true only when that type is the allowed value, and hands the type back
 * through err_type. The find-item part is a state machine held in static fields: FindItemEntry
 * records the item and starts loading its image, and FindItemStep advances find_item_prog each
 * frame through loading, entry and waiting. FindItemDraw steps the control once it is showing, and
 * FindItemRelease disposes what was loaded.
 */
using UnityEngine;

static public class dq_evboot
{
    /// <summary>
    /// These reserved numbers take their image from the common battle asset instead of the item
    /// icon prefab.
    /// </summary>
    public const int FIND_ITEM_NO_MAP = 1000;
    public const int FIND_ITEM_NO_GOLD = 1001;

    /// <summary>
    /// find_item_no, find_item_prog and find_item_pos hold the pop-up state; find_item_prog is 0
    /// when idle and 1 to 3 while a pop-up is in progress.
    /// </summary>
    private static int			find_item_no;
    private static short		find_item_prog;
    private static Vector3		find_item_pos;
    private static AssetAccessor find_item_asset;

    static public void StaticInit()
    {
        find_item_no = -1;
        find_item_prog = 0;
        // Expects Release or FindItemRelease to have disposed the asset before this runs again.
        Debug.Assert(find_item_asset == null);
    }

    public static void Release()
    {
        FindItemRelease();
    }

    /// <summary>
    /// Turns off system messages and cancels and pauses field block loading and x05map loading
    /// before an event; a missing scene skips all of it.
    /// </summary>
    static public void PreEventFunc(dqCScene scene)
    {
        if (!scene) return;

        dq_mes.SysMessageOff(scene);
        dq_mes.InitMessPlayerParam();
        dq_fieldmap.CancelLoadFieldBlock();
        dq_fieldmap.PauseLoadFieldBlock(true);

        x05map.CancelLoadMapAnkokuMajyo(scene);
        x05map.PauseAnkokuMajyo(true);

        return;
    }


    //-------------------------------------------------------------------
    /*!
     *@brief	ルーラ失敗終了コマンド
     *@param	scene シーン
     */
    //-------------------------------------------------------------------
    static public bool RulaFailCommandEnd(dqCScene pScene)
    {
        CSceneEventData event_data = pScene.GetEventData();
        // Only types 1 and 3 count here; every other value, including the allowed 0, returns
        // false.
        if (event_data.rula_type == 3 || event_data.rula_type == 1) return true;
        return false;
    }

    //-------------------------------------------------------------------
    /*!
     *@brief	ルーラ起動チェック
     */
    //-------------------------------------------------------------------
    static public bool CheckRoolaBoot(dqCScene scene, DQ_CMDENDACT boot_rula_type, int roola_map_no)
    {
        // This overload discards the type and leaves the event data filled in.
        int foo;

        return CheckRoolaBoot(scene, boot_rula_type, roola_map_no, false, out foo);
    }

    static public bool CheckRoolaBoot(dqCScene scene, DQ_CMDENDACT boot_rula_type, int roola_map_no, bool initialize, out int err_type)
    {
        int		rula_flag = scene.GetRulaFlag();
        CSceneEventData	evData = scene.GetEventData();

        // Clearing first means each call starts from rula_type 0, and only the checks below can
        // change it.
        evData.Initialize();

        /* ルーラ起動データを作成 */
        evData.rula_mapno = roola_map_no;
        evData.rula_type = 0;

        if (boot_rula_type == DQ_CMDENDACT.DQ_CMDENDACT_TAMASHI)
        {	/* 魂をチェック。大神殿の場合は光をYES */
            int ev_no = 0;
            // If the rula flag is set but CheckX05Tamashii matches, the flag is cleared so the
            // later flag branch does not force type 3.
            if (1 <= rula_flag && CheckX05Tamashii(ref ev_no) != 0)
            {
                rula_flag = 0;
            }
        }

        if (boot_rula_type == DQ_CMDENDACT.DQ_CMDENDACT_RULA ||
            boot_rula_type == DQ_CMDENDACT.DQ_CMDENDACT_TAMASHI)
        {/* ルラフラフを乗っている上にいる場合はイベントを起こさない */
            int rula_lead = 0;

            /*ルーラヘッドチェック */
            CCharacter2 pCChara = scene.GetControlChara();
            if (pCChara)
            {
                CCPoly pCPoly;
                Vector3 pos = pCChara.GetPosition();
                // Either of two sources can set rula_lead: the polygon under the character's
                // current position, or the controller's cached foot polygon. It needs the
                // RULA_HEAD bit on a polygon that is not NOT_MOVE_CHARA.
                if (dq_move.GetCharaFootColPoly(scene, pos, out pCPoly, COLATR_CHARA_PASS.CTRLCHR) != 0)
                {	/* プレイヤー足元の属性を調べる。 */
                    if (pCPoly.attr.pass != COLATR_CHARA_PASS.NOT_MOVE_CHARA
                        && (pCPoly.attr.pass & COLATR_CHARA_PASS.RULA_HEAD) != 0)
                    {
                        rula_lead = 1;
                    }
                }
                /* コントロールキャラクタの場合は足元から取れる。 */
                if (dq_ctrl.main_ctrl_info.g_MoveInfo.foot != false
                    && dq_ctrl.main_ctrl_info.g_MoveInfo.fpoly.attr.pass != COLATR_CHARA_PASS.NOT_MOVE_CHARA	/* 何かの上にいる*/
                    && (dq_ctrl.main_ctrl_info.g_MoveInfo.fpoly.attr.pass & COLATR_CHARA_PASS.RULA_HEAD) != 0
                    )
                {
                    rula_lead = 1;
                }
                
            }
        
            /* ルーラー地図から進んだり戻ったりした時イベントが起こるのを防ぐため */
            CScenario	scenario = dq_main.SaveData.Scenario;
            int chapter=scenario.GetChapter(10);
            // The map table value is the base. The chain below replaces it in priority order: rula
            // flag first, then rula_lead, then the chapter check, so a set flag wins over standing
            // on the head.
            evData.rula_type = (sbyte)dq_mapinfo.CheckRulaMap(dq_mapjump.GetNowMapNo());

            if (1 <= rula_flag)
            {/**	夜ならイベントなしで飛んでいく。 */
                evData.rula_type = 3;
            }else if (rula_lead != 0)
            {	/* ルラフラフ上に乗っていたら。 */
                evData.rula_type = 2;
            }else if (8 <= chapter && chapter <= 10)
            {/* リメイク仕様大神殿検証中 */
                // Within chapters 8 to 10 only these two destinations force type 3; any other
                // destination keeps the map table value.
                if (roola_map_no == dq_mapinfo.SearchMapNo("s09"))
                    evData.rula_type = 3;	/* 天神塔にはイベントなしで飛んでいく章 */
                else if (roola_map_no == dq_mapinfo.SearchMapNo("x03i05"))
                    evData.rula_type = 3;		/* ルビスの間にはイベントなしで飛んでいく章 */
            }
            
            // This runs after the chain, so in a yami world it sets type 1 even when an earlier
            // branch chose 2 or 3.
            if (boot_rula_type == DQ_CMDENDACT.DQ_CMDENDACT_TAMASHI)
            {	/* 悪魔神官は闇のままルーラを使用できる。*/
                if (dq_mapinfo.IsYamiWorld(dq_mapjump.GetNowMapNo()))
                    evData.rula_type = 1;
            }
        }
	
	    // The debug switch is checked last and overrides every earlier result with 0, the allowed
	    // value.
	    if (mloop.DebugInfo.CheckAlwaysFlag(eDBG_VIEW_AL.RULA_FORCEON)) evData.rula_type = 0;

        // 船放置チェック
        if ( evData.rula_type == 0 )
        {
            // The ship block is recorded only for an allowed warp. GetRulaShipPlaceBlock is called
            // twice, once to test and once to store.
            if ( dq_mapinfo.GetRulaShipPlaceBlock(evData.rula_mapno) != null )
            {
                dq_main.SaveData.UserData.ShipBlock = dq_mapinfo.GetRulaShipPlaceBlock(evData.rula_mapno);
            }
        }

        bool b = (evData.rula_type == 0);
        err_type = evData.rula_type;

        // With initialize set, the event data is cleared after the result is read, so the caller
        // keeps only the return value and err_type.
        if (initialize)
            evData.Initialize();

        return b;
    }

    //-------------------------------------------------------------------
    /*!
     *@brief	リレミト起動チェック
     */
    //-------------------------------------------------------------------
    static public bool CheckRilemitBoot(dqCScene scene, int boot_rula_type, int rilemit_map_no)
    {
        int	err_type;
        return CheckRilemitBoot(scene, boot_rula_type, rilemit_map_no, false, out err_type);
    }

    static public bool CheckRilemitBoot(dqCScene scene, int boot_rula_type, int rilemit_map_no, bool initialize, out int err_type)
    {
        // err_type is set up front so it holds 0 on the early return for a missing scene.
        err_type = 0;

        if (!scene) return false;

        /* ルーラ起動データを作成 */
        CSceneEventData eventData = scene.GetEventData();
        eventData.Initialize();
        // Here 4 is the allowed value; the checks below replace it with 5 for a blocked foot
        // polygon or map, and with 3 when the rula flag is set.
        eventData.rula_type = 4;

        int rilemit_lead = 0;

        /*リレミトヘッドチェック */
        CCharacter2 pCChara = scene.GetControlChara();
        if (pCChara)
        {
            CCPoly pCPoly;
            Vector3 pos = pCChara.GetPosition();
            if (dq_move.GetCharaFootColPoly(scene, pos, out pCPoly, COLATR_CHARA_PASS.CTRLCHR) != 0)
            {	/* プレイヤー足元の属性を調べる。 */
                if (pCPoly.attr.pass == COLATR_CHARA_PASS.NOT_RILEMITO)
                {
                    rilemit_lead = 1;
                }
            }
        }

        if (rilemit_lead != 0)
        {
            eventData.rula_type = 5;
        }
        if (!dq_mapinfo.CheckRelemitoMap(rilemit_map_no))
        {
            eventData.rula_type = 5;
        }
        // This is checked last, so a nonzero rula flag gives 3 even when an earlier check gave 5.
        if (scene.GetRulaFlag() != 0)
        {/**	夜ならイベントなしで飛んでいく。 */
            eventData.rula_type = 3;
        }

        bool b = (eventData.rula_type == 4);
        err_type = eventData.rula_type;

        if (initialize)
            eventData.Initialize();

        return b;
    }

    //-------------------------------------------------------------------
    /*!
     *@brief	口笛起動チェック
     */
    //-------------------------------------------------------------------
    static public int CheckWhitleBoot()
    {
        int	ev_no = 0;

        // The tile number is read only when move info exists; otherwise ev_no stays 0 and the
        // function returns 0.
        MoveCheckInfo pCMoveInfo = dq_main.GetCtrlMoveInfo();
        if (pCMoveInfo)
        {
            ev_no = dq_ctrl.main_ctrl_info.GetEncountTileNo();
        }

        if (mloop.GetMainScene().GetEncountFlag() == false) return 0;	// モンスター出現しないフラグがたっているとき
        // A tile number is returned only on maps that allow normal encounters and only when it is
        // positive. 2902 is swapped for 2910 when CheckKairyuEncount returns false.
        if (dq_mapinfo.IsBootNormalEncount(dq_mapjump.GetNowMapNo()) && ev_no > 0)
        {
            /* エリア2の海リズム起動はfmap_getencountevno内でやっている */
            if (ev_no == 2902 && dq_encounter.CheckKairyuEncount() == false)
            {
                ev_no = 2910;	/* エリア2では海流でイベントが発動する */
            }
            return ev_no;
        }
        return 0;
    }

    //-------------------------------------------------------------------
    /*!
     *@brief	大神殿専用チェック UI発動
     *@param	ev_no conv_no
     *@retval	0:非該当
     *@retval	1:該当
     */
    //-------------------------------------------------------------------
    static public int CheckX05Tamashii(ref int ev_no)
    {
        // All three conditions must hold; on no match ev_no is left as passed in and 0 is
        // returned.
        CScenario pCScenario = dq_main.SaveData.Scenario;
        string map_name = dq_mapinfo.GetMapName(dq_mapjump.GetNowMapNo());

        if (pCScenario.GetBitFlag(651) &&
            map_name != null && Conversion.strcmp(map_name, "x05") == 0 &&
            pCScenario.GetChapter(17) == 1)
        {
            ev_no = 1004;
            return 1;
        }
        return 0;
    }

    /// <summary>
    /// Returns the first item number of the treasure registered under the part's ID. It returns -1
    /// when there is no manager, no treasure at that part, or the treasure's save flag is already
    /// set.
    /// </summary>
    static public int GetTreasureContents(CMapParts pParts)
    {
        CMapParts pMapParts = pParts;

        CTreasureManager pCTreasureMan = ScriptFunc.GetTreasureManager();
        if (pCTreasureMan == null)
        {
            return -1;	// 宝箱リストないよエラー
        }

        CTreasure pCTreasure = pCTreasureMan.GetTreasure(pMapParts.GetPartsID());
        if (pCTreasure == null)
        {
            return -1;	//	その場所に宝箱はないよエラー
        }

        int item_no = pCTreasure.item_no[0];
        CScenario pCScenario = dq_main.SaveData.Scenario;
        bool bFlag = pCScenario.GetTreasureFlag(pCTreasure.save_flag);
        if (bFlag)
        {	/* 拾った宝箱フラグが上がってる */
            return -1;
        }
        return item_no;
    }

    static private UnityEngine.Texture GetFindItemTexture(int item_no, out UnityEngine.Vector4 uvwh)
    {
        UnityEngine.Texture pTexture = null;
        float u0, v0, u1, v1;
        u0 = v0 = u1 = v1 = 0;

        // Map and gold use a 36 by 32 pixel region at x 476 of the asset's main texture, with V
        // measured from the top. With a 512 by 512 texture, gold gives u 0.9297 to 1.0 and v 0.875
        // to 0.9375, and map gives v 0.9375 to 1.0. If the asset is null or still loading, the
        // texture stays null and all four values stay 0.
        if (item_no == FIND_ITEM_NO_GOLD)
        {
            if (find_item_asset != null && find_item_asset.isLoaded)
            {
                UnityEngine.Material pCMaterial = find_item_asset.getMainObject as UnityEngine.Material;
                pTexture = pCMaterial.GetTexture("_MainTex");
                u0 = 476.0f / pTexture.width;
                u1 = (476.0f + 36.0f) / pTexture.width;
                v0 = 1 - (64.0f / pTexture.height);
                v1 = 1 - ((64.0f - 32.0f) / pTexture.height);
            }
        }else if (item_no == FIND_ITEM_NO_MAP)
        {
            if (find_item_asset != null && find_item_asset.isLoaded)
            {
                UnityEngine.Material pCMaterial = find_item_asset.getMainObject as UnityEngine.Material;
                pTexture = pCMaterial.GetTexture("_MainTex");
                u0 = 476.0f / pTexture.width;
                u1 = (476.0f + 36.0f) / pTexture.width;
                v0 = 1 - (32.0f / pTexture.height);
                v1 = 1 - ((32.0f - 32.0f) / pTexture.height);
            }
        }
        else
        {
            // Every other item number gets its texture and coordinates from the item icon table.
            pTexture = itemicon.GetItemIconTexXYWH(item_no, out u0, out v0, out u1, out v1);
        }

        uvwh.x = u0;
        uvwh.y = v0;
        uvwh.z = u1;
        uvwh.w = v1;

        return pTexture;
    }

    static public void FindItemEntry(int item_no, UnityEngine.Vector3 pos)
    {
        // A pop-up that is still active, such as one cut off by a battle, is destroyed and its
        // assets released before the new one starts.
        if (App.mainEvent.mScriptData.mFindItemCtrl.IsActive())
        {	/* 戦闘に移行したとき吹っ飛ばれて帰ってくる場合 */
            App.mainEvent.mScriptData.mFindItemCtrl.Destroy();
            FindItemRelease();
        }

        if (find_item_asset != null)
        {
            AssetAccessor.Dispose(ref find_item_asset);
        }
        find_item_no = item_no;
        // Setting state 1 hands control to FindItemStep, which waits for the load started below.
        find_item_prog = 1;
        find_item_pos = pos;

        if (find_item_no == FIND_ITEM_NO_MAP || find_item_no == FIND_ITEM_NO_GOLD)
        {
            // The common battle asset loads asynchronously; FindItemStep polls isLoaded before
            // moving on.
            find_item_asset = App.assetManager.LoadDataAsync(dq_battle.GetBtCommonFilename(), false);
        }
        else
        {
            if ( itemicon.IsLoadItemIconPrefab() == false )
            {
                itemicon.LoadItemIconPrefab();
            }
        }
    }
    static public void FindItemStep(dqCScene scene)
    {
        // The scene is handed to the control every frame, before the state is checked.
        App.mainEvent.mScriptData.mFindItemCtrl.SetScene(scene);

        switch (find_item_prog)
        {
        case 0:
            break;
        case 1:
            bool b = true;

            // In state 1, map and gold wait for the async asset, and a null asset leaves b true.
            // Other items wait for the icon prefab and create the icon once it is loaded.
            if (find_item_no == FIND_ITEM_NO_MAP || find_item_no == FIND_ITEM_NO_GOLD)
            {
                if (find_item_asset != null)
                {
                    b = find_item_asset.isLoaded;
                }
            }
            else
            {
                if (itemicon.IsLoadItemIconPrefab())
                {
                    itemicon.CreateItemIconPrefab();
                    b = true;
                }
                else
                {
                    b = false;
                }
            }

            // The state advances only when ready; otherwise the same check repeats next frame.
            if (b) find_item_prog++;
            break;
        case 2:
            // エントリー
            App.mainEvent.mScriptData.mFindItemCtrl.Entry(find_item_no, find_item_pos);
            UnityEngine.Texture pTexture;
            UnityEngine.Vector4 uvwh;
            
            pTexture = GetFindItemTexture(find_item_no, out uvwh);
            App.mainEvent.mScriptData.mFindItemCtrl.Draw(pTexture, uvwh.x, uvwh.y, uvwh.z, uvwh.w);

            find_item_prog++;
            break;
        case 3:
            // Once the control reports inactive, its assets are released and the state returns to
            // 0, which also stops FindItemDraw from stepping it.
            if (App.mainEvent.mScriptData.mFindItemCtrl.IsActive() == false)
            {
                FindItemRelease();
                find_item_prog = 0;
            }
            break;
        }
    }

    static public void FindItemDraw(dqCScene scene)
    {
        // find_item_no keeps its last value after a pop-up ends, so the state test is what stops
        // the stepping.
        if (0 < find_item_no && 3 <= find_item_prog)
        {
            App.mainEvent.mScriptData.mFindItemCtrl.Step();
        }
    }

    /// <summary>
    /// Disposes the common asset if one is held. If the icon prefab is loaded, it destroys the icon
    /// and then unloads the prefab; with nothing loaded it does nothing.
    /// </summary>
    static private void FindItemRelease()
    {
        if (find_item_asset != null)
        {
            AssetAccessor.Dispose(ref find_item_asset);
        }
        if (itemicon.IsLoadItemIconPrefab())
        {
            itemicon.DestroyItemIcon();
            itemicon.UnloadItemIconPrefab();
        }
    }

    static public int	is_event_end()
    {
        int	ret	= 0;
        // Returns 1 while the main control mode is CM_EVENT and 0 otherwise.
        if ( dq_main.GetMainCtrlMode() == CM.CM_EVENT ) {
            ret	= 1;
        }
        return	ret;
    }

    //-------------------------------------------------------------------
    /*!
     *@brief	ルーラ起動チェック
     */
    //-------------------------------------------------------------------
    static public bool CheckShortcutRoolaBoot(dqCScene scene, DQ_CMDENDACT boot_rula_type, int roola_map_no, out int err_type)
    {
        // Makes the same decision as CheckRoolaBoot but on a local value. It never clears or fills
        // the scene's event data and never stores the ship block.
        int rula_flag = scene.GetRulaFlag();
        int bRet = 0;

	    if (boot_rula_type == DQ_CMDENDACT.DQ_CMDENDACT_TAMASHI){	/* 魂をチェック。大神殿の場合は光をYES */
            int ev_no = 0;
		    if (1 <= rula_flag && CheckX05Tamashii(ref ev_no) != 0){
			    rula_flag = 0;
		    }
	    }

        if (boot_rula_type == DQ_CMDENDACT.DQ_CMDENDACT_RULA ||
            boot_rula_type == DQ_CMDENDACT.DQ_CMDENDACT_TAMASHI)
        {/* ルラフラフを乗っている上にいる場合はイベントを起こさない */

            int rula_lead = 0;
            
            /*ルーラヘッドチェック */
            CCharacter2	pCChara = scene.GetControlChara();
            if (pCChara )
            {
                CCPoly pCPoly;
                Vector3 vPos = pCChara.GetPosition();
                if (dq_move.GetCharaFootColPoly(scene, vPos, out pCPoly, COLATR_CHARA_PASS.CTRLCHR) != 0)
                {	/* プレイヤー足元の属性を調べる。 */
                    if (pCPoly.attr.pass != COLATR_CHARA_PASS.NOT_MOVE_CHARA
                        && (pCPoly.attr.pass & COLATR_CHARA_PASS.RULA_HEAD) != 0
                        )
                    {
                        rula_lead = 1;
                    }
                }
                /* コントロールキャラクタの場合は足元から取れる。 */
                if (dq_ctrl.main_ctrl_info.g_MoveInfo.foot	!= false
                    && dq_ctrl.main_ctrl_info.g_MoveInfo.fpoly.attr.pass != COLATR_CHARA_PASS.NOT_MOVE_CHARA	/* 何かの上にいる*/
                    && (dq_ctrl.main_ctrl_info.g_MoveInfo.fpoly.attr.pass & COLATR_CHARA_PASS.RULA_HEAD) != 0)
                {
                    rula_lead = 1;
                }
            }

		    /* ルーラー地図から進んだり戻ったりした時イベントが起こるのを防ぐため */
            CScenario scenario = dq_main.SaveData.Scenario;
            int chapter = scenario.GetChapter(10);
            // The priority order matches CheckRoolaBoot. For any other spell type bRet stays 0, so
            // the warp is allowed.
            bRet = (sbyte)dq_mapinfo.CheckRulaMap(dq_mapjump.GetNowMapNo());

            if (1 <= rula_flag)
            {/**	夜ならイベントなしで飛んでいく。 */
                bRet = 3;
            }else if (rula_lead != 0)
            {	/* ルラフラフ上に乗っていたら。 */
                bRet = 2;
            }else if (8 <= chapter && chapter <= 10)
            {/* リメイク仕様大神殿検証中 */
                if (roola_map_no == dq_mapinfo.SearchMapNo("s09"))
                    bRet = 3;	/* 天神塔にはイベントなしで飛んでいく章 */
                else if (roola_map_no == dq_mapinfo.SearchMapNo("x03i05"))
                    bRet = 3;		/* ルビスの間にはイベントなしで飛んでいく章 */
            }

            if (boot_rula_type == DQ_CMDENDACT.DQ_CMDENDACT_TAMASHI)
            {	/* 悪魔神官は闇のままルーラを使用できる。*/
                if (dq_mapinfo.IsYamiWorld(dq_mapjump.GetNowMapNo()))
                    bRet = 1;
            }
        }
	
	    // As in CheckRoolaBoot, the debug switch comes last and forces 0.
	    if (mloop.DebugInfo.CheckAlwaysFlag(eDBG_VIEW_AL.RULA_FORCEON)) bRet = 0;

        bool b = (bRet == 0);
        err_type = bRet;
        return	b;
    }

}
