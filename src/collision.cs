/*
 * pre_trance_normal must run before trace_normal, because it sets the shared matrix that
 * trance_normal uses to move three points in place and compute their normal.
 */
using UnityEngine;

public static class collision
{
    #region fields

    static Matrix4x4 preset_mtx;

    #endregion

    #region static fields

    public static CollisionAttrData NullAttr;

    #endregion

    #region constructors

    static collision()
    {
        NullAttr = new CollisionAttrData();
        NullAttr.SetZero();
        NullAttr.name = "NullAttr";
    }

    #endregion

    #region static methods

    public static void pre_trance_normal(ref Matrix4x4 m)
    {
        Debug.Log("pre_trance_normal");
        preset_mtx = m;
    }

    public static void trance_normal(ref sceVu0FVECTOR p0, ref sceVu0FVECTOR p1, ref sceVu0FVECTOR p2,out sceVu0FVECTOR n)
    {
        p0 = preset_mtx.MultiplyPoint3x4(p0);
        p1 = preset_mtx.MultiplyPoint3x4(p1);
        p2 = preset_mtx.MultiplyPoint3x4(p2);

        // Not normalized; its length is twice the transformed triangle's area.
        n = Vector3.Cross(p1 - p0, p2 - p0);
    }

    #endregion
}
