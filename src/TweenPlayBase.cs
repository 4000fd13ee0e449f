using UnityEngine;

// Base of the special tween players of a prefab tag: plays its tweens forward or in reverse.
public class TweenPlayBase : MonoBehaviour
{
	protected bool goPlay;			// start the tweens on the next update
	protected bool reversePlay;

	public virtual void PlayForward()
	{
		goPlay = true;
		reversePlay = false;
	}

	public virtual void PlayForwardImmediate()
	{
		PlayForward();
	}

	public virtual void PlayForwardImmediate2()
	{
		PlayForward();
	}

	public virtual void PlayReverse()
	{
		goPlay = true;
		reversePlay = true;
	}

	public virtual void PlayReverseImmediate()
	{
		PlayReverse();
	}
}
