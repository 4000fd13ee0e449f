/*
 * Runs the field top menu as a state machine and hands control to sub-menus. StartMenu registers
 * the flow with FieldGUIManager.GUIMenu and calls Begin, which locks input and loads the window.
 * UpdateStatus then creates the window, waits for the shared menu parts, sets the suspend-save
 * button and unlocks input. A Press method records a command and enters WaitSyncFlow, which polls
 * until the menu driver and key set are ready and then calls BranchFlow to start the chosen
 * sub-menu. The character tab and the shared time, battery and gold strip are switched alongside
 * this window through their StateFlowBaseTemplate singletons.
 */
using UnityEngine;

public class FieldTopMenu : StateFieldFlowBase<FieldTopMenu, FieldTopMenuStatus> {
	public FieldTopMenuWindow windowControl;

	private bool moveStart = true;
	public bool canMoveStart { get { return this.moveStart; } set { this.moveStart = value; } }
	/// <summary>
	/// Begin sets this false and the Begin state sets it true when it finishes. It also guards that
	/// state, so its setup runs only once per Begin.
	/// </summary>
	public bool IsReady { get; private set; }

	private void Awake(){
		this.InitInstance( this );
	}

	public override void StartMenu(){
		TalkMsgManager.Init(TalkMsgManager.PlaceID.Shop);
		FieldGUIManager.GUIMenu.SetStateFlow( gameObject.name, this, BackButton, CloseButton, BringInBack);
		Begin();
	}

	public override void Begin() {
		base.Begin();
		this.LockInputFieldFlow();
		this.IsReady = false;
		this.windowControl.Load();
		this.oldStatus = FieldTopMenuStatus.Idling;
		this.currentStatus = FieldTopMenuStatus.Init;
		this.updateStatus = true;

		// Enforced positioning of the battle message is switched on while this menu is up, and
		// MoveWindowAndDestroyFinish switches it back off.
		if( dq_battle.BtlMess != null ){
			dq_battle.BtlMess.ApplyEnforcePosition = true;
		}

		this.EnableUIPanel( true );
	}

	public override void End() {
		base.End();
		TalkMsgManager.Exit();
		this.updateStatus = false;
	}

	protected override void UpdateStatus() {
		switch ( this.currentStatus ) {
		case FieldTopMenuStatus.Idling:
			break;

		case FieldTopMenuStatus.Init :
			if( windowControl.IsLoaded == false ){
				return ;
			}
			if( windowControl.IsCreateWindow == false ){
				windowControl.CreateStart();
			}
			this.SetNextStatus( FieldTopMenuStatus.Begin );
			break;

		case FieldTopMenuStatus.Begin:
			// All three conditions must hold on the same call. Until then the state stays Begin
			// and input stays locked from Begin().
			if( windowControl.IsCreateWindow &&
				(FieldGUIManager.GUIMenu.IsReadyToUseFieldMenuSubParts()) &&
				(this.IsReady == false)) {

				// セーブ可能フラグ確認
				if (SaveCommonProcess.IsThisPlaceCanSuspendSave())
				{
					// セーブ可能の場合は、セーブボタンは押せる
					this.windowControl.EnableSuspendSaveButton(true);
				}
				else
				{
					// セーブ不可の場合は、セーブボタンは押せない
					this.windowControl.EnableSuspendSaveButton(false);
					UIDebug.Log("この場所でちゅうだんセーブは不可");
				}

				this.UnlockInputFieldFlow();
				this.IsReady = true;
				// With canMoveStart false, the window is ready and input is unlocked, but the
				// window stays off screen until something moves it in.
				if( this.canMoveStart ){
					this.windowControl.MoveWindow( true );
				}
				this.SetNextStatus( FieldTopMenuStatus.WaitCommand );
			}
			break;

		case FieldTopMenuStatus.WaitCommand:
			break;

		case FieldTopMenuStatus.WaitSyncFlow :
			bool isDone = false;
			// Mode 0, the menu driver's begin event and readiness of the k_fld_main key must all
			// hold. While any of them fails, the warning is logged on every call and the state
			// does not change.
			if( dq_main.IsMenuMode( 0 ) &&
				( dq_menu.GetMenuDriver().IsCheckDriveEvent_3( menu_drive_id.eMENU_EV_ID.MENUEVID_BEGIN ) != false ) &&
				( dq_menu.GetMenuCtrlIF().IsActiveKeyReadyToUse( GetTargetActiveKey() ) != false ) ){
				isDone = true;
			} else {
				UIDebug.LogWarning( "Not Ready." );
			}
			if( isDone ){
				UIDebug.Log( "Sync Done." );
				this.BranchFlow();
			}
			break;

		case FieldTopMenuStatus.InitInvalidMsg:
			DownScreenBrightness();
			// The message is opened by id only, and WaitInvalidMsg then polls for the player's
			// click on it.
			MessageWindowUtility.Open( 1008 ,  MessageWindow.Style.MessageClick , MessageWindow.Position.Upper ,false,true);
			this.SetNextStatus( FieldTopMenuStatus.WaitInvalidMsg );
			break;

		case FieldTopMenuStatus.WaitInvalidMsg:
			MessageWindowUtility.InputResult inpResult = MessageWindowUtility.GetInputResult();
			// Only a Window input result closes this branch, restoring brightness, the character
			// tab and WaitCommand. Any other result keeps polling.
			if( inpResult == MessageWindowUtility.InputResult.Window ){
				ResetScreenBrightness();
				StateFlowBaseTemplate<FieldCharacterTab,FieldCharacterTabStatus>.Get().SetInCloseOutBackClose();
				this.SetNextStatus( FieldTopMenuStatus.WaitCommand );
			}
			break;

		case FieldTopMenuStatus.End:
			break;

		case FieldTopMenuStatus.Finish:
			UIDebug.Log("Finish!");
			this.SetNextStatus( FieldTopMenuStatus.Exit );
			break;

		case FieldTopMenuStatus.Exit:
			if(this.isRunFinishDelegate == false){
				if(this.finishDelegate != null){
					this.finishDelegate();
				}
				this.isRunFinishDelegate = true;
			}
			break;
		}

		this.ChangeNextStatus();
	}

	public override void BackButton(){
		UIDebug.Log( "Press PhysicalBackButton" );
		// 下の戻るボタンと等価。
		StateFlowBaseTemplate<FieldCharacterTab,FieldCharacterTabStatus>.Get().closeBtn.windowInstance.SendMessage("OnClick");
	}

	protected override void Quit() {
		this.windowControl.MoveWindowAndDestroy();
	}

	public override void CloseButton(){
		base.CloseButton();
	}

	public override void BringInBack( int type ){
		// Returning to this menu clears the tab's tap callback, slides this window back in, hides
		// the common title bar and shows the time, battery and gold strip again.
		StateFlowBaseTemplate<FieldCharacterTab,FieldCharacterTabStatus>.Get().characterTab.SetTapCharacterTabDelegate( null );
		windowControl.MoveWindow(true);
		StateFlowBaseTemplate<FieldCharacterTab,FieldCharacterTabStatus>.Get().SetInCloseOutBackClose();
		StateFlowBaseTemplate<CommonTitleBar,CommonTitleBarStatus>.Get().GetBar().EnableCommonTitleBar( false);
		StateFlowBaseTemplate<CommonOther,CommonOtherStatus>.Get().GetOther().EnalbeAll(true);
		switch(type){
		case eSTTS.eSTTS_SYSEVENT:
			break;
		case eSTTS.eSTTS_MENUEVENT:
			StateFlowBaseTemplate<FieldCharacterTab,FieldCharacterTabStatus>.Get().SetInCloseOutBackClose();
			break;

		default:
			break;
		}
	}

	private void MoveWindowAndDestroyFinish(){
		if( dq_battle.BtlMess != null ){
			dq_battle.BtlMess.ApplyEnforcePosition = false;
		}
		this.EnableUIPanel( false );
	}

	protected override string GetTargetActiveKey() {
		return "k_fld_main";
	}

	/// <summary>
	/// Reads the command stored by a Press method and starts the matching sub-menu. Whatever the
	/// command, including one that matches no case, the state returns to WaitCommand.
	/// </summary>
	protected override void BranchFlow() {
		switch ( FieldGUIManager.GUIMenu.GetMenuCommand() ) {
		case FieldMenuCommand.Main.Tool:
			StateFlowBaseTemplate<FieldTool,FieldToolStatus>.Get().enableState = true;
			StateFlowBaseTemplate<FieldTool,FieldToolStatus>.Get().StartMenu();
			// Tool and Magic also write the chosen command into the main key's cursor position and
			// send an OK button command, so the menu key data points at the same entry.
			this.SetPS2SelectMainMenu( FieldMenuCommand.Main.Tool );
			FieldMenuCommand.Get().SendBtnCmdOK2();
			break;
		case FieldMenuCommand.Main.Status:
			StateFlowBaseTemplate<FieldStrength,FieldStrengthStatus>.Get().enableState = true;
			StateFlowBaseTemplate<FieldStrength,FieldStrengthStatus>.Get().StartMenu();
			break;
		case FieldMenuCommand.Main.Tactics:
			StateFlowBaseTemplate<StrategyTop,StrategyTopStatus>.Get().enableState = true;
			StateFlowBaseTemplate<StrategyTop,StrategyTopStatus>.Get().StartMenu();
			break;
		case FieldMenuCommand.Main.TalkParty:
			StateFlowBaseTemplate<TalkPartyMember,TalkPartyMemberStatus>.Get().enableState = true;
			StateFlowBaseTemplate<TalkPartyMember,TalkPartyMemberStatus>.Get().StartMenu();
			dq_main.GetMainDrawInfo().SetBit( 256, false );
			partytalk.ReadyPartyTalk = false;
			FieldMenuCommand.Get().SetBtnCmd( 52 );
			break;
		case FieldMenuCommand.Main.Magic:
			StateFlowBaseTemplate<FieldMagic,FieldMagicStatus>.Get().enableState = true;
			StateFlowBaseTemplate<FieldMagic,FieldMagicStatus>.Get().StartMenu();
			this.SetPS2SelectMainMenu( FieldMenuCommand.Main.Magic );
			FieldMenuCommand.Get().SendBtnCmdOK2();
			break;
		case FieldMenuCommand.Main.Suspend:
			StateFlowBaseTemplate<FieldSuspend,FieldSuspendStatus>.Get().enableState = true;
			StateFlowBaseTemplate<FieldSuspend,FieldSuspendStatus>.Get().StartMenu();
			break;
		default:
			break;
		}
		SetNextStatus( FieldTopMenuStatus.WaitCommand );
	}

	/// <summary>
	/// Each Press method follows the same order: hide this window, switch the character tab, hide
	/// the shared strip, store the command, then wait in WaitSyncFlow for BranchFlow.
	/// </summary>
	private void PressTool() {
		this.windowControl.MoveWindow( false );
		StateFlowBaseTemplate<FieldCharacterTab,FieldCharacterTabStatus>.Get().SetOutCloseInBackClose();
		StateFlowBaseTemplate<CommonOther,CommonOtherStatus>.Get().GetOther().EnalbeAll(false);
		FieldGUIManager.GUIMenu.SetMenuCommand( FieldMenuCommand.Main.Tool );
		this.SetNextStatus( FieldTopMenuStatus.WaitSyncFlow );
	}

	private void PressStrength() {
		this.windowControl.MoveWindow( false );
		StateFlowBaseTemplate<FieldCharacterTab,FieldCharacterTabStatus>.Get().SetOutCloseInBackClose();
		StateFlowBaseTemplate<CommonOther,CommonOtherStatus>.Get().GetOther().EnalbeAll(false);
		FieldGUIManager.GUIMenu.SetMenuCommand( FieldMenuCommand.Main.Status );
		this.SetNextStatus( FieldTopMenuStatus.WaitSyncFlow );
	}

	private void PressMagic() {
		this.windowControl.MoveWindow( false );
		StateFlowBaseTemplate<FieldCharacterTab,FieldCharacterTabStatus>.Get().SetOutCloseInBackClose();
		StateFlowBaseTemplate<CommonOther,CommonOtherStatus>.Get().GetOther().EnalbeAll(false);
		FieldGUIManager.GUIMenu.SetMenuCommand( FieldMenuCommand.Main.Magic );
		this.SetNextStatus( FieldTopMenuStatus.WaitSyncFlow );
	}

	private void PressPartyTalk() {
		// When talking is not allowed, nothing is stored and no sub-menu starts. The window stays
		// in place and the invalid-message flow runs instead.
		if( dq_menu.IsCheckPartyTalkEnable() ){//話せる時
			UIDebug.Log( "nakama Success" );
			this.windowControl.MoveWindow( false );
			StateFlowBaseTemplate<FieldCharacterTab,FieldCharacterTabStatus>.Get().SetOutCloseOutBackClose();
			StateFlowBaseTemplate<CommonOther,CommonOtherStatus>.Get().GetOther().EnalbeAll(false);
			FieldGUIManager.GUIMenu.SetMenuCommand( FieldMenuCommand.Main.TalkParty );
			this.SetNextStatus( FieldTopMenuStatus.WaitSyncFlow );
		}else{
			UIDebug.Log( "nakama Fail" );
			StateFlowBaseTemplate<FieldCharacterTab,FieldCharacterTabStatus>.Get().SetOutCloseOutBackClose();
			SetNextStatus( FieldTopMenuStatus.InitInvalidMsg );
		}
	}

	private void PressStrategy() {
		this.windowControl.MoveWindow( false );
		StateFlowBaseTemplate<FieldCharacterTab,FieldCharacterTabStatus>.Get().SetOutCloseInBackClose();
		StateFlowBaseTemplate<CommonOther,CommonOtherStatus>.Get().GetOther().EnalbeAll(false);
		FieldGUIManager.GUIMenu.SetMenuCommand( FieldMenuCommand.Main.Tactics );
		this.SetNextStatus( FieldTopMenuStatus.WaitSyncFlow );
	}

	private void PressSuspended() {
		// Suspend neither slides this window out nor hides the shared strip, and it puts the tab
		// in the same mode as party talk.
		StateFlowBaseTemplate<FieldCharacterTab,FieldCharacterTabStatus>.Get().SetOutCloseOutBackClose();

		FieldGUIManager.GUIMenu.SetMenuCommand( FieldMenuCommand.Main.Suspend );
		this.SetNextStatus( FieldTopMenuStatus.WaitSyncFlow );
	}

	/// <summary>
	/// True hides this window, the tab together with its characters, and the shared strip. False
	/// restores all of them to the menu's normal layout.
	/// </summary>
	public void SetDisplayInExceptionalTalkMode( bool sw ){
		if( sw ){
			this.windowControl.MoveWindow( false );
			StateFlowBaseTemplate<FieldCharacterTab,FieldCharacterTabStatus>.Get().SetOutCloseOutBackClose();
			StateFlowBaseTemplate<FieldCharacterTab,FieldCharacterTabStatus>.Get().characterTab.ShowChar( false );
			StateFlowBaseTemplate<CommonOther,CommonOtherStatus>.Get().GetOther().EnalbeAll(false);
		}else{
			this.windowControl.MoveWindow( true );
			StateFlowBaseTemplate<FieldCharacterTab,FieldCharacterTabStatus>.Get().SetInCloseOutBackClose();
			StateFlowBaseTemplate<FieldCharacterTab,FieldCharacterTabStatus>.Get().characterTab.ShowChar( true );
			StateFlowBaseTemplate<CommonOther,CommonOtherStatus>.Get().GetOther().EnalbeAll(true);
		}
	}

	private void ResetSetPS2Data(){
		CMenuPartsCtrlIF mc = dq_menu.GetMenuCtrlIF();
		MKEY_CTRL mk = mc.SerachKey( this.GetTargetActiveKey() );
		mc.KeyReset( mk );

	}

	private void SetPS2SelectMainMenu( FieldMenuCommand.Main cmd ){
		MKEY_CTRL_ENV mk = dq_menu.GetMenuCtrlIF().GetEnvOrder( "k_fld_main" );
		// The enum value is cast to short and stored as the key's x position, so
		// FieldMenuCommand.Main values must fit in a short. The literal key name matches the one
		// GetTargetActiveKey returns.
		mk.pos.x = (short)cmd;
	}

}
