using UnityEngine;

/// <summary>
/// 教会祈りコントローラークラス
/// </summary>
public class ChurchCtrlPray
{
    /// <summary>
    /// 状態遷移列挙型
    /// </summary>
    private enum ePrayStatus
    {
        /// <summary>
        /// 祈り状態( 初期化処理 )遷移
        /// </summary>
        Init,

        /// <summary>
        /// 祈り状態( 初期化処理 )：祈りを捧げるかを聞く
        /// </summary>
        InitSelectPray,

        /// <summary>
        /// 祈り状態( 更新処理 )：祈りを捧げるかを聞く
        /// </summary>
        UpdateSelectPray,

        /// <summary>
        /// 祈り状態( 終了処理 )：祈りを捧げるかを聞く
        /// </summary>
        TermSelectPray,

        /// <summary>
        /// 祈り状態( 初期化処理 )：どのスロットに記録するかを聞く
        /// </summary>
        InitSelectSavefile,

        /// <summary>
        /// 祈り状態( 更新処理 )：どのスロットに記録するかを聞く
        /// </summary>
        UpdateSelectSavefile,

        /// <summary>
        /// 祈り状態( 終了処理 )：どのスロットに記録するかを聞く
        /// </summary>
        TermSelectSavefile,

        /// <summary>
        /// 祈り状態( 初期化処理 )：上書きして保存する確認をする
        /// </summary>
        InitCheckOverWriting,

        /// <summary>
        /// 祈り状態( 更新処理 )：上書きして保存する確認をする
        /// </summary>
        UpdateCheckOverWriting,

        /// <summary>
        /// 祈り状態( 終了処理 )：上書きして保存する確認をする
        /// </summary>
        TermCheckOverWriting,

        /// <summary>
        /// 祈り状態( 初期化処理 )：SEを聞く待ち
        /// </summary>
        InitMeWait,

        /// <summary>
        /// 祈り状態( 更新処理 )：SEを聞く待ち
        /// </summary>
        UpdateMeWait,

        /// <summary>
        /// 祈り状態( 終了処理 )：SEを聞く待ち
        /// </summary>
        TermMeWait,

        /// <summary>
        /// 祈り状態( 初期化処理 )：書き込んでいます…の表示を書く
        /// </summary>
        InitWriting,

        /// <summary>
        /// 祈り状態( 更新処理 )：書き込んでいます…の表示を書く
        /// </summary>
        UpdateWriting,

        /// <summary>
        /// 祈り状態( 終了処理 )：書き込んでいます…の表示を書く
        /// </summary>
        TermWriting,

        /// <summary>
        /// 祈り状態( 初期化処理 )：書き込みエラーがあったときのメッセージを書く
        /// </summary>
        InitMissWritingMessage,

        /// <summary>
        /// 祈り状態( 更新処理 )：書き込みエラーがあったときのメッセージを書く
        /// </summary>
        UpdateMissWritingMessage,

        /// <summary>
        /// 祈り状態( 終了処理 )：書き込みエラーがあったときのメッセージを書く
        /// </summary>
        TermMissWritingMessage,

        /// <summary>
        /// 祈り状態( 初期化処理 )：続ける？
        /// </summary>
        InitCheckContinueAfterWriting,

        /// <summary>
        /// 祈り状態( 更新処理 )：続ける？
        /// </summary>
        UpdateCheckContinueAfterWriting,

        /// <summary>
        /// 祈り状態( 終了処理 )：続ける？
        /// </summary>
        TermCheckContinueAfterWriting,

        /// <summary>
        /// 祈り状態( 初期化処理 )：記録しなかったら冒険が中断される
        /// </summary>
        InitCheckContinueNoWriting,

        /// <summary>
        /// 祈り状態( 更新処理 )：記録しなかったら冒険が中断される
        /// </summary>
        UpdateCheckContinueNoWriting,

        /// <summary>
        /// 祈り状態( 終了処理 )：記録しなかったら冒険が中断される
        /// </summary>
        TermCheckContinueNoWriting,

        /// <summary>
        /// 祈り状態( 初期化処理 )：出て行っていい？
        /// </summary>
        InitCheckExitNoWriting,

        /// <summary>
        /// 祈り状態( 更新処理 )：出て行っていい？
        /// </summary>
        UpdateCheckExitNoWriting,

        /// <summary>
        /// 祈り状態( 終了処理 )：出て行っていい？
        /// </summary>
        TermCheckExitNoWriting,

        /// <summary>
        /// 祈り状態( 終了処理 )遷移
        /// </summary>
        Term,
    };


    #region メンバ定数

    /// <summary>
    /// システムメッセージのId
    /// </summary>
    public const int MSG_SYSTEM_ID = 300;

    #endregion



    #region メンバ変数

    /// <summary>
    /// 教会ＵＩへの参照
    /// </summary>
    public ChurchUI pChurchUI;


    /// <summary>
    /// 祈りウィンドウへの参照
    /// </summary>
    public ChurchPrayWindow pPrayWindow;


    /// <summary>
    /// タイトルウィンドウへの参照
    /// </summary>
    public ChurchTitleWindow pTitleWindow;


    /// <summary>
    /// 戻る閉じるボタンウィンドウへの参照
    /// </summary>
    public FieldBackCloseButtonWindow pBackCloseBtn;


    /// <summary>
    /// 子へ渡す、暗くするクラス
    /// </summary>
    private ColorChanger pColorChanger;


    /// <summary>
    /// 内部状態
    /// </summary>
    private ePrayStatus prayStatus;


    /// <summary>
    /// 終わる状態
    /// </summary>
    private eChurchUIStatus termStatus;


    /// <summary>
    /// 書き込む番地
    /// </summary>
    private int writeId;


    /// <summary>
    /// 使うMessageId
    /// </summary>
    private int msgPriestID;


    /// <summary>
    /// 記録してるときに流れてた元のBGMステータス
    /// </summary>
    private dqCScene.BGM_STATUS mc_prev_bgmstate;


    /// <summary>
    /// 記録してるSEの待ち時間
    /// </summary>
    private float save_wait_sec;


    /// <summary>
    /// 記録してるSEの待ち時間・計測開始時間
    /// </summary>
    private float save_wait_sec_beg;


    /// <summary>
    /// 記録してるSEの待ち時間・現在時間
    /// </summary>
    private float save_wait_sec_cur;


    /// <summary>
    /// 配置専用バグ解消用フラグ
    /// </summary>
    private bool save_sound_end_once;
    #endregion



    #region 基本処理
    /// <summary>
    ///  コンストラクタ
    /// </summary>
    /// <param name="churchUI">教会ＵＩへの参照</param>
    /// <param name="prayWindow">祈りウィンドウへの参照</param>
    /// <param name="titleWindow">タイトルウィンドウへの参照</param>
    /// <param name="backCloseBtn">戻る閉じるボタンウィンドウへの参照</param>
    /// <param name="argPriestType">神父の種類</param>
    /// <param name="argMsgPriestID">使うMessageId</param>
    /// <param name="colorChanger">子へ渡す、暗くするクラス</param>
    public ChurchCtrlPray(
        ChurchUI churchUI,
        ChurchPrayWindow prayWindow,
        ChurchTitleWindow titleWindow,
        FieldBackCloseButtonWindow backCloseBtn,
        int argPriestType,
        int argMsgPriestID,
        ColorChanger colorChanger)
    {
        pChurchUI = churchUI;
        pPrayWindow = prayWindow;
        pTitleWindow = titleWindow;
        pBackCloseBtn = backCloseBtn;

        msgPriestID = argPriestType;
        msgPriestID = argMsgPriestID;

        pColorChanger = colorChanger;
    }



    /// <summary>
    /// 初期化処理
    /// </summary>
    public void Init()
    {
        // 状態を初期化する
        prayStatus = ePrayStatus.Init;
    }


    /// <summary>
    /// 更新処理
    /// </summary>
    /// <returns></returns>
    public eChurchUIStatus Update()
    {
        eChurchUIStatus result = eChurchUIStatus.None;

        // 閉じるボタンが押されたら強制終了とする
        if (pChurchUI.PressCmnBtn == nsChurch.PressCmnBtn.Close)
        {
            return eChurchUIStatus.InitLeaveChurchMessage;
        }

        switch (prayStatus)
        {
            // 祈り状態( 初期化処理 )
            case ePrayStatus.Init:
                PrayStatusInit();
                break;


            // 祈り状態( 初期化処理 )：祈りを捧げるかを聞く
            case ePrayStatus.InitSelectPray:
                PrayStatusInitSelectPray();
                break;


            // 祈り状態( 更新処理 )：祈りを捧げるかを聞く
            case ePrayStatus.UpdateSelectPray:
                PrayStatusUpdateSelectPray();
                break;


            // 祈り状態( 終了処理 )：祈りを捧げるかを聞く
            case ePrayStatus.TermSelectPray:
                PrayStatusTermSelectPray();
                break;


            // 祈り状態( 初期化処理 )：どのスロットに記録するかを聞く
            case ePrayStatus.InitSelectSavefile:
                PrayStatusInitSelectSavefile();
                break;


            // 祈り状態( 更新処理 )：どのスロットに記録するかを聞く
            case ePrayStatus.UpdateSelectSavefile:
                PrayStatusUpdateSelectSavefile();
                break;


            // 祈り状態( 終了処理 )：どのスロットに記録するかを聞く
            case ePrayStatus.TermSelectSavefile:
                PrayStatusTermSelectSavefile();
                break;


            // 祈り状態( 初期化処理 )：上書きして保存する確認をする
            case ePrayStatus.InitCheckOverWriting:
                PrayStatusInitCheckOverWriting();
                break;


            // 祈り状態( 更新処理 )：上書きして保存する確認をする
            case ePrayStatus.UpdateCheckOverWriting:
                PrayStatusUpdateCheckOverWriting();
                break;


            // 祈り状態( 終了処理 )：上書きして保存する確認をする
            case ePrayStatus.TermCheckOverWriting:
                PrayStatusTermCheckOverWriting();
                break;


            // 祈り状態( 初期化処理 )：SEを聞く待ち
            case ePrayStatus.InitMeWait:
                PrayStatusInitMeWait();
                break;


            // 祈り状態( 更新処理 )：SEを聞く待ち
            case ePrayStatus.UpdateMeWait:
                PrayStatusUpdateMeWait();
                break;


            // 祈り状態( 終了処理 )：SEを聞く待ち
            case ePrayStatus.TermMeWait:
                PrayStatusTermMeWait();
                break;


            // 祈り状態( 初期化処理 )：書き込んでいます…の表示を書く
            case ePrayStatus.InitWriting:
                PrayStatusInitWriting();
                break;


            // 祈り状態( 更新処理 )：書き込んでいます…の表示を書く
            case ePrayStatus.UpdateWriting:
                PrayStatusUpdateWriting();
                break;


            // 祈り状態( 終了処理 )：書き込んでいます…の表示を書く
            case ePrayStatus.TermWriting:
                PrayStatusTermWriting();
                break;


            // 祈り状態( 初期化処理 )：書き込みエラーがあったときのメッセージを書く
            case ePrayStatus.InitMissWritingMessage:
                PrayStatusInitMissWritingMessage();
                break;


            // 祈り状態( 更新処理 )：書き込みエラーがあったときのメッセージを書く
            case ePrayStatus.UpdateMissWritingMessage:
                PrayStatusUpdateMissWritingMessage();
                break;


            // 祈り状態( 終了処理 )：書き込みエラーがあったときのメッセージを書く
            case ePrayStatus.TermMissWritingMessage:
                PrayStatusTermMissWritingMessage();
                break;


            // 祈り状態( 初期化処理 )：続ける？
            case ePrayStatus.InitCheckContinueAfterWriting:
                PrayStatusInitCheckContinueAfterWriting();
                break;


            // 祈り状態( 更新処理 )：続ける？
            case ePrayStatus.UpdateCheckContinueAfterWriting:
                PrayStatusUpdateCheckContinueAfterWriting();
                break;


            // 祈り状態( 終了処理 )：続ける？
            case ePrayStatus.TermCheckContinueAfterWriting:
                PrayStatusTermCheckContinueAfterWriting();
                break;


            // 祈り状態( 初期化処理 )：記録しなかったら冒険が中断される
            case ePrayStatus.InitCheckContinueNoWriting:
                PrayStatusInitCheckContinueNoWriting();
                break;


            // 祈り状態( 更新処理 )：記録しなかったら冒険が中断される
            case ePrayStatus.UpdateCheckContinueNoWriting:
                PrayStatusUpdateCheckContinueNoWriting();
                break;


            // 祈り状態( 終了処理 )：記録しなかったら冒険が中断される
            case ePrayStatus.TermCheckContinueNoWriting:
                PrayStatusTermCheckContinueNoWriting();
                break;


            // 祈り状態( 初期化処理 )：出て行っていい？
            case ePrayStatus.InitCheckExitNoWriting:
                PrayStatusInitCheckExitNoWriting();
                break;


            // 祈り状態( 更新処理 )：出て行っていい？
            case ePrayStatus.UpdateCheckExitNoWriting:
                PrayStatusUpdateCheckExitNoWriting();
                break;


            // 祈り状態( 終了処理 )：出て行っていい？
            case ePrayStatus.TermCheckExitNoWriting:
                PrayStatusTermCheckExitNoWriting();
                break;


            // 祈り状態( 終了処理 )遷移
            case ePrayStatus.Term:
                result = Term();
                break;
        }

        return result;
    }


    /// <summary>
    /// 終了処理
    /// </summary>
    public eChurchUIStatus Term()
    {
        return termStatus;
    }
    #endregion



    #region 祈り状態関係

    /// <summary>
    /// 祈り状態( 初期化処理 )
    /// </summary>
    public void PrayStatusInit()
    {
        // 祈りウィンドウを閉じて回す
        pPrayWindow.Close(3);
        pBackCloseBtn.MoveWindow(false);

        MessageWindowUtility.FadeBg(true, pColorChanger);

        // １つ目のメッセージを表示する。
        prayStatus = ePrayStatus.InitSelectPray;
    }

    /// <summary>
    /// 物理バックボタン押下時の処理を行う
    /// </summary>
    public void OnClickPhysicalBackButton()
    {
        // ⇒いいえが呼ばれうる状態の場合のみ
        if (prayStatus == ePrayStatus.UpdateSelectPray ||
            prayStatus == ePrayStatus.UpdateCheckContinueNoWriting ||
            prayStatus == ePrayStatus.UpdateCheckExitNoWriting ||
            prayStatus == ePrayStatus.UpdateCheckContinueAfterWriting ||
            prayStatus == ePrayStatus.UpdateCheckOverWriting)
        {
            // ⇒MessageWindow取得
            MessageWindow messageWindow = MessageWindowManager.Instance.Controller.WindowControl;
            // ⇒MessageWindowがありなしと表示されているか判定
            if (messageWindow != null && messageWindow.WindowStyle == MessageWindow.Style.MessageWithSelect2)
            {
                messageWindow.CallInputButton1();
            }
        }
    }


    /// <summary>
    /// 祈り状態( 初期化処理 )：祈りを捧げるかを聞く
    /// </summary>
    private void PrayStatusInitSelectPray()
    {
        // メッセージを表示する（教会、教父の場合、祈りを捧げていきますか？）
        MessageWindowUtility.Open(msgPriestID + 10,
            MessageWindow.Style.MessageClick,
            MessageWindow.Position.Upper, true, true);

        prayStatus = ePrayStatus.UpdateSelectPray;
    }


    /// <summary>
    /// 祈り状態( 更新処理 )：祈りを捧げるかを聞く
    /// </summary>
    private void PrayStatusUpdateSelectPray()
    {
        // メッセージの入力状態によって処理を分岐する
        var inputResult = MessageWindowUtility.GetInputResult();

        // 次のメッセージに遷移する場合
        if (inputResult == MessageWindowUtility.InputResult.Window)
        {
            MessageWindowUtility.PlaySendPageSe();

            // メッセージを表示する（教会、教父の場合、祈りを捧げて行きますか？またはなしで）
            MessageWindowUtility.Open(msgPriestID + 11,
                MessageWindow.Style.MessageWithSelect2,
                MessageWindow.Position.Upper, false, true);
        }


        // はいの場合
        if (inputResult == MessageWindowUtility.InputResult.Yes)
        {
            // 次の処理に移る
            prayStatus = ePrayStatus.TermSelectPray;
        }
        // いいえの場合
        else if (inputResult == MessageWindowUtility.InputResult.No)
        {
            // 「記録しなかったら冒険が中断される」かを聞く
            prayStatus = ePrayStatus.InitCheckContinueNoWriting;
        }
    }


    /// <summary>
    /// 祈り状態( 終了処理 )：祈りを捧げるかを聞く
    /// </summary>
    private void PrayStatusTermSelectPray()
    {
        prayStatus = ePrayStatus.InitSelectSavefile;
    }


    /// <summary>
    /// 祈り状態( 初期化処理 )：どのスロットに記録するかを聞く
    /// </summary>
    private void PrayStatusInitSelectSavefile()
    {
        MessageWindowUtility.FadeBg(false, pColorChanger);

        MessageWindowUtility.Open(msgPriestID + 20,
            MessageWindow.Style.Message,
            MessageWindow.Position.Upper,false, true);

        // 祈りウィンドウを開いて回す
        pPrayWindow.Open(3);
        pPrayWindow.SetWritingOfAdventure();

        // スロットの設定ウィンドウを明るくする
        UIWidget[] uiWid = pPrayWindow.gameObject.GetComponentsInChildren<UIWidget>();
        pColorChanger.ChangeBrightness(uiWid, 1f, false);

        pBackCloseBtn.MoveWindow(true);

        pPrayWindow.SetSaveButtonEnabled(true);

        // 戻る・閉じるボタンのウィンドウを明るくする
        uiWid = pBackCloseBtn.gameObject.GetComponentsInChildren<UIWidget>();
        pColorChanger.ChangeBrightness(uiWid, 1f, false);

        prayStatus = ePrayStatus.UpdateSelectSavefile;
    }


    /// <summary>
    /// 祈り状態( 更新処理 )：どのスロットに記録するかを聞く
    /// </summary>
    private void PrayStatusUpdateSelectSavefile()
    {
        // 戻るボタンが押された場合
        if (pChurchUI.PressCmnBtn == nsChurch.PressCmnBtn.Back)
        {
            // セーブボタンを押せないようにする
            pPrayWindow.SetSaveButtonEnabled(false);

            // 「記録しなかったら冒険が中断される」かを聞く
            prayStatus = ePrayStatus.InitCheckContinueNoWriting;
        }
        else
        {
            // 押したボタンの取得
            nsChurch.PrayPressBtn pressBtn = pPrayWindow.GetPressBtn();

            // スロットのボタンが押された場合
            if (pressBtn != nsChurch.PrayPressBtn.None)
            {
                // 戻る・閉じるボタンのウィンドウを透明にする
                pBackCloseBtn.MoveWindow(false);

                // 上書きしていいかの確認をする
                prayStatus = ePrayStatus.InitCheckOverWriting;

                // 文字列をセットするためにpressBtnをint型に変換する※安全策のため
                writeId = (int)pressBtn;

                // スロットを明るくする
                pPrayWindow.windowPrefabTag.tweenSpecialPlayList[writeId].PlayForward();
            }
        }
    }


    /// <summary>
    /// 祈り状態( 終了処理 )：どのスロットに記録するかを聞く
    /// </summary>
    private void PrayStatusTermSelectSavefile()
    {
    }


    /// <summary>
    /// 祈り状態( 初期化処理 )：上書きしていいかの確認をする
    /// </summary>
    private void PrayStatusInitCheckOverWriting()
    {
        // ちょっとかっこ悪いけどここでセーブデータを読む※書き込む前だから
        pPrayWindow.SetSaveDataToColumn(writeId, false, true);

        // スロットに記録するようにメッセージを変える（◯◯◯◯に記録していいですか？）
        MessageWindowUtility.Open(msgPriestID + 24,
            MessageWindow.Style.MessageWithSelect2,
            MessageWindow.Position.Upper, false, true);

        // 記録中に操作が入らないように不可にする
        pBackCloseBtn.MoveWindow(false);
        pPrayWindow.SetSaveButtonEnabled(false);

        pPrayWindow.SetWritingOfAdventure();

        prayStatus = ePrayStatus.UpdateCheckOverWriting;
    }

    
    /// <summary>
    /// 祈り状態( 更新処理 )：上書きしていいかの確認をする
    /// </summary>
    private void PrayStatusUpdateCheckOverWriting()
    {
        // メッセージの入力状態によって処理を分岐する
        var inputResult = MessageWindowUtility.GetInputResult();

        // はいを押した場合
        if (inputResult == MessageWindowUtility.InputResult.Yes)
        {
            // システムメッセージに切り替える
            MessageWindowUtility.Open(MSG_SYSTEM_ID,
                MessageWindow.Style.Message,
                MessageWindow.Position.Upper, false, true);

            // スロットの設定ウィンドウを暗くする
            UIWidget[] uiWid = pPrayWindow.gameObject.GetComponentsInChildren<UIWidget>();
            pColorChanger.ChangeBrightness(uiWid, ColorChangerSettings.DEFAULT_DARKNESS_RATE, false);

            // セーブ音を再生する
            mcsave.MCSoundPlay(0);

            prayStatus = ePrayStatus.TermCheckOverWriting;
        }
        // いいえを押した場合
        else if (inputResult == MessageWindowUtility.InputResult.No)
        {
            // スロットを暗くする
            pPrayWindow.windowPrefabTag.tweenSpecialPlayList[writeId].PlayReverse();

            // スロットを聞く状態に戻す
            prayStatus = ePrayStatus.InitSelectSavefile;
        }
    }


    /// <summary>
    /// 祈り状態( 終了処理 )：上書きしていいかの確認をする
    /// </summary>
    private void PrayStatusTermCheckOverWriting()
    {
        prayStatus = ePrayStatus.InitMeWait;
    }


    /// <summary>
    /// 祈り状態( 初期化処理 )：SEを聞く待ち
    /// </summary>
    private void PrayStatusInitMeWait()
    {
        save_sound_end_once = true;
        prayStatus = ePrayStatus.UpdateMeWait;
    }


    /// <summary>
    /// 祈り状態( 更新処理 )：SEを聞く待ち
    /// </summary>
    private void PrayStatusUpdateMeWait()
    {
        mcsave.MCSoundStep();

        if (mcsave.MCSoundEndCheck())
        {
            if (save_sound_end_once)
            {
                save_wait_sec_beg = Time.realtimeSinceStartup;
                save_wait_sec = 0.5f;
                save_sound_end_once = false;
            }

            save_wait_sec_cur = Time.realtimeSinceStartup;
            if (save_wait_sec_cur - save_wait_sec_beg >= save_wait_sec)
            {
                mcsave.MCSoundEnd();
                prayStatus = ePrayStatus.TermMeWait;
            }
        }
    }


    /// <summary>
    /// 祈り状態( 終了処理 )：SEを聞く待ち
    /// </summary>
    private void PrayStatusTermMeWait()
    {
        prayStatus = ePrayStatus.InitWriting;
    }


    /// <summary>
    /// 祈り状態( 初期化処理 )：書き込んでいます…の表示を書く
    /// </summary>
    private void PrayStatusInitWriting()
    {
        bool isStart = SaveCommonProcess.StartSave(writeId);

        // セーブ処理の開始に成功したか？
        if( isStart )
        {
            // セーブ開始
            prayStatus = ePrayStatus.UpdateWriting;
        }
        else
        {
            // エラー時メッセージへ遷移
            prayStatus = ePrayStatus.InitMissWritingMessage;
            return;
        }
    }


    /// <summary>
    /// 祈り状態( 更新処理 )：書き込んでいます…の表示を書く
    /// </summary>
    private void PrayStatusUpdateWriting()
    {
        if (SaveCommonProcess.UpdateSave() == false)
        {
            if (SaveCommonProcess.HasAnySaveError() == true)
            {
                // ※左記のサブ状態へ遷移
                prayStatus = ePrayStatus.InitMissWritingMessage;
            }
            else
            {
                prayStatus = ePrayStatus.TermWriting;
            }
        }
    }


    /// <summary>
    /// 祈り状態( 終了処理 )：書き込んでいます…の表示を書く
    /// </summary>
    private void PrayStatusTermWriting()
    {
        SaveCommonProcess.EndSave();

        // セーブスロットを暗くする
        pPrayWindow.windowPrefabTag.tweenSpecialPlayList[writeId].PlayReverse();

        // さらに冒険を続けますか？
        prayStatus = ePrayStatus.InitCheckContinueAfterWriting;
    }


    /// <summary>
    /// 祈り状態( 初期化処理 )：書き込みエラーがあったときのメッセージを書く
    /// </summary>
    private void PrayStatusInitMissWritingMessage()
    {
        // メッセージを表示する（教会、教父の場合、エラーのとき）
        MessageWindowUtility.Open(msgPriestID + 80,
            MessageWindow.Style.MessageClick,
            MessageWindow.Position.Upper,false, true);

        prayStatus = ePrayStatus.UpdateMissWritingMessage;
    }


    /// <summary>
    /// 祈り状態( 更新処理 )：書き込みエラーがあったときのメッセージを書く
    /// </summary>
    private void PrayStatusUpdateMissWritingMessage()
    {
        // メッセージの入力状態によって処理を分岐する
        var inputResult = MessageWindowUtility.GetInputResult();
        if (inputResult == MessageWindowUtility.InputResult.Window)
        {
            MessageWindowUtility.PlaySendPageSe();

            prayStatus = ePrayStatus.TermMissWritingMessage;
        }
    }


    /// <summary>
    /// 祈り状態( 終了処理 )：書き込みエラーがあったときのメッセージを書く
    /// </summary>
    private void PrayStatusTermMissWritingMessage()
    {
        // セーブスロットを暗くする
        pPrayWindow.windowPrefabTag.tweenSpecialPlayList[writeId].PlayReverse();

        // スロットを選択できる状態に戻る
        prayStatus = ePrayStatus.InitSelectSavefile;
    }


    /// <summary>
    /// 祈り状態( 初期化処理 )：さらに冒険を続けますかを聞く
    /// </summary>
    private void PrayStatusInitCheckContinueAfterWriting()
    {
        MessageWindowUtility.Open(msgPriestID + 25,
            MessageWindow.Style.MessageWithSelect2,
            MessageWindow.Position.Upper, false, true);

        pPrayWindow.SetWritingOfAdventure();

        prayStatus = ePrayStatus.UpdateCheckContinueAfterWriting;
    }


    /// <summary>
    /// 祈り状態( 更新処理 )：さらに冒険を続けますかを聞く
    /// </summary>
    private void PrayStatusUpdateCheckContinueAfterWriting()
    {
        // メッセージの入力状態によって処理を分岐する
        var inputResult = MessageWindowUtility.GetInputResult();

        // はいの場合
        if (inputResult == MessageWindowUtility.InputResult.Yes)
        {
            // 次の処理に移る
            prayStatus = ePrayStatus.TermCheckContinueAfterWriting;
        }
        // いいえの場合
        else if (inputResult == MessageWindowUtility.InputResult.No)
        {
            termStatus = eChurchUIStatus.InitExitMessage;
            prayStatus = ePrayStatus.Term;
        }
    }


    /// <summary>
    /// 祈り状態( 終了処理 )：さらに冒険を続けますかを聞く
    /// </summary>
    private void PrayStatusTermCheckContinueAfterWriting()
    {
        termStatus = eChurchUIStatus.InitLeaveChurchMessage;
        prayStatus = ePrayStatus.Term;
    }


    /// <summary>
    /// 祈り状態( 初期化処理 )：記録しなかったら冒険が中断される
    /// </summary>
    private void PrayStatusInitCheckContinueNoWriting()
    {
        MessageWindowUtility.Open(msgPriestID + 21,
            MessageWindow.Style.MessageClick,
            MessageWindow.Position.Upper, true, true);

        UIWidget[] uiWid = pPrayWindow.gameObject.GetComponentsInChildren<UIWidget>();
        pColorChanger.ChangeBrightness(uiWid, ColorChangerSettings.DEFAULT_DARKNESS_RATE, false);

        pBackCloseBtn.MoveWindow(false);

        prayStatus = ePrayStatus.UpdateCheckContinueNoWriting;
    }


    /// <summary>
    /// 祈り状態( 更新処理 )：記録しなかったら冒険が中断される
    /// </summary>
    private void PrayStatusUpdateCheckContinueNoWriting()
    {
        // メッセージの入力状態によって処理を分岐する
        var inputResult = MessageWindowUtility.GetInputResult();

        // 次のメッセージに移る場合
        if (inputResult == MessageWindowUtility.InputResult.Window)
        {
            MessageWindowUtility.PlaySendPageSe();

            MessageWindowUtility.Open(msgPriestID + 23,
                MessageWindow.Style.MessageWithSelect2, 
                MessageWindow.Position.Upper, false, true);
        }


        // はいの場合
        if (inputResult == MessageWindowUtility.InputResult.Yes)
        {
            // 次の処理に移る
            prayStatus = ePrayStatus.TermCheckContinueNoWriting;
        }
        // いいえの場合
        else if (inputResult == MessageWindowUtility.InputResult.No)
        {
            // 出て行っていいかを聞く
            prayStatus = ePrayStatus.InitCheckExitNoWriting;
        }
    }


    /// <summary>
    /// 祈り状態( 終了処理 )：記録しなかったら冒険が中断される
    /// </summary>
    private void PrayStatusTermCheckContinueNoWriting()
    {
        termStatus = eChurchUIStatus.InitLeaveChurchMessage;
        prayStatus = ePrayStatus.Term;
    }


    /// <summary>
    /// 祈り状態( 初期化処理 )：出て行っていい？
    /// </summary>
    private void PrayStatusInitCheckExitNoWriting()
    {
        MessageWindowUtility.Open(msgPriestID + 27,
            MessageWindow.Style.MessageClick, 
            MessageWindow.Position.Upper, true, true);

        prayStatus = ePrayStatus.UpdateCheckExitNoWriting;
    }


    /// <summary>
    /// 祈り状態( 更新処理 )：出て行っていい？
    /// </summary>
    private void PrayStatusUpdateCheckExitNoWriting()
    {
        // メッセージの入力状態によって処理を分岐する
        var inputResult = MessageWindowUtility.GetInputResult();

        // 次のメッセージに移る場合
        if (inputResult == MessageWindowUtility.InputResult.Window)
        {
            MessageWindowUtility.PlaySendPageSe();

            MessageWindowUtility.Open(msgPriestID + 28,
                MessageWindow.Style.MessageWithSelect2, 
                MessageWindow.Position.Upper, false, true);
        }


        // はいの場合
        if (inputResult == MessageWindowUtility.InputResult.Yes)
        {
            // 次の処理に移る
            prayStatus = ePrayStatus.TermCheckExitNoWriting;
        }
        // いいえの場合
        else if (inputResult == MessageWindowUtility.InputResult.No)
        {
            // スロットを選ぶ状態に戻る
            prayStatus = ePrayStatus.InitSelectSavefile;
        }
    }


    /// <summary>
    /// 祈り状態( 終了処理 )：出て行っていい？
    /// </summary>
    private void PrayStatusTermCheckExitNoWriting()
    {
        termStatus = eChurchUIStatus.InitExitMessage;
        prayStatus = ePrayStatus.Term;
    }

    #endregion
}
