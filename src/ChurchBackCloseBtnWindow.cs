using nsChurch;

/// <summary>
//  BackボタンとCloseボタンの両方があるウィンドウであるクラス
/// </summary>
public class ChurchBackCloseBtnWindow : ChurchCmnBtnWindow
{
    public ChurchBackCloseBtnWindow()
    {
    }

    /// <summary>
    /// バックボタンを押したことをセットする。
    /// </summary>
    public void PressBackBtn()
    {
        dataBtn = PressCmnBtn.Back;
    }
    

    /// <summary>
    /// 閉じるボタンを押したことをセットする。
    /// </summary>
    public void PressCloseBtn()
    {
        dataBtn = PressCmnBtn.Close;
    }
}
