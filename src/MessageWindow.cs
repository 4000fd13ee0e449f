/*
 * Drives an NGUI message box. It loads its prefab and four extra resources, builds a frame, a name
 * tab, a page cursor and a pop-up holding two- or three-choice buttons, then parks everything off
 * screen until a caller positions it. Text is shown through DrawCount, which reveals a prefix of
 * Text so callers can type it out or show it at once, and a queue feeds further pages. Each frame,
 * UpdateInner enables the covering collider only once the text is fully drawn, publishes taps as
 * IsInput and InputType one update later, and opens the choice pop-up while on screen. Input stays
 * latched and UICamera input locked until the next page or a style change releases it.
 */
using UnityEngine;

[ExecuteInEditMode]
public sealed class MessageWindow : GUIDelayWindow {
    /// <summary>
    /// Selects which input the window accepts: the two selector styles show button pop-ups,
    /// MessageClick takes taps on the whole window, and Message takes no input.
    /// </summary>
    public enum Style {
        None,
        Message,
        MessageWithSelect2,
        MessageClick,
        MessageWithSelect3,
    }
    /// <summary>
    /// Each group indexes a different list of the window prefab tag, so values restart at zero and
    /// equal numbers do not clash; LabelScaleTween works out to 4 in tweenList.
    /// </summary>
    private enum ListIndex {
        MoveTween = 0,
        ColorFrameTween,
        ColorLabelTween,
        MoveBattleTween,
        LabelScaleTween,

        MessageArea = 0,
        SelectButton = 0,
        SendingCursor,
        SendingCursorLocalize,
        MessageWindowInvoke = 0,
        FrameGameObject = 0,
        ColliderGameObject,
        PrefabChildTag_Tab = 0,
    };

    /// <summary>
    /// Says which input produced the latched IsInput: the Button values come from the choice
    /// buttons, Window from a tap on the box.
    /// </summary>
    public enum InputStyle {
        None,
        Window,
        ButtonLeft,
        ButtonRight,
        ButtonCenter,
    };

    public enum Position {
        Lower,
        MiddleLower,
        LittleLower,
        Upper,
        OutOfScreen,
    };

    public enum LabelSize {
        Default,
        Large,
    }

    /// <summary>
    /// Vertical positions as fractions of a 960-high screen measured from the top; CalcPos turns
    /// them into centered coordinates.
    /// </summary>
    public const float LOWER_Y_RATIO = 0.86458f;          //下部
    public const float MIDDLE_LOWER_Y_RATIO = 0.83f;        //やや下部
    public const float LITTLE_LOWER_Y_RATIO = 0.71660f;     //ほんの少し下部
    public const float UPPER_Y_RATIO = 0.25f;               //上部
    public const float OUT_OF_SCREEN_Y_RATIO = -4.70830f;   //画面外
    public const float WIDTH = 600.0f;         //かこみ幅
    public const float HEIGHT = 160.0f;         //かこみ高さ
    /// <summary>
    /// With a line width of 560, a left-aligned label starting at -275 ends at 285, inside the
    /// 600-wide frame that spans -300 to 300.
    /// </summary>
    public const float DEFAULT_LABEL_POS_X = -275.0f;
    public const int DEFAULT_LINE_WIDTH = 560;
    public const int DEFAULT_LINE_FEED = 4;
    public const float CENTERING_LABEL_POSX = 0.0f;
    public const float SHAKE_SPEED = 0.15f;
    public const float SHAKE_SCALE = 1.08f;
    public const float SHAKE_BARPOS_X = 555.0f;
    public const float SHAKE_BARPOS_Y = 10.5f;
    public const float SHAKE_NAMETABPOS_X = -70.0f;
    public const float SHAKE_NAMETABPOS_Y = 8.5f;

    public const float DEFAULT_COLLIDER_Z = 0.0f;
    /// <summary>
    /// Immediate drawing uses this as DrawCount so text of any length counts as fully drawn.
    /// </summary>
    public const int DRAW_COUNT_MAX = int.MaxValue;

    const int DEFAULT_OPEN_SELECTOR_SE_ID = 3;

    /// <summary>
    /// Resource paths loaded in Start and released in OnDestroyInner; Start overwrites the sub
    /// window and cursor paths, while the button paths keep their assigned values.
    /// </summary>
    public string select2ButtonFilename;
    public string select3ButtonFilename;
    public string commonButtonFilename;
    public string subWindowFilename;//かこみ
    public string sendingCurFilename;

    /// <summary>
    /// Frame sprite and label are filled in by MakeMessageWindow; the label and frame setters
    /// dereference them, so they work only after creation.
    /// </summary>
    public UISprite targetWindowFrame = null;
    public UILabel targetMessageArea = null;
    public GameObject linkWindowGameObject = null;
    public GameObject rootGameObject = null;
    public GameObject shakeFrameGameObject = null;
    /// <summary>
    /// Tag and tweens of the choice pop-up; the two tweens are fetched again every frame in
    /// UpdateInner while the window is on screen.
    /// </summary>
    public PrefabTag popUpWindowPrefabTag = null;
    public TweenPosition messagewindow2tweenpos = null;
    public TweenScale popUpWindowTweenScale = null;
    public TweenScale shakeFrameTweenScale = null;

    MakePopUpMessageWindow makePopUpMessageWindow = null;
    MessageWindow2SelectButton select2Button = null;
    MessageWindow3SelectButton select3Button = null;
    NameTab nameTab = null;
    SendPageCursor sendPageCursor = null;
    public Style windowStyle = Style.Message;

    /// <summary>
    /// True from Awake until SetMessageWindowPosition; while it is set, UpdateInner skips the
    /// choice pop-up and the collider is a zero-size box off screen.
    /// </summary>
    bool isOutOfScreen;

    /// <summary>
    /// Cached values that let their setters skip unchanged input; _isEnableLabelCentering starts
    /// true so the first EnableCenteringLabel(false) in PostCreate really applies left alignment.
    /// </summary>
    bool _enableFrame = true;
    bool changeLabelPosFlg = false;
    Vector2 _labelPosOfs = Vector2.zero;
    LabelSize _labelSize = LabelSize.Default;
    bool _isEnableLabelCentering = true;

    /// <summary>
    /// _enableCollider is the requested state, and _enableColliderRealState is what was last
    /// applied to the colliders; the two are compared through EnableColliderFinally so unchanged
    /// states are not rewritten.
    /// </summary>
    float _colliderZ;
    bool _enableCollider;
    bool _enableColliderRealState;

    /// <summary>
    /// _successionInputLockFlag keeps IsInput latched and UICamera input locked after a click;
    /// _forceInputLockFlag keeps the colliders off whatever else is set.
    /// </summary>
    bool _successionInputLockFlag;
    bool _forceInputLockFlag;

    BoxCollider _messageWindowCollider;

    /// <summary>
    /// A click is first recorded here and is published to IsInput and InputType by the next
    /// UpdateClickMessageWindow.
    /// </summary>
    InputStyle _clickType;
    bool _isClick;
    public bool IsInput { get; private set; }
    public InputStyle InputType { get; private set; }

    MessageWindowBuffer _buffer = new MessageWindowBuffer();

    /// <summary>
    /// Number of leading characters of Text shown in the label.
    /// </summary>
    int mDrawCount = 0;

    bool _isSendingCursorForceDispFlag = false;

    int _openSelectorSeId = DEFAULT_OPEN_SELECTOR_SE_ID;

    /// <summary>
    /// Guards ShakeWindow so only one runtime TweenScale is added until ResetShakeWindow removes
    /// it.
    /// </summary>
    bool _playShake;

    //==========================================================================
    // 位置変換
    //==========================================================================
    public static Vector3 GetPosRatioFromPosition(Position position) {
        // Every position is horizontally centered at ratio 0.5; an unknown value asserts and
        // yields Vector3.zero.
        switch (position) {
        case Position.Lower:
            return new Vector3(0.5f, LOWER_Y_RATIO, DEFAULT_COLLIDER_Z);
        case Position.MiddleLower:
            return new Vector3(0.5f, MIDDLE_LOWER_Y_RATIO, DEFAULT_COLLIDER_Z);
        case Position.LittleLower:
            return new Vector3(0.5f, LITTLE_LOWER_Y_RATIO, DEFAULT_COLLIDER_Z);
        case Position.Upper:
            return new Vector3(0.5f, UPPER_Y_RATIO, DEFAULT_COLLIDER_Z);
        case Position.OutOfScreen:
            return new Vector3(0.5f, OUT_OF_SCREEN_Y_RATIO, DEFAULT_COLLIDER_Z);
        }

        Debug.Assert(false);
        return Vector3.zero;
    }

    public static Vector3 GetPosFromPosition(Position position) {
        return CalcPos(GetPosRatioFromPosition(position));
    }


    public static Vector3 CalcPos(Vector3 ratio) {
        // Maps ratios onto a 640 by 960 space centered on the origin with y pointing up. Lower's
        // 0.86458 gives y = -(0.36458 * 960) ≈ -350, Upper's 0.25 gives 240, and OutOfScreen's
        // -4.7083 gives about 5000, far above the screen.
        return new Vector3((ratio.x - 0.5f) * 640.0f, -(ratio.y - 0.5f) * 960.0f, DEFAULT_COLLIDER_Z);
    }

    protected override void Awake() {
        UIDebug.Log("MessageWindow.Awake()");

        base.Awake();

        // Helpers are only constructed here; they are built into objects in PostCreate, after the
        // resources load.
        select2Button = new MessageWindow2SelectButton();
        select3Button = new MessageWindow3SelectButton();
        nameTab = new NameTab();
        sendPageCursor = new SendPageCursor();
        makePopUpMessageWindow = new MakePopUpMessageWindow();

        // Starts off screen with no pending click.
        isOutOfScreen = true;
        ResetClickData();

        // Unassigned object references fall back to this object so later transform writes always
        // have a target.
        if (linkWindowGameObject == null) {
            linkWindowGameObject = this.gameObject;
        }

        if (rootGameObject == null) {
            rootGameObject = this.gameObject;
        }

        if (shakeFrameGameObject == null) {
            shakeFrameGameObject = this.gameObject;
        }
    }

    protected override System.Collections.IEnumerator Start() {
        // These two paths are fixed here, replacing any assigned values before they are loaded.
        subWindowFilename = "Common/MessageWindow2";

        sendingCurFilename = "Common/SendingCursor";

        // Waits for resident resources before any loads go through the shared NGUIResource
        // instance.
        while (!NGUIResidentResource.IsLoaded) {
            yield return 0;
        }

        NGUIResource res = NGUIResource.Instance;

        Load();
        res.Load(LoadType, NGUIResource.ReplacePath(subWindowFilename));
        res.Load(LoadType, NGUIResource.ReplacePath(select2ButtonFilename));
        res.Load(LoadType, NGUIResource.ReplacePath(select3ButtonFilename));
        res.Load(LoadType, NGUIResource.ReplacePath(sendingCurFilename));

        // IsLoaded covers the base prefab and all four requested paths, so CreateStart runs only
        // with every resource ready.
        while (!IsLoaded) {
            yield return 0;
        }

        CreateStart();

        UIDebug.Log("MessageWindow.Start()");
    }

    protected override void OnDestroyInner() {
        NGUIResource res = NGUIResource.Instance;
        // Releases the same four paths requested in Start.
        res.Unload(NGUIResource.ReplacePath(subWindowFilename));
        res.Unload(NGUIResource.ReplacePath(select2ButtonFilename));
        res.Unload(NGUIResource.ReplacePath(select3ButtonFilename));
        res.Unload(NGUIResource.ReplacePath(sendingCurFilename));

        base.OnDestroyInner();
    }

    protected override void PreCreate() {
        linkParentPoint = linkWindowGameObject;
    }

    /// <summary>
    /// Builds the parts in dependency order. MakeMessageWindow comes first because it fills
    /// targetMessageArea and the collider, which EnableCenteringLabel and the collider updates
    /// dereference. Then comes the pop-up, whose tag parents the choice buttons at its position 0.
    /// Every extra part starts hidden, and the window is parked off screen with its instance at the
    /// move tween's start.
    /// </summary>
    protected override void PostCreate() {
        //先にベース作成
        MakeMessageWindow();

        //接続部作成
        makePopUpMessageWindow.Make(rootGameObject, subWindowFilename);
        popUpWindowPrefabTag = makePopUpMessageWindow.GetComponentPrefabTag();

        //選択ボタン
        select2Button.Make(popUpWindowPrefabTag.positionList[0].gameObject, select2ButtonFilename);
        select3Button.Make(popUpWindowPrefabTag.positionList[0].gameObject, select3ButtonFilename);

        //送りカーソル
        if (lang_func.GetLanguageCode() != eDQ_LANG_CODE.LANG_NIPPON) {
            // The page cursor is parented to positionList[2] for languages other than LANG_NIPPON
            // and to positionList[1] otherwise.
            sendPageCursor.Make(base.windowPrefabTag.positionList[2].gameObject, sendingCurFilename);
        } else {
            sendPageCursor.Make(base.windowPrefabTag.positionList[1].gameObject, sendingCurFilename);
        }

        //最初はチェックする必要がないので両方非表示にしておく
        makePopUpMessageWindow.SetActive(false);
        select2Button.SetActive(false);
        select3Button.SetActive(false);
        sendPageCursor.SetActive(false);

        // The setter calls ChangeWindowStyle only when windowStyle differs, and the field already
        // defaults to Message.
        WindowStyle = Style.Message;

        //Offset適用しない、用意する
        TweenPosition tweenPosition = base.windowPrefabTag.tweenList[0] as TweenPosition;
        if (tweenPosition != null) {
            linkWindowGameObject.transform.localPosition = GetPosFromPosition(Position.OutOfScreen);
            base.windowInstance.transform.localPosition = new Vector3(tweenPosition.from.x, tweenPosition.from.y, tweenPosition.from.z);
        }

        PrefabChildTag prefabChildTag  = base.windowPrefabTag.prefabChildList[(int)ListIndex.PrefabChildTag_Tab];
        nameTab.Init(prefabChildTag);

        // 選択肢の部分
        makePopUpMessageWindow.Init(popUpWindowPrefabTag);

        //デフォルトは標準表示
        EnableCenteringLabel(false);
    }

    protected override void UpdateInner() {
        // Nothing runs until the window has been created.
        if (!IsCreateWindow) {
            return;
        }

        // Collider and click handling run even off screen, so a latched input can still clear
        // there.
        UpdateColliderEnabled();

        UpdateClickMessageWindow();

        if (isOutOfScreen) {
            return;
        }

        //位置はめんどうなので、ランタイムで取得
        messagewindow2tweenpos = makePopUpMessageWindow.GetComponentTweenPosition();
        popUpWindowTweenScale = makePopUpMessageWindow.GetComponentTweenScale(0);

        switch (windowStyle) {
        case Style.MessageWithSelect2:
            // The buttons follow typing progress every frame, but the pop-up opens only once, when
            // the text is fully drawn and the pop-up is inactive, so the open sound also plays
            // once.
            select2Button.SetActive(IsDrawAllText());

            if (IsDrawAllText() && !makePopUpMessageWindow.GetActive()) {
                makePopUpMessageWindow.SetActive(true);
                // Clearing the receiver stops a finished opening tween from calling
                // WhenFinishToOutscreen, which MessageClick or SetOutScreenPos may have set.
                messagewindow2tweenpos.eventReceiver = null;
                messagewindow2tweenpos.Play(true);
                ChoiceSEPlay(_openSelectorSeId);
            }
            break;
        case Style.MessageWithSelect3:
            select3Button.SetActive(IsDrawAllText());

            if (!makePopUpMessageWindow.GetActive() && IsDrawAllText()) {
                makePopUpMessageWindow.SetActive(true);
                messagewindow2tweenpos.eventReceiver = null;
                popUpWindowTweenScale.eventReceiver = null;
                messagewindow2tweenpos.Play(true);
                // The three-choice pop-up also snaps its scale tween to the forward end.
                popUpWindowTweenScale.PlayImmediate(true);
                ChoiceSEPlay(_openSelectorSeId);
            }
            break;
        }
    }

    public override void MoveWindow(bool sw) {
    }

    public override void Init() {
    }

    /// <summary>
    /// True only when resident resources, the base window and all four paths requested in Start are
    /// ready.
    /// </summary>
    public override bool IsLoaded {
        get {
            NGUIResource res = NGUIResource.Instance;
            return NGUIResidentResource.IsLoaded 
                && base.IsLoaded 
                && res.IsLoaded(NGUIResource.ReplacePath(subWindowFilename))
                && res.IsLoaded(NGUIResource.ReplacePath(select2ButtonFilename))
                && res.IsLoaded(NGUIResource.ReplacePath(select3ButtonFilename))
                && res.IsLoaded(NGUIResource.ReplacePath(sendingCurFilename));
        }
    }


    /// <summary>
    /// Returns the window to an idle state without moving the link object. windowStyle is set to
    /// None directly, bypassing ChangeWindowStyle, so the next WindowStyle assignment of any real
    /// style runs it.
    /// </summary>
    public void Reset() {
        windowStyle = Style.None;
        EnableCenteringLabel(false);       //この書き方だと，AtShop中では使えないですね．．．
        SetMessageWindowInstancePosition(Vector3.zero);

        isOutOfScreen = true;
        // SetColliderZ rebuilds the box only when z changes, so the explicit call below guarantees
        // the off-screen box.
        SetColliderZ(0.0f);
        SetMessageWindowCollider(isOutOfScreen);
        UIDebug.LogWarning("Reset");
        SetSuccessionInputLockFlag(false);
        EnableCollider = false;

        // ResetClick clears only the pending flag; _clickType keeps its last value until the next
        // click overwrites it.
        ResetClick();
        ClearMessageString();
        // Immediate mode makes any text set afterwards show in full until a caller lowers
        // DrawCount.
        mDrawCount = GetDrawCountInitialValue(MessageControlDefs.DrawType.Immediate);

        // Moves the label back by the previous offset.
        LabelPosOfs = Vector2.zero;
    }

    /// <summary>
    /// The index is forwarded unchanged; other styles ignore the call.
    /// </summary>
    public void SetButtonString(Style windowStyle, int index, string str) {
        switch (windowStyle) {
        case Style.MessageWithSelect2:
            select2Button.SetText(index, str);
            break;
        case Style.MessageWithSelect3:
            select3Button.SetText(index, str);
            break;
        default:
            break;
        }
    }

    /// <summary>
    /// Zero for styles without buttons.
    /// </summary>
    public int GetButtonNum() {
        switch (windowStyle) {
        case Style.MessageWithSelect2:
            return select2Button.ButtonNum;
        case Style.MessageWithSelect3:
            return select3Button.ButtonNum;
        }

        return 0;
    }


    void MakeMessageWindow() {
        //ベース部作成
        if (base.windowInstance != null) {
            // Frame, label and collider are taken from fixed slots of the prefab tag.
            targetWindowFrame = base.windowPrefabTag.otherGameObjectList[(int)ListIndex.FrameGameObject].GetComponent<UISprite>();
            targetMessageArea = base.windowPrefabTag.textList[(int)ListIndex.MessageArea];
            // The frame's scale is its size here; a size other than WIDTH by HEIGHT is only
            // logged, while ShakeWindow still restores the frame to WIDTH by HEIGHT.
            if (targetWindowFrame.transform.localScale.x != WIDTH || targetWindowFrame.transform.localScale.y != HEIGHT) {
                UIDebug.LogError("MessageBox Size Error");
            }
            targetMessageArea.lineWidth = DEFAULT_LINE_WIDTH;
            Vector3 regionPos = targetMessageArea.transform.localPosition;
            regionPos.x = DEFAULT_LABEL_POS_X;
            targetMessageArea.transform.localPosition = regionPos;

            _messageWindowCollider = base.windowPrefabTag.otherGameObjectList[(int)ListIndex.ColliderGameObject].GetComponent<BoxCollider>();
            // Sized from the current isOutOfScreen, which Awake set to true.
            SetMessageWindowCollider(isOutOfScreen);
        }
    }

    //MessageWindowFrameの表示非表示を切り替える
    public void EnableMessageWindowFrame(bool sw) {
        // Hiding the frame also hides the name tab label and the pop-up sub frame and switches the
        // label to Large; showing it restores Default.
        if (_enableFrame != sw) {
            targetWindowFrame.enabled = sw;
            nameTab.SetDispLabel(sw);
            makePopUpMessageWindow.SetDispSubFrame(sw);

            if (sw) {
                SetLabelSize(LabelSize.Default);
            } else {
                SetLabelSize(LabelSize.Large);
            }
            _enableFrame = sw;
        }
    }

    /// <summary>
    /// Same size switch as EnableMessageWindowFrame, without touching frame visibility.
    /// </summary>
    public void UpdateFontSize(bool sw) {
        if (sw) {
            SetLabelSize(LabelSize.Default);
        } else {
            SetLabelSize(LabelSize.Large);
        }
    }

    public bool IsEnableMessageWindowFrame() {
        return _enableFrame;
    }

    public Vector2 LabelPosOfs {
        get {
            return _labelPosOfs;
        }
        set {
            // Only the difference is applied, so the label moves relative to wherever it is. Going
            // from (0,0) to (10,-5) moves it by (10,-5); setting (4,0) next moves it by (-6,5).
            // Positions written absolutely elsewhere, such as EnableCenteringLabel's x, are not
            // re-offset.
            if (!_labelPosOfs.Equals(value)) {
                Vector3 regionPos = targetMessageArea.transform.localPosition;
                Vector2 diff = (value - _labelPosOfs);
                regionPos.x += diff.x;
                regionPos.y += diff.y;
                targetMessageArea.transform.localPosition = regionPos;
                _labelPosOfs = value;
            }
        }
    }
    
    public void SetLabelSize(LabelSize size) {
        if (_labelSize == size) {
            return;
        }
        _labelSize = size;
        // Large plays the label scale tween forward to its end at once and Default plays it
        // backward; the early return keeps repeated calls from replaying it.
        TweenScale tweenScale = (TweenScale)windowPrefabTag.tweenList[(int)ListIndex.LabelScaleTween];
        switch (size) {
        case LabelSize.Default:
            tweenScale.PlayImmediate(false);
            break;
        case LabelSize.Large:
            tweenScale.PlayImmediate(true);
            break;
        default:
            Debug.AssertMsg(false, "invalid label size: " + size);
            break;
        }
    }

    public void EnableCenteringLabel(bool sw2) {
        // Pivot and x are set together: TopLeft text starts at -275, and Top-pivoted text is
        // anchored at 0. The x is written absolutely, so a LabelPosOfs x offset is not kept.
        if (_isEnableLabelCentering != sw2) {
            if (sw2 == false) {
                //普段は左寄せ
                targetMessageArea.pivot = UIWidget.Pivot.TopLeft;
                Vector3 regionPos = targetMessageArea.transform.localPosition;
                regionPos.x = DEFAULT_LABEL_POS_X;
                targetMessageArea.transform.localPosition = regionPos;
            } else {
                //戦闘中は中央よせ
                targetMessageArea.pivot = UIWidget.Pivot.Top;
                Vector3 regionPos = targetMessageArea.transform.localPosition;
                regionPos.x = CENTERING_LABEL_POSX;
                targetMessageArea.transform.localPosition = regionPos;
            }
            _isEnableLabelCentering = sw2;
        }
    }

    public bool IsEnableCenteringLabel() {
        return _isEnableLabelCentering;
    }


    //MessageWindowのスタイルを変更
    public Style WindowStyle {
        get {
            return windowStyle;
        }
        set {
            // ChangeWindowStyle runs before the field is updated, so it sees the new style only
            // through its argument.
            if (windowStyle != value) {
                ChangeWindowStyle(value);
                windowStyle = value;
            }
        }
    }

    void ChangeWindowStyle(Style newWindowStyle) {
        UIDebug.Log("ChangeWindowStyle: " + newWindowStyle);
        // Any style change releases a latched input and the UICamera lock.
        SetSuccessionInputLockFlag(false);
        switch (newWindowStyle) {
        case Style.Message:
            select2Button.SetActive(false);
            select3Button.SetActive(false);
            EnableCollider = false;
            ResetWindowInvoke();
            break;
        case Style.MessageWithSelect2:
            // Tap handlers are bound by method name, so renaming OnClickButton0 or OnClickButton1
            // breaks the binding without a compile error; the default texts can be replaced with
            // SetButtonString.
            select2Button.SetTapInvoke(0, this, "OnClickButton0");
            select2Button.SetTapInvoke(1, this, "OnClickButton1");
            select2Button.SetText(0, MessageManager.GetCommonMsgBody(60400, true));
            select2Button.SetText(1, MessageManager.GetCommonMsgBody(60401, true));
            select3Button.SetActive(false);
            EnableCollider = true;
            ResetWindowInvoke();
            break;
        case Style.MessageClick:
            select2Button.SetActive(false);
            select3Button.SetActive(false);

            // Leaving select mode slides any open pop-up back and hides it through
            // WhenFinishToOutscreen when the move tween ends; the scale tween snaps to its start.
            if (messagewindow2tweenpos != null) {
                messagewindow2tweenpos.eventReceiver = this.gameObject;
                messagewindow2tweenpos.callWhenFinished = "WhenFinishToOutscreen";
                messagewindow2tweenpos.Play(false);
            }

            if (popUpWindowTweenScale != null) {
                popUpWindowTweenScale.PlayImmediate(false);
            }

            EnableCollider = true;
            // The whole window becomes a tap target routed to OnClickWindow.
            SetWindowInvoke();
            break;
        case Style.MessageWithSelect3:
            select2Button.SetActive(false);
            // Slot 0 reports ButtonCenter, slot 1 ButtonLeft and slot 2 ButtonRight; labels start
            // empty and are expected from SetButtonString.
            select3Button.SetTapInvoke(0, this, "OnClickButton2");
            select3Button.SetTapInvoke(1, this, "OnClickButton0");
            select3Button.SetTapInvoke(2, this, "OnClickButton1");
            select3Button.SetText(0, string.Empty);
            select3Button.SetText(1, string.Empty);
            select3Button.SetText(2, string.Empty);
            EnableCollider = true;
            ResetWindowInvoke();
            break;
        }
    }

    /// <summary>
    /// Named in callWhenFinished strings, so renaming it breaks those callbacks.
    /// </summary>
    void WhenFinishToOutscreen() { //画面外へ移動が完了したら消す
        makePopUpMessageWindow.SetActive(false);
    }

    public bool EnableCollider { 
        private get { return _enableCollider; }
        // Setting always re-evaluates the applied state, since typing progress and the force lock
        // also gate it.
        set {
            _enableCollider = value;
            UpdateColliderEnabled();
        }
    }

    /// <summary>
    /// Colliders stay off while text is still typing or the force lock is set; otherwise they
    /// follow EnableCollider. Empty Text counts as fully drawn.
    /// </summary>
    bool EnableColliderFinally() {
        if (!IsDrawAllText()) {
            return false;
        }
        if (_forceInputLockFlag) {
            return false;
        }
        return _enableCollider;
    }

    public void SetForceInputLock(bool isLock) {
        _forceInputLockFlag = isLock;
        UpdateColliderEnabled();
    }

    public void SetSuccessionInputLockFlag(bool isLock) {
        // Lock and unlock are keyed by this object's name and sent only on a real change, so this
        // class never sends UICamera two locks or two unlocks in a row.
        if (_successionInputLockFlag == isLock) {
            return;
        }
        _successionInputLockFlag = isLock;
        UIDebug.LogWarning("Lock: " + isLock);
        if (isLock) {
            UICamera.LockInput(this.gameObject.name);
        } else {
            UICamera.UnlockInput(this.gameObject.name);
        }
    }

    void UpdateColliderEnabled() {
        bool newState = EnableColliderFinally();
        if (_enableColliderRealState == newState) {
            return;
        }
        // The same state goes to the window collider and both button sets.
        _messageWindowCollider.enabled = newState;
        select2Button.SetEnableCollider(newState);
        select3Button.SetEnableCollider(newState);
        _enableColliderRealState = newState;
    }

    void SetMessageWindowCollider(bool outOfScreen) {
        // Off screen the box has zero size at the off-screen point, so taps cannot reach it.
        if (outOfScreen) {
            Vector3 outedCenter = GetPosFromPosition(Position.OutOfScreen);
            outedCenter.z = _colliderZ;
            _messageWindowCollider.center = outedCenter;
            _messageWindowCollider.size = new Vector3(0.0f, 0.0f, 0.0f);
        } else {
            //(320px + ずれ幅) * 2(左右)
            //(480px + ずれ幅) * 2(土上)
            Vector3 localPos = GetMessageWindowPosition();
            // The center is the negated window offset and each half-extent grows by that offset.
            // With the window at (0,-350), the box is centered at (0,350) and sized 640 by 1660,
            // which cancels the shift so it still spans the 640 by 960 area around the screen
            // origin.
            _messageWindowCollider.center = new Vector3(-localPos.x, -localPos.y, _colliderZ);
            _messageWindowCollider.size = new Vector3((320.0f+Mathf.Abs(localPos.x))*2.0f, (480.0f+Mathf.Abs(localPos.y))*2.0f, 0.0f);
        }
    }

    /// <summary>
    /// OnClickの判定を行うコライダーのZ軸を設定します
    /// </summary>
    public void SetColliderZ(float z) {
        // Rebuilds the box only when z changes; isOutOfScreen picks which shape.
        if (_colliderZ != z) {
            _colliderZ = z;
            SetMessageWindowCollider(isOutOfScreen);
        }
    }

    /// <summary>
    /// UIButtonInvokeを使用した物
    /// ほかにOnClick ・ OnSmartClick(これはMonoBehaviorの物)があるとおそらく使用してくれない
    /// </summary>
    void SetWindowInvoke() {
        // Slot 0 of setInvokeList is bound by method name to OnClickWindow with zero delay.
        UIButtonInvoke uiButtonInvoke = base.windowPrefabTag.setInvokeList[(int)ListIndex.MessageWindowInvoke];
        uiButtonInvoke.enabled = true;
        UIButtonInvoke.SetInvokeParameter(uiButtonInvoke, this, "OnClickWindow", 0.0f);
    }

    void ResetWindowInvoke() {
        UIButtonInvoke uiButtonInvoke = base.windowPrefabTag.setInvokeList[(int)ListIndex.MessageWindowInvoke];
        // Disabled and cleared so that taps on the window produce no input in the non-click
        // styles.
        uiButtonInvoke.enabled = false;
        UIButtonInvoke.SetInvokeParameter(uiButtonInvoke, null, string.Empty, 0.0f);
    }

    //選択肢のスタイルごとに違う処理が必要
    void OnSmartClick() {
        // Only MessageClick turns this into window input; the other styles ignore it, and their
        // buttons report through the OnClickButton handlers.
        switch (windowStyle) {
        case Style.Message:
            break;
        case Style.MessageClick:
            OnClickWindow();
            break;
        case Style.MessageWithSelect2:
            break;
        case Style.MessageWithSelect3:
            break;
        case Style.None:
            break;
        }
    }

    void OnClickWindow() {
        OnClickCommon(InputStyle.Window);
    }

    void OnClickButton0() {
        OnClickCommon(InputStyle.ButtonLeft);
    }

    void OnClickButton1() {
        OnClickCommon(InputStyle.ButtonRight);
    }

    void OnClickButton2() {
        OnClickCommon(InputStyle.ButtonCenter);
    }

    void OnClickCommon(InputStyle style) {
        UIDebug.Log("OnClickCommon: " + style);
        // The click is only recorded and input locked at once; IsInput changes in the next update,
        // and later taps are held off until the lock is released.
        _clickType = style;
        _isClick = true;
        SetSuccessionInputLockFlag(true);
    }

    void ResetClickData() {
        _clickType = InputStyle.None;
        ResetClick();
    }

    public void ResetClick() {
        _isClick = false;
    }

    void UpdateClickMessageWindow() {
        // Clearing comes before publishing, so a click recorded this frame is still reported.
        // IsInput stays true while the succession lock holds, which GetBufferToMessage, a style
        // change or Reset release.
        if (IsInput && !_successionInputLockFlag) {
            UIDebug.Log("IsInput = false");
            IsInput = false;
            InputType = InputStyle.None;
        }
        if (_isClick) {
            UIDebug.Log("IsInput = true");
            IsInput = true;
            InputType = _clickType;
            ResetClickData();
        }
    }

    public void CallInputButton1() {
        // Checks the requested collider flag and the lock, not typing progress or the force lock,
        // then acts as a right-button tap.
        if (_enableCollider && !_successionInputLockFlag) {
            OnClickButton1();
        }
    }

    /// <summary>
    /// Publishes window input directly, skipping the lock and the one-update delay, and drops any
    /// pending click.
    /// </summary>
    public void DebugInput() {
        IsInput = true;
        InputType = InputStyle.Window;
        ResetClickData();
    }

    public void DebugInputButton0() {
        OnClickButton0();
    }

    public void DebugInputButton1() {
        OnClickButton1();
    }

    public void DebugInputButton2() {
        OnClickButton2();
    }



    /// <summary>
    /// Immediate yields int.MaxValue so all text shows, Talk yields 0 so text appears as callers
    /// raise DrawCount, and any other type also yields 0.
    /// </summary>
    public static int GetDrawCountInitialValue(MessageControlDefs.DrawType drawType) {
        switch (drawType) {
        case MessageControlDefs.DrawType.Immediate:
            return DRAW_COUNT_MAX;
        case MessageControlDefs.DrawType.Talk:
            return 0;
        }
        return 0;
    }



    public string Text { private get; set; }
    public int DrawCount {
        get {
            return mDrawCount;
        }
        set {
            // The label is refreshed only when the count changes.
            if (mDrawCount != value) {
                mDrawCount = value;
                SetMessageStringForLabel();
            }
        }
    }

    bool GetMessageBuffer(ref string msg) {
        // Leaves msg unchanged and returns false when the queue is empty.
        bool res = false;
        int messageNum = _buffer.GetMessageNum();
        if (messageNum >= 1) {
            msg = _buffer.RemoveMessage();
            res = true;
        }
        return res;
    }

    void SetMessageStringForLabel() {
        // Shows a prefix of Text. For "Hello", DrawCount 0 or less gives an empty label, 3 gives
        // "Hel", and 5 or more gives the whole string.
        if (DrawCount <= 0 || string.IsNullOrEmpty(Text)) {
            targetMessageArea.text = string.Empty;
        }
        else if (DrawCount >= Text.Length) {
            targetMessageArea.text = Text;
        } else {
            targetMessageArea.text = Text.Substring(0, DrawCount);
        }
    }

    public void SetMessageToBuffer(string msg) {
        _buffer.AddMessage(msg);
    }


    /// <summary>
    /// Replaces the text but keeps DrawCount, so the new text shows with the current reveal count.
    /// </summary>
    public void SetMessageString(string msg) {
        Text = msg;
        SetMessageStringForLabel();
    }

    public string GetLabelText() {
        return targetMessageArea.text;
    }

    public void ClearMessageString() {
        // Empties the queue as well as the current text.
        _buffer.Clear();
        SetMessageString(string.Empty);
    }

    public void AddDrawCount(int count) {
        int num = DrawCount;
        num += count;
        DrawCount = num;
    }


    public bool IsDrawAllText() {
        // Null or empty text counts as fully drawn, which lets colliders and choice buttons become
        // active with no text.
        if (string.IsNullOrEmpty(Text)) {
            return true;
        }
        return DrawCount >= Text.Length;
    }

    //バッファにいれたメッセージを表示
    public bool GetBufferToMessage() {
        bool res = false;
        string message = string.Empty;
        if (GetMessageBuffer(ref message)) {
            // Releases the latched input before showing the next queued message, leaving DrawCount
            // as it is; with an empty queue it returns false and changes nothing.
            SetSuccessionInputLockFlag(false);
            SetMessageString(message);
            res = true;
        }
        return res;
    }

    public int GetBufferMessageNum() {
        return _buffer.GetMessageNum();
    }

    public void SetMessageWindowPosition(Vector3 newPos) {
        // The only place the window is marked on screen, which turns on the covering collider and
        // lets UpdateInner open the pop-up.
        linkWindowGameObject.transform.localPosition = newPos;
        isOutOfScreen = false;
        SetMessageWindowCollider(isOutOfScreen);
    }

    public void SetOutScreenPos() {
        // Parks the window and collider off screen; the pop-up scale tween plays back and the move
        // tween snaps back, each set to hide the pop-up through WhenFinishToOutscreen.
        Vector3 pos = GetPosFromPosition(Position.OutOfScreen);
        linkWindowGameObject.transform.localPosition = pos;
        isOutOfScreen = true;
        SetMessageWindowCollider(isOutOfScreen);

        if (popUpWindowTweenScale != null) {
            popUpWindowTweenScale.eventReceiver = this.gameObject;
            popUpWindowTweenScale.callWhenFinished = "WhenFinishToOutscreen";
            popUpWindowTweenScale.Play(false);
        }

        if (messagewindow2tweenpos != null) {
            messagewindow2tweenpos.eventReceiver = this.gameObject;
            messagewindow2tweenpos.callWhenFinished = "WhenFinishToOutscreen";
            messagewindow2tweenpos.PlayImmediate(false);
        }
    }

    public void SetMessageWindowInstancePosition(Vector3 newPos) {
        base.windowInstance.transform.localPosition = newPos;
    }

    public Vector3 GetMessageWindowPosition() {
        return linkWindowGameObject.transform.localPosition;
    }

    public void SetMessageWindowScale(Vector3 newScale) {
        linkWindowGameObject.transform.localScale = newScale;
    }

    public bool CanPageSkip() {
        // Only the styles without a choice pop-up allow skipping.
        return windowStyle == Style.Message || windowStyle == Style.MessageClick;
    }

    public bool IsWithSelectorStyle() {
        return windowStyle == Style.MessageWithSelect2 || windowStyle == Style.MessageWithSelect3;
    }

    public void SetSendingCursorDisp(bool disp) {
        bool newDisp;
        // Selector styles always hide the page cursor; otherwise the force flag keeps it visible
        // even when disp is false.
        if (IsWithSelectorStyle() == true) {
            newDisp = false;
        } else {
            newDisp = disp || _isSendingCursorForceDispFlag;
        }
        sendPageCursor.SetActive(newDisp);
    }

    public void SetSendingCursorForceDisp(bool disp) {
        // Takes effect at the next SetSendingCursorDisp call.
        _isSendingCursorForceDispFlag = disp;
    }

    public bool IsSendingCursorDisp() {
        return sendPageCursor.IsActive();
    }




    public void SetNameTabText(string name) {
        nameTab.SetName(name);
    }

    public void PlaySendPageSe() {
        snd_mngr.sndSePlay(dq_sound.GetSystemSndID(), 0, 0);
    }

    public void SetOpenSelectorSe(int seId) {
        // A negative id silences the open sound, since ChoiceSEPlay returns early.
        _openSelectorSeId = seId;
    }

    public void SetDefaultOpenSelectorSe() {
        _openSelectorSeId = DEFAULT_OPEN_SELECTOR_SE_ID;
    }
    
    void ChoiceSEPlay( int se_no ) {
        if (se_no < 0) {
            return;
        }
        dq_sound.SystemSePlay(se_no);
    }

    public void ShakeWindow() {
        // A second call while shaking does nothing, which also keeps the assert below from finding
        // the TweenScale this method added.
        if (_playShake) {
            return;
        }

        PrefabTag prefabTag = windowPrefabTag;
        PrefabChildTag prefabChildTag = prefabTag.prefabChildList[(int)ListIndex.PrefabChildTag_Tab];
        // Replaces the Awake default with the frame object from the prefab.
        shakeFrameGameObject = prefabTag.otherGameObjectList[(int)ListIndex.FrameGameObject];

        Debug.Assert(shakeFrameGameObject.GetComponent<TweenScale>() == null);
        shakeFrameTweenScale = shakeFrameGameObject.AddComponent<TweenScale>();
        // The frame pulses between 1.08 times its size, 648 by 172.8, and 600 by 160, over 0.15
        // seconds in PingPong2 style.
        Vector3 baseScale = new Vector3(WIDTH, HEIGHT, 1.0f);
        shakeFrameTweenScale.to = baseScale;
        Vector3 scale = baseScale;
        scale.x = baseScale.x * SHAKE_SCALE;
        scale.y = baseScale.y * SHAKE_SCALE;
        shakeFrameTweenScale.from = scale;
        shakeFrameTweenScale.style = UITweener.Style.PingPong2;
        shakeFrameTweenScale.duration = SHAKE_SPEED;


        nameTab.ShakeNameTab(prefabChildTag);
        shakeFrameTweenScale.Play(true);


        _playShake = true;
    }

    public void ResetShakeWindow() {
        if (!_playShake) {
            return;
        }

        nameTab.ResetShakeNameTab();


        if (shakeFrameTweenScale != null) {
            // Sampled at factor 1 before the component is destroyed, so the frame is left at that
            // sampled scale rather than mid-shake.
            shakeFrameTweenScale.Sample(1.0f, false);
            Destroy(shakeFrameTweenScale);
            shakeFrameTweenScale = null;
        }

        _playShake = false;
    }
}
