/*
 * Tracks physical key releases (currently only Escape) and routes them to the most recently
 * registered UI component through a stack. Init allocates the key status array, the stack and an
 * AnywhereInput, and Term clears and releases them. Each frame CheckPhysicalButton resets the
 * statuses and records key-up events, but only on Windows player, Windows editor and Android.
 * IsPressed and IsPressedEscape read those statuses. Components register with PushInterface and
 * unregister with PopInterface. SendMessagePressPhysicalButton sends each released key's method
 * name to the top entry. CanOpenQuitDialog asks the top entry, or AnywhereInput when the stack is
 * empty, whether the quit dialog may open.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 物理ボタン判定き管理クラス
///     - SystemMenuManagerから分離
/// </summary>
public class PhysicalButtonManager
{
    // 現在サポートしている物理ボタンの種類
    private const int TYPE_BACKBUTTON = 1;

    // 検出対象キーステータス
    private bool[] chekKeyStatus;

    /// <summary>
    /// Last-in first-out registry: only the top entry (Peek) receives key messages and decides
    /// quit-dialog permission, so a dialog opened over another takes over until it is popped.
    /// </summary>
    protected Stack<StackPressPhysicalButton> stackPressPhysicalButton;

    // ---------------
    //
    //  確認用のキーを追加する場合には、ここに
    //
    // ---------------
    // 検査するKeyCodeの候補
    private CheckPhysicalKey[] checkKeyTBL =
    {
        new CheckPhysicalKey(KeyCode.Escape, "OnClickPhysicalBackButton"),
    };

    /// <summary>
    /// Fallback that CanOpenQuitDialog consults when no component is stacked; it is created in Init
    /// and disposed in Term.
    /// </summary>
    private AnywhereInput anywhereInput = null;


    public void Init()
    {
        // 配列確保
        if (chekKeyStatus == null)
        {
            // Sized to match checkKeyTBL so that status index i always refers to table entry i; it
            // is allocated only once, so repeated Init calls reuse it.
            chekKeyStatus = new bool[checkKeyTBL.Length];
        }

        // デフォルト設定
        ClearKeyStatus();

        if (null == stackPressPhysicalButton)
        {
            // A repeated Init keeps the existing stack, but the ClearInterface call below still
            // empties it.
            stackPressPhysicalButton = new Stack<StackPressPhysicalButton>();
        }

        // Stack初期化
        ClearInterface();

        if (null == anywhereInput)
        {
            anywhereInput = new AnywhereInput();
        }
    }


    /// <summary>
    /// After Term, the status array and stack are null, so the methods that read them directly need
    /// Init to run again first.
    /// </summary>
    public void Term()
    {
        // 配列開放
        if (null != chekKeyStatus)
        {
            ClearKeyStatus();
            chekKeyStatus = null;
        }

        if (null != stackPressPhysicalButton)
        {
            ClearInterface();
            stackPressPhysicalButton = null;
        }

        if (null != anywhereInput)
        {
            anywhereInput.Dispose();
            anywhereInput = null;
        }
    }

    /// <summary>
    /// Only components implementing IControlPhysicalButton are stacked; any failed check logs a
    /// warning and leaves the stack unchanged.
    /// </summary>
    public void PushInterface(Component target)
    {
        if (null != stackPressPhysicalButton && null != target)
        {
            if (target is IControlPhysicalButton)
            {
                if (null != target.gameObject)
                {
                    // Stores the GameObject as the SendMessage target and the component for the
                    // CanOpenQuitDialog query.
                    StackPressPhysicalButton stackButton = new StackPressPhysicalButton(target.gameObject, target, TYPE_BACKBUTTON);
                    stackPressPhysicalButton.Push(stackButton);
                }
                else
                {
                    UIDebug.LogWarning(target + "は、GameObjectを持っていない。");
                }
            }
            else
            {
                UIDebug.LogWarning(target + "は、IControlPhysicalButtonを継承していない。");
            }
        }
        else
        {
            UIDebug.LogWarning("Stackが準備されていない、または、登録対象がnullです。");
        }
    }
    /// <summary>
    /// Removes the top entry and returns its GameObject; with an empty or missing stack it logs a
    /// warning and returns null.
    /// </summary>
    public GameObject PopInterface(Component target = null)
    {
        GameObject ret = null;

        if (null != stackPressPhysicalButton)
        {
            if (stackPressPhysicalButton.Count >= 1)
            {
                StackPressPhysicalButton popButton = stackPressPhysicalButton.Pop();
                ret = popButton.gameObjectTarget;
            }
            else
            {
                UIDebug.LogWarning("Stackが空です。");
            }
        }
        else
        {
            UIDebug.LogWarning("Stackが準備されていない。");
        }

        return ret;
    }

    public void ClearInterface()
    {
        if (null != stackPressPhysicalButton)
        {
            stackPressPhysicalButton.Clear();
        }
    }


    // 物理ボタン（例：ESC）をチェック
    public void CheckPhysicalButton()
    {
        //---------------------
        // 物理ボタンの判定
        //---------------------
        ClearKeyStatus();

        // Statuses were reset first, so a key reads as pressed only in the frame its release is
        // seen: Escape released in frame N sets index 0 true in N and false again in N+1. On other
        // platforms every status stays false.
        if (
            (Application.platform == RuntimePlatform.WindowsPlayer) ||
            (Application.platform == RuntimePlatform.WindowsEditor) ||
            (Application.platform == RuntimePlatform.Android)
           )
        {
            for (int i = 0; i < this.checkKeyTBL.Length; ++i)
            {
                // GetKeyUp fires on release, so a held key registers nothing until it is let go.
                if (Input.GetKeyUp(checkKeyTBL[i].key))
                {
                    UIDebug.Log("Input.GetKeyUp(" + this.checkKeyTBL[i].key.ToString() + ") is true.");

                    chekKeyStatus[i] = true;
                }
            }
        }

    }

    // キーステータスのクリア
    public void ClearKeyStatus()
    {
        // Init must have run, because the array is allocated there.
        for (int i = 0; i < chekKeyStatus.Length; ++i)
        {
            chekKeyStatus[i] = false;
        }
    }

    // 指定のキーのステータスを返す
    public bool IsPressed(KeyCode targetKey)
    {
        bool ret = false;

        for (int i = 0; i < chekKeyStatus.Length; ++i)
        {
            // A key not in the table matches no entry, and the method returns false.
            if (this.checkKeyTBL[i].key == targetKey)
            {
                ret = chekKeyStatus[i];
                break;
            }
        }

        return ret;
    }

    // ESCキー検出確認用
    public bool IsPressedEscape()
    {
        // Relies on Escape being entry 0 of checkKeyTBL.
        return chekKeyStatus[0];
    }

    public bool CanOpenQuitDialog()
    {
        bool ret = false;

        // Same platform filter as CheckPhysicalButton; elsewhere the result is false.
        if (
            (Application.platform == RuntimePlatform.WindowsPlayer) ||
            (Application.platform == RuntimePlatform.WindowsEditor) ||
            (Application.platform == RuntimePlatform.Android)
            )
        {
            // 押されたときに、Interfaceをチェック
            if (stackPressPhysicalButton.Count >= 1)
            {
                // Peek rather than Pop, so the entry stays registered after being asked.
                StackPressPhysicalButton temp = stackPressPhysicalButton.Peek();

                // ダウンキャストして、
                IPhysicalBackButton tempInterface = (IPhysicalBackButton)(object)temp.interfaceTarget;
                if (tempInterface != null)
                {
                    // 実際にチェックしてい。
                    ret = tempInterface.CanOpenQuitDialog();
                }                
            }
            else 
            {
                // With no stacked component, permission comes from AnywhereInput.
                if (anywhereInput != null)
                {
                    ret = anywhereInput.CanOpenQuitDialog();
                }
            }
        }

        return ret;
    }

    //
    // ダイアログ等を閉じるために、
    //
    public void SendMessagePressPhysicalButton()
    {
        // 押されたときに、
        if (stackPressPhysicalButton.Count >= 1)
        {
            // Only the top entry is messaged; each key whose status is true sends its table method
            // name, e.g. Escape sends "OnClickPhysicalBackButton". This must follow
            // CheckPhysicalButton in the same frame, or no status is set.
            StackPressPhysicalButton temp = stackPressPhysicalButton.Peek();

            // チェックされたKeyに対応する、イベントを発行
            GameObject tempGo = temp.gameObjectTarget;
            if (null != tempGo)
            {
                for (int i = 0; i < chekKeyStatus.Length; ++i)
                {
                    if (chekKeyStatus[i])
                    {
                        UIDebug.Log("SendMessage:Escape");
                        tempGo.SendMessage(this.checkKeyTBL[i].funcName);
                    }
                }
            }
        }
    }

    // ダイアログのOpen
    public void SendMessageOpenQuitDialog()
    {
        Debug.LogWarning ("Open! QuitDialog.");

        // 押されたときに、
        if (null != QuitDialogFlow.Get())
        {
            // The dialog opens only when QuitDialogFlow.Get() returns an instance.
            QuitDialogFlow.Get().OpenQuitDialog();
        }
    }

    //
    // 物理キーの対応テーブル
    //
    struct CheckPhysicalKey
    {
        public KeyCode key;
        public string funcName;

        public CheckPhysicalKey(KeyCode k, string n)
        {
            key = k;
            funcName = n;
        }
    }

    //
    // interfaceとGameObjectのペア
    // 
    protected struct StackPressPhysicalButton
    {
        public GameObject gameObjectTarget;
        public Component interfaceTarget;
        /// <summary>
        /// Always TYPE_BACKBUTTON, as set by PushInterface.
        /// </summary>
        public int type;

        public StackPressPhysicalButton(GameObject obj, Component compo, int t)
        {
            gameObjectTarget = obj;
            interfaceTarget = compo;
            type = t;
        }
    }

}
