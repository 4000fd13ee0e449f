using UnityEngine;

public class TempMessageControl : IMessageControl
{
    /// <summary>
    /// テキスト設定
    /// </summary>
    public string[] Text { get; set; }
    /// <summary>
    /// 現在のページ番号
    /// </summary>
    public int NowPage { get; set; }
    /// <summary>
    /// 文字表示数
    /// </summary>
    public int DrawCount { get; set; }
    /// <summary>
    /// オーナー
    /// </summary>
    public CMessage Owner { get; set; }

    /// <summary>
    /// 開いているか
    /// </summary>
    /// <returns></returns>
    public bool IsOpened() { return false; }

    /// <summary>
    /// 閉じる
    /// </summary>
    public void Close() { }

    /// <summary>
    /// リセット
    /// </summary>
    public void Reset() { }

    /// <summary>
    /// 表示タイプ設定
    /// </summary>
    /// <param name="type">描画タイプ</param>
    public void SetDrawType(MessageControlDefs.DrawType type) { }

    /// <summary>
    /// 表示座標設定
    /// </summary>
    /// <param name="pos">座標</param>
    public void SetPos(Vector3 pos) { }

    public void SetScale(Vector3 scale) { }

    /// <summary>
    /// サイズ取得
    /// </summary>
    /// <returns>サイズ</returns>
    public Vector3 GetSize()
    {
        return Vector3.zero;
    }

    public void SetLabelPosOfs(Vector2 ofs) { }

    public void SetDispFrame(bool disp) { }

    public bool IsDispFrame()
    {
        return false;
    }

    public float GetTextWidth(string text)
    {
        return 0.0f;
    }
    /// <summary>
    /// ページ追加
    /// </summary>
    /// <param name="msg">入れる文字</param>
    /// <returns>追加された場合はtrue</returns>
    public bool AddPage(string msg)
    {
        return false;
    }

    /// <summary>
    /// 次のページに進む
    /// 現在の処理を進める
    /// </summary>
    public void GoNextPage() { }

    /// <summary>
    /// ページの合計を取得する
    /// </summary>
    /// <returns></returns>
    public int GetPageNum()
    {
        return 0;
    }

    /// <summary>
    /// 描画終了したか
    /// </summary>
    public bool IsDrawFinished()
    {
        return true;
    }

    /// <summary>
    /// テキストを取得
    /// </summary>
    /// <returns></returns>
    public string GetText()
    {
        return string.Empty;
    }

    public bool UseReplaceTag()
    {
        return true;
    }

    public bool UseBranchTag()
    {
        return true;
    }
    public bool HasNameTab()
    {
        return false;
    }
    public void SetCenteringLabel(bool sw2)
    {
    }
    public bool IsCenteringLabel()
    {
        return false;
    }
}
