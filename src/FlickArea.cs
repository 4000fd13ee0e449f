// Area of the screen that takes a flick: a press that starts inside its collider and is released far
// enough sideways, soon enough, gives a flick to the left or to the right.
using UnityEngine;

/// <summary>
/// StartFlickArea must run first to fetch the collider and its screen rect. After that, each Update
/// either waits for a press inside the rect or, once armed, waits for the release and judges it.
/// </summary>
public class FlickArea : MonoBehaviour
{
	public enum FlickDirection
	{
		None,
		Left,
		Right,
	}

	// この更新で判定されたフリック
	public FlickDirection Result { get; private set; }

	protected bool enableJudge = true;
	protected bool enableColliderUpdate = false;
	protected bool enableAreaUpdate = false;

	protected BoxCollider _flickArea;
	protected bool _isWaitPress = true;
	protected Vector2 _startPos;
	protected float _startTime;

	// 画面座標での判定範囲
	private Rect rectArea;

	protected void StartFlickArea()
	{
		_flickArea = GetComponent<BoxCollider>();
		_isWaitPress = true;
		Clear();
		InitRectArea();
		UpdateRectArea();
	}

	protected void Clear()
	{
		Result = FlickDirection.None;
	}

	protected void InitRectArea()
	{
		rectArea = new Rect(0f, 0f, 0f, 0f);
	}

	// コライダーの範囲を画面座標にする
	protected void UpdateRectArea()
	{
		if (_flickArea == null) {
			return;
		}
		Camera cam = App.cameraManager.menuCamera.GetComponent<Camera>();
		// The box corners are mapped through the menu camera. Min and Abs keep the width and
		// height positive even when the screen order of the corners is flipped.
		Vector3 half = _flickArea.size * 0.5f;
		Vector3 min = cam.WorldToScreenPoint(transform.TransformPoint(_flickArea.center - half));
		Vector3 max = cam.WorldToScreenPoint(transform.TransformPoint(_flickArea.center + half));
		rectArea = new Rect(Mathf.Min(min.x, max.x), Mathf.Min(min.y, max.y), Mathf.Abs(max.x - min.x), Mathf.Abs(max.y - min.y));
	}

	protected bool CheckContainsPos(ref Vector2 pos)
	{
		return rectArea.Contains(pos);
	}

	// 押した所から離した所までの横の動きで判定する
	protected void Judge(Vector2 pos, float time)
	{
		float dx = pos.x - _startPos.x;
		// Both limits are inclusive, with defaults of 0.5 s and 20 screen units. A release 30
		// units to the left after 0.3 s gives Left; 15 units, or 0.6 s, gives None.
		if (time - _startTime <= GetFlickSec() && Mathf.Abs(dx) >= GetFlickLength()) {
			Result = (dx < 0f) ? FlickDirection.Left : FlickDirection.Right;
		}
	}

	protected virtual bool UpdateFlickAreaCollider()
	{
		return false;
	}

	protected virtual float GetFlickLength()
	{
		return 20.0f;
	}

	protected virtual float GetFlickSec()
	{
		return 0.5f;
	}

	protected virtual void Update()
	{
		if (!enableJudge) {
			return;
		}
		GameInputManager gim = GameInputManager.Get();
		// Result is cleared every frame, so a flick is seen only during the Update that judged it.
		Clear();
		if (enableAreaUpdate) {
			UpdateRectArea();
		}
		if (_isWaitPress) {
			if (gim.IsAnywherePress()) {
				Vector2 pos = gim.GetLastTouchPos();
				// A press that starts outside the rect is ignored, and the area keeps waiting.
				if (CheckContainsPos(ref pos)) {
					_startPos = pos;
					_startTime = Time.realtimeSinceStartup;
					_isWaitPress = false;
				}
			}
		}
		else if (!gim.IsAnywherePress()) {
			Judge(gim.GetLastTouchPos(), Time.realtimeSinceStartup);
			// The area re-arms after every release, whether it was a flick or not.
			_isWaitPress = true;
		}
	}

	public virtual bool IsMirrored()
	{
		return false;
	}

	protected virtual void MirrorFlickArea(bool sw)
	{
	}
}
