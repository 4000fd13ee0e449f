/*
 * Helpers for objects the player can pick up and throw. They handle sphere-swept collision against
 * map, tree and ship geometry, surface normals and reflection, a distance constraint between two
 * points, and identifying held pieces by name. The Sphere type merges bounding spheres.
 * MakeSphereByBounds walks a transform hierarchy and folds every active mesh bound into one
 * sphere, starting from a NaN radius that means "empty".
 */
using UnityEngine;

public static class dq_taru
{
    public struct Sphere
    {
        /// <summary>
        /// A reference wrapper, so the recursive MakeSphereByBounds overloads can all accumulate
        /// into one shared sphere.
        /// </summary>
        public class CrassType
        {
            public Sphere value;

            public CrassType() { }
            public CrassType(Sphere value_)
            {
                value = value_;
            }

            public CrassType(
                Vector3 position,
                float radius
            ) {
                value = new Sphere(
                    position,
                    radius
                );
            }
        }

        public Vector3 position;
        public float radius;

        public Sphere(Vector3 position_, float radius_)
        {
            position = position_;
            radius = radius_;
        }

        public float sqr_radius
        {
            get
            {
                return radius * radius;
            }
        }

        /// <summary>
        /// A NaN radius is treated as empty, and a sphere already containing the other is returned
        /// as is. Otherwise the result spans the two far points on the line through both centres.
        /// For a at origin and b at (4,0,0), both radius 1, the far points are (-1,0,0) and
        /// (5,0,0), giving centre (2,0,0) and radius 3.
        /// </summary>
        public static Sphere operator +(Sphere a, Sphere b)
        {
            if (float.IsNaN(a.radius))
            {
                return b;
            }

            if (float.IsNaN(b.radius))
            {
                return a;
            }

            Vector3 ab_vector = a.position - b.position;
            Vector3 ab_normal = ab_vector.normalized;
            Vector3 a_radius = ab_normal * a.radius;
            Vector3 b_radius = ab_normal * b.radius;

            if (ab_vector.magnitude + b.radius <= a.radius)
            {
                return a;
            }

            if (ab_vector.magnitude + a.radius <= b.radius)
            {
                return b;
            }

            Vector3 a_point = a.position + a_radius;
            Vector3 b_point = b.position - b_radius;

            return new Sphere(
                (a_point + b_point) * 0.5f,
                ((a_point - b_point).magnitude) * 0.5f
            );
        }
    }

    public const int TARU_BREAK_SE_NO = 14;
    public const int THUBO_BREAK_SE_NO = 13;
    public const int KIBAKO_BREAK_SE_NO = 12;

    public const COLATR_CHARA_PASS POLY_ATTR_PASS_PLAYER = COLATR_CHARA_PASS.CTRLCHRONLY;
    public const COLATR_CHARA_PASS POLY_ATTR_PASS_TARU = COLATR_CHARA_PASS.THROWOBJ;

    public const UNITY_COL_FLAG TUBO_COLFLAG = UNITY_COL_FLAG.Map | UNITY_COL_FLAG.Tree | UNITY_COL_FLAG.PlaceShip;

    public const float GRAVITY_SIZE = 0.6125f;
    public static Vector3 GRAVITY = Vector3.down * GRAVITY_SIZE;

    public static CTaru GetTaru()
    {
        return null;
    }

    /// <summary>
    /// For non-mesh colliders this uses hit.normal. For a mesh it builds the face normal from the
    /// hit triangle's world-space vertices, flips it to agree with hit.normal, and converts it with
    /// ToDQ8Dir.
    /// </summary>
    public static Vector3 MakePolyNormal(RaycastHit hit)
    {
        MeshCollider collider = hit.collider as MeshCollider;
        if (!collider)
        {
            return Conversion.ToDQ8Dir(hit.normal);
        }

        Mesh mesh = collider.sharedMesh;
        Vector3[] vector3_array1 = mesh.vertices;
        int[] index_array = mesh.triangles;
        int index = hit.triangleIndex * 3;
        Vector3 wl = vector3_array1[index_array[index]];
        Vector3 wl2 = vector3_array1[index_array[index + 1]];
        Vector3 wl3 = vector3_array1[index_array[index + 2]];
        Transform transform = collider.transform;
        wl = transform.TransformPoint(wl);
        wl2 = transform.TransformPoint(wl2);
        wl3 = transform.TransformPoint(wl3);
        Vector3 normal = Vector3.Cross(wl2 - wl, wl3 - wl);
        if (Vector3.Dot(normal, hit.normal) < 0)
        {
            normal = -normal;
        }
        return Conversion.ToDQ8Dir(normal.normalized);
    }
    /// <summary>
    /// Mirrors direction about a plane with the given normal, d - 2(d.n)n, which assumes a unit
    /// normal. For example, (1,-1,0) against (0,1,0) gives (1,1,0).
    /// </summary>
    public static Vector3 Reflection(Vector3 direction, Vector3 normal)
    {
        return direction + normal * (Vector3.Dot(direction, normal) * -2);
    }

    /// <summary>
    /// Sweeps a sphere of radius r from spos to epos, letting through polygons marked for thrown
    /// objects. On a miss, both out values are zero.
    /// </summary>
    public static bool CheckCollision3(Vector3 spos, Vector3 epos, out Vector3 intersection, out Vector3 normal, float r)
    {
        RaycastHit hit;
        if (move.UnityCheckHitSphere(COL_SELECT.CHARA, TUBO_COLFLAG, spos, epos, r, out hit, POLY_ATTR_PASS_TARU))
        {
            normal = dq_taru.MakePolyNormal(hit);
            intersection = Conversion.ToDQ8Pos(hit.point);
            return true;
        }

        normal = Vector3.zero;
        intersection = Vector3.zero;
        return false;
    }

    /// <summary>
    /// Same as CheckCollision3 but uses UnityCheckHitSphere2, and the normal comes straight from
    /// hit.normal rather than from the triangle.
    /// </summary>
    public static bool CheckCollision4(Vector3 spos, Vector3 epos, out Vector3 intersection, out Vector3 normal, float r)
    {
        RaycastHit hit;
        if (move.UnityCheckHitSphere2(COL_SELECT.CHARA, TUBO_COLFLAG, spos, epos, r, out hit, POLY_ATTR_PASS_TARU))
        {
            normal = Conversion.DQ8ToUnityDir(hit.normal);
            intersection = Conversion.ToDQ8Pos(hit.point);
            return true;
        }

        normal = Vector3.zero;
        intersection = Vector3.zero;
        return false;
    }

    /// <summary>
    /// Pulls or pushes v0 and v1 along their difference vector v so they end init_dist apart. The
    /// correction 1 - init_dist/d is split, with fraction 1-a going to v0 and a going to v1. Points
    /// 4 apart with init_dist 2 and a 0.5 each move 1 unit inward.
    /// </summary>
    public static void BindPosition(ref Vector3 v0, ref Vector3 v1, float init_dist, float a = 0.5f)
    {
        Vector3 v;
        mg_calc.mgVu0SubVector(out v, v0, v1);
        float d = mg_calc.mgDistVector(v);
        float a1 = 1f - a;
        float var0 = 1f - init_dist / d;
        float ad0 = var0 * a1;
        float ad1 = var0 * a;
        Vector3 adv;
        Vector3 adv1;
        mg_calc.mgVu0ScaleVector(out adv, v, ad0);
        mg_calc.mgVu0ScaleVector(out adv1, v, ad1);
        mg_calc.mgSubVector(ref v0, adv);
        mg_calc.mgAddVector(ref v1, adv1);
    }

    /// <summary>
    /// Returns the index of the first piece name found, cast to HoldObjType, so the array order
    /// must match the enum. Null parts, or no match (which asserts), gives Taru.
    /// </summary>
    public static HoldObjType CheckHoldObj(CMapParts parts)
    {
        if (parts == null)
        {
            return HoldObjType.Taru;
        }

        string[] piecename = { "taru-a", "kibako-a", "tsubo-a", "joro-m" };
        for (int i = 0; i < 4; i++)
        {
            if (parts.SearchPiece(piecename[i]) != null)
            {
                return (HoldObjType)i;
            }
        }

        Debug.Assert(false);
        return HoldObjType.Taru;
    }

    /// <summary>
    /// Returns the first piece found in the listed order, or null.
    /// </summary>
    public static CMapPiece GetHoldPiece(CMapParts parts)
    {
        if (parts == null)
        {
            return null;
        }

        string[] piecename = { "taru-a", "kibako-a", "tsubo-a", "joro-a", "joro_hand" };
        CMapPiece result = null;
        for (int i = 0; i < 5; i++)
        {
            if ((result = parts.SearchPiece(piecename[i])) != null)
            {
                break;
            }
        }

        return result;
    }

    /// <summary>
    /// Uses each float's default ToString, so the output follows the current culture.
    /// </summary>
    public static string StringOf(Vector3 v)
    {
        return
            "(" +
            v.x.ToString() + ", " +
            v.y.ToString() + ", " +
            v.z.ToString() + ")";
    }

    public static string StringOf(Quaternion q)
    {
        return
            q.w.ToString() + " + i(" +
            q.x.ToString() + ", " +
            q.y.ToString() + ", " +
            q.z.ToString() + ")";
    }

    /// <summary>
    /// If the hierarchy has no active mesh, the result keeps its NaN radius.
    /// </summary>
    public static Sphere.CrassType MakeSphereByBounds(Transform transform)
    {
        Sphere.CrassType value = new Sphere.CrassType(Vector3.zero, float.NaN);
        MakeSphereByBounds(
            transform,
            value
        );
        return value;
    }

    /// <summary>
    /// Inactive objects are skipped together with their whole subtree.
    /// </summary>
    private static void MakeSphereByBounds(Transform transform, Sphere.CrassType value)
    {
        if (!transform)
        {
            return;
        }

        if (!transform.gameObject.activeInHierarchy)
        {
            return;
        }

        MakeSphereByBounds(transform, transform.GetComponents<MeshFilter>(), value);

        foreach (Transform child in transform)
        {
            MakeSphereByBounds(child, value);
        }
    }

    private static void MakeSphereByBounds(Transform transform, MeshFilter[] mesh_filters, Sphere.CrassType value)
    {
        if (mesh_filters == null)
        {
            return;
        }

        if (mesh_filters.Length <= 0)
        {
            return;
        }

        foreach (MeshFilter mesh_filter in mesh_filters)
        {
            MakeSphereByBounds(transform, mesh_filter.mesh, value);
        }
    }

    private static void MakeSphereByBounds(Transform transform, Mesh mesh, Sphere.CrassType value)
    {
        if (!mesh)
        {
            return;
        }

        MakeSphereByBounds(transform, mesh.bounds, value);
    }

    /// <summary>
    /// Turns one mesh's local box into a sphere: the centre is moved to world space, and the radius
    /// is the half-diagonal scaled by lossyScale. Extents (1,1,1) at scale 1 give radius about
    /// 1.732. The sphere is then merged into the accumulator.
    /// </summary>
    private static void MakeSphereByBounds(Transform transform, Bounds bounds, Sphere.CrassType value)
    {
        value.value += new Sphere(
            transform.TransformPoint(bounds.center),
            Vector3.Scale(bounds.extents, transform.lossyScale).magnitude
        );
    }
}
