/*
 * Drives a radio-button list panel by working out, from camera ray hits and the input count, when
 * a touch picks one of the list items. CheckTouch chooses between press mode, which reports a hit
 * as soon as a touch lands on an item, and release mode, which tracks the item under the finger
 * each call and reports it when the input count falls to zero. Both modes write the hit's world
 * position into nowTouchPos. Other methods enable or disable items, select the first enabled item
 * from a start index, and pass tap triggers on to optional delegates.
 */
using UnityEngine;

public class UIAreaItemPanelRadioButton : UIAreaItemPanelRadioButtonBase
{
    public delegate void OnActiveDelegate();
    

    /// <summary>
    /// Edge state for release mode, worked out in CheckTouchOff by comparing the current input
    /// count with the count from the previous call.
    /// </summary>
    private enum CheckTouchStatus
    {
        ContinueNoTouch = 0,
        JustTouchOn,
        ContinueTouch,
        JustTouchOff,
    }

    private CheckTouchStatus    checkTouchStatus = CheckTouchStatus.ContinueNoTouch;
    /// <summary>
    /// Input count from the previous CheckTouchOff call; it is only updated while release mode is
    /// in use.
    /// </summary>
    private int                 lastInputCount;
    /// <summary>
    /// List item under the touch at the last check while touching, or null if the touch is not on
    /// any item.
    /// </summary>
    private GameObject          lastTouchObj;
    private Vector2             lastTouchPos;
    /// <summary>
    /// Either delegate may stay null, and the matching trigger then does nothing.
    /// </summary>
    private OnActiveDelegate    onceTapDelegate;
    private OnActiveDelegate    twiceTapDelegate;


    



    // アクティブ設定
    protected override void SetButtonActive( UIRadioButton target, bool sw)
    {
        // Only the radio button's Value is set here; its controlIsEnabled flag is left as it is.
        target.Value = sw;
    }

    // アクティブ設定
    protected override bool GetControlIsEnabled( UIRadioButton target)
    {
        UIDebug.LogWarning("override GetControlIsEnabled");
        return target.controlIsEnabled;
    }

    // アクティブ設定
    protected override void SetControlIsEnabled( UIRadioButton target, bool sw)
    {
        UIDebug.LogWarning("override SetControlIsEnabled");

        // コントロールをセット
        target.controlIsEnabled = sw;
    }


    // カラー設定
    protected override void SetColor(UIRadioButton target, Color c)
    {
        UIDebug.LogWarning("override SetColor");
    }


    // ---------------------------------------
    // リストのアイテムのアクティブを設定する。
    // すべてのリストアイテム
    public void     DisableListbaseItem( bool sw)
    {
        // Applies the per-index overload to every item, changing both the look and the control
        // flag.
        for (int i = 0; i < listItems.Length; i++)
        {
            // アクティブ設定
            DisableListbaseItem( i, sw);
        }
    }
    // 指定index
    public void     DisableListbaseItem(int index, bool sw)
    {
        // アイテム取得
        UIRadioButton   item = listItems[index];

        // 見た目有効無効
        ListItemEnable(index, sw);

        // コントロール有効無効
        item.controlIsEnabled = sw;
    }

    /// <summary>
    /// 指定されたインデックスから、活性なラジオボタンを探して、
    /// そこをアクティブにする。
    /// </summary>
    public int      SetFirstActiveRadioButton( int index)
    {
        // Stays -1 when no enabled item is found, and the caller gets -1 back.
        int selectIndex = -1;

        int currentIndex = index;

        // 活性である、ラジオボタンを見つける。
        // 同じところへ戻ってきたら終了する。
        bool loopCheckFlag = true;
        // Walks forward from index and wraps to 0; index must lie within listItems. For example,
        // with 4 items, start 2 and only item 0 enabled, it checks 2 and 3, wraps to 0 and selects
        // 0. If none are enabled, it gets back to 2 and stops.
        while (loopCheckFlag)
        {
            // アクティブフラグがONならば、
            // アクティブにするインデックスだ。
            if (listItems[currentIndex].controlIsEnabled)
            {
                selectIndex = currentIndex;

                // ループ抜ける
                loopCheckFlag = false;
                break;
            }

            // インデックスを進める
            ++currentIndex;

            // 上限を超えたら、最初に戻す
            if (listItems.Length <= currentIndex)
            {
                currentIndex = 0;
            }

            // 元のインデックスへ戻ってきたら、
            if (currentIndex == index)
            {
                // ループ抜ける
                loopCheckFlag = false;
                break;
            }
        }

        // 選択インデックスが有効ならば、
        if (0 <= selectIndex)
        {
            // 選択したラジオボタンをＯＮにする
            listItems[selectIndex].Value = true;
        }

        return selectIndex;
    }

    /// <summary>
    /// Clears the touch state in progress, then makes every list item look enabled and accept input
    /// again.
    /// </summary>
    public void     Reset()
    {
        // 現在操作中の補間をリセット
        ResetNowTouchButtonFromOutside(true);

        for (int i = 0; i < listItems.Length; i++)
        {
            // リストボタンを有効にする
            ListItemEnable( i, true);

            // 各ラジオボタンを有効にする
            UIRadioButton   item = listItems[i];
            item.controlIsEnabled =  true;
        }
    }

    protected override bool CheckTouch()
    {
        bool ret = false;

        // With no touch down, only release mode goes on, because a release is spotted on the call
        // where the input count has just fallen to zero.
        if ( IsTouchNow() == false && checkSelectType != CHECK_SELECT_TYPE.RELEASED)
        {
            return false;
        }


        // 有効判定があり、
        if ( IsEnableBlockInput() == true)
        {
            // 入力ブロック中だったら、
            if ( UICamera.IsBlockInput() == true)
            {
                // 処理しない
                return ret;
            }
        }

        // Any select type other than PRESSED or RELEASED leaves ret false.
        if ( checkSelectType == CHECK_SELECT_TYPE.PRESSED)
        {
            ret = CheckTouchOn();
        }
        else if( checkSelectType == CHECK_SELECT_TYPE.RELEASED)
        {
            ret = CheckTouchOff();
        }

        return ret;
    }

    /// <summary>
    /// Takes the first ray hit whose object is a list item's GameObject, stores its position and
    /// reports true; hits on other objects are skipped.
    /// </summary>
    private bool CheckTouchOn()
    {
        // RayHitObject情報を取得する
        RayHitInfo      hitInfo = UICamera.GetRayHitInf();
        int             count = hitInfo.GetRayHitObjectCount();
        for (int i = 0; i < count; i++)
        {
            // 対象取得
            RayHitObjectInfo.RayHitObject   targetHitObj = hitInfo.GetRayHitObject(i);

            // ゲームオブジェクト確認
            if (targetHitObj.hitGameObject != null)
            {
                for (int j = 0; j < listItems.Length; j++)
                {
                    if (targetHitObj.hitGameObject == listItems[j].gameObject)
                    {
                        // ワールド座標の位置を補完しておく
                        nowTouchPos = targetHitObj.hitPosition;

                        return true;
                    }
                }
            }

        }

        return false;
    }

    // タッチ中かどうか
    protected override bool IsTouchNow()
    {
        bool isTouchNow = false;

        if (UICamera.InputCount > 0)
        {
            isTouchNow = true;
        }

        return isTouchNow;
    }


    private bool CheckTouchOff()
    {
        bool retVal = false;

        // For example, counts of 0, 1, 1, 0 over four calls give JustTouchOn, ContinueTouch, then
        // JustTouchOff.
        int inputCount = UICamera.InputCount;

        // タッチ状態判別
        if (inputCount == 0)
        {
            // 前回も「０」 なら
            if (lastInputCount == 0)
            {
                // 全く触っていない
                checkTouchStatus = CheckTouchStatus.ContinueNoTouch;
            }
            else
            {
                // 今離した
                checkTouchStatus = CheckTouchStatus.JustTouchOff;
            }
        }
        else
        {
            // 前回「０」 なら
            if (lastInputCount == 0)
            {
                // 今タッチした
                checkTouchStatus = CheckTouchStatus.JustTouchOn;
            }
            else
            {
                // 継続タッチ中
                checkTouchStatus = CheckTouchStatus.ContinueTouch;
            }
        }

        switch (checkTouchStatus)
        {
            // 触っていない
            case CheckTouchStatus.ContinueNoTouch:
                break;

            // はなした
            case CheckTouchStatus.JustTouchOff:
                {
                    // 離しチェック
                    retVal = SetTouchOffObject();

                    // 情報クリア
                    ClearLastTouchObject();
                }
                break;

            // タッチした
            case CheckTouchStatus.JustTouchOn:
                {
                    // 情報クリア
                    ClearLastTouchObject();

                    // 最新のオブジェクトをチェックする
                    CheckLastTouchObject();
                }
                break;

            // 今もタッチしている
            case CheckTouchStatus.ContinueTouch:
                {
                    // 最新のオブジェクトをチェックする
                    CheckLastTouchObject();
                }
                break;
        }

        // 最新状態に更新
        lastInputCount = inputCount;

        return retVal;
    }

    private void ClearLastTouchObject()
    {
        lastTouchObj = null;
        lastTouchPos = Vector2.zero;
    }

    // 最新情報をチェックする
    private bool CheckLastTouchObject()
    {
        // RayHitObject情報を取得する
        RayHitInfo      hitInfo = UICamera.GetRayHitInf();
        int             count = hitInfo.GetRayHitObjectCount();
        // Records the first ray hit that lands on a list item; if there is none, the stored object
        // and position are cleared.
        for (int i = 0; i < count; i++)
        {
            // 対象取得
            RayHitObjectInfo.RayHitObject   targetHitObj = hitInfo.GetRayHitObject(i);

            // ゲームオブジェクト確認
            if (targetHitObj.hitGameObject != null)
            {
                for (int j = 0; j < listItems.Length; j++)
                {
                    if (targetHitObj.hitGameObject == listItems[j].gameObject)
                    {
                        // ワールド座標の位置を補完しておく
                        lastTouchPos = targetHitObj.hitPosition;
                        lastTouchObj = listItems[j].gameObject;

                        // 正解
                        return true;
                    }
                }
            }
        }

        // クリア
        ClearLastTouchObject();

        // 不正解
        return false;
    }

    // 離した時のオブジェクトを再取得
    private bool SetTouchOffObject()
    {
        // Hands the position recorded while touching to nowTouchPos, because on release the input
        // count is zero.
        bool retVal = false;

        // lastTouchObjがあれば
        if (lastTouchObj != null)
        {
            // 再取得する。
            nowTouchPos = lastTouchPos;

            retVal = true;
        }

        return retVal;
    }




    /// <summary>
    /// デリゲートをセットする
    /// </summary>
    /// <param name="dlg">OnActiveDelegateのデリゲート</param>
    public void     SetOnceTapDelegate(OnActiveDelegate dlg)
    {
        // タップデリゲートにセットする
        onceTapDelegate = dlg;
    }

    /// <summary>
    /// デリゲートをセットする
    /// </summary>
    /// <param name="dlg">OnActiveDelegateのデリゲート</param>
    public void SetTwiceTapDelegate(OnActiveDelegate dlg)
    {
        // ダブルタップデリゲートにセットする。
        twiceTapDelegate = dlg;
    }

    /// <summary>
    /// タップトリガー有効かどうかのトリガー
    /// </summary>
    protected override void OnOnceTapTriggerActive()
    {
        // Calls the once-tap delegate only if one has been set.
        if (onceTapDelegate != null)
        {
            onceTapDelegate();
        }
    }

    // ダブルタップ用
    protected override void OnTwiceTapTriggerActive()
    {
        // Calls the twice-tap delegate only if one has been set.
        if (twiceTapDelegate != null)
        {
            twiceTapDelegate();
        }
    }



}
