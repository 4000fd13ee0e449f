/*
 * Empty behaviour whose transform scale other scripts use as the slider track width.
 */
using UnityEngine;


public class GUIScaleMapSlideBar : MonoBehaviour
{
    public GUIScaleMapSlideBar()
    {
    }

    void Awake()
    {
    }

    void Start()
    {
    }
}
