/*
 * Holds several independent pieces of game support code. BTL_AI_PARAM is a battle action and
 * status record whose Init resets every field and whose Copy overwrites one record from another.
 * fieldcmd_util is a set of static menu helpers. Those with bodies fetch the shared parts manager
 * from menu_base and show, move or fill parts addressed as offsets from a base id.
 * CTreasureManager keeps a linked list of chests: Load runs a script whose tag handlers append
 * nodes through static fields, and the query methods then find chests by admin id and count
 * unopened contents per map. MKEY_CTRL_ENV, Short2 and MPARTS_PRIM_GROUP_DEF are small data
 * holders for cursor grids and part definitions.
 */
using System;
using UnityEngine;

/// <summary>
/// バトルで使用する(メインの)各種ステータス(BTL_AI_PARAM)があるCppClass
/// </summary>
public class BTL_AI_PARAM : CppClass
{
    /// <summary>
    /// Single action slot: id, processing number, direction, range, target group and list id. The
    /// act_ arrays below hold three more slots with the same layout, indexed 0 to 2.
    /// </summary>
    public ACTION_LIST_E action_id;                                 /* 実行する戦闘アクションのID */
    public int action_no;                                           /* 戦闘アクションで実行される処理の番号 */
    public TARGET_DIR direction;                                    /* アクションの向き */
    public TARGET_RANGE range;                                      /* アクション実行範囲の指定 */
    public GROUP_ID target_group_id;                                /* アクション実行対象となるグループID */
    public int target_group_list_id;                                /* アクション実行対象となるグループ中リストID */

    /// <summary>
    /// Each act_ array is fixed at three entries, and Init and Copy loop over exactly 3, so
    /// changing the size means changing those loops too.
    /// </summary>
    public ACTION_LIST_E[] act_action_id = new ACTION_LIST_E[3];    /* 実行する戦闘アクションのID(Ver1.1以降の複数行動対応) */
    public int[] act_action_no = new int[3];                        /* 戦闘アクションで実行される処理の番号(Ver1.1以降の複数行動対応) */
    public TARGET_DIR[] act_direction = new TARGET_DIR[3];          /* アクションの向き */
    public TARGET_RANGE[] act_range = new TARGET_RANGE[3];          /* アクション実行範囲の指定 */
    public GROUP_ID[] act_target_group_id = new GROUP_ID[3];        /* アクション実行対象となるグループID(Ver1.1以降の複数行動対応) */
    public int[] act_target_group_list_id = new int[3];             /* アクション実行対象となるグループ中リストID(Ver1.1以降の複数行動対応) */

    public int action_count;                                        /* あらかじめ指定された行動回数 */
    public int action_count_max;                                    /* あらかじめ指定された行動回数(1度行動したら値は以降は不変) */
    public bool action_deny_metamorphose;                           /* 変身禁止発動かどうか */

    public int damage_sp;                                           /* 消費SP */

    public THREATEN threaten;                                       /* モンスターの威圧ターゲット */

    public long status_flag;                                        /* ステータス変化フラグ */
    public long br_status_flag;                                     /* ボタンリピート用一時保存ステータス変化フラグ */
    /// <summary>
    /// substatus and br_substatus have two entries, and status_timer, cause_stat_chg and
    /// stat_chg_by have 39, one per basic status index. Init and Copy hard-code 2 and 39 for the
    /// first four arrays but use stat_chg_by.Length for the last.
    /// </summary>
    public ACTION_SUBSTATUS_E[] substatus = new ACTION_SUBSTATUS_E[2]; /* サブステータス */
    public int[] br_substatus = new int[2];                         /* ボタンリピート用一時保存サブステータス */
    public int[] status_timer = new int[39];                        /* 基本ステータスの設定期間 */
    public ACTION_LIST_E[] cause_stat_chg = new ACTION_LIST_E[39];  /* 基本ステータスが該当アクションによって変化したかの保存用 */

    // Ver1.2 更新により追加ここから(Ver1.1のセーブデータとの互換性調整により最後に置いているので不必要に見える変数もあり)
    public BTL_CHARA_INFO[] stat_chg_by = new BTL_CHARA_INFO[39];   /* 基本ステータスを変化させたキャラ */
    public bool reserved_action;                                    /* 予約アクションかどうか */
    public bool while_round_action;                                 /* あらかじめ指定された連続行動かどうか */
    public int while_round_action_status;                           /* 予約アクションが大魔王によるものかどうかの判定用 */
    public bool is_confused_action;                                 /* 混乱状態による行動かどうか */
    public PLAYER_AI_TYPE playerAIType;                             /* 仲間モンスターAI種別 */
    public int roundFlags;                                          /* 処理結果によるラウンドフラグ */
    public int battleFlags;                                         /* 処理結果による戦闘フラグ */
    public GROUP_ID aim_group_id;                                   /* アクションによる情報取得の指定対象となるグループID */
    public int aim_group_list_id;                                   /* アクションによる情報取得の指定対象となるグループ中リストID */
    /// <summary>
    /// p_monster_data, p_action_data, p_damage_data and end_status_supplier are object references.
    /// Init drops them to null, and Copy makes the destination point at the same objects as the
    /// source, so a change made to one of those objects is seen through both records.
    /// </summary>
    public BTL_MONSTER_PARAM p_monster_data;                        /* モンスター専用情報 */
    public ACTION_DATA p_action_data;                               /* アクション専用情報 */
    public ACTION_DAMAGE p_damage_data;                             /* 実行したスキルを使ったキャラクターにまとめられたダメージ情報 */
    public BTL_END_STAT end_status;                                 /* 死亡状態の保存 */
    public BTL_CHARA_INFO end_status_supplier;                      /* 死亡状態の誘発元の保存 */
    public bool is_dropped_item;                                    /* 落とした道具をリストから削除するかどうか */
    public bool is_stole_item;                                      /* 盗んだ道具をリストから削除するかどうか */
    // Ver1.2 更新により追加ここまで

    public void Init()
    {
        // Puts the record into its idle state: no action, zeroed counters and flags, empty arrays
        // and null references. Target and aim groups fall back to HEROES with list id 0, and the
        // AI type falls back to GANGAN.
        action_id = ACTION_LIST_E.NULL;
        action_no = 0;
        direction = TARGET_DIR.NONE;
        range = TARGET_RANGE.NONE;
        target_group_id = GROUP_ID.HEROES;
        target_group_list_id = 0;

        for (int r = 0; r < 3; r++)
        {
            act_action_id[r] = ACTION_LIST_E.NULL;
            act_action_no[r] = 0;
            act_direction[r] = TARGET_DIR.NONE;
            act_range[r] = TARGET_RANGE.NONE;
            act_target_group_id[r] = GROUP_ID.HEROES;
            act_target_group_list_id[r] = 0;
        }

        action_count = 0;
        action_count_max = 0;
        action_deny_metamorphose = false;

        damage_sp = 0;

        threaten = THREATEN.NONE;

        status_flag = 0;
        br_status_flag = 0;
        for(int i = 0; i < 2; i++)
        {
            substatus[i] = ACTION_SUBSTATUS_E.NULL;
            br_substatus[i] = 0;
        }
        for(int i = 0; i < 39; i++)
        {
            status_timer[i] = 0;
            cause_stat_chg[i] = ACTION_LIST_E.NULL;
        }
        // stat_chg_by entries are references and are cleared to null; this loop's bound comes from
        // the array length rather than a literal.
        for(int i = 0; i < stat_chg_by.Length; i++)
        {
            stat_chg_by[i] = null;
        }
        reserved_action = false;
        while_round_action = false;
        while_round_action_status = 0;
        is_confused_action = false;
        playerAIType = PLAYER_AI_TYPE.GANGAN;
        roundFlags = 0;
        battleFlags = 0;
        aim_group_id = GROUP_ID.HEROES;
        aim_group_list_id = 0;
        p_monster_data = null;
        p_action_data = null;
        p_damage_data = null;
        end_status = BTL_END_STAT.NONE;
        end_status_supplier = null;
        is_dropped_item = false;
        is_stole_item = false;
    }

    /// <summary>
    /// Overwrites this record with src field by field. Array contents are copied element by element
    /// into this record's own arrays, so later writes to src's arrays do not reach this one. The
    /// stat_chg_by elements and the p_ and end_status_supplier fields are references, so both
    /// records end up sharing those objects. src must not be null.
    /// </summary>
    public void Copy(BTL_AI_PARAM src)
    {
        action_id = src.action_id;
        action_no = src.action_no;
        direction = src.direction;
        range = src.range;
        target_group_id = src.target_group_id;
        target_group_list_id = src.target_group_list_id;
        for (int r = 0; r < 3; r++)
        {
            act_action_id[r] = src.act_action_id[r];
            act_action_no[r] = src.act_action_no[r];
            act_direction[r] = src.act_direction[r];
            act_range[r] = src.act_range[r];
            act_target_group_id[r] = src.act_target_group_id[r];
            act_target_group_list_id[r] = src.act_target_group_list_id[r];
        }
        action_count = src.action_count;
        action_count_max = src.action_count_max;
        action_deny_metamorphose = src.action_deny_metamorphose;
        damage_sp = src.damage_sp;
        threaten = src.threaten;
        status_flag = src.status_flag;
        br_status_flag = src.br_status_flag;
        for (int i = 0; i < 2; i++)
        {
            substatus[i] = src.substatus[i];
            br_substatus[i] = src.br_substatus[i];
        }
        for (int i = 0; i < 39; i++)
        {
            status_timer[i] = src.status_timer[i];
            cause_stat_chg[i] = src.cause_stat_chg[i];
        }
        for (int i = 0; i < stat_chg_by.Length; i++)
        {
            stat_chg_by[i] = src.stat_chg_by[i];
        }
        reserved_action = src.reserved_action;
        while_round_action = src.while_round_action;
        while_round_action_status = src.while_round_action_status;
        is_confused_action = src.is_confused_action;
        playerAIType = src.playerAIType;
        roundFlags = src.roundFlags;
        battleFlags = src.battleFlags;
        aim_group_id = src.aim_group_id;
        aim_group_list_id = src.aim_group_list_id;
        p_monster_data = src.p_monster_data;
        p_action_data = src.p_action_data;
        p_damage_data = src.p_damage_data;
        end_status = src.end_status;
        end_status_supplier = src.end_status_supplier;
        is_dropped_item = src.is_dropped_item;
        is_stole_item = src.is_stole_item;
    }
}

/// <summary>
/// Static helpers for field menus. The methods with bodies look up the shared
/// CMenuPartsGroupManager from menu_base on every call. Popups are addressed by a base id plus
/// fixed offsets: +1 is the window, +4 the message, and +5 a part whose Y follows the cursor line.
/// </summary>
public static class fieldcmd_util
{
    public static void setpos_itemselect_position(int list_x, int list_y, int chara_id, bool next, int cursor_id, int waku_id, float speed = 0.6f)
    {
    }

    public static void UpdateDrawFieldReleaseLayer(int mode)
    {
    }

    public static void UpdateDrawFieldFontPrimString(CMenuPartsGroupManager pPman)
    {
    }

    public static void UpdateDrawFieldFontPrimString()
    {
    }

    /// <summary>
    /// メッセージの行幅からウィンドウの大きさを求める
    /// </summary>
    /// <param name="pPman"></param>
    /// <param name="win_id"></param>
    /// <param name="mess_id"></param>
    /// <param name="win_w"></param>
    /// <param name="win_h"></param>
    /// <returns> パーツマネージャが無い場合はfalse </returns>
    public static bool GetAdjustGraphicWindowWH(CMenuPartsGroupManager pPman, eMPTS_UNIQUE_ID win_id, eMPTS_UNIQUE_ID mess_id, out int win_w, out int win_h)
    {
        // Both outputs are zeroed first, so callers get 0 by 0 when the manager check fails and
        // false is returned.
        win_w = 0;
        win_h = 0;

        if (!pPman)
        {
            return false;
        }
        // Measures up to 12 message lines. max_w is the widest line, and gyou_cnt counts only
        // lines with a positive width, so empty lines anywhere are not counted in the height.
        int max_w = 0;
        int gyou_cnt = 0;

        //まずは必要なウィンドウの大きさを求める
        //最大値を求めて 行数→横幅に変換して文字数に+αして
        //最後に縦をきめるだけ
        for (int i = 0; i < 12; ++i)
        {
            int w = pPman.GetMessGyouW(mess_id, i);
            if (max_w < w)
            {
                max_w = w;
            }
            if (0 < w)
            {
                gyou_cnt++;
            }
        }
        // Adds 18*4 = 72 to the width, and 24 per line plus 17*4 = 68 to the height. Example: line
        // widths 200 and 150 with the rest 0 give win_w = 272 and win_h = 2*24 + 68 = 116. Before
        // returning true, the message part is moved to (0, -1) in its window.
        win_w = max_w + 18 * 4;         // 左右に
        win_h = 24 * gyou_cnt + 17 * 4; // 上下にプラス

        //あとはテキストを出して完成
        pPman.SetPos( mess_id, 0, -1 ) ;

        return true;
    }

    /// <summary>
    /// ポップアップウィンドウ描画設定
    /// </summary>
    /// <param name="popwin_id"></param>
    /// <param name="title"></param>
    /// <param name="win_w"></param>
    /// <param name="win_h"></param>
    /// <param name="line_w"></param>
    public static void UpdateDrawPopupWindowSetup(int popwin_id, string title, int win_w, int win_h, int line_w)
    {
        // Prepares a popup whose window part is popwin_id+1 and whose message part is popwin_id+4.
        CMenuPartsGroupManager  pPman   = menu_base.GetMenuPartsMan();

        if( !pPman )
        {
            return;
        }
        
        //横幅指定があっていないときは自動的に計算にまかせる
        if( win_w < 0 || win_h < 0 )
        {
            // A negative width or height makes both values be remeasured from the message lines,
            // replacing any non-negative value passed for the other one.
            GetAdjustGraphicWindowWH(pPman, (eMPTS_UNIQUE_ID)( popwin_id+1 ), (eMPTS_UNIQUE_ID)( popwin_id+4 ), out win_w, out win_h);
        }

        // Hides the field page mark and places the message part at (0, -1) inside its window.
        pPman.SetVisibilityEx(eMPTS_UNIQUE_ID.MUID_FRM_FLD_PAGEMARK, false);
        pPman.SetPos( ( eMPTS_UNIQUE_ID)( popwin_id+4 ), 0,-1);

        // GetAssignMessCls gives the message object tied to part popwin_id+4; its selection cursor
        // is set to -1 only when such an object is returned.
        CDQMes pMes = pPman.GetAssignMessCls((eMPTS_UNIQUE_ID)(popwin_id + 4));

        if (pMes)
        {
            pMes.SetSelectCursor(-1);
        }
    }

    /// <summary>
    /// ポップアップウィンドウ　メッセージ描画を指示
    /// </summary>
    /// <param name="popwin_id"></param>
    /// <param name="buff"></param>
    public static void UpdateDrawPopupWindowMesMake(eMPTS_UNIQUE_ID popwin_id, string buff)
    {
        CMenuPartsGroupManager pPman = menu_base.GetMenuPartsMan();

        if (!pPman)
        {
            return;
        }

        // This overload adds 4 to the enum value directly, so callers pass the popup's base id and
        // the text goes to its message part.
        pPman.MakeMess(popwin_id + 4, buff);
    }

    /// <summary>
    /// ポップアップウィンドウ　メッセージ描画を指示
    /// </summary>
    /// <param name="popwin_id"></param>
    /// <param name="mes_no"></param>
    public static void UpdateDrawPopupWindowMesMake(int popwin_id, int mes_no)
    {
        CMenuPartsGroupManager pPman = menu_base.GetMenuPartsMan();

        if (!pPman)
        {
            return;
        }
        // Same as the string overload, but the message is built from a message number; popwin_id
        // is an int, and the sum is cast to the part id.
        pPman.MakeMess((eMPTS_UNIQUE_ID)(popwin_id + 4), mes_no);
    }

    /// <summary>
    /// ポップアップウィンドウ カーソル描画
    /// </summary>
    /// <param name="popwin_id"></param>
    /// <param name="cursor_id"></param>
    /// <param name="pos_y"></param>
    public static void UpdateDrawPopupWindowCursor(int popwin_id, eMPTS_UNIQUE_ID cursor_id, int pos_y, bool direct)
    {
        CMenuPartsGroupManager pPman = menu_base.GetMenuPartsMan();
        if (!pPman)
        {
            return;
        }

        // direct selects SyncPositionMes, otherwise SyncPositionNextMes is used; both attach
        // cursor_id to line pos_y of the popup message with offset (-33, -2).
        if (direct)
        {
            pPman.SyncPositionMes((eMPTS_UNIQUE_ID)(popwin_id + 4), pos_y, cursor_id, -33, -2);
        }
        else
        {
            pPman.SyncPositionNextMes((eMPTS_UNIQUE_ID)(popwin_id + 4), pos_y, cursor_id, -33, -2);
        }

        pPman.SetPosY((eMPTS_UNIQUE_ID)(popwin_id + 5), 13 + 25 * pos_y);

        pPman.GetMessGyouW((eMPTS_UNIQUE_ID)(popwin_id + 4), pos_y);
    }

    /// <summary>
    /// アイテムのウィンドウを動かすための情報
    /// </summary>
    /// <param name="flag"></param>
    public static void UpdateDrawItemCommandFrame(bool flag)
    {
    }

    /// <summary>
    /// 仲間の青丸描画
    /// </summary>
    /// <param name="party_order"></param>
    public static void ActiveSpellTargetBlueMarker(int party_order)
    {
    }

    /// <summary>
    /// ステータス画面
    /// </summary>
    /// <param name="chara_id"></param>
    public static void UpdateDrawPersonSts(int chara_id)
    {
        // The refresh goes through GUIUtility.UpdateCharacterStatus, and chara_id is not passed to
        // it, so every call does the same refresh.
        GUIUtility.UpdateCharacterStatus();
    }

    /// <summary>
    /// ステータス画面
    /// </summary>
    public static void UpdateDrawPersonSts()
    {
        int i;

        // Runs the per-character overload for party slots 0 to 3, then sets the party face effect
        // to normal mode with argument 0.
        for (i = 0; i < 4; i++)
        {
            UpdateDrawPersonSts(i);
        }

        menu_parts_utl.UpdateDrawPartyFaceEffect(eFACE_EFFECT_MODE.FACE_EFFECT_MODE_NRL, 0);
    }

    // 持ち物ボード表示
    public static void UpdateMotimonoBoardDisplay()
    {
    }

    // 所持品画面
    public static void UpdateDrawPersonItem(int chara_id, int page = 0)
    {
    }

    // 所持品画面	equipment	
    public static void UpdateDrawEquipmentNoneItem()
    {
    }

    public static void setpos_itemselect_position(MKEY_FUNC_ARG callarg, int chara_id, int next, int cursor_id, int waku_id, float speed)
    {
    }

    // 所持品画面	コンテキストウィンドウ
    public static void check_itemboard_limmit(MKEY_FUNC_ARG callarg, int chara_id)
    {
    }

    /// <summary>
    /// 所持品画面　コンテキスト
    /// </summary>
    /// <param name="flag"></param>
    public static void UpdateDrawFieldItemWindowAnime(bool flag)
    {
    }

    /// <summary>
    /// 所持品画面　コンテキスト
    /// </summary>
    /// <param name="flag"></param>
    public static void UpdateDrawFieldItemSubWindowAnime(bool flag)
    {
    }

    /// アイテム画面
    public static void UpdateDrawFieldItemSymbolIcon(int item_no, int draw_id)
    {
    }

    public static void UpdateDrawEquipParamChangeColor(eMPTS_UNIQUE_ID _name_id, int _index_id, int bef, int aft)
    {
    }

    public static void UpdateDrawFieldNowSelectItemMessDataSyojiList(int unit_id, int syoji_list_pos)
    {
    }

    public static void UpdateDrawFieldNowSelectItemMessData(int unit_id, int item_no)
    {
    }

    ///<summary>
    ///所持品画面　now selection window...
    ///</summary>
    ///<param name="flag"></param>
    public static void UpdateDrawSetNowSelectItemInfo(bool flag)
    {
    }

    /// <summary>
    /// 所持品画面
    /// </summary>
    /// <param name="flag"></param>
    public static void UpdateDrawSetNowSelectItemCommentInfo(bool flag)
    {
    }

    /**************************************************************
     フィールド

    アイテム画面	
    **************************************************************/
    /** フィールド */
    public static void UpdateDrawSetActiveCharaFukidashi(int flag, int y)
    {
    }

    /// <summary>
    /// フィールド
    /// </summary>
    public static void UpdateDrawSetActiveCharaFukidashi_CharaID(bool flag, int chara_id)
    {
    }

    /** ゴールド表示 */
    public static void UpdateDrawGold()
    {
    }

    /// <summary>
    /// フィールド
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <param name="mode"></param>
    /// <param name="party_id"></param>
    public static void GetDrawPartyFacePos(out int x, out int y, eUPDATEDRAW_FACELIST_DISPLAY mode, int party_id)
    {
        x = 0;
        y = 0;
    }

    /// <summary>
    /// 仲間図メニュー全体用　位置
    /// </summary>
    /// <param name="mode"></param>
    public static void UpdateDrawPartyFacePos(int mode)
    {
    }

    /// システム メニュー関係
    public static void UpdateDrawPartyOrderFace(eUPDATEDRAW_FACELISTMODE mode = eUPDATEDRAW_FACELISTMODE.NORMAL)
    {
    }

    /**************************************************************
     フィールド

    パーティ編成画面	
    tgtOrderId  選択枠を表示させる仲間図のORDER_ID	0〜4で表示、それ以外の値で消灯
    ・もちものでは消灯させる必要あり	
    **************************************************************/
    /** フィールド */
    public static void UpdateDrawPartyFaceActive(int tgt_order_id)
    {
        CMenuPartsGroupManager pPman = menu_base.GetMenuPartsMan();

        if (!pPman)
        {
            return;
        }

        // Every thumbnail face from 0 to 4 is made visible first, so a face hidden by an earlier
        // call reappears before a new one is hidden.
        for (int i = 0; i < 5; i++)
        {
            pPman.SetVisibility(eMPTS_UNIQUE_ID.MUID_PARTY_THUMBNAIL_FACE0 + i, true, true);
        }

        if (0 <= tgt_order_id && tgt_order_id <= 4)
        {
            // The party order is turned into a character id. That id, not the order, picks which
            // thumbnail face is hidden below.
            int chaid = user_param.GetPartyCharaID(tgt_order_id);

            pPman.SetVisibilityEx(eMPTS_UNIQUE_ID.MUID_FLD_CHRSEL_WIN, true);

            pPman.SyncPosition(eMPTS_UNIQUE_ID.MUID_PARTY_WIN_FACE0 + tgt_order_id, eMPTS_UNIQUE_ID.MUID_FLD_CHRSEL_WIN, 0, 0);
            // Slot 4 uses a frame offset of (16, 12) inside the selection window, and slots 0 to 3
            // use (12, 6).
            if (tgt_order_id == 4)
            {
                pPman.SetPos(eMPTS_UNIQUE_ID.MUID_FLD_CHRSEL_WAKU, 16, 12);
            }
            else
            {
                pPman.SetPos(eMPTS_UNIQUE_ID.MUID_FLD_CHRSEL_WAKU, 12, 6);
            }
            pPman.SetVisibility(eMPTS_UNIQUE_ID.MUID_PARTY_THUMBNAIL_FACE0 + chaid, false, true);
        }
        else
        {
            pPman.SetVisibilityEx(eMPTS_UNIQUE_ID.MUID_FLD_CHRSEL_WIN, false);
        }
    }

    /// <summary>
    /// フィールド
    /// </summary>
    /// <param name="tgt_chara_id"></param>
    public static void UpdateDrawPartyFaceActiveCharaID(int tgt_chara_id)
    {
    }

    /// <summary>
    /// フィールド
    /// </summary>
    /// <param name="flag"></param>
    public static void UpdateDrawPartyFaceWindowAnime(bool flag)
    {
        CMenuPartsGroupManager pPman = menu_base.GetMenuPartsMan();

        // Runs the shared blink animation on the character selection window, switched on or off by
        // flag.
        menu_parts_utl.MenuPartsEasyAnimeBlink1(pPman, eMPTS_UNIQUE_ID.MUID_FLD_CHRSEL_WIN, flag);
    }

    /// <summary>
    /// フィールド
    /// </summary>
    /// <param name="flag"></param>
    public static void UpdateDrawPartyFaceSubWindowAnime(bool flag)
    {
    }
    public static void UpdateDrawPartyFaceSubWindowOnlyFlg(bool flag)
    {
    }

    /// <summary>
    /// 戦略トップからのいどう
    /// </summary>
    /// <param name="mode"></param>
    public static void UpdateDrawPartyDispalyParts(int mode)
    {
    }

    /// <summary>
    /// 青スコープ関係
    /// </summary>
    /// <param name="chara_id"></param>
    /// <param name="flag"></param>
    public static void UpdateDrawCharaBlueScope(int chara_id, int flag)
    {
    }

    public static void UpdateDrawCharaBlueScope(int onoff)
    {
    }

    /// <summary>
    /// フィールドステータス画面
    /// </summary>
    /// <param name="page"></param>		0:体力 1:戦闘 2:スキル
    public static void UpdateDrawStsCharaPage(int page)
    {
    }


    /// <summary>
    /// 作戦画面関係
    /// </summary>
    public static void UpdateDrawTacticsPersonString()
    {
        CMenuPartsGroupManager pPman = menu_base.GetMenuPartsMan();

        // Walks three rows, where row i looks up character id 1+i. A non-zero CheckCharaNowParty
        // result shows star marker i and moves tactics text i to it at offset (70, 32). Otherwise
        // the marker is hidden and the text is left where it was.
        for (int i = 0; i < 3; i++)
        {
            if ( user_param.CheckCharaNowParty( 1+i ) != 0)
            {
                pPman.SetVisibilityEx(eMPTS_UNIQUE_ID.MUID_FIELD_NAME_HOSHI + i, true);
                pPman.SyncPosition(eMPTS_UNIQUE_ID.MUID_SYSTEM_TACTICS_TEXT_1 + i, eMPTS_UNIQUE_ID.MUID_FIELD_NAME_HOSHI + i, 70, 32);
            }
            else
            {
                pPman.SetVisibilityEx(eMPTS_UNIQUE_ID.MUID_FIELD_NAME_HOSHI + i, false);
            }
        }
    }

    /// <summary>
    /// パーティメニュー、個別のATKDEF値更新
    /// </summary>
    /// <param name="flag"></param>
    public static void UpdateDrawPersonalAtkDefValue(bool flag)
    {
    }

    /// <summary>
    /// 作戦ウィンドウのスクリーンオフセット更新
    /// </summary>
    public static void UpdateDrawTacticsScrnOffset()
    {
    }

    /// <summary>
    /// 作戦画面の個別情報
    /// 更新
    /// </summary>
    /// <param name="page"></param>
    public static void UpdateDrawTacticsPageChange(int page)
    {
    }
    /// <summary>
    /// 作戦画面　並び順の表示切り替え
    /// </summary>
    public static void UpdateDrawTacticsPageChangeOrder(int page)
    {
    }

    public static void UpdateDrawGuidMessage(bool flag, eGUIDEMES_MODE make_id, int sp_vol = 0)
    {
    }
    ///////////////////////////////////////////
    // 画面設定からコピペ
    //////////////////////////////////////////

    //------- ミニカーソルの配置座標 ---------------
    // 2階層目 値を強度UIの左上とする
    static int MINICURSOR_OFS_CONFIG_TVWIDE(int _o) { return -12 + _o * 106; } // テレビの向き      ０or１
    /// <summary>
    /// Mini cursor offsets, including TVWIDE above, are linear in the option index _o: a base plus
    /// _o times a spacing. Example: TVWIDE(1) = -12 + 106 = 94, VOICE(2) = 52 + 48 = 100, and
    /// CAMERA(2) = 38 + 160 = 198.
    /// </summary>
    static int MINICURSOR_OFS_CONFIG_VOICE(int _o) { return 52 + _o * 24; }    // 音声再生機器      ０or１or２
    static int MINICURSOR_OFS_CONFIG_SE(int _o) { return 52 + _o * 24; }       // SE         全部、ロード以外、なし（０〜２）
    static int MINICURSOR_OFS_CONFIG_BGM(int _o) { return 52 + _o * 24; }      // BGM     ON/OFF,
    static int MINICURSOR_OFS_CONFIG_STEREO(int _o) { return 34 + _o * 70; }   // ステレオ/     モノラル(左/右）
    static int MINICURSOR_OFS_CONFIG_CAMERA(int _o) { return 38 + _o * 80; }   // カメラ情報          ０or１or２
};

/// <summary>
/// Cursor placement on a grid inside a window: pos is the offset within the grid, and wpos is the
/// window origin.
/// </summary>
public class MKEY_CTRL_ENV
{
    public Short4 grid_wh;
    public Short2 pos;					// position on grid
    public Short2 wpos;					// window position

    public MKEY_CTRL_ENV()
    {
    }

    /// <summary>
    /// Screen coordinate = window origin + grid offset. Example: wpos (100, 40) and pos (8, 24)
    /// give (108, 64). The short fields are widened to int before adding, so the sum cannot wrap at
    /// the short range.
    /// </summary>
    public int GetCrdX()
    {
        return (wpos.x + pos.x);
    }
    public int GetCrdY()
    {
        return (wpos.y + pos.y);
    }
    public int GetOfsX()
    {
        return pos.x;
    }
    public int GetOfsY()
    {
        return pos.y;
    }
    public int GetTopX()
    {
        return wpos.x;
    }
    public int GetTopY()
    {
        return wpos.y;
    }

    /// <summary>
    /// Copies all three fields into dest. pos and wpos are Short2 structs, so dest gets its own
    /// copies of those values.
    /// </summary>
    public void CopyTo(MKEY_CTRL_ENV dest)
    {
        dest.grid_wh = this.grid_wh;
        dest.pos = this.pos;				// position on grid
        dest.wpos = this.wpos;
    }
};
/// <summary>
/// Pair of 16-bit values, used here for grid offsets and window origins.
/// </summary>
public struct Short2 {
	public short x;
	public short y;

	public Short2(short v0, short v1) {
		this.x = v0;
		this.y = v1;
	}

}
// データ
public class CTreasureManager
{
    // 宝箱リスト
    public CList<CTreasure> treasure_list;

    // コンストラクタ
    public CTreasureManager()
    {
        // The list starts as null and stays empty until Load fills it.
        Initialize();
    }

    /// <summary>
    /// Static links to the manager and memory stack being loaded. The static tag handlers have no
    /// instance argument, so Load stores these before running the script, and a later Load on
    /// another manager replaces them.
    /// </summary>
    static CTreasureManager gpTreMan = null;
    static mgCStack gpTreStack = null;
    /// <summary>
    /// Maps script tag names to the static handlers: REVISION goes to _REVISION and TREASURE goes
    /// to _TREASURE.
    /// </summary>
    static SPI_TAG_PARAM[] treasure_tag = {
	new SPI_TAG_PARAM( "REVISION" ,_REVISION ),
	new SPI_TAG_PARAM( "TREASURE" ,_TREASURE ),
};
    #region メソッド	

    // 初期化
    public void Initialize()
    {
        // Drops the current list. Load calls this first, so loading replaces the earlier chests
        // rather than adding to them.
        treasure_list = null;
    }
    // 宝箱の状態を初期化
    public void ClearAllTreasureStatus()
    {
        // Sets every chest back to STATUS_NORMAL with stage 0, and does nothing when no list is
        // loaded.
        if (!treasure_list) return;

        for (CList<CTreasure> node = treasure_list.GetTop(); node != null; node = node.GetNext())
        {
            CTreasure treasure = node.pGetData();
            treasure.status = CTreasure.STATUS.STATUS_NORMAL;
            treasure.stage = 0;
        }
    }
    // マップ名から宝箱リストを取得
    public int GetListFromMapname(String map_name, CTreasure[] treasure, int index, int num)
    {
        // Collects up to num chests for a map into treasure[index] through treasure[index+num-1]
        // and returns how many were stored. With no list, it returns 0 and leaves the array
        // untouched; otherwise those num slots are nulled first, so unfilled slots read as null.
        if (!treasure_list) return (0);
        CList<CTreasure> node = treasure_list.GetTop();
        for (int i = 0; i < num; i++)
        {
            treasure[index + i] = null;
        }
        // --------------------------------------------------
        // ここから暫定対応
        String map_name2 = map_name;

        // 梁に上った時は名前を変える
        if ((map_name2 == "m03i07") || (map_name2 == "s01i03"))
        {
            // Either of these two names is looked up as s11i01, so both share that map's chests.
            map_name2 = "s11i01";
        }

        // ---------------------------------
        // 海底魔殿1,2,3,4,5阶段は地上にあるカウントする
        if (Conversion.strncmp(map_name2, "c05", 3) == 0)
        {
            // Names starting with c05 are searched under c01. Characters 0 and 1 are kept, the
            // third becomes 1, and the rest is appended, so c05i02 becomes c01i02 and c05 becomes
            // c01.
            String head = map_name2.Substring(0, 2);
            String rest = map_name2.Substring(3);
            map_name2 = head + "1" + rest;
        }
        // ---------------------------------
        // 裏ゾーマ城はゾーマ城のにカウントする
        if (Conversion.strncmp(map_name2, "x06", 3) == 0)
        {
            // Same rewrite for x06 prefixes, which become x05; for example, x06i01 becomes x05i01.
            String head = map_name2.Substring(0, 2);
            String rest = map_name2.Substring(3);
            map_name2 = head + "5" + rest;
        }
        // --------------------------------------------------
        int nums = 0;

        // A chest matches when its admin_id begins with the whole rewritten name and the next
        // character is a hyphen. So d01i01 picks d01i01-2, but not d01i010-2 or d01i02-2.
        int n = map_name2.Length;
        for (; node != null; node = node.GetNext())
        {
            // Stops once num chests are stored, so any further matches are dropped in list order.
            if (nums >= num) break;
            CTreasure ptr = node.pGetData();

            if (Conversion.strncmp(ptr.admin_id, map_name2, n) == 0)
            { // 前方一致
                String s = ptr.admin_id.Substring(n, 1);
                if (s == "-")
                {
                    treasure[index + nums] = ptr;
                    nums++;
                }
            }
        }
        return (nums);
    }
    // マップから宝箱の中身の個数を返す
    public int GetTreasureContentsNum(String map_name)
    {
        // Counts the chests on a map that hold an item and whose save flag is not yet set, adding
        // up the rooms under the map's three-character prefix.
        CScenario scenario = dq_main.SaveData.Scenario;
        // One 64-entry buffer is reused for every room; each GetListFromMapname call nulls its 64
        // slots and returns at most 64.
        CTreasure[] treasure = new CTreasure[64];
        int contents_no = 0;
        // オブジェクトと宝箱のリンク　xxxix(xx)		例	d01,d01i01
        int n = (map_name.Length < 3 ? map_name.Length : 3);
        String tmp = map_name.Substring(0, n);
        String map_id = tmp;
        // Pass r = 0 searches tmp itself. Passes 1 to 31 search tmp + i + two digits, or tmp + _ +
        // two digits for d01. Example for s05: s05, s05i01, and so on up to s05i31.
        for (int r = 0; r < 32; r++)
        {
            if ((r != 0) && (tmp != "d01"))
            {
                map_id = tmp + "i" + r.ToString("D2");
            }
            else if ((r != 0) && (tmp == "d01"))
            {
                map_id = tmp + "_" + r.ToString("D2");
            }

            // s is the first six characters of map_name. In each special case below, setting r to
            // 32 makes the first pass the last, so only the exact map_name is searched. The d04
            // test also matches on the prefix alone, so every d04 map is handled this way.
            int nn = (map_name.Length < 6 ? map_name.Length : 6);
            String s = map_name.Substring(0, nn);
            bool si02i = ((s == "s02i01") || (s == "s02i02"));
            if (si02i)
            {	// アルンハイム城は名前が別れてるけど一つの部屋なので、個別に拾う
                map_id = map_name;											// アルンハイム城は名前が別れてるけど一つの部屋なので、個別に拾う
                r = 32;														// アルンハイム城は名前が別れてるけど一つの部屋なので、個別に拾う
            }
            bool d04i01 = (tmp == "d04") || (s == "d04i01");
            if (d04i01 )	{	// 立体の祠は1つの部屋に二つリンクされているので、これも個別に拾う
                map_id = map_name;											// 立体の祠は1つの部屋に二つリンクされているので、これも個別に拾う
                r = 32;														// 立体の祠は1つの部屋に二つリンクされているので、これも個別に拾う
            }
            bool s13i01 = ((s == "s13i01") || (s == "s13i02"));
            if (s13i01) {	// ダーマの洞窟も部屋が分かれているので個別に拾う
                map_id = map_name;											// ダーマの洞窟も部屋が分かれているので個別に拾う
                r = 32;														// ダーマの洞窟も部屋が分かれているので個別に拾う
            }

            // Searching map_id also goes through the s11i01, c05 and x06 rewrites inside
            // GetListFromMapname.
            int nums = GetListFromMapname(map_id, treasure, 0, 64); // 部屋リストから宝箱を返す
            for (int j = 0; j < nums; j++)
            { // 部屋リストの数				
                CTreasure ptr = treasure[j];
                // Chests whose first item number is negative are skipped, and so are chests whose
                // save flag is already set in the scenario.
                if (ptr.item_no[0] < 0)
                {
                    continue;
                }
                if (scenario.GetTreasureFlag(ptr.save_flag)) continue; // フラグ
                contents_no++;
            }
        }
        // テドン以外の4人が仲間になっていない時は数えない
        if ((tmp == "m03") && (scenario.GetChapter(2) < 8))
        {
            // Fixed corrections follow the room loop. m03 drops 9 while chapter 2 is below 8, and
            // c01 and c05 drop 1. x06 drops 1, and becomes 0 while chapter 17 is below 2. c03
            // drops 2 while progress is below 17. Example: an x06 count of 5 gives 4, or 0 before
            // that chapter point.
            contents_no = contents_no - 9; // （3人）
        }
        // 夢見の塔下 神様の力が代行はしない 氷漬けを含む、教会への通路を介するシンリカム洞窟
        // 夢見の塔上 神様の力が代行はしない 氷漬けを含む、教会への通路を介するところ
        if ((tmp == "c01") || (tmp == "c05"))
        {
            contents_no = contents_no - 1;
        }
        // 裏ゾーマ城 神様の力が代行はしない スライム牧場をウロウロするところ
        if (tmp == "x06")
        {
            contents_no = contents_no - 1;
            if (scenario.GetChapter(17) < 2)
            {
                contents_no = 0;
            }
        }
        // 弁天の祠は神様の力が代行はしない 勇者ができるまで、金塊を吸い出すための宝箱が見えない
        if ((tmp == "c03") && (scenario.GetProgress() < 17))
        {
            contents_no = contents_no - 2;
        }

        return (contents_no);
    }
    // 指定アドレスの宝箱情報を返す
    public CTreasure GetTreasure(String name)
    {
        // Exact, case-sensitive match on admin_id, returning the first matching chest in list
        // order. A null or empty name, no list, or no match returns null.
        if (name == null) return (null);
        if (name == string.Empty) return (null);
        if (treasure_list == null) return (null);
        CList<CTreasure> node;
        CTreasure ret = null;
        for (node = treasure_list.GetTop(); node != null; node = node.GetNext())
        {
            CTreasure ptr = node.pGetData();

            if (ptr.admin_id == name)
            {
                ret = ptr;
                break;
            }
        }
        return (ret);
    }
    // 宝箱情報をファイルからロード
    public void Load(mgCStack mgstack, BytePtr fp, int size)
    {

        // Returns without changing anything when the stack or data check fails.
        if (!mgstack) return;
        if (!fp) return;
        Initialize();
        // The static fields must be set before Run, because _TREASURE reads gpTreMan and allocates
        // nodes from gpTreStack.
        gpTreMan = this;
        gpTreStack = mgstack;
        // Registers treasure_tag, gives the interpreter size bytes of script from fp, and runs it.
        CScriptInterpreter scp = new CScriptInterpreter();
        scp.SetTag(treasure_tag);
        scp.SetScript(fp, size);
        scp.Run();
    }

    static int _REVISION(SPI_STACK st, int n)
    {
        // Reads two strings, advancing st past each one, and writes them to the Unity log.
        String ver = strinput.spiGetStackString(st++);
        String cre = strinput.spiGetStackString(st++);
        Debug.Log("ver=" + ver + " :cre=" + cre);
        return (1);
    }
    static int _TREASURE(SPI_STACK st, int n)
    {
        // Argument order: the name, three (item type, item number) pairs, the save flag, and a key
        // only when n is at least 9. With 8 arguments, key stays 0.
        int[] item_no = new int[3];
        int[] item_type = new int[3];
        // ファイル読み込み
        String name = strinput.spiGetStackString(st++);

        item_type[0] = strinput.spiGetStackInt(st++);
        item_no[0] = strinput.spiGetStackInt(st++);
        item_type[1] = strinput.spiGetStackInt(st++);
        item_no[1] = strinput.spiGetStackInt(st++);
        item_type[2] = strinput.spiGetStackInt(st++);
        item_no[2] = strinput.spiGetStackInt(st++);
        int flag = strinput.spiGetStackInt(st++);
        int key = 0;
        if (n >= 9)
        {
            key = strinput.spiGetStackInt(st++);
        }

        // The node comes from the stack saved by Load; if allocation yields null, the chest is
        // skipped and 0 is returned.
        CList<CTreasure> node = mg_memory.NEW<CList<CTreasure>>(gpTreStack);
        if (node == null) return (0);

        CTreasure node2 = node.pGetData();
        node2.admin_id = name;
        node2.item_type[0] = item_type[0];
        node2.item_type[1] = item_type[1];
        node2.item_type[2] = item_type[2];
        node2.item_no[0] = item_no[0];
        node2.item_no[1] = item_no[1];
        node2.item_no[2] = item_no[2];
        node2.save_flag = flag;
        node2.key = key;

        // The first stored node becomes the list head, and later nodes are added at its end with
        // AddLast, so chests keep the order in which the handler is called.
        if(gpTreMan.treasure_list == null) gpTreMan.treasure_list = node;
        else gpTreMan.treasure_list.AddLast(node);

        return (1);
    }
    #endregion
};
/// <summary>
/// Definition of one part primitive: its id, parent id, alpha, position, primitive type, an
/// attached primitive object and an attribute value.
/// </summary>
public class MPARTS_PRIM_GROUP_DEF
{
	// PRIM ********************
	// 文字号とグループの関連を結ぶ
	public eMPTS_UNIQUE_ID name_id;	// 文字列番号
	public eMPTS_UNIQUE_ID parent_name_id;
	public float alpha;
	public short x;
	public short y;
	public eMPRIMTYPE_ m_prim_type;
	public object prim_address;	// m_prim_dataのアドレスを入れる
	public short m_g_attr;

	public MPARTS_PRIM_GROUP_DEF(eMPTS_UNIQUE_ID name_id, eMPTS_UNIQUE_ID parent_name_id, string tex_name, float alpha, short x, short y, eMPRIMTYPE_ prim_type, object prim_address, short g_attr = 0)
	{
		this.name_id = name_id;
		this.parent_name_id = parent_name_id;
		this.alpha = alpha;
		this.x = x;
		this.y = y;
		this.m_prim_type = prim_type;
		this.prim_address = prim_address;
		this.m_g_attr = g_attr;
	}
	/// <summary>
	/// Builds an empty entry with MUID_NONE ids, zero alpha and position, type NONE and a null
	/// primitive; the int argument only selects this overload.
	/// </summary>
	public MPARTS_PRIM_GROUP_DEF(int dummy): this(eMPTS_UNIQUE_ID.MUID_NONE, eMPTS_UNIQUE_ID.MUID_NONE, null, 0f, 0, 0, eMPRIMTYPE_.NONE, null, 0)
	{
	}
}	
