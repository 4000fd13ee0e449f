/*
 * Turns button presses set from outside into a result that lasts one update. Callers write dataBtn
 * through the subclass Press methods, and UpdateInner turns it into pressBtn once per update, then
 * clears it. GetPressBtn, PressBtn and the IsPress properties only read pressBtn.
 */
using nsChurch;

/// <summary>
/// 協会ウィンドウ共通ボタンクラス
/// </summary>
public class ChurchCmnBtnWindow : ChurchDelayWindow
{
    /// <summary>
    /// 押したボタンの結果
    /// </summary>
    protected PressCmnBtn pressBtn;


    /// <summary>
    /// データ側が持つ今のボタンの状態、外側から操作する
    /// </summary>
    protected PressCmnBtn dataBtn;


    /// <summary>
    /// 直前のフレーム番のボタンの状態
    /// </summary>
    protected PressCmnBtn oldBtn;


    public ChurchCmnBtnWindow()
    {
        pressBtn = PressCmnBtn.None;
        dataBtn = PressCmnBtn.None;
        oldBtn = PressCmnBtn.None;
    }


    protected override void UpdateInner()
    {
        // A button set again right after it counted is dropped. With oldBtn Back and dataBtn Back,
        // Back^Back is zero, so pressBtn becomes None. The set after that counts again, because
        // oldBtn is stored from pressBtn, not from dataBtn.
        pressBtn = (oldBtn ^ dataBtn) & dataBtn;
        oldBtn = pressBtn;
        dataBtn = PressCmnBtn.None;
    }


    /// <summary>
    /// 押したボタンを取得する
    /// </summary>
    /// <returns></returns>
    public PressCmnBtn GetPressBtn()
    {
        return pressBtn;
    }


    /// <summary>
    /// 押したボタンを取得する
    /// </summary>
    /// <returns></returns>
    public PressCmnBtn PressBtn
    {
        get
        {
            return GetPressBtn();
        }
    }


    /// <summary>
    /// バックボタンが押されたか
    /// </summary>
    /// <returns>true：押された、false：押されていない</returns>
    public bool IsPressBackBtn
    {
        get
        {
            return PressBtn == PressCmnBtn.Back;
        }
    }

    /// <summary>
    /// 閉じるボタンが押されたか
    /// </summary>
    /// <returns>true：押された、false：押されていない</returns>
    public bool IsPressCloseBtn
    {
        get
        {
            return PressBtn == PressCmnBtn.Close;
        }
    }
}
