/*
 * Declares the map window type; all behaviour comes from GUIDelayWindow.
 */
using UnityEngine;

public class GUIMapWindow : GUIDelayWindow
{
}
