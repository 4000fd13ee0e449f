/*
 * Back-and-close button window. Its constants index invokeInf, and FieldCharacterTab reads the
 * back entry.
 */
using UnityEngine;

[ExecuteInEditMode]
public class FieldBackCloseButtonWindow : GUIDelayWindow
{
    public const int INVOKEINF_BACK = 0;
    public const int INVOKEINF_CLOSE = 1;
    public FieldBackCloseButtonWindow()
        : base()
    {
    }

    private enum ListIndex
    {
        MoveTween,
    }
}
