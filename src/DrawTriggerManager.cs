/*
 * Routes redraw requests to UI callbacks stored in a three-level table indexed by category,
 * sub-category and parameter. Callers register DrawCallback delegates into a slot. CallEvent only
 * sets that slot's bit in a parallel BitArray table and raises a flag. The next Update walks every
 * bit, invokes the delegates of set bits once and clears them, so several requests in one frame
 * collapse into a single call. CallEventImmediate skips the queue and invokes at once, and the
 * first instance to wake is published through the static field for Get.
 */
using System;
using System.Collections;

/// <summary>
/// 描画トリガーを管理
/// </summary>
public class DrawTriggerManager : UnityEngine.MonoBehaviour
{
    public static DrawTriggerManager instance = null;

    /// <summary>
    /// Jagged table [type][middle index][parameter]; only the slots allocated in MakeDelegateTable
    /// exist, so AddDelegate or CallEvent on any other index fails with an exception.
    /// </summary>
    DrawCallback[][][] callMethod;
    /// <summary>
    /// Argument passed to every callback; it is set to 0 in Awake and not changed anywhere else in
    /// this class.
    /// </summary>
    int optValue;
    /// <summary>
    /// Pending flags shaped like callMethod but with a BitArray as the last level, so
    /// baDim[t][m].Get(s) marks the request for callMethod[t][m][s].
    /// </summary>
    BitArray[][] baDim;
    /// <summary>
    /// Set by CallEvent and consumed by Update, so the table walk runs only in frames that had a
    /// request.
    /// </summary>
    bool UpdateEventCall;


    #region static関数

    public static DrawTriggerManager Get()
    {
        return instance;
    }
    #endregion

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            UnityEngine.Debug.LogWarning("DrawTriggerManager:instance is exist.");
        }
        UpdateEventCall = false;
        optValue = 0;
        // Both tables are built before anything can register or queue. Every entry added to one
        // must be added to the other with the same sizes, because UpdateEventCaller takes its
        // lengths from baDim and indexes callMethod with them.
        MakeDelegateTable();
        MakeBitFlagTable();
    }

    /// <summary>
    /// デリゲートの動的な配列を生成
    /// </summary>
    void MakeDelegateTable()
    {
        callMethod = new DrawCallback[(int)DrawTrg.Type.Num][][];

        //Dim1
        {

            //Dim2
            {

                callMethod[(int)DrawTrg.Type.CharStatus] = new DrawCallback[(int)DrawTrg.TypeCharStatus.Num][];

                //Dim3
                {
                    callMethod[(int)DrawTrg.Type.CharStatus][(int)DrawTrg.TypeCharStatus.CharacterTab] = new DrawCallback[(int)DrawTrg.StatusParam.Num];

                }

            }


        }

    }

    /// <summary>
    /// ビットフラグのテーブルを生成
    /// </summary>
    void MakeBitFlagTable()
    {

        baDim = new BitArray[(int)DrawTrg.Type.Num][];

        //Dim1
        {

            //Dim2
            {

                baDim[(int)DrawTrg.Type.CharStatus] = new BitArray[(int)DrawTrg.TypeCharStatus.Num];

                //Dim3
                {
                    baDim[(int)DrawTrg.Type.CharStatus][(int)DrawTrg.TypeCharStatus.CharacterTab] = new BitArray((int)DrawTrg.StatusParam.Num);

                }

            }


        }
    }

    void Update()
    {
        if (UpdateEventCall)
        {
            UpdateEventCall = false;
            UpdateEventCaller();
        }
    }

    /// <summary>
    /// 外部からデリゲートを登録
    /// </summary>
    /// <param name="method"></param>
    /// <param name="type"></param>
    /// <param name="middleIndex"></param>
    /// <param name="smallIndex"></param>
    public void AddDelegate(DrawCallback method, DrawTrg.Type type, int middleIndex, int smallIndex)
    {
        // Multicast combine: adding the same method twice makes it run twice per event.
        callMethod[(int)type][middleIndex][smallIndex] += method;
    }

    /// <summary>
    /// 登録デリゲートを削除
    /// </summary>
    /// <param name="method"></param>
    /// <param name="type"></param>
    /// <param name="middleIndex"></param>
    /// <param name="smallIndex"></param>
    public void RemoveDelegate(DrawCallback method, DrawTrg.Type type, int middleIndex, int smallIndex)
    {
        // Removes one registration of method; removing one that was never added leaves the slot
        // unchanged.
        callMethod[(int)type][middleIndex][smallIndex] -= method;
    }

    /// <summary>
    /// 指定要素に登録されている全てのデリゲートを削除
    /// </summary>
    /// <param name="type"></param>
    /// <param name="middleIndex"></param>
    /// <param name="smallIndex"></param>
    public void RemoveAllDelegate(DrawTrg.Type type, int middleIndex, int smallIndex)
    {
        // Drops every delegate in the slot; queued bits for it are then skipped silently until
        // something is added again.
        callMethod[(int)type][middleIndex][smallIndex] = null;
    }

    /// <summary>
    /// イベント呼び出しを行う
    /// </summary>
    /// <param name="type"></param>
    /// <param name="middleIndex"></param>
    /// <param name="smallIndex"></param>
    public void CallEvent(DrawTrg.Type type, int middleIndex, int smallIndex)
    {
        // Only marks the slot; the callbacks run in the next Update, not during this call.
        baDim[(int)type][middleIndex].Set(smallIndex, true);
        UpdateEventCall = true;
    }

    public void CallEventImmediate(DrawTrg.Type type, int middleIndex, int smallIndex)
    {
        // Unlike the queued path, a slot with no delegates logs a warning here instead of being
        // skipped.
        if ( callMethod[(int)type][middleIndex][smallIndex] != null ) {
            callMethod[(int)type][middleIndex][smallIndex](optValue);
        } else {
            UnityEngine.Debug.LogWarning( string.Format( "CallEventImmediate:No Delegate:{0} {1} {2}", type, middleIndex, smallIndex ) );
        }
    }

    /// <summary>
    /// イベント呼び出しを更新
    /// </summary>
    void UpdateEventCaller()
    {
        // Dim
        {
            // Walks every category, so each baDim[dim1] must have been allocated in
            // MakeBitFlagTable.
            for (int dim1 = 0; dim1 < baDim.Length; ++dim1)
            {
                int len1 = baDim[dim1].Length;
                // Dim2
                for (int dim2 = 0; dim2 < len1; ++dim2)
                {
                    int len2 = baDim[dim1][dim2].Length;
                    BitArray row = (BitArray)baDim[dim1][dim2].Clone();
                    // The row is cleared before its callbacks run, including set bits whose
                    // slot had no delegate, so such requests are dropped rather than kept for
                    // later.
                    baDim[dim1][dim2].SetAll(false);   // Dim2の全ての要素をfalseにする
                    // Dim 3
                    for (int dim3 = 0; dim3 < len2; ++dim3)
                    {
                        bool paramIsUpdate = row.Get(dim3);
                        // 立てられたフラグのイベントを呼び出す
                        if (paramIsUpdate && callMethod[dim1][dim2][dim3] != null)
                        {
                            callMethod[(dim1)][dim2][dim3](optValue);
                        }

                    }
                }
            }
        }
    }



    /// <summary>
    /// ビット配列をデバッグ表示
    /// </summary>
    /// <param name='bary'>
    /// Bary.
    /// </param>
    void PrintBitArray(BitArray bary)
    {

        System.String str = System.String.Empty;
        foreach (bool elem in bary)
        {
            // Each bit is prepended, so bit 0 ends up rightmost; bits true, false, false print as
            // "001".
            str = (elem == true ? "1" : "0") + str;
        }

        UnityEngine.Debug.Log(str);
    }


}

/// <summary>
/// Index enums for both tables; each Num member is the count used to size an array level, so new
/// members must go before Num.
/// </summary>
public class DrawTrg
{
    public enum Type
    {
        CharStatus,

        Num,
    }
    public enum TypeCharStatus
    {
        CharacterTab,


        Num,
    }

    public enum StatusParam
    {
        All,

        Num,
    }


}
