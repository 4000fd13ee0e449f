/*
 * Switches the target sprite between the pressed and normal sprite names as the button is pressed
 * and released, and resizes it to pixel-perfect each time. Presses are ignored while the input
 * block counter is blocking. OnBlockInput messages pass the block flag to that counter, and
 * controlState exposes the stored control state.
 */
using UnityEngine;

[AddComponentMenu( "NGUI/UI/Image Sate Button" )]
[ExecuteInEditMode]
public class UIImageStateButton : MonoBehaviour {

	//==================================================
	//	public member
	//==================================================
	public 		UISprite 		target;
	public		string			normalSprite;
	public		string			hoverSprite;
	public		string			pressedSprite;

	//==================================================
	//	private func
	//==================================================
	void Start()
	{
		if ( target == null )
		{
			// With no target set, the first UISprite found on this object or its children is used.
			// ExecuteInEditMode means this also runs in the editor.
			target = this.GetComponentInChildren<UISprite>();
		}
	}

	//----------------------------------------------------------------------
	//	ボタンが押されたら
	//----------------------------------------------------------------------
	void	OnPress( bool pressed )
	{
		if( mBlockInputCounter.IsBlock )
		{
			return;
		}

		if ( target != null )
		{
			// Releasing always restores normalSprite; hoverSprite is not applied here.
			target.spriteName = pressed ? pressedSprite : normalSprite;
			target.MakePixelPerfect();
		}
	}


	//==================================================
	//	public setter,getter
	//==================================================
	
	// コントロールステート
	public enum CONTROL_STATE{
		NORMAL,		// 通常
		OVER,		// カーソルが重なっているか、ボタンの上にタッチしている
		ACTIVE,		// クリックした状態
		DISABLED,	// ボタンが無効になっている
	};

	/// コントロールステートを取得します。
	public CONTROL_STATE controlState{
		get {
			return m_ctrlState;
		}
	}
	
	
	/// <summary>
	/// Sets the state of the control.
	/// </summary>
	/// <param name="s">S.</param>
	public virtual void SetControlState( CONTROL_STATE s )
	{
		if ( m_ctrlState == s )
		{
			return;
		}
	}


	//==================================================
	//	protected member
	//==================================================
	protected CONTROL_STATE m_ctrlState;

	/// <summary>
	/// Message handler that passes each block or unblock request on to the counter checked in
	/// OnPress.
	/// </summary>
	void OnBlockInput( bool block ) { mBlockInputCounter.Block(block); }
	private UIBlockInputCounter mBlockInputCounter;

}
