/*
 * Drives a companion-character panel as a status machine over one button window. Begin loads the
 * window and enters Init, and UpdateStatus then waits for the load, creates the window, resets
 * every flag in Begin, and in WaitCommand applies queued talk-button requests. Other code queues
 * requests through SetDisplayNPCTalkButton and SetRequest, and polls IsReadyToUse and
 * IsRequestTalkNPC. The window slides in or out, or changes its face, only once it reports that it
 * can move. Quit clears the flags and sends the window off to be destroyed.
 */
using UnityEngine;

public class AccompaniedNPC : StateFieldFlowBase<AccompaniedNPC, AccompaniedNPCStatus>
{
    public AccompaniedNPCButtonWindow currentWindow;
    /// <summary>
    /// Set by SetRequest and cleared by ClearRequest, Begin and Quit; callers read it through
    /// IsRequestTalkNPC.
    /// </summary>
    private bool requestToTalk = false;
    /// <summary>
    /// True only when a talk was requested while the main loop was in menu mode; showing the UI
    /// again ends it.
    /// </summary>
    private bool exceptionalTalkMode = false;
    private bool visibleUI = true;
    /// <summary>
    /// Marks a queued button request, so UpdateNPCTalkButton can defer it until the window is able
    /// to move.
    /// </summary>
    private bool updateNPCTalk = false;
    private bool requestTalkButton = false;
    private int requestNpcId = 0;
    /// <summary>
    /// Together with visibleNpcId, records what the window currently shows; an id of -1 means no
    /// face has been set.
    /// </summary>
    private bool visibleNPCTalkButton = false;
    private int visibleNpcId = -1;

    private void Awake()
    {
        InitInstance(this);
    }

    public override void StartMenu()
    {
        Begin();
    }

    public override void Begin()
    {
        base.Begin();

        currentWindow.Load();
        oldStatus = AccompaniedNPCStatus.Idling;
        currentStatus = AccompaniedNPCStatus.Init;
        updateStatus = true;
        EnableUIPanel(true);
    }

    public override void End()
    {
        base.End();
        updateStatus = false;
    }

    protected override void UpdateStatus()
    {
        switch (currentStatus)
        {
            case AccompaniedNPCStatus.Idling:
                break;
            case AccompaniedNPCStatus.Init:
                // Init waits across frames until the window has loaded; the early return also
                // skips ChangeNextStatus.
                if (!currentWindow.IsLoaded)
                {
                    return;
                }
                // Status moves to Begin right after this, so creation is started once; Begin then
                // waits until the window exists.
                if (!currentWindow.IsCreateWindow)
                {
                    currentWindow.CreateStart();
                }
                SetNextStatus(AccompaniedNPCStatus.Begin);
                break;
            case AccompaniedNPCStatus.Begin:
                if (currentWindow.IsCreateWindow)
                {
                    // Resets the request, the mode, visibility and shown-button state so values
                    // left from earlier use do not carry over.
                    ClearRequest();
                    ClearExceptionalTalkMode();
                    ClearVisibility();
                    ClearNPCTalkButton();

                    SetNextStatus(AccompaniedNPCStatus.WaitCommand);
                }
                break;
            case AccompaniedNPCStatus.WaitCommand:
                UpdateNPCTalkButton();
                break;
            case AccompaniedNPCStatus.End:
                break;
            case AccompaniedNPCStatus.Finish:
                SetNextStatus(AccompaniedNPCStatus.Exit);
                break;
            case AccompaniedNPCStatus.Exit:
                // The flag keeps the finish delegate from running again on later frames spent in
                // Exit.
                if (isRunFinishDelegate == false)
                {
                    if (finishDelegate != null)
                    {
                        finishDelegate();
                    }
                    isRunFinishDelegate = true;
                }
                break;
            default:
                break;
        }

        ChangeNextStatus();
    }

    override public void BackButton()
    {
    }

    protected override void Quit()
    {
        ClearRequest();
        ClearExceptionalTalkMode();
        ClearVisibility();
        ClearNPCTalkButton();
        currentWindow.MoveWindowAndDestroy();
    }

    public override void CloseButton()
    {
        base.CloseButton();
    }

    public override void BringInBack(int type)
    {
    }

    private void MoveWindowAndDestroyFinish()
    {
    }

    public bool IsReadyToUse()
    {
        bool ret = false;

        // True only in WaitCommand, which is reached after the window is created and all flags are
        // reset.
        if (currentStatus == AccompaniedNPCStatus.WaitCommand)
        {
            ret = true;
        }

        return ret;
    }

    public bool IsRequestTalkNPC()
    {
        bool ret = false;
        ret = requestToTalk;
        return ret;
    }

    public void ClearRequest()
    {
        requestToTalk = false;
    }

    public void SetRequest()
    {
        requestToTalk = true;
        // In menu mode the request also starts exceptional talk mode and has the field top menu
        // show that mode; SetUIVisibility(true) later ends it.
        if (dq_main.MainLoopMode == LM.LM_MENU)
        {
            exceptionalTalkMode = true;
            FieldTopMenu.Get().SetDisplayInExceptionalTalkMode(true);
        }
    }

    public bool IsExceptionalTalkMode()
    {
        bool ret = false;

        if (exceptionalTalkMode == true)
        {
            ret = true;
        }

        return ret;
    }

    private void ClearExceptionalTalkMode()
    {
        exceptionalTalkMode = false;
    }

    public void SetUIVisibility(bool sw)
    {
        // Acts only on a change, so repeating the same value does nothing: no log and no collider
        // change.
        if (visibleUI != sw)
        {
            UIDebug.Log("SetUIVisibility:" + sw);

            if (sw == true)
            {
                currentWindow.ClearToggleStatus();
                currentWindow.EnableCollider(true);
                // Normally restores the top-panel and talk hide requests on the field GUI manager,
                // but only if one exists and has control; in exceptional mode it turns off the top
                // menu's exceptional display instead. Either way the mode ends.
                if (exceptionalTalkMode == false)
                {
                    FieldGUIManager gm = FieldGUIManager.Get();
                    if (gm != null && gm.IsControl)
                    {
                        gm.RestoreRequest(FieldGUIManager.HideRequestPatturn.HideTopPanel);
                        gm.RestoreRequest(FieldGUIManager.HideRequestPatturn.TalkNPC);
                    }
                }
                else
                {
                    FieldTopMenu.Get().SetDisplayInExceptionalTalkMode(false);
                }
                exceptionalTalkMode = false;
            }
            else
            {
                currentWindow.EnableCollider(false);
            }

            visibleUI = sw;
        }
    }

    /// <summary>
    /// Sets only the flag and leaves the window alone, unlike SetUIVisibility; it defaults to true.
    /// </summary>
    private void ClearVisibility(bool sw = true)
    {
        visibleUI = sw;
    }

    public bool IsVisibleUI()
    {
        return visibleUI;
    }

    /// <summary>
    /// Only records the request, which is applied on a later WaitCommand update; a second call
    /// before then replaces the first.
    /// </summary>
    public void SetDisplayNPCTalkButton( bool sw, int npcId )
    {
        requestTalkButton = sw;
        requestNpcId = npcId;
        updateNPCTalk = true;
    }

    private void UpdateNPCTalkButton()
    {
        // If the window cannot move, updateNPCTalk stays set and the request is retried on each
        // update.
        if (updateNPCTalk == true && currentWindow.IsEnableMove() == true)
        {
            updateNPCTalk = false;

            // Example: the button is hidden with id -1 and the request is (true, 5), so the window
            // slides in and shows face 5. A later (true, 7) leaves visibility unchanged and only
            // swaps the face to 7. Then (false, 7) slides the window out.
            if (visibleNPCTalkButton != requestTalkButton)
            {
                if (requestTalkButton == true)
                {
                    currentWindow.MoveWindow(true);
                }
                else
                {
                    currentWindow.MoveWindow(false);
                }

                SetNPCTalkButtonFace(requestNpcId);
                visibleNPCTalkButton = requestTalkButton;
                visibleNpcId = requestNpcId;
            }
            else if (requestTalkButton == true && visibleNpcId != requestNpcId)
            {
                // The button is already shown for another NPC, so only the face changes and the
                // window does not move.
                SetNPCTalkButtonFace(requestNpcId);
                visibleNpcId = requestNpcId;
            }
        }
    }

    private void ClearNPCTalkButton()
    {
        visibleNPCTalkButton = false;
        visibleNpcId = -1;
    }

    private void SetNPCTalkButtonFace( int npcId )
    {
        currentWindow.SetButtonFace(npcId);
    }

    public bool IsVisibleNPCTalkButton()
    {
        return visibleNPCTalkButton;
    }

    public void SetVisibleTemporarily(bool sw)
    {
        // Moves the window directly, bypassing the queue and leaving visibleNPCTalkButton as it
        // was.
        if (sw == true)
        {
            currentWindow.MoveWindow(true);
        }
        else
        {
            currentWindow.MoveWindow(false);
        }
    }

    public void Mirror()
    {
        currentWindow.Mirror();
    }
}
