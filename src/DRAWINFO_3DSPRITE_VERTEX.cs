/*
 * Plain data record for one 3D sprite vertex, with no behavior.
 */
using UnityEngine;

public class DRAWINFO_3DSPRITE_VERTEX : CppClass
{
    public short tx;            //!< 頂点のテクスチャ用補正係数x
    public short ty;            //!< 頂点のテクスチャ用補正係数y

    public float alpha;

    [HideInInspector]
    public sceVu0IVECTOR p;     //!< 頂点座標
}
