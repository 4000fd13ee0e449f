/*
 * Defines a tab-strip swipe area whose box collider takes its center and size from an inspector
 * table by index, and which can flip all child colliders left to right. SetFlickAreaCollider only
 * queues an index. The next Update applies it, reapplies any mirroring and rebuilds the touch
 * rectangle. After that, Update waits for a press that starts inside the area and passes the
 * release position and time to Judge.
 */
using UnityEngine;

[UnityEngine.AddComponentMenu("NGUI/CALLETIA/FlickTabArea")]
[UnityEngine.ExecuteInEditMode]
public class FlickTabArea : FlickArea{
	private const float tabAreaFlickLength = 5.0f;
	private const float tabAreaFlickSec = 9999.0f;

	[System.Serializable]
	public class BoxParam{
		public UnityEngine.Vector3 center;
		public UnityEngine.Vector3 size;
	}

	public BoxParam[] colliderTable = new BoxParam[0];
	public UnityEngine.AudioClip audioClip;
	public float volume = 1.0f;
	public float pitch  = 1.0f;

	private bool mirrorFlag = false;

	[UnityEngine.HideInInspector]
	public bool IsMirror {
		get {
			return mirrorFlag;
		}
		// MirrorFlickArea(true) always negates every child collider's center x, and negating twice
		// restores it. So the same call undoes the flip whether mirroring is being turned on or
		// off.
		set {
			if(mirrorFlag != value){
				MirrorFlickArea(true);
				InitRectArea();
				UpdateRectArea();
				mirrorFlag = value;
			}
		}
	}
	/// <summary>
	/// currentIndex starts at -1, so any requested index differs from it and a request for index 0
	/// is still applied.
	/// </summary>
	private int requestIndex = 0;
	private int currentIndex = -1;

	void Start(){
		requestIndex = 0;
		currentIndex = -1;
		mirrorFlag = false;

		StartFlickArea();
	}

	public void SetFlickAreaCollider(int newIndex){
		requestIndex = newIndex;
		enableColliderUpdate = true;
	}

	protected override bool UpdateFlickAreaCollider(){
		bool returnValue = false;
		if(currentIndex != requestIndex) {
			if(UpdateCollider(requestIndex)) {
				currentIndex = requestIndex;
				returnValue = true;
			}
			// The request is cleared even when the index is out of range, so a bad index is
			// dropped rather than retried every frame.
			requestIndex = -1;
			enableColliderUpdate = false;
		}
		return returnValue;
	}

	/// <summary>
	/// Returns false and leaves the collider unchanged for an index outside the table; with three
	/// entries, index 3 or -1 fails.
	/// </summary>
	private bool UpdateCollider(int index) {
		bool returnValue = false;
		if(0 <= index && index < colliderTable.Length) {
			BoxParam param = colliderTable[index];
			_flickArea.center = param.center;
			_flickArea.size = param.size;
			returnValue = true;
		}
		return returnValue;
	}

	protected override float GetFlickLength()
	{
		return tabAreaFlickLength;
	}

	protected override float GetFlickSec()
	{
		return tabAreaFlickSec;
    }

	protected override void Update()
	{
		if(enableJudge == false) {
            return;
        }
		GameInputManager gim = GameInputManager.Get();

		Clear();

		if(enableColliderUpdate) {
			if(UpdateFlickAreaCollider()) {
				// A new table entry writes an unmirrored center, so the current mirror state has
				// to be applied again before the rectangle is rebuilt.
				if(IsMirrored()) {
					Vector3 center = _flickArea.center;
					center.x = -center.x;
					_flickArea.center = center;
				}
				InitRectArea();
				UpdateRectArea();
			}
		}

		if(enableAreaUpdate) {
			UpdateRectArea();
		}

		// A drag only counts if the press starts inside the area; the release may happen anywhere.
		if(_isWaitPress) {
			if(gim.IsAnywherePress()) {
				UnityEngine.Vector2 pos = gim.GetLastTouchPos();
				if(CheckContainsPos(ref pos)) {
					_startPos = pos;
					_startTime = UnityEngine.Time.realtimeSinceStartup;
					_isWaitPress = false;
				}
			}
		}
		else if(gim.IsAnywherePress() == false) {
			UnityEngine.Vector2 pos = gim.GetLastTouchPos();
			Judge(pos, UnityEngine.Time.realtimeSinceStartup);
			_isWaitPress = true;
		}
	}

	public override bool IsMirrored()
	{
		return IsMirror;
	}
	/// <summary>
	/// Only sw true changes anything; a center x of 12 becomes -12, and false leaves the colliders
	/// as they are.
	/// </summary>
	protected override void MirrorFlickArea(bool sw)
	{
		if(sw) {
			BoxCollider[] bColliders = this.gameObject.GetComponentsInChildren<BoxCollider>();
			foreach(BoxCollider bColider in bColliders) {
				Vector3 center = bColider.center;
				center.x = -center.x;
				bColider.center = center;
			}
		}
	}

}
