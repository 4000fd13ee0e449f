/*
 * Drives entry of a 16-character campaign code on a text input and four labels. After SetInput and
 * SetLabel, Open caps the input length and starts the caret blink. UpdateLabel, called every
 * frame, splits the input's display text across the labels and toggles the caret. PressSubmitKey
 * stores the code only when the text is full, and IsCommit drops the commit as soon as the text is
 * no longer full.
 */
using System;
using UnityEngine;

/// <summary>
/// コード入力汎用クラス
/// ・キャレットの点滅表示
/// ・Submitキー押下後に入力済みか否かを判定する
/// </summary>
public class CodeInput
{
    /// <summary>
    /// The caret flips after each 0.8 seconds, so a full on-and-off cycle takes 1.6 seconds.
    /// </summary>
    public const float CursorBlinkDuration = 0.8f;
    
    private const int CodeTextLength = 16;  // キャンペーンコード文字数
    private const int LabelTextLength = 4;  // ラベルの文字数
    private const int FrameNum = 4;         // 1フレームの文字数

    private AlphabetInputData _input;
    private UILabel _label01;
    private UILabel _label02;
    private UILabel _label03;
    private UILabel _label04;
    private string _codeText;
    private string _caratChar;
    private float _blinkStartTime;
    private bool _isCommit;
    private bool _showCursor;

    /// <summary>
    /// AlphabetInputDataのセッター
    /// </summary>
    /// <param name='input'>
    /// Input.
    /// </param>
    public void SetInput(AlphabetInputData input)
    {
        _input = input;
        // The caret character is read only once, because UpdateLabel later writes an empty string
        // into caratChar to hide it, and a second read could capture that empty value.
        if (_input != null && _caratChar == null) {
            _caratChar = _input.caratChar;
        }
    }

    /// <summary>
    /// UILabelのセッター　※各厚みに設定した文字列表示オブジェクトを指定してください
    /// </summary>
    /// <param name='label01'>
    /// Label01.
    /// </param>
    /// <param name='label02'>
    /// Label02.
    /// </param>
    /// <param name='label03'>
    /// Label03.
    /// </param>
    /// <param name='label04'>
    /// Label04.
    /// </param>
    public void SetLabel(UILabel label01, UILabel label02, UILabel label03, UILabel label04)
    {
        _label01 = label01;
        _label02 = label02;
        _label03 = label03;
        _label04 = label04;
    }

    /// <summary>
    /// クラスの状態制御
    /// </summary>
    public bool IsOpen { get; private set; }
    
    /// <summary>
    /// クラスを起動する
    /// </summary>
    public void Open()
    {
        // Without an input, Open does nothing and IsOpen stays false, so UpdateLabel keeps
        // returning early.
        if (_input == null) {
            return;
        }

        _input.maxChars = CodeTextLength;   // 入力可能文字数はキャンペーンコードの文字数にする

        // キャレットの点灯開始パラメータをリセット
        _blinkStartTime = Time.time;
        _showCursor = true;

        _isCommit = false;
        
        IsOpen = true;
    }
    
    /// <summary>
    /// クラスを停止する
    /// </summary>
    public void Close()
    {
        if (!IsOpen) {
            return;
        }

        IsOpen = false;
    }
    
    public bool IsFillCode()
    {
        // Only exactly 16 characters count as filled; _input must already be set.
        if (_input.text.Length == CodeTextLength) {
            return true;
        }
        return false;
    }
    
    /// <summary>
    /// Submitキーが押されたフラグを返すメソッド
    /// 入力が完了していない場合はfalseを返します
    /// </summary>
    /// <returns>
    /// 押下済みの場合はtrueを返す
    /// </returns>
    public bool IsCommit()
    {
        // Once the text drops below 16 characters the flag is cleared for good, so a refilled code
        // needs another PressSubmitKey.
        if (!IsFillCode()) {
            _isCommit = false;
        }

        return _isCommit;
    }
    
    /// <summary>
    /// Submitキーが押された時点で入力済みのコードを返すメソッド
    /// </summary>
    /// <returns>
    /// 押したSubmitキーが押された時点で入力済みのコード
    /// </returns>
    public string GetCodeText()
    {
        if (_codeText != null) {
            return _codeText;
        } else {
            return String.Empty;
        }
    }
    
    /// <summary>
    /// 現在の入力文字を返すメソッド
    /// ※Submitキーが押されていなくてもこちらの文字は現在の文字列になる
    /// </summary>
    /// <returns>
    /// 現在の入力文字
    /// </returns>
    public string GetNowText()
    {
        if(_input == null) {
            return String.Empty;
        }
        if(_input.text == null) {
            return String.Empty;
        }
        return _input.text;
    }

    /// <summary>
    /// 現在入力されている文字をLabelに表示するメソッド
    /// JUpdate内で呼び出してください
    /// </summary>
    public void UpdateLabel()
    {
        if (_label01 == null ||
            _label02 == null ||
            _label03 == null ||
            _label04 == null) {
            return;
        }

        if (!IsOpen) {
            return;
        }
            
        string code = _input.displayText;
        
        // Pads to 17 characters so every Substring below stays in range. For example, "ABCDE"
        // yields "ABCD", "E   ", four spaces and five spaces, because the fourth label takes five
        // characters, indices 12 to 16. Display text longer than 17 characters is cut.
        code = code.PadRight(LabelTextLength * FrameNum + 1);
        
        _label01.text = code.Substring(0, LabelTextLength);
        _label02.text = code.Substring(LabelTextLength, LabelTextLength);
        _label03.text = code.Substring(LabelTextLength * 2, LabelTextLength);
        _label04.text = code.Substring(LabelTextLength * 3, LabelTextLength + 1);

        // カーソルの点滅
        if ((Time.time - _blinkStartTime) >= CursorBlinkDuration) {
            _showCursor = !_showCursor;
            _blinkStartTime = Time.time;
        }

        _input.caratChar = _showCursor ? _caratChar : string.Empty;
    }

    /// <summary>
    /// Submitキー押下によるフラグを設定するメソッド
    /// 「完了」ボタンなどを押して自分で作った入力終了処理をした場合は
    /// このメソッドは呼ばずにIsCommmit()等で判定してください
    /// </summary>
    public void PressSubmitKey(string inputString)
    {
        // Ignored unless the input is full; the stored code is the argument, not the input's
        // current text.
        if (IsFillCode()) {
            _codeText = inputString;
            _isCommit = true;
        }
    }
    
    /// <summary>
    /// 入力完了フラグの初期化メソッド
    /// </summary>
    public void ResetCommitedCode()
    {
        _codeText = null;
        _isCommit = false;
    }
    
    /// <summary>
    /// 画面上に表示している文字を全て消すメソッド
    /// </summary>
    public void ResetDisplayCode()
    {
        if (_input == null ||
            _label01 == null ||
            _label02 == null ||
            _label03 == null ||
            _label04 == null) {
            return;
        }
        
        // Clears the input and the labels but not _codeText, so GetCodeText keeps returning the
        // last submitted code until ResetCommitedCode.
        _input.defaultText = string.Empty;
        _input.text = string.Empty;
        _label01.text = string.Empty;
        _label02.text = string.Empty;
        _label03.text = string.Empty;
        _label04.text = string.Empty;

        _isCommit = false;
    }
}
