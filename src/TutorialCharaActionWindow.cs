/*
 * Declares TutorialCharaActionWindow, a GUIDelayWindow adding no members.
 */
using UnityEngine;

public class TutorialCharaActionWindow : GUIDelayWindow 
{
}
