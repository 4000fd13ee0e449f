/*
 * Copies x, y and z for num elements between Vector3 and sceVu0FVECTOR arrays, multiplying each
 * axis by scale. The Fv4-to-V3 direction also multiplies and does not divide, and num must not
 * exceed either array's length.
 */
using UnityEngine;

public static class mg_vdata
{
    public static void ConvTableV3ToFv4(sceVu0FVECTOR[] v, Vector3[] data, int num, int bit, sceVu0FVECTOR scale)
    {
        for (int i = 0; i < num; i++)
        {
            v[i].x = data[i].x * scale.x;
            v[i].y = data[i].y * scale.y;
            v[i].z = data[i].z * scale.z;
        }
    }

    public static void ConvTableFv4ToV3(Vector3[] v, sceVu0FVECTOR[] data, int num, int bit, sceVu0FVECTOR scale)
    {
        for (int i = 0; i < num; i++)
        {
            v[i].x = data[i].x * scale.x;
            v[i].y = data[i].y * scale.y;
            v[i].z = data[i].z * scale.z;
        }
    }
}
