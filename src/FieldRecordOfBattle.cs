/// <summary>
/// Battle record submenu run as a status machine driven by UpdateStatus. StartMenu registers the
/// flow and its back, close and bring-back handlers with the menu, then Begin sets the status to
/// Init. Init creates the record prefab, and the flow then passes through Begin to WaitCommand.
/// Back and close presses are only stored in pressBtn, and BackToMenu and CloseToField do the
/// actual navigation.
/// </summary>
public class FieldRecordOfBattle: StateFieldFlowBase<FieldRecordOfBattle, FieldRecordOfBattleStatus> {
    PressCommonButton pressBtn;

    public PressCommonButton PressBtn {
        get {
            return this.pressBtn;
        }

        set {
            this.pressBtn = value;
        }
    }

    private void Awake() {
        // Registers this instance so the template's static Get can find it.
        base.InitInstance(this);
    }

    public override void StartMenu() {
        FieldGUIManager.GUIMenu.SetStateFlow(this.GetType().FullName, this, new BackMethod(this.BackButton), new CloseMethod(this.CloseButton), new BringBackMethod(this.BringInBack));
        this.Begin();
    }

    public override void Begin() {
        base.Begin();
        oldStatus = FieldRecordOfBattleStatus.Idling;
        currentStatus = FieldRecordOfBattleStatus.Init;
        updateStatus = true;
        EnableUIPanel(true);
    }

    public override void End() {
        base.End();
        updateStatus = false;
    }

    protected override void UpdateStatus() {
        switch (currentStatus) {
            case (FieldRecordOfBattleStatus.Idling):
                break;
            case (FieldRecordOfBattleStatus.Init):
                GUIUtility.CreatePrefabUI(SubMenuPrefabs.Instance.recordOfBattleRoot, SubMenuPrefabs.Instance.recordOfBattlePrefabPath, null, true);
                SetNextStatus(FieldRecordOfBattleStatus.Begin);
                break;
            case (FieldRecordOfBattleStatus.Begin):
                SetNextStatus(FieldRecordOfBattleStatus.WaitCommand);
                break;
            case (FieldRecordOfBattleStatus.WaitCommand):
                break;
            case (FieldRecordOfBattleStatus.End):
                break;
            case (FieldRecordOfBattleStatus.Finish):
                this.SetNextStatus(FieldRecordOfBattleStatus.Exit);
                break;

            case (FieldRecordOfBattleStatus.Exit):
                // Exit stays the current status on later updates, so this flag keeps the finish
                // delegate to a single call.
                if (!isRunFinishDelegate) {
                    if (finishDelegate != null) {
                        finishDelegate();
                    }
                    isRunFinishDelegate = true;
                }
                break;
        }

       // Applies any status chosen by SetNextStatus during this pass.
       ChangeNextStatus();
    }


    public override void BackButton() {
        this.pressBtn = PressCommonButton.Back;
    }

    public void BackToMenu() {
        UIDebug.Log("PressBack:" + currentStatus);

        FieldGUIManager.GUIMenu.BackStateFlow(8, false);
    }
    
    public override void CloseButton() {
        this.pressBtn = PressCommonButton.Close;
    }

    public void CloseToField() {
        // Runs the base close before raising the menu's close event.
        base.CloseButton();
        FieldGUIManager.GUIMenu.EventCloseDelegate();
    }

    public override void BringInBack(int type) {
    }

    protected override void Quit() {
    }
}
