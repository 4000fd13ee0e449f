/*
 * Runs the alchemy pot menu as a status-driven flow opened from the field menu. StartMenu
 * registers back, close and bring-back handlers with the GUI menu under the type's full name, then
 * Begin sets the status to Init. Each UpdateStatus pass builds the alchemy pot UI and moves
 * through Begin to WaitCommand. The Back and Close buttons only lock input and store the press in
 * pressBtn, while BackToMenu and CloseToField do the navigation.
 */
using UnityEngine;

public class FieldAlchemyPot : StateFieldFlowBase<FieldAlchemyPot ,FieldAlchemyPotStatus>
{
    private PressCommonButton pressBtn;

    public PressCommonButton PressBtn
    {
        get {
            return this.pressBtn;
        }
        set {
            this.pressBtn = value;
        }
    }

    private void Awake()
    {
        this.InitInstance(this);
    }

    public override void StartMenu()
    {
        // The handlers are registered before Begin so that back and close presses reach this flow
        // as soon as it is running.
        FieldGUIManager.GUIMenu.SetStateFlow(this.GetType().FullName,this,new BackMethod(this.BackButton),new CloseMethod(this.CloseButton),new BringBackMethod(this.BringInBack));
        Begin();
    }

    public override void Begin()
    {
        base.Begin();
        this.oldStatus = FieldAlchemyPotStatus.Idling;
        // Starting at Init makes the next UpdateStatus pass create the UI.
        this.currentStatus = FieldAlchemyPotStatus.Init;
        this.updateStatus = true;
        this.EnableUIPanel(true);
    }

    public override void End()
    {
        base.End();
        this.updateStatus = false;
    }

    protected override void UpdateStatus()
    {
        switch(this.currentStatus)
        {
        case FieldAlchemyPotStatus.Idling:
            break;
        case FieldAlchemyPotStatus.Init:
            GUIUtility.CreatePrefabUI(
                SubMenuPrefabs.Instance.alchemyPotRoot,
                SubMenuPrefabs.Instance.alchemyPotPrefabPath,
                null,
                true);
            AlchemyPotUI.SetAlchemyPotUIEntrance(AlchemyPotUIEntrance.FieldTopMenu);
            // Advancing right away keeps the prefab from being created again on the next update.
            SetNextStatus (FieldAlchemyPotStatus.Begin);
            break;
        case FieldAlchemyPotStatus.Begin:
            SetNextStatus (FieldAlchemyPotStatus.WaitCommand);
            break;
        
        case FieldAlchemyPotStatus.WaitCommand:
            
            break;
            
        case FieldAlchemyPotStatus.End:
            break;
            
        case FieldAlchemyPotStatus.Finish:
            SetNextStatus(FieldAlchemyPotStatus.Exit);
            break;
            
        case FieldAlchemyPotStatus.Exit:
            // Exit sets no next status, so this case repeats on later updates; the flag keeps the
            // finish delegate from running more than once.
            if(isRunFinishDelegate == false)
            {
                if(this.finishDelegate != null)
                {
                    this.finishDelegate ();
                }
                isRunFinishDelegate = true;
            }
            break;
        }
        // Runs after every case, so a status set by SetNextStatus in this pass is applied here.
        ChangeNextStatus ();
    }

    public override void BackButton()
    {
        UICamera.LockInput(this.GetType().FullName);
        // Input stays locked under the type's full name, and this method only records which button
        // was pressed.
        this.pressBtn = PressCommonButton.Back;
    }

    public void BackToMenu()
    {
        UIDebug.Log("PressBack:" + this.currentStatus);
        FieldGUIManager.GUIMenu.BackStateFlow(10, false);
    }

    public override void CloseButton()
    {
        UICamera.LockInput (this.GetType().FullName);
        this.pressBtn = PressCommonButton.Close;
    }

    public void CloseToField()
    {
        base.CloseButton();
        FieldGUIManager.GUIMenu.EventCloseDelegate();
    }

    protected override void Quit ()
    {
    }

    public override void BringInBack(int type)
    {
    }
}
