using UnityEngine;

/// <summary>
/// 課題１７４４２の対応
/// OnPress、OnDragのメッセージを、メッセージの行き先から、変わって発射する。
/// ブロック属性付き
/// </summary>
[AddComponentMenu( "NGUI/CALLETIA/RelayBaseCenterToVirtulPadDir8" )]
public class RelayBaseCenterToVirtulPadDir8 : RelayMessageBase {

	/// <summary>
	/// 押されたら、ターゲットに、OnPress()を通知する。
	/// </summary>
	/// <param name="pressed">If set to <c>true</c> pressed.</param>
	void OnPress( bool pressed )
	{
		// block input don't pass message
		if ( this.mBlockInputCounter.IsBlock ) return;

		if ( this.enabled && this.target != null )
		{
			this.target.SendMessage( "OnPress", pressed, SendMessageOptions.DontRequireReceiver );
		}
	}

	/// <summary>
	/// ドラッグしたら、ターゲットに、OnDrag()を通知する。
	/// </summary>
	/// <param name="delta">Delta.</param>
	void OnDrag( Vector2 delta )
	{
		// block input don't pass message
		if ( this.mBlockInputCounter.IsBlock ) return;

		if ( this.enabled && this.target != null )
		{
			this.target.SendMessage( "OnDrag", delta, SendMessageOptions.DontRequireReceiver );
		}
	}
}
