/*
 * Drives the adventure-log screen of the title menu as a frame-polled state machine that loads,
 * creates or deletes a save slot, or offers to resume temporary save data. The caller picks a mode
 * with Init and then calls Update once per frame until it returns something other than None.
 * Update dispatches on mStatus to one Status* handler at a time, and each handler sets the next
 * status and says whether to keep going in the same call. Handlers pass work along through shared
 * fields: mSelectBook, mNextStatus, meStep, mIsSuccess and mMsgDispStartTime. The class drives the
 * slot window, the back and close buttons, the name-input controller and the shared message
 * window.
 */
using UnityEngine;

public class CtrlAdventure
{
    public enum eAdventureStatus
    {
        None = 0,
        Init,
        Start,
        InitSelect,
        UpdateSelect,
        TermSelect,
        InitContinueLoad,
        UpdateContinueLoad,
        TermContinueLoad,
        InitNameInput,
        UpdateNameInput,
        TermNameInput,
        BackToNameInput,
        UpdateConfirmMessage,
        InitCreateSave,
        UpdateCreateSave,
        TermCreateSave,
        CreatedMessage,
        DeleteConfirmMessage,
        InitDeleteProcess,
        UpdateDeleteProcess,
        TermDeleteProcess,
        DeletedMessage,
        InitInterrupt,
        UpdateInterrupt,
        TermInterrupt,
        InitAutoSavedata,
        UpdateAutoSavedata,
        TermAutoSavedata,
        RestartWithContinueMode,
        RestartWithCreateMode,
        RestartWithDeleteMode,
        ReturnTopMenu,
        ReturnEnd,
    }

    /// <summary>
    /// Entry mode passed to Init. It chooses which button is shown, the window display mode, and
    /// the branch StatusStart takes.
    /// </summary>
    public enum eMode
    {
        Continue = 0,
        Create,
        Delete,
        Interrupt,
        AutoSavedata,
    }

    /// <summary>
    /// Sub-step for the message handlers. Init prepares the message, and Update polls
    /// MessageWindowUtility.MessageBox until it reports an answer. Every handler that finishes
    /// resets it to Init, so the next message handler starts cleanly. Init(mode) does not reset it.
    /// </summary>
    private enum eStep
    {
        Init = 0,
        Update,
        Term,
    }

    /// <summary>
    /// Chooses which extra button StatusInitSelect opens. Any value other than Back or Close opens
    /// neither.
    /// </summary>
    private enum UseBtn
    {
        Back = 0,
        Close,
        BackClose,
        Num,
        None,
    }

    /// <summary>
    /// Minimum time in seconds that a progress message stays up after a load, save or delete
    /// finishes, measured with Time.time.
    /// </summary>
    private const float MSG_DISP_MIN_TIME = 2.0f;

    /// <summary>
    /// Current state that Update dispatches on.
    /// </summary>
    private eAdventureStatus mStatus;
    /// <summary>
    /// Target state that a Term* handler, or TermSelect, jumps to once it has tidied up. It must be
    /// set before entering one of those states.
    /// </summary>
    private eAdventureStatus mNextStatus;

    /// <summary>
    /// Step within a message handler. It is shared by every message state, so it must be Init
    /// whenever a new message state is entered.
    /// </summary>
    private eStep meStep;
    /// <summary>
    /// Message id that is opened, or polled through MessageBox, in the current state.
    /// </summary>
    private int mMsgNo;

    private iTitleWritingOfAdventureWindow mpAdvWindow;
    private iCloseBtnWindow mpCloseBtn;
    private iBackBtnWindow mpBackBtn;
    private CtrlNameInput mpCtrlNameInput;
    private UseBtn mUseBtn;

    private eMode meMode;
    /// <summary>
    /// Slot index taken from the pressed window button, or the fixed slot that ResumeTempSaveData
    /// picks. It is cast to eSaveCommonProcess for load, exist and delete, and shown to the player
    /// as this value plus 1.
    /// </summary>
    private int mSelectBook;

    private iTitleWritingOfAdventureWindow.eDispMode meDispMode;

    /// <summary>
    /// Result of the synchronous load or delete started in an Init* handler. The matching Update*
    /// handler reads it on later frames.
    /// </summary>
    private bool mIsSuccess;

    /// <summary>
    /// Time.time when the current progress message was opened. It is compared against
    /// MSG_DISP_MIN_TIME.
    /// </summary>
    private float mMsgDispStartTime;

    /// <summary>
    /// Stores the collaborators and shows no extra button until Init chooses one. The state fields
    /// are not set here, so Init must run before Update.
    /// </summary>
    public CtrlAdventure(
            CtrlNameInput ctrlNameInput,
            iTitleWritingOfAdventureWindow advWindow,
            iCloseBtnWindow closeBtn,
            iBackBtnWindow backBtn)
    {
        this.mpCtrlNameInput = ctrlNameInput;
        this.mpAdvWindow = advWindow;
        this.mpCloseBtn = closeBtn;
        this.mpBackBtn = backBtn;
        this.mUseBtn = UseBtn.None;
    }

    /// <summary>
    /// Sets mUseBtn and meDispMode for the mode and rewinds mStatus to Init. Continue and Delete
    /// get a close button, Create gets a back button, and Interrupt and AutoSavedata get none. It
    /// is also called by Update for the Restart* states, to re-enter a mode without the caller's
    /// help.
    /// </summary>
    public void Init(eMode mode)
    {
        this.meMode = mode;
        switch(this.meMode)
        {
            case eMode.Continue:
                this.mUseBtn = UseBtn.Close;
                this.meDispMode = iTitleWritingOfAdventureWindow.eDispMode.Load;
                this.mStatus = eAdventureStatus.Init;
                break;
            case eMode.Delete:
                this.mUseBtn = UseBtn.Close;
                this.meDispMode = iTitleWritingOfAdventureWindow.eDispMode.Delete;
                this.mStatus = eAdventureStatus.Init;
                break;
            case eMode.Create:
                this.mUseBtn = UseBtn.Back;
                this.meDispMode = iTitleWritingOfAdventureWindow.eDispMode.SaveTitle;
                this.mStatus = eAdventureStatus.Init;
                break;
            case eMode.Interrupt:
                this.mUseBtn = UseBtn.None;
                this.meDispMode = iTitleWritingOfAdventureWindow.eDispMode.Interrupt;
                this.mStatus = eAdventureStatus.Init;
                break;
            case eMode.AutoSavedata:
                this.mUseBtn = UseBtn.None;
                this.meDispMode = iTitleWritingOfAdventureWindow.eDispMode.AutoSavedata;
                this.mStatus = eAdventureStatus.Init;
                break;
        }

    }

    /// <summary>
    /// Runs handlers in a loop for as long as each returns true, so several cheap transitions can
    /// happen in one call. For example, StatusInit returns true and StatusStart runs in the same
    /// frame, while most handlers return false so the next state waits for the next call. The
    /// result is None until ReturnTopMenu or ReturnEnd, which tear down the UI through End and hand
    /// control back to the title screen.
    /// </summary>
    public eTitleUIStatus Update()
    {
        bool loop = true;

        eTitleUIStatus result = eTitleUIStatus.None;
        while (loop == true)
        {
            switch (this.mStatus)
            {
                case eAdventureStatus.Init:
                    loop = this.StatusInit();
                    break;
                case eAdventureStatus.Start:
                    loop = this.StatusStart();
                    break;
                case eAdventureStatus.InitSelect:
                    loop = this.StatusInitSelect();
                    break;
                case eAdventureStatus.UpdateSelect:
                    loop = this.StatusUpdateSelect();
                    break;
                case eAdventureStatus.TermSelect:
                    loop = this.StatusTermSelect();
                    break;

                case eAdventureStatus.InitContinueLoad:
                    loop = this.StatusInitContinueLoad();
                    break;
                case eAdventureStatus.UpdateContinueLoad:
                    loop = this.StatusUpdateContinueLoad();
                    break;
                case eAdventureStatus.TermContinueLoad:
                    loop = this.StatusTermContinueLoad();
                    break;

                case eAdventureStatus.InitNameInput:
                    loop = this.StatusInitNameInput();
                    break;
                case eAdventureStatus.UpdateNameInput:
                    loop = this.StatusUpdateNameInput();
                    break;
                case eAdventureStatus.TermNameInput:
                    loop = this.StatusTermNameInput();
                    break;
                case eAdventureStatus.BackToNameInput:
                    loop = this.StatusBackToNameInput();
                    break;

                case eAdventureStatus.InitCreateSave:
                    loop = this.StatusInitCreateSave();
                    break;
                case eAdventureStatus.UpdateCreateSave:
                    loop = this.StatusUpdateCreateSave();
                    break;
                case eAdventureStatus.TermCreateSave:
                    loop = this.StatusTermCreateSave();
                    break;

                case eAdventureStatus.InitDeleteProcess:
                    loop = this.StatusInitDeleteProcess();
                    break;
                case eAdventureStatus.UpdateDeleteProcess:
                    loop = this.StatusUpdateDeleteProcess();
                    break;
                case eAdventureStatus.TermDeleteProcess:
                    loop = this.StatusTermDeleteProcess();
                    break;

                case eAdventureStatus.InitInterrupt:
                    loop = this.StatusInitInterrupt();
                    break;
                case eAdventureStatus.UpdateInterrupt:
                    loop = this.StatusUpdateInterrupt();
                    break;
                case eAdventureStatus.TermInterrupt:
                    loop = this.StatusTermInterrupt();
                    break;

                case eAdventureStatus.InitAutoSavedata:
                    loop = this.StatusInitAutoSavedata();
                    break;
                case eAdventureStatus.UpdateAutoSavedata:
                    loop = this.StatusUpdateAutoSavedata();
                    break;
                case eAdventureStatus.TermAutoSavedata:
                    loop = this.StatusTermAutoSavedata();
                    break;

                case eAdventureStatus.UpdateConfirmMessage:
                    loop = this.StatusUpdateConfirmMessage();
                    break;
                case eAdventureStatus.CreatedMessage:
                    loop = this.StatusCreatedMessage();
                    break;
                case eAdventureStatus.DeleteConfirmMessage:
                    loop = this.StatusDeleteConfirmMessage();
                    break;
                case eAdventureStatus.DeletedMessage:
                    loop = this.StatusDeletedMessage();
                    break;

                // Restarts stop the loop after Init. The new mode's Init and Start handlers
                // therefore run on the next call.
                case eAdventureStatus.RestartWithContinueMode:
                    this.Init(eMode.Continue);
                    loop = false;
                    break;
                case eAdventureStatus.RestartWithCreateMode:
                    this.Init(eMode.Create);
                    loop = false;
                    break;
                case eAdventureStatus.RestartWithDeleteMode:
                    this.Init(eMode.Delete);
                    loop = false;
                    break;

                // mStatus is left unchanged here, so the return value is the only signal to the
                // caller to stop calling Update.
                case eAdventureStatus.ReturnTopMenu:
                    this.End();
                    result = eTitleUIStatus.InitTopMenu;
                    loop = false;
                    break;
                case eAdventureStatus.ReturnEnd:
                    this.End();
                    result = eTitleUIStatus.InitFin;
                    loop = false;
                    break;
                // None, or any state without a handler, ends the call without a transition.
                default:
                    loop = false;
                    break;
            }
        }

        return result;
    }

    /// <summary>
    /// Routes the device back button. During name input it goes to the name-input controller.
    /// During the four yes/no prompts it fires the message window's first input button, but only
    /// once the prompt has reached its Update step and the open window really is a two-choice one.
    /// Any other state ignores the press.
    /// </summary>
    public void OnClickPhysicalBackButton()
    {
        if (this.mStatus == eAdventureStatus.UpdateNameInput)
        {
            this.mpCtrlNameInput.OnClickPhysicalBackButton();
        }
        else if (
                   this.mStatus == eAdventureStatus.UpdateAutoSavedata
                || this.mStatus == eAdventureStatus.UpdateInterrupt
                || this.mStatus == eAdventureStatus.DeleteConfirmMessage
                || this.mStatus == eAdventureStatus.UpdateConfirmMessage)
        {
            // In the Init step the message has not been requested yet, so the window could still
            // be showing an earlier message.
            if (this.meStep == eStep.Update)
            {
                MessageWindow window = MessageWindowManager.Instance.Controller.WindowControl;
                if (window != null
                        && window.WindowStyle == MessageWindow.Style.MessageWithSelect2)
                {
                    window.CallInputButton1();
                }
            }
        }
    }

    /// <summary>
    /// Blocks the quit dialog while a yes/no prompt is up and allows it on the created and deleted
    /// notices. During name input the decision is left to CtrlNameInput. Every other state,
    /// including the slot list itself, returns false.
    /// </summary>
    public bool CanOpenQuitDialog()
    {
        if ( this.mStatus == eAdventureStatus.UpdateAutoSavedata
           || this.mStatus == eAdventureStatus.UpdateInterrupt
           || this.mStatus == eAdventureStatus.DeleteConfirmMessage
           || this.mStatus == eAdventureStatus.UpdateConfirmMessage)
        {
            return false;
        }
        else if (this.mStatus == eAdventureStatus.CreatedMessage)
        {
            return true;
        }
        else if (this.mStatus == eAdventureStatus.DeletedMessage)
        {
            return true;
        }
        else if (this.mStatus == eAdventureStatus.UpdateNameInput
                 && this.mpCtrlNameInput.CanOpenQuitDialog())
        {
            return true;
        }

        return false;
    }

    // Init                 初期化
    // --------------------
    // Start                ステータス分岐
    // InitSelect           冒険の書ボタンとBack/Closeボタン表示
    // UpdateSelect         冒険の書ボタン押下待ち
    // TermSelect           Back/Closeボタン表示消し
    // --------------------

    // InitContinueLoad     冒険の書読込処理開始
    // UpdateContinueLoad   冒険の書読込処理監視
    // TermContinueLoad     冒険の書読込終了

    // InitNameInput        名前入力エスケープ開始
    // UpdateNameInput      名前入力エスケープ監視
    // TermNameInput        名前入力エスケープ終了
    // BackToNameInput      名前入力エスケープ再開

    // InitCreateSave       冒険の書保存処理開始
    // UpdateCreateSave     冒険の書保存処理監視
    // TermCreateSave       冒険の書保存終了　最後は新作メッセージ表示

    // InitDeleteProcess    冒険の書削除処理開始
    // UpdateDeleteProcess  冒険の書削除処理監視
    // TermDeleteProcess    冒険の書削除終了

    // InitInterrupt        中断データ表示
    // UpdateInterrupt      中断データ選択待ち中
    // TermInterrupt        中断データ表示終了

    // UpdateConfirmMessage 保存確認メッセージ表示中
    // CreatedMessage       新作メッセージ表示中

    // DeleteConfirmMessage 削除確認メッセージ表示中

    // RestartWithContinueMode  Continueモードで再起動
    // RestartWithCreateMode    Createモードで再起動
    // RestartWithDeleteMode    Deleteモードで再起動

    // ReturnTopMenu        トップメニューへのReturn準備
    // ReturnEnd            EndからのReturn準備

    // --------------------
    bool StatusInit()
    {
        // The only handler that returns true, so Update goes on into StatusStart in the same call.
        this.mStatus = eAdventureStatus.Start;
        return true;
    }

    // Start                ステータス分岐
    // --------------------
    bool StatusStart()
    {
        // Continue mode moves the create/delete buttons with true and every other mode with false.
        // Only Create and Delete open a guide message (302 or 303) above the slot list, while the
        // others close whatever message is up. Interrupt and AutoSavedata skip the slot selection
        // and go to their own display states.
        switch(this.meMode)
        {
            case eMode.Continue:
                this.mpAdvWindow.MoveCreateDeleteBtn(true);
                MessageWindowUtility.Close(true);
                this.mStatus = eAdventureStatus.InitSelect;
                break;
            case eMode.Create:
                this.mpAdvWindow.MoveCreateDeleteBtn(false);
                this.mMsgNo = 302;
                MessageWindowUtility.Open(
                    this.mMsgNo,
                    MessageWindow.Style.Message,
                    MessageWindow.Position.Upper,
                    false,
                    true);
                this.mStatus = eAdventureStatus.InitSelect;
                break;
            case eMode.Delete:
                this.mpAdvWindow.MoveCreateDeleteBtn(false);
                this.mMsgNo = 303;
                MessageWindowUtility.Open(
                    this.mMsgNo,
                    MessageWindow.Style.Message,
                    MessageWindow.Position.Upper,
                    false,
                    true);
                this.mStatus = eAdventureStatus.InitSelect;
                break;
            case eMode.Interrupt:
                this.mpAdvWindow.MoveCreateDeleteBtn(false);
                MessageWindowUtility.Close(true);
                this.mStatus = eAdventureStatus.InitInterrupt;
                break;
            case eMode.AutoSavedata:
                this.mpAdvWindow.MoveCreateDeleteBtn(false);
                MessageWindowUtility.Close(true);
                this.mStatus = eAdventureStatus.InitAutoSavedata;
                break;
        }

        return false;
    }

    // InitSelect           冒険の書ボタンとBack/Closeボタン表示
    // --------------------
    bool StatusInitSelect()
    {
        // UseBtn.None, used by Interrupt and AutoSavedata, which never reach here anyway, opens no
        // button.
        switch(this.mUseBtn)
        {
            case UseBtn.Back:
                this.mpBackBtn.Open();
                break;
            case UseBtn.Close:
                this.mpCloseBtn.Open();
                break;
            default:
                break;
        }

        // Init must come before SetDispInfo so the slot info is filled in for the current display
        // mode. The bool that SetDispInfo returns decides whether the delete button is enabled.
        this.mpAdvWindow.Init(this.meDispMode);
        this.mpAdvWindow.SetEnable(true);
        bool existSelecBook = false;
        existSelecBook = this.mpAdvWindow.SetDispInfo();
        this.mpAdvWindow.SetEnableDeleteButton(existSelecBook);
        this.mpAdvWindow.Open();
        this.mStatus = eAdventureStatus.UpdateSelect;
        return false;
    }

    // UpdateSelect         冒険の書ボタン押下
    // --------------------
    bool StatusUpdateSelect()
    {
        // Checked in order: back, then close, then a slot or command button. Only one press is
        // handled per frame. Every branch goes through TermSelect so that both buttons are closed
        // before mNextStatus takes effect.
        if (this.mpBackBtn.PressBtn == nameShop.ePressCmnBtn.Back)
        {
            if (this.meMode == eMode.Create)
            {
                this.mNextStatus = eAdventureStatus.BackToNameInput;
            }
            this.mStatus = eAdventureStatus.TermSelect;
        }
        else if (this.mpCloseBtn.PressBtn == nameShop.ePressCmnBtn.Close)
        {
            // In Delete mode, closing returns to the Continue view rather than leaving the screen.
            // The other modes leave for the top menu.
            if (this.meMode == eMode.Delete)
            {
                this.mNextStatus = eAdventureStatus.RestartWithContinueMode;
            }
            else
            {
                this.mNextStatus = eAdventureStatus.ReturnTopMenu;
            }
            this.mStatus = eAdventureStatus.TermSelect;
        }
        else if (this.mpAdvWindow.PressBtn != eAdventurePressBtn.None)
        {
            // The pressed button value doubles as the slot index. The Create and Delete values are
            // tested before it is used in Continue mode.
            this.mSelectBook = (int)(this.mpAdvWindow.PressBtn);
            switch(this.meMode)
            {
                case eMode.Continue:
                    if (this.mpAdvWindow.PressBtn == eAdventurePressBtn.Create)
                    {
                        this.mNextStatus = eAdventureStatus.InitNameInput;
                        this.mpAdvWindow.Close();
                    }
                    else if (this.mpAdvWindow.PressBtn == eAdventurePressBtn.Delete)
                    {
                        this.mNextStatus = eAdventureStatus.RestartWithDeleteMode;
                    }
                    else
                    {
                        // An empty slot picked in Continue mode starts a new adventure through
                        // name input instead of loading.
                        bool isEmpty = (false == SaveDataAccessor.ForNormal.exist((eSaveCommonProcess)this.mSelectBook));
                        if (isEmpty == true)
                        {
                            this.mNextStatus = eAdventureStatus.InitNameInput;
                            this.mpAdvWindow.Close();
                        }
                        else
                        {
                            // SetEnableCustom(false) is called before moving on to the load,
                            // keeping the window up without further slot input.
                            this.mpAdvWindow.SetEnableCustom(false);
                            this.mNextStatus = eAdventureStatus.InitContinueLoad;
                        }
                    }
                    break;
                case eMode.Create:
                    // A free slot in Create mode is saved to directly. An occupied one first
                    // previews the current dq_main.SaveData over it with a tween and disables the
                    // window's collider. Then it asks for overwrite confirmation, and a No stops
                    // the tween in StatusUpdateConfirmMessage.
                    bool exist = SaveDataAccessor.ForNormal.exist((eSaveCommonProcess)this.mSelectBook);
                    if (exist == false)
                    {
                        this.mpAdvWindow.SetEnableCustom(false);
                        this.mNextStatus = eAdventureStatus.InitCreateSave;
                    }
                    else
                    {
                        this.mpAdvWindow.SetUpdateSaveDataInfo(
                            dq_main.SaveData);
                        this.mpAdvWindow.SaveUpdateTweenPlay(true);
                        this.mpAdvWindow.EnableObjectCollider(this.mpAdvWindow.gameObject, false);
                        this.mNextStatus = eAdventureStatus.UpdateConfirmMessage;
                    }
                    break;
                // Every slot press in Delete mode asks for confirmation. An empty slot is not
                // filtered out here.
                case eMode.Delete:
                    this.mpAdvWindow.SetEnableCustom(false);
                    this.mNextStatus = eAdventureStatus.DeleteConfirmMessage;
                    break;
                default:
                    break;
            }
            this.mStatus = eAdventureStatus.TermSelect;
        }
        return false;
    }

    // TermSelect           Back/Closeボタン表示消し
    // --------------------
    bool StatusTermSelect()
    {
        // Closes both buttons whichever one was open, then takes mNextStatus.
        this.mpCloseBtn.Close();
        this.mpBackBtn.Close();
        this.mStatus = this.mNextStatus;
        return false;
    }

    // InitContinueLoad     冒険の書読込処理開始
    // --------------------
    bool StatusInitContinueLoad()
    {
        // Opens the loading message and then loads synchronously into dq_main.SaveData. The timer
        // starts after the load returns, so the message stays up at least MSG_DISP_MIN_TIME
        // longer.
        this.mMsgNo = 304;
        MessageWindowUtility.Open(
            this.mMsgNo,
            MessageWindow.Style.Message,
            MessageWindow.Position.Upper,
            false,
            true);

        CDqSaveData backup = null;
        this.mIsSuccess = dq_main.SaveData.Load(
            (eSaveCommonProcess)this.mSelectBook,
            ref backup);
        // A backup handed back through the ref argument is passed to dq_main. Otherwise nothing is
        // stored.
        if (backup)
        {
            dq_main.SetBackupSaveData(backup);
        }

        this.mMsgDispStartTime = Time.time;
        this.mStatus = eAdventureStatus.UpdateContinueLoad;
        return false;
    }

    // UpdateContinueLoad   冒険の書読込処理監視
    // --------------------
    bool StatusUpdateContinueLoad()
    {
        // On success it waits until more than MSG_DISP_MIN_TIME has passed. For example, a start
        // of 10.0 releases on the first frame where Time.time exceeds 12.0, and only then sets the
        // LOAD return code. On failure it goes on to ReturnEnd at once without setting the return
        // code.
        if (this.mIsSuccess == true)
        {
            if(Time.time - this.mMsgDispStartTime > MSG_DISP_MIN_TIME)
            {
                TitleGUIManager.Instance.ReturnCord = eTitleUIReturnCord.LOAD;
                this.mNextStatus = eAdventureStatus.ReturnEnd;
                this.mStatus = eAdventureStatus.TermContinueLoad;
            }
        }
        else
        {
            this.mNextStatus = eAdventureStatus.ReturnEnd;
            this.mStatus = eAdventureStatus.TermContinueLoad;
        }
        return false;
    }

    // TermContinueLoad     冒険の書読込終了
    // --------------------
    bool StatusTermContinueLoad()
    {
        this.mpAdvWindow.Close();
        this.mStatus = this.mNextStatus;
        return false;
    }


    // UpdateConfirmMessage 保存確認メッセージ表示中
    // --------------------
    bool StatusUpdateConfirmMessage()
    {
        // The Init step reads the selected slot into a fresh CDqSaveData to fill in the prompt.
        // Tag value 0 holds the slot number plus 1 (slot 0 shows 1), tag string 0 the player name
        // and tag string 1 the play time from PlayTimeSec. Because useChomp is fixed to false,
        // message 310 is always used. The step returns true so Update calls MessageBox in the same
        // frame.
        bool update = false;
        switch(this.meStep)
        {
            case eStep.Init:
                CDqSaveData data = new CDqSaveData();
                data.Load((eSaveCommonProcess)this.mSelectBook);
                bool useChomp = false;
                this.mMsgNo = (useChomp ? 311 : 310);
                MessageWindowUtility.SetTagValue(
                    0,
                    this.mSelectBook + 1);
                MessageWindowUtility.SetTagString(
                    0,
                    data.UserData.PlayerName);
                MessageWindowUtility.SetTagString(
                    1,
                    MsgUtility.GetHourMinString(data.PlayTimeSec));
                this.meStep = eStep.Update;
                update = true;
                break;
            case eStep.Update:
                // MessageBox is called again every frame with the same arguments and returns true
                // once the player has answered. The answer is then read with GetMessageBoxResult.
                if (MessageWindowUtility.MessageBox(
                        this.mMsgNo,
                        false,
                        MessageWindow.Style.MessageWithSelect2,
                        MessageWindow.Style.None,
                        MessageWindow.Position.Upper,
                        false,
                        true,
                        true))
                {
                    if (MessageWindowUtility.GetMessageBoxResult() == MessageWindowUtility.InputResult.Yes)
                    {
                        this.mStatus = eAdventureStatus.InitCreateSave;
                    }
                    else
                    {
                        // On No the preview tween started in StatusUpdateSelect is stopped and
                        // Create mode restarts, which rebuilds the slot list.
                        this.mpAdvWindow.SaveUpdateTweenPlay(false);
                        this.mStatus = eAdventureStatus.RestartWithCreateMode;
                    }
                    this.meStep = eStep.Init;
                }
                break;
            case eStep.Term:
                break;
        }
        return update;
    }

    // InitNameInput        名前入力エスケープ開始
    // --------------------
    bool StatusInitNameInput()
    {
        // The second argument is true here and false in StatusBackToNameInput. It is the only
        // difference between a first entry and coming back from slot selection.
        this.mpCtrlNameInput.Init(CtrlNameInput.eNameStatus.Init, true);
        this.mStatus = eAdventureStatus.UpdateNameInput;
        return false;
    }

    // UpdateNameInput      名前入力エスケープ監視
    // --------------------
    bool StatusUpdateNameInput()
    {
        // CtrlNameInput returns the adventure state to go to next, and None means it is still
        // running. The result goes through TermNameInput, which simply forwards it.
        this.mNextStatus = this.mpCtrlNameInput.Update();
        if (this.mNextStatus != eAdventureStatus.None)
        {
            this.mStatus = eAdventureStatus.TermNameInput;
        }
        return false;
    }

    // TermNameInput        名前入力エスケープ終了
    // --------------------
    bool StatusTermNameInput()
    {
        this.mStatus = this.mNextStatus;
        return false;
    }

    // BackToNameInput      名前入力誌エスケープ再開(戻るボタンOR戻るジェスチャー)
    // --------------------
    bool StatusBackToNameInput()
    {
        // Reached through the back button in Create mode. It re-initialises name input, closes the
        // slot window and goes straight to UpdateNameInput, skipping StatusInitNameInput.
        this.mpCtrlNameInput.Init(CtrlNameInput.eNameStatus.Init, false);
        this.mpAdvWindow.Close();
        this.mStatus = eAdventureStatus.UpdateNameInput;
        return false;
    }

    // InitCreateSave       冒険の書保存処理開始
    // --------------------
    bool StatusInitCreateSave()
    {
        // The window is disabled before the save starts, so no slot can be pressed while saving.
        // The progress message (300) is opened before StartSave, with the selected slot as the
        // first argument.
        this.mpAdvWindow.SetEnable(false);

        this.mMsgNo = 300;
        MessageWindowUtility.Open(
            this.mMsgNo,
            MessageWindow.Style.Message,
            MessageWindow.Position.Upper,
            false,
            true);
        bool result = SaveCommonProcess.StartSave(this.mSelectBook, -1, false, true);
        if (result == true)
        {
            this.mStatus = eAdventureStatus.UpdateCreateSave;
        }
        else
        {
            Debug.Log("todo");
        }
        // The timer is taken after StartSave returns, so the minimum display time counts from the
        // start of saving.
        this.mMsgDispStartTime = Time.time;
        return false;
    }

    // UpdateCreateSave     冒険の書保存処理監視
    // --------------------
    bool StatusUpdateCreateSave()
    {
        // It moves on only when three things hold together: UpdateSave returns false, more than
        // MSG_DISP_MIN_TIME has passed, and HasAnySaveError reports no error.
        if (SaveCommonProcess.UpdateSave() == false)
        {
            if (Time.time - this.mMsgDispStartTime > MSG_DISP_MIN_TIME)
            {
                if (SaveCommonProcess.HasAnySaveError() == false)
                {
                    this.mNextStatus = eAdventureStatus.CreatedMessage;
                    this.mStatus = eAdventureStatus.TermCreateSave;
                }
            }
        }
        return false;
    }

    // TermCreateSave       冒険の書保存終了　最後は新作メッセージ表示
    // --------------------
    bool StatusTermCreateSave()
    {
        // Stops the overwrite preview tween and rebuilds the slot info so the saved slot shows its
        // new contents. It also disables the window before the created notice.
        this.mStatus = this.mNextStatus;
        this.mpAdvWindow.SaveUpdateTweenPlay(false);
        this.mpAdvWindow.SetDispInfo();
        this.mpAdvWindow.SetEnable(false);
        return false;
    }

    // CreatedMessage       新作メッセージ表示中
    // --------------------
    bool StatusCreatedMessage()
    {
        bool update = false;
        switch(this.meStep)
        {
            case eStep.Init:
                // The created notice (313) carries only the slot number plus 1. It uses a
                // single-click style, so the back button handler does not answer it. Returning
                // true lets MessageBox be polled in the same frame.
                this.mMsgNo = 313;
                MessageWindowUtility.SetTagValue(
                    0,
                    this.mSelectBook + 1);
                this.meStep = eStep.Update;
                update = true;
                break;
            case eStep.Update:
                if (MessageWindowUtility.MessageBox(
                        this.mMsgNo,
                        false,
                        MessageWindow.Style.MessageClick,
                        MessageWindow.Style.None,
                        MessageWindow.Position.Upper,
                        false,
                        true,
                        true))
                {
                    // After a new save the screen ends through ReturnEnd instead of returning to
                    // the top menu.
                    this.mStatus = eAdventureStatus.ReturnEnd;
                    this.meStep = eStep.Init;
                }
                break;
            case eStep.Term:
                break;
        }
        return update;
    }

    // DeleteConfirmMessage 削除確認メッセージ表示中
    // --------------------
    bool StatusDeleteConfirmMessage()
    {
        bool update = false;
        switch(this.meStep)
        {
            case eStep.Init:
                // Fills the same three tags as the overwrite prompt from the slot about to be
                // deleted. Because useChomp is fixed to false, message 314 is always used.
                CDqSaveData data = new CDqSaveData();
                data.Load((eSaveCommonProcess)this.mSelectBook);
                bool useChomp = false;
                this.mMsgNo = (useChomp ? 315 : 314);
                MessageWindowUtility.SetTagValue(
                    0,
                    this.mSelectBook + 1);
                MessageWindowUtility.SetTagString(
                    0,
                    data.UserData.PlayerName);
                MessageWindowUtility.SetTagString(
                    1,
                    MsgUtility.GetHourMinString(data.PlayTimeSec));
                this.meStep = eStep.Update;
                update = true;
                break;
            case eStep.Update:
                if (MessageWindowUtility.MessageBox(
                        this.mMsgNo,
                        false,
                        MessageWindow.Style.MessageWithSelect2,
                        MessageWindow.Style.None,
                        MessageWindow.Position.Upper,
                        false,
                        true,
                        true))
                {
                    if (MessageWindowUtility.GetMessageBoxResult() == MessageWindowUtility.InputResult.Yes)
                    {
                        // Yes deletes the slot, while No restarts Delete mode so another slot can
                        // be chosen.
                        this.mStatus = eAdventureStatus.InitDeleteProcess;
                    }
                    else
                    {
                        this.mStatus = eAdventureStatus.RestartWithDeleteMode;
                    }
                    
                    this.meStep = eStep.Init;
                }
                break;
            case eStep.Term:
                break;
        }
        return false;
    }

    // InitDeleteProcess    冒険の書削除処理開始
    // --------------------
    bool StatusInitDeleteProcess()
    {
        // The progress message (306) opens first, then the delete runs synchronously. The timer
        // starts after the delete returns.
        this.mMsgNo = 306;
        MessageWindowUtility.Open(
            this.mMsgNo,
            MessageWindow.Style.Message,
            MessageWindow.Position.Upper,
            false,
            true);
        this.mIsSuccess = SaveDataAccessor.ForNormal.delete((eSaveCommonProcess)this.mSelectBook);
        this.mMsgDispStartTime = Time.time;
        this.mStatus = eAdventureStatus.UpdateDeleteProcess;
        return false;
    }

    // UpdateDeleteProcess  冒険の書削除処理監視
    // --------------------
    bool StatusUpdateDeleteProcess()
    {
        // Success waits out MSG_DISP_MIN_TIME and then shows the deleted notice. Failure restarts
        // Delete mode at once with no message.
        if (this.mIsSuccess == true)
        {
            if(Time.time - this.mMsgDispStartTime > MSG_DISP_MIN_TIME)
            {
                this.mNextStatus = eAdventureStatus.DeletedMessage;
                this.mStatus = eAdventureStatus.TermDeleteProcess;
            }
        }
        else
        {
            this.mNextStatus = eAdventureStatus.RestartWithDeleteMode;
            this.mStatus = eAdventureStatus.TermDeleteProcess;
        }
        return false;
    }

    // TermDeleteProcess    冒険の書削除終了
    // --------------------
    bool StatusTermDeleteProcess()
    {
        // Rebuilds the slot info so the deleted slot shows as empty, then disables the window. The
        // window stays visible behind the next message or the restarted list.
        this.mpAdvWindow.SetDispInfo();
        this.mpAdvWindow.SetEnable(false);
        this.mStatus = this.mNextStatus;
        return false;
    }

    // DeletedMessage       削除メッセージ表示中
    // --------------------
    bool StatusDeletedMessage()
    {
        bool update = false;
        switch(this.meStep)
        {
            case eStep.Init:
                // The deleted notice (316) has no tags. It returns true so MessageBox is polled in
                // the same frame, and clicking it leads to the top menu.
                this.mMsgNo = 316;
                this.meStep = eStep.Update;
                update = true;
                break;
            case eStep.Update:
                if (MessageWindowUtility.MessageBox(
                        this.mMsgNo,
                        false,
                        MessageWindow.Style.MessageClick,
                        MessageWindow.Style.None,
                        MessageWindow.Position.Upper,
                        false,
                        true,
                        true))
                {
                    this.mStatus = eAdventureStatus.ReturnTopMenu;
                    this.meStep = eStep.Init;
                }
                break;
            case eStep.Term:
                break;
        }
        return update;
    }



    // InitInterrupt        中断データ表示
    // --------------------
    bool StatusInitInterrupt()
    {
        // Opens the slot window in Interrupt display mode without the back/close buttons or the
        // delete button setup. The slot info is filled in by ResumeTempSaveData on its first step.
        this.mpAdvWindow.Init(this.meDispMode);
        this.mpAdvWindow.SetEnable(true);
        this.mpAdvWindow.Open();
        this.mStatus = eAdventureStatus.UpdateInterrupt;
        return false;
    }

    // UpdateInterrupt      中断データ選択待ち中
    // --------------------
    bool StatusUpdateInterrupt()
    {
        // Slot 3 and message 319 are handed to the shared resume prompt, which leaves through
        // TermInterrupt.
        const int msgNo = 319;
        const eAdventureStatus termStatus = eAdventureStatus.TermInterrupt;
        const int saveSlotNo = 3;

        return this.ResumeTempSaveData(
                saveSlotNo,
                msgNo,
                termStatus);
    }

    // TermInterrupt        中断データ表示終了
    // --------------------
    bool StatusTermInterrupt()
    {
        // Closes the window and follows the choice recorded by ResumeTempSaveData, which is either
        // a load or the top menu.
        this.mpAdvWindow.Close();
        this.mStatus = this.mNextStatus;
        return false;
    }
    // InitAutoSavedata        続きから遊べるデータ表示
    // --------------------
    bool StatusInitAutoSavedata()
    {
        // Same as StatusInitInterrupt, but with the AutoSavedata display mode.
        this.mpAdvWindow.Init(this.meDispMode);
        this.mpAdvWindow.SetEnable(true);
        this.mpAdvWindow.Open();
        this.mStatus = eAdventureStatus.UpdateAutoSavedata;
        return false;
    }

    // UpdateAutoSavedata      続きから遊べるデータ選択待ち中
    // --------------------
    bool StatusUpdateAutoSavedata()
    {
        // Slot 4 and message 320 are handed to the shared resume prompt, which leaves through
        // TermAutoSavedata.
        const int msgNo = 320;
        const eAdventureStatus termStatus = eAdventureStatus.TermAutoSavedata;
        const int saveSlotNo = 4;
        return this.ResumeTempSaveData(
            saveSlotNo,
            msgNo,
            termStatus);
    }

    // TermAutoSavedata        続きから遊べるデータ表示終了
    // --------------------
    bool StatusTermAutoSavedata()
    {
        // Closes the window and follows ResumeTempSaveData's choice.
        this.mpAdvWindow.Close();
        this.mStatus = this.mNextStatus;
        return false;
    }

    // 中断データ・続きから遊べるデータ共通処理
    bool ResumeTempSaveData(int saveSlotNo, int msgNo, eAdventureStatus termStatus)
    {
        // The Init step records the message and refreshes the window's slot info. The Update step
        // polls the two-choice prompt. Yes puts the fixed slot number in mSelectBook and sends the
        // machine through termStatus to InitContinueLoad, so the slot is loaded like a normal
        // Continue slot. No goes through termStatus to the top menu. The caller's Term state
        // always closes the window before either path.
        bool update = false;
        switch (this.meStep)
        {
        case eStep.Init:
            this.mMsgNo = msgNo;
            this.meStep = eStep.Update;
            this.mpAdvWindow.SetDispInfo();
            update = true;
            break;
        case eStep.Update:
            if (MessageWindowUtility.MessageBox(
                this.mMsgNo,
                false,
                MessageWindow.Style.MessageWithSelect2,
                MessageWindow.Style.None,
                MessageWindow.Position.Upper,
                false,
                true,
                true))
            {
                if (MessageWindowUtility.GetMessageBoxResult() == MessageWindowUtility.InputResult.Yes)
                {
                    // mSelectBook is written only on Yes, because StatusInitContinueLoad reads the
                    // slot from it.
                    this.mSelectBook = saveSlotNo;
                    this.mNextStatus = eAdventureStatus.InitContinueLoad;
                    this.mStatus = termStatus;
                }
                else
                {
                    this.mNextStatus = eAdventureStatus.ReturnTopMenu;
                    this.mStatus = termStatus;
                }
                this.meStep = eStep.Init;
            }
            break;
        case eStep.Term:
            break;
        }
        return false;
    }

    /// <summary>
    /// Tears down everything this controller may have opened: the slot window, both buttons and the
    /// message window. It is called in both Return* states just before control goes back to the
    /// title screen.
    /// </summary>
    void End()
    {
        this.mpAdvWindow.Close();
        this.mpCloseBtn.Close();
        this.mpBackBtn.Close();
        MessageWindowUtility.Close(true);
    }
}
