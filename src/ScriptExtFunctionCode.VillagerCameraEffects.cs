/*
 * Script command handlers for the event interpreter. Each one pops its arguments from the script
 * stack in a fixed order by post-incrementing the stack cursor, pushes any results at the same
 * cursor, and returns true. Most of them work on the scene held in mData.mEventScene and its
 * villager manager, whose per-villager records hold talk and collision flags. A flag is applied to
 * a placed character at once, or kept in the record when no character is placed. Commands that
 * wait use the retry reference: 1 keeps the script on the command for another call, and 0 ends the
 * wait. Bad arguments or missing required objects raise ScriptAssertException, while softer misses
 * log and push false or zero.
 */
using System;
using System.Linq;
using System.Xml.Schema;
using UnityEngine;

// ぷにノベの拡張
public partial class ScriptExtFunctionCode
{
    /// <summary>
    /// Opcode 0 pushes the value of partytalk.IsLoadHorseData(). Opcode 1, and any other value,
    /// reads nothing more and pushes nothing, so a script using them must not expect a result on
    /// the stack.
    /// </summary>
    public bool _PARTY_TALK_FUNC(ScriptStack stack, int argc, ref int retry, System.Object obj)
    {
        int opcode = ScriptFunc.GetStackInt(stack++);

        switch (opcode)
        {
            case 0:
                {
                    int isLoad = partytalk.IsLoadHorseData();
                    ScriptFunc.SetStack(stack++, isLoad);
                }
                break;

            case 1:
                {

                }
                break;
        }

        return true;
    }

    /// <summary>
    /// Opcode 0 reads a mode integer and casts it to CAM_MODE with no range check. Opcode 1 pushes
    /// the current mode back as an integer. Any other opcode consumes only the opcode and does
    /// nothing.
    /// </summary>
    public bool _CAMERA_CTRL_MODE(ScriptStack stack,
                                int argc,
                                ref int retry,
                                System.Object obj)
    {
        int opcode = ScriptFunc.GetStackInt(stack++);
        switch (opcode)
        {
            case 0:
                {
                    int mode = ScriptFunc.GetStackInt(stack++);
                    mData.mEventScene.SetCameraCtrlMode((CAM_MODE)mode);
                    break;
                }

            case 1:
                {
                    int mode = (int)mData.mEventScene.GetCameraCtrlMode();
                    ScriptFunc.SetStack(stack++, mode);
                    break;
                }
        }

        return true;
    }

    /// <summary>
    /// _LOAD_SCRIPT2   
    /// </summary>
    public bool _LOAD_SCRIPT2(ScriptStack stack,
                                int argc,
                                ref int retry,
                                System.Object obj)
    {
        // Both arguments are popped on every call, retried calls included, before the load check,
        // so the cursor stays consistent while the command waits for the file.
        string fname = ScriptFunc.GetStackString(stack++);
        int in_start_event = ScriptFunc.GetStackInt(stack++);

        // An empty name is rejected before any read is started.
        if (fname == string.Empty)
        {
            throw new ScriptAssertException("_LOAD_SCRIPT2: fname=" + fname);
        }

        // ロード終わるの待つ
        if (!ReadyFileRead(fname, ref retry))
        {
            // ロードが終わるのを待つ
            return true;
        }

        // The name and start event reach mEvInfo only after ReadyFileRead reports completion, so a
        // pending load leaves mEvInfo untouched.
        mData.mEvInfo.redoad_script_fname = fname;
        mData.mEvInfo.in_start_event = in_start_event;
        // The buffer is fetched by the stored name. A BytePtr that converts to false means the
        // loaded data could not be retrieved, and the command fails.
        BytePtr buff = GetLoadBGBuff(mData.mEvInfo.redoad_script_fname);
        if (!buff)
        {
            throw new ScriptAssertException("_LOAD_SCRIPT2: GetLoadBGBuff() fail name=" + fname);
        }

        mData.mEvInfo.redoad_script_buff = buff.bytes;
        // Storing the bytes and setting ret to FUNC_RE_LOAD_SCRIPT is how this command hands the
        // new script to the interpreter. The handler itself only fills mEvInfo.
        mData.mEvInfo.ret = (int)SCRIPT_RET.FUNC_RE_LOAD_SCRIPT;

        return true;
    }

    /// <summary>
    /// _CHANGE_TREE_DIST
    /// </summary>
    public bool _CHANGE_TREE_DIST(ScriptStack stack,
                                    int argc,
                                    ref int retry,
                                    System.Object obj)
    {
        // With zero or one argument, nothing is read from the stack. The fixed distances 700, 1200
        // and 11000 are applied and tree LOD forcing is set to -1. Otherwise three floats are read
        // as shake, far and delete distances, and forcing is set to 0.
        if (argc <= 1)
        {
            dq_mapeffect.ChangeTreeLoadDist(
                700f,
                1200f,
                11000f);

            App.unityMain.mapManager.SetTreeForceLOD(-1);
        }
        else
        {
            float dist_shake = ScriptFunc.GetStackFloat(stack++);
            float dist_far = ScriptFunc.GetStackFloat(stack++);
            float dist_del = ScriptFunc.GetStackFloat(stack++);

            dq_mapeffect.ChangeTreeLoadDist(
                dist_shake,
                dist_far,
                dist_del);
            // 木の自動セットを切る
            App.unityMain.mapManager.SetTreeForceLOD(0);
        }
        return true;
    }

    /// <summary>
    /// ゲーム内リアクション再生
    /// </summary>
    public bool _VCMD_OPERATION(ScriptStack stack,
                                int argc,
                                ref int retry,
                                System.Object obj)
    {
        // The arguments arrive in this order: opcode, then the four message keys (unique, chapter,
        // time, content), then the character id. The message lookup happens before the character
        // id is read.
        int opcode = ScriptFunc.GetStackInt(stack++);
        int uniq_no = ScriptFunc.GetStackInt(stack++);
        int chap_no = ScriptFunc.GetStackInt(stack++);
        int time_no = ScriptFunc.GetStackInt(stack++);
        int cont_no = ScriptFunc.GetStackInt(stack++);
        CTalkMasIdManager.MES_CODE mes_code = App.mainEvent.mScriptData.mTalkMesIdMan.pGetMessageCode(uniq_no, chap_no, time_no, cont_no);
        if (mes_code == null)
        {
            throw new ScriptAssertException("_VCMD_OPERATION: pGetMessageCode() uni:chap:time:cont=" + uniq_no + " : " + chap_no + " : " + time_no + " : " + cont_no);
        }

        int chr_id = ScriptFunc.GetStackInt(stack++);
        // A missing message code or a missing object sequence both abort the command, so the
        // motion is never half applied.
        CSceneObjSeq objseq = GetObjSeq(chr_id);
        if (objseq == null)
        {
            throw new ScriptAssertException("_VCMD_OPERATION: CSceneObjSeq is NULL");
        }

        // Each case passes mes_code.str plus its own fixed offset. SCHARA_STOP replaces the motion
        // through SetMotion, while SCHARA_MOT queues one through NextMotion. VISI_ON and VISI_OFF
        // pass 1 and 0 to TexAnime. Unlisted opcodes consume all arguments and do nothing.
        switch (opcode)
        {
            case (int)TALKCOMMAND.SCHARA_STOP:
                objseq.SetMotion(mes_code.str + 11, MTN.PLAY, -1.0f);
                break;
            case (int)TALKCOMMAND.SCHARA_MOT:
                objseq.NextMotion(mes_code.str + 12, MTN.PLAY, -1.0f);
                break;
            case (int)TALKCOMMAND.SCHARA_VISI_ON:
                objseq.TexAnime(mes_code.str + 13, 1);
                break;
            case (int)TALKCOMMAND.SCHARA_VISI_OFF:
                objseq.TexAnime(mes_code.str + 14, 0);
                break;
        }
        return true;
    }

    /// <summary>
    /// Always throws, so any script that reaches this command stops on the assertion.
    /// _SET_DOOR_MODE and _SET_MENU_MODE below behave the same way.
    /// </summary>
    public bool _SET_TALK_MODE(ScriptStack stack,
                                int argc,
                                ref int retry,
                                System.Object obj)
    {
        throw new ScriptAssertException("_SET_TALK_MODE: not availe ps2 file");
    }

    public bool _SET_DOOR_MODE(ScriptStack stack,
                                int argc,
                                ref int retry,
                                System.Object obj)
    {
        throw new ScriptAssertException("_SET_DOOR_MODE: not availe ps2 file");
    }

    public bool _SET_MENU_MODE(ScriptStack stack,
                                int argc,
                                ref int retry,
                                System.Object obj)
    {
        throw new ScriptAssertException("_SET_MENU_MODE: not availe ps2 file");
    }

    public bool _BGM_PALY_CANCEL(ScriptStack stack,
                                int argc,
                                ref int retry,
                                System.Object obj)
    {
        // BgmPlayCancel runs before the exception is thrown, so its effect on the scene remains
        // even though the command fails. _BGM_PALY_ENABLE follows the same order with
        // BgmPlayEnable.
        mData.mEventScene.BgmPlayCancel();
        throw new ScriptAssertException("_BGM_PALY_CANCEL: use realy?");
    }

    public bool _BGM_PALY_ENABLE(ScriptStack stack,
                                int argc,
                                ref int retry,
                                System.Object obj)
    {
        mData.mEventScene.BgmPlayEnable();
        throw new ScriptAssertException("_BGM_PALY_ENABLE: use realy?");
    }

    public bool _MT_TEST(ScriptStack stack,
                                int argc,
                                ref int retry,
                                System.Object obj)
    {
        // Always throws, with no side effect; _TEST below does the same.
        throw new ScriptAssertException("_MT_TEST: use realy?");
    }

    public bool _TEST(ScriptStack stack,
                                int argc,
                                ref int retry,
                                System.Object obj)
    {
        throw new ScriptAssertException("_TEST: use realy?");
    }

    /// <summary>
    /// 前回の描画(Loop())から経過したフレーム数を取得する。
    /// 処理落ちすると、たくさんフレーム経っている可能性があります。
    /// </summary>
    public bool _GET_DELTA_FRAME(ScriptStack stack,
                                    int argc,
                                    ref int retry,
                                    System.Object obj)
    {
        int delta_frame = GameDeltaFrame.GetDeltaFrame();
        ScriptFunc.SetStack(stack++, delta_frame);
        return true;
    }

    /// <summary>
    /// EOHキャラかオブジェが配置されているかどうか調べて返す
    /// bound_wall(door)については、最初に見つかったappendixについて返す
    ///    2:配置され現在表示状態にある
    ///    1:配置されている
    ///    0:配置されていない
    /// </summary>
    public bool _CHECK_EOH_SYNC_OBJ(ScriptStack stack,
                                    int argc,
                                    ref int retry,
                                    System.Object obj)
    {
        // parts_name[127], isAppendix
        if (argc < 3 || argc > 4)
        {
            // Only three or four arguments are accepted. The first is stepped over without being
            // read, the second is the parts key, and a fourth, when present, is a piece name to
            // look for inside the found part.
            throw new ScriptAssertException("_CHECK_EOH_SYNC_OBJ:Invalid argc=" + argc);
        }

        // Up to 28 active maps are collected. num is how many were filled in, and a result of zero
        // is an assertion.
        CMap[] mapq = new CMap[28];
        int num = mData.mEventScene.GetActiveMap(mapq, 28);
        if (num <= 0)
        {
            throw new ScriptAssertException("_CHECK_EOH_SYNC_OBJ: GetActiveMap() fail");
        }

        string str = String.Empty;
        string gpstr = String.Empty;
        // Skips the leading argument so that the cursor sits on the parts key whose type is
        // inspected next.
        stack++;
        CMapParts mapParts = null;
        // An int key searches by parts number and a string key searches by parts name. Maps are
        // tried in the order GetActiveMap returned them, and the search stops at the first map
        // holding the part. Any other key type leaves mapParts null and leads to a false result.
        SCRIPT_DATA_TYPE type = stack.GetStackType();
        switch (type)
        {
            case SCRIPT_DATA_TYPE.TYPE_INT:
                int parts_no = ScriptFunc.GetStackInt(stack++);
                for (int i = 0; i < num; i++)
                {
                    mapParts = mapq[i].GetPlaceParts(parts_no);
                    if (mapParts)
                    {
                        // 見つかった
                        break;
                    }
                }

                if (mapParts == null)
                {
                    Debug.Log("_CHECK_EOH_SYNC_OBJ() Fail parts_no= " + parts_no);
                }
                break;

            case SCRIPT_DATA_TYPE.TYPE_STR:
                str = ScriptFunc.GetStackString(stack++);
                for (int i = 0; i < num; i++)
                {
                    mapParts = mapq[i].GetPlaceParts(str);
                    if (mapParts)
                    {
                        // 見つかった
                        break;
                    }
                }

                if (mapParts == null)
                {
                    Debug.Log("_CHECK_EOH_SYNC_OBJ() Fail parts_name= " + str);
                }
                break;
        }

        // When no part is found, the optional piece-name argument is skipped without reading, so
        // the false result lands in the same stack slot it would occupy after a successful search.
        if (mapParts == null)
        {
            if (argc == 4)
            {
                // gpart_name
                stack++;
            }
            ScriptFunc.SetStack(stack++, false);
            return true;
        }

        bool ret = false;
        // With three arguments, a found part alone gives true. With four, SearchPiece must also
        // find the named piece in that part. For example, a found part with an unknown piece name
        // pushes false.
        switch (argc)
        {
            case 3:
                ret = true;
                break;
            case 4:
                // gpart_name
                gpstr = ScriptFunc.GetStackString(stack++);

                CMapPiece piece = mapParts.SearchPiece(gpstr);
                if (piece)
                {
                    ret = true;
                }
                break;
        }

        ScriptFunc.SetStack(stack++, ret);
        return true;
    }

    /// <summary>
    /// _SHOW_EVENT_NAME  
    /// </summary>
    public bool _SHOW_EVENT_NAME(ScriptStack stack,
                                int argc,
                                ref int retry,
                                System.Object obj)
    {
        // Reads nothing and pushes nothing. The command is accepted and ignored.
        return true;
    }

    /// <summary>
    /// _SET_CAMERA_REF_GROUND  
    /// </summary>
    public bool _SET_CAMERA_REF_GROUND(ScriptStack stack,
                                int argc,
                                ref int retry,
                                System.Object obj)
    {
        // The active camera is fetched before any argument is read, so a missing camera aborts
        // with the three floats still on the stack.
        CCameraControl cam = mData.mEventScene.GetActiveCamera();
        if (cam == null)
        {
            throw new ScriptAssertException("_SET_CAMERA_REF_GROUND: GetActiveCamera() fail");
        }

        Vector3 pos = Vector3.zero;
        pos.x = ScriptFunc.GetStackFloat(stack++);
        pos.y = ScriptFunc.GetStackFloat(stack++);
        pos.z = ScriptFunc.GetStackFloat(stack++);
        // The given point is treated as ground level and the reference is raised 30 units above
        // it. _GET_CAMERA_REF_GROUND subtracts the same 30, so a ground y of 100 is set as 130 and
        // reported as 100.
        pos.y += 30f;
        cam.SetRef(pos);
        return true;
    }

    /// <summary>
    /// _GET_CAMERA_REF_GROUND  
    /// </summary>
    public bool _GET_CAMERA_REF_GROUND(ScriptStack stack,
                                int argc,
                                ref int retry,
                                System.Object obj)
    {
        CCameraControl cam = mData.mEventScene.GetActiveCamera();
        // Fewer than three arguments is an assertion, because x, y and z are each pushed back into
        // the next three slots.
        if (argc < 3)
        {
            throw new ScriptAssertException("_GET_CAMERA_REF_GROUND:Invalid arg num[" + argc + "]");
        }
        if (cam == null)
        {
            throw new ScriptAssertException("_GET_CAMERA_REF_GROUND: Empty camera");
        }

        Vector3 pos = cam.GetRef();
        pos.y -= 30f;
        ScriptFunc.SetStack(stack++, pos.x);
        ScriptFunc.SetStack(stack++, pos.y);
        ScriptFunc.SetStack(stack++, pos.z);
        return true;
    }

    /// <summary>
    /// _CAMERA_SETUSERSTOP  
    /// </summary>
    public bool _CAMERA_SETUSERSTOP(ScriptStack stack,
                                int argc,
                                ref int retry,
                                System.Object obj)
    {
        // Uses the MAIN camera rather than the active one. _RESET_CAMERA_OFFSET_OFS later clears
        // this same user-stop flag.
        CCameraControl cam = mData.mEventScene.GetCamera(CameraID.MAIN);
        if (cam == null)
        {
            throw new ScriptAssertException("_CAMERA_SETUSERSTOP: GetCamera(CameraID.MAIN) fail");
        }

        cam.SetUserStop(true);
        return true;
    }

    /// <summary>
    /// TouchPad Status Check
    /// </summary>
    public bool _GET_TOUCH_PAD_STAT(ScriptStack stack,
                                        int argc,
                                        ref int retry,
                                        System.Object obj)
    {
        // With the debug auto-key flag set, the result is always 1 so scripted waits pass without
        // input. Otherwise App.mainEvent.actExit is pushed.
        if (DebugDefs.SCRIPT_DEBUG_AUTO_KEY_IN_SUB)
        {
            ScriptFunc.SetStack(stack++, 1);
        }
        else
        {
            ScriptFunc.SetStack(stack++, App.mainEvent.actExit);
        }

        return true;
    }

    /// <summary>
    /// イベントNPC[ 職業イベント、キャラクター移動イベント]の会話禁止フラグ設定
    /// </summary>
    public bool _TALK_ENABLE_NPC(ScriptStack stack,
                                        int argc,
                                        ref int retry,
                                        System.Object obj)
    {
        // The arguments are a character id and a talk flag. An optional third argument slot
        // receives a 1/0 result telling whether the flag was applied anywhere.
        int id = ScriptFunc.GetStackInt(stack++);
        int f = ScriptFunc.GetStackInt(stack++);

        // A character placed in the scene gets the flag directly, and its villager record, if any,
        // is given the same value so the two stay in step.
        CCharacter2 evchara = mData.mEventScene.GetCharacter(id);
        int ret = 0;
        if (evchara != null)
        {
            // FIELD上に配置されているキャラのoff
            evchara.SetNpcTalkEnable(f);
            CVillage_load_stateinfo info = mData.mEventScene.VillagerMan.GetVillagerInfoCharaID(id);
            if (info != null)
            {
                info.talk_enable = f;
            }
            ret = 1;
        }
        else
        {
            // With no placed character, only the villager record can take the flag. A missing
            // record is only logged and the result stays 0.
            CVillage_load_stateinfo info = mData.mEventScene.VillagerMan.GetVillagerInfoCharaID(id);
            if (info == null)
            {
                Debug.Log("_TALK_ENABLE_NPC fail chr_id=" + id + " :flg=" + f);
            }
            else
            {
                // A built record without a placed character is treated as impossible and raises an
                // assertion.
                if (info.build_state)
                {
                    throw new ScriptAssertException("_TALK_ENABLE_NPC: No case");
                }
                else
                {
                    // An unbuilt record stores the flag offset by 4, so f = 1 is kept as 5 and f =
                    // 0 as 4. This is unlike the placed case, which stores f unchanged.
                    info.talk_enable = 4 + f;
                    ret = 1;
                }
            }
        }

        // The result is pushed only when exactly three arguments were given. With two arguments
        // the stack is left after the two inputs.
        if (argc == 3)
        {
            // 処理したフラグ返す
            ScriptFunc.SetStack(stack++, ret);
        }
        return true;
    }

    /// <summary>
    /// 最後に押されたキーの情報
    /// </summary>
    public bool _GET_MES_SELECT_IDX(ScriptStack stack,
                                        int argc,
                                        ref int retry,
                                        System.Object obj)
    {
        // Under the debug auto-key flag, a fixed configured button replaces the player's last
        // selection.
        if (DebugDefs.SCRIPT_DEBUG_AUTO_KEY_IN_SUB)
        {
            ScriptFunc.SetStack(stack++, DebugDefs.SCRIPT_DEBUG_AUTO_KEY_IN_SELECT_BUTTON);
        }
        else
        {
            ScriptFunc.SetStack(stack++, MessageWindowControl.LastSelectButton);
        }
        return true;
    }

    /// <summary>
    /// VILLTALK統計情報１セット格納
    /// </summary>
    public bool _GET_VILLTALK_STAT(ScriptStack stack,
                                        int argc,
                                        ref int retry,
                                        System.Object obj)
    {
        // Always pushes villager_talk_local_stat.len values, so the caller can read a fixed block
        // whether or not the lookup succeeds.
        int char_id = ScriptFunc.GetStackInt(stack++);
        CVillage_load_stateinfo vinf = mData.mEventScene.VillagerMan.GetVillagerInfoCharaID(char_id);
        int[] rets = new int[(int)villager_talk_local_stat.len];

        // 取得失敗したらエラー値は-1にしておく
        int i;
        // Every slot starts at -1. A missing record, or a record without VillTalkStat, therefore
        // yields a block of all -1 values.
        for (i = 0; i < (int)villager_talk_local_stat.len; i++)
        {
            rets[i] = -1;
        }

        if (vinf != null && vinf.VillTalkStat != null)
        {
            // Each field is written at its enum index, so the pushed order follows the enum values
            // and not the order of these assignments.
            rets[(int)villager_talk_local_stat.v_unq] = vinf.VillTalkStat.v_unq;
            rets[(int)villager_talk_local_stat.prog] = vinf.VillTalkStat.prog;
            rets[(int)villager_talk_local_stat.chpt] = vinf.VillTalkStat.chpt;
            rets[(int)villager_talk_local_stat.time] = vinf.VillTalkStat.time;
            rets[(int)villager_talk_local_stat.kind] = vinf.VillTalkStat.kind;
            rets[(int)villager_talk_local_stat.snum] = vinf.VillTalkStat.snum;
            rets[(int)villager_talk_local_stat.s_id] = vinf.VillTalkStat.s_id;
            rets[(int)villager_talk_local_stat.mv_f] = vinf.VillTalkStat.mv_f;
        }
        else
        {
            Debug.Log("No VILLTALK_STAT data chr_id=" + char_id);
        }

        for (i = 0; i < (int)villager_talk_local_stat.len; i++)
        {
            ScriptFunc.SetStack(stack++, rets[i]);
        }
        return true;
    }

    /// <summary>
    /// メッセージウィンドウ操作をロックする
    /// </summary>
    public bool _MSG_LOCK(ScriptStack stack,
                                int argc,
                                ref int retry,
                                System.Object obj)
    {
        // true locks the message window, so input is enabled with the negated value; false unlocks
        // it.
        bool f = ScriptFunc.GetStackBool(stack++);
        MessageWindowControl.SetEnableInput(!f);
        return true;
    }

    /// <summary>
    /// WEBシーンの終了パス問題
    /// </summary>
    public bool _IS_FADE_END(ScriptStack stack,
                                        int argc,
                                        ref int retry,
                                        System.Object obj)
    {
        ScriptFunc.SetStack(stack++, mData.mEventScene.FadeCheck());
        return true;
    }

    /// <summary>
    /// 竜神のほこら、もらえるちからの表示
    /// </summary>
    public bool _RYUJINO_PRIZE(ScriptStack stack,
                                        int argc,
                                        ref int retry,
                                        System.Object obj)
    {
        // The stack value selects an event message. If none exists, an assertion is raised before
        // any window is opened.
        CMessage emes = mData.GetEventMessage(ScriptFunc.GetStackInt(stack++));
        if (emes == null)
        {
            throw new ScriptAssertException("_RYUJINO_PRIZE:No Message");
        }

        emes.OpenRyujinouSelectWindow();
        return true;
    }

    /// <summary>
    /// _NPCCOL_SET  
    /// </summary>
    public bool _NPCCOL_SET(ScriptStack stack,
                                int argc,
                                ref int retry,
                                System.Object obj)
    {
        // The arguments are a villager unique id, then position x, y, z, then size x, y, z, all
        // read before the record lookup, so the stack is fully consumed even when the id is
        // unknown.
        int char_uniqid = ScriptFunc.GetStackInt(stack++);
        Vector3 pos = Vector3.zero;
        Vector3 siz = Vector3.zero;

        pos.x = ScriptFunc.GetStackFloat(stack++);
        pos.y = ScriptFunc.GetStackFloat(stack++);
        pos.z = ScriptFunc.GetStackFloat(stack++);

        siz.x = ScriptFunc.GetStackFloat(stack++);
        siz.y = ScriptFunc.GetStackFloat(stack++);
        siz.z = ScriptFunc.GetStackFloat(stack++);
        int off = 0;
        // A negative size x is the switch-off request, whatever the other values are. For example,
        // size (-1, 10, 10) removes the collision instead of setting a box.
        if (siz.x < 0.0f)
        {
            off = 1;
        }

        // This lookup is by unique id, while GetCharacter below takes the record's chara id, so
        // the two id spaces are bridged through the record.
        CVillage_load_stateinfo vinfo = mData.mEventScene.VillagerMan.GetVillagerInfoUniqueID(char_uniqid);
        if (vinfo == null)
        {
            Debug.Log("_NPCCOL_SET: canot find unq_id=" + char_uniqid);
            return true;
        }

        CCharacter2 ech = mData.mEventScene.GetCharacter(vinfo.GetCharaID());
        CCharacter ec = ech;
        // Switching off clears both colj flags to 0. Only a built record also has its live
        // collision removed now, since a dynamically placed character does not drop it on its own.
        if (off == 1)
        {
            // 動的配置の場合、キャラクター離れたら直で消えないので、
            // ここで消しにかかる
            if (vinfo.build_state)
            {
                ec.unityCharacter.RemoveCollision();
            }
            vinfo.colj_enable = 0;
            vinfo.colj_flagenable = 0;

            return true;
        }
        // && binds tighter than ||. Unique ids from CHARA.PLYS through CHARA.DELR, or any built
        // record, get the box applied to the live character at once, and both flags become 2.
        // Other villagers keep the position and size in the record, with flags set to 1 for later
        // application.
        if (char_uniqid >= (int)CHARA.PLYS && char_uniqid <= (int)CHARA.DELR
            || vinfo.build_state)
        {
            // 主人公ならやる
            // 動的配置の場合、直で当たり判定をつける？
            ec.unityCharacter.SetCollision(pos, siz);
            ec.unityCharacter.EnableCollision(true);
            vinfo.colj_enable = 2;
            vinfo.colj_flagenable = 2;
        }
        else
        {
            vinfo.colpos = pos;
            vinfo.colsiz = siz;
            vinfo.colj_enable = 1;
            vinfo.colj_flagenable = 1;
        }

        return true;
    }

    /// <summary>
    /// _NPCCOL_ENABLE  
    /// </summary>
    /// onoff検索が無理なので、さすがに、uniqにしました。
    /// いまのLINIERA内で見つかったら即操作、見つからなかったらフラグを立てておく、呼び戻しは_READY_NPCHITRECT
    public bool _NPCCOL_ENABLE(ScriptStack stack,
                                int argc,
                                ref int retry,
                                System.Object obj)
    {
        // Reads a unique id and a flag. Any nonzero flag counts as on, so 2 or -1 behave like 1.
        int char_uniqid = ScriptFunc.GetStackInt(stack++);
        int flg = ScriptFunc.GetStackInt(stack++);

        CVillage_load_stateinfo vinfo = mData.mEventScene.VillagerMan.GetVillagerInfoUniqueID(char_uniqid);
        if (vinfo == null)
        {
            Debug.Log("_NPCCOL_ENABLE: canot find unq_id=" + char_uniqid);
            return true;
        }

        CCharacter2 ech = mData.mEventScene.GetCharacter(vinfo.GetCharaID());
        CCharacter ec = ech;
        bool bTmp = (flg == 0 ? false : true);
        // A built record has its live collision toggled and colj_flagenable set to ONOFF or OFF.
        // An unbuilt record only stores ON or DISABLE, to be acted on once the character is
        // placed.
        if (vinfo.build_state)
        {
            ec.unityCharacter.EnableCollision(bTmp);
            vinfo.colj_flagenable = (bTmp) ? ((int)VillageObjectEnum.LOAD_COLJ.ONOFF) :
                                                                    ((int)VillageObjectEnum.LOAD_COLJ.OFF);
        }
        else
        {
            vinfo.colj_flagenable = (bTmp) ? ((int)VillageObjectEnum.LOAD_COLJ.ON) :
                                                                ((int)VillageObjectEnum.LOAD_COLJ.DISABLE);
        }

        return true;
    }

    /// <summary>
    /// 対象キャラクターの 3D 表示の読み込み完了待ち
    /// </summary>
    public bool _IS_READY_NPC(ScriptStack stack,
                                int argc,
                                ref int retry,
                                System.Object obj)
    {
        // 対象キャラクターのchara_IDが割り振られているか否かを判定
        int char_id = ScriptFunc.GetStackInt(stack++);
        // Looks up the character through mData rather than mEventScene. A missing character pushes
        // false instead of raising an error, so a script can poll this until the character appears
        // and loads.
        CCharacter2 ech = mData.GetCharacter(char_id);
        if (ech == null)
        {
            Debug.Log("_NPCCOL_ENABLE: canot find chr_id=" + char_id);
            ScriptFunc.SetStack(stack++, false);
            return true;
        }

        // chara_IDが割り振られているキャラクターのロードが完了しているか否か
        if (ech.unityCharacter.IsReady() == true)
        {
            ScriptFunc.SetStack(stack++, true);
        }
        else
        {
            ScriptFunc.SetStack(stack++, false);

        }
        return true;

    }

    /// <summary>
    /// _VTALK_PAD_ALPHA_SW  
    /// タップ無効化？
    /// </summary>
    public bool _VTALK_PAD_ALPHA_SW(ScriptStack stack,
                                        int argc,
                                        ref int retry,
                                        System.Object obj)
    {
        // Any nonzero flag blocks talk cancelling on the field pad, and 0 allows it again.
        int flg = ScriptFunc.GetStackInt(stack++);
        FieldGUIManager.GUIPad.SetTalkCancelBlock(flg == 0 ? false : true);
        return true;
    }

    /// <summary>
    /// EOHキャラが存在するか見る
    /// </summary>
    public bool _IS_EXIST_EOH_CHAR(ScriptStack stack,
                                    int argc,
                                    ref int retry,
                                    System.Object obj)
    {
        // Pushes 0 when no character has the id, 2 when the scene reports it active under
        // SCNID.CHARA, and 1 when it exists but is inactive.
        int char_id = ScriptFunc.GetStackInt(stack++);
        CCharacter2 ech = mData.mEventScene.GetCharacter(char_id);
        if (ech == null)
        {
            ScriptFunc.SetStack(stack++, 0);
            return true;
        }
        // ECACTIVEにされているかどうか
        if (mData.mEventScene.IsActive(SCNID.CHARA, char_id))
        {
            ScriptFunc.SetStack(stack++, 2);
        }
        else
        {
            ScriptFunc.SetStack(stack++, 1);
        }
        return true;
    }

    /// <summary>
    /// _AUTO_SAVE  
    /// </summary>
    public bool _AUTO_SAVE(ScriptStack stack,
                    int argc,
                    ref int retry,
                    System.Object obj)
    {
        // セーブ中にしてください
        if (argc > 1)
        {
            // More than one argument starts an auto-save with a new script index and a reset-work
            // flag. retry is cleared, so the command finishes in the same call.
            int new_scridx = ScriptFunc.GetStackInt(stack++);
            bool resetScriptWork = ScriptFunc.GetStackBool(stack++);
            // セーブ中にしてください
            SaveCommonProcess.StartSave(eSaveCommonProcess.AutoSlot, eAutoSaveType.None, new_scridx, resetScriptWork);
            retry = 0;
        }
        else
        {
            // With a single positive index, the save is started with that index and retry is left
            // unchanged. Any other value makes this call a poll of the save already running.
            int asIndex = ScriptFunc.GetStackInt(stack++);
            if (argc == 1 && asIndex > 0)
            {
                // スクリプト読み込みからの場合は、retryを1にしない
                SaveCommonProcess.StartSave(eSaveCommonProcess.AutoSlot, eAutoSaveType.None, -1, false, false, asIndex);
            }
            else
            {
                // While UpdateSave returns true, retry stays 1 and the script calls again. When it
                // returns false, EndSave runs and retry drops to 0. A typical script starts the
                // save with one form and then polls with an index of 0.
                retry = 1;
                if (!SaveCommonProcess.UpdateSave())
                {
                    SaveCommonProcess.EndSave();
                    retry = 0;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// _EXIT_MOVE_END  
    /// </summary>
    public bool _EXIT_MOVE_END(ScriptStack stack,
                                int argc,
                                ref int retry,
                                System.Object obj)
    {
        // Reads nothing and only clears retry, which ends any wait the interpreter is holding on
        // this command.
        retry = 0;
        return true;
    }

    /// <summary>
    /// _SET_PRIORITY_BLOCK  
    /// </summary>
    public bool _SET_PRIORITY_BLOCK(ScriptStack stack,
                                        int argc,
                                        ref int retry,
                                        System.Object obj)
    {
        // Each of the argc arguments may be an int map index, turned into a name through
        // dq_mapinfo.GetMapName, or a name string. The names are passed to SetPrioBlock in
        // argument order.
        string[] strq = new string[argc];

        int idx_no;
        for (int i = 0; i < argc; i++)
        {
            if (stack.GetStackType() == SCRIPT_DATA_TYPE.TYPE_INT)
            {
                idx_no = ScriptFunc.GetStackInt(stack++);
                strq[i] = dq_mapinfo.GetMapName(idx_no);
            }
            else
            {
                strq[i] = ScriptFunc.GetStackString(stack++);
            }
        }

        dq_fieldmap.SetPrioBlock(strq);
        return true;
    }

    /// <summary>
    /// _GET_FOOT_POLY  
    /// </summary>
    public bool _GET_FOOT_POLY(ScriptStack stack,
                                int argc,
                                ref int retry,
                                System.Object obj)
    {
        CCPoly hit;
        Vector3 cross;
        Vector3 pos = Vector3.zero;
        pos.x = ScriptFunc.GetStackFloat(stack++);
        pos.y = ScriptFunc.GetStackFloat(stack++);
        pos.z = ScriptFunc.GetStackFloat(stack++);
        // The probe starts 10 units above the given point before searching downward for a map
        // polygon.
        pos.y = pos.y + 10;

        // On a hit, the found polygon becomes the controlled character's foot polygon. On a miss,
        // the existing one is kept. Nothing is pushed either way.
        if (move.UnityGetFootPolyMoveSphere(COL_SELECT.CHARA, UNITY_COL_FLAG.Map, pos, 20f, 4f, out hit, out cross, COLATR_CHARA_PASS.CTRLCHR))
        {
            MoveCheckInfo chk = dq_main.GetCtrlMoveInfo();
            chk.fpoly = hit;
        }

        return true;
    }

    /// <summary>
    /// NPCが存在して立つか見る
    /// </summary>
    public bool _IS_EXIST_VILL_CHAR(ScriptStack stack,
                                    int argc,
                                    ref int retry,
                                    System.Object obj)
    {
        int char_id = ScriptFunc.GetStackInt(stack++);
        CVillage_load_stateinfo vinf = mData.mEventScene.VillagerMan.GetVillagerInfoCharaID(char_id);
        // true means only that a villager record exists for this chara id, whether or not the
        // character is placed.
        if (!vinf)
        {
            ScriptFunc.SetStack(stack++, false);
            return true;
        }

        ScriptFunc.SetStack(stack++, true);
        return true;
    }

    /// <summary>
    /// _DOUBLE_MESWINDOW  
    /// 2つのメッセージウィンドウを同時に開いて扱う
    /// </summary>
    public bool _DOUBLE_MESWINDOW(ScriptStack stack,
                                    int argc,
                                    ref int retry,
                                    System.Object obj)
    {
        // Selects the event message by the stack value and opens its second window. A missing
        // message raises an assertion before anything opens.
        CMessage emes = mData.GetEventMessage(ScriptFunc.GetStackInt(stack++));
        if (emes == null)
        {
            throw new ScriptAssertException("_DOUBLE_MESWINDOW:No Message");
        }

        emes.OpenAnotherMessage();
        return true;
    }

    /// <summary>
    /// 現在、3択画面が表示中かどうかを返す
    /// </summary>
    public bool _GET_WIN_STAT3(ScriptStack stack,
                                int argc,
                                ref int retry,
                                System.Object obj)
    {
        int ret = 1;
        // The three-choice UI is treated as shown exactly when its state-flow instance exists,
        // pushing 1, and 0 otherwise.
        if (StateFlowBaseTemplate<iSelect3overUI, eSelect3overUIStatus>.Get() == null)
        {
            ret = 0;
        }
        ScriptFunc.SetStack(stack++, ret);
        return true;
    }

    /// <summary>
    /// 全画面タップ処理有効・無効
    /// </summary>
    public bool _READY_ANYWHERE_TAP(ScriptStack stack,
                                    int argc,
                                    ref int retry,
                                    System.Object obj)
    {
        // true turns on tap-anywhere input on the field pad, and false turns it off.
        bool isAnyWhereTap = ScriptFunc.GetStackBool(stack++);

        FieldGUIManager.GUIPad.SetAnywhareInputMode(isAnyWhereTap);
        return true;
    }

    /// <summary>
    /// miniメダル加算
    /// </summary>
    public bool _SMALL_MEDAL_ADD(ScriptStack stack,
                                int argc,
                                ref int retry,
                                System.Object obj)
    {
        int add = ScriptFunc.GetStackInt(stack++);

        // The amount is passed through unchanged to the save-data medal counter.
        dq_main.SaveData.AddSmallMedal(add);

        return true;
    }

    /// <summary>
    /// miniメダル取得
    /// </summary>
    public bool _SMALL_MEDAL_GET(ScriptStack stack,
                                int argc,
                                ref int retry,
                                System.Object obj)
    {
        // Reads the save-data medal counter that _SMALL_MEDAL_ADD changes. It is a different
        // source from the inventory count read by _SMALL_MEDAL_HOLD_GET.
        int num = dq_main.SaveData.GetSmallMedal();

        ScriptFunc.SetStack(stack++, num);

        return true;
    }

    /// <summary>
    /// ちいさなメダルを２枚所持しているか
    /// </summary>
    public bool _SMALL_MEDAL_HOLD_GET(ScriptStack stack,
                                    int argc,
                                    ref int retry,
                                    System.Object obj)
    {
        // Pushes what IsHaveItem returns for the small medal item in the player's inventory.
        int num = dq_main.SaveData.UserData.IsHaveItem((int)ITEM_ID.ITEM_SMALL_MEDAL);
        ScriptFunc.SetStack(stack++, num);
        return true;
    }

    /// <summary>
    /// ちいさなメダルを所持数を減らす
    /// </summary>
    public bool _SMALL_MEDAL_HOLD_SUB(ScriptStack stack,
                                    int argc,
                                    ref int retry,
                                    System.Object obj)
    {
        int have = ScriptFunc.GetStackInt(stack++);

        // Removes the given number of small medals from the inventory, not from the counter used
        // by _SMALL_MEDAL_ADD.
        dq_main.SaveData.UserData.DeleteItem((int)ITEM_ID.ITEM_SMALL_MEDAL, have);
        return true;
    }

    /// <summary>
    /// セピアトーンエフェクトのON
    /// </summary>
    public bool _SET_SEPIA_TONE_EFFECT(ScriptStack stack, int argc, ref int retry, System.Object obj)
    {
        // The effect is enabled and then registered at default priority. _RESET_SEPIA_TONE_EFFECT
        // disables and unregisters the same instance, so the two commands are meant to be used in
        // pairs.
        App.cameraManager.sepiaTone.Enable(true);
        ImageEffectManager.GetInstance().AddEffect(App.cameraManager.sepiaTone, eIMAGE_EFF_PRI.PRI_DEFAULT);
        return true;
    }

    /// <summary>
    /// セピアトーンエフェクトのOFF
    /// </summary>
    public bool _RESET_SEPIA_TONE_EFFECT(ScriptStack stack, int argc, ref int retry, System.Object obj)
    {
        App.cameraManager.sepiaTone.Enable(false);
        ImageEffectManager.GetInstance().RemoveEffect(App.cameraManager.sepiaTone);
        return true;
    }

    /// <summary>
    /// 合成屋-売却ミニイベント関連
    /// </summary>
    public bool _CFUSION_ITEM_SELL_CTRL(ScriptStack stack, int argc, ref int retry, System.Object obj)
    {
        // Opcodes 0 and 1 read one value and pass it to AddProgress or AddExchangeNum. Opcodes 100
        // and 101 read nothing and push the current progress or exchange count. Any other opcode
        // raises an assertion.
        int opcode = ScriptFunc.GetStackInt(stack++);
        switch (opcode)
        {
            case 0: // SET_PROGRESS
                {
                    int newValue = ScriptFunc.GetStackInt(stack++);
                    dq_main.SaveData.FusionShopData.AddProgress(newValue);
                }
                break;

            case 1: // EXCHANGE_COUNT_ADD
                {
                    int newValue = ScriptFunc.GetStackInt(stack++);
                    dq_main.SaveData.FusionShopData.AddExchangeNum(newValue);
                }
                break;

            case 100: // GET_PROGRESS
                {
                    int nowValue = dq_main.SaveData.FusionShopData.GetProgress();
                    ScriptFunc.SetStack(stack++, nowValue);
                }
                break;

            case 101: // GET_EXCHANGE_COUNT
                {
                    int nowValue = dq_main.SaveData.FusionShopData.GetExchangeNum();
                    ScriptFunc.SetStack(stack++, nowValue);
                }
                break;

            default:
                throw new ScriptAssertException("_CFUSION_ITEM_SELL_CTRL: Wrong Usage mode=" + opcode);
        }

        return true;
    }

    /// <summary>
    /// カメラのレイヤー変更
    /// </summary>
    public bool _SET_EVENT_EFFECT_CAMERA(ScriptStack stack, int argc, ref int retry, System.Object obj)
    {
        // Enables the effect camera, which _RESET_EVENT_EFFECT_CAMERA disables again.
        App.cameraManager.UnityCameraEnable(CameraID.EFFECT, true);
        return true;
    }

    /// <summary>
    /// カメラのレイヤーを元に戻す
    /// </summary>
    public bool _RESET_EVENT_EFFECT_CAMERA(ScriptStack stack, int argc, ref int retry, System.Object obj)
    {
        App.cameraManager.UnityCameraEnable(CameraID.EFFECT, false);
        return true;
    }

    /// <summary>
    /// オブジェクトのレイヤー変更
    /// </summary>
    public bool _CHANGE_OBJ_LAYER(ScriptStack stack, int argc, ref int retry, System.Object obj)
    {
        int chr_id = ScriptFunc.GetStackInt(stack++);
        int layer = ScriptFunc.GetStackInt(stack++);

        // Any negative layer is clamped to 0, so -1 sets the default layer.
        if (layer < 0)
        {
            layer = 0; // default
        }

        mData.mEventScene.SetLayer(SCNID.CHARA, chr_id, layer);

        return true;
    }

    /// <summary>
    /// ムービービューワーかどうか
    /// </summary>
    public bool _MOVIE_VIEWER_MODE(ScriptStack stack, int argc, ref int retry, System.Object obj)
    {
        // アプリ側が実装しないとPS2Main時代にも機能していなかった
        return true;
    }

    /// <summary>
    /// 霧の密度変更
    /// </summary>
    public bool _SET_FOG_DENSITY(ScriptStack stack, int argc, ref int retry, System.Object obj)
    {
        // The density goes straight into the global mglib.fog_density with no range check, so the
        // change is global and not tied to the scene.
        mglib.fog_density = ScriptFunc.GetStackFloat(stack++);
        return true;
    }

    /// <summary>
    /// カメラの座標オフセット量をOFS戻し
    /// </summary>
    public bool _RESET_CAMERA_OFFSET_OFS(ScriptStack stack, int argc, ref int retry, System.Object obj)
    {
        // Pushes true only when the main scene and its MAIN camera both exist and the camera holds
        // a nonzero offset. In every other case it pushes false and the camera is untouched.
        dqCScene scene = mloop.GetMainScene();
        if (scene != null)
        {
            CCameraControl camera = scene.GetCamera(CameraID.MAIN);
            if (camera != null)
            {
                Vector3 ofs = camera.GetOffsetOfs();
                if (ofs != Vector3.zero)
                {
                    // 現在の補間先を取得し、オフセット量を引いて補間先の購読にしておく
                    Vector3 ref_temp = camera.GetNextRef();
                    // For example, a next reference y of 100 with offset 20 gives a base of 80. If
                    // StepOffsetOfs then leaves an offset of 15, the new target becomes 95, so the
                    // reference moves along as the offset is reduced.
                    ref_temp -= ofs;
                    // カメラのユーザー停止を解除しておく
                    camera.SetUserStop(false);
                    // 注視点オフセット量に目標注視点を設定
                    camera.StepOffsetOfs(2.25f, 0.75f);
                    // 補間完了時にオフセット量が取れている位置にする
                    ref_temp += camera.GetOffsetOfs();
                    // 注視点オフセット量回収分を足して、補間先を設定
                    camera.SetNextRef(ref_temp);
                    // 強制的に１フレームだけ進行
                    camera.Step(1.0f);
                    ScriptFunc.SetStack(stack++, true);
                    return true;
                }
            }
        }
        ScriptFunc.SetStack(stack++, false);
        return true;
    }

    /// <summary>
    /// 画面の何処かがタップされるのを待つ
    /// </summary>
    public bool _ANY_TAP_WAIT(ScriptStack stack, int argc, ref int retry, System.Object obj)
    {
        // Checked once per call, so the script stays on this command until a tap anywhere on the
        // screen is reported.
        if (GameInputManager.Get().IsAnywhereClick())
        {
            retry = 0; // 待ち合わせ終了
        }
        else
        {
            retry = 1; // 待ち合わせ中
        }
        return true;
    }

    /// <summary>
    /// タイトルを指定する
    /// </summary>
    public bool _GOTO_TITLE(ScriptStack stack, int argc, ref int retry, System.Object obj)
    {
        // Only the first call, with retry 0, requests the exit and sets retry to 1. Later calls
        // see retry nonzero and change nothing, so the command keeps waiting while the main loop
        // shuts down.
        if (retry == 0)
        {
            // フィールド丸ごと降りるように設定
            dq_main.ExitDQMainLoop = true;

            retry = 1;
        }
        return true;
    }

    /// <summary>
    /// 移動仮想パッドの即時再初期化
    /// </summary>
    public bool _PAD_MOVE_CLEAR(ScriptStack stack, int argc, ref int retry, System.Object obj)
    {
        // Resets the move pad's event state at once; no arguments are read.
        FieldGUIManager.GUIPad.PadEventInit();
        return true;
    }

    /// <summary>
    /// 背景を黒孤にする
    /// </summary>
    public bool _BLACKGROUND_ON(ScriptStack stack, int argc, ref int retry, System.Object obj)
    {
        // Starts the background display and fills it with solid black.
        BackGroundUI.DispStart(true);
        BackGroundUI.Instance.SetSolidColor(Color.black);
        return true;
    }

    /// <summary>
    /// 背景を黒孤を消去する
    /// </summary>
    public bool _BLACKGROUND_OFF(ScriptStack stack, int argc, ref int retry, System.Object obj)
    {
        // 描画命令が後回しになっているので後回し
        App.cameraManager.UnityCameraEnable(CameraID.MAIN, false);

        // Restores every field GUI element hidden under HideAll before the background is ended.
        FieldGUIManager.Get().RestoreRequest(FieldGUIManager.HideRequestPatturn.HideAll);

        BackGroundUI.DispEnd();
        return true;
    }

    /// <summary>
    /// オールドローオフ
    /// </summary>
    public bool _SET_ALLDRAWOFF(ScriptStack stack, int argc, ref int retry, System.Object obj)
    {
        bool onoff = ScriptFunc.GetStackBool(stack++);
        // true sets the ALLDRAW_OFF bit in the main draw info, and false clears it.
        dq_main.GetMainDrawInfo().SetBit((int)eDRAW_INFO_Key.ALLDRAW_OFF, onoff);
        return true;
    }

    /// <summary>
    /// ECSetへのキャラクターの再登録
    /// </summary>
    public bool _EOH_RESET_CHARA(ScriptStack stack, int argc, ref int retry, System.Object obj)
    {
        int eoh_idx = ScriptFunc.GetStackInt(stack++);
        int new_chara_id = ScriptFunc.GetStackInt(stack++);
        // The slot is initialized before the new character is looked up. An unknown new_chara_id
        // therefore leaves the slot cleared instead of holding the old character.
        mData.mObjHandle.eoh[eoh_idx].Init();
        CCharacter2 chara = mData.mEventScene.GetCharacter(new_chara_id);
        if (chara == null)
        {
            return true;
        }
        bool bRet = mData.mObjHandle.Set(eoh_idx, new_chara_id, chara);
        return true;
    }

    /// <summary>
    /// シナリオ処理の計測開始　ＤＥＢＵＧ用
    /// </summary>
    public bool _DEBUG_STOP_WATCH_START(ScriptStack stack, int argc, ref int retry, System.Object obj)
    {
        return true;
    }

    /// <summary>
    /// シナリオ処理の計測終了　ＤＥＢＵＧ用
    /// </summary>
    public bool _DEBUG_STOP_WATCH_STOP(ScriptStack stack, int argc, ref int retry, System.Object obj)
    {
        string name = ScriptFunc.GetStackString(stack++);
        return true;
    }

    public bool _IS_CHARA_ACTIVE(ScriptStack stack, int argc, ref int retry, System.Object obj)
    {
        // Pushes false when no character has the id. Otherwise it pushes the live character's
        // IsActive state.
        int stack_id = ScriptFunc.GetStackInt(stack++);
        CCharacter2 ech = mData.mEventScene.GetCharacter(stack_id);
        if (ech == null)
        {
            ScriptFunc.SetStack(stack++, false);
            return true;
        }

        ScriptFunc.SetStack(stack++, ech.unityCharacter.IsActive());
        return true;
    }

    public bool _SET_FIELD_BUILD_INFO_BG(ScriptStack stack, int argc, ref int retry, System.Object obj)
    {
        // The first argument is the number of fixed map blocks to load. It is followed by block
        // names as strings and, optionally, a final int with the world id.
        FIELD_ORDERBUILD_INFO info = new FIELD_ORDERBUILD_INFO();
        info.numFixLoadMapBlock = ScriptFunc.GetStackInt(stack++);
        for (int i = 0; i < argc - 1; i++)
        {
            SCRIPT_DATA_TYPE type = stack.GetStackType();
            switch (type)
            {
                case SCRIPT_DATA_TYPE.TYPE_STR:
                    {
                        // Each name is followed by an empty-string terminator while i is below 15,
                        // so the list always ends right after the last name written.
                        string value = ScriptFunc.GetStackString(stack++);
                        info.name[i] = value;
                        if (i < 15)
                        {
                            info.name[i + 1] = String.Empty; // sentinel
                        }
                    }
                    break;

                // An int argument ends the list: it sets order_world_id, and setting i to argc
                // leaves the loop. For example, arguments (2, "a", "b", 5) give names "a", "b", ""
                // and world id 5.
                case SCRIPT_DATA_TYPE.TYPE_INT: // eAREA_FIELD enumid: must last step of calling.
                    info.order_world_id = (FIELD_AREA)ScriptFunc.GetStackInt(stack++);
                    i = argc; // break from outer loop.
                    break;
            }
        }

        dq_fieldmap.SetFieldBuildExtInfo(info);
        return true;
    }

    public bool _WAIT_FIELD_BUILD_INFO_BG(ScriptStack stack, int argc, ref int retry, System.Object obj)
    {
        // Pushes the loading state of the extended build info. It does not touch retry, so a
        // script has to poll this command itself.
        ScriptFunc.SetStack(stack++, dq_fieldmap.IsFieldBuildExtInfoLoading());
        return true;
    }

    public bool _START_FADE_OUT_SE(ScriptStack stack, int argc, ref int retry, System.Object obj)
    {
        // The arguments are the sound id, a fade length in frames and a float value for
        // SeFadeOutSeID.
        int id = ScriptFunc.GetStackInt(stack++);
        int frame = ScriptFunc.GetStackInt(stack++);
        float value = ScriptFunc.GetStackFloat(stack++);
        snd_mngr.SeFadeOutSeID((SND_ID)id, frame, value);
        return true;
    }

    public bool _IS_FADE_OUT_SE(ScriptStack stack, int argc, ref int retry, System.Object obj)
    {
        int id = ScriptFunc.GetStackInt(stack++);
        int delta_frame = ScriptFunc.GetStackInt(stack++);
        ScriptFunc.SetStack(stack, snd_mngr.IsSeFadeOutSeID((SND_ID)id, delta_frame));
        return true;
    }

    public bool _CONTROL_DYMMY_ANIME(ScriptStack stack, int argc, ref int retry, System.Object obj)
    {
        // The integer is cast straight to the center button's animation state with no range check.
        VirtualPadCenterButton.AnimeState state = (VirtualPadCenterButton.AnimeState)ScriptFunc.GetStackInt(stack++);
        FieldGUIManager.GUIPad.SetCenterButtonAnime(state);
        return true;
    }

    public bool _RESET_TALK_LIGHT_FLAG(ScriptStack stack, int argc, ref int retry, System.Object obj)
    {
        // Runs only when a positive last-talked NPC id is recorded. It reapplies that NPC's
        // lighting using the light number of the polygon under its feet.
        if (0 < dq_main.LastTalkNPCID)
        {
            dqCScene scene = dq_main.GetActiveScene();
            CCPoly poly = scene.VillagerMan.GetFootPolyNPC(dq_main.LastTalkNPCID);
            scene.SetMapCharaLighting(dq_main.LastTalkNPCID, dq_move.GetAttrLightNo(poly), true);
        }

        return true;
    }

    public bool _SND_SE_DELAY(ScriptStack stack, int argc, ref int retry, System.Object obj)
    {
        // The arguments are the sound id, an integer volume and the number of frames to wait
        // before the sound effect plays.
        int id = ScriptFunc.GetStackInt(stack++);
        int volume = ScriptFunc.GetStackInt(stack++);
        int delay_frame = ScriptFunc.GetStackInt(stack++);
        snd_mngr.SeWaitSeID((SND_ID)id, volume, delay_frame);
        return true;
    }
}
