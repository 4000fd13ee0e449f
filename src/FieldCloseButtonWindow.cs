/*
 * Declares a delayed window with a close invoke id and a tween index.
 */
using UnityEngine;

[ExecuteInEditMode]
public class FieldCloseButtonWindow : GUIDelayWindow {
    public const int INVOKEINF_CLOSE = 0;

    private enum ListIndex {
        MoveTween,
    };
    
}
