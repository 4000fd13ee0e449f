/*
 * Field on-screen direction pad window. Start requests loading and waits one frame at a time until
 * it is loaded, then calls CreateStart. PostCreate caches the VirtualPadDir8 from the created
 * instance and points any RelayBaseCenterToAnyTouchInput child at the field's any-touch object.
 * Mirror and ChangeSize both apply the size scale, then the position from the prefab's position
 * list with a correction for the small size, then the auto-run button height; Mirror also flips
 * the pad. Dash and speed-up presses go to the pad, and the auto panel then shows the pad's
 * resulting state.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// フィールドの十字操作盤クラス
/// </summary>
// NGUIパーツをInspectorでレイアウトできるようにする
[ExecuteInEditMode]
public class VirtualPadWindow : GUIDelayWindow 
{
	public enum VirtualPadSize {
		Large = 0,
		Small,	
		
		Num,
		Default = Large,
	}
	
	/// <summary>
	/// Ratio of the small pad to the large one. It is also the Small entry of sizeTBL.
	/// </summary>
	public const float PadSmallRate = 0.40490797f;
	
	// パッドの最大半径
	private const float	Pad2R	= 250f;
	/// <summary>
	/// 250 * 0.40490797 is about 101.23, so each reposTBL offset is (250 - 101.23) / 2, about 74.39
	/// units.
	/// </summary>
	private const float SPad2R	= Pad2R * PadSmallRate;	

	// ズレる場合は調整する
	private const float ADJUST_VALUE_Y = 23f;
	
	// Small時のスケール
	private readonly float[] sizeTBL = new float[]{
		1.0f,
		PadSmallRate,
	};
	
	// 拡大レート分の移動補正値
	private readonly Vector3[] reposTBL = new Vector3[] {
		new Vector3(-(Pad2R - SPad2R) / 2.0f, -(Pad2R - SPad2R) / 2.0f,0), // Left
		new Vector3(0,                        -(Pad2R - SPad2R) / 2.0f,0),// Center
		new Vector3( (Pad2R - SPad2R) / 2.0f, -(Pad2R - SPad2R) / 2.0f,0),// Right
	};
	
	/// <summary>
	/// The same +23 y applies to all three positions. Both this table and reposTBL are indexed by
	/// posIndex, so posIndex must be 0 to 2.
	/// </summary>
	private  Vector3[] adjustPosTBL = new Vector3[] {new Vector3(0,ADJUST_VALUE_Y,0), new Vector3(0,ADJUST_VALUE_Y,0), new Vector3(0,ADJUST_VALUE_Y,0)};

	private VirtualPadDir8 vpadDir;
	
	//-------------------------------------------------
	// 位置情報だけ
	private AutoPanelWindow AutoPanel {
		get { return FieldGUIManager.Controller.AutoPanel; }
	}
	
	/// <summary>
	/// 設定情報フォルダの子が確定した時の追加処理
	/// </summary>
	protected override void PostCreate() {
	  	// The Pad setter asserts that the component was found on the instance.
	  	Pad = windowInstance.GetComponent<VirtualPadDir8>();
		
		var touchInput = windowInstance.GetComponentInChildren<RelayBaseCenterToAnyTouchInput>();
		if( touchInput != null ) {
			touchInput.target = FieldGUIManager.GUIAnyTouch.gameObject;
		}
	}
	
	public VirtualPadDir8 Pad {
		get {
			// Reading Pad before PostCreate has cached the component trips this assert.
			Debug.Assert( vpadDir != null );
			return vpadDir;
		}
		private set {
			Debug.Assert( value != null );
			vpadDir = value;
		}
	}
	
	protected override IEnumerator Start()
	{
	  	this.Load();
		while( !this.IsLoaded )
		{
			yield return 0;
		}
		this.CreateStart();
	}

	/// <summary>
	/// ダッシュボタン
	/// </summary>	
	public void PressAutoRun() {
		Pad.PressAutoRun();
		// isAutorun is read after the press, so the panel shows the pad's new state.
		AutoPanel.SetPressed( Pad.isAutorun );
	}
	
	public void PressSpeedUp() {
		Pad.PressSpeedUp();
		AutoPanel.SetPressed( Pad.isSpeedUp );
	}
	
	// 方向ボタンのMV反転
	public void Mirror( int posIndex, VirtualPadSize esize, bool isMirror ) {
		SetPadSize( esize );
		SetPadPos( posIndex, esize );
		SetAutoRunButtondPos( posIndex );
		
		Pad.Mirror( isMirror );
	}
		
	/// <summary>
	/// 方向ボタンの大きさ変化
	/// </summary>
	public void ChangeSize( int posIndex, VirtualPadSize esize ) {
 		SetPadSize( esize );
		SetPadPos( posIndex, esize);
		SetAutoRunButtondPos( posIndex );		
	}
	
	private void SetPadSize( VirtualPadSize esize ) {
		var target = windowInstance.gameObject.transform;
		// esize indexes sizeTBL: Large (0) gives 1.0 and Small (1) gives 0.40490797. Num is
		// outside the table. The z scale stays 1.
		var scale = sizeTBL[(int)esize];
		var scalev = new Vector3(scale,scale,1);
		target.localScale = scalev;
	}
	
	// サイズに応じて位置を調整する。
	private void SetPadPos( int posIndex, VirtualPadSize esize ) {
		if( windowInstance != null ) {
			var target = windowInstance.transform;
			var targetPosList = windowPrefabTag.positionList[posIndex];
			var targetPos = targetPosList.transform.localPosition;
			if( esize == VirtualPadSize.Small ) {
				// Example: for posIndex 0, a list position (x, y) becomes (x - 74.39, y - 74.39 +
				// 23), that is, y - 51.39.
				var newPos = targetPos + reposTBL[posIndex] + adjustPosTBL[posIndex];
				target.localPosition = newPos; // 小さくすると、左・右・下へ移動するので移動後の位置を計算する。
			}
			else {
				// Large uses the prefab position unchanged, without the +23 adjustment either.
				target.localPosition = targetPos;
			}
		}
	}
	
	// サイズに応じて位置を調整する。
	private void SetAutoRunButtondPos( int posIndex ) {
		if( windowInstance != null && Pad != null ) {
 			// Only the y of the chosen list position is passed, not the small-size offset.
 			var targetPosY = windowPrefabTag.positionList[posIndex].transform.localPosition.y; 
			Pad.SetAutoRunButtonPosition( targetPosY );
		}
	}
}
