/*
 * Runs the church screen as a state machine driven once per update through UpdateStatus, which
 * dispatches on currentStatus, clears any latched button press, then calls ChangeNextStatus. Most
 * services follow an Init, Command, Term triple: Init opens panels and starts a helper controller,
 * Command polls that controller or the message window until it returns a status other than None,
 * and Term closes panels and jumps to the status saved in nextNextStatus. The top menu, prayer and
 * the three treatments (death, poison, curse) all share this pattern, and the three treatments
 * share one ChurchCtrlTreat instance. Awake must run before Start, because it builds the
 * controllers and the message ID base that every later state reads. A normal session runs Init,
 * Load, Create, PreMessage, TopMenu and the chosen service, then Close, Destroy and finally Term,
 * which destroys this GameObject.
 */
using UnityEngine;

public class ChurchUI : StateFlowBaseTemplate<ChurchUI, eChurchUIStatus>, IControlPhysicalButton, IPhysicalBackButton
{
    /// <summary>
    /// Gives any code that holds this ChurchUI access to the latched button press that PressBackBtn
    /// and PressCloseBtn set.
    /// </summary>
    public nsChurch.PressCmnBtn PressCmnBtn
    {
        set
        {
            this.pressCmnBtn = value;
        }
        get
        {
            return this.pressCmnBtn;
        }
    }

    public ChurchTopMenuWindow topMenuWindow;

    public ChurchTopExpWindow topExpWindow;

    public ChurchMoneyWindow moneyWindow;

    public ChurchTitleWindow titleWindow;

    public ChurchPrayWindow prayWindow;

    public ChurchTreatWindow treatWindow;

    private FieldCharacterTab ctrlCharTab;
    private FieldCloseButtonWindow closeBtn;
    private FieldBackCloseButtonWindow backCloseBtn;
    private ColorChanger colorChanger;
    private ChurchCtrlTopMenu ctrlTopMenu;
    private ChurchCtrlPray ctrlPray;
    private ChurchCtrlTreat ctrlTreat;
    /// <summary>
    /// Tracks whether this screen has begun the field character tab, so that OpenCharTab and
    /// CloseCharTab call Begin and End exactly once each.
    /// </summary>
    private bool charTabFlg;
    /// <summary>
    /// Holds the status a Command state returned until the matching Term state finishes cleanup and
    /// jumps to it.
    /// </summary>
    private eChurchUIStatus nextNextStatus;
    /// <summary>
    /// Clamped to the range 0 to 3 in Awake. It is passed to both controllers and selects the block
    /// of priest messages.
    /// </summary>
    private int priestType;
    /// <summary>
    /// Base message ID for this priest. Each priest line is read at a fixed offset from it, for
    /// example +1 or +4 for the greeting and +81 for the return-to-title box.
    /// </summary>
    private int msgPriestID;
    /// <summary>
    /// Environment BGM volume during the fade to title. It starts at 1 and is decremented on every
    /// update until it reaches 0.
    /// </summary>
    private float sceneEnvVol;

    private nsChurch.PressCmnBtn pressCmnBtn;

    public ChurchUI()
    {
    }

    /// <summary>
    /// Wires the screen before the first update. The close buttons belong to the shared field
    /// character tab, so this screen and its controllers drive the same button objects that the tab
    /// owns.
    /// </summary>
    private void Awake()
    {
        InitInstance(this);

        ctrlCharTab = FieldCharacterTab.Get();
        closeBtn = ctrlCharTab.closeBtn;
        backCloseBtn = ctrlCharTab.backCloseBtn;
        colorChanger = new ColorChanger();
        // The priest kind comes from the command argument. Values outside 0 to 3 fall back to 1,
        // so an argument of 7 or of -1 both become priest 1.
        priestType = dq_menu.DQCmdArg.initvol[0];
        if (priestType < 0 || 3 < priestType)
        {
            priestType = 1;
        }
        // Example: with priestType 2, msgPriestID is 1000 + 2 * 100 = 1200, so the greeting is
        // read from 1201 or 1204.
        msgPriestID = MSG_ID_BASE + priestType * MSG_ID_PRIEST_BASE;
        ctrlTopMenu = new ChurchCtrlTopMenu(this, topMenuWindow, closeBtn);
        // The pray and treat controllers receive the same backCloseBtn and colorChanger instances.
        // Brightness changes made by either controller are the ones that
        // ChurchUIStatusInitReturnTitleMessage later reverts.
        ctrlPray = new ChurchCtrlPray(this, prayWindow, titleWindow, backCloseBtn, priestType, msgPriestID, colorChanger);
        ctrlTreat = new ChurchCtrlTreat(this, treatWindow, topExpWindow, titleWindow, moneyWindow, backCloseBtn, priestType, msgPriestID, colorChanger);
    }

    /// <summary>
    /// Starts talk messages for the church and registers this screen with UICamera. Both are undone
    /// later: TalkMsgManager.Exit runs in Close and PopInterface runs in Term.
    /// </summary>
    private void Start()
    {
        TalkMsgManager.Init(TalkMsgManager.PlaceID.Church);
        currentStatus = eChurchUIStatus.Init;
        sceneEnvVol = 0.0f;
        updateStatus = true;
        UICamera.PushInterface(this);
    }

    /// <summary>
    /// Command states are re-entered on every update until they choose a new status. Init and Term
    /// states normally move on after a single pass.
    /// </summary>
    protected override void UpdateStatus()
    {
        switch (currentStatus)
        {
            case eChurchUIStatus.Init:
                ChurchUIStatusInit();
                break;
            case eChurchUIStatus.Load:
                ChurchUIStatusLoad();
                break;
            case eChurchUIStatus.Create:
                ChurchUIStatusCreate();
                break;
            case eChurchUIStatus.InitPreMessage:
                ChurchUIStatusInitPreMessage();
                break;
            case eChurchUIStatus.CommandPreMessage:
                ChurchUIStatusCommandPreMessage();
                break;
            case eChurchUIStatus.TermPreMessage:
                ChurchUIStatusTermPreMessage();
                break;
            case eChurchUIStatus.InitTopMenu:
                ChurchUIStatusInitTopMenu();
                break;
            case eChurchUIStatus.CommandTopMenu:
                ChurchUIStatusCommandTopMenu();
                break;
            case eChurchUIStatus.TermTopMenu:
                ChurchUIStatusTermTopMenu();
                break;
            case eChurchUIStatus.InitPray:
                ChurchUIStatusInitPray();
                break;
            case eChurchUIStatus.CommandPray:
                ChurchUIStatusCommandPray();
                break;
            case eChurchUIStatus.TermPray:
                ChurchUIStatusTermPray();
                break;
            case eChurchUIStatus.InitTreatDeath:
                ChurchUIStatusInitTreatDeath();
                break;
            case eChurchUIStatus.CommandTreatDeath:
                ChurchUIStatusCommandTreatDeath();
                break;
            case eChurchUIStatus.TermTreatDeath:
                ChurchUIStatusTermTreatDeath();
                break;
            case eChurchUIStatus.InitTreatPoison:
                ChurchUIStatusInitTreatPoison();
                break;
            case eChurchUIStatus.CommandTreatPoison:
                ChurchUIStatusCommandTreatPoison();
                break;
            case eChurchUIStatus.TermTreatPoison:
                ChurchUIStatusTermTreatPoison();
                break;
            case eChurchUIStatus.InitTreatCurse:
                ChurchUIStatusInitTreatCurse();
                break;
            case eChurchUIStatus.CommandTreatCurse:
                ChurchUIStatusCommandTreatCurse();
                break;
            case eChurchUIStatus.TermTreatCurse:
                ChurchUIStatusTermTreatCurse();
                break;
            case eChurchUIStatus.InitRetLoadMessage:
                ChurchUIStatusInitRetLoadMessage();
                break;
            case eChurchUIStatus.CommandRetLoadMessage:
                ChurchUIStatusCommandRetLoadMessage();
                break;
            case eChurchUIStatus.TermRetLoadMessage:
                ChurchUIStatusTermRetLoadMessage();
                break;
            case eChurchUIStatus.InitRetAnnihilationMessage:
                ChurchUIStatusInitRetAnnihilationMessage();
                break;
            case eChurchUIStatus.CommandRetAnnihilationMessage:
                ChurchUIStatusCommandRetAnnihilationMessage();
                break;
            case eChurchUIStatus.TermRetAnnihilationMessage:
                ChurchUIStatusTermRetAnnihilationMessage();
                break;
            case eChurchUIStatus.InitLeaveChurchMessage:
                ChurchUIStatusInitLeaveChurchMessage();
                break;
            case eChurchUIStatus.CommandLeaveChurchMessage:
                ChurchUIStatusCommandLeaveChurchMessage();
                break;
            case eChurchUIStatus.TermLeaveChurchMessage:
                ChurchUIStatusTermLeaveChurchMessage();
                break;
            case eChurchUIStatus.Close:
                ChurchUIStatusClose();
                break;
            case eChurchUIStatus.Destroy:
                ChurchUIStatusDestroy();
                break;
            case eChurchUIStatus.Term:
                ChurchUIStatusTerm();
                break;
            case eChurchUIStatus.InitExitMessage:
                ChurchUIStatusInitExitMessage();
                break;
            case eChurchUIStatus.CommandExitMessage:
                ChurchUIStatusCommandExitMessage();
                break;
            case eChurchUIStatus.TermExitMessage:
                ChurchUIStatusTermExitMessage();
                break;
            case eChurchUIStatus.InitToTitle:
                ChurchUIStatusInitToTitle();
                break;
            case eChurchUIStatus.CommandToTitle:
                ChurchUIStatusCommandToTitle();
                break;
            case eChurchUIStatus.TermToTitle:
                ChurchUIStatusTermToTitle();
                break;
            case eChurchUIStatus.InitReturnTitleMessage:
                ChurchUIStatusInitReturnTitleMessage();
                break;
            case eChurchUIStatus.CommandReturnTitleMessage:
                ChurchUIStatusCommandReturnTitleMessage();
                break;
            case eChurchUIStatus.TermReturnTitleMessage:
                ChurchUIStatusTermReturnTitleMessage();
                break;
            default:
                break;
        }

        // The press is cleared after the handler runs, so a press latched between updates is seen
        // by exactly one handler pass. A press that arrives while the current state ignores
        // buttons is dropped.
        pressCmnBtn = nsChurch.PressCmnBtn.None;

        ChangeNextStatus();
    }

    /// <summary>
    /// Hides the whole field GUI and turns on NGUI capture for the active camera. Term later
    /// restores the field GUI and disables capture.
    /// </summary>
    private void ChurchUIStatusInit()
    {
        FieldGUIManager.Get().HideRequest(FieldGUIManager.HideRequestPatturn.HideAll);

        var acamera = App.cameraManager.GetActiveUnityCamera();
        App.captureNGUI.Enable(acamera, false);

        SetNextStatus(eChurchUIStatus.Load);
    }

    /// <summary>
    /// Only starts loading each panel. ChurchUIStatusCreate polls for completion on later updates.
    /// </summary>
    private void ChurchUIStatusLoad()
    {
        topMenuWindow.Load();
        topExpWindow.Load();
        moneyWindow.Load();
        titleWindow.Load();
        prayWindow.Load();
        treatWindow.Load();
        backCloseBtn.Load();
        closeBtn.Load();

        SetNextStatus(eChurchUIStatus.Create);
    }

    /// <summary>
    /// Returns early and retries on the next update while any panel is still loading. Once every
    /// panel reports IsLoaded, it starts creation of all of them in a single pass.
    /// </summary>
    private void ChurchUIStatusCreate()
    {
        // ロードの終了待ち
        if (!topMenuWindow.IsLoaded)
        {
            return;
        }
        if (!topExpWindow.IsLoaded)
        {
            return;
        }
        if (!moneyWindow.IsLoaded)
        {
            return;
        }
        if (!titleWindow.IsLoaded)
        {
            return;
        }
        if (!prayWindow.IsLoaded)
        {
            return;
        }
        if (!treatWindow.IsLoaded)
        {
            return;
        }
        if (!closeBtn.IsLoaded)
        {
            return;
        }
        if (!backCloseBtn.IsLoaded)
        {
            return;
        }
        topMenuWindow.CreateStart();
        topExpWindow.CreateStart();
        moneyWindow.CreateStart();
        titleWindow.CreateStart();
        prayWindow.CreateStart();
        treatWindow.CreateStart();
        closeBtn.CreateStart();
        backCloseBtn.CreateStart();
        // Create完了待ち
        while (!topMenuWindow.IsCreateWindow)
        {
        }
        while (!topExpWindow.IsCreateWindow)
        {
        }
        while (!moneyWindow.IsCreateWindow)
        {
        }
        while (!titleWindow.IsCreateWindow)
        {
        }
        while (!prayWindow.IsCreateWindow)
        {
        }
        while (!treatWindow.IsCreateWindow)
        {
        }
        while (!closeBtn.IsCreateWindow)
        {
        }
        while (!backCloseBtn.IsCreateWindow)
        {
        }

        // バックボタンと×ボタンの押下判定を設定
        UIButtonInvoke.SetInvokeParameter(backCloseBtn.windowPrefabTag.setInvokeList[0], this, "PressBackBtn", 0.0f);
        UIButtonInvoke.SetInvokeParameter(backCloseBtn.windowPrefabTag.setInvokeList[1], this, "PressCloseBtn", 0.0f);
        UIButtonInvoke.SetInvokeParameter(closeBtn.windowPrefabTag.setInvokeList[0], this, "PressCloseBtn", 0.0f);

        SetNextStatus(eChurchUIStatus.InitPreMessage);
    }

    private void ChurchUIStatusInitPreMessage()
    {
        // Time band 0 selects greeting offset 1. Any other band selects offset 4; for example,
        // band 2 with msgPriestID 1100 opens message 1104.
        bool isDayTime = mloop.GetMainScene().GetNowTimeBand() == 0;
        int msgIndex = isDayTime ? 1 : 4;
        MessageWindowUtility.Open(this.msgPriestID + msgIndex, MessageWindow.Style.MessageClick, MessageWindow.Position.Upper, false, true);
        SetNextStatus(eChurchUIStatus.CommandPreMessage);
    }

    /// <summary>
    /// Waits until the message window reports a window input, then leaves the greeting.
    /// </summary>
    private void ChurchUIStatusCommandPreMessage()
    {
        if (MessageWindowUtility.GetInputResult() == MessageWindowUtility.InputResult.Window)
        {
            SetNextStatus(eChurchUIStatus.TermPreMessage);
        }
    }

    private void ChurchUIStatusTermPreMessage()
    {
        SetNextStatus(eChurchUIStatus.InitTopMenu);
    }

    /// <summary>
    /// Shows the top menu with the experience and money panels and the church title. It closes the
    /// pray and treat panels left open by a service that has just ended, since every service
    /// returns here. OpenCharTab does nothing if the tab is already open.
    /// </summary>
    private void ChurchUIStatusInitTopMenu()
    {
        this.OpenCharTab();
        this.topMenuWindow.Open();
        this.topExpWindow.Open(0);
        this.moneyWindow.Open(0);
        this.titleWindow.Open(ChurchUI.MSG_ID_TITLE);
        this.prayWindow.Close(3);
        this.treatWindow.Close();
        // The top menu uses the lone close button, while services use the back/close pair, so the
        // two buttons are always moved in opposite directions here.
        this.closeBtn.MoveWindow(true);
        this.backCloseBtn.MoveWindow(false);

        this.topExpWindow.SetTextMessage();
        this.topExpWindow.SetFontColor();

        ctrlTopMenu.InitCommand();
        SetNextStatus(eChurchUIStatus.CommandTopMenu);
    }

    /// <summary>
    /// UpdateCommand returns None while the player is still choosing. Any other value is saved in
    /// nextNextStatus and applied after TermTopMenu closes the menu.
    /// </summary>
    private void ChurchUIStatusCommandTopMenu()
    {
        nextNextStatus = ctrlTopMenu.UpdateCommand();
        if (nextNextStatus != eChurchUIStatus.None)
        {
            SetNextStatus(eChurchUIStatus.TermTopMenu);
        }
    }

    private void ChurchUIStatusTermTopMenu()
    {
        closeBtn.MoveWindow(false);
        this.topMenuWindow.Close();
        ctrlTopMenu.TermCommand();
        SetNextStatus(nextNextStatus);
    }

    /// <summary>
    /// Closes every panel, the message window and the talk session. Destruction waits for the
    /// closing tweens in the next state.
    /// </summary>
    private void ChurchUIStatusClose()
    {
        this.backCloseBtn.MoveWindow(false);
        this.closeBtn.MoveWindow(false);
        this.treatWindow.Close();
        this.prayWindow.Close(3);
        this.titleWindow.Close(0);
        this.moneyWindow.Close(0);
        this.topExpWindow.Close(0);
        this.topMenuWindow.Close();
        this.CloseCharTab();

        MessageWindowUtility.Close(true);
        TalkMsgManager.Exit();

        SetNextStatus(eChurchUIStatus.Destroy);
    }

    /// <summary>
    /// Returns and retries on the next update while any panel is still tweening. This keeps a panel
    /// from being destroyed in the middle of its move.
    /// </summary>
    private void ChurchUIStatusDestroy()
    {
        // Tween待ち
        if (this.treatWindow.IsMove)
        {
            return;
        }
        if (this.prayWindow.IsMove)
        {
            return;
        }
        if (this.titleWindow.IsMove)
        {
            return;
        }
        if (this.moneyWindow.IsMove)
        {
            return;
        }
        if (this.topExpWindow.IsMove)
        {
            return;
        }
        if (this.topMenuWindow.IsMove)
        {
            return;
        }

        this.backCloseBtn.TweenFinished();
        this.closeBtn.TweenFinished();
        this.treatWindow.Destroy();
        this.prayWindow.Destroy();
        this.titleWindow.Destroy();
        this.moneyWindow.Destroy();
        this.topExpWindow.Destroy();
        this.topMenuWindow.Destroy();

        // Blocks until every panel reports that it is no longer created, so Term never runs while
        // a panel still exists.
        while (this.backCloseBtn.IsCreateWindow)
        {
        }
        while (this.closeBtn.IsCreateWindow)
        {
        }
        while (this.treatWindow.IsCreateWindow)
        {
        }
        while (this.prayWindow.IsCreateWindow)
        {
        }
        while (this.titleWindow.IsCreateWindow)
        {
        }
        while (this.moneyWindow.IsCreateWindow)
        {
        }
        while (this.topExpWindow.IsCreateWindow)
        {
        }
        while (this.topMenuWindow.IsCreateWindow)
        {
        }

        SetNextStatus(eChurchUIStatus.Term);
    }

    /// <summary>
    /// Undoes the setup from Init and Start in reverse. It then destroys this GameObject, which
    /// ends the state machine.
    /// </summary>
    private void ChurchUIStatusTerm()
    {
        FieldGUIManager.Get().RestoreRequest(FieldGUIManager.HideRequestPatturn.HideAll);
        FieldGUIManager.Get().HideRequest(FieldGUIManager.HideRequestPatturn.Talk);
        App.captureNGUI.Disable();

        UICamera.PopInterface(this);
        NGUITools.Destroy(gameObject);
    }

    /// <summary>
    /// Prayer uses the base subtitle, offset 0. The treatments use offsets 1 to 3 in
    /// ChurchUIStatusInitTreatDeath, ChurchUIStatusInitTreatPoison and
    /// ChurchUIStatusInitTreatCurse.
    /// </summary>
    private void ChurchUIStatusInitPray()
    {
        this.prayWindow.Close(3);
        this.titleWindow.Open(ChurchUI.MSG_ID_SUB_TITLE_BASE);
        this.backCloseBtn.MoveWindow(false);
        this.topExpWindow.Close(0);
        this.topMenuWindow.Close();
        this.CloseCharTab();

        ctrlPray.Init();
        SetNextStatus(eChurchUIStatus.CommandPray);
    }

    /// <summary>
    /// ctrlPray.Update is polled every update, and a result other than None ends prayer through
    /// TermPray.
    /// </summary>
    private void ChurchUIStatusCommandPray()
    {
        nextNextStatus = ctrlPray.Update();
        if (nextNextStatus != eChurchUIStatus.None)
        {
            SetNextStatus(eChurchUIStatus.TermPray);
        }
    }

    private void ChurchUIStatusTermPray()
    {
        this.backCloseBtn.MoveWindow(false);
        this.prayWindow.Close(3);

        ctrlPray.Term();
        SetNextStatus(nextNextStatus);
    }

    /// <summary>
    /// Each treatment passes its own eTreatKind to the shared ChurchCtrlTreat. The Init, Command
    /// and Term states differ only in that kind and in the subtitle offset.
    /// </summary>
    private void ChurchUIStatusInitTreatDeath()
    {
        this.titleWindow.Open(MSG_ID_SUB_TITLE_BASE + 1);
        this.backCloseBtn.MoveWindow(true);
        this.CloseCharTab();

        ctrlTreat.Init(ChurchCtrlTreat.eTreatKind.Death);
        SetNextStatus(eChurchUIStatus.CommandTreatDeath);
    }

    private void ChurchUIStatusCommandTreatDeath()
    {
        nextNextStatus = ctrlTreat.Update();
        if (nextNextStatus != eChurchUIStatus.None)
        {
            SetNextStatus(eChurchUIStatus.TermTreatDeath);
        }
    }

    private void ChurchUIStatusTermTreatDeath()
    {
        this.backCloseBtn.MoveWindow(false);
        this.treatWindow.Close();

        // Term must run before the next Init, because the same ctrlTreat instance is reused for
        // the next treatment kind.
        ctrlTreat.Term();
        SetNextStatus(nextNextStatus);
    }

    private void ChurchUIStatusInitTreatPoison()
    {
        this.titleWindow.Open(MSG_ID_SUB_TITLE_BASE + 2);
        this.backCloseBtn.MoveWindow(true);
        this.CloseCharTab();

        ctrlTreat.Init(ChurchCtrlTreat.eTreatKind.Poison);
        SetNextStatus(eChurchUIStatus.CommandTreatPoison);
    }

    private void ChurchUIStatusCommandTreatPoison()
    {
        nextNextStatus = ctrlTreat.Update();
        if (nextNextStatus != eChurchUIStatus.None)
        {
            SetNextStatus(eChurchUIStatus.TermTreatPoison);
        }
    }

    private void ChurchUIStatusTermTreatPoison()
    {
        this.backCloseBtn.MoveWindow(false);
        this.treatWindow.Close();

        ctrlTreat.Term();
        SetNextStatus(nextNextStatus);
    }

    private void ChurchUIStatusInitTreatCurse()
    {
        this.titleWindow.Open(MSG_ID_SUB_TITLE_BASE + 3);
        this.backCloseBtn.MoveWindow(true);
        this.CloseCharTab();

        ctrlTreat.Init(ChurchCtrlTreat.eTreatKind.Curse);
        SetNextStatus(eChurchUIStatus.CommandTreatCurse);
    }

    private void ChurchUIStatusCommandTreatCurse()
    {
        nextNextStatus = ctrlTreat.Update();
        if (nextNextStatus != eChurchUIStatus.None)
        {
            SetNextStatus(eChurchUIStatus.TermTreatCurse);
        }
    }

    private void ChurchUIStatusTermTreatCurse()
    {
        this.backCloseBtn.MoveWindow(false);
        this.treatWindow.Close();

        ctrlTreat.Term();
        SetNextStatus(nextNextStatus);
    }

    /// <summary>
    /// Opens priest message +5. The flow then chains through message +6 before closing the screen.
    /// </summary>
    private void ChurchUIStatusInitRetLoadMessage()
    {
        MessageWindowUtility.Open(this.msgPriestID + 5, MessageWindow.Style.MessageClick, MessageWindow.Position.Upper, false, true);
        SetNextStatus(eChurchUIStatus.CommandRetLoadMessage);
    }

    private void ChurchUIStatusCommandRetLoadMessage()
    {
        var result = MessageWindowUtility.GetInputResult();
        if (result == MessageWindowUtility.InputResult.Window)
        {
            SetNextStatus(eChurchUIStatus.TermRetLoadMessage);
        }
    }

    /// <summary>
    /// Advances only when GetInputResult again reports a window input. Otherwise it stays in this
    /// status and checks again on each update.
    /// </summary>
    private void ChurchUIStatusTermRetLoadMessage()
    {
        var result = MessageWindowUtility.GetInputResult();
        if (result == MessageWindowUtility.InputResult.Window)
        {
            SetNextStatus(eChurchUIStatus.InitRetAnnihilationMessage);
        }
    }

    private void ChurchUIStatusInitRetAnnihilationMessage()
    {
        MessageWindowUtility.Open(this.msgPriestID + 6, MessageWindow.Style.MessageClick, MessageWindow.Position.Upper, false, true);
        SetNextStatus(eChurchUIStatus.CommandRetAnnihilationMessage);
    }

    private void ChurchUIStatusCommandRetAnnihilationMessage()
    {
        var result = MessageWindowUtility.GetInputResult();
        if (result == MessageWindowUtility.InputResult.Window)
        {
            SetNextStatus(eChurchUIStatus.TermRetAnnihilationMessage);
        }
    }

    private void ChurchUIStatusTermRetAnnihilationMessage()
    {
        SetNextStatus(eChurchUIStatus.Close);
    }

    /// <summary>
    /// Restores full brightness and hides every panel before the farewell, message +3, so that only
    /// the message stays on screen.
    /// </summary>
    private void ChurchUIStatusInitLeaveChurchMessage()
    {
        this.BrightenScreenHideUI();
        MessageWindowUtility.Open(this.msgPriestID + 3, MessageWindow.Style.MessageClick, MessageWindow.Position.Upper, false, true);
        SetNextStatus(eChurchUIStatus.CommandLeaveChurchMessage);
    }

    private void ChurchUIStatusCommandLeaveChurchMessage()
    {
        var result = MessageWindowUtility.GetInputResult();
        if (result == MessageWindowUtility.InputResult.Window)
        {
            SetNextStatus(eChurchUIStatus.TermLeaveChurchMessage);
        }
    }

    private void ChurchUIStatusTermLeaveChurchMessage()
    {
        SetNextStatus(eChurchUIStatus.Close);
    }

    /// <summary>
    /// Opens priest message +29 and clears the screen. After the click, the flow fades out and
    /// returns to the title.
    /// </summary>
    private void ChurchUIStatusInitExitMessage()
    {
        MessageWindowUtility.Open(this.msgPriestID + 29, MessageWindow.Style.MessageClick, MessageWindow.Position.Upper, false, true);
        this.BrightenScreenHideUI();
        SetNextStatus(eChurchUIStatus.CommandExitMessage);
    }

    private void ChurchUIStatusCommandExitMessage()
    {
        var result = MessageWindowUtility.GetInputResult();
        if (result == MessageWindowUtility.InputResult.Window)
        {
            SetNextStatus(eChurchUIStatus.TermExitMessage);
        }
    }

    private void ChurchUIStatusTermExitMessage()
    {
        SetNextStatus(eChurchUIStatus.InitToTitle);
    }

    /// <summary>
    /// Starts a screen fade from 1 to 0 over BLACK_FADE_TIME, which is 1.5 seconds, along with a
    /// stream volume fade of the same length. The environment volume is reset to 1 so it can be
    /// ramped down by hand.
    /// </summary>
    private void ChurchUIStatusInitToTitle()
    {
        sceneEnvVol = 1.0f;

        FadeBrightness.Start(1.0f, 0.0f, BLACK_FADE_TIME, false);
        snd_strm.VolFadeOut(mloop.GetMainScene(), BLACK_FADE_TIME);
       
        SetNextStatus(eChurchUIStatus.CommandToTitle);
    }

    private void ChurchUIStatusCommandToTitle()
    {
        FadeBrightness.Update();

        // The volume drops by 0.025 per update, so it reaches 0 after 40 updates whatever the
        // frame rate, and it is clamped there while the fade finishes.
        sceneEnvVol -= 0.025f;
        if (sceneEnvVol < 0.0f)
        {
            sceneEnvVol = 0.0f;
        }

        mloop.GetMainScene().SetEnvBGMVol(sceneEnvVol);

        // The title scene return is requested only after the brightness fade has ended. This state
        // therefore keeps running until IsFading reports false.
        if (FadeBrightness.IsFading() == false)
        {
            SaveCommonProcess.ReturnTitleScene();
            SetNextStatus(eChurchUIStatus.TermToTitle);
        }
    }

    private void ChurchUIStatusTermToTitle()
    {
        // 起動時オートセーブの削除
        SaveDataAccessor.ForNormal.delete(eSaveCommonProcess.AutoSlot);
        SetNextStatus(eChurchUIStatus.InitReturnTitleMessage);
    }

    /// <summary>
    /// Reverts brightness changes recorded in the shared colorChanger before the final message box
    /// is shown.
    /// </summary>
    private void ChurchUIStatusInitReturnTitleMessage()
    {
        MessageWindowUtility.Revert(this.colorChanger);
        SetNextStatus(eChurchUIStatus.CommandReturnTitleMessage);
    }

    private void ChurchUIStatusCommandReturnTitleMessage()
    {
        // MessageBox is called on every update and returns true once the box is done. Only then is
        // the main scene faded out and the flow moved on.
        if (MessageWindowUtility.MessageBox(this.msgPriestID + 81, false, MessageWindow.Style.MessageClick, MessageWindow.Style.None, MessageWindow.Position.Upper, false, true, true) == true)
        {
            mloop.GetMainScene().FadeOut(0, 0, 0, 0, true);
            SetNextStatus(eChurchUIStatus.TermReturnTitleMessage);
        }
    }

    private void ChurchUIStatusTermReturnTitleMessage()
    {
        // Puts the brightness fade back before Close runs its normal teardown.
        FadeBrightness.Revert();
        SetNextStatus(eChurchUIStatus.Close);
    }

    /// <summary>
    /// Returns true only when this call actually began the tab. Repeated calls while it is open do
    /// nothing and return false.
    /// </summary>
    private bool OpenCharTab()
    {
        if (this.charTabFlg == false)
        {
            FieldCharacterTab.Get().BeginNoBtn();
            this.charTabFlg = true;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Ends the tab and requests it to quit, but only if this screen opened it. This makes the many
    /// calls from state handlers harmless when the tab is already closed.
    /// </summary>
    private bool CloseCharTab()
    {
        if (this.charTabFlg == true)
        {
            FieldCharacterTab.Get().End();
            FieldCharacterTab.Get().CallQuit();
            this.charTabFlg = false;
            return true;
        }

        return false;
    }

    private void BrightenScreenHideUI()
    {
        this.colorChanger.ChangeBrightnessAutoSearch(1.0f, false);
        this.prayWindow.Close(3);
        this.titleWindow.Close(0);
        this.backCloseBtn.MoveWindow(false);
        this.moneyWindow.Close(0);
        this.topMenuWindow.Close();
        this.topExpWindow.Close(0);
        this.CloseCharTab();
    }

    /// <summary>
    /// Called by name from the back button's invoke binding. It only latches the press, and the
    /// current state reads it during the next UpdateStatus.
    /// </summary>
    public void PressBackBtn()
    {
        pressCmnBtn = nsChurch.PressCmnBtn.Back;
    }

    public void PressCloseBtn()
    {
        pressCmnBtn = nsChurch.PressCmnBtn.Close;
    }

    /// <summary>
    /// Maps the device back button to the on-screen buttons. On the top menu it closes the screen,
    /// while in prayer and in the treatments it goes back one step. Prayer also forwards the press
    /// to ctrlPray first. In every other status the press is ignored.
    /// </summary>
    public virtual void OnClickPhysicalBackButton()
    {
        switch (currentStatus)
        {
            case eChurchUIStatus.CommandTopMenu:
                PressCloseBtn();
                break;
            case eChurchUIStatus.CommandPray:
                ctrlPray.OnClickPhysicalBackButton();
                PressBackBtn();
                break;
            case eChurchUIStatus.CommandTreatDeath:
            case eChurchUIStatus.CommandTreatPoison:
            case eChurchUIStatus.CommandTreatCurse:
                PressBackBtn();
                break;
        }
    }

    /// <summary>
    /// Always returns false, so the quit dialog never opens while the church screen is active.
    /// </summary>
    public virtual bool CanOpenQuitDialog()
    {
        return false;
    }

    public const float BLACK_FADE_START = 1.0f;
    public const float BLACK_FADE_END = 0.0f;
    /// <summary>
    /// Length of the fade to black used when leaving for the title. The same value is passed to
    /// both the screen fade and the BGM fade.
    /// </summary>
    public const float BLACK_FADE_TIME = 1.5f;

    public const int MSG_ID_CHAR_BASE = 60;
    private const int MSG_ID_TITLE = 60605;
    /// <summary>
    /// Subtitle ID for prayer. Offsets 1, 2 and 3 give the death, poison and curse subtitles.
    /// </summary>
    public const int MSG_ID_SUB_TITLE_BASE = 65000;
    /// <summary>
    /// Together with MSG_ID_PRIEST_BASE this gives msgPriestID = 1000 + priestType * 100, so the
    /// four priests use 1000, 1100, 1200 and 1300.
    /// </summary>
    private const int MSG_ID_BASE = 1000;
    private const int MSG_ID_PRIEST_BASE = 100;
}
