/*
 * Ground and horizontal-plane helpers for Vector3 positions. GetGroundPosition delegates to
 * GetGroundHeight, and the XZ methods zero y before measuring.
 */
using UnityEngine;

/// <summary>
/// フィールド共通のUtility
/// </summary>
public static class FieldUtility
{
    #region Constant/Static Field

    private const float DefaultSearchOffset = 2.0f;

    #endregion

    #region Method

    public static float GetGroundHeight(Vector3 position, float offset = DefaultSearchOffset)
    {
        // The ray starts above the point so ground slightly above it is still hit; with y 5 and
        // offset 2, it starts at y 7.
        position.y += offset;
        RaycastHit hit;
        // Stays negative infinity when no masked collider lies within 100 units below.
        float groundHeight = Mathf.NegativeInfinity;
        if (Physics.Raycast(position, Vector3.down, out hit, 100, 12582912))
        {
            groundHeight = hit.point.y;
        }

        return groundHeight;
    }

    public static Vector3 GetGroundPosition(Vector3 position, float offset = DefaultSearchOffset)
    {
        Vector3 result = position;
        result.y = GetGroundHeight(position, offset);
        return result;
    }

    public static Vector3 XZDirection(Vector3 from, Vector3 to)
    {
        Vector3 result = to - from;
        result.y = 0;

        return result.normalized;
    }

    public static float XZSqrDistance(Vector3 a, Vector3 b)
    {
        Vector3 vec = a - b;
        vec.y = 0;
        return vec.sqrMagnitude;
    }

    public static float XZLength(Vector3 a)
    {
        a.y = 0;
        return a.magnitude;
    }

    #endregion
}
