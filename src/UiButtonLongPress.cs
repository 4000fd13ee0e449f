/*
 * Turns holding a touch on an area into timed callbacks. Press input arrives either through NGUI
 * OnPress/OnDrag messages on the collider or, in no-collider mode, by polling GameInputManager
 * each frame. Both paths set isPressStart and isDragPress, or clear them through EndPress.
 * UpdateLongPress then runs Idling, WaitStart, CountUp and End. It fires the start method after
 * whenPressSec, then repeats count-up calls and sounds every intervalSec until countUpSec, then
 * makes a stop call. EndPress returns the machine to Idling from any state.
 */
using System;
using UnityEngine;

/// <summary>
/// ボタン長押し
/// </summary>
public class UIButtonLongPress : MonoBehaviour
{
	private enum LongPressState
	{
		Idling,
		WaitStart,
		CountUp,
		End
	}

	public GameInputEvent inputEvent;

	public bool noColliderMode;

	private float startTime;

	private BoxCollider longPressCollider;

	private bool isDirectCoordMode;

	private bool isStartEnd;

	private bool isDragPress;

	private bool isPressStart;

	private Vector3 size;

	private Vector3 touchAreaOffset;

	private Vector2 noColliderModeFirstTouchPos;

	private UIButtonLongPress.LongPressState status;

	public float whenPressSec;

	public float countUpSec;

	public float intervalSec;

	public SystemSeCall.SystemSeId countSe = SystemSeCall.SystemSeId.DUMMY;

	public float countSeInterval = 0.2f;

	public float volume = 1f;

	/// <summary>
	/// Maximum movement on either axis before a press is cancelled.
	/// </summary>
	public Vector2 threshold = new Vector2(1000f, 1000f);

	private float startSec;

	private float pressSec;

	private float prevCountUpTime;

	private Vector3 _posOffset;

	public MonoBehaviour scriptWithMethodToInvoke;

	public string methodToInvoke;

	public float delay;

	public MonoBehaviour countUpMono;

	public string countUpInvoke;

	public float countDelay;

	public MonoBehaviour countStopMono;

	public string countStopInvoke;

	public float countStopDelay;

	private void Start()
	{
		// The collider's size and center become the default touch area; in no-collider mode the
		// collider is disabled and the area is tested by polling.
		this.longPressCollider = base.gameObject.GetComponent<BoxCollider>();
		Debug.Assert(this.noColliderMode || this.longPressCollider != null);
		if (this.longPressCollider != null)
		{
			this.size = this.longPressCollider.size;
			this.touchAreaOffset = this.longPressCollider.center;
			if (this.noColliderMode)
			{
				this.longPressCollider.enabled = false;
			}
		}
		this.isStartEnd = true;
	}

	private void Update()
	{
		if (this.inputEvent == null)
		{
			this.inputEvent = GameInputManager.GetEvent();
		}
		if (this.noColliderMode)
		{
			this.UpdateNoColliderInput();
		}
		this.UpdateLongPress();
	}

	public bool IsStartEnd()
	{
		return this.isStartEnd;
	}

	public void SetArea(Rect rect, bool directCoord = false)
	{
		// Stores the rect as center and size: (0,0,100,40) becomes center (50,20) and size
		// (100,40), and GetArea rebuilds the same rect. The z value is left unchanged.
		this.size.x = rect.width;
		this.size.y = rect.height;
		this.touchAreaOffset.x = rect.center.x;
		this.touchAreaOffset.y = rect.center.y;
		this.isDirectCoordMode = directCoord;
	}

	public Rect GetArea()
	{
		return new Rect(this.touchAreaOffset.x - this.size.x / 2f, this.touchAreaOffset.y - this.size.y / 2f, this.size.x, this.size.y);
	}

	public void SetNoColliderMode(bool on)
	{
		this.noColliderMode = on;
		if (this.longPressCollider != null)
		{
			this.longPressCollider.enabled = !on;
		}
	}

	public void SetPosOffset(Vector3 ofs)
	{
		this._posOffset = ofs;
	}

	private void UpdateLongPress()
	{
		if (this.inputEvent == null)
		{
			this.inputEvent = GameInputManager.GetEvent();
		}
		UIButtonLongPress.LongPressState longPressState = this.status;
		switch (longPressState)
		{
		case UIButtonLongPress.LongPressState.Idling:
			if (this.isDragPress)
			{
				// realtimeSinceStartup is used, so timing ignores Time.timeScale.
				this.startSec = Time.realtimeSinceStartup;
				this.status = UIButtonLongPress.LongPressState.WaitStart;
			}
			break;
		case UIButtonLongPress.LongPressState.WaitStart:
		{
			float waitElapsed = Time.realtimeSinceStartup - this.startSec;
			if (this.whenPressSec < waitElapsed)
			{
				this.StartInvoke();
				this.pressSec = Time.realtimeSinceStartup;
				this.prevCountUpTime = 0f;
				this.status = UIButtonLongPress.LongPressState.CountUp;
			}
			break;
		}
		case UIButtonLongPress.LongPressState.CountUp:
		{
			float pressElapsed = Time.realtimeSinceStartup - this.pressSec;
			if (pressElapsed < this.countUpSec)
			{
				// Fires at most once per frame, once intervalSec has passed since the last firing.
				// With intervalSec 0.2, the first call comes on the first frame at or past 0.2 s,
				// say 0.21, and the next at or past 0.41.
				if (this.prevCountUpTime + this.intervalSec <= pressElapsed)
				{
					this.prevCountUpTime = pressElapsed;
					this.PlayCountSe();
					this.CountUpInvoke();
				}
			}
			else
			{
				// After countUpSec, plays one last sound and makes the stop call; End then holds
				// until EndPress.
				this.PlayCountSe();
				this.CountStopInvoke();
				this.status = UIButtonLongPress.LongPressState.End;
			}
			// In collider mode, a collider disabled during counting ends the press sequence.
			if (!this.noColliderMode && this.longPressCollider != null && !this.longPressCollider.enabled)
			{
				this.status = UIButtonLongPress.LongPressState.End;
			}
			break;
		}
		case UIButtonLongPress.LongPressState.End:
			break;
		}
	}

	private bool UpdateOnPress(Vector2 touchPos)
	{
		Rect rect;
		// Direct mode treats the stored area as already in touch coordinates. Otherwise the area
		// is placed around the transform's position and converted by the TouchInputEventBase
		// helpers. For example, size (100,40), zero offsets and position (10,20) give the rect
		// (-40,0,100,40) before conversion.
		if (this.isDirectCoordMode)
		{
			rect = new Rect(this.touchAreaOffset.x - this.size.x / 2f + this._posOffset.x, this.touchAreaOffset.y - this.size.y / 2f + this._posOffset.y, this.size.x, this.size.y);
		}
		else
		{
			Vector3 areaCenter = new Vector3(base.transform.position.x + this.touchAreaOffset.x + this._posOffset.x, base.transform.position.y + this.touchAreaOffset.y + this._posOffset.y, base.transform.position.z + this.touchAreaOffset.z);
			rect = new Rect(areaCenter.x - this.size.x / 2f, areaCenter.y - this.size.y / 2f, this.size.x, this.size.y);
			TouchInputEventBase.AdjustPos(ref rect, true);
			TouchInputEventBase.ConvertAxisGUIToUnity(ref rect, rect);
			TouchInputEventBase.ConvertBaseToRealRect(ref rect, rect);
		}
		return rect.Contains(touchPos);
	}

	private void EndPress()
	{
		this.status = UIButtonLongPress.LongPressState.Idling;
		this.isDragPress = false;
		this.isPressStart = false;
	}

	private void OnDrag(Vector2 delta)
	{
		if (this.isPressStart)
		{
			// Total drag beyond threshold on either axis, or leaving the area, cancels the press.
			if (this.threshold.x < Mathf.Abs(UICamera.currentTouch.totalDelta.x) || this.threshold.y < Mathf.Abs(UICamera.currentTouch.totalDelta.y))
			{
				this.EndPress();
			}
			else if (this.UpdateOnPress(UICamera.lastTouchPosition))
			{
				this.isDragPress = true;
				this.isPressStart = true;
			}
			else
			{
				this.EndPress();
			}
		}
	}

	private void OnPress(bool isPressed)
	{
		if (isPressed && this.UpdateOnPress(UICamera.lastTouchPosition))
		{
			this.isDragPress = true;
			this.isPressStart = true;
		}
		else
		{
			this.EndPress();
		}
	}

	private void UpdateNoColliderInput()
	{
		GameInputManager gameInputManager = GameInputManager.Get();
		if (!gameInputManager.IsAnywherePress())
		{
			this.EndPress();
			return;
		}
		// A press can only begin on a new press reported by the manager, so holding on after a
		// cancel does not restart it.
		if (gameInputManager.IsAnywhereNewPress() && !this.isPressStart)
		{
			Vector2 beginTouchPos = gameInputManager.GetBeginTouchPos();
			if (this.UpdateOnPress(beginTouchPos))
			{
				GameObject hitObject = (!UICamera.Raycast(beginTouchPos, ref UICamera.lastHit)) ? null : UICamera.lastHit.collider.gameObject;
				// Accepted when nothing blocks the raycast, the hit is the AnyTouch object, or the
				// hit's z is not greater than this object's.
				if (hitObject == null || hitObject.name.Equals("AnyTouch") || hitObject.transform.position.z <= base.transform.position.z)
				{
					this.noColliderModeFirstTouchPos = beginTouchPos;
					this.isPressStart = true;
					this.isDragPress = true;
				}
				else
				{
					this.EndPress();
				}
			}
			else
			{
				this.EndPress();
			}
		}
		Vector2 nowTouchPos = gameInputManager.GetNowTouchPos();
		if (this.UpdateOnPress(nowTouchPos))
		{
			// Moving farther than threshold from the first touch, or out of the area, cancels the
			// press.
			if (this.threshold.x < Mathf.Abs(nowTouchPos.x - this.noColliderModeFirstTouchPos.x) || this.threshold.y < Mathf.Abs(nowTouchPos.y - this.noColliderModeFirstTouchPos.y))
			{
				this.EndPress();
			}
		}
		else
		{
			this.EndPress();
		}
	}

	private void PlayCountSe()
	{
		// DUMMY means no sound.
		if (this.countSe != SystemSeCall.SystemSeId.DUMMY)
		{
			SystemSeCall.Play(this.countSe);
		}
	}

	private void StartInvoke()
	{
		if (this.scriptWithMethodToInvoke != null)
		{
			// A zero delay calls the start method at once with SendMessage; count-up and stop
			// calls always go through Invoke.
			if (this.delay == 0f)
			{
				this.scriptWithMethodToInvoke.SendMessage(this.methodToInvoke);
			}
			else
			{
				this.scriptWithMethodToInvoke.Invoke(this.methodToInvoke, this.delay);
			}
		}
	}

	private void CountUpInvoke()
	{
		if (this.countUpMono != null)
		{
			this.countUpMono.Invoke(this.countUpInvoke, this.countDelay);
		}
	}

	private void CountStopInvoke()
	{
		if (this.countStopMono != null)
		{
			this.countStopMono.Invoke(this.countStopInvoke, this.countStopDelay);
		}
	}
}
