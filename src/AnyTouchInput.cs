using UnityEngine;

// Target of the field's any-touch relay: a touch anywhere outside the pad is a button press, and
// PlayInvoke runs the method it is set to invoke.
public class AnyTouchInput : UIButtonInvoke
{
}
