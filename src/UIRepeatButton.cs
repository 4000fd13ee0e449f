/*
 * While the button is held, repeatedly fires its UIButtonInvoke with shrinking gaps, optionally
 * playing a count sound each time.
 */
using UnityEngine;


/// <summary>長押しすると、タップし続けたのと同じことになるボタン</summary>
public class UIRepeatButton : MonoBehaviour
{
	public delegate bool IsPlayCountSeDelegate();
	public IsPlayCountSeDelegate IsPlayCountSeFunc{ get; set; }


	public float interval = 0.5f;
	public float acceleration = 0.1f;
	public SystemSeCall.SystemSeId countSe = SystemSeCall.SystemSeId.DUMMY;


	void OnPress(bool isPressed)
	{
		mIsPressed = isPressed;
		mNextClick = Time.realtimeSinceStartup + actual_interval;
	}


	void Update()
	{
		if( mIsPressed ){
			if( Time.realtimeSinceStartup > mNextClick ){
				// With interval 0.5 and acceleration 0.1, repeats come after 0.5 s, then 0.45 s,
				// then 0.405 s.
				actual_interval *= 1f - acceleration;
				mNextClick = Time.realtimeSinceStartup + actual_interval;
				transform.gameObject.GetComponent<UIButtonInvoke>().PlayInvoke();
                PlayCountSe();
			}
		}else{
			// Resets every frame while released, so each new press starts from the full interval.
			actual_interval = interval;
		}
	}


    // 加速中にSEを鳴らす
    private void PlayCountSe()
    {
		if( countSe != SystemSeCall.SystemSeId.DUMMY ){
			// A null delegate means the sound always plays.
			if( IsPlayCountSeFunc == null || IsPlayCountSeFunc() ){
				SystemSeCall.Play (countSe);
			}
		}
    }


	// -------------------------------------------------------------------
	private float actual_interval;
	private bool mIsPressed;
	private float mNextClick;
}
