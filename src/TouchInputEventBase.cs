/*
 * Converts touch coordinates between the real screen and a 640x960 GUI base space, and moves the
 * origin to the center of that base space and back. Scale ratios are computed once, when the class
 * is first used, so they do not follow later resolution changes. UpdateItem scales a touch with
 * ConvertRealToBasePos and then recentres it with ConvertAxisUnityToGUI.
 */
using UnityEngine;

public static class TouchInputEventBase
{
    public static readonly Vector2 ConvertRatio_GUIBaseToRealScreen;

    public static readonly Vector2 ConvertRatio_FixedToRealScreen;

    static TouchInputEventBase()
    {
        AppCameraManager cameraManager = App.cameraManager;
        float num = ConstDef.GetScreenWidth();
        float num2;
        // Without a black belt, the usable height is the menu camera's viewport share of the
        // screen; with one, the full screen height is used.
        if (cameraManager.GetBlackBeltHeight() <= 0f)
        {
            num2 = ConstDef.GetScreenHeight() * cameraManager.menuCamera.rect.height;
        }
        else
        {
            num2 = ConstDef.GetScreenHeight();
        }

        // Example: a 1280x1920 usable screen gives a ratio of (2, 2).
        TouchInputEventBase.ConvertRatio_GUIBaseToRealScreen = new Vector2(num / 640f, num2 / 960f);
        TouchInputEventBase.ConvertRatio_FixedToRealScreen = new Vector2(num / ConstDef.GetFixedScreenWidth(), num2 / ConstDef.GetFixedScreenHeight());
    }

    /// <summary>
    /// Divides by the ratio: with ratio 2, real (640, 960) becomes base (320, 480). Only x and y
    /// are written.
    /// </summary>
    public static void ConvertRealToBasePos(ref Vector2 basePos, Vector2 realPos)
    {
        basePos.x = realPos.x / TouchInputEventBase.ConvertRatio_GUIBaseToRealScreen.x;
        basePos.y = realPos.y / TouchInputEventBase.ConvertRatio_GUIBaseToRealScreen.y;
    }

    /// <summary>
    /// basePos.z keeps whatever the caller passed in; realPos.z is not copied.
    /// </summary>
    public static void ConvertRealToBasePos(ref Vector3 basePos, Vector3 realPos)
    {
        basePos.x = realPos.x / TouchInputEventBase.ConvertRatio_GUIBaseToRealScreen.x;
        basePos.y = realPos.y / TouchInputEventBase.ConvertRatio_GUIBaseToRealScreen.y;
    }

    public static void ConvertRealToBaseRect(ref Rect baseRect, Rect realRect)
    {
        baseRect.x = realRect.x / TouchInputEventBase.ConvertRatio_GUIBaseToRealScreen.x;
        baseRect.y = realRect.y / TouchInputEventBase.ConvertRatio_GUIBaseToRealScreen.y;
        baseRect.width = realRect.width / TouchInputEventBase.ConvertRatio_GUIBaseToRealScreen.x;
        baseRect.height = realRect.height / TouchInputEventBase.ConvertRatio_GUIBaseToRealScreen.y;
    }

    /// <summary>
    /// Inverse of ConvertRealToBasePos: multiplies by the same ratio.
    /// </summary>
    public static void ConvertBaseToRealPos(ref Vector2 realPos, Vector2 basePos)
    {
        realPos.x = basePos.x * TouchInputEventBase.ConvertRatio_GUIBaseToRealScreen.x;
        realPos.y = basePos.y * TouchInputEventBase.ConvertRatio_GUIBaseToRealScreen.y;
    }

    public static void ConvertBaseToRealPos(ref Vector3 realPos, Vector3 basePos)
    {
        realPos.x = basePos.x * TouchInputEventBase.ConvertRatio_GUIBaseToRealScreen.x;
        realPos.y = basePos.y * TouchInputEventBase.ConvertRatio_GUIBaseToRealScreen.y;
    }

    public static void ConvertBaseToRealRect(ref Rect realRect, Rect baseRect)
    {
        realRect.x = baseRect.x * TouchInputEventBase.ConvertRatio_GUIBaseToRealScreen.x;
        realRect.y = baseRect.y * TouchInputEventBase.ConvertRatio_GUIBaseToRealScreen.y;
        realRect.width = baseRect.width * TouchInputEventBase.ConvertRatio_GUIBaseToRealScreen.x;
        realRect.height = baseRect.height * TouchInputEventBase.ConvertRatio_GUIBaseToRealScreen.y;
    }

    /// <summary>
    /// Subtracts half the base size, so base (320, 480) becomes (0, 0), the center.
    /// </summary>
    public static void ConvertAxisUnityToGUI(ref Vector2 guiAxis, Vector2 unityAxis)
    {
        guiAxis.x = unityAxis.x - 320f;
        guiAxis.y = unityAxis.y - 480f;
    }

    public static void ConvertAxisUnityToGUI(ref Vector3 guiAxis, Vector3 unityAxis)
    {
        guiAxis.x = unityAxis.x - 320f;
        guiAxis.y = unityAxis.y - 480f;
    }

    /// <summary>
    /// Only the corner moves; width and height are copied unchanged.
    /// </summary>
    public static void ConvertAxisUnityToGUI(ref Rect guiAxis, Rect unityAxis)
    {
        guiAxis.x = unityAxis.x - 320f;
        guiAxis.y = unityAxis.y - 480f;
        guiAxis.width = unityAxis.width;
        guiAxis.height = unityAxis.height;
    }

    public static void ConvertAxisGUIToUnity(ref Vector2 unityAxis, Vector2 guiAxis)
    {
        unityAxis.x = guiAxis.x + 320f;
        unityAxis.y = guiAxis.y + 480f;
    }

    public static void ConvertAxisGUIToUnity(ref Vector3 unityAxis, Vector3 guiAxis)
    {
        unityAxis.x = guiAxis.x + 320f;
        unityAxis.y = guiAxis.y + 480f;
    }

    public static void ConvertAxisGUIToUnity(ref Rect unityAxis, Rect guiAxis)
    {
        unityAxis.x = guiAxis.x + 320f;
        unityAxis.y = guiAxis.y + 480f;
        unityAxis.width = guiAxis.width;
        unityAxis.height = guiAxis.height;
    }

    /// <summary>
    /// The Vector2 version runs through the Vector3 one with z set to 0 and keeps only x and y.
    /// </summary>
    public static void AdjustPos(ref Vector2 pos, bool adjust)
    {
        Vector3 vector = new Vector3(pos.x, pos.y, 0f);
        TouchInputEventBase.AdjustPos(ref vector, adjust);
        pos.x = vector.x;
        pos.y = vector.y;
    }

    public static void AdjustPos(ref Vector3 pos, bool adjust)
    {
        pos = NGUICamera2DControl.AdjustPosForScreenRatio(pos, adjust);
    }

    /// <summary>
    /// Adjusts the rect's center and keeps its size, since setting Rect.center moves a rect without
    /// resizing it.
    /// </summary>
    public static void AdjustPos(ref Rect rect, bool adjust)
    {
        Vector3 vector = new Vector3(rect.center.x, rect.center.y, 0f);
        TouchInputEventBase.AdjustPos(ref vector, adjust);
        rect.center = vector;
    }
}
