/*
 * Shows the tutorial window and a close button as a state flow. It moves from Idling to Init,
 * waits in Init for both windows to load, waits in Begin for both to be created, then sits in
 * WaitCommand until closed; End waits for both windows to be gone. Input is locked from Awake
 * until the windows move in, and again from closing until teardown. StartTutorial and EndTutorial
 * hide and restore the field GUI around the tutorial.
 */
using UnityEngine;


[ExecuteInEditMode]
public class TutorialLetice : StateFlowBaseTemplate<TutorialLetice, TutorialLeticeStatus>, IControlPhysicalButton, IPhysicalBackButton
{
	// 外部から参照用
	public TutorialLeticeWindow windowControl;
	public FieldCloseButtonWindow closeBtn;

	/// <summary>
	/// Set when the windows are moved in; End finishes only after this, so it never tears down
	/// windows that were not shown.
	/// </summary>
	private bool isCalledMoveWindow = false;


	//-------------------
	void Awake ()
	{
		UICamera.LockInput( gameObject.name );
		
		InitInstance( this );
		isCalledMoveWindow = false;
    }


	// Use this for initialization
	void Start () 
	{
		UICamera.PushInterface(this);
		// 初期化
		StartTutorial();

		//タスクスタート
		this.currentStatus = TutorialLeticeStatus.Idling;
		this.updateStatus = true;


		windowControl.Load();
		closeBtn.Load();
	}
	
	protected override void UpdateStatus ()
	{
		switch(currentStatus)
		{
		case TutorialLeticeStatus.Idling:
			SetNextStatus( TutorialLeticeStatus.Init );
			break;
			
		case TutorialLeticeStatus.Init:

			if( (windowControl.IsLoaded == false) ||
			   (closeBtn.IsLoaded == false) ){
				// Returns without ChangeNextStatus, so the state stays Init and is checked again
				// on the next update.
				return;
			}

			windowControl.CreateStart();
			closeBtn.CreateStart();
			SetNextStatus( TutorialLeticeStatus.Begin );
			break;

		case TutorialLeticeStatus.Begin:
			if( (!isCalledMoveWindow) &&
				(windowControl.IsCreateWindow) &&
				(closeBtn.IsCreateWindow) ){
				
				UICamera.UnlockInput( gameObject.name );
				isCalledMoveWindow = true;
				windowControl.MoveWindow(true);
				closeBtn.MoveWindow(true);
				SetNextStatus( TutorialLeticeStatus.WaitCommand );
			}
            break;

        case TutorialLeticeStatus.WaitCommand:
            // コマンド待ち
            break;
			
		case TutorialLeticeStatus.End:

			// Teardown waits until neither window reports a created window, then pops the
			// interface, unlocks input, restores the field and destroys this object.
			if( (isCalledMoveWindow) &&
				(!windowControl.IsCreateWindow) &&
				(!closeBtn.IsCreateWindow) ){

				UICamera.PopInterface(this);
				UICamera.UnlockInput( gameObject.name );
				isCalledMoveWindow = false;
				EndTutorial();
				NGUITools.Destroy( gameObject );
			}
			break;
		default:
			break;
		}

		ChangeNextStatus();
	}
	
	protected override void Quit()
	{
		windowControl.MoveWindowAndDestroy();
		closeBtn.MoveWindowAndDestroy();
	}
	
	public override void CloseButton()
	{
		base.CloseButton();
		UICamera.LockInput( gameObject.name );
		SetNextStatus( TutorialLeticeStatus.End );
	}

    public void OnClickPhysicalBackButton()
    {
        // Back closes only from WaitCommand, so it is ignored while loading, opening or closing.
        if (this.currentStatus == TutorialLeticeStatus.WaitCommand)
            this.CloseButton();
    }
    public bool CanOpenQuitDialog() { return false; }
	
	//-------------------
	//操作フラグ、メニュー起動等
	//-------------------
	
	private void StartTutorial()
	{
		// The shared fieldMenuOpened flag keeps this setup and EndTutorial's restore from running
		// twice.
		if (TouchGameUtility.fieldMenuOpened)
		{
			return;
		}
		TouchGameUtility.fieldMenuOpened = true;
		
		App.captureNGUI.Enable(null, false);
		
		FieldGUIManager.Get().HideRequest(FieldGUIManager.HideRequestPatturn.HideAll);

		mloop.GetMainPadCtrl().SetBtnRequest( 45, true );
	}
	
	private void EndTutorial()
	{
		if (!TouchGameUtility.fieldMenuOpened)
		{
			return;
		}
		TouchGameUtility.fieldMenuOpened = false;
		
		FieldGUIManager.Get().RestoreRequest(FieldGUIManager.HideRequestPatturn.HideAll);

		mloop.GetMainPadCtrl().SetBtnRequest( 23, true );
		App.captureNGUI.Disable();
	}
}
