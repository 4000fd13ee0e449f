/*
 * Queues up to four boot tasks and runs them one at a time from CheckBoot, which the caller polls
 * with the current scene. SetBootTask adds a task and arms check_flag. CheckBoot first waits until
 * the previous task's end-check function returns 0, then runs the earliest queued task of the
 * lowest type from 1 to 3. For the _MAINBOOT_CHECK_START type it also runs a script event and
 * switches control to event mode when the event starts. After a task runs, slots not marked
 * not_del are reset and the rest are packed to the front of the table.
 */
using UnityEngine;

public class CEvBoot
{
    protected const int MAINCHECK_BOOTTASKNUM = 4;

    /// <summary>
    /// Armed by SetBootTask or SetBootCheck and cleared by each CheckBoot pass that gets past the
    /// end-check wait; while false, CheckBoot returns false at once.
    /// </summary>
    protected bool check_flag;

    /// <summary>
    /// End-check of the task that ran last; CheckBoot keeps returning false until this returns 0.
    /// </summary>
    protected MAINBOOT_ENDCHECKFUNC func_end_check;

    /// <summary>
    /// Number of occupied slots at the front of bootTask; SetBootTask writes new tasks at this
    /// index.
    /// </summary>
    protected int bootTaskCount;

    protected MAINCHECK_BOOTTASK[] bootTask;

    public CEvBoot()
    {
        Initialize();
    }

    /// <summary>
    /// Returns true only when a _MAINBOOT_CHECK_START task's script event actually started.
    /// </summary>
    public bool CheckBoot(dqCScene scene)
    {
        if (!check_flag)
        {
            return false;
        }
        bool result = false;
        if (func_end_check != null)
        {
            // A finished check is cleared, and the same call goes on to look for the next task.
            if (func_end_check() == 0)
            {
                func_end_check = null;
            }
            else
            {
                return false;
            }
        }
        ResetBootCheck();
        bool executed = false;
        // Types are tried in ascending order and at most one task runs per call: with queued types
        // 3, 2, 2, the first type-2 task runs.
        for (int i = 1; i < 4; i++)
        {
            bool doneAny = false;
            for (int j = 0; j < bootTaskCount; j++)
            {
                MAINCHECK_BOOTTASK task = bootTask[j];
                if (i != task.type)
                {
                    continue;
                }
                MAINBOOT_FUNCARG arg;
                arg.scene = scene;
                if (task.func_exe != null)
                {
                    task.func_exe(arg);
                }
                // The task's own end-check is kept unless the case below replaces it.
                func_end_check = task.func_endchck;
                switch ((_MAINBOOT_TASK)i)
                {
                    case _MAINBOOT_TASK._MAINBOOT_CHECK_START:
                        {
                            func_end_check = dq_evboot.is_event_end;
                            if (task.use_eventdata)
                            {
                                scene.SetEventData(task.evdata);
                            }
                            dq_evboot.PreEventFunc(scene);
                            place_mons.SeqPlaceMonsterOrder(stop: false);
                            dq_main.NPCVillager_LoadWait();
                            CCharacter2 controlChara = scene.GetControlChara();
                            if (controlChara != null)
                            {
                                controlChara.SetChangeStep(0.2f);
                            }
                            ScriptFunc.InitEvent(scene);
                            scene.SetBeforeCamera(scene.GetActiveCameraID());
                            // A positive result means the event started; otherwise the else branch
                            // restores field loading and NPC state and clears two draw-info bits.
                            int eventResult = ScriptFunc.RunEvent(task.main_val, scene);
                            if (eventResult > 0)
                            {
                                cNaviWin.CloseNaviWindow(false);
                                dq_ctrl.InitCtrlRotAngle(scene);
                                if (900 <= task.main_val)
                                {
                                    ride_obj.RideObjEventOff(scene, 1);
                                }
                                FieldGUIManager fieldGUIManager = FieldGUIManager.Get();
                                if (task.main_val == 420 || task.main_val == 1004)
                                {
                                    if (fieldGUIManager != null)
                                    {
                                        fieldGUIManager.AfterPressShincho();
                                    }
                                }
                                if (task.main_val == 600 && fieldGUIManager != null)
                                {
                                    fieldGUIManager.AfterPressLoura();
                                    fieldGUIManager.AfterPressKillerPanther();
                                    fieldGUIManager.AfterPressShincho();
                                }
                                dq_main.SetMainCtrlMode(CM.CM_EVENT);
                                dq_ctrl.PauseObjectAnimeManager(flag: true);
                                dq_ctrl.BrokenObjCameraOff();
                                dq_main.SetProhibitCmdOpen(5);
                                result = true;
                            }
                            else
                            {
                                // These restores are skipped only when ship control 2 and party
                                // talk mode are both active.
                                if (!ship_ctrl2.IsShipCtrl_2() || !ScriptFunc.IsPartyTalkMode())
                                {
                                    dq_fieldmap.PauseLoadFieldBlock(flag: false);
                                    x05map.ReloadMapAnkokuMajyo(scene);
                                    dq_main.NPCVillager_RecoverStatus();
                                    place_mons.SeqPlaceMonsterOrder(stop: true);
                                }
                                // Bits 1024 and 2048 are MAIN_MAINCHARASTEPOFF and
                                // MAIN_THROWOBJSTEP_OFF in MAIN_DRAW_INFO.
                                dq_main.GetMainDrawInfo().SetBit(1024, flag: false);
                                dq_main.GetMainDrawInfo().SetBit(2048, flag: false);
                            }
                            break;
                        }
                    case _MAINBOOT_TASK._MAINBOOT_CTRL:
                        break;
                }
                task.Initialize();
                doneAny = true;
                break;
            }
            if (doneAny)
            {
                executed = true;
                break;
            }
        }
        if (executed)
        {
            // Every slot without not_del is reset with Initialize after a task runs, not only the
            // slot that ran.
            for (int k = 0; k < 4; k++)
            {
                if (!bootTask[k].not_del)
                {
                    bootTask[k].Initialize();
                }
            }
            bool swapped;
            // Packs slots with a non-zero type to the front and keeps their order: each pass swaps
            // the first empty slot with the next occupied one after it, so [0, A, B] becomes [A,
            // 0, B] and then [A, B, 0].
            do
            {
                swapped = false;
                for (int l = 0; l < 4; l++)
                {
                    if (bootTask[l].type != 0)
                    {
                        continue;
                    }
                    for (int m = l + 1; m < 4; m++)
                    {
                        if (bootTask[m].type != 0)
                        {
                            MAINCHECK_BOOTTASK tmp = bootTask[m];
                            bootTask[m] = bootTask[l];
                            bootTask[l] = tmp;
                            swapped = true;
                            break;
                        }
                    }
                    if (swapped)
                    {
                        break;
                    }
                }
            } while (swapped);
            // The count is rebuilt from the packed table so that SetBootTask appends after the
            // tasks that remain.
            bootTaskCount = 0;
            for (int n = 0; n < 4; n++)
            {
                if (bootTask[n].type != 0)
                {
                    bootTaskCount++;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Counts slots with a positive type across the whole table, independent of bootTaskCount.
    /// </summary>
    public int CountTask()
    {
        int result = 0;
        for (int i = 0; i < 4; i++)
        {
            if (0 < bootTask[i].type)
            {
                result++;
            }
        }
        return result;
    }

    public bool SetBootTask(MAINCHECK_BOOTTASK t)
    {
        // A full table logs the rejected task and returns true without storing it; false is
        // returned only for a duplicate.
        if (4 <= bootTaskCount)
        {
            Debug.LogError("task over!\n");
            Debug.Log("type=" + t.type + " :main_val=" + t.main_val + " :val0=" + t.val[0] + " :val1=" + t.val[1] + " :val2=" + t.val[2]);
            return true;
        }
        if (CheckSameTask(t))
        {
            return false;
        }
        // Storing a task arms check_flag, so the next CheckBoot call picks it up.
        bootTask[bootTaskCount].CopyFrom(t);
        bootTaskCount++;
        SetBootCheck();
        return true;
    }

    public void SetBootTask(int type, int no)
    {
        MAINCHECK_BOOTTASK task = new MAINCHECK_BOOTTASK();
        task.Initialize();
        task.type = (sbyte)type;
        task.main_val = no;
        SetBootTask(task);
    }

    /// <summary>
    /// Attaches an execute function to the most recently queued task; it does nothing while the
    /// queue is empty.
    /// </summary>
    public void SetBootFunc(MAINBOOT_FUNC arg)
    {
        int last = bootTaskCount - 1;
        if (last >= 0)
        {
            bootTask[last].func_exe = arg;
        }
    }

    public bool CheckSameTask(MAINCHECK_BOOTTASK tes)
    {
        // Only the first bootTaskCount slots are compared, using EventEqual.
        for (int i = 0; i < bootTaskCount; i++)
        {
            if (tes.EventEqual(bootTask[i]))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Scans all four slots and matches on a positive type plus main_val, ignoring the other
    /// fields.
    /// </summary>
    public bool CheckSameTask(int type, int no)
    {
        for (int i = 0; i < 4; i++)
        {
            MAINCHECK_BOOTTASK task = bootTask[i];
            if (0 < task.type && task.type == type && task.main_val == no)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Dropping the pending end-check lets the next CheckBoot call proceed without waiting.
    /// </summary>
    public void CancelCheckFunc()
    {
        func_end_check = null;
    }

    public void SetBootCheck()
    {
        check_flag = true;
    }

    public void ResetBootCheck()
    {
        check_flag = false;
    }

    /// <summary>
    /// The first call, from the constructor, only allocates the four-entry table and returns; later
    /// calls clear the flag, the end-check, the count and every slot.
    /// </summary>
    public void Initialize()
    {
        if (bootTask == null)
        {
            bootTask = mg_memory.NEW_TABLE<MAINCHECK_BOOTTASK>(null, 4);
            return;
        }
        check_flag = false;
        func_end_check = null;
        bootTaskCount = 0;
        for (int i = 0; i < bootTask.Length; i++)
        {
            bootTask[i].Initialize();
        }
    }
}
