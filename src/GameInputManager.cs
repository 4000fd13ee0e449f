/*
 * Collects app-wide touch state as the UICamera generic event handler. OnPress, OnDrag and OnClick
 * record press, click and touch positions, which other code reads through the singleton returned
 * by Get. Each OnBeginInputUpdate clears the click flag and saves the previous press state for
 * IsAnywhereNewPress. It also locks UICamera input while a streaming ME sound plays.
 */
using UnityEngine;

public class GameInputManager : MonoBehaviour
{
    public GameInputEvent settingInputEvent;

    public static GameInputEvent inputEvent;

    private Vector2 _beginTouchPos = Vector2.zero;

    private Vector2 _lastTouchPos = Vector2.zero;

    private Vector2 _nowTouchPos = Vector2.zero;

    private bool _isAnywherePress;

    private bool _isAnywhereClick;

    private bool _isAnywherePressOld;

    private bool _meInputBlock = true;

    private bool _mePlaying;

    /// <summary>
    /// Holds the last instance to run Awake. Get returns null until then.
    /// </summary>
    public static GameInputManager inputManager = null;

    public static GameInputManager Get()
    {
        return inputManager;
    }

    public static GameInputEvent GetEvent()
    {
        return inputEvent;
    }

    private void Awake()
    {
        inputManager = this;
    }

    private void Start()
    {
        inputEvent = this.settingInputEvent;
        // Registering as the generic event handler gives this object a copy of every UI event.
        UICamera.genericEventHandler = base.gameObject;
    }

    private void OnDestroy()
    {
        if (UIDebug.IsMeasuresMemoryLeak)
        {
            inputManager = null;
            inputEvent = null;
        }
    }

    public void ResetGameInputEvent(GameInputEvent evt)
    {
        UIDebug.Log("GameInputManager Success");
        this.settingInputEvent = evt;
        inputEvent = evt;
    }

    public bool IsAnywherePress()
    {
        return this._isAnywherePress;
    }

    public bool IsAnywhereClick()
    {
        return this._isAnywhereClick;
    }

    public bool IsAnywhereNewPress()
    {
        return this._isAnywherePress && !this._isAnywherePressOld;
    }

    public Vector2 GetBeginTouchPos()
    {
        return this._beginTouchPos;
    }

    public Vector2 GetLastTouchPos()
    {
        return this._lastTouchPos;
    }

    public Vector2 GetNowTouchPos()
    {
        return this._nowTouchPos;
    }

    public void SetMeInputBlock(bool block)
    {
        this._meInputBlock = block;
    }

    private void OnBeginInputUpdate()
    {
        this.CheckInputLockByPlayMe();
        this._isAnywherePressOld = this._isAnywherePress;
        this._isAnywhereClick = false;
    }

    /// <summary>
    /// The begin position is taken only on the press edge, so it stays fixed for the whole drag
    /// while the now and last positions follow the touch.
    /// </summary>
    private void OnPress(bool isPressed)
    {
        if (isPressed && !this._isAnywherePress)
        {
            this._beginTouchPos = UICamera.lastTouchPosition;
        }

        this._isAnywherePress = isPressed;
        this._lastTouchPos = UICamera.lastTouchPosition;
        this._nowTouchPos = UICamera.lastTouchPosition;
    }

    /// <summary>
    /// The click flag stays set until the next OnBeginInputUpdate. With the debug high-speed flag
    /// on, a click while holding S toggles the target frame rate between 60 and 30.
    /// </summary>
    private void OnClick()
    {
        if (DebugDefs.SCRIPT_DEBUG_HIGH_SPEED && Input.GetKey(KeyCode.S))
        {
            DebugDefs.SCRIPT_DEBUG_HIGH_SPEED_SUB = !DebugDefs.SCRIPT_DEBUG_HIGH_SPEED_SUB;
            if (DebugDefs.SCRIPT_DEBUG_HIGH_SPEED_SUB)
            {
                Application.targetFrameRate = 60;
            }
            else
            {
                Application.targetFrameRate = 30;
            }
        }

        this._isAnywhereClick = true;
    }

    private void OnDrag()
    {
        this._nowTouchPos = UICamera.lastTouchPosition;
    }

    /// <summary>
    /// Locks or unlocks input, keyed by this object's name, only when the ME playing state changes,
    /// so each lock is matched by one unlock. SetMeInputBlock(false) stops these checks.
    /// </summary>
    private void CheckInputLockByPlayMe()
    {
        if (!this._meInputBlock)
        {
            return;
        }

        bool flag = dq_sound.IsNowPlayingStreamingMe(0);
        if (this._mePlaying != flag)
        {
            this._mePlaying = flag;
            if (this._mePlaying)
            {
                UICamera.LockInput(base.gameObject.name);
            }
            else
            {
                UICamera.UnlockInput(base.gameObject.name);
            }
        }
    }
}
