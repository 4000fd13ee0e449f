/*
 * Presents the money window as a message control. It is a scene component that exposes itself
 * through a static Instance, loads its iMoneyWindow in a Start coroutine and then drives it every
 * frame. Open activates the window object and opens it. While the window is open and not in
 * automatic mode, Update keeps pushing the current amount to the display. ReserveClose defers
 * closing until the window reports that its automatic count has finished and a short real-time
 * delay has passed. Once the window is neither open nor moving, its object is deactivated. Text
 * and paging members return fixed values.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MoneyMessageControl : MonoBehaviour, IMessageControl
{
    /// <summary>
    /// Every method except Close uses this without a null check, so it must be assigned before the
    /// component's Start and Update run.
    /// </summary>
    public  iMoneyWindow _targetWindow;
    private static MoneyMessageControl  _instance;
    /// <summary>
    /// Set by ReserveClose and cleared only when UpdateRequestClose actually performs the close.
    /// </summary>
    private bool _reserveClose = false;
    /// <summary>
    /// Real time at which the finished auto count was first seen. Zero means not yet seen, so the
    /// delay clock starts on the first frame the count reports done.
    /// </summary>
    private float _autoCountFinishTime = 0;
    /// <summary>
    /// Seconds of unscaled time to wait after the auto count finishes before closing.
    /// </summary>
    private float _reserveCloseDelay = 0.5f;
    
    //===========================================================
    // プロパティ群
    //===========================================================
    public static MoneyMessageControl Instance
    {
        get { return _instance; }
        private set { _instance = value; }
    }


    //===========================================================
    // 関数群
    //===========================================================
    //--------------------------------------------------------------------
    /// <summary>
    /// MonoBehaviour Callback.
    /// </summary>
    void Awake()
    {
        // The last component to wake becomes Instance. OnDestroy clears it, so Instance is null
        // once this object is gone.
        Instance = this;
    }

    //--------------------------------------------------------------------
    /// <summary>
    /// MonoBehaviour Callback.
    /// </summary>
    System.Collections.IEnumerator Start()
    {
        _targetWindow.Load();
        // Yields one frame at a time until the window reports loaded, so CreateStart runs only
        // after loading, possibly several frames after Start began.
        while(_targetWindow.IsLoaded == false)
        {
            yield return 0;
        }
        _targetWindow.CreateStart();
         
    }
    //--------------------------------------------------------------------
    /// <summary>
    /// MonoBehaviour Callback.
    /// </summary>
    void Update()
    {
        UpdateDispNum();
        UpdateRequestClose();
		// Runs after the close check every frame and turns the window object off whenever it is
		// neither open nor animating. This is why Open has to reactivate the object first.
		if( !_targetWindow.IsOpen && !_targetWindow.IsMove ){
			_targetWindow.windowInstance.SetActive(false);
		}
    }

    //--------------------------------------------------------------------
    /// <summary>
    /// MonoBehaviour Callback.
    /// </summary>
    void OnDestroy()
    {
        //行列が保持してくれるかもしれないので、つけておく
        Instance = null;
    }

    public bool IsUsable()
    {
        // Reports whether the window has been created.
        return _targetWindow.IsCreateWindow;
    }

    public void SetAutoAnimation(bool enable)
    {
        _targetWindow.SetAutoFlg(enable);

    }

    //--------------------------------------------------------------------
    /// <summary>
    /// メッセージウィンドウを開く.
    /// </summary>
    public void Open()
    {
        // Reactivated first because Update deactivates the object whenever the window is closed
        // and still.
        _targetWindow.windowInstance.SetActive(true);
        _targetWindow.Open(0);
        // Only when automatic mode is off is the amount set directly, both here on open and each
        // frame in UpdateDispNum.
        if (!_targetWindow.IsAuto)
        {
            this._targetWindow.SetDispMoney();
        }
    }

    public void ReserveClose()
    {
         // Only sets a flag. The close happens in a later Update once the auto count is done, and
         // calling this again before then changes nothing.
         _reserveClose = true;
    }

    private void UpdateDispNum()
    {
        if (!IsOpened())
        {
            return;
        }

        if (!_targetWindow.IsAuto)
        {
            this._targetWindow.SetDispMoney();
        }
    }

    private void UpdateRequestClose()
    {
        if (!_reserveClose)
        {
            return;
        }

        //カウント終了してたら、少し待ってClose
        if (_targetWindow.IsFinishedAutoCount() == true)
        {
            // Example: the count is first seen finished at t=10.0, so 10.0 is stored. A frame at
            // 10.3 does nothing, and the first frame at or after 10.5 closes the window.
            if (_autoCountFinishTime == 0)
            {
                _autoCountFinishTime = Time.realtimeSinceStartup;
            }
            else if(_autoCountFinishTime + _reserveCloseDelay <= Time.realtimeSinceStartup)
            {
                // The flag and timestamp are reset after closing so the next ReserveClose waits
                // afresh.
                this.Close();
                _reserveClose = false;
                _autoCountFinishTime = 0;
            }
        }
    }

    //--------------------------------------------------------------------
    /// <summary>
    /// メッセージウィンドウの現在のページを返す.
    /// 有効な値は1からカウントされ, 0は無効値であることを示す.
    /// </summary>
    public int NowPage { get; set; }

    //--------------------------------------------------------------------
    /// <summary>
    /// メッセージウィンドウに表示した文字数を返す.
    /// </summary>
    public int DrawCount { get; set; }

    //--------------------------------------------------------------------
    /// <summary>
    /// このメッセージコントロールを使用しているメッセージオーナを返す.
    /// </summary>
    public CMessage Owner { get; set; }

    //--------------------------------------------------------------------
    /// <summary>
    /// このメッセージコントロールでメッセージウィンドウが開いているかを返す.
    /// </summary>
    public bool IsOpened()
    {
        // IsDrawFinished and UpdateDispNum both follow this window state.
        return _targetWindow.IsOpen;
    }

    //--------------------------------------------------------------------
    /// <summary>
    /// このメッセージコントロールで開く, 全てのメッセージウィンドウを閉じる.
    /// </summary>
    public void Close()
    {
        // Only the window is closed. Owner is not cleared here, unlike in the other message
        // controls.
        if(_targetWindow != null)
        {
            _targetWindow.Close(0);
        }
    }

    //--------------------------------------------------------------------
    /// <summary>
    /// メッセージウィンドウ内の表示文字列をクリアする.
    /// </summary>
    public void Reset()
    {
    }

    //--------------------------------------------------------------------
    /// <summary>
    /// メッセージウィンドウ内に表示する方法を設定する.
    /// </summary>
    public void SetDrawType(MessageControlDefs.DrawType type)
    {
    }

    //--------------------------------------------------------------------
    /// <summary>
    /// メッセージウィンドウの相対座標を設定する.
    /// </summary>
    public void SetPos(Vector3 pos)
    {
    }

    //--------------------------------------------------------------------
    /// <summary>
    /// メッセージウィンドウの縦横拡大比率を設定する.
    /// </summary>
    public void SetScale(Vector3 scale)
    {
    }

    //--------------------------------------------------------------------
    /// <summary>
    /// メッセージウィンドウのサイズを取得する.
    /// </summary>
    public Vector3 GetSize()
    {
        return Vector3.zero;
    }

    //--------------------------------------------------------------------
    /// <summary>
    /// ラベルの相対座標を設定する.
    /// </summary>
    public void SetLabelPosOfs(Vector2 ofs)
    {
    }

    //--------------------------------------------------------------------
    /// <summary>
    /// メッセージウィンドウの背景を表示するかどうかを設定する.
    /// </summary>
    public void SetDispFrame(bool disp)
    {
    }

    //--------------------------------------------------------------------
    /// <summary>
    /// メッセージウィンドウの背景を表示しているかどうかを取得する.
    /// </summary>
    public bool IsDispFrame()
    {
        // Reports the frame as shown, while SetDispFrame ignores its argument.
        return true;
    }

    //--------------------------------------------------------------------
    /// <summary>
    /// 指定文字列を表示した時の, 文字列の見た目上の横幅を取得する.
    /// </summary>
    /// <param name="text">文字列</param>
    public float GetTextWidth( string text ) {
        return 0;
    }

    //--------------------------------------------------------------------
    /// <summary>
    /// 指定文字列をメッセージウィンドウに追加する.
    ///  > 戻り値は dairaijin の厳密な文字数チェック用のもの. このメソッドは常に false を返す.
    /// </summary>
    public bool AddPage( string msg ){
        return false;
    }

	//--------------------------------------------------------------------
	/// <summary>
	/// 改ページする.
	/// >未使用
	/// </summary>
	public void GoNextPage() {
	}

    //--------------------------------------------------------------------
    /// <summary>
    /// 改ページ済みの文字列のページ数を返す.
    /// </summary>
    public int GetPageNum() {
        // Reports a single page while AddPage stores nothing, so callers always see one page.
        return 1;
    }

    //--------------------------------------------------------------------
    /// <summary>
    /// 指定されたメッセージ内容が全て表示されたかを返す.
    /// </summary>
    public bool IsDrawFinished() {
        // Counts as finished exactly while the window is open, so it returns false once the window
        // is closed.
        return IsOpened();
    }

    //--------------------------------------------------------------------
    /// <summary>
    /// 現在のテキストを返す.
    /// </summary>
    public string GetText() {
        return String.Empty;
    }

    /// <summary>
    /// [var]といった置き換えタグの使用設定を返す.
    /// </summary>
    public bool UseReplaceTag()
    {
        return true;
    }

    /// <summary>
    /// 条件付き分岐タグの使用設定を返す.
    /// </summary>
    public bool UseBranchTag()
    {
        return false;
    }

    /// <summary>
    /// 名前欄の有無を返す
    /// </summary>
    public bool HasNameTab()
    {
        return false;
    }

    /// <summary>
    /// 中央寄せモードの有効状態を切り替える
    /// </summary>
    /// <param name="sw2">Is Enabled</param>
    public void SetCenteringLabel(bool sw2) {
    //nop
}

    /// <summary>
    /// 中央寄せモードの有効状態が取得できる
    /// </summary>
    public bool IsCenteringLabel() {
        return false;
    }
}
