/*
 * Shows an extra message panel under the scene object named AnotherMessage. Open builds the panel
 * from a prefab under that root, enables its UILabel and records the owner. Text and GetText then
 * read and write that label, and Close clears and destroys the panel. The static OpeningInstance
 * marks that a control is open, so Open and Close must alternate, and IsOpened reflects that
 * shared state rather than this object alone. Paging, sizing, positioning and frame methods do
 * nothing and return fixed values, so callers that page or measure text get zero, false or true
 * back.
 */
using UnityEngine;
using System;

public class AnotherMessageControl : IMessageControl
{
    /// <summary>
    /// Set by Open and cleared by Close. It is the only state IsOpened looks at, so it is shared by
    /// every instance of this class.
    /// </summary>
    public static AnotherMessageControl OpeningInstance { get; private set; }

    //===========================================================
    // メンバ変数
    //===========================================================
    private GameObject  _root;              // このメッセージコントロールがアタッチされているルートGameObject. メッセージウィンドウが開いている場合はそのルートが返る.
    /// <summary>
    /// Created in Open when absent and destroyed in Close, so each open normally gets a fresh
    /// panel.
    /// </summary>
    private GameObject  _prefabInstance;    // インスタンス化したプレハブ.
    private UILabel     _label;             // UILabel.

    //===========================================================
    // 関数群
    //===========================================================

    //--------------------------------------------------------------------
    /// <summary>
    /// コンストラクタ.
    /// </summary>
    public AnotherMessageControl()
    {
        // The root is looked up by name once, so it must exist when the control is constructed,
        // because every later Open builds the panel under it.
        _root = GameObject.Find("AnotherMessage");
        Debug.Assert(_root != null);
    }

    // テキスト設定.
    public string Text
    {
        get { return GetText(); }
        // The setter writes the label directly, so it is only usable between Open and Close. The
        // getter goes through GetText, which returns an empty string when no label is held.
        set { _label.text = value; }
    }

    //--------------------------------------------------------------------
    /// <summary>
    /// 指定オーナでメッセージウィンドウを開く.
    /// </summary>
    /// <param name="owner">メッセージオーナ</param>
    public void Open(CMessage owner)
    {
        // すでに開いているウィンドウがあったらアサートで止める.
        Debug.Assert(IsOpened() == false);

        if (_prefabInstance == null)
            _prefabInstance = GUIUtility.CreatePrefabUI(_root, "NGUI/Common/AnotherMessage", LayerMask.LayerToName(_root.layer), false);

        // GetComponent searches only the prefab's own object, not its children, so the UILabel
        // must sit on the prefab's top object.
        _label = _prefabInstance.GetComponent<UILabel>();
        Debug.Assert(_label != null);
        // Re-enabled here because Close disables the label before dropping the reference.
        _label.enabled = true;

        // オーナを記憶しておく.
        Owner = owner;

        // Marks a control as open. A second Open before Close trips the assert at the top of this
        // method.
        OpeningInstance = this;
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
        // Checks the static field, so this returns true while any AnotherMessageControl is open,
        // not only this one.
        return OpeningInstance != null;
    }

    //--------------------------------------------------------------------
    /// <summary>
    /// このメッセージコントロールで開く, 全てのメッセージウィンドウを閉じる.
    /// </summary>
    public void Close()
    {
        // Returning early makes a repeated Close do nothing, since the label and panel were
        // already released.
        if( !IsOpened() || _label == null )
        {
            return;
        }
        
        _label.text = String.Empty;
        _label.enabled = false;
        _label = null;

        // Object.Destroy takes effect at the end of the frame. The field is nulled at once so the
        // next Open builds a new instance.
        if (_prefabInstance != null)
        {
            GameObject.Destroy(_prefabInstance);
            _prefabInstance = null;
        }

        // Owner and OpeningInstance are reset last, so IsOpened stays true until the teardown
        // above has run.
        Owner = null;

        OpeningInstance = null;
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
        // 未使用.
    }

    //--------------------------------------------------------------------
    /// <summary>
    /// メッセージウィンドウの背景を表示するかどうかを設定する.
    /// </summary>
    public void SetDispFrame(bool disp)
    {
        // 未使用.
    }

    //--------------------------------------------------------------------
    /// <summary>
    /// メッセージウィンドウの背景を表示しているかどうかを取得する.
    /// </summary>
    public bool IsDispFrame()
    {
        // 未使用.
        return false;
    }

    //--------------------------------------------------------------------
    /// <summary>
    /// 指定文字列を表示した時の, 文字列の見た目上の横幅を取得する.
    /// </summary>
    /// <param name="text">文字列</param>
    public float GetTextWidth(string text)
    {
        // 未使用.
        return 0f;
    }

    //--------------------------------------------------------------------
    /// <summary>
    /// 指定文字列をメッセージウィンドウに追加する.
    ///  > 戻り値は dairaijin の厳密な文字数チェック用のもの. このメソッドは常に false を返す.
    /// </summary>
    public bool AddPage(string msg)
    {
        // 常に false.
        return false;
    }

    //--------------------------------------------------------------------
    /// <summary>
    /// 改ページする.
    /// >未使用
    /// </summary>
    public void GoNextPage()
    {
    }

    //--------------------------------------------------------------------
    /// <summary>
    /// 改ページ済みの文字列のページ数を返す.
    /// </summary>
    public int GetPageNum()
    {
        // Reports no pages, matching AddPage and GoNextPage, which store nothing.
        return 0;
    }

    //--------------------------------------------------------------------
    /// <summary>
    /// 指定されたメッセージ内容が全て表示されたかを返す.
    /// </summary>
    public bool IsDrawFinished()
    {
        // 未使用.
        return true;
    }

    //--------------------------------------------------------------------
    /// <summary>
    /// 現在のテキストを返す.
    /// </summary>
    public string GetText()
    {
        // Before Open or after Close there is no label, so an empty string is returned instead of
        // reading a null reference.
        if (_label == null)
        {
            return String.Empty;
        }
        return _label.text;
    }

    /// <summary>
    /// [var]といった置き換えタグの使用設定を返す.
    /// </summary>
    public bool UseReplaceTag()
    {
        // Replacement tags are reported as enabled for this control, while UseBranchTag and
        // HasNameTab report false.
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
    public void SetCenteringLabel(bool sw2)
    {
    }

    /// <summary>
    /// 中央寄せモードの有効状態が取得できる
    /// </summary>
    public bool IsCenteringLabel()
    {
        return false;
    }
}
