using UnityEngine;

// Target of the field's any-touch relay: the touch area outside the pad passes its presses and drags here.
public class AnyTouchInput : MonoBehaviour
{
}
