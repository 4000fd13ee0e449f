using UnityEngine;

[ExecuteInEditMode]
public class FieldCharacterTabWindow : CharacterTabWindow
{
    public delegate void ClickDelegate(int index);
    private ClickDelegate _clickMethod;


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
            UIButtonInvoke.SetInvokeParameter(button, this, "WhenClick" + i, 0.0f);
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
        if (_clickMethod != null)
        {
            _clickMethod(index);
        }
    }
}
