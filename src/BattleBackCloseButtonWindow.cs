using UnityEngine;

// The battle command menu's back-and-close button (back to the top menu).
[ExecuteInEditMode]
public class BattleBackCloseButtonWindow : GUIDelayWindow
{
}
