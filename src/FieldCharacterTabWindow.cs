/*
 * Four radio-button character tabs. PostCreate binds each tab's click invoke, by method name, to
 * WhenClick0 through WhenClick3; these pass the tab index to the delegate set through
 * SetClickDelegate. Each radio button is also tagged with its index and given
 * ValueChangedDelegate. Changes made from code go through Selected or SetAllTabValue, which raise
 * the inherited blockDelegate only around the assignment. All mode turns on every tab and
 * remembers the earlier selection so it can be restored.
 */
using UnityEngine;

[ExecuteInEditMode]
public class FieldCharacterTabWindow : CharacterTabWindow
{
    public delegate void ClickDelegate(int index);
    private ClickDelegate _clickMethod;


    /// <summary>
    /// The ChildList and Invoke values both run from 0 to 3 because they index different lists:
    /// prefabChildList and setInvokeList.
    /// </summary>
    private enum ListIndex
    {
        ChildList_Chara01 = 0,
        ChildList_Chara02 = 1,
        ChildList_Chara03 = 2,
        ChildList_Chara04 = 3,
        Invoke_Click_Chara01 = 0,
        Invoke_Click_Chara02 = 1,
        Invoke_Click_Chara03 = 2,
        Invoke_Click_Chara04 = 3,
    }


    public FieldCharacterTabWindow()
        : base()
    {
    }


    public override void Dispose()
    {
        base.Dispose();
        _clickMethod = null;
    }


    protected override void PostCreate()
    {
        base.PostCreate();
        for (int i = 0; i < 4; i++)
        {
            UIButtonInvoke button = windowPrefabTag.setInvokeList[(int)FieldCharacterTabWindow.ListIndex.Invoke_Click_Chara01 + i];
            // The method name is built as "WhenClick" plus the index, so it must match the four
            // private WhenClick methods. Renaming them breaks the tab clicks.
            UIButtonInvoke.SetInvokeParameter(button, this, "WhenClick" + i, 0.0f);
            // Data holds the tab index, so ValueChangedDelegate can tell which tab changed.
            GetTabRadioButton(i).Data = i;
            GetTabRadioButton(i).AddValueChangedDelegate(ValueChangedDelegate);
        }
    }


    public void SetPressTrueDelegateRadioButton(UIRadioButton.OnPressTrueDelegate del)
    {
        for (int i = 0; i < 4; i++)
        {
            PrefabChildTag tag = windowPrefabTag.prefabChildList[(int)FieldCharacterTabWindow.ListIndex.ChildList_Chara01 + i];
            UIRadioButton button = tag.GetComponent<UIRadioButton>();
            button.SetOnPressTrueDelegate(del);
        }
    }


    public SystemSeCall.SystemSeId GetHoldSeRadioButton(int index = 0)
    {
        // Debug.Assert is compiled only in DEBUG builds. Without it, the index goes straight into
        // prefabChildList.
        System.Diagnostics.Debug.Assert(index >= 0 && index < 4);
        PrefabChildTag tag = windowPrefabTag.prefabChildList[(int)FieldCharacterTabWindow.ListIndex.ChildList_Chara01 + index];
        UIRadioButton button = tag.GetComponent<UIRadioButton>();
        return button.HoldSeTrueFromFalse;
    }


    public void SetHoldSeRadioButton(SystemSeCall.SystemSeId seID)
    {
        for (int i = 0; i < 4; i++)
        {
            PrefabChildTag tag = windowPrefabTag.prefabChildList[(int)FieldCharacterTabWindow.ListIndex.ChildList_Chara01 + i];
            UIRadioButton button = tag.GetComponent<UIRadioButton>();
            button.HoldSeTrueFromFalse = seID;
        }
    }


    public void SetClickDelegate(ClickDelegate method)
    {
        _clickMethod = method;
    }


    private void WhenClick0()
    {
        WhenClickCommon(0);
    }


    private void WhenClick1()
    {
        WhenClickCommon(1);
    }


    private void WhenClick2()
    {
        WhenClickCommon(2);
    }


    private void WhenClick3()
    {
        WhenClickCommon(3);
    }


    private void WhenClickCommon(int index)
    {
        // A click is dropped when no delegate has been set.
        if (_clickMethod != null)
        {
            _clickMethod(index);
        }
    }


    private ColorChanger tabColorChanger = new ColorChanger();

    /// <summary>
    /// -1 means no earlier selection has been recorded.
    /// </summary>
    private int allModeBeforeIndex = -1;


    private UIRadioButton GetTabRadioButton(int index)
    {
        return windowPrefabTag.prefabChildList[(int)FieldCharacterTabWindow.ListIndex.ChildList_Chara01 + index].GetComponent<UIRadioButton>();
    }


    // タブの種類を変える(selectable: タブでキャラを選べる)
    public void ChangeTabKind(bool withBag, bool selectable = false)
    {
        InputEnabled(selectable);
        // A tab kind that can't be selected also clears every tab's value.
        if (!selectable)
        {
            SetAllTabValue(false);
        }
    }


    public void Selected(int index)
    {
        // blockDelegate is raised only for this one assignment and lowered right after.
        // SetAllTabValue follows the same pattern.
        blockDelegate = true;
        GetTabRadioButton(index).Value = true;
        blockDelegate = false;
    }


    public int GetSelectedIndex()
    {
        // Returns the first tab that is on, or -1 if none is. In all mode every tab is on, so this
        // gives 0.
        for (int i = 0; i < 4; i++)
        {
            if (GetTabRadioButton(i).Value)
            {
                return i;
            }
        }
        return -1;
    }


    public void SetDisableColor()
    {
        SetColorFromOutside(true, ColorChangerSettings.DEFAULT_DARKNESS_RATE);
    }


    // 外から暗くする(sw:false で元に戻す)
    public void SetColorFromOutside(bool sw, float rate)
    {
        if (sw)
        {
            // Dims every child widget at the given rate. Revert undoes the change through the same
            // ColorChanger.
            tabColorChanger.ChangeBrightness(GetComponentsInChildren<UIWidget>(), rate, false);
        }
        else
        {
            tabColorChanger.Revert();
        }
    }


    public void ShowChar(bool show)
    {
        for (int i = 0; i < 4; i++)
        {
            windowPrefabTag.prefabChildList[(int)FieldCharacterTabWindow.ListIndex.ChildList_Chara01 + i].gameObject.SetActive(show);
        }
    }


    // 全員を選んだ表示にする
    public void EnableAllModeOn()
    {
        // The selection is recorded before all tabs are turned on. Calling this twice in a row
        // therefore records 0.
        allModeBeforeIndex = GetSelectedIndex();
        SetAllTabValue(true);
    }


    public void EnableAllModeOff()
    {
        SetAllTabValue(false);
        // Restores the selection saved by EnableAllModeOn. If it was -1, no tab is left selected.
        if (allModeBeforeIndex >= 0)
        {
            Selected(allModeBeforeIndex);
        }
    }


    private void SetAllTabValue(bool value)
    {
        blockDelegate = true;
        for (int i = 0; i < 4; i++)
        {
            GetTabRadioButton(i).Value = value;
        }
        blockDelegate = false;
    }
}
