/*
 * Runs a staff roll screen as a state machine timed against a movie. Static methods set shared
 * flags that UpdateStatus reads each update. Init waits for data and window loading, Begin fills
 * the window, and WaitPlayStart waits for StartStaffRoll and then rescales tween durations so the
 * roll fits the movie length. The fade sequence runs per fade entry, measured in movie time,
 * followed by scrolling until the page index passes a computed end page. A quit flag ends the
 * screen from any status by popping the input interface and destroying the object.
 */
using UnityEngine;

public class StaffRollUI : StateFlowBaseTemplate<StaffRollUI, StaffRollStatus>, IControlPhysicalButton, IPhysicalBackButton
{
    public StaffRollWindow _staffRollWindow;
    /// <summary>
    /// These flags are static, so StartStaffRoll, QuitStaffRoll and ToFirstStaffRoll can be called
    /// without holding the instance.
    /// </summary>
    private static bool _isPlayStart = false;
    private static bool _isQuit = false;
    private static bool _isFirst = false;
    private StaffRollData _staffRollData;
    private double _waitTimeCount;
    private double _playTimeCount;
    private int _fadeIndex;
    private static CMovie _movie;

    /// <summary>
    /// Movie length in frames, converted to seconds with App.FixedFrameRate in CalcPlaySpeed.
    /// </summary>
    private static int _movieLength = 4500; //暫定
    private enum FadeStatus
    {
        FadeStart,
        FadeIn,
        Wait,
        FadeOut,
        FadeEnd,
    }

    #region Static Method
    public static void StartStaffRoll(int frame_length, CMovie cMovie)
    {
        _isPlayStart = true;
        _isQuit = false;
        _isFirst = false;
        // Passing -1 keeps the previously stored length.
        if (frame_length != -1) _movieLength = frame_length;
        _movie = cMovie;
    }

    public static void ToFirstStaffRoll()
    {
        _isQuit = false;
        _isFirst = true;
    }

    public static void QuitStaffRoll()
    {
        _isPlayStart = false;
        _isQuit = true;
        _isFirst = false;
    }

    /// <summary>
    /// 一時停止する.
    /// </summary>
    public static void PauseStaffRoll()
    {
    }

    /// <summary>
    /// 再開する.
    /// </summary>
    public static void RestartStaffRoll()
    {
    }

    public static void SetVisible(bool visible)
    {
    }

    public void OnClickPhysicalBackButton ()
    {
    }

    public bool CanOpenQuitDialog()//trueが返却されると、このオブジェクトのOnClickPhysicalBackButtonが呼ばれる
    {
        return true;
    }
    #endregion

    #region Implement Method
    private void Awake()
    {
        // The interface pushed here is popped in End.
        InitInstance(this);
        UICamera.PushInterface(this);
        _isQuit = false;
        _staffRollData = new StaffRollData();
        _staffRollData.Create();
    }

    private void Start()
    {
        Begin();
    }

    public override void Begin()
    {
        base.Begin();

        _staffRollWindow.Load();
        // Start calls Begin, so the first update runs the Init status.
        oldStatus = StaffRollStatus.Idling;
        currentStatus = StaffRollStatus.Init;
        updateStatus = true;
    }

    protected override void UpdateStatus()
    {
        // Restarting is checked before quitting; it stops scrolling and goes back to Begin once
        // the window exists.
        if (_isFirst && _staffRollWindow.IsCreateWindow)
        {
            _staffRollWindow.StopScroll();
            SetNextStatus(StaffRollStatus.Begin);
            _isFirst = false;
        }

        // Quitting wins over every status.
        if (_isQuit) { End(); return; }

        switch (currentStatus)
        {
            case StaffRollStatus.Idling:
                break;
            case StaffRollStatus.Init:
                // Returning early skips ChangeNextStatus and the time increment at the end.
                if (!_staffRollData.IsCreate) return;
                if (!_staffRollWindow.IsLoaded) return;
                _staffRollWindow.CreateStart();
                SetNextStatus(StaffRollStatus.Begin);
                break;
            case StaffRollStatus.Begin:
                if (!_staffRollWindow.IsCreateWindow) return;
                _staffRollWindow.SetStaffRollData(_staffRollData);
                _staffRollWindow.BeginSetting();
                UIDebug.Log("StaffRollUI Next: WaitPlayStart");
                SetNextStatus(StaffRollStatus.WaitPlayStart);
                break;
            case StaffRollStatus.WaitPlayStart:
                if (!_isPlayStart) return;
                AdjustPlaySpeed();
                // Stores the page index that PlayScroll must pass before finishing.
                _scrollEndPage = _staffRollWindow.CalcAddToScreenScrollPosition(_staffRollData);
                _playTimeCount = _movie.GetNowTime();
                UIDebug.Log("StaffRollUI Next: PlayStart");
                UIDebug.Log("StaffRollUI StartTime: " + Time.time.ToString());
                SetNextStatus(StaffRollStatus.PlayStart);
                break;
            case StaffRollStatus.PlayStart:
                _isFirst = false;
                SetNextStatus(StaffRollStatus.StartFade);
                break;
            case StaffRollStatus.StartFade:
                _fadeIndex = 0;
                ResetWaitTimeCount(0);
                SetNextStatus(StaffRollStatus.PlayFade);
                break;
            case StaffRollStatus.PlayFade:
                if (PlayFade()) SetNextStatus(StaffRollStatus.StartScroll);
                break;
            case StaffRollStatus.StartScroll:
                _staffRollWindow.StartScroll(false);
                UIDebug.Log("StaffRollUI ScrollStartTime: " + Time.time.ToString());
                SetNextStatus(StaffRollStatus.PlayScroll);
                break;
            case StaffRollStatus.PlayScroll:
                if (PlayScroll()) 
                {
                    UIDebug.Log("StaffRollUI EndTime: " + Time.time.ToString() + " + Duration: " + _staffRollWindow.GetScreenDuration());
                    SetNextStatus(StaffRollStatus.End);
                }
                break;
            case StaffRollStatus.End:
                break;
            default:
                break;
        }
        // Any status set above is applied here, after the switch.
        ChangeNextStatus();

        _playTimeCount += Time.deltaTime;
    }

    private FadeStatus fadeStatus = FadeStatus.FadeStart;
    private UIWidget[] widgets;
    private int _scrollEndPage = 0;
    /// <summary>
    /// For each fade entry this cycles FadeStart, FadeIn, Wait, FadeOut, FadeEnd, with each wait
    /// measured against movie time through ResetWaitTimeCount. For example, FadingTime 1,
    /// FadeWaitTime 3 and an entry waitTime of 2 take about 7 s. It returns true once every entry
    /// is done, immediately when FadeDataNum is 0.
    /// </summary>
    private bool PlayFade()
    {
        //フェード終了
        if (_fadeIndex >= _staffRollData.FadeDataNum)
        {
            widgets = null;
            return true;
        }

        switch (fadeStatus)
        {
            case FadeStatus.FadeStart:
                _staffRollWindow.ApplyTitle(_staffRollData.GetFadeData(_fadeIndex).title);
                _staffRollWindow.ApplyJob(_staffRollData.GetFadeData(_fadeIndex).job);
                _staffRollWindow.ApplyStaff(_staffRollData.GetFadeData(_fadeIndex).staff);
                widgets = _staffRollWindow.StartFade();
                // Fades the entry's widgets from dark to bright; the Wait step later reverses the
                // colors.
                FadeTweenColor.FadeSpecifiedColor(widgets, _staffRollWindow.GetFadeColorDark(), _staffRollWindow.GetFadeColorBright(), _staffRollData.FadingTime);
                ResetWaitTimeCount(_staffRollData.FadingTime);
                fadeStatus = FadeStatus.FadeIn;
                break;
            case FadeStatus.FadeIn:
                if (_movie.GetNowTime() >= _waitTimeCount)
                {
                    ResetWaitTimeCount(_staffRollData.FadeWaitTime);
                    fadeStatus = FadeStatus.Wait;
                }
                break;
            case FadeStatus.Wait:
                if (_movie.GetNowTime() >= _waitTimeCount)
                {
                    FadeTweenColor.FadeSpecifiedColor(widgets, _staffRollWindow.GetFadeColorBright(), _staffRollWindow.GetFadeColorDark(), _staffRollData.FadingTime);
                    ResetWaitTimeCount(_staffRollData.FadingTime);
                    fadeStatus = FadeStatus.FadeOut;
                }
                break;
            case FadeStatus.FadeOut:
                if (_movie.GetNowTime() >= _waitTimeCount)
                {
                    ResetWaitTimeCount(_staffRollData.GetFadeData(_fadeIndex).waitTime);
                    fadeStatus = FadeStatus.FadeEnd;
                }
                break;
            case FadeStatus.FadeEnd:
                if (_movie.GetNowTime() >= _waitTimeCount)
                {
                    _staffRollWindow.EndFade();
                    _fadeIndex++;
                    fadeStatus = FadeStatus.FadeStart;
                }
                break;
        }

        FadeTweenColor.CheckNonUsedObject();
        return false;
    }

    private bool PlayScroll()
    {
        // Finishes once the window's page index passes _scrollEndPage; otherwise it feeds the
        // movie time elapsed since the last call into the tween factor.
        if (_staffRollWindow.ScrollPageIndex > _scrollEndPage) return true;

        float tmpTime = (float)(_movie.GetNowTime() - _playTimeCount);
        _staffRollWindow.AdjustTweenFactor(tmpTime);
        _playTimeCount += tmpTime;
        return false;
    }

    public override void End()
    {
        UICamera.PopInterface(this);
        _movie = null;
        UIDebug.Log("StaffRollUI Destroy");
        NGUITools.Destroy(gameObject);
    }

    protected override void OnDestroyInner()
    {
        if (UIDebug.IsMeasuresMemoryLeak)
        {
            _movie = null;
            _staffRollData = null;
            _staffRollWindow = null;
            base.OnDestroyInner();
        }
    }

    private void ResetWaitTimeCount(float waitTime)
    {
        // Sets the deadline to the current movie time plus waitTime and also resets the play time
        // reference.
        _waitTimeCount = _movie.GetNowTime();
        _playTimeCount = _movie.GetNowTime();
        UIDebug.Log("WaitStartTime : " + Time.time);
        _waitTimeCount += waitTime;
    }

    /// <summary>
    /// アニメーション関連の速度調整を行う.
    /// </summary>
    private void AdjustPlaySpeed()
    {
        UIDebug.Log("GetScrollUpdateCount Before : " + _staffRollWindow.GetScrollUpdateCount().ToString());
        _staffRollWindow.SetTweenDuration(CalcPlaySpeed());
        UIDebug.Log("GetScrollUpdateCount After : " + _staffRollWindow.GetScrollUpdateCount().ToString());
    }

    /// <summary>
    /// 倍率を計算する.
    /// </summary>
    private float CalcPlaySpeed()
    {
        // Speed = (movie seconds minus fixed time) / changeable time. For example, 4500 frames at
        // 30 gives 150 s; with 50 s fixed and 80 s changeable the result is 1.25.
        float movieTime = _movieLength / App.FixedFrameRate;
        UIDebug.Log("Movie Time : " + movieTime.ToString());
        movieTime -= CalcPlayTimeFixed();

        return movieTime / CalcPlayTimeChangeable();
    }

    /// <summary>
    /// スクロール関連、フェード関連を抜いた時間を計算する.
    /// </summary>
    private float CalcPlayTimeFixed()
    {
        float fixedTime = 0;
        //フェード自体時間、フェード間の黒待機時間を計算する
        for (int i = 0; i < _staffRollData.FadeDataNum; ++i)
        {
            // Each fade entry counts both fades, the bright wait, its own dark wait, and four
            // frames at the fixed rate, for example 4/30 s at 30.
            fixedTime += _staffRollData.FadingTime * 2;
            fixedTime += _staffRollData.FadeWaitTime;
            fixedTime += _staffRollData.GetFadeData(i).waitTime;
            fixedTime += 1.0f / App.FixedFrameRate * 4;
        }

        //スクロール前待機時間を計算する
        for (int i = 0; i < _staffRollData.ScrollDataNum; ++i)
        {
            // Waits before each scroll entry are also fixed and are not rescaled.
            fixedTime += (float)(_staffRollData.GetScrollData(i).waitTime);
        }

        UIDebug.Log("CalcPlayTimeFixed : [" + fixedTime.ToString() + "]");

        return fixedTime;
    }

    /// <summary>
    /// スクロール関連、フェード関連を合わせて計算し直す
    /// </summary>
    private float CalcPlayTimeChangeable()
    {
        float playtime = 0;
        float playframe = 0;
        //スクロールする回数を(仮で)計算する
        for (int i = 0; i < _staffRollData.ScrollDataNum;)
        {
            if (playtime >= playframe)
            {
                playframe += (float)_staffRollWindow.GetScrollUpdateCount();
                ++i;
            }
            playtime += 1.0f / App.FixedFrameRate;
        }

        //一番下までの時間を加算する
        playtime += _staffRollWindow.GetScreenDuration();

        UIDebug.Log("CalcPlayTimeChangeable : [" + playtime.ToString() + "]");

        return playtime;
    }
    #endregion
}
