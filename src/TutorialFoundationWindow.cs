/*
 * Declares TutorialFoundationWindow, a GUIDelayWindow adding no members.
 */
using UnityEngine;

public class TutorialFoundationWindow : GUIDelayWindow 
{
}
