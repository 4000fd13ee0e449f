/*
 * Event-script extension functions for sound, party talk, casino, menu, map and character control.
 * Each has the shape of the function RunScript's CALL invokes: it reads its arguments by advancing
 * a ScriptStack cursor, writes any answers into the slots that follow, and returns true. Many take
 * a leading mode, where one value stores something and another reads it back. A function that must
 * span frames keeps retry nonzero, so the same CALL runs again on the next Resume. When retry
 * drops back to 0, the script moves on one frame later.
 */
using System;
using UnityEngine;

public partial class ScriptExtFunctionCode {
  //----------------------------------------------
  public bool _SET_ROLL(ScriptStack stack, int argc, ref int retry, object obj) {
    // Exactly one argument is required. The roll goes through mgAngleLimit before it reaches the
    // active camera.
    if (argc != 1) {
      throw new ScriptAssertException("_SET_ROLL:Invalid arg num[" + argc + "]");
    }

    float roll = ScriptFunc.GetStackFloat(stack++);
    roll = mg_calc.mgAngleLimit(roll);
    ((dqCScene)mData.mEventScene).GetActiveCamera().SetRoll(roll);

    return true;
  }

  //----------------------------------------------
  /// フラグでショップを展開する
  public bool _FLAG_SHOP(ScriptStack stack, int argc, ref int retry, object obj) {
    int index;
    int flag;
    int load = 0;

    index = ScriptFunc.GetStackInt(stack++);
    flag = ScriptFunc.GetStackInt(stack++);

    // With fewer than three arguments, load stays 0, so the config file is read.
    if (argc >= 3) load = ScriptFunc.GetStackInt(stack++);

    // A nonzero load only applies index and flag. Otherwise event/fs.cfg is loaded and parsed
    // together with them.
    if (load != 0) {
      CFlagShop.SetFlagSet(index, flag);
    }
    else {
      int buff_size;
      BytePtr file = GetLoadBGBuff("event/fs.cfg", out buff_size);
      if (!file) {
        throw new ScriptAssertException("_FLAG_SHOP: GetLoadBGBuff() fail");
      }

      CFlagShop.LoadFlagShop(file, buff_size, index, flag);

    }

    return true;
  }

  //----------------------------------------------
  /// イベント用のキャラのおしらせモードを設定します
  public bool _EVCHR_NOTICE_MODE(ScriptStack stack, int argc, ref int retry, object obj) {
    int chara_no = ScriptFunc.GetStackInt(stack++);

    CTurnHead head = null;

    // Numbers below 4 pick a main character's head, and 64 and up pick event character head number
    // minus 64 (66 gives head 2). Anything from 4 to 63 leaves head null, and the call does
    // nothing.
    if (chara_no < 4) {
      head = dq_mainchara.GetMainCharaHead(chara_no);
    }
    else if (chara_no >= 64) {
      int ev_chr_no = (chara_no - 64);
      head = mData.mEvCharaTurnHead[ev_chr_no];
    }

    if (null == head) {
      return true;
    }

    // The stack is passed by ref, so SetNoticeMode reads the remaining arguments itself.
    App.mainEvent.SetNoticeMode(ref stack, argc, head);

    return true;
  }

  //----------------------------------------------
  /// パーティートーク メッセージコードを取得

  public bool _GET_PTT_MES_CODE(ScriptStack stack, int argc, ref int retry, object obj) {
    if (argc != 5) {
      throw new ScriptAssertException("_GET_PTT_MES_CODE: Invalid arg num[" + argc + "]");
    }

    // Four inputs are read, and the message code is written into the fifth slot. That is why argc
    // must be exactly 5.
    int loc_id = ScriptFunc.GetStackInt(stack++);
    int area_code = ScriptFunc.GetStackInt(stack++);
    int game_situation = ScriptFunc.GetStackInt(stack++);

    int save_flag;
    save_flag = ScriptFunc.GetStackInt(stack++);

    CPartyTalkMesManager mptr;
    mptr = ScriptFunc.GetPartyTalkMesMan();

    if (mptr == null) {
      throw new ScriptAssertException("_GET_PTT_MES_CODE: CPartyTalkMesManager() fail");
    }

    int code = mptr.GetMessageCode(loc_id, area_code, game_situation, save_flag);
    ScriptFunc.SetStack(stack++, code);

    return true;
  }
  //----------------------------------------------
  /// パーティートーク 会話を何回したかセットする、取得する

  public bool _PTT_TALK_COUNT(ScriptStack stack, int argc, ref int retry, object obj) {
    CPartyTalkMesManager mptr;

    mptr = ScriptFunc.GetPartyTalkMesMan();

    if (mptr == null) {
      throw new ScriptAssertException("_PTT_TALK_COUNT: CPartyTalkMesManager() fail");
    }

    int mode = ScriptFunc.GetStackInt(stack++);
    int table_no = ScriptFunc.GetStackInt(stack++);

    // Mode 0 stores a talk count for table_no. Mode 1 writes the stored count into the third slot.
    // Any other mode throws.
    switch (mode) {
      //パーティートーク用
      case 0: {
          int talk_count;
          talk_count = ScriptFunc.GetStackInt(stack++);
          mptr.SetTalkCount(table_no, talk_count);
        }
        break;
      case 1: {
          int last_talk_code;
          last_talk_code = mptr.GetTalkCount(table_no);
          ScriptFunc.SetStack(stack++, last_talk_code);
        }
        break;
      default:
        throw new ScriptAssertException("_PTT_TALK_COUNT: wrong mode=" + mode);
    }

    return true;
  }

  //================================================
  /// パーティートーク用 マスターデータ読み込み
  public bool _PTT_ACTIVE_FNAME(ScriptStack stack, int argc, ref int retry, object obj) {
    string filename = "";
    filename = ScriptFunc.GetStackString(stack++);
    // The file name is handed over as it is, with no check on argc.
    ScriptFunc.PTT_ACTIVE_FNAME(filename);

    return true;
  }

  //================================================
  // 指定したボリューム値にフェードイン
  public bool _PLAY_BGM_VFWAIT(ScriptStack stack, int argc, ref int retry, object obj) {
    // The argument order is target volume, flip time, flag and fade-out value, passed on
    // unchanged.
    float target_vol = ScriptFunc.GetStackFloat(stack++);
    int flip_time = ScriptFunc.GetStackInt(stack++);
    int ga_flag = ScriptFunc.GetStackInt(stack++);
    int filp_out = ScriptFunc.GetStackInt(stack++);

    ((dqCScene)mData.mEventScene).PlayBGMVfWait(target_vol, flip_time, ga_flag, filp_out
      );

    return true;
  }

  //================================================
  /// BGM待ちをキャンセルする
  ///
  public bool _CANCEL_PLAY_BGM_WAIT(ScriptStack stack, int argc, ref int retry, object obj) {
    ScriptFunc.GetStackInt(stack++);

    ((dqCScene)mData.mEventScene).CancelPlayBGMWait();

    return true;
  }

  //================================================
  /// パーティートーク割り込みのフロア番号を取得、設定
  ///
  public bool _PTT_INTERRUPT_CODE(ScriptStack stack, int argc, ref int retry, object obj) {
    CPartyTalkMesManager mptr;

    mptr = ScriptFunc.GetPartyTalkMesMan();

    if (mptr == null) {
      throw new ScriptAssertException("_PTT_INTERRUPT_CODE: CPartyTalkMesManager() fail");
    }

    // Mode 0 sets the interrupt and mode 1 reads the current interrupt code back. The manager must
    // exist even for mode 0.
    int mode = ScriptFunc.GetStackInt(stack++);

    switch (mode) {
      case 0: {
          int interrupt_code;
          interrupt_code = ScriptFunc.GetStackInt(stack++);

          int inter_mode;
          inter_mode = ScriptFunc.GetStackInt(stack++);

          // The argument count depends on inter_mode. NONE passes -1 and zeros, ignoring the given
          // code. FLOOR passes the code. STEPS reads four more floats: the range x, y, z and a
          // minimum step count. Any other value does nothing.
          switch ((CPartyTalkMesManager.INTER_MODE)inter_mode) {
            //割り込み無し.
            case CPartyTalkMesManager.INTER_MODE.INTER_MODE_NONE:
              ScriptFunc.PTT_INTERRUPT_CODE(
                                                      -1
                                                      , inter_mode
                                                      , 0
                                                      , 0
                                                      , 0
                                                      , 0
                                                      );
              break;
            case CPartyTalkMesManager.INTER_MODE.INTER_MODE_FLOOR:
              ScriptFunc.PTT_INTERRUPT_CODE(interrupt_code
                                                      , inter_mode
                                                      , 0
                                                      , 0
                                                      , 0
                                                      , 0
                                                      );
              break;
            //歩数カウント
            case CPartyTalkMesManager.INTER_MODE.INTER_MODE_STEPS:
              Vector3 range;
              float min_steps;

              range.x = ScriptFunc.GetStackFloat(stack++);
              range.y = ScriptFunc.GetStackFloat(stack++);
              range.z = ScriptFunc.GetStackFloat(stack++);
              min_steps = ScriptFunc.GetStackFloat(stack++);
              ScriptFunc.PTT_INTERRUPT_CODE(interrupt_code
                                                      , inter_mode
                                                      , range.x
                                                      , range.y
                                                      , range.z
                                                      , min_steps
                                                      );

              break;
          }
        }
        break;
      case 1: {
          int interrupt_code;
          interrupt_code = mptr.GetInterCode();
          ScriptFunc.SetStack(stack++, interrupt_code);

        }
        break;

      default:
        throw new ScriptAssertException("_PTT_INTERRUPT_CODE: wrong mode=" + mode);
    }

    return true;
  }
  //================================================
  /// イベントメッセージ　上線あり：０ 上線なし：1設定

  public bool _PTT_OUTLINE_FLAG(ScriptStack stack, int argc, ref int retry, object obj) {
    CPartyTalkMesManager mptr;

    mptr = ScriptFunc.GetPartyTalkMesMan();

    if (mptr == null) {
      throw new ScriptAssertException("_PTT_OUTLINE_FLAG: CPartyTalkMesManager() fail");
    }

    int mode = ScriptFunc.GetStackInt(stack++);
    // Mode 0 sets the flag from any nonzero value. Mode 1 writes it back as 1 or 0. Other modes
    // throw.
    switch (mode) {
      //パーティートーク用
      case 0: {
          int outline_flag;
          outline_flag = ScriptFunc.GetStackInt(stack++);
          mptr.SetOutlineFlag(outline_flag != 0);
        }
        break;
      case 1: {
          bool outline_flag;
          outline_flag = mptr.GetOutlineFlag();
          ScriptFunc.SetStack(stack++, outline_flag ? 1 : 0);
        }
        break;
      default:
        throw new ScriptAssertException("_PTT_OUTLINE_FLAG: wrong mode=" + mode);
    }

    return true;
  }
  //================================================
  /// 現在会話が始まっているtalk_id取得,設定

  public bool _PTT_NOW_TALK_CHRID(ScriptStack stack, int argc, ref int retry, object obj) {
    int mode;
    mode = ScriptFunc.GetStackInt(stack++);

    switch (mode) {
      case 0: {
          int now_talk_id;
          now_talk_id = ScriptFunc.GetStackInt(stack++);
          // Mode 0 stores the talk id now running.
          ScriptFunc.SetNowPartyTalkID(now_talk_id);
        }
        break;
      case 1:
        break;
      default:
        throw new ScriptAssertException("_PTT_NOW_TALK_CHRID: wrong mode=" + mode);
    }

    return true;
  }
  //----------------------------------------------
  /// SNDポートのボリュームをイベントで制御します
  public bool _SOUND_PORT_VOL(ScriptStack stack, int argc, ref int retry, object obj) {
    int port;
    float vol;
    float fade_count = 0.0f;
    port = ScriptFunc.GetStackInt(stack++);
    vol = ScriptFunc.GetStackFloat(stack++);
    // fade_count is optional and defaults to 0.
    if (argc >= 3) fade_count = ScriptFunc.GetStackFloat(stack++);

    // A negative volume hands the port back through ResetEventCtrlSnd. Otherwise the fade count is
    // divided by 59.94 first, so 119.88 becomes 2.
    if (vol >= 0.0) {
      ((dqCScene)mData.mEventScene).SetEventCtrlSndFade((SND_PORT)port, vol,fade_count/59.94f);
    }
    else {
      ((dqCScene)mData.mEventScene).ResetEventCtrlSnd((SND_PORT)port);
    }

    return true;
  }

  //================================================
  /// MapPartsに BoundBoxを作る
  public bool _CREATE_BOUND_BOX(ScriptStack stack, int argc, ref int retry, object obj) {
    CMap main_map;

    main_map = mData.mEventScene.GetMainMap();
    if (main_map == null) {
      throw new ScriptAssertException("_CREATE_BOUND_BOX: Empty main map");
    }

    CMapParts place = null;
    // The type of the first argument chooses the lookup: an int finds the part by number, a string
    // finds it by name. An empty name or any other type leaves place null, so no box is made. A
    // lookup that fails throws.
    SCRIPT_DATA_TYPE type = stack.GetStackType();
    switch (type) {
      case SCRIPT_DATA_TYPE.TYPE_INT: {
          int place_num = ScriptFunc.GetStackInt(stack++);
          place = main_map.GetPlaceParts(place_num);
          if (place == null) {
            throw new ScriptAssertException("_CREATE_BOUND_BOX: GetPlaceParts() fail");
          }
        }
        break;
      case SCRIPT_DATA_TYPE.TYPE_STR: {
          string place_name = ScriptFunc.GetStackString(stack++);
          if (place_name != String.Empty) {
            place = main_map.GetPlaceParts(place_name);
            if (place == null) {
              throw new ScriptAssertException("_CREATE_BOUND_BOX: GetPlaceParts() fail");
            }
          }
        }
        break;
    }

    if (place != null) {
      place.CreateBoundBox();
    }

    return true;
  }

  //================================================
  /// TVアートワイドモード　4:3 ：0 16:9：1
  public bool _TV_WIDE_MODE(ScriptStack stack, int argc, ref int retry, object obj) {
    int mode = ScriptFunc.GetStackInt(stack++);

    // Mode 1 always writes 0 into the second slot.
    switch (mode) {
      case 0: {
          int wide_flag = ScriptFunc.GetStackInt(stack++);
          break;
        }
      case 1: {
          int wide_flag;
          wide_flag = 0;
          ScriptFunc.SetStack(stack++, wide_flag);
          break;
        }
    }

    return true;
  }

  //================================================
  /// マップBGMから呼ばれる戦闘勝利BGMのIDを上書きする
  public bool _SET_BGM_SOUND_ID(ScriptStack stack, int argc, ref int retry, object obj) {
    int snd_id = ScriptFunc.GetStackInt(stack++);
    // result is passed straight to SetBgmSndIDTrue along with the id.
    int result = ScriptFunc.GetStackInt(stack++);

    ((dqCScene)mData.mEventScene).SetBgmSndIDTrue((SND_ID)snd_id, result);

    return true;
  }

  //================================================
  // セーブデータのBGM番号の設定取得
  public bool _SAVE_BGM(ScriptStack stack, int argc, ref int retry, object obj) {
    int mode = ScriptFunc.GetStackInt(stack++);
    // Mode 0 stores a BGM number in the save data and mode 1 reads it back. Other modes do nothing
    // and don't throw.
    switch (mode) {
      case 0: {
          // セーブデータにセット
          int bgm_no;
          bgm_no = ScriptFunc.GetStackInt(stack++);
          savedata.SetSaveDataBgmNo(bgm_no);
        }
        break;
      case 1: {
          // セーブデータから取得
          int bgm_no;
          bgm_no = savedata.GetSaveDataBgmNo();
          ScriptFunc.SetStack(stack++, bgm_no);
        }
        break;
    }

    return true;
  }

  //================================================
  /// SEイベントBGM制御開始(音量0でBGMが消えずループするよ)
  public bool _SET_EVENT_BGM_MODE(ScriptStack stack, int argc, ref int retry, object obj) {
    int on_off = ScriptFunc.GetStackInt(stack++);

    // 0 cancels the mode. Any other value turns it on, with the volume taken from a second
    // argument if there is one and 1.0 if not.
    if (on_off == 0) {
      ((dqCScene)mData.mEventScene).CancelEventBgmMode();
    }
    else {
      if (argc == 2) {
        float vol = ScriptFunc.GetStackFloat(stack++);
        ((dqCScene)mData.mEventScene).SetEventBgmMode(true, vol);
      }
      else {
        ((dqCScene)mData.mEventScene).SetEventBgmMode(true, 1.0f);
      }
    }

    return true;
  }

  //================================================
  // 装備中の剣の種類から、攻撃モーションの違いを設定します
  public bool _CHECK_SWORD_TYPE(ScriptStack stack, int argc, ref int retry, object obj) {
    CUserData data;
    if ((data = dq_main.SaveData.UserData) == null) {
      throw new ScriptAssertException("_CHECK_SWORD_TYPE: dq_main.SaveData.UserData fail");
    }
    int index = ScriptFunc.GetStackInt(stack++);
    // The result lands in the slot after the index.
    ScriptFunc.SetStack(stack++, data.CheckSwordType(index));
    return true;
  }
  //================================================
  // エンカウント発生切り分け
  public bool _GET_AREA_NO(ScriptStack stack, int argc, ref int retry, object obj) {
    int encount_kind = 0;

    // With argc 2 the first argument picks the answer: 1 gives the encounter tile number, 0 gives
    // an area class. With argc 1 the area class goes into the only slot. Other combinations throw.
    if (argc == 2) {
      encount_kind = ScriptFunc.GetStackInt(stack++);
    }
    int param = dq_ctrl.main_ctrl_info.GetEncountTileNo();

    if (argc == 2 && encount_kind == 1) {

      ScriptFunc.SetStack(stack++, param);
      return true;
    }
    else if (argc == 1 || (argc == 2 && encount_kind == 0)) {

      int area_inf_no = 0;
      int advent_param = dq_ctrl.main_ctrl_info.GetAreaCode();

      // Area codes are folded into 16 classes, several codes sharing one: 6 and 7 give 4, 17 and
      // 27 give 13. A code missing from the table, such as 12, falls back to 0.
      switch (advent_param) {
        case 0: area_inf_no = 0; break;
        case 1: area_inf_no = 1; break;
        case 3: area_inf_no = 2; break;
        case 4: area_inf_no = 3; break;
        case 6:
        case 7: area_inf_no = 4; break;
        case 2:
        case 5: area_inf_no = 5; break;
        case 9: area_inf_no = 6; break;
        case 10: area_inf_no = 7; break;
        case 15: area_inf_no = 8; break;
        case 11: area_inf_no = 9; break;
        case 16: area_inf_no = 10; break;
        case 13: area_inf_no = 11; break;
        case 14: area_inf_no = 12; break;
        case 17:
        case 27: area_inf_no = 13; break;
        case 8: area_inf_no = 14; break;
        case 18: area_inf_no = 15; break;
        default: area_inf_no = 0; break;
      }

      ScriptFunc.SetStack(stack++, area_inf_no);
      return true;
    }
    else {
      throw new ScriptAssertException("_GET_AREA_NO: wrong mode=" + encount_kind + " : argc=" + argc);
    }
  }
  //================================================
  // メッセージの文字バッファにモンスターチーム名称を設定します
  public bool _SET_MES_STR_MONS_TEAM(ScriptStack stack, int argc, ref int retry, object obj) {
    int mes_win_no = ScriptFunc.GetStackInt(stack++);
    int mes_str_no = ScriptFunc.GetStackInt(stack++);

    CMessage mes;
    mes = GetMes(mes_win_no);

    if (mes == null) {
      throw new ScriptAssertException("_SET_MES_STR_MONS_TEAM: GetMes() fail mes_win_no=" + mes_win_no);
    }

    if (dq_main.SaveData == null) {
      throw new ScriptAssertException("_SET_MES_STR_MONS_TEAM: dq_main.SaveData fail");
    }

    CMonsterTeamData mt_data;

    if ((mt_data = dq_main.SaveData.MonsterTeam) == null) {
      throw new ScriptAssertException("_SET_MES_STR_MONS_TEAM: MonsterTeam fail");
    }

    // The team's list id is read only after the message and team data have been checked.
    int list_id = ScriptFunc.GetStackInt(stack++);
    String team_name = mt_data.GetTeamName(list_id);

    // mes_str_no counts from 1, so string number 1 fills buffer 0.
    mes.SetStr(mes_str_no - 1, team_name);

    return true;
  }


  //================================================
  // モンスターチームに名前をつけます
  public bool _SET_MONS_TEAM_NAME(ScriptStack stack, int argc, ref int retry, object obj) {

    if (dq_main.SaveData == null) {
      throw new ScriptAssertException("_SET_MONS_TEAM_NAME: dq_main.SaveData fail");
    }

    CMonsterTeamData mt_data;

    if ((mt_data = dq_main.SaveData.MonsterTeam) == null) {
      throw new ScriptAssertException("_SET_MONS_TEAM_NAME: MonsterTeam fail");
    }

    int mode = ScriptFunc.GetStackInt(stack++);
    int list_id = ScriptFunc.GetStackInt(stack++);
    string team_name = String.Empty;
    // Mode 0 names the team from a system string number, and mode 1 from a literal string. Any
    // other mode, or an empty name, reaches the throw below.
    switch (mode) {
      case 0:
        team_name = mloop.GetSystemString(ScriptFunc.GetStackInt(stack++));
        break;
      case 1:
        team_name = ScriptFunc.GetStackString(stack++);
        break;
    }

    if (team_name == String.Empty) {
      throw new ScriptAssertException("_SET_MONS_TEAM_NAME: no name");
    }

    mt_data.SetTeamName(list_id, team_name);


    return true;
  }
  //================================================
  // イベントのサウンド制御リセットをキャンセルする
  public bool _CANCEL_SNDCTRL_RESET(ScriptStack stack,int argc, ref int retry, object obj) {
    
    ((dqCScene)mData.mEventScene).EventCtrlSndResetCancel();
    return(true);
  }
  //================================================
  // 武器キャラクターファイルの読み込み
  // stack_id  :読み込み用STACK番号（ndata.cfg表記番号）
  // ride_mode :0:仲間通常 1:のってる
  // weapon_id :武器ID
  // heap_name :ヒープ名
  // chara_no[]:CHRセットNO[0]武器No[1]武器あらしNo
  // 
  public bool _LOAD_WEAPON(ScriptStack stack, int argc, ref int retry, object obj) {
  int[] chara_no=new int[2];
    int stack_id;
    int ride_mode;
    int weapon_id;
    string heap_name;
    string filename = "";

    // The argument order is stack id, ride mode, weapon id, heap name and two character numbers.
    stack_id = ScriptFunc.GetStackInt(stack++);
    ride_mode = ScriptFunc.GetStackInt(stack++);
    weapon_id = ScriptFunc.GetStackInt(stack++);
    heap_name = ScriptFunc.GetStackString(stack++);
    chara_no[0] = ScriptFunc.GetStackInt(stack++);
    chara_no[1] = ScriptFunc.GetStackInt(stack++);

    // The first name, with true, is the pack file to read. The second, with false, gives the base
    // name of the two entries taken from that pack.
    dq_mainchara.GetWeaponFileName(ref filename, weapon_id, ride_mode, true);
    filename += ".chr";

    // While ReadyFileRead reports false, the function returns at once, leaving retry as
    // ReadyFileRead left it.
    if (!ReadyFileRead(filename, ref retry)) {
      return true;
    }

    FileBytePtr buff;

    buff = GetLoadBGBuff(filename);
        if (buff == null) {
      throw new ScriptAssertException("_LOAD_WEAPON: Read data error filename=" + filename);
        }

    dq_mainchara.GetWeaponFileName(ref filename, weapon_id, ride_mode, false);

    string tetureName = filename + ".chr";
    string tetureName_s = filename + "s.chr";

    FileBytePtr[] file2 = new FileBytePtr[2];
    file2[0] = @file.GetPackFile(buff, tetureName);
    file2[1] = @file.GetPackFile(buff, tetureName_s);

    // Each entry's path is rebuilt from the pack's path with the entry's own name.
    file2[0].filepath = @file.ReplaceFilename(buff.filepath, tetureName);
    file2[1].filepath = @file.ReplaceFilename(buff.filepath, tetureName_s);

    mgCStack load_stack = mData.mEventScene.GetStack(mData.mEvInfo.stack_id[stack_id]);

    // Both numbers must be from 0 to 127 to pass.
    if (chara_no[0] < 0 || chara_no[0] - 96 >= 32) {

      throw new ScriptAssertException("_LOAD_WEAPON: chara_no[0]=" + chara_no[0]);
    }
    if (chara_no[1] < 0 || chara_no[1] - 96 >= 32) {
      throw new ScriptAssertException("_LOAD_WEAPON: chara_no[1]=" + chara_no[1]);
    }

    // Example: chara_no[0] 100 gives texture block 136. That block is deleted before the load.
    int index = 132 + chara_no[0] - 96;

    mgCTextureManager TexMgr = mglib.mgGetTextureManager();
    TexMgr.DeleteBlock(index);

    string in_idx = "_ev" + chara_no[0];
    // For numbers 64 and up, the texture name suffix is set before both loads and cleared after
    // them, so it covers both characters.
    if (chara_no[0] >= 64) {
      TexMgr.TextureNameCat(in_idx);
    }

    ((dqCScene)mData.mEventScene).LoadChara(chara_no[0], file2[0], heap_name, load_stack, true);

    ((dqCScene)mData.mEventScene).LoadChara(chara_no[1], file2[1], heap_name, load_stack, true);

    if (chara_no[0] >= 64) {
      TexMgr.TextureNameCat(null);
    }
    return true;
  }

  //================================================
  //fieldに合わせてコリジョンが切り替わるかの切り替え
  public bool _FIELD_AUTO_ONOFF_SWITCH(ScriptStack stack, int argc, ref int retry, object obj) {

    int flag = ScriptFunc.GetStackInt(stack++);

    dq_fieldmap.FieldMapAutoOnOffSwitch(flag != 0 ? true: false);



    return true;
  }


  //================================================
  // キャラクター残像情報の設定 
  public bool _CHARA_BLUR_INFO(ScriptStack stack, int argc, ref int retry, object obj) {
    dqCScene dq_scene = (dqCScene)mData.mEventScene;
    CChrBlurInfo blur_info = dq_scene.GetCharaBlurInfo();

    int mode = ScriptFunc.GetStackInt(stack++);
    // Modes 0 to 4 act on the shared blur info, and modes 10 to 12 act on the scene. Other modes
    // do nothing.
    switch (mode) {
      case 0:
        blur_info.Initialize();
        break;
      case 1: {
          int switching = ScriptFunc.GetStackInt(stack++);
          if (switching != 0) {
            blur_info.Enable();
          }
          else {
            blur_info.Disable();
          }
        }

        break;
      case 2: {
          Color color = new Color();

          color.r = ScriptFunc.GetStackFloat(stack++);;
          color.g = ScriptFunc.GetStackFloat(stack++);;
          color.b = ScriptFunc.GetStackFloat(stack++);;
          color.a = ScriptFunc.GetStackFloat(stack++);;

          blur_info.SetColor(color);
        }
        break;
      case 3: {
          int alp_blend = ScriptFunc.GetStackInt(stack++);
          blur_info.SetAlphaBlend(alp_blend);
        }
        break;
      case 4: {
          int out_tex = ScriptFunc.GetStackInt(stack++);
          blur_info.TexMapOff(out_tex != 0 ? true : false);
        }
        break;

      case 10:
        dq_scene.ResetCharaBlurAll();
        break;
      case 11: {
          float blur_ratio = ScriptFunc.GetStackFloat(stack++);
          dq_scene.SetCharaBlurRatio(blur_ratio);
        }
        break;
      case 12:
        dq_scene.ResetCharaBlur();
        break;
    }

    return true;
  }

  //================================================
  // キャラにマクロでブレ情報を設定する
  public bool _SET_CHARA_BLUR(ScriptStack stack, int argc, ref int retry, object obj) {
    int chara_id = ScriptFunc.GetStackInt(stack++);
    int status = ScriptFunc.GetStackInt(stack++);

    float frame_count = ScriptFunc.GetStackFloat(stack++);

    ((dqCScene)mData.mEventScene).SetCharaBlur(chara_id ,(status != 0), frame_count , false);

    return true;
  }

  //================================================
  // イベントのサウンドテストが有効か（無効:0 有効:1）を返す
  public bool _GET_SOUND_TEST(ScriptStack stack, int argc, ref int retry, object obj) {
    // 1 when the always-on debug flag for the event sound test is set, else 0.
    int is_sound_test = mloop.DebugInfo.CheckAlwaysFlag(eDBG_VIEW_AL.EV_SND_TEST) ? 1 : 0;

    ScriptFunc.SetStack(stack++, is_sound_test);

    return true;
  }


  //================================================
  // 北の向きを設定

  public bool _SET_NORTH(ScriptStack stack, int argc, ref int retry, object obj) {
    // Only the lighting map's north value changes.
    CMap map = ((dqCScene)mData.mEventScene).GetLightingMap();

    map.GetMapInfo().north = ScriptFunc.GetStackFloat(stack++);

    return true;
  }

  //================================================
  // セーブデータのBGMをセットした時点でMcLoad実行可能かの設定を取得
  public bool _SAVE_BGM_MCLOAD(ScriptStack stack, int argc, ref int retry, object obj) {
    int load_flag=0;

    int mode = ScriptFunc.GetStackInt(stack++);
    // This works like _SAVE_BGM, but for a boolean: any nonzero value stores true, and reading it
    // back gives 1 or 0.
    switch (mode) {
      case 0: {
          // セーブデータにセット
          load_flag = ScriptFunc.GetStackInt(stack++);
          savedata.SetSaveDataBgmMcLoad(load_flag != 0?true:false);
        }
        break;
      case 1: {
          // セーブデータから取得
          load_flag = savedata.GetSaveDataBgmMcLoad()?1:0;
          ScriptFunc.SetStack(stack++, load_flag);
        }
        break;
    }


    return true;
  }

  //================================================
  // 所持金の表示On/Off
  // イベント会話後など自動的に消えるためOffしたまま復活しないので復活用フラグ
  public bool _DRAW_MONEY_FLAG(ScriptStack stack, int argc, ref int retry, object obj) {
    CDQMes money_mes = dq_mes.GetMoneyMes();
    int mode = ScriptFunc.GetStackInt(stack++);
    // Both modes read on_off. Mode 0 first resets the money window's scissor when turning it on
    // and a window exists, then sets drawing. Mode 1 sets the active flag.
    int on_off = ScriptFunc.GetStackInt(stack++);

    switch (mode) {

      case 0:
        if (on_off != 0 && money_mes != null) {
          money_mes.ResetScissorY();
        }
        dq_mes.MoneyDrawSet(on_off != 0 ? true : false);//表示Set
        break;
      case 1:
        dq_mes.MoneyDrawActive(on_off != 0 ? true : false);//表示Set
        break;
    }

    return true;
  }
  //================================================
  // メニュー
  //    終了音量詳細をゲット all_yn ,ok_yn,sav_yn,no_yn
  public bool _GET_MENU_END_VOL(ScriptStack stack, int argc, ref int retry, object obj) {
    // Every argument slot is overwritten: argc 4 returns endvol[0] to endvol[3], in order.
    for (int i = 0; i < argc; i++) {
      ScriptFunc.SetStack(stack++, dq_menu.GetCmdArgInfo().endvol[i]);
    }

    return true;
  }
  //================================================
  // メニュー
  //    コマンドを呼ぶ ( callmode, initvol... ): the command's screen runs until it closes itself (the staff roll: and the ending save after it)
  public bool _DQ_COMMAND(ScriptStack stack, int argc, ref int retry, object obj) {
    // Setup runs only on the first frame, when retry is 0. Arguments after the first fill initvol
    // from index 0, so argc 3 sets initvol[0] and initvol[1].
    if (retry == 0) {
      DQ_CMDARG arg = dq_menu.GetCmdArgInfo();
      arg.Initialize();
      arg.callmode = (DQ_CMD)ScriptFunc.GetStackInt(stack++);
      arg.p_value[0] = mMovie;	// the event's movie (_LOAD_MOVIE), which the staff roll keeps time with
      for (int i = 1; i < argc; i++) {
        arg.initvol[i - 1] = ScriptFunc.GetStackInt(stack++);
      }
      dq_menu.DQCommandCall();
    }
    // retry stays 1 until DQCommandKey reports true, so the script waits on this CALL until the
    // command's screen finishes.
    retry = dq_menu.DQCommandKey() ? 0 : 1;

    return true;
  }
  //================================================
  // エフェクトスクリプトのマクロを座標指定で実行
  public bool _CREATE_EFFECT_SPT(ScriptStack stack, int argc, ref int retry, object obj) {
    string macro_name = ScriptFunc.GetStackString(stack++);
    Vector3 pos;
    pos.x = ScriptFunc.GetStackFloat(stack++);
    pos.y = ScriptFunc.GetStackFloat(stack++);
    pos.z = ScriptFunc.GetStackFloat(stack++);

    var em=dq_main.GetDqFootEffect();
    // The effect is created from the macro first, and the read position is handed to
    // SetScriptVect1 after it.
    em.CreateEffSpt( macro_name,-1,false,0);
    em.SetScriptVect1(pos,-1,-1);
    return true;
  }

  //--------------------------------------------
  // 竜王の手の動作をリセットする
  public bool _RESET_TARU_HOLD(ScriptStack stack, int argc, ref int retry, object obj) {
    dq_ctrl.ResetTaruHold();
    return true;
  }

  //--------------------------------------------
  // 単独でパーティーを抜ける（イベント用)
  public bool _LEAVE_PARTY_CHARA(ScriptStack stack, int argc, ref int retry, object obj) {
    CUserData userData = dq_main.SaveData.UserData;
    if (userData == null) {
      throw new ScriptAssertException("_LEAVE_PARTY_CHARA: UserDataManager fail");
    }

    int partyIdx = ScriptFunc.GetStackInt(stack++);
    // The member leaves first, and the party line is then checked against the changed party.
    userData.LeavePartyChara(partyIdx);


    userData.CheckPartyLine();
    
    return true;
  }

  //---------------------------------------
  // トルネコが初期化される
  public bool _TARU_INIT(ScriptStack stack, int argc, ref int retry, object obj) {
    CTaru taru;
    taru = dq_ctrl.pGetActiveTaru();

    // Turns off the jōro state, resets the thrown-object manager and clears foot effects at level
    // 1.
    taru.JoroOff();
    dq_main.DqTrowObjMan.Initialize();

    dq_main.GetDqFootEffect().ClearEffectFromLevel(1);

    
    return true;
  }

  //---------------------------------------
  // カジノコインの取得などなど
  public bool _CASINO_COIN(ScriptStack stack, int argc, ref int retry, object obj) {
    if (dq_main.SaveData == null) {
      throw new ScriptAssertException("_CASINO_COIN: GetSaveData() fail");
    }

    int money = 0;

    int mode = ScriptFunc.GetStackInt(stack++);
    // Mode 0 sets the coin count and mode 1 returns it. Other modes do nothing.
    switch (mode) {
      case 0:
        money = ScriptFunc.GetStackInt(stack++);
        dq_main.SaveData.CasinoData.Coin = money;
        break;
      case 1:
        money = dq_main.SaveData.CasinoData.Coin;
        ScriptFunc.SetStack(stack++, money);
        break;
    }

    return true;
  }

  //---------------------------------------
  // カジノのゲーム ( kind (casino.CSL), the machine's type ): played in its GUI scene until it ends
  public bool _CASINO_GAME(ScriptStack stack, int argc, ref int retry, object obj) {
    // The game is set up and its GUI scene loaded only on the first frame. The one type number
    // fills both the slot and bingo types.
    if (retry == 0) {
      casino.CSL kind = (casino.CSL)ScriptFunc.GetStackInt(stack++);
      CasinoGameInfo info = new CasinoGameInfo();
      info.m_slot_type = info.m_bingo_type = ScriptFunc.GetStackInt(stack++);
      casino.InitCasinoGame(kind, info);
      // BINGO and ROULETTE have their own scenes. Any other kind opens the slot scene.
      App.LoadGUIScene(kind == casino.CSL.BINGO ? App.GUIScene.Bingo : kind == casino.CSL.ROULETTE ? App.GUIScene.Roulette : App.GUIScene.Slot);
    }
    // The CALL repeats each frame while the casino game runs.
    retry = casino.IsRunCasinoGame() ? 1 : 0;

    return true;
  }

  //---------------------------------------
  // マクロ命令：ride_modeに切り替えたり解除したりする
  // ( state )
  //    1:竜王   0:ride解除
  public bool _SET_RIDE_MODE(ScriptStack stack, int argc, ref int retry, object obj) {
    dqCScene dqscene = (dqCScene)mData.mEventScene;
    int state = ScriptFunc.GetStackInt(stack++);
    // 1 sets up the ride object. Any other value first turns ride mode off and then deletes the
    // ride object.
    if (state == 1) { dq_main.scRideObjInit(); }
    else {
      ride_obj.SetRideMode(dqscene, false);
      ride_obj.DeleteRideObj(dqscene);
    }
    return true;
  }


  //================================================
  // exit_push_ctrl関数
  // マクロ命令：exit_push_ctrl();
  public bool _EXIT_PUSH_CTRL(ScriptStack stack, int argc, ref int retry, object obj) {
    dq_ctrl_ext.ExitPushCtrl();

    // The GUI hidden by the pad/touch hold is restored after push control ends.
    FieldGUIManager.Get().RestoreRequest(FieldGUIManager.HideRequestPatturn.PadTouchOnHold);

    return true;
  }

  //---------------------------------------
  // T03 T04のイベント時だけ使用 移動地点の保管用
  public bool _T03_ZOU_POS(ScriptStack stack, int argc, ref int retry, object obj) {
    
    int mode = ScriptFunc.GetStackInt(stack++);
    int zou_no = ScriptFunc.GetStackInt(stack++);

    // Statue numbers 0 to 6 are accepted.
    if (zou_no < 0 || 7 <= zou_no) {
      throw new ScriptAssertException("_T03_ZOU_POS: zou_no= "+ zou_no);
    }

    // Mode 0 stores x, y, z from the next three arguments, and mode 1 writes them into the next
    // three slots. Other modes throw.
    if (mode == 0) {
      T03ZouPos[zou_no, 0] = ScriptFunc.GetStackFloat(stack++);
      T03ZouPos[zou_no, 1] = ScriptFunc.GetStackFloat(stack++);
      T03ZouPos[zou_no, 2] = ScriptFunc.GetStackFloat(stack++);
    }
    else if(mode==1) {
      ScriptFunc.SetStack(stack++, T03ZouPos[zou_no, 0]);
      ScriptFunc.SetStack(stack++, T03ZouPos[zou_no, 1]);
      ScriptFunc.SetStack(stack++, T03ZouPos[zou_no, 2]);
    }
    else {
      throw new ScriptAssertException("_T03_ZOU_POS: mode= " + mode);
    }

    return true;
  }

  //---------------------------------------
  // ステータスの取得　HPRATEとかレベルとか
  public bool _GET_HP(ScriptStack stack, int argc, ref int retry, object obj) {
    CUserData userData = dq_main.SaveData.UserData;
    if (userData == null) {
      throw new ScriptAssertException("_GET_HP: UserDataManager fail");
    }

    int mode    = ScriptFunc.GetStackInt(stack++);
    int partyId = ScriptFunc.GetStackInt(stack++);

    // Modes 0 and 1 are passed to GetHp directly as a GETUSER_PARAM. Mode 2 asks for the HP rate.
    // Other modes throw.
    if (mode == 0 || mode == 1) {
      // mode 0="HP", 1="MaxHP"
      ScriptFunc.SetStack(stack++, userData.GetHp(partyId,(GETUSER_PARAM)(mode)));
      return true;
    }
    else if (mode == 2) {
      // mode 2="HPRATE"
      ScriptFunc.SetStack(stack++, userData.CheckHpRate(partyId));
      return true;
    }

    throw new ScriptAssertException("_GET_HP: mode= " + mode);
  }

  //---------------------------------------
  // villageNo = [];マクロの村No　で、 村 progNo = [];マクロの村 for_evlineW6_xx_yy.mac　のイベント進行プログラム番号を取得
  public bool _GET_VILL_PROG_NO(ScriptStack stack, int argc, ref int retry, object obj) {
    if (argc != 2) {
      throw new ScriptAssertException("_GET_VILL_PROG_NO: argc error");
    }

    int villageNo = ScriptFunc.GetStackInt(stack++);

    // The program number goes into the second slot, which is why argc must be 2.
    int progNo = npcload.GetVillagerProgNo(villageNo);

    ScriptFunc.SetStack(stack++, progNo);

    return true;
  }

  //----------------------------------------
  public bool _VOL_FADE(ScriptStack stack, int argc, ref int retry, object obj) {
    int FadeInOut = ScriptFunc.GetStackInt(stack++);
    int SeNo      = ScriptFunc.GetStackInt(stack++);
    float time    = ScriptFunc.GetStackFloat(stack++);
    float from    = ScriptFunc.GetStackFloat(stack++);
    float to      = ScriptFunc.GetStackFloat(stack++);
    float count   = ScriptFunc.GetStackFloat(stack++);

    // 0 fades in and 1 fades out, each with all five remaining values. Other values read the
    // arguments and do nothing.
    switch (FadeInOut) {
      case 0:
        ((dqCScene)mData.mEventScene).SndCtrlFadeIn(SeNo, time, from, to, count);
        break;

      case 1:
        ((dqCScene)mData.mEventScene).SndCtrlFadeOut(SeNo, time, from, to, count);
        break;
    }

    return true;
  }

  //----------------------------------------
  /*
   * SAVE_DATA_CTRL
  */
  public bool _SAVE_DATA_CTRL(ScriptStack stack, int argc, ref int retry, object obj) {
    int preset = ScriptFunc.GetStackInt(stack++);
    // The number is used as a preset of SVCTRL_PRESET without a range check.
    savedata.SaveDataCtrl(dq_main.SaveData, (SVCTRL_PRESET)preset);
    return true;
  }

  //----------------------------------------
  /*
   * トロデが迫力カメラで移動する
  */
  public bool _TORODE_CTRL(ScriptStack stack, int argc, ref int retry, object obj) {
    dqCScene scene = (dqCScene)mData.mEventScene;
    int mode = ScriptFunc.GetStackInt(stack++);

    // If START can't begin yet, retry is set to 1 and the CALL repeats each frame until
    // TorodeCtrlBegin succeeds. CHECK writes the state into the next slot.
    switch ((dq_ctrl_ext.TORODE_CTRL)mode) {
      case dq_ctrl_ext.TORODE_CTRL.START:
        if (!dq_ctrl_ext.TorodeCtrlBegin(scene)) {
          retry = 1;
          return true;
        }
        break;

      case dq_ctrl_ext.TORODE_CTRL.END:
        dq_ctrl_ext.TorodeCtrlEnd(scene);
        break;

      case dq_ctrl_ext.TORODE_CTRL.CHECK:
        ScriptFunc.SetStack(stack++, dq_ctrl_ext.IsTorodeCtrl(scene));
        break;
    }

    // retryの初期化
    retry = 0;
    return true;
  }

  //----------------------------------------
  /*
   * 戦闘の勝敗結果
  */
  public bool _GET_BATTLE_RESULT(ScriptStack stack, int argc, ref int retry, object obj) {
    // The battle result is written into the first slot as an int.
    ScriptFunc.SetStack(stack++, (int)btl_ext_func.GetBattleResult());

    return true;
  }

  //---------------------------------------
  /*
   * _LOAD_MONSTER chara_no, unique_name, event_name, load_no
  */
  public bool _LOAD_MONSTER(ScriptStack stack, int argc, ref int retry, object obj) {
    int chara_no = ScriptFunc.GetStackInt(stack++);
    int unique_name = ScriptFunc.GetStackInt(stack++);
    string event_name = ScriptFunc.GetStackString(stack++);

    // load_no = CHR_IDX.STACK1～3
    int load_no = ScriptFunc.GetStackInt(stack++);

    // The unique id picks the monster data, and its CHR file name is read from the chara folder.
    MONSTER_DATA mdata = dq_battle_data.btlMonsterID.GetData(unique_name);
    if (mdata == null) {
      throw new ScriptAssertException("_LOAD_MONSTER: MONSTER_DATA is null");
    }

    string fileName = "chara/" + mdata.szCHRFileName;

    // The function returns while ReadyFileRead reports false. Once the file is in, _LOAD_CHARA_sub
    // places it in load_no, and a false result from it throws.
    if (!ReadyFileRead(fileName, ref retry)) return true;

    FileBytePtr file;
    if (null == (file = GetLoadBGBuff(fileName))) {
      throw new ScriptAssertException("_LOAD_MONSTER: Read data error fpath=" + fileName + ": unique=" + unique_name);
    }

    bool ret = _LOAD_CHARA_sub(chara_no, event_name, load_no, file);

    if (ret == false) {
      throw new ScriptAssertException("_LOAD_MONSTER: _LOAD_CHARA_sub() fail");
    }

    return true;
  }


}
