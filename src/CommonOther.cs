/*
 * Drives the shared strip of current time, battery level and gold in hand as a small state
 * machine. Begin starts loading all three windows and puts the machine in Init. Each UpdateStatus
 * call then waits for loading, creates the windows, waits for creation, initialises them and parks
 * in WaitCommand. After that, visibility is switched as a group through EnalbeAll or
 * EnableImmediateAll, and Quit tears the windows down.
 */
using UnityEngine;

// フィールドメニューと、集会所メニューで共用する情報（GOLD・現在時刻・バッテリー残量）
public class CommonOther : StateFieldFlowBase<CommonOther, CommonOtherStatus>, IUICommonSpecification02 {
	public CommonCurrentTime currentTimeWindow;
	public CommonBattery batteryWindow;
	public iMoneyWindow moneyWindow;

	/// <summary>
	/// When true, the windows slide in once ready. When false they are hidden at once, and the
	/// caller must show them later through the Enable methods.
	/// </summary>
	private bool moveStart = true;
	public bool canMoveStart { get { return this.moveStart; } set { this.moveStart = value; } }

	private void Awake(){
		this.InitInstance( this );
	}

	public override void Begin() {
		base.Begin();
		this.currentTimeWindow.Load();
		this.batteryWindow.Load();
		this.moneyWindow.Load();
		this.oldStatus = CommonOtherStatus.Idling;
		this.currentStatus = CommonOtherStatus.Init;
		this.updateStatus = true;
		this.EnableUIPanel( true );
	}

	public override void End() {
		base.End();
		this.updateStatus = false;
	}

	protected override void UpdateStatus() {
		switch ( this.currentStatus ) {
		case CommonOtherStatus.Idling:
			break;

		case CommonOtherStatus.Init :
			// Returning here skips ChangeNextStatus, so the machine stays in Init and all three
			// load flags are checked again on the next call.
			if( currentTimeWindow.IsLoaded == false ||
				batteryWindow.IsLoaded == false ||
				moneyWindow.IsLoaded == false ){
				return ;
			}
			if( currentTimeWindow.IsCreateWindow == false ){
				currentTimeWindow.CreateStart();
			}
			if( batteryWindow.IsCreateWindow == false ){
				batteryWindow.CreateStart();
			}
			if( moneyWindow.IsCreateWindow == false ){
				moneyWindow.CreateStart();
			}
			// Gold is seeded from the party's money, with automatic mode turned off, while still
			// in Init and before the windows' own Init calls in the Begin state.
			moneyWindow.SetAutoFlg( false );
			moneyWindow.SetDispMoney( user_param.GetPartyMoney() );
			this.SetNextStatus( CommonOtherStatus.Begin );
			break;

		case CommonOtherStatus.Begin:
			if( currentTimeWindow.IsCreateWindow &&
				batteryWindow.IsCreateWindow &&
				moneyWindow.IsCreateWindow ) {
				currentTimeWindow.Init();
				batteryWindow.Init();
				moneyWindow.Init();

				if( this.canMoveStart ){
					this.EnalbeAll( true );
				}else{
					this.EnableImmediateAll( false );
				}

				this.SetNextStatus( CommonOtherStatus.WaitCommand );
			}
			break;

		case CommonOtherStatus.WaitCommand:
			break;

		case CommonOtherStatus.End:
			break;

		case CommonOtherStatus.Finish:
			this.SetNextStatus( CommonOtherStatus.Exit );
			break;

		case CommonOtherStatus.Exit:
			// isRunFinishDelegate makes the finish callback run at most once, even though Exit
			// stays the current state across later calls.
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
		// 戻るボタンは無視する。各IFの処理に丸投げ。
	}

	/// <summary>
	/// The time and battery windows are destroyed immediately, while the gold window animates out
	/// before it is destroyed.
	/// </summary>
	protected override void Quit() {
		this.currentTimeWindow.DestroyImmediateWindow();
		this.batteryWindow.DestroyImmediateWindow();
		this.moneyWindow.MoveWindowAndDestroy();
	}

	public override void CloseButton(){
		base.CloseButton();
	}

	public override void BringInBack( int type ){
	}

	protected override CommonOtherStatus GetStatusReadyToUse() {
		return CommonOtherStatus.WaitCommand;
	}

	private void MoveWindowAndDestroyFinish(){
	}

	public IUICommonSpecification02 GetOther(){
		return this;
	}

	public void EnableCurrentTime( bool sw ){
		this.currentTimeWindow.Enable( sw );
	}

	public void EnableBattery( bool sw ){
		this.batteryWindow.Enable( sw );
	}

	public void EnableGoldInHand( bool sw ){
		if(sw){
			// The animated path opens and closes the gold window with argument 0, unlike the
			// immediate variants below, which take no argument.
			this.moneyWindow.Open( 0 );
		}else{
			this.moneyWindow.Close( 0 );
		}
	}

	public void EnalbeAll( bool sw ){
		this.EnableCurrentTime( sw );
		this.EnableBattery( sw );
		this.EnableGoldInHand( sw );
	}

	public void EnableImmediateCurrentTime( bool sw ){
		this.currentTimeWindow.EnableImmediate( sw );
	}

	public void EnableImmediateBattery( bool sw ){
		this.batteryWindow.EnableImmediate( sw );
	}

	public void EnableImmediateGoldInHand( bool sw ){
		if(sw){
			this.moneyWindow.OpenImmediate();
		}else{
			this.moneyWindow.CloseImmediate();
		}
	}

	public void EnableImmediateAll( bool sw ){
		this.EnableImmediateCurrentTime( sw );
		this.EnableImmediateBattery( sw );
		this.EnableImmediateGoldInHand( sw );
	}

}
