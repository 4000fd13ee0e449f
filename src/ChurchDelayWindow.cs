using UnityEngine;

/// <summary>
/// 教会ウィンドウ委譲元クラス
/// ウィンドウの出し入れを管理するする
/// もし、出たり入れたりした際に他にも何かしたいなら
/// 委譲専用のクラスを作成して対応してください。
/// </summary>
public class ChurchDelayWindow : GUIDelayWindow
{
    #region メンバ変数
    /// <summary>
    /// ウィンドウを開いたか
    /// </summary>
    protected bool openFlg;

    /// <summary>
    ///  ウィンドウを動かしてるか
    /// </summary>
    protected bool moveFlg;
    #endregion

    #region 基本処理

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public ChurchDelayWindow()
    {
        openFlg = false;
        moveFlg = false;
    }

    /// <summary>
    /// ロードを開始する
    /// </summary>
    /// <param name="syn">同期ロードする？</param>
    /// <returns>ロードが終了しているかどうか
    ///          
    ///          syn = false（非同期でロードする）：
    ///          このフレーム中にロードが終了しているかどうかを返す。
    ///          
    ///          syn = true（同期ロードする）：
    ///          ロードが終了したら、true
    ///          </returns>
    public bool Load(bool syn)
    {
        Load();

        if (syn == true)
        {
            while (IsLoaded == false)
            {
                App.assetManager.Update();
            }
        }

        return IsLoaded;
    }


    /// <summary>
    /// ウィンドウを開く
    /// </summary>
    /// <param name="move_no">移動パターンの種類</param>
    /// <returns>ウィンドウを動かしたか
    /// </returns>
    public virtual bool Open(int move_no = 0)
    {
        bool result;

        if (openFlg == false)
        {
            moveFlg = true;
            MoveWindowAndFinished(true, gameObject, "MoveFinishCallback", move_no);
            openFlg = true;

            result = true;
        }
        else
        {
            result = false;
        }

        return result;
    }


    /// <summary>
    /// ウィンドウを閉じる
    /// </summary>
    /// <param name="move_no">移動パターンの種類</param>
    /// <returns>ウィンドウを動かしたか
    /// </returns>
    public virtual bool Close(int move_no = 0)
    {
        bool result;

        if (openFlg == true)
        {
            moveFlg = true;
            MoveWindowAndFinished(false, gameObject, "MoveFinishCallback", move_no);
            openFlg = false;

            result = true;
        }
        else
        {
            result = false;
        }

        return result;
    }

    /// <summary>
    /// 移動終了コールバック
    /// </summary>
    private void MoveFinishCallback()
    {
        moveFlg = false;
    }
    #endregion

    #region 入出力関係

    /// <summary>
    /// TweenのCallBackを使って移動させる
    /// </summary>
    /// <param name="sw">スイッチ</param>
    /// <param name="callTarget">コールするオブジェクト</param>
    /// <param name="callMethod">コールするメソッド</param>
    /// <param name="twn_list_id">移動パターンId</param>
    public virtual void MoveWindowAndFinished(bool sw,
                                              GameObject callTarget,
                                              string callMethod,
                                              int twn_list_id)
    {
        // Tweenの終了時に呼ばれるメソッドを登録
        SetPrefabTagTweenWhinished(twn_list_id, callTarget, callMethod);

        // 座標移動
        windowPrefabTag.tweenList[twn_list_id].Play(sw);
    }
    #endregion

    #region プロパティ

    /// <summary>
    /// ウィンドウが移動中かを返す
    /// </summary>
    /// <returns>true：移動中、false：移動終了</returns>
    public bool IsMove
    {
        get
        {
            return moveFlg;
        }
    }


    /// <summary>
    /// ウィンドウが開いているかを返す
    /// </summary>
    /// <returns>true：開いている、false：閉じている</returns>
    public bool IsOpen
    {
        get
        {
            return openFlg;
        }
    }

    /// <summary>
    /// オブジェクトを削除する
    /// </summary>
    public void Destroy()
    {
        TweenFinished();
    }
    #endregion
}
