using nsChurch;

/// <summary>
/// 閉じるボタンウィンドウクラス
/// </summary>
public class ChurchCloseBtnWindow : ChurchCmnBtnWindow
{
    public ChurchCloseBtnWindow()
    {
    }


    /// <summary>
    /// 閉じるボタンを押したことをセットする。
    /// </summary>
    public void PressCloseBtn()
    {
        dataBtn = PressCmnBtn.Close;
    }
}
