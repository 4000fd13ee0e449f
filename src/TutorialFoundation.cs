/*
 * Setting createSwitch starts building the window and the close button. Once both report created,
 * UpdateStatus slides them in once per creation, and Quit slides both out and destroys them. Awake
 * registers the instance with the inherited state flow, and Start sets its updateStatus flag.
 */
using UnityEngine;

//操作説明
[ExecuteInEditMode]
public class TutorialFoundation : StateFlowBaseTemplate<TutorialFoundation, TutorialFoundationStatus>{

    public TutorialFoundationWindow windowControl;
    public FieldCloseButtonWindow closeBtn;
    public bool createSwitch;

    /// <summary>
    /// Guards MoveWindow so it runs once per creation; createSwitch resets it so the next creation
    /// slides in again.
    /// </summary>
    bool isCalledMoveWindow;

    void Awake()
    {
        InitInstance( this );
        createSwitch = false;
        isCalledMoveWindow = false;
    }

    // Use this for initialization
    void Start()
    {
        updateStatus = true;
    }

    protected override void UpdateStatus()
    {
        if (createSwitch)
        {
            createSwitch = false;
            isCalledMoveWindow = false;

            windowControl.CreateStart();
            closeBtn.CreateStart();

        }
        if (!isCalledMoveWindow && windowControl.IsCreateWindow && closeBtn.IsCreateWindow)
        {
            isCalledMoveWindow = true;

            windowControl.MoveWindow( true );
            closeBtn.MoveWindow( true );
        }
    }

    protected override void Quit()
    {
        windowControl.MoveWindowAndDestroy();
        closeBtn.MoveWindowAndDestroy();
    }

    public override void CloseButton()
    {
        base.CloseButton();
    }

}
