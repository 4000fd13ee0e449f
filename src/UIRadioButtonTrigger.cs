// ラジオボタンの遷移のきっかけ（RadioButtonTransitionObjectが参照する）
// The radio button trigger a transition object is tied to.
using UnityEngine;

public class UIRadioButtonTrigger : MonoBehaviour
{
}
