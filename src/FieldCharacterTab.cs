/*
 * Runs five field windows as one state machine: party status, character tabs, back-and-close
 * button, close button and party bag. Begin loads all five and enters Init. UpdateStatus waits in
 * Init until every window is loaded, then starts creating them; the two buttons are created only
 * when btnEnable is set. It then waits in Begin until they exist, sets IsReady, may slide windows
 * in, and parks in WaitCommand. Quit slides the windows out and destroys them, and IsQuitEnd
 * reports when none is left. Finish leads to Exit, which runs finishDelegate once. The other
 * methods move the buttons, dim or restore the tabs and bag, and rewire the close button.
 */
using UnityEngine;
using System;

public class FieldCharacterTab : StateFieldFlowBase<FieldCharacterTab, FieldCharacterTabStatus>
{
    /// <summary>
    /// Equals the five managed windows. MoveWindowAndDestroyFinish disables the UI panel once this
    /// many finishes have been counted.
    /// </summary>
    private const int FinishWindowCount = 5;
    public FieldCharacterTabPlayerStatusWindow characterTabStatus;     //!< フィールドパーティ簡易ステータス
    public FieldCharacterTabWindow characterTab;                       //!< キャラクタータブ
    public FieldBackCloseButtonWindow backCloseBtn;                    //!< バック＆クローズボタン
    public FieldCloseButtonWindow closeBtn;                            //!< クローズボタン
    public FieldPartyBagWindow partyBag;                               //!< パーティ袋
    private int finishCallCount = 0;  //!< Finishが使われた数の保持
    /// <summary>
    /// While false, the two buttons are never created, moved or destroyed here. Begin sets it true.
    /// </summary>
    private bool btnEnable = false;  //!< クローズボタンやバック＆クローズボタンが無効
    private bool moveStart = true;  //!< MoveStart状態にさせるかどうか
    /// <summary>
    /// MoveStart状態にさせるかどうか
    /// </summary>
    public bool canMoveStart
    {
        get
        {
            return moveStart;
        }
        set
        {
            moveStart = value;
        }
    }
    /// <summary>
    /// 準備が完了しているかどうか
    /// </summary>
    public bool IsReady
    {
        get;
        private set;
    }


    /// <summary>
    /// フィールド画面上のクローズボタンとバック＆クローズボタンを使わずに表示する。
    /// ただし、プレイヤー情報ウィンドウからクローズボタンは移動しクローズボタンとして処理される。
    /// なのでクローズボタンは使われる。
    /// </summary>
    public void BeginNoBtn()
    {
        Begin();
        // Begin sets btnEnable to true, so it has to be cleared after Begin. This happens before
        // UpdateStatus reaches Init, so Init skips creating the buttons.
        btnEnable = false;
    }


    /// <summary>
    /// 初期化
    /// </summary>
    void Awake()
    {
        InitInstance(this);
    }


    /// <summary>
    /// シーンに合わせてシーン生成時等に呼ぶ
    /// </summary>
    public override void Begin()
    {
        base.Begin();
        IsReady = false;
        characterTabStatus.Load();
        characterTab.Load();
        backCloseBtn.Load();
        closeBtn.Load();
        partyBag.Load();
        // With currentStatus at Init, the next UpdateStatus runs the load check. End clears
        // updateStatus again.
        oldStatus = FieldCharacterTabStatus.Idling;
        currentStatus = FieldCharacterTabStatus.Init;
        updateStatus = true;
        EnableUIPanel(true);
        btnEnable = true;
    }


    public override void End()
    {
        base.End();
        updateStatus = false;
    }


    /// <summary>
    /// 現状の状態に合わせ更新処理を実行する
    /// </summary>
    protected override void UpdateStatus()
    {
        switch (currentStatus)
        {
            case FieldCharacterTabStatus.Idling:
                break;
            case FieldCharacterTabStatus.Init:
                // Returning here skips ChangeNextStatus, so the state stays Init and the check
                // repeats on the next update until all five windows are loaded.
                if (
                    !characterTabStatus.IsLoaded ||
                    !characterTab.IsLoaded ||
                    !backCloseBtn.IsLoaded ||
                    !closeBtn.IsLoaded ||
                    !partyBag.IsLoaded
                    )
                {
                    return;
                }
                // Resets the finish counter so that each Begin counts window finishes from zero.
                finishCallCount = 0;
                characterTabStatus.CreateStart();
                characterTab.CreateStart();
                if(btnEnable == true)
                {
                    backCloseBtn.CreateStart();
                    closeBtn.CreateStart();
                }
                partyBag.CreateStart();
                SetNextStatus(FieldCharacterTabStatus.Begin);
                break;
            case FieldCharacterTabStatus.Begin:
                // Each break leaves the state at Begin until every required window reports a
                // created window. The buttons are required only when btnEnable is set.
                if (!IsReady)
                {
                    if (!characterTabStatus.IsCreateWindow)
                    {
                        break;
                    }
                    if (!characterTab.IsCreateWindow)
                    {
                        break;
                    }
                    if (btnEnable == true && !backCloseBtn.IsCreateWindow)
                    {
                        break;
                    }
                    if (btnEnable == true && !closeBtn.IsCreateWindow)
                    {
                        break;
                    }
                    if (!partyBag.IsCreateWindow)
                    {
                        break;
                    }
                    IsReady = true;
                    // Only the status window, the character tab and the close button slide in
                    // here. The back-and-close button and the bag stay where they are.
                    if (canMoveStart)
                    {
                        characterTabStatus.MoveWindow(true);
                        characterTab.MoveWindow(true);
                        if (btnEnable == true)
                        {
                            closeBtn.MoveWindow(true);
                        }
                    }
                    SetNextStatus(FieldCharacterTabStatus.WaitCommand);
                }
                break;
            case FieldCharacterTabStatus.WaitCommand:
                break;
            case FieldCharacterTabStatus.End:
                break;
            case FieldCharacterTabStatus.Finish:
                SetNextStatus(FieldCharacterTabStatus.Exit);
                break;
            case FieldCharacterTabStatus.Exit:
                // Exit repeats on every update, so the flag makes finishDelegate run only on the
                // first pass.
                if (!isRunFinishDelegate)
                {
                    if (finishDelegate != null)
                    {
                        finishDelegate();
                    }
                    isRunFinishDelegate = true;
                }
                break;
        }
        ChangeNextStatus();
    }


    public override void BackButton()
    {
    }


    protected override void Quit()
    {
        // The buttons are destroyed only when btnEnable is set, which matches the condition under
        // which Init created them.
        characterTabStatus.MoveWindowAndDestroy();
        characterTab.MoveWindowAndDestroy();
        if (btnEnable == true)
        {
            backCloseBtn.MoveWindowAndDestroy();
            closeBtn.MoveWindowAndDestroy();
        }
        partyBag.MoveWindowAndDestroy();
    }


    protected override bool IsQuitEnd()
    {
        bool ret = false;
        // All five windows are checked, including both buttons, whatever btnEnable says.
        if (
            !characterTabStatus.IsCreateWindow &&
            !characterTab.IsCreateWindow &&
            !backCloseBtn.IsCreateWindow &&
            !closeBtn.IsCreateWindow &&
            !partyBag.IsCreateWindow
            )
        {
            ret = true;
        }
        return ret;
    }


    public override void CloseButton()
    {
        base.CloseButton();
    }


    public override void BringInBack(int type)
    {
    }
        

    protected override FieldCharacterTabStatus GetStatusReadyToUse()
    {
        return FieldCharacterTabStatus.WaitCommand;
    }


    /// <summary>
    /// ウィンドウ終了の呼び出し回数調整
    /// </summary>
    private void MoveWindowAndDestroyFinish()
    {
        // The panel is turned off when the count reaches five, for example after the fifth window
        // has finished. Later calls only turn it off again.
        finishCallCount++;
        UIDebug.Log("finishCallCount=" + finishCallCount);
        if (finishCallCount >= FinishWindowCount)
        {
            EnableUIPanel(false);
        }
    }


    /// <summary>
    /// クローズボタンをOUTの状態にさせ
    /// バック＆クローズボタンはIN状態にさせる
    /// </summary>
    public void SetOutCloseInBackClose()
    {
        // This does nothing while btnEnable is false. The same holds for the other two button
        // toggles below.
        if (btnEnable == true)
        {
            closeBtn.MoveWindow(false);
            backCloseBtn.MoveWindow(true);
        }
    }


    /// <summary>
    /// クローズボタンをIN状態にさせ
    /// バック＆クローズボタンはOUTにさせる
    /// </summary>
    public void SetInCloseOutBackClose()
    {
        if (btnEnable == true)
        {
            closeBtn.MoveWindow(true);
            backCloseBtn.MoveWindow(false);
        }
    }


    /// <summary>
    /// クローズボタンとバック＆クローズボタンをOUT状態にさせる
    /// </summary>
    public void SetOutCloseOutBackClose()
    {
        if (btnEnable == true)
        {
            closeBtn.MoveWindow(false);
            backCloseBtn.MoveWindow(false);
        }
    }


    /// <summary>
    /// クローズボタンかバック＆クローズボタンががIN状態であれば
    /// 現状の状態でダイアログ表示が出来ない
    /// </summary>
    /// <returns>クローズボタンかバックアンドクローズがIN状態なら<c>true</c>, そうでなければ<c>false</c></returns>
    public bool IsThereCloseOrBackClose()
    {
        bool ret = false;
        // A move factor of 1.0 or more counts as fully in. For example, a close factor of 1.0 with
        // a back-close factor of 0.3 returns true.
        float coef = closeBtn.GetMoveWindowFactor();
        float coef2 = backCloseBtn.GetMoveWindowFactor();
        if (coef >= 1.0f || coef2 >= 1.0f)
        {
            ret = true;
        }
        return ret;
    }


    /// <summary>
    /// 現状の状態でダイアログを開くことが出来るかどうかを調べる。
    /// はっきりとしているのはクローズボタンやバック＆クローズボタンがLoadやIdlingの場合は出来る。
    /// それ以外はやはり出来ない(クローズボタン等が表示中であれば)。
    /// </summary>
    /// <returns>ダイアログを開けれるなら<c>true</c>, そうでなければ<c>false</c></returns>
    public bool CanOpenQuitDialog()
    {
        bool ret = false;
        // When both buttons have an instance and a prefab tag, the result is true only if both
        // factors are below 1.0, for example 0.5 and 0. It is also true when neither button has
        // either. Any mixed case returns false.
        if (closeBtn.windowInstance != null && closeBtn.windowPrefabTag != null &&
            backCloseBtn.windowInstance != null && backCloseBtn.windowPrefabTag != null)
        {
            float coef = closeBtn.GetMoveWindowFactor();
            float coef2 = backCloseBtn.GetMoveWindowFactor();
            if (coef < 1.0f && coef2 < 1.0f)
            {
                ret = true;
            }
        }
        else if (closeBtn.windowInstance == null && closeBtn.windowPrefabTag == null &&
            backCloseBtn.windowInstance == null && backCloseBtn.windowPrefabTag == null)
        {
            ret = true;
        }
        return ret;
    }


    /// <summary>
    /// キャラクタウィンドウ,パーティバッグの状態を戻す
    /// </summary>
    /// <param name="charIndex">戻すキャラクタウィンドウのインデックス番号。省略可</param>
    public void RevertCharacterTabStatus(int charIndex = -1)
    {
        Debug.Log("RevertCharacterTabStatus");
        // Restores the character tab first, then the bag.
        RevertOnlyCharacterTabStatus(charIndex);
        RevertOnlyBagTabStatus();
    }


    /// <summary>
    /// キャラクタタブを元に戻す。
    /// </summary>
    /// <param name="charIndex">Char index.</param>
    public void RevertOnlyCharacterTabStatus(int charIndex = -1)
    {
        if(characterTab != null)
        {
            characterTab.ResetCharacterTabDefaultColor();
            characterTab.InputEnabled(true);
            // The default of -1, or any value outside 0 to 3, leaves the current tab selection
            // unchanged.
            if (0 <= charIndex && charIndex < 4)
            {
                characterTab.Selected(charIndex);
            }
        }
    }


    public void RevertOnlyBagTabStatus()
    {
        if (partyBag != null)
        {
            partyBag.InputEnabled(true);
            partyBag.Enabled(true);
        }
    }


    /// <summary>
    /// キャラクタウィンドウ,パーティバッグを無効にさせ暗くさせる。
    /// </summary>
    public void DisableAndDarknessCharacterTab()
    {
        Debug.Log("DisableAndDarknessCharacterTab");
        DisableAndDarknessOnlyCharacterTab();
        DisableAndDarknessOnlyBagTab();
    }


    public void DisableAndDarknessOnlyCharacterTab()
    {
        if (characterTab != null)
        {
            characterTab.InputEnabled(false);
            characterTab.SetDisableColor();
        }
    }


    public void DisableAndDarknessOnlyBagTab()
    {
        if (partyBag != null)
        {
            partyBag.InputEnabled(false);
            partyBag.Enabled(false);
        }
    }


    /// <summary>
    /// バック＆クローズボタン状態にさせる
    /// </summary>
    public void SetCloseButtonIsBack()
    {
        // Reads both buttons through FieldCharacterTab.Get(), not this instance's fields. It
        // copies the back entry's target, method and delay into the close button's UIButtonInvoke,
        // so pressing close performs the back action. The close button's windowInstance must
        // already exist.
        FieldBackCloseButtonWindow backCloseBtn = FieldCharacterTab.Get().backCloseBtn;
        ButtonInvokeInf[] backCloseInvokeInf = backCloseBtn.invokeInf;
        FieldCloseButtonWindow closeBtn = FieldCharacterTab.Get().closeBtn;
        UIButtonInvoke buttonInvoke = closeBtn.windowInstance.GetComponent<UIButtonInvoke>();
        UIButtonInvoke.SetInvokeParameter(buttonInvoke, backCloseInvokeInf[FieldBackCloseButtonWindow.INVOKEINF_BACK].target, backCloseInvokeInf[FieldBackCloseButtonWindow.INVOKEINF_BACK].invoke, backCloseInvokeInf[FieldBackCloseButtonWindow.INVOKEINF_BACK].delaySecond);
        closeBtn.SetPrefabTagTweenWhinished(0, null, string.Empty);
    }


    /// <summary>
    /// クローズボタン状態にさせる
    /// </summary>
    public void SetCloseButtonIsClose()
    {
        FieldCloseButtonWindow closeBtn = FieldCharacterTab.Get().closeBtn;
        UIButtonInvoke buttonInvoke = closeBtn.windowInstance.GetComponent<UIButtonInvoke>();
        ButtonInvokeInf[] invokeInf = closeBtn.invokeInf;
        // Puts back the close button's own first invokeInf entry, which undoes
        // SetCloseButtonIsBack.
        UIButtonInvoke.SetInvokeParameter(buttonInvoke, invokeInf[0].target, invokeInf[0].invoke, invokeInf[0].delaySecond);
        closeBtn.SetPrefabTagTweenWhinished(0, null, string.Empty);
    }
}
