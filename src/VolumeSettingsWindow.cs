/*
 * Drives a BGM/SE sound settings window built on ShopDelayWindow. Button callbacks only record
 * which button was pressed in pressBtn, and that value is read back through PressBtn. The Decide
 * callback also locks UICamera input under the class's full type name, and Close releases the same
 * key. RefrectPressOnDisp and RefrectVolumeDisp redraw the on/off switches and the five-bar volume
 * meters from dq_main.SystemSaveData.SoundOption, so they should run after the saved sound option
 * changes.
 */
using UnityEngine;

public class VolumeSettingsWindow : ShopDelayWindow
{
    /// <summary>
    /// Records the last button callback that fired; None means nothing is pending. Open and Close
    /// both reset it to None.
    /// </summary>
    public enum ePressBtn
    {
        None = 0,
        Decide,
        BgmOn,
        BgmOff,
        BgmVolumeUp,
        BgmVolumeDown,
        SeOn,
        SeOff,
        SeVolumeUp,
        SeVolumeDown,
    }

    /// <summary>
    /// Values are used as indices into windowPrefabTag.setInvokeList, so the order must match that
    /// list. Dummy01 and Dummy02 hold positions 0 and 4, which places BgmOn at 1, SeOn at 5 and
    /// Decide at 8.
    /// </summary>
    public enum InvokeListID
    {
        Dummy01 = 0,
        BgmOn,
        BgmVolumeDown,
        BgmVolumeUp,

        Dummy02,
        SeOn,
        SeVolumeDown,
        SeVolumeUp,

        Decide,
    }

    /// <summary>
    /// Values index windowPrefabTag.tweenList. Each colour group of five must stay contiguous,
    /// because VolumeColorTweenPlay adds a bar index of 0 to 4 to the group's first member.
    /// BgmVolume01Blue is 1, SeVolume01Green is 6, BgmVolume01Gray is 11 and SeVolume01Gray is 16.
    /// </summary>
    public enum TweenListID
    {
        OpenWindow = 0,

        BgmVolume01Blue,
        BgmVolume02Blue,
        BgmVolume03Blue,
        BgmVolume04Blue,
        BgmVolume05Blue,

        SeVolume01Green,
        SeVolume02Green,
        SeVolume03Green,
        SeVolume04Green,
        SeVolume05Green,

        BgmVolume01Gray,
        BgmVolume02Gray,
        BgmVolume03Gray,
        BgmVolume04Gray,
        BgmVolume05Gray,

        SeVolume01Gray,
        SeVolume02Gray,
        SeVolume03Gray,
        SeVolume04Gray,
        SeVolume05Gray,

        Num,
        None,
    }

    //----------------------------
    // Variables.
    //----------------------------
    private ePressBtn pressBtn;

    //----------------------------
    // Properties.
    //----------------------------
    public ePressBtn PressBtn
    {
        get { return this.pressBtn; }
        set { this.pressBtn = value; }
    }

    //===========================================================
    // <summary>音量設定ウィンドウOpen.</summary>
    //===========================================================
    public bool Open()
    {
        // Clears any press left from an earlier session before the window shows, so a stale value
        // isn't read as a new press.
        this.pressBtn = ePressBtn.None;

        if (base.Open(0))
        {
            return true;
        }

        return false;
    }

    //===========================================================
    // <summary>音量設定ウィンドウClose.</summary>
    //===========================================================
    public bool Close()
    {
        // Cleared before base.Close, so the reset happens even if closing fails.
        this.pressBtn = ePressBtn.None;
        if (base.Close(0))
        {
            // Releases the input lock taken in PressDecideBtn under the same type-name key. If
            // base.Close(0) returns false, that lock stays in place.
            UICamera.UnlockInput(this.GetType().FullName);
            return true;
        }

        return false;
    }

    //===========================================================
    // <summary>『決定』の三角ボタン.</summary>
    // <remarks>コールバック.</remarks>
    //===========================================================
    public void PressDecideBtn()
    {
        this.PressBtn = ePressBtn.Decide;
        // Blocks further UI input after Decide. Close is the only method here that releases this
        // lock.
        UICamera.LockInput(this.GetType().FullName);
    }

    //===========================================================
    // <summary>『BGM』群のスイッチ『入』時の三角ボタン.</summary>
    // <remarks>コールバック.</remarks>
    //===========================================================
    public void PressBgmOnBtn()
    {
        this.PressBtn = ePressBtn.BgmOn;
    }

    //===========================================================
    // <summary>『BGM』群のスイッチ『切』時の三角ボタン.</summary>
    // <remarks>コールバック.</remarks>
    //===========================================================
    public void PressBgmOffBtn()
    {
        this.PressBtn = ePressBtn.BgmOff;
    }

    //===========================================================
    // <summary>BGMの音量を上げる三角ボタン.</summary>
    // <remarks>コールバック.</remarks>
    //===========================================================
    public void PressBgmVolumeUpBtn()
    {
        this.PressBtn = ePressBtn.BgmVolumeUp;
    }

    //===========================================================
    // <summary>BGMの音量を下げる三角ボタン.</summary>
    // <remarks>コールバック.</remarks>
    //===========================================================
    public void PressBgmVolumeDownBtn()
    {
        this.PressBtn = ePressBtn.BgmVolumeDown;
    }

    //===========================================================
    // <summary>『SE』群のスイッチ『入』時の三角ボタン.</summary>
    // <remarks>コールバック.</remarks>
    //===========================================================
    public void PressSeOnBtn()
    {
        this.PressBtn = ePressBtn.SeOn;
    }

    //===========================================================
    // <summary>『SE』群のスイッチ『切』時の三角ボタン.</summary>
    // <remarks>コールバック.</remarks>
    //===========================================================
    public void PressSeOffBtn()
    {
        this.PressBtn = ePressBtn.SeOff;
    }

    //===========================================================
    // <summary>SEの音量を上げる三角ボタン.</summary>
    // <remarks>コールバック.</remarks>
    //===========================================================
    public void PressSeVolumeUpBtn()
    {
        this.PressBtn = ePressBtn.SeVolumeUp;
    }

    //===========================================================
    // <summary>SEの音量を下げる三角ボタン.</summary>
    // <remarks>コールバック.</remarks>
    //===========================================================
    public void PressSeVolumeDownBtn()
    {
        this.PressBtn = ePressBtn.SeVolumeDown;
    }

    //===========================================================
    // <summary>スイッチボタンの見た目を反映.</summary>
    //===========================================================
    public void RefrectPressOnDisp()
    {
        // Both switch states come from the saved sound option, not from pressBtn, so the display
        // shows whatever was last written there.
        SvSoundOption data = dq_main.SystemSaveData.SoundOption;

        // BGMスイッチボタン.
        ToggleBtnImage((int)InvokeListID.BgmOn, data.BgmSw);
        // SEスイッチボタン.
        ToggleBtnImage((int)InvokeListID.SeOn, data.SeSw);
    }

    //===========================================================
    // <summary>ボタンの見た目を反映.</summary>
    // <param name="id">InvokeListID列挙体を要素番号として指定.</param>
    // <param name="sw">audio_main.SWITCH_MODE列挙体のON or OFFを値として指定.</param>
    //===========================================================
    public void ToggleBtnImage(
        int id,
        int sw)
    {
        // id is an InvokeListID value. For example, 1 (BgmOn) selects the second setInvokeList
        // entry.
        GameObject obj = windowPrefabTag.setInvokeList[id].gameObject;
        // Every UIToggleImageButton on the object gets the same state, so several toggle images
        // can share one switch.
        UIToggleImageButton[] btns = obj.GetComponents<UIToggleImageButton>();
        for (int i = 0; i < btns.Length; i++)
        {
            // 送られてくるのはON or OFFのどちらか.
            bool isOff = (sw == (int)audio_main.SWITCH_MODE.OFF);

            btns[i].SetTogglePress(isOff, false);
        }
    }

    //===========================================================
    // <summary>5つのブライトネスバーを見た目を反映.</summary>
    // <remarks>音量には5段階ある.<para/>
    // 今値以下のブライトネスバー(▁ )をBlueへ<para/>
    // 今値を超えているブライトネスバー(▁ )をGrayへ<para/>
    // 「▁」：レベル<para/>
    // 「 」：ブランク(数字でいうと「0」)</remarks>
    //===========================================================
    public void RefrectVolumeDisp()
    {
        SvSoundOption data = dq_main.SystemSaveData.SoundOption;

        // For example, with BGM on, bars 0 to 4 map to tweens 1 to 5 (blue). With BGM off, they
        // map to 11 to 15 (gray), whatever the volume is.
        int bgmTweenNo = (data.BgmSw == (int)audio_main.SWITCH_MODE.ON) ?
            (int)TweenListID.BgmVolume01Blue :
            (int)TweenListID.BgmVolume01Gray;         // SWのON・OFFでトゥイーンの先頭項番を変える.

        int seTweenNo = (data.SeSw == (int)audio_main.SWITCH_MODE.ON) ?
            (int)TweenListID.SeVolume01Green :
            (int)TweenListID.SeVolume01Gray;

        // The count of 5 matches the five members in each TweenListID colour group.
        for (int i = 0; i < 5; ++i)
        {
            VolumeColorTweenPlay(i, data.BgmVol, bgmTweenNo);
            VolumeColorTweenPlay(i, data.SeVol, seTweenNo);
        }
    }

    //===========================================================
    // <summary>ブライトネスバーに色指示するTweenを再生.</summary>
    // <remarks>再生トゥイーンは「value」ムービングメソッドにIDをセットしておく必要がある.<para/>
    // 渡されたcntが今値以下のブライトネスバー(▁ )をBlueへ<para/>
    // 渡されたcntが今値を超えているブライトネスバー(▁ )をGrayへ<para/>
    // 「▁」：レベル<para/>
    // 「 」：ブランク(数字でいうと「0」)</remarks>
    // <param name="cnt">0~ : 今値以下のブライトネスバー(▁ )</param>
    // <param name="vol">今値</param>
    // <param name="tween">BGM or SEへ色指示するTweenの一覧を登録したInvokeListID列挙体を指定</param>
    //===========================================================
    public void VolumeColorTweenPlay(
        int cnt,
        int vol,
        int tween)
    {
        // For example, tween 6 (SeVolume01Green) with cnt 2 gives list index 8 (SeVolume03Green).
        int listid = tween + cnt;
        // A bar plays forward only when its index is below the volume. With vol 3, bars 0, 1 and 2
        // get true and bars 3 and 4 get false. A vol of 0 makes all five false, and a vol of 5 or
        // more makes all five true.
        bool play = (cnt >= vol) ? false : true;

        // Every bar gets Play called on each refresh, with either true or false, so a bar that was
        // lit before is switched back when the volume drops.
        windowPrefabTag.tweenList[listid].Play(play);
    }
}
