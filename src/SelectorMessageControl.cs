/*
 * Temporarily takes over a message owner to show a two-choice selector in the shared message
 * window, then hands the owner back to the control that was active before. Construction switches
 * the window to the select style, and setting Owner also registers that owner as the shared
 * controller's Selector. Close turns the pad's center control back on if it was blocked during
 * talk, restores the previous control on the owner and clears Owner. Queries such as IsOpened,
 * IsDispFrame, GetTextWidth and IsCenteringLabel are forwarded to the shared controller, while
 * paging and text members return fixed values.
 */
using UnityEngine;
using System;

/// <summary>
/// セレクタ専用のメッセージコントロール
/// </summary>
public class SelectorMessageControl : IMessageControl
{
    //===========================================================
    // 列挙型
    //===========================================================

    /// <summary>
    /// セレクタの種別
    /// </summary>
    public enum SelectorType
    {
        /// <summary>
        /// 2択
        /// </summary>
        Button2,

        /// <summary>
        /// 無効値
        /// </summary>
        Invalid,
    }

    //===========================================================
    // プロパティ群
    //===========================================================
    /// <summary>
    /// セレクタ種別
    /// </summary>
    public SelectorType Type
    {
        get
        {
            return _type;
        }
        private set
        {
            // The style is applied only when the type changes. Since the field starts at Invalid,
            // the first assignment of Button2 always sets MessageWithSelect2.
            if( _type != value )
            {
                switch( value )
                {
                case SelectorType.Button2:
                    GetMessageWindow().WindowStyle = MessageWindow.Style.MessageWithSelect2;
                    break;
                // Any other value, including Invalid, trips the assert and is then stored below
                // without changing the window style.
                default:
                    Debug.Assert( false );	// バグ
                    break;
                }
                _type = value;
            }
        }
    }

    //--------------------------------------------------------------------
    /// <summary>
    /// セレクタで使用するメッセージウィンドウを取得する.
    /// </summary>
    private MessageWindow GetMessageWindow()
    {
        // Both asserts expect the manager to already hold a controller and a window. This is
        // reached from the constructor through Type, so the message window must exist before a
        // selector is built.
        MessageWindowControl mwc = MessageWindowManager.Instance.Controller;
        Debug.Assert( mwc != null );
        MessageWindow mw = mwc.WindowControl;
        Debug.Assert( mw != null );
        return mw;
    }

    //===========================================================
    // メンバ変数
    //===========================================================
    private CMessage _owner;				// オーナー
    /// <summary>
    /// Kept so Close can give the owner back the control it had before the selector took over.
    /// </summary>
    private IMessageControl _beforeCtrl;	// メッセージコントロールを呼んだ1つ前のメッセージコントロール

    /// <summary>
    /// Starts at Invalid so the constructor's first Type assignment counts as a change and applies
    /// the window style.
    /// </summary>
    private SelectorType _type = SelectorType.Invalid;

    //===========================================================
    // 関数群
    //===========================================================

    //--------------------------------------------------------------------
    /// <summary>
    /// コンストラクタ.
    /// </summary>
    /// <param name="beforeCtrl">呼び出し元のメッセージコントロール</param>
    public SelectorMessageControl( SelectorType type, IMessageControl beforeCtrl )
    {
        // Without a previous control, Close would have nothing to restore on the owner.
        Debug.Assert( beforeCtrl != null );

        // Type is assigned first, and its setter changes the message window's style immediately.
        Type = type;
        _beforeCtrl = beforeCtrl;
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
    public CMessage Owner 
    {
        get
        {
            return _owner;
        }
        set
        {
            // Same-value sets are skipped. Assigning null in Close also clears the controller's
            // Selector, so the two stay in step.
            if( _owner != value )
            {
                _owner = value;
                MessageWindowManager.Instance.Controller.Selector = _owner;
            }
        }
    }

    //--------------------------------------------------------------------
    /// <summary>
    /// このメッセージコントロールでメッセージウィンドウが開いているかを返す.
    /// </summary>
    public bool IsOpened()
    {
        // Reports the shared controller's state, so it reflects the main message window rather
        // than anything this object holds.
        return MessageWindowManager.Instance.Controller.IsOpened();
    }

    //--------------------------------------------------------------------
    /// <summary>
    /// このメッセージコントロールで開く, 全てのメッセージウィンドウを閉じる.
    /// </summary>
    public void Close()
    {
        // 移動ボタン有効化
        var pad = FieldGUIManager.GUIPad;
        // The center input is turned back on only when a pad exists and is in its talk-cancel
        // block. Otherwise this step is skipped.
        if( pad != null && pad.isTalkCancelBlock )
        {
            pad.SetCenterEnableAtTalkCancelBlock( true, true );
        }

        if( Owner != null )
        {
            // The previous control is restored before Owner is nulled, because the owner reference
            // is needed for the call. With Owner already null, a second Close only repeats the pad
            // step.
            Owner.SetControl( _beforeCtrl );
            Owner = null;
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
    /// メッセージウィンドウの相対座標を設定する
    /// >呼び出し禁止
    /// </summary>
    public void SetPos( Vector3 pos )
    {
    }

    //--------------------------------------------------------------------
    /// <summary>
    /// メッセージウィンドウの縦横拡大比率を設定する.
    /// >未使用
    /// </summary>
    public void SetScale(Vector3 scale)
    {
    }

    //--------------------------------------------------------------------
    /// <summary>
    /// メッセージウィンドウのサイズを取得する.
    /// >呼び出し禁止
    /// </summary>
    public Vector3 GetSize()
    {
        return Vector3.zero;
    }

    //--------------------------------------------------------------------
    /// <summary>
    /// ラベルの相対座標を設定する.
    /// >未使用
    /// </summary>
    public void SetLabelPosOfs(Vector2 ofs)
    {
    }

    //--------------------------------------------------------------------
    /// <summary>
    /// メッセージウィンドウの背景を表示するかどうかを設定する.
    /// >未使用
    /// </summary>
    public void SetDispFrame( bool disp ) 
    {
    }

    //--------------------------------------------------------------------
    /// <summary>
    /// メッセージウィンドウの背景を表示しているかどうかを取得する.
    /// </summary>
    public bool IsDispFrame()
    {
        return MessageWindowManager.Instance.Controller.IsDispFrame();
    }

    //--------------------------------------------------------------------
    /// <summary>
    /// 指定文字列を表示した時の, 文字列の見た目上の横幅を取得する.
    /// </summary>
    /// <param name="text">文字列</param>
    public float GetTextWidth(string text)
    {
        return MessageWindowManager.Instance.Controller.GetTextWidth(text);
    }

    //--------------------------------------------------------------------
    /// <summary>
    /// 指定文字列をメッセージウィンドウに追加する.
    /// >呼び出し禁止
    ///  > 戻り値は dairaijin の厳密な文字数チェック用のもの. このメソッドは常に false を返す.
    /// </summary>
    public bool AddPage(string msg)
    {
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
    /// >常に0を返す
    /// </summary>
    public int GetPageNum()
    {
        return 0;
    }

    //--------------------------------------------------------------------
    /// <summary>
    /// 指定されたメッセージ内容が全て表示されたかを返す.
    /// >常にtrueを返す
    /// </summary>
    public bool IsDrawFinished()
    {
        // Returns true at once, since AddPage stores no text for the selector to draw.
        return true;
    }

    //--------------------------------------------------------------------
    /// <summary>
    /// 現在のテキストを返す.
    /// </summary>
    public string GetText()
    {
        return String.Empty;
    }

    /// <summary>
    /// [var]といった置き換えタグの使用設定を返す.
    /// </summary>
    public bool UseReplaceTag()
    {
        // Unlike the two other message controls, tag replacement is reported as off here.
        return false;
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
    public void SetCenteringLabel( bool sw2 ) {
        /* no-op */
    }

    /// <summary>
    /// 中央寄せモードの有効状態が取得できる
    /// </summary>
    public bool IsCenteringLabel() {
        // Forwarded to the controller, while SetCenteringLabel ignores its argument, so the value
        // is whatever the main controller holds.
        return MessageWindowManager.Instance.Controller.IsCenteringLabel();
    }
}
