/*
 * Wraps a message window controller and a CMessage behind static calls. GetCMessage picks the
 * controller's owner while a window is open, and this class's own instance otherwise; tag setters,
 * Close and SetPosition act on whichever it returns. The Open overloads share PreOpen, which
 * resets the table unless AddMessage already did, saves the current message buffer and swaps in
 * talk data, and PostOpen, which applies position, style, auto close and collider. ReloadMsgBuff
 * puts the saved buffer back. Update must run each frame: it expires the frame-count input lock
 * and steps and draws the own CMessage.
 */
using UnityEngine;
using System.Linq;

/// <summary>
/// メッセージウィンドウ表示ユーティリティ
/// </summary>
/// <description>
/// メッセージウィンドウを便利に表示するように
/// 複数の関数や状態を管理しているユーティリティクラス。
/// 旧 CMessage へアクセスもでき、旧システムとの互換性もある。
/// </description>
public static partial class MessageWindowUtility
{
    /// <summary>
    /// Yes and No are only returned for the two-choice style; the three-button values cover every
    /// other style, as mapped in GetInputResult.
    /// </summary>
    public enum InputResult
    {
        None,       //!<無し
        Window,     //!<本体クリック
        Yes,        //!<YESボタン
        No,         //!<Noボタン
        LeftOfSelect3,   //!<左ボタン
        CenterOfSelect3, //!<中央ボタン
        RightOfSelect3, //!<右ボタン
    }
    
    //--- locals ---
	private static CMessage _cmsg;
    /// <summary>
    /// Default changer used by the fade and revert helpers when the caller passes none.
    /// </summary>
    private static ColorChanger _colorChanger;
    /// <summary>
    /// Set when AddMessage resets the table so that the next PreOpen skips its own reset; PostOpen
    /// clears it again.
    /// </summary>
    private static bool _isReset;
    /// <summary>
    /// Counts AddMessage calls since the last reset, one per call whatever the array length.
    /// </summary>
    private static int _addCount;
    /// <summary>
    /// Buffer saved by PreOpen; ReloadMsgBuff restores it once and then drops it.
    /// </summary>
    private static CMsgString[] _storeMsgBuff;

    // 入力禁止時間
    private static int _waitUnlockCount;
    /// <summary>
    /// Frame on which StartLockInput locked input; the lock ends once the frame count reaches this
    /// plus _waitUnlockCount.
    /// </summary>
    private static int _startLockCount;
    private static bool _isLockedInput;

    static MessageWindowUtility()
    {
        // Built from the manager's controller when the class is first used, so
        // MessageWindowManager.Instance must exist by then.
        _cmsg = new CMessage(MessageWindowManager.Instance.Controller);
        _colorChanger = new ColorChanger();
        _isReset = false;
        _addCount = 0;
    }

    //--- properties ---
    private static MessageWindowControl Control
    {
        get
        {
            // Read from the manager on every access, not cached.
            return MessageWindowManager.Instance.Controller;
        }
    }

    //--- interfaces ---
    /// <summary>
    /// 現在有効な CMessage を返す
    /// ※現在非表示の状態であればこのクラスで保持しているものが返される
    /// </summary>
    /// <returns>メッセージオブジェクトインスタンス</returns>
    public static CMessage GetCMessage()
    {
        // An owner only wins while its window is open; otherwise the own instance receives all
        // calls.
        if (Control.Owner != null && Control.IsOpened()) {
            return Control.Owner;
        }
        return _cmsg;
    }

    public static void Update()
    {
        // The lock check runs before the usability test, so a lock can expire even while the
        // window may not be used.
        CheckLockedInput();

        // ここで抑制ステートであれば以降の処理は行わない (Draw のコールも行わない)
        if(! MessageWindowManager.IsMessageWindowUsable())
        {
            return;
        }

        // CMessage は Log も吐くので管理下の場合はそっちは抑制する
        if (GetCMessage() == _cmsg) {
            _cmsg.Step();
            _cmsg.Draw();
        }
    }
    
    /// <summary>
    /// メッセージウィンドウのボタンに文言をセット
    /// </summary>
    /// <param name="window_style">メッセージウィンドウのタイプ</param>
    /// <param name="msg_id">メッセージID 配列</param>
    public static void SetButtonString(MessageWindow.Style window_style, int[] msg_id)
    {
        // Entry i of the id array sets the text of button slot i.
        for(int i = 0; i < msg_id.Length; i++)
        {
			string body = MessageManager.GetCommonMsgBody(msg_id[i], true);
			Control.WindowControl.SetButtonString(window_style, i, body);
        }
    }
    
    /// <summary>
    /// メッセージ表示の間接タグに文字列を設定
    /// </summary>
    /// <param name="no">間接タグの番号</param>
    /// <param name="str">間接タグにセットする文言</param>
    public static void SetTagString(int no, string str)
    {
        GetCMessage().SetStr(no, str);
    }
    
    /// <summary>
    /// メッセージ表示の間接タグに数値を設定
    /// </summary>
    /// <param name="no">間接タグの番号</param>
    /// <param name="val">間接タグにセットする数値</param>
    public static void SetTagValue(int no, int val)
    {
        GetCMessage().SetValue(no, val, 0);
    }
    
    /// <summary>
    /// メッセージ表示の間接タグにアイテム番号を設定
    /// </summary>
    /// <param name="no">間接タグの番号</param>
    /// <param name="itemNo">間接タグにセットするアイテムID</param>
    public static void SetTagItem(int no, int itemNo)
    {
        GetCMessage().SetItemNo(no, itemNo);
    }
    
    /// <summary>
    /// アイテム番号からアイテム名テキストを引くように設定する
    /// </summary>
    /// <param name="no">間接タグの番号</param>
    /// <param name="gameitem_no">アイテムの識別番号</param>
    public static void SetGameItemNo(int no, int gameitem_no)
    {
        // The game item number is converted to a system item number before it is stored in the
        // tag.
        GetCMessage().SetItemNo(no, itemdata.GetItemNameSystemNo(gameitem_no));
    }
    
    /// <summary>
    /// メッセージの追加 (文字列によるもの)
    /// </summary>
    /// <param name="msg">メッセージ</param>
    /// <param name="is_reset">テーブルをリセットする場合はtrueに設定する</param>
    public static void AddMessage(string msg, bool is_reset = false)
    {
        AddMessage(new string[] { msg }, is_reset);
    }

    /// <summary>
    /// メッセージの追加 (文字列によるもの)
    /// </summary>
    /// <param name="msgs">メッセージ</param>
    /// <param name="is_reset">テーブルをリセットする場合はtrueに設定する</param>
    public static void AddMessage(string[] msgs, bool is_reset = false)
    {
        CMessage cmsg = GetCMessage();
        // A reset here also marks _isReset, so the following Open does not wipe what was just
        // added.
        if (is_reset) {
            Control.Reset();
            _isReset = true;
            _addCount = 0;
        }
        cmsg.AddMessage(msgs);
        // The count grows by one per call; for example, Open with three strings gives a count of
        // 2, since PreOpen zeroes it and the first string goes through MakeMesWin.
        _addCount++;
    }
    
    /// <summary>
    /// メッセージの追加 (メッセージIDによるもの)
    /// </summary>
    /// <param name="msg_id">メッセージ</param>
    /// <param name="is_reset">テーブルをリセットする場合はtrueに設定する</param>
    public static void AddMessage(int msg_id, bool is_reset = false)
    {
        AddMessage(new int[] { msg_id }, is_reset);
    }

    /// <summary>
    /// メッセージの追加 (メッセージＩＤによるもの)
    /// </summary>
    /// <param name="msg_id">メッセージ</param>
    /// <param name="is_reset">テーブルをリセットする場合はtrueに設定する</param>
    public static void AddMessage(int[] msg_id, bool is_reset = false)
    {
        // Each id becomes its talk text at the same index.
        string[] texts = new string[msg_id.Length];
        for(int i = 0; i < msg_id.Length; i++)
        {
            texts[i] = TalkMsgManager.GetMsg(msg_id[i]);
        }
        
        // 明示的にメッセージIDを見て婆裟羅の修正をかける
        CheckRyujinouTalk(msg_id, texts);
        
        // The texts go through the string overload, so this call also adds one to the count.
        AddMessage(texts, is_reset);
    }
    
    /// <summary>
    /// 現在のテーブルにおける追加カウントを取得
    /// </summary>
    /// <returns>追加カウント数</returns>
    public static int GetAddCount()
    {
        return _addCount;
    }

    /// <summary>
    /// ウィンドウを開く
    /// </summary>
    /// <param name="style">ウィンドウのタイプ</param>
    /// <param name="position">表示位置</param>
    public static void Open(
        MessageWindow.Style style = MessageWindow.Style.MessageClick, 
        MessageWindow.Position position = MessageWindow.Position.Upper,
        bool is_page_cursor = false,
        bool is_auto_close = true)
    {
        // The cast selects the string overload, which opens a window whose only entry is null.
        Open((string)null, style, position, is_page_cursor, is_auto_close);
    }

    /// <summary>
    /// ウィンドウを開く
    /// </summary>
    /// <param name="msg">メッセージ</param>
    /// <param name="style">ウィンドウのタイプ</param>
    /// <param name="position">表示位置</param>
    public static void Open(
        string msg,
        MessageWindow.Style style = MessageWindow.Style.MessageClick, 
        MessageWindow.Position position = MessageWindow.Position.Upper,
        bool is_page_cursor = false,
        bool is_auto_close = true)
    {
        Open(new string[] { msg }, style, position, is_page_cursor, is_auto_close);
    }
    
    /// <summary>
    /// ウィンドウを開く
    /// </summary>
    /// <param name="msgs">メッセージ</param>
    /// <param name="style">ウィンドウのタイプ</param>
    /// <param name="position">表示位置</param>
    public static void Open(
        string[] msgs,
        MessageWindow.Style style = MessageWindow.Style.MessageClick, 
        MessageWindow.Position position = MessageWindow.Position.Upper,
        bool is_page_cursor = false,
        bool is_auto_close = true)
    {
        CMessage cmsg = GetCMessage();
        PreOpen(cmsg);
        // Needs at least one message: an empty array throws IndexOutOfRangeException here. The
        // first entry starts the window and the rest are appended.
        cmsg.MakeMesWin(msgs[0]);
        for(int i = 1; i < msgs.Length; i++) {
            // Appended without a reset, each one adding to _addCount.
            AddMessage(msgs[i], false);
        }
        PostOpen (style, position, is_page_cursor, is_auto_close);
    }
    
    /// <summary>
    /// ウィンドウを開く
    /// </summary>
    /// <param name="msgNo">メッセージ</param>
    /// <param name="style">ウィンドウのタイプ</param>
    /// <param name="position">表示位置</param>
    public static void Open(
        int msgNo,
        MessageWindow.Style style = MessageWindow.Style.MessageClick, 
        MessageWindow.Position position = MessageWindow.Position.Upper,
        bool is_page_cursor = false,
        bool is_auto_close = true)
    {
        Open(new int[] { msgNo }, style, position, is_page_cursor, is_auto_close);
    }
    
    /// <summary>
    /// ウィンドウを開く
    /// </summary>
    /// <param name="msgNo">メッセージ番号</param>
    /// <param name="style">ウィンドウのタイプ</param>
    /// <param name="position">表示位置</param>
    public static void Open(
        int[] msgNo,
        MessageWindow.Style style = MessageWindow.Style.MessageClick, 
        MessageWindow.Position position = MessageWindow.Position.Upper,
        bool is_page_cursor = false,
        bool is_auto_close = true)
    {
        CMessage cmsg = GetCMessage();
        PreOpen(cmsg);
        // Same split as the string version: the first id starts the window, the rest are appended,
        // and an empty array throws.
        cmsg.MakeMesWin(msgNo[0]);
        for(int i = 1; i < msgNo.Length; i++) {
            AddMessage(msgNo[i], false);
        }
        PostOpen (style, position, is_page_cursor, is_auto_close);
    }
    
    private static void PreOpen(CMessage cmsg)
    {
        // Skipped after AddMessage with is_reset, which has already reset and set the flag.
        if (! _isReset) {
            Control.Reset();
            _addCount = 0;
        }
        // Saved before the talk data replaces it; a second Open without ReloadMsgBuff saves the
        // talk data over the earlier buffer.
        _storeMsgBuff = cmsg.GetBuff();
        cmsg.SetBuff(TalkMsgManager.GetMsgData());
        cmsg.SetWindowMode(10);
    }
    
    private static void PostOpen(
        MessageWindow.Style style = MessageWindow.Style.MessageClick,
        MessageWindow.Position position = MessageWindow.Position.Upper,
        bool is_page_cursor = false,
        bool is_auto_close = true)
    {
        SetPosition(position);
        Control.WindowControl.WindowStyle = style;
        Control.AutoClose = is_auto_close;
        Control.SetPlaySendPageSe(true);

        if(is_page_cursor)
        {
            Control.ForceDispSendPageCursor();
        }

        // The collider is on for every style but Message.
        bool value = (style == MessageWindow.Style.Message ? false : true);
        Control.WindowControl.EnableCollider = value;
        
        // Cleared so the next Open resets the table again unless AddMessage resets first.
        _isReset = false;
    }
    
    /// <summary>
    /// ウィンドウを閉じる
    /// </summary>
    public static void Close(bool playCloseSe = true)
    {
        SetPlayCloseSe(playCloseSe);
        // The close sound setting must be stored before the window is closed.
        GetCMessage().CloseMesWin();
    }

    public static void CloseSECheck()
    {
        // The close sound is turned off while the send-page cursor is shown and turned on
        // otherwise.
        if (Control.WindowControl.IsSendingCursorDisp())
        {
            SetPlayCloseSe(false);
        }
        else
        {
            SetPlayCloseSe(true);
        }
    }
    
    /// <summary>
    /// 選択ボタンの決定音を設定する
    /// </summary>
    /// <param name="seId"></param>
    public static void SetOpenSelectorSe(int seId)
    {
        Control.WindowControl.SetOpenSelectorSe(seId);
    }
    
    /// <summary>
    /// ウィンドウを再描画する
    /// </summary>
    public static void Restart()
    {
        Control.Restart();
    }
    
    /// <summary>
    /// ウィンドウのタイプを設定する
    /// </summary>
    /// <remarks>特定ウィンドウ表示中に再設定するときに使用する</remarks>
    /// <param name="style">ウィンドウタイプ</param>
    public static void SetStyle(MessageWindow.Style style)
    {
        Control.WindowStyle = style;
    }
    
    /// <summary>
    /// 表示位置を変更する
    /// </summary>
    /// <param name="position">表示位置</param>
    public static void SetPosition(MessageWindow.Position position)
    {
        // The position enum becomes a ratio, and only its x and y reach the window.
        Vector3 pos = MessageWindow.GetPosRatioFromPosition(position);
        GetCMessage().SetDQWinCP(pos.x, pos.y);
    }
    
    /// <summary>
    /// メッセージの表示が終了したかどうか
    /// </summary>
    /// <returns><c>true</c>終了した<c>false</c>終了していない</returns>
    public static bool IsDrawFinished()
    {
        return Control.IsDrawFinished();
    }
    
    /// <summary>
    /// ウィンドウを閉じたかどうか
    /// </summary>
    /// <returns><c>true</c>わすれて良い<c>false</c>システムが処理中</returns>
    public static bool IsWindowClosed()
    {
        return Control.IsWindowClosed;
    }
    
    /// <summary>
    /// どこから入力されたかを取得
    /// 複数メッセージを伴う場合は一番最後の入力を問う
    /// </summary>
    /// <returns>入力結果</returns>
    public static InputResult GetInputResult()
    {
        MessageWindow.Style style = Control.WindowStyle;
        MessageWindow.InputStyle input = Control.GetInputStyle();
        // For example, ButtonLeft gives Yes under MessageWithSelect2 and LeftOfSelect3 under any
        // other style; ButtonCenter always gives CenterOfSelect3.
        bool isTwoChoice = (style == MessageWindow.Style.MessageWithSelect2);
        switch (input) {
        case MessageWindow.InputStyle.Window:
            return InputResult.Window;
        case MessageWindow.InputStyle.ButtonLeft:
            return (isTwoChoice ? InputResult.Yes : InputResult.LeftOfSelect3);
        case MessageWindow.InputStyle.ButtonRight:
            return (isTwoChoice ? InputResult.No : InputResult.RightOfSelect3);
        case MessageWindow.InputStyle.ButtonCenter:
            return InputResult.CenterOfSelect3;
        default:
            return InputResult.None;
        }
    }
    
    /// <summary>
    /// ウィンドウのクリックを有効にする
    /// </summary>
    public static void ResetInput()
    {
        Control.WindowControl.ResetClick();
    }
    
    /// <summary>
    /// メッセージウィンドウに直に文字列を設置
    /// </summary>
    /// <param name="msg">ウィンドウ表示させたいメッセージ</param>
    public static void SetMessageString(string msg)
    {
        Control.WindowControl.SetMessageString(msg);
    }
    
    /// <summary>
    /// メッセージウィンドウのメッセージを空にする
    /// </summary>
    public static void ClearMessage()
    {
        Control.WindowControl.ClearMessageString();
    }
    
    /// <summary>
    /// 退避しているメッセージバッファを復元する
    /// </summary>
    public static void ReloadMsgBuff()
    {
        // The null check makes repeated calls do nothing until PreOpen saves a buffer again.
        if(_storeMsgBuff != null) {
            GetCMessage().SetBuff(_storeMsgBuff);
            _storeMsgBuff = null;
        }
    }
    
    /// <summary>
    /// ページ送りテキストの送り音を鳴らす
    /// </summary>
    public static void PlaySendPageSe()
    {
        Control.WindowControl.PlaySendPageSe();
    }
    
    /// <summary>
    /// 閉じる際の音を再生するかどうかを設定する
    /// </summary>
    /// <param name="enable">メッセージウィンドウを閉じる際にSEを再生するか</param>
    public static void SetPlayCloseSe(bool enable)
    {
        Control.SetPlayCloseSe(enable);
    }
    
    public static bool MessageBox(
        string msg, bool fade, 
        MessageWindow.Style style = MessageWindow.Style.MessageClick,
        MessageWindow.Style end_style = MessageWindow.Style.None,
        MessageWindow.Position position = MessageWindow.Position.Upper,
        bool is_page_cursor = false,
        bool is_auto_close = true,
        bool is_play_close_se = true)
    {
        // The string overloads require fade, while the int overloads default it to false.
        return MessageBox(new string[] { msg }, fade, style, end_style, position, is_page_cursor, is_auto_close, is_play_close_se);
    }
    
    public static bool MessageBox(
        string[] msgs, bool fade, 
        MessageWindow.Style style = MessageWindow.Style.MessageClick, 
        MessageWindow.Style end_style = MessageWindow.Style.None,
        MessageWindow.Position position = MessageWindow.Position.Upper,
        bool is_page_cursor = false,
        bool is_auto_close = true,
        bool is_play_close_se = true)
    {
        CMessage cmsg = GetCMessage();
        // The chosen CMessage and all options go to MsgUtil.MessageBox.Main, and its result is
        // returned unchanged.
        return MsgUtil.MessageBox.Main(cmsg, msgs, fade, style, end_style, position, is_page_cursor, is_auto_close, is_play_close_se);
    }

    public static bool MessageBox(
        int msgNo, bool fade = false, 
        MessageWindow.Style style = MessageWindow.Style.MessageClick,
        MessageWindow.Style end_style = MessageWindow.Style.None,
        MessageWindow.Position position = MessageWindow.Position.Upper,
        bool is_page_cursor = false,
        bool is_auto_close = true,
        bool is_play_close_se = true)
    {
        return MessageBox(new int[] { msgNo }, fade, style, end_style, position, is_page_cursor, is_auto_close, is_play_close_se);
    }
    
    public static bool MessageBox(
        int[] msgNo, bool fade = false, 
        MessageWindow.Style style = MessageWindow.Style.MessageClick, 
        MessageWindow.Style end_style = MessageWindow.Style.None,
        MessageWindow.Position position = MessageWindow.Position.Upper,
        bool is_page_cursor = false,
        bool is_auto_close = true,
        bool is_play_close_se = true)
    {        
        CMessage cmsg = GetCMessage();
        return MsgUtil.MessageBox.Main(cmsg, msgNo, fade, style, end_style, position, is_page_cursor, is_auto_close, is_play_close_se);
    }

    /// <summary>
    /// 判定結果取得
    /// </summary>
    /// <returns>InputResult 判定結果</returns>
    public static InputResult GetMessageBoxResult()
    {
        return MsgUtil.MessageBox.GetResult();
    }
    
    /// <summary>
    /// メッセージクリックによる判定結果取得(クリックした回数チェック付)
    /// </summary>
    /// <returns><c>true</c>クリックした回数がこちらが望んだ回数である<c>false</c>クリックした回数がまだ 望んだ回数ではない</returns>
    /// <param name="count">ボタンクリックを要求する回数</param>
    public static bool IsMessageClick(int count)
    {
        return MsgUtil.MessageBox.IsMessageClick(count);
    }
    
    /// <summary>
    /// フェード処理
    /// </summary>
    public static void FadeBg(bool fsw, ColorChanger cc = null)
    {
        GameObject uigameobj = Control.WindowControl.gameObject;
        // All widgets under the window's object are passed along; fsw true uses 1.0, false the
        // default darkness rate.
        UIWidget[] widgets = uigameobj.GetComponentsInChildren<UIWidget>();
        ColorChanger chg = cc == null ? _colorChanger : cc;
        if(fsw) 
        {
            chg.ChangeBrightnessAutoSearchExclude(widgets, 1.0f, false);
        } 
        else 
        {
            chg.ChangeBrightnessAutoSearchExclude(widgets, ColorChangerSettings.DEFAULT_DARKNESS_RATE, false);
        }
    }

    public static void FadeBg(bool fsw, UIWidget[] addIgnoreUI, ColorChanger cc = null)
    {
        GameObject uigameobj = Control.WindowControl.gameObject;
        UIWidget[] widgets_self = uigameobj.GetComponentsInChildren<UIWidget>();
        // The caller's widgets are appended after the window's own; a null array makes Concat
        // throw ArgumentNullException.
        var widgets = widgets_self.Concat(addIgnoreUI).ToArray();
        ColorChanger chg = cc == null ? _colorChanger : cc;
        if (fsw)
        {
            chg.ChangeBrightnessAutoSearchExclude(widgets, 1.0f, false);
        }
        else
        {
            chg.ChangeBrightnessAutoSearchExclude(widgets, ColorChangerSettings.DEFAULT_DARKNESS_RATE, false);
        }
    }
    
    /// <summary>
    /// フェード処理(オブジェクト単位でRevert状態を管理する)
    /// </summary>
    public static void FadeBgWithRevert(bool fsw, ColorChanger cc = null)
    {
        GameObject uigameobj = Control.WindowControl.gameObject;
        UIWidget[] widgets = uigameobj.GetComponentsInChildren<UIWidget>();
        ColorChanger chg = cc == null ? _colorChanger : cc;
        if(fsw) 
        {
            // Brightening reverts through the changer without a widget list, while darkening
            // passes true as the last argument, unlike FadeBg.
            chg.Revert();
        } 
        else 
        {
            chg.ChangeBrightnessAutoSearchExclude(widgets, ColorChangerSettings.DEFAULT_DARKNESS_RATE, true);
        }
    }
    
    /// <summary>
    /// 元に戻す処理
    /// </summary>
    public static void Revert(ColorChanger cc = null)
    {
        GameObject uigameobj = Control.WindowControl.gameObject;
        UIWidget[] widgets = uigameobj.GetComponentsInChildren<UIWidget>();
        ColorChanger chg = cc == null ? _colorChanger : cc;
        // Reverts using the window's widgets, either on the default changer or on the one given.
        chg.Revert(widgets);
    }
    
    /// <summary>
    /// 閉じた後に呼び出されるデリゲートを設定する
    /// </summary>
    public static void SetCloseDelegate(MessageWindowControl.CloseDelegate method)
    {
        Control.SetCloseDelegate(method);
    }
    
    /// <summary>
    /// メッセージテーブルをクリアする
    /// </summary>
    public static void ResetMessageTable()
    {
        // Acts on the own CMessage even while an owner is open, and leaves _isReset alone.
        _cmsg.InitMesWinTbl();
        Control.ResetPage();
        _addCount = 0;
    }
    
    public static void SetOutScreenPopupWindow()
    {
        Control.WindowControl.SetOutScreenPos();
    }
    
    //--- locals ---
    // 明示的にメッセージテキストを書き換える修正 (婆裟羅関連)
    private static void CheckRyujinouTalk(int[] msg_id, string[] msgs)
    {
        // Only the first id is checked and only the first text is corrected.
        if (msg_id[0] == 9502) {
            GetCMessage().CorrectRyujiouMes(msgs[0], false);
        }
    }
    
    //----------------------------------------
    //	入力禁止制御
    //----------------------------------------
    public static void StartLockInput(int waitUnlockCount)
    {
        // A second call while locked is ignored, so the first wait count stays.
        if (_isLockedInput)
        {
            return;
        }
        UICamera.LockInput("MessageWindowUtility");
        _waitUnlockCount = waitUnlockCount;
        _startLockCount = Time.frameCount;
        _isLockedInput = true;
    }
    private static void CheckLockedInput()
    {
        if (!_isLockedInput)
        {
            return;
        }
        // For example, a lock started on frame 100 with a wait of 3 is released by the first
        // Update on frame 103 or later; a wait of 0 is released by the next Update.
        if (Time.frameCount >= _startLockCount + _waitUnlockCount)
        {
            UICamera.UnlockInput("MessageWindowUtility");
            _isLockedInput = false;
        }
    }

    public static void ChangeStyle(MessageWindow.Style style)
    {
        // Unlike SetStyle, which sets the controller's style, this sets the style on the inner
        // window control.
        Control.WindowControl.WindowStyle = style;
    }
    
    /// <summary>
    /// 次に表示するメッセージがあるか確認する
    /// </summary>
    public static bool HasNextMessage()
    {
        bool has_next = false;
        int buffer_num = Control.WindowControl.GetBufferMessageNum();
        // Any buffered message, one or more, counts as a next message.
        if (buffer_num >= 1)
        {
            has_next = true;
        }
        return has_next;
    }


    /// <summary>
    /// 残りのメッセージウィンドウの数を取得する。
    /// </summary>
    public static int GetRemainingMessage()
    {
        // The buffered message count is returned as is.
        var count = Control.WindowControl.GetBufferMessageNum();
        return count;
    }
}
