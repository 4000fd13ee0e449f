/*
 * Declares the world map window type; all behaviour comes from GUIDelayWindow.
 */
using UnityEngine;

public class GUIMapWorldWindow : GUIDelayWindow
{
}
