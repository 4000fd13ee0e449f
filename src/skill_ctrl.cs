/*
 * Sets up the skill point allocation windows for one unit. DQMenuPPCtrlInit picks five message
 * windows, lays them out hidden, and fills the shared bp_ctrl_info with each of five categories'
 * current values and a limit based on level. The windows are newly created when the main loop is
 * in menu mode and are otherwise taken from the command windows. In menu mode it shows them at
 * once through start_skill_pp. DQMenuPPCtrlKey reports whether key input must be ignored.
 */
using UnityEngine;

//-----------------------------------------------------------------------------
//-- アプリ固有バトルマジック ？、？、使用コントロール
//-----------------------------------------------------------------------------
public static class skill_ctrl
{
	//-------------------------------------------------------------------------
	//---アプリ固有バトルマジック用コントロールワーク

	//-- SHIP = SKILL_SHIP
	//-------------------------------------------------------------------------
    public enum BP_CTRL
    {
        MAX = 5,    //パラメータ最大数＝この数字分点が加算可能
        KEYMAX = 5
    };
    

    /// <summary>
    /// Shared work area used by start_skill_pp and DQMenuPPCtrlInit; the static constructor creates
    /// it and DestroyTest sets it to null.
    /// </summary>
    public static BP_CTRL_INFO bp_ctrl_info;

    public const int SKSHOP_MESNO = 18000;
    public const int SKSHOP_MESNO_SYS = 5400;
    public static char _now_skill_teach_unit_id;
    public static int skill_shop_commment_no;

    //-------------------------------------------------------------------------
    static skill_ctrl()
    {
        bp_ctrl_info = new BP_CTRL_INFO();
    }

    //-------------------------------------------------------------------------
    public static void start_skill_pp()
    {
        //送り矢印はOFF
        dq_battle.BtlMess.OkuriCursorSwitch(false);
        //メニューウィンドウ表示
        bp_ctrl_info.mes_ctrl.SetDrawFlag(true);
        // Shows the control list with the cursor on item 1, plus the second info window; mes_info,
        // mes_yesno and mes_warning keep their draw flags.
        bp_ctrl_info.mes_ctrl.SetSelectCursor(1);
        bp_ctrl_info.mes_info2.SetDrawFlag(true);
    }
    //-------------------------------------------------------------------------
    public static void DQMenuPPCtrlInit( /*int8*/ int unit_id, /*int8*/ int ctrl_point )
    {
        //---初期化処理

        if( unit_id < 0 ){
            // A negative unit_id leaves bp_ctrl_info as it was, including windows from an earlier
            // call.
            return;
        }
        bp_ctrl_info.unit_id = unit_id;

        //--- メニューに表示されているウィンドウを確保する
        if (dq_main.MainLoopMode == LM.LM_MENU)
        {
            // In menu mode, five new windows are built on the stack of the menu command
            // environment, each from the same message data, and are assigned in order to mes_ctrl,
            // mes_info, mes_info2, mes_yesno and mes_warning.
            dq_menu.GetCmdEnvInfo().InheriteMem();
            mgCMemory stack = dq_menu.GetCmdEnvInfo().getStack();
            CDQMes[] _mes = new CDQMes[5];
            for (int m = 0; m < 5; ++m)
            {
                BytePtr data = dq_menu.cmd_message_data.buff.PeekBytePtr(dq_menu.cmd_message_data.size);
                _mes[m] = menu_mes.CreateDQMes(stack as mgCStack, data.bytes);
                _mes[m].SetDrawFlag(true);
                _mes[m].ResetMesParam();
                _mes[m].MakeMesWin(-1);
            }
            bp_ctrl_info.mes_ctrl = _mes[0];
            bp_ctrl_info.mes_info = _mes[1];
            bp_ctrl_info.mes_info2 = _mes[2];
            bp_ctrl_info.mes_yesno = _mes[3];
            bp_ctrl_info.mes_warning = _mes[4];

            // クリック状態にウィンドウを確保する
            dq_menu.menuwin_man.AssignClipDQMes(3, _mes[0]);
            dq_menu.menuwin_man.AssignClipDQMes(4, _mes[1]);
            dq_menu.menuwin_man.AssignClipDQMes(6, _mes[2]);
            dq_menu.menuwin_man.AssignClipDQMes(5, _mes[3]);
            dq_menu.menuwin_man.AssignClipDQMes(11, _mes[4]);
        }
        else
        {
            //---おおもとのウィンドウを使う
            bp_ctrl_info.mes_ctrl = dq_menu.DqCommand.ListMes2;
            bp_ctrl_info.mes_info = dq_menu.DqCommand.ListMes3;
            bp_ctrl_info.mes_info2 = dq_menu.DqCommand.ListMes5;
            bp_ctrl_info.mes_yesno = dq_menu.DqCommand.ListMes4;
            bp_ctrl_info.mes_warning = dq_menu.DqCommand.ListMesSub;
        }

        int dVelocityH;

        bp_ctrl_info.mes_ctrl.ResetMesParam();                            //コントロールリストのワーク初期化（窓消去）
        bp_ctrl_info.mes_ctrl.SetDqWindowStyle(menu_mes.DQ_WINTYPE.SPHURIWAKE_LINE);
        bp_ctrl_info.mes_ctrl.KanjiSpaceOff();

        //---系統ポイントコントロールリスト（中央）を出す

        bp_ctrl_info.mes_ctrl.SetGyouSpace(0,8/*line-space*/);
        bp_ctrl_info.mes_ctrl.SetGyouSpace(5,8/*line-space*/);

        bp_ctrl_info.mes_ctrl.MakeMesWinForce(menu_mes.MMSG_SKILLLIST_NO(bp_ctrl_info.unit_id));

        dVelocityH = bp_ctrl_info.mes_ctrl.FontH;
        // The window height grows with the font height: with FontH 16 it is 12+96+16+8+12 = 144.
        bp_ctrl_info.mes_ctrl.DQSetWinRect(20,26,
                              268,12+dVelocityH*6+dVelocityH+8+12 );
        bp_ctrl_info.mes_ctrl.SetAbsWinXY(78,38);                                //絶対座標で

        
        // All windows end up hidden here; only the field-mode path at the end shows them again.
        bp_ctrl_info.mes_ctrl.SetDrawFlag(false);
        bp_ctrl_info.mes_ctrl.SetCursorOffset(-26,0);                    //カーソルオフセット
        bp_ctrl_info.mes_info2.ResetMesParam();
        bp_ctrl_info.mes_info2.SetDrawFlag(false);
        short X = 408;     //横位置指定
        bp_ctrl_info.mes_yesno.ResetMesParam();
        bp_ctrl_info.mes_yesno.SetAbsWinXY(X,262);                     
        bp_ctrl_info.mes_yesno.MakeMesWinForce(90);
        bp_ctrl_info.mes_yesno.AdjustWinRect(menu_mes.DQMES_ADJUST.CURSOR);
        bp_ctrl_info.mes_yesno.SetDrawFlag(false);
        bp_ctrl_info.mes_warning.ResetMesParam();
        bp_ctrl_info.mes_warning.SetDrawFlag(false);

        bp_ctrl_info.field_mode=false;
        // field_mode records the same menu-mode check made above, and it later decides whether the
        // windows are shown at once.
        if(dq_main.MainLoopMode == LM.LM_MENU)               //メニュー中に起動された場合
        {
            bp_ctrl_info.field_mode=true;
        }

        //レベルに応じた上限値をもってくる
        DQ_PERSON_STATUS_PARAM unit_param = dq_main.SaveData.UserData.GetUnitParamCharaID(bp_ctrl_info.unit_id);
        // If the unit has no parameters, base_vol and skill_limmit keep their earlier values when
        // init_add_point runs.
        if(unit_param != null)
        {
            // Requires dq_menu.DQCmdArg.p_value[0] to hold a LVUP_INFO; its level gives the limit
            // (level+1)*2+25, capped at 100, e.g. level 10 gives 47 and level 40 gives 107, cut to
            // 100.
            LVUP_INFO lvup = (LVUP_INFO)(dq_menu.DQCmdArg.p_value[0]);
            int skill_limit_item_level = (lvup.level+1)*2+25;
            if(100<skill_limit_item_level)
                skill_limit_item_level = 100;
            // Each category takes its current value from the unit and the same level limit.
            for(int cl=0;cl<5;cl++)  //5は分割数（系統）
            {
                bp_ctrl_info.base_vol[cl] = unit_param.GetSkillParam(cl);
                bp_ctrl_info.skill_limmit[cl] = 100;
                bp_ctrl_info.skill_limmit[cl]= skill_limit_item_level;
                if(100<bp_ctrl_info.skill_limmit[cl])
                    bp_ctrl_info.skill_limmit[cl]=100;
            }
        }

        bp_ctrl_info.init_add_point();

        bp_ctrl_info.info_mesmake=false;   //説明文、説明項目のメッセージ生成を行うか

        //フィールドからの出現の場合→ここで描く
        if(bp_ctrl_info.field_mode==true)
        {
            // Only in menu mode are the windows shown and the info text built with argument 1
            // right away; otherwise they stay hidden after initialization.
            start_skill_pp();
            bp_ctrl_info.make_info_mes(1);
        }
    }

    //-------------------------------------------------------------------------
    // キー入力を受け付けない状態か
    public static int DQMenuPPCtrlKey( int skey, int pkey )
    {
        // バトルレベルアップの場合は何もキーを受け付けないようにする
        if (BattleGUIMain.Instance != null && BattleGUIMain.Instance.IsLevelUpFlowEnd() == true)
        {
            // Returns 1 to block keys when the battle GUI exists and reports that its level-up
            // flow has ended; 0 means keys are accepted.
            return 1;
        }

        // イベント用レベルアップの場合は何もキーを受け付けないようにする
        if(FieldGUIManager.Get() != null &&
           StateFlowBaseTemplate<FieldTool, FieldToolStatus>.Get() != null &&
           StateFlowBaseTemplate<FieldTool, FieldToolStatus>.Get().IsEndMenuEventDrivenBegin() == true)
        {
            // Same blocking result when the field GUI and the field tool flow exist and the tool
            // reports that an event-driven menu end has begun; each object is checked for null
            // before use.
            return 1;
        }

        return 0;
    }

    //-------------------------------------------------------------------------
    public static void SkillShipInit()
    {
    }

    //-------------------------------------------------------------------------
    public static void next_skill_sel()
    {
    }

    //-------------------------------------------------------------------------
    public enum SKSHP
    {
        INIT,
        THE_END_PRE,
        THE_END,
        SEL_TYPE1_PRE,
        SEL_TYPE1,
        SEL_WHO_1_PRE,
        SEL_WHO_1,
        SEL_WHO_1_SK_PRE,
        SEL_WHO_1_SK,
        SEL_WHO_1_SKILL_ANA,
        SEL_WHO_1_OTHER_PRE,
        SEL_WHO_1_OTHER,
        SEL_WHO_2_PRE,
        SEL_WHO_2,
        SEL_WHO_2_SK_PRE,
        SEL_WHO_2_SK,
        SEL_WHO_2_SKILL_ANA,
        SEL_WHO_2_OTHER_PRE,
        SEL_WHO_2_OTHER,
    }

    //-------------------------------------------------------------------------
    //賢者転職キー処理
    //-------------------------------------------------------------------------
    public static int SkillShopKey( int skey, int pkey )
    {
        // Always returns 0, whatever the keys.
        return 0;
    }

    //---------------------------------------------------------------------
    public static void DestroyTest()
    {
        // Sets the shared work area to null; the static constructor runs only once, so nothing
        // here creates it again.
        bp_ctrl_info = null;
    }
}
