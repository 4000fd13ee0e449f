/*
 * Forwards OnPress and OnDrag from this object to target, dropping both while the inherited block
 * counter reports a block.
 */
using UnityEngine;

#pragma warning disable 169

[AddComponentMenu("NGUI/CALLETIA/RelayBaseCenterToAnyTouchInput")]
public class RelayBaseCenterToAnyTouchInput : RelayMessageBase
{
	void OnPress( bool pressed )
	{
		if (mBlockInputCounter.IsBlock) { return; }
		// SendMessage also reaches disabled components, so enabled is checked here.
		// DontRequireReceiver keeps a target without a handler from raising an error.
		if( this.enabled && target != null ) {
			target.SendMessage( "OnPress", pressed, SendMessageOptions.DontRequireReceiver );
		}
	}
	
	void OnDrag( Vector2 delta )
	{
		if (mBlockInputCounter.IsBlock) { return; }
		if( this.enabled && target != null ) {
			target.SendMessage( "OnDrag", delta, SendMessageOptions.DontRequireReceiver );
		}
	}
}
