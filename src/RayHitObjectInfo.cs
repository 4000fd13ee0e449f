/*
 * Keeps a fixed-capacity buffer of ray hit records, each holding a finger id, the hit GameObject
 * and the hit position, filled in order. InitRayHitObject allocates the buffer and resets it.
 * ResetRayHitObject empties it by giving every slot unused values. SetRayHitObject appends until
 * the buffer is full, and the getters read slots, the count and the capacity.
 */
using UnityEngine;

//
// RayHitできるObjectの情報蓄積用クラス
//  CScript_InputManagerから抽出
//  
public class RayHitObjectInfo
{
    // new をするので、ロックは実装しない。
    public struct RayHitObject
    {
        public int m_FingerId;                  // minusは、押していない。
        public GameObject hitGameObject;            // 押していないときは、null;
        public Vector3 hitPosition;                          // 押していないときは、zeroでいいと思う。
    }

    // 物理スクリーンにRayを飛ばし、検出したGameObjectを保存しておくクラス。
    RayHitObject[] rayHitObject;
    // カウンタ
    int hitGameObjectCount;

    public RayHitObjectInfo()
    {
    }

    /// <summary>
    /// Must run before any other method, since the array is allocated only here.
    /// </summary>
    public void InitRayHitObject(int hitObjectMax)
    {
        hitGameObjectCount = 0;

        rayHitObject = new RayHitObject[hitObjectMax];

        ResetRayHitObject();
    }

    public void ResetRayHitObject()
    {
        hitGameObjectCount = 0;

        for (int i = 0; i < rayHitObject.Length; ++i)
        {
            rayHitObject[i].m_FingerId = -1;
            rayHitObject[i].hitGameObject = null;
            rayHitObject[i].hitPosition = Vector3.zero;
        }
    }

    public bool SetRayHitObject(int fingerID, GameObject obj, Vector3 pos)
    {
        bool ret = false;

        // When full, the hit is discarded and false is returned: with capacity 2, a third call
        // returns false and the count stays 2.
        if (hitGameObjectCount < rayHitObject.Length)
        {
            rayHitObject[hitGameObjectCount].m_FingerId = fingerID;
            rayHitObject[hitGameObjectCount].hitGameObject = obj;
            rayHitObject[hitGameObjectCount].hitPosition = pos;
            ++hitGameObjectCount;
            ret = true;
        }

        return ret;
    }

    public RayHitObject GetRayHitObject(int index)
    {
        // The index is not checked against the count; slots at or past the count hold the reset
        // values -1, null and zero.
        return rayHitObject[index];
    }

    public int GetRayHitObjectCount()
    {
        return hitGameObjectCount;
    }

    public int GetRayHitObjectMax()
    {
        return rayHitObject.Length;
    }
}
