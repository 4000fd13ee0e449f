using UnityEngine;

// The battle command menu's back button (one member back); its press goes to the menu's back handler.
[ExecuteInEditMode]
public class BattleBackButtonWindow : GUIDelayWindow
{
}
