/*
 * Runs the top battle menu as a per-frame status machine. It waits for three windows to load and
 * be built, then moves them in and idles in WaitCommand. The Press* handlers write the party's
 * choice into BattleGUIMenu's Process and step through one or two waiting statuses to End.
 * Choosing a member hands control to BattleCommandMenu_V2, and EndPlayerBattleCommand brings
 * control back here. Move-out animations report their end through FinishPlayMove. Run and Threaten
 * wait on the isEndPlayMove flag it sets. A help hint appears once the menu has sat idle for
 * waitingTime seconds.
 */
using UnityEngine;

public class BattleTopMenu_V2 :
StateBattleFlowBase<BattleTopMenu_V2, BattleTopMenu_V2Status> {
    public BattleTopMenu_V2_Window windowControl;
    public BattleCharacterTabPlayerStatusWindow characterTabStatus;
    public CharacterTabWindow characterTab;
    public BattleLoadWindow battleLoadWindow;

    /// <summary>
    /// Seconds of real time the menu must idle in WaitCommand before the help hint is requested.
    /// </summary>
    public float waitingTime = 3.0f;

    /// <summary>
    /// beginPlayer is the first party member sent to the command menu. playerNum counts that member
    /// plus everyone after them.
    /// </summary>
    private int beginPlayer;
    private int playerNum;

    /// <summary>
    /// startWaiting is the realtimeSinceStartup value when WaitCommand was last entered.
    /// showMessage tracks whether the hint is shown. reqShow holds a pending show or hide request.
    /// </summary>
    private float startWaiting;
    private bool showMessage;
    private RequestShow reqShow;

    /// <summary>
    /// Holds a pending debug shortcut, 'G', 'A' or 'T'. '\0' means none is pending.
    /// </summary>
    private char _debugSemiautoCommand;

    /// <summary>
    /// Set to false when a move-out animation starts. It becomes true again in FinishPlayMove or
    /// when the Begin status finishes.
    /// </summary>
    private bool isEndPlayMove;

    // Use this for initialization
    private void Awake() {
        InitInstance(this);
    }

    /// <summary>
    /// Loads the windows ahead of time. The monster-team window is loaded here only in BATTLEROAD
    /// mode, while UnloadForPreLoad always unloads it.
    /// </summary>
    public void PreLoad() {
        UIDebug.Log("BattleTopMenu_V2.PreLoad()");
        windowControl.Load();
        characterTabStatus.Load();
        characterTab.Load();
        if (dq_battle.btlMainInfo.btl_mode == DQ_BATTLE_MODE.BATTLEROAD) {
            battleLoadWindow.Load();
        }
        BattleCommandMenu_V2.Get().PreLoad();
    }

    public void UnloadForPreLoad() {
        UIDebug.Log("BattleTopMenu_V2.UnloadForPreLoad()");
        windowControl.Unload();
        characterTabStatus.Unload();
        characterTab.Unload();
        battleLoadWindow.Unload();
        BattleCommandMenu_V2.Get().UnloadForPreLoad();
    }

    /// <summary>
    /// Registers this menu's back, close and bring-back handlers with BattleGUIMenu under this
    /// object's name, then starts.
    /// </summary>
    public override void StartMenu() {
        BattleGUIMenu.Get().SetStateFlow(gameObject.name, this,
                                     new BackMethod(BackButton),
                                     new CloseMethod(CloseButton),
                                     new BringBackMethod(BringInBack));
        Begin();
    }

    /// <summary>
    /// Starts at Init with a differing oldStatus. The Load calls are repeated here, so Begin does
    /// not depend on PreLoad having run.
    /// </summary>
    public override void Begin() {
        base.Begin();
        windowControl.Load();
        characterTabStatus.Load();
        characterTab.Load();
        oldStatus = BattleTopMenu_V2Status.Idling;
        currentStatus = BattleTopMenu_V2Status.Init;
        updateStatus = true;
        EnableUIPanel(true);
    }

    public override void End() {
        base.End();
        updateStatus = false;
    }

    protected override void OnDestroyInner() {
    if (UIDebug.IsMeasuresMemoryLeak) {
        windowControl = null;
        characterTabStatus = null;
        characterTab = null;
        battleLoadWindow = null;
    }

        base.OnDestroyInner();
    }

    protected override void UpdateStatus() {
        DebugAutoMessage();

        switch (currentStatus) {
        case BattleTopMenu_V2Status.Idling:
            {
            }
            break;

        case BattleTopMenu_V2Status.Init:
            {
                // All three windows must finish loading before any of them is created.
                if (windowControl.IsLoaded == false ||
                    characterTabStatus.IsLoaded == false ||
                    characterTab.IsLoaded == false) {
                    return;
                }
                if (windowControl.IsCreateWindow == false) {
                    windowControl.CreateStart();
                }
                if (characterTabStatus.IsCreateWindow == false) {
                    characterTabStatus.CreateStart();
                }
                if (characterTab.IsCreateWindow == false) {
                    // The tab's parent has to be assigned before CreateStart, so the tab is built
                    // under windowControl's link object.
                    characterTab.parentGameObject = windowControl.charcterTabLink;
                    characterTab.CreateStart();
                }
                characterTabStatus.UpdateDisp();
                // Clears the previous turn's decision, so DecideMenu cannot be read until a new
                // choice is made.
                IsDecideCommand = false;
                SetNextStatus(BattleTopMenu_V2Status.Begin);
            }
            break;

        case BattleTopMenu_V2Status.Begin:
            {
                // When a monster team is active, only the monster-team window and the enemy-name
                // window are shown. The normal command windows stay out.
                if (btl_monsterteam.IsMonsterTeamEnable()) {
                    // 初回
                    if (battleLoadWindow.IsCreateWindow) {
                        battleLoadWindow.UpdateWindow();
                        battleLoadWindow.MoveAll(true);
                        if (dq_battle.btlMainInfo.btl_mode == DQ_BATTLE_MODE.ROAD) {
                            windowControl.ChangeLabelRunButton(false);
                            windowControl.MoveRunWindow(true);
                        }

                        InitMonsterNameWindow();

                        isEndPlayMove = true;
                        SetNextStatus(BattleTopMenu_V2Status.WaitCommand);
                    }
                    // 新しい味方モンスターチーム
                    else if (battleLoadWindow.IsLoaded && battleLoadWindow.IsCreateWindow == false) {
                        battleLoadWindow.CreateStart();
                    }
                }
                else if (windowControl.IsCreateWindow && characterTabStatus.IsCreateWindow && characterTab.IsCreateWindow) {
                    BattleGUIMenu.Get().Process.SetActionTextUILabel(windowControl.GetActionText());
                    windowControl.ChangeLabelRunButton(true);
                    windowControl.MoveWindowDelay(true);
                    windowControl.MoveRunWindow(true);
                    windowControl.MoveSurpriseWindow(true);
                    windowControl.UpdateDisp();
                    characterTabStatus.MoveWindow(true);
                    characterTab.MoveWindow(true);
                    for (int i = 0; i < GUIUtility.GetCurrentPartyPlayerNum(); i++) {
                        characterTab.UpdateLvHpMp(i);
                    }
                    // Attack history is restored for four unit slots whatever the current party
                    // size is.
                    for (int unitNo = 0; unitNo < 4; ++unitNo) {
                        BattleCommandMenu_V2.Get().RestoreAttackHistory(unitNo);
                    }
                    InitMonsterNameWindow();
                    isEndPlayMove = true;
                    SetNextStatus(BattleTopMenu_V2Status.WaitCommand);
                }
            }
            break;

        case BattleTopMenu_V2Status.WaitCommand:
            {
                // The hint request fires once, when the idle time reaches waitingTime. For
                // example, entering at 10.0 s with the default 3.0 sets On at 13.0 s. showMessage
                // then blocks repeats.
                if (btl_monsterteam.IsMonsterTeamEnable() == false && showMessage == false && Time.realtimeSinceStartup - startWaiting >= waitingTime) {
                    reqShow = RequestShow.On;
                }
                DebugSemiautoCommand();
                DebugAutoCommand();
            }
            break;

        case BattleTopMenu_V2Status.BattleCommandMenu:
            {
            }
            break;

        case BattleTopMenu_V2Status.WaitingTopMenu1:
            {
                // The entry point when the command menu hands back control. It moves the top
                // windows in again, passes through WaitingTopMenu2 for one frame, then returns to
                // WaitCommand.
                isEndPlayMove = false;
                windowControl.MoveWindowDelay(true);
                windowControl.MoveRunWindow(true);
                windowControl.MoveSurpriseWindow(true);
                SetNextStatus(BattleTopMenu_V2Status.WaitingTopMenu2);
            }
            break;

        case BattleTopMenu_V2Status.WaitingTopMenu2:
            {
                SetNextStatus(BattleTopMenu_V2Status.WaitCommand);
            }
            break;

        case BattleTopMenu_V2Status.WaitingStartBattle:
            {
                // Fight does not wait for isEndPlayMove here, because PressStartBattle starts its
                // move-out without a FinishPlayMove callback.
                SetNextStatus(BattleTopMenu_V2Status.InBattle);
            }
            break;

        case BattleTopMenu_V2Status.InBattle:
            {
                BattleMonsterName.Get().windowControl.MoveWindow(false);
                IsDecideCommand = true;
                SetNextStatus(BattleTopMenu_V2Status.End);
            }
            break;

        case BattleTopMenu_V2Status.WaitingStartRun:
            {
                SetNextStatus(BattleTopMenu_V2Status.Run);
            }
            break;

        case BattleTopMenu_V2Status.Run:
            {
                // Stays in Run until the move-out animation started in PressRun reports its end
                // through FinishPlayMove.
                if (isEndPlayMove) {
                    BattleMonsterName.Get().windowControl.MoveWindow(false);
                    BattleCommandMenu_V2.Get().ClearAttackHistory();
                    IsDecideCommand = true;
                    SetNextStatus(BattleTopMenu_V2Status.End);
                }
            }
            break;

        case BattleTopMenu_V2Status.WaitingStartThreaten:
            {
                SetNextStatus(BattleTopMenu_V2Status.Threaten);
            }
            break;


        case BattleTopMenu_V2Status.Threaten:
            {
                if (isEndPlayMove) {
                    BattleMonsterName.Get().windowControl.MoveWindow(false);
                    BattleCommandMenu_V2.Get().ClearAttackHistory();
                    IsDecideCommand = true;
                    SetNextStatus(BattleTopMenu_V2Status.End);
                }
            }
            break;

        case BattleTopMenu_V2Status.AfterBattle:
            {
            }
            break;

        case BattleTopMenu_V2Status.End:
            {
            }
            break;

        case BattleTopMenu_V2Status.Finish:
            {
                SetNextStatus(BattleTopMenu_V2Status.Exit);
            }
            break;

        case BattleTopMenu_V2Status.Exit:
            {
                // finishDelegate runs once; isRunFinishDelegate stops later passes in Exit from
                // running it again.
                if (isRunFinishDelegate == false) {
                    if (finishDelegate != null) {
                        finishDelegate();
                    }
                    isRunFinishDelegate = true;
                }
            }
            break;
        }
        // This check comes before ChangeNextStatus, so nextStatus still holds the pending
        // transition. Every entry into WaitCommand restarts the idle timer and hides the hint.
        if (nextStatus == BattleTopMenu_V2Status.WaitCommand) {
            startWaiting = Time.realtimeSinceStartup;
            reqShow = RequestShow.Off;
        }
        else if (currentStatus == BattleTopMenu_V2Status.WaitCommand && nextStatus != BattleTopMenu_V2Status.Idling) {
            reqShow = RequestShow.Off;
        }
        // The request is applied once and then reset to None, so DispHelpMessage is called only
        // when the state changes.
        switch (reqShow) {
        case RequestShow.On:
            windowControl.DispHelpMessage(true);
            showMessage = true;
            reqShow = RequestShow.None;
            break;
        case RequestShow.Off:
            windowControl.DispHelpMessage(false);
            showMessage = false;
            reqShow = RequestShow.None;
            break;
        }
        ChangeNextStatus();
    }

    private void InitMonsterNameWindow() {
        BattleMonsterNameWindow monsterName = BattleMonsterName.Get().windowControl;
        monsterName.SetWindowMonsterName();
        monsterName.MoveWindow(true);
    }

    /// <summary>
    /// Once a debug key has stored a letter, the battle starts at once. PressStartBattle reads the
    /// letter and resets it to '\0'.
    /// </summary>
    private void DebugSemiautoCommand() { // 一時的にマルチパーティー入力に対応していない
        if (DebugDefs.BATTLE_SEMIAUTO_COMMAND) {
            if (DebugInput.GetKeyTrig(DebugKey.BATTLE_AUTO_GUARD)) {
                _debugSemiautoCommand = 'G';
            }
            else if (DebugInput.GetKeyTrig(DebugKey.BATTLE_AUTO_ATTACK)) {
                _debugSemiautoCommand = 'A';
            }
            else if (DebugInput.GetKeyTrig(DebugKey.BATTLE_AUTO_TENSION)) {
                _debugSemiautoCommand = 'T';
            }
            if (_debugSemiautoCommand != '\0') {
                PressStartBattle();
            }
        }
    }

    /// <summary>
    /// When an auto command type is set, the first pass opens the command menu for the first member
    /// who can act and sets the flag. The pass after that clears the flag and presses the top-level
    /// auto command. Nothing happens while the UI input lock count is 1 or more.
    /// </summary>
    private void DebugAutoCommand() {
        if (DebugDefs.BATTLE_AUTO_COMMAND) {
            if (UICamera.GetLockCount() >= 1) {
                return;
            }
            if (BattleDebug.AutoBattleCmdType != btl_cmn.AUTO_CMD_TYPE.NONE
                && BattleDebug.AutoBattleCmdTypeSetFlag == false) {
                for (int partyNum = GUIUtility.GetCurrentPartyPlayerNum(), party = 0;
                          party < partyNum; party++) {
                    if (BattleGUIMain.CanAction(party)) {
                        PressChangeActionCommon(party);
                        BattleDebug.AutoBattleCmdTypeSetFlag = true;
                        return;
                    }
                }
            }
            BattleDebug.AutoBattleCmdTypeSetFlag = false;
            switch (BattleDebug.AutoBattleCmd) {
            case btl_cmn.AUTO_CMD.FIGHT: PressStartBattle(); break;
            case btl_cmn.AUTO_CMD.RUNAWAY: PressRun(); break;
            case btl_cmn.AUTO_CMD.THREATEN: PressThreaten(); break;
            }
        }
    }

    protected override void Quit() {
    }

    public override void CloseButton() {
        base.CloseButton();
    }

    private void MoveWindowAndDestroyFinish() {
        EnableUIPanel(false);
    }

    public override void BringInBack(int type) {
    }

    /** たたかう */
    private void PressChangeActionP1() {
        PressChangeActionCommon(0);
    }
    private void PressChangeActionP2() {
        PressChangeActionCommon(1);
    }
    private void PressChangeActionP3() {
        PressChangeActionCommon(2);
    }
    private void PressChangeActionP4() {
        PressChangeActionCommon(3);
    }
    /// <summary>
    /// For example, in a party of four, index 1 gives BackwardCharacterCount 2 and playerNum 3. The
    /// command menu then covers members 1, 2 and 3.
    /// </summary>
    private void PressChangeActionCommon(int index) {
        beginPlayer = index;
        playerNum = BackwardCharacterCount(beginPlayer) + 1;

        isEndPlayMove = false;
        // The move-out reports its end by calling FinishPlayMove on this object. That call sets
        // isEndPlayMove back to true.
        windowControl.MoveOutWindowDelay(gameObject, "FinishPlayMove");
        windowControl.MoveRunWindow(false);
        windowControl.MoveSurpriseWindow(false);
        BattleCommandMenu_V2.Get().SetPlayerIndex(beginPlayer, playerNum);
        BattleCommandMenu_V2.Get().StartMenu();

        SetNextStatus(BattleTopMenu_V2Status.BattleCommandMenu);
    }

    /**
     * 後ろに、その人より後ろに何人いるか
     * 最大人数から自分の番号＋１を引けばおｋ
     * @param myOrder 自分の番号
     */
    private static int BackwardCharacterCount(int myOrder) {
        // For example, with four members, order 3 gives 4 - 3 - 1 = 0.
        return GUIUtility.GetCurrentPartyPlayerNum() - myOrder - 1;
    }

    /** たたかう */
    private void PressStartBattle() {
        BattleMenuProcess process = BattleGUIMenu.Get().Process;
        // The order matters: moves are set first, then empty slots are filled, then the command
        // data is committed.
        process.SetPartyMoves(BattleMenu.Battle);
        // When a monster team is about to be called, its window starts loading now. The Begin
        // status then creates it on the next turn.
        if (process.CheckCallMonsterTeam()) {
            battleLoadWindow.Load();
        }
        process.FillNoInputMoves();
        process.CommitPrevCommandData();
        // With skill-point debugging on in a debug build, this returns to AfterBattle before the
        // windows move out, and nothing moves it on from there.
        if (Debug.isDebugBuild &&
            BattleGUIMenu.Get().enableDebugSkillPointDebug) {
          BattleGUIController.Get().Request(BattleGUIController.Req.StartSkillPointDivideUp);
        SetNextStatus(BattleTopMenu_V2Status.AfterBattle);
        return;
        }
        if (DebugDefs.BATTLE_SEMIAUTO_COMMAND) {
            if (_debugSemiautoCommand == 'G') {
                process.DebugDecideAllGuard();
            }
            else if (_debugSemiautoCommand == 'A') {
                process.DebugDecideAllAttack();
            }
            else if (_debugSemiautoCommand == 'T') {
                process.DebugDecideAllStore();
            }
            _debugSemiautoCommand = '\0';
        }
        if (DebugDefs.BATTLE_UNUSED_AI_COMMAND) {
            process.DebugDecideStrategyToAttack();
        }
        isEndPlayMove = false;
        // No callback is passed here, so isEndPlayMove stays false until a later move-out or the
        // next Begin.
        windowControl.MoveOutWindowDelay(null, string.Empty);
        windowControl.MoveRunWindow(false);
        windowControl.MoveSurpriseWindow(false);
        characterTabStatus.MoveWindow(false);
        characterTab.MoveWindow(false);

        BattleCommandMenu_V2.Get().ClearAttackHistory();

        SetNextStatus(BattleTopMenu_V2Status.WaitingStartBattle);
    }

    /// <summary>
    /// The monster-team version of fight. Only the team window and, in ROAD mode, the run window
    /// are moved out.
    /// </summary>
    private void PressStartMonsterTeamBattle() {
        BattleMenuProcess process = BattleGUIMenu.Get().Process;
        process.SetPartyMoves(BattleMenu.Battle);
        battleLoadWindow.MoveAll(false);
        if (dq_battle.btlMainInfo.btl_mode == DQ_BATTLE_MODE.ROAD) {
            windowControl.MoveRunWindow(false);
        }
        SetNextStatus(BattleTopMenu_V2Status.WaitingStartBattle);
    }

    /** にげる */
    private void PressRun() {
        BattleMenuProcess process = BattleGUIMenu.Get().Process;
        // With a monster team active, the run button sends the team back instead of escaping. That
        // path goes straight to WaitingStartBattle.
        if (btl_monsterteam.IsMonsterTeamEnable()) { // モンスターチームが生存している間は、
            process.SetPartyMoves(BattleMenu.TeamBack);
            battleLoadWindow.MoveAll(false);
            if (dq_battle.btlMainInfo.btl_mode == DQ_BATTLE_MODE.ROAD) {
                windowControl.MoveRunWindow(false);
            }
            SetNextStatus(BattleTopMenu_V2Status.WaitingStartBattle);
        }
        else { // 逃げる
            process.SetPartyMoves(BattleMenu.Escape);
            isEndPlayMove = false;
            windowControl.MoveOutWindowDelay(gameObject, "FinishPlayMove");
            windowControl.MoveRunWindow(false);
            windowControl.MoveSurpriseWindow(false);
            characterTabStatus.MoveWindow(false);
            characterTab.MoveWindow(false);
            SetNextStatus(BattleTopMenu_V2Status.WaitingStartRun);
        }

        // Empty party moves are filled on both paths after the choice is set.
        process.FillNoInputMoves();

    }

    /** とりっく */
    private void PressThreaten() {
        BattleMenuProcess process = BattleGUIMenu.Get().Process;
        process.SetPartyMoves(BattleMenu.Threaten);
        process.FillNoInputMoves();
        isEndPlayMove = false;
        windowControl.MoveOutWindowDelay(gameObject, "FinishPlayMove");
        windowControl.MoveRunWindow(false);
        windowControl.MoveSurpriseWindow(false);
        characterTabStatus.MoveWindow(false);
        characterTab.MoveWindow(false);

        SetNextStatus(BattleTopMenu_V2Status.WaitingStartThreaten);
    }

    /// <summary>
    /// Moves the character tab out and sends the menu back to WaitingTopMenu1, which shows the top
    /// windows again.
    /// </summary>
    public void EndPlayerBattleCommand() {
        UIDebug.Log("End! Battle Command!");

        BattleTopMenu_V2.Get().windowControl.MoveCharacterTab(false);
        SetNextStatus(BattleTopMenu_V2Status.WaitingTopMenu1);
    }

    /// <summary>
    /// True only from InBattle, Run or Threaten until Init or SetNextTurn clears it.
    /// </summary>
    public bool IsDecideCommand { get; private set; }

    public BattleMenu DecideMenu {
        get {
            // Reading this property before a command has been decided trips the assert in debug
            // builds.
            Debug.Assert(IsDecideCommand);
            return BattleGUIMenu.Get().Process.GetPartyMoves();
        }
    }

    /// <summary>
    /// None means no show or hide request is pending.
    /// </summary>
    private enum RequestShow {
        None = 0, On, Off,
    };

    private void FinishPlayMove() {
        isEndPlayMove = true;
    }

    public void SetNextTurn() {
        IsDecideCommand = false;
    }

    /// <summary>
    /// Under the auto-command debug flag, advances an unfinished message window while input is not
    /// blocked. Plain message windows take a normal press; two-choice windows take button 1.
    /// </summary>
    private void DebugAutoMessage() {
        if (DebugDefs.BATTLE_AUTO_COMMAND) {
            if (UICamera.IsBlockInput()) {
                return;
            }
            if (MessageWindowUtility.IsDrawFinished() == false) {
                var wc = MessageWindowManager.Instance.Controller.WindowControl;
                switch (wc.windowStyle) {
                case MessageWindow.Style.Message:
                case MessageWindow.Style.MessageClick:
                    wc.DebugInput();
                    break;
                case MessageWindow.Style.MessageWithSelect2:
                    wc.DebugInputButton1();
                    break;
                }
            }
        }
    }
    /// <summary>
    /// Same value as DecideMenu, without the check that a command has been decided.
    /// </summary>
    public BattleMenu GetPartyMoves() {
        return BattleGUIMenu.Get().Process.GetPartyMoves();
    }
}
