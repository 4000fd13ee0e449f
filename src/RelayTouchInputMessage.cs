/*
 * Forwards NGUI press and drag events to target through SendMessage, ignoring a missing receiver,
 * and drops them while the component is disabled or mBlockInputCounter blocks input.
 */
using UnityEngine;

[AddComponentMenu("NGUI/CALLETIA/RelayTouchInputMessage")]
public class RelayTouchInputMessage : RelayMessageBase{

    void OnPress (bool pressed)
    {
        if(mBlockInputCounter.IsBlock) {
            return;
        }

        if(enabled && target != null) {
            target.SendMessage("OnPress", pressed, SendMessageOptions.DontRequireReceiver);
        }
    }

    void OnDrag(Vector2 delta)
    {
        if(mBlockInputCounter.IsBlock) {
            return;
        }
        if(enabled && target != null) {
            target.SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver);
        }
    }

}
