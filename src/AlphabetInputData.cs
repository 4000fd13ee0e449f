/// <summary>
/// アルファベット入力データ
/// </summary>
public class AlphabetInputData
{
    /// <summary>
    /// 1行の最大文字数
    /// </summary>
    private int _maxChars;
    /// <summary>
    /// 未入力時テキスト
    /// </summary>
    private string _defaultText = string.Empty;
    /// <summary>
    /// テキスト
    /// </summary>
    private string _text = string.Empty;
    /// <summary>
    /// キャレット
    /// </summary>
    public string caratChar = "|";

    /// <summary>
    /// 未入力時テキスト
    /// </summary>
    public string defaultText
    {
        set { _defaultText = value; }
        get { return _defaultText; }
    }

    /// <summary>
    /// 1行の最大文字数
    /// </summary>
    public int maxChars
    {
        // A negative value is stored as 0, and 0 means no length limit.
        set { _maxChars = (value > 0) ? value : 0; }
        get { return _maxChars; }
    }

    /// <summary>
    /// テキスト
    /// </summary>
    public string text
    {
        set
        {
            // Truncation happens only on assignment: with maxChars 3, "ABCDE" becomes "ABC".
            // Lowering maxChars later leaves the current text alone until the next set. A null
            // value throws only while a limit is set.
            _text = value;
            // 1行最大文字数設定時は1行の最大文字数制限を行う
            if (maxChars > 0 && _text.Length > maxChars)
                _text = _text.Substring(0, maxChars);
        }
        get { return _text; }
    }

    /// <summary>
    /// 決定時デリゲート
    /// </summary>
    public delegate void SubmitDelegate();

    /// <summary>
    /// 決定時
    /// </summary>
    public SubmitDelegate onSubmit { set; get; }

    /// <summary>
    /// 末尾1文字の削除
    /// </summary>
    public void BackSpaceText()
    {
        // Goes through the text setter, so the length limit is applied again.
        if (text.Length > 0)
            text = text.Remove(text.Length - 1);
    }

    /// <summary>
    /// テキストの全削除
    /// </summary>
    public void ClearText()
    {
        // Clears the text through the setter.
        text = string.Empty;
    }

    /// <summary>
    /// 表示テキスト
    /// </summary>
    public string displayText
    {
        // The caret is always appended, even to empty text; defaultText is not used here.
        get { return text + caratChar; }
    }
}
