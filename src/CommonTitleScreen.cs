/*
 * Controls the top-screen title label and the two tweens that show the battle and field command
 * labels, taking both from the window prefab's lists once the window is created.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CommonTitleScreen : GUIDelayWindow, IUICommonSpecification01 {

	private enum ListIndex{
		TitleLabel = 0,
		/// <summary>
		/// TitleLabel and NewBattleTween share the value 0 because they index different lists,
		/// textList and tweenList.
		/// </summary>
		NewBattleTween = 0,
		FieldCommandTween = 1,
	}

	public UILabel titleLabel;			// 画面（上画面）中央に陣取るラベル

	public CommonTitleScreen() : base() {
	}

	protected override void PostCreate() {
		this.titleLabel = windowPrefabTag.textList[(int)ListIndex.TitleLabel];
	}

	// virtual関数のオーバーライド
	public override void MoveWindow( bool sw ) {
		Debug.LogError( "Do not use this method." );
	}

	public override void MoveWindowAndDisablePanel( bool sw ) {
		SetPrefabTagTweenWhinished( 1 , base.gameObject , "TweenMoveBackFinished" );
		EnableFieldCommandLabel( sw );
	}

	// 共通画面上部ラベル制御 ここから
	public void SetScreenTitleText( string mes ){
		this.titleLabel.text = mes;
	}

	public void EnableBattleCommandLabel( bool sw ){
		UIDebug.Log( "EnableBattleCommandLabel():" + sw );
		this.windowPrefabTag.tweenList[(int)ListIndex.NewBattleTween].Play( sw );
	}

	public void EnableFieldCommandLabel( bool sw ){
		this.windowPrefabTag.tweenList[(int)ListIndex.FieldCommandTween].Play( sw );
	}

	public void SetCommonTitleBarText( string str ){
		this.titleLabel.text = str;
	}

	public void SetCommonTitleBarText( int msgId ){
		if( this.titleLabel == null ){
			return;
		}
		LabelMsgDic.SetText( this.titleLabel , msgId );
	}

	/// <summary>
	/// Plays the same tween as EnableFieldCommandLabel, so the common title bar and the field
	/// command label always move together.
	/// </summary>
	public void EnableCommonTitleBar( bool sw ){
		this.windowPrefabTag.tweenList[(int)ListIndex.FieldCommandTween].Play( sw );
	}
	// 共通画面上部ラベル制御 ここまで

}
