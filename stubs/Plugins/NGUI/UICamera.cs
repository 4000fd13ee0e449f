// Stand-in for NGUI's UICamera with the project's additions: it counts input locks, keeps the stack
// of back-key handlers, and turns mouse input into OnPress/OnDrag/OnClick messages. The engine's
// physics hits nothing, so the touch finds its collider itself (the nearest box that an enabled UI
// camera sees under the point) and keeps it in lastHit while held; a miss goes to fallThrough.
// A touch is dropped while a counted lock is held; a system lock (the balloons', held through a talk)
// drops none, only IsBlockInput tells it.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public enum SystemBlock { TouchBalloon }

	public class MouseOrTouch
	{
		public Vector2 pos;
		public Vector2 delta;
		public Vector2 totalDelta;
		public GameObject pressed;
	}

	public static GameObject fallThrough;
	public static GameObject genericEventHandler;
	public static RaycastHit lastHit;
	public static Vector2 lastTouchPosition = Vector2.zero;
	public static int currentTouchID = -1;
	public static MouseOrTouch currentTouch;
	public static bool isBlockInputLog;

	static int mLockCount;
	static int mSystemLocks;
	static int mLastFrame = -1;
	static UICamera mLastCamera;	// the camera that took this frame's input (one of a run before is gone)
	static MouseOrTouch mMouse = new MouseOrTouch();
	static Stack<Component> mInterfaces = new Stack<Component>();

	public static int InputCount { get; private set; }

	public static void LockInput(string name)
	{
		mLockCount++;
		if (isBlockInputLog) Debug.Log("UICamera.LockInput " + name + " " + mLockCount);
	}

	// Returns the number of locks still held.
	public static int UnlockInput(string name)
	{
		if (mLockCount > 0) mLockCount--;
		if (isBlockInputLog) Debug.Log("UICamera.UnlockInput " + name + " " + mLockCount);
		return mLockCount;
	}

	public static int GetLockCount() { return mLockCount; }

	public static void SystemLockInput(SystemBlock block) { mSystemLocks |= 1 << (int)block; }
	public static void SystemUnlockInput(SystemBlock block) { mSystemLocks &= ~(1 << (int)block); }

	public static bool IsBlockInput() { return mLockCount > 0 || mSystemLocks != 0; }

	// No screen fade takes input here.
	public static bool IsFadeBlockInput() { return false; }

	// The project's UICamera handed its back-key stack and key check to the game's PhysicalButtonManager;
	// the game hands it in here (this assembly can't see it). Without one the stack is kept here.
	public interface IPhysicalButtons
	{
		void Push(Component target);
		void Pop(Component target);
		void Check();
	}
	public static IPhysicalButtons physicalButtons;

	public static void PushInterface(Component target)
	{
		if (physicalButtons != null) physicalButtons.Push(target);
		else mInterfaces.Push(target);
	}

	public static void PopInterface(Component target)
	{
		if (physicalButtons != null) physicalButtons.Pop(target);
		else if (mInterfaces.Count > 0) mInterfaces.Pop();
	}

	public static bool Raycast(Vector3 inPos, ref RaycastHit hit)
	{
		bool found = false;
		float nearest = float.MaxValue;
		foreach (UICamera uc in Object.FindObjectsOfType(typeof(UICamera))) {
			Camera cam = uc.GetComponent<Camera>();
			if (!uc.enabled || cam == null) continue;
			foreach (BoxCollider box in Object.FindObjectsOfType(typeof(BoxCollider))) {
				Vector3 a = cam.WorldToScreenPoint(box.transform.TransformPoint(box.center - box.size * 0.5f));
				Vector3 b = cam.WorldToScreenPoint(box.transform.TransformPoint(box.center + box.size * 0.5f));
				if (!box.enabled || inPos.x < Mathf.Min(a.x, b.x) || inPos.x > Mathf.Max(a.x, b.x) || inPos.y < Mathf.Min(a.y, b.y) || inPos.y > Mathf.Max(a.y, b.y) || Mathf.Min(a.z, b.z) >= nearest) continue;
				nearest = Mathf.Min(a.z, b.z);
				hit.collider = box;
				hit.point = box.transform.position;
				hit.distance = nearest;
				found = true;
			}
		}
		return found;
	}

	static void Notify(GameObject go, string funcName, object obj)
	{
		if (go != null) go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
		if (genericEventHandler != null && genericEventHandler != go) genericEventHandler.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
	}

	void Update()
	{
		if (mLastFrame == Time.frameCount && mLastCamera && mLastCamera != this) return;
		mLastFrame = Time.frameCount;
		mLastCamera = this;

		if (genericEventHandler != null) genericEventHandler.SendMessage("OnBeginInputUpdate", SendMessageOptions.DontRequireReceiver);

		if (physicalButtons != null) physicalButtons.Check();
		else if (Input.GetKeyUp(KeyCode.Escape) && mInterfaces.Count > 0 && mInterfaces.Peek() != null)
			mInterfaces.Peek().SendMessage("OnClickPhysicalBackButton", SendMessageOptions.DontRequireReceiver);

		Vector2 pos = Input.mousePosition;
		currentTouchID = -1;
		currentTouch = mMouse;
		if (Input.GetMouseButtonDown(0))
		{
			mMouse.pos = pos;
			mMouse.totalDelta = Vector2.zero;
			mMouse.pressed = null;
		}
		mMouse.delta = pos - mMouse.pos;
		mMouse.pos = pos;
		lastTouchPosition = pos;
		InputCount = Input.GetMouseButton(0) ? 1 : 0;

		if (!Input.GetMouseButton(0) || !Raycast(pos, ref lastHit)) lastHit = new RaycastHit();
		if (Input.GetMouseButtonDown(0) && mLockCount == 0)
		{
			mMouse.pressed = lastHit.collider != null ? lastHit.collider.gameObject : fallThrough;
			Notify(mMouse.pressed, "OnPress", true);
		}
		else if (Input.GetMouseButton(0) && mMouse.delta != Vector2.zero && mLockCount == 0)
		{
			mMouse.totalDelta += mMouse.delta;
			Notify(mMouse.pressed, "OnDrag", mMouse.delta);
		}
		if (Input.GetMouseButtonUp(0))
		{
			Notify(mMouse.pressed, "OnPress", false);
			if (mLockCount == 0) Notify(mMouse.pressed, "OnClick", null);
			mMouse.pressed = null;
		}
	}
}
