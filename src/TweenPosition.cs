/*
 * Moves a transform's local position by blending from and to with the tween factor. While the
 * tween is enabled it can block input: All locks UICamera input under the GameObject's name, and
 * Children sends a block-input message. Begin starts the move from the current position.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Tween/Position")]
public class TweenPosition : UITweener {

	public enum BlockInputOnPlay
	{
		None,		
		Children,	
		All	
	}
	
	/// <summary>
	/// Defaults to All, so a tween that doesn't choose a setting blocks all input.
	/// </summary>
	public BlockInputOnPlay blockInputOnPlay = BlockInputOnPlay.All;
	
	public Vector3 from;
	public Vector3 to;
	
	Transform mTrans;

	/// <summary>
	/// Cached transform is always desirable.
	/// </summary>

	public Transform cachedTransform { get { if (mTrans == null) mTrans = transform; return mTrans; } }

	/// <summary>
	/// Tween's current value.
	/// </summary>

	public Vector3 position { get { return cachedTransform.localPosition; } set { cachedTransform.localPosition = value; } }

	/// <summary>
	/// Tween the value.
	/// </summary>

	protected override void OnUpdate (float factor, bool isFinished) { cachedTransform.localPosition = from * (1f - factor) + to * factor; }
	
	protected override void ChangeEnabled()
	{
		switch (blockInputOnPlay)
		{
		case BlockInputOnPlay.None:
			break;
		
		case BlockInputOnPlay.Children:
			SendBlockInputMessage(enabled);
			break;
		
		case BlockInputOnPlay.All:
			if (enabled)
			{
				// Locking and unlocking both use the GameObject's name as the key, so the two
				// calls pair up.
				UICamera.LockInput(this.gameObject.name);
			}
			else
			{
				if (UICamera.isBlockInputLog)
				{
					Debug.Log("TweenPosition unlock (disable): "+this.gameObject.name);
				}
				UICamera.UnlockInput(this.gameObject.name);
			}
			break;
		}
	}
	
	void OnDestroy()
	{
		// Only an enabled tween still holds a block, so this releases a block left by a tween
		// destroyed mid-play.
		if (enabled)
		{
			switch (blockInputOnPlay)
			{
			case BlockInputOnPlay.None:
				break;
			
			case BlockInputOnPlay.Children:
				SendBlockInputMessage(false);
				break;
			
			case BlockInputOnPlay.All:
				if (UICamera.isBlockInputLog)
				{
					Debug.Log("TweenPosition unlock (OnDestroy): "+this.gameObject.name);
				}
				UICamera.UnlockInput(this.gameObject.name);
				break;
			}
		}
	}

	/// <summary>
	/// Start the tweening operation.
	/// </summary>

	static public TweenPosition Begin(GameObject go, float duration, Vector3 pos, [System.Runtime.InteropServices.Optional][System.Runtime.InteropServices.DefaultParameterValue(BlockInputOnPlay.All)]BlockInputOnPlay blockInputSetting)
	{ 
		TweenPosition comp = UITweener.Begin<TweenPosition>(go, duration);
		// The tween starts from the current local position, not from any earlier from value.
		comp.from = comp.position;
		comp.to = pos;
		comp.blockInputOnPlay = blockInputSetting;

		// A duration of zero or less applies factor 1, which is exactly to, and then stops the
		// tween at once.
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}
