// Vector, matrix and geometry helpers of the mg library (VU0 style, on Unity vectors and matrices).
using UnityEngine;

/// <summary>
/// Static vector, matrix and geometry helpers over Unity's Vector3, Vector4 and Matrix4x4, most of
/// them returning their result through an out or ref parameter. Overloads that take a Vector3 where
/// a Vector4 is named simply drop w. The only shared state is one random generator. The geometry
/// helpers cover squared distances, point-in-triangle sign tests, segment–sphere intersection and
/// rotation matrices, and none of them needs a call order.
/// </summary>
public static class mg_calc
{
	/// <summary>
	/// A single instance is shared by every mgRnd call, so successive calls continue one sequence.
	/// </summary>
	static System.Random rnd = new System.Random();

	public static int mgAbs(int a)
	{
		return (a < 0) ? -a : a;
	}

	public static float mgAbs(float a)
	{
		return (a < 0f) ? -a : a;
	}

	public static float mg_min3(float a, float b, float c)
	{
		return Mathf.Min(a, Mathf.Min(b, c));
	}

	// 0.0 以上 1.0 未満の乱数
	public static float mgRnd()
	{
		return (float)rnd.NextDouble();
	}

	// 角度を -PI ～ PI に収める
	public static float mgAngleLimit(float a)
	{
		// Each pass removes one full turn, so large inputs loop many times. For example, 4 becomes
		// 4 − 6.283 = −2.283. Exactly PI and −PI are left unchanged, so the range is closed at
		// both ends.
		while (a > Mathf.PI) {
			a -= 2f * Mathf.PI;
		}
		while (a < -Mathf.PI) {
			a += 2f * Mathf.PI;
		}
		return a;
	}

	public static void mgSET_VECTOR4(out Vector4 v, float x, float y, float z, float w)
	{
		v = new Vector4(x, y, z, w);
	}

	/// <summary>
	/// The w argument is discarded because Vector3 has no fourth component.
	/// </summary>
	public static void mgSET_VECTOR4(out Vector3 v, float x, float y, float z, float w)
	{
		v = new Vector3(x, y, z);
	}

	public static void mgZeroVector(out Vector3 v)
	{
		v = Vector3.zero;
	}

	public static void mgZeroVector(out Vector4 v)
	{
		v = Vector4.zero;
	}

	// w だけ 1
	public static void mgZeroVectorW(out Vector4 v)
	{
		v = new Vector4(0f, 0f, 0f, 1f);
	}

	public static void mgZeroVectorW(out Vector3 v)
	{
		v = Vector3.zero;
	}

	public static void mgAddVector(out Vector3 d, Vector3 a, Vector3 b)
	{
		d = a + b;
	}

	public static void mgAddVector(ref Vector3 d, Vector3 a)
	{
		d = d + a;
	}

	public static void mgSubVector(out Vector3 d, Vector3 a, Vector3 b)
	{
		d = a - b;
	}

	public static void mgSubVector(ref Vector3 d, Vector3 a)
	{
		d = d - a;
	}

	public static void mgVu0AddVector(out Vector3 d, Vector3 a, Vector3 b)
	{
		d = a + b;
	}

	public static void mgVu0AddVector(out Vector4 d, Vector4 a, Vector4 b)
	{
		d = a + b;
	}

	public static void mgVu0SubVector(out Vector3 d, Vector3 a, Vector3 b)
	{
		d = a - b;
	}

	public static void mgVu0SubVector(out Vector4 d, Vector4 a, Vector4 b)
	{
		d = a - b;
	}

	public static void mgVu0ScaleVector(out Vector3 d, Vector3 a, float s)
	{
		d = a * s;
	}

	public static void mgVu0ScaleVector(out Vector4 d, Vector4 a, float s)
	{
		d = a * s;
	}

	public static float mgVu0InnerProduct(Vector3 a, Vector3 b)
	{
		return Vector3.Dot(a, b);
	}

	public static void mgVu0Normalize(out Vector3 d, Vector3 a)
	{
		d = a.normalized;
	}

	public static void mgVu0Normalize(out Vector4 d, Vector4 a)
	{
		// Only xyz is normalized and w is carried over, so (3,0,4,7) gives (0.6,0,0.8,7).
		Vector3 v = ((Vector3)a).normalized;
		d = new Vector4(v.x, v.y, v.z, a.w);
	}

	// 長さ len にそろえる
	public static void mgNormalizeVector(out Vector3 d, Vector3 a, float len)
	{
		// A near-zero input stays zero, because Unity's normalized returns zero for it.
		d = a.normalized * len;
	}

	public static float mgDistVector(Vector3 v)
	{
		return v.magnitude;
	}

	public static float mgDistVector(Vector3 a, Vector3 b)
	{
		return (a - b).magnitude;
	}

	// 距離の２乗
	public static float mgDistVector2(Vector3 a, Vector3 b)
	{
		return (a - b).sqrMagnitude;
	}

	// XZ 平面での距離の２乗
	public static float mgDistVectorXZ2(Vector3 a, Vector3 b)
	{
		// The y component is ignored. For (1,5,2) and (4,0,6) the result is 9 + 16 = 25.
		float x = a.x - b.x;
		float z = a.z - b.z;
		return x * x + z * z;
	}

	public static void mgPlaneNormal(out Vector3 n, Vector3 p0, Vector3 p1, Vector3 p2)
	{
		// The result is not normalized. Its length is twice the triangle's area, and its direction
		// follows the winding p0→p1→p2.
		n = Vector3.Cross(p1 - p0, p2 - p0);
	}

	// 点 p が max と min の箱の中か
	public static bool mgClipBoxVertex(Vector3 p, Vector3 max, Vector3 min)
	{
		return p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y && p.z >= min.z && p.z <= max.z;
	}

	// XZ に投影した三角形の中に点があれば 1
	public static int mgCheckPointPoly3_XZ(Vector3 p, Vector3 p0, Vector3 p1, Vector3 p2)
	{
		// Each value is the 2D cross product of an edge with the point. Requiring all three to
		// share a sign accepts either winding, and ≥ counts points on an edge as inside. For the
		// triangle (0,0),(1,0),(0,1) with p = (0.2,0.2), c0, c1 and c2 are 0.2, 0.6 and 0.2, so
		// the result is 1.
		float c0 = (p1.x - p0.x) * (p.z - p0.z) - (p1.z - p0.z) * (p.x - p0.x);
		float c1 = (p2.x - p1.x) * (p.z - p1.z) - (p2.z - p1.z) * (p.x - p1.x);
		float c2 = (p0.x - p2.x) * (p.z - p2.z) - (p0.z - p2.z) * (p.x - p2.x);
		if ((c0 >= 0f && c1 >= 0f && c2 >= 0f) || (c0 <= 0f && c1 <= 0f && c2 <= 0f)) {
			return 1;
		}
		return 0;
	}

	// 法線 n の三角形の中に点があれば 1
	public static int mgCheckPointPoly3_XYZ(Vector3 p, Vector3 p0, Vector3 p1, Vector3 p2, Vector3 n)
	{
		// Each edge's cross product is projected onto n, so n only has to be perpendicular to the
		// triangle on either side.
		float c0 = Vector3.Dot(Vector3.Cross(p1 - p0, p - p0), n);
		float c1 = Vector3.Dot(Vector3.Cross(p2 - p1, p - p1), n);
		float c2 = Vector3.Dot(Vector3.Cross(p0 - p2, p - p2), n);
		if ((c0 >= 0f && c1 >= 0f && c2 >= 0f) || (c0 <= 0f && c1 <= 0f && c2 <= 0f)) {
			return 1;
		}
		return 0;
	}

	// 球（xyz 中心, w 半径）と線分 a-b の交点を cp[ofs] 以降に書き、その数を返す
	public static int mgIntersectionSphereLine(Vector4 sp, Vector3 a, Vector3 b, Vector3[] cp, int ofs)
	{
		// This solves |a + t·d − centre|² = r² for t and keeps only roots within [0,1].
		Vector3 d = b - a;
		Vector3 f = a - (Vector3)sp;
		float qa = Vector3.Dot(d, d);
		// When a equals b the quadratic has no t term, so returning here avoids dividing by zero.
		if (qa <= 0f) {
			return 0;
		}
		float qb = 2f * Vector3.Dot(f, d);
		float qc = Vector3.Dot(f, f) - sp.w * sp.w;
		float disc = qb * qb - 4f * qa * qc;
		if (disc < 0f) {
			return 0;
		}
		disc = Mathf.Sqrt(disc);
		int num = 0;
		// With qa > 0, t0 ≤ t1, so the nearer point is written first. For a unit sphere at the
		// origin and a from (−2,0,0) to b (2,0,0): qa = 16, qb = −16, qc = 3, and sqrt(disc) = 8.
		// That gives t = 0.25 and 0.75, the points (−1,0,0) and (1,0,0).
		float t0 = (-qb - disc) / (2f * qa);
		float t1 = (-qb + disc) / (2f * qa);
		// Once cp is full, later points are skipped and the returned count reflects only what was
		// written.
		if (t0 >= 0f && t0 <= 1f && ofs + num < cp.Length) {
			cp[ofs + num++] = a + d * t0;
		}
		// Testing disc > 0 keeps a tangent point from being stored twice.
		if (disc > 0f && t1 >= 0f && t1 <= 1f && ofs + num < cp.Length) {
			cp[ofs + num++] = a + d * t1;
		}
		return num;
	}

	public static void mgUnitMatrix(out Matrix4x4 m)
	{
		m = Matrix4x4.identity;
	}

	public static void mgRotMatrixY(out Matrix4x4 m, float r)
	{
		float c = Mathf.Cos(r);
		float s = Mathf.Sin(r);
		m = Matrix4x4.identity;
		// The indexer is [row, column], so applying this matrix to (1,0,0) yields (c, 0, −s).
		m[0, 0] = c;	m[0, 2] = s;
		m[2, 0] = -s;	m[2, 2] = c;
	}

	public static void mgRotMatrixZ(out Matrix4x4 m, float r)
	{
		float c = Mathf.Cos(r);
		float s = Mathf.Sin(r);
		m = Matrix4x4.identity;
		m[0, 0] = c;	m[0, 1] = -s;
		m[1, 0] = s;	m[1, 1] = c;
	}

	// X, Y, Z の順に回す
	public static void mgRotMatrixXYZ(out Matrix4x4 m, Vector3 rot)
	{
		float c = Mathf.Cos(rot.x);
		float s = Mathf.Sin(rot.x);
		Matrix4x4 mx = Matrix4x4.identity;
		mx[1, 1] = c;	mx[1, 2] = -s;
		mx[2, 1] = s;	mx[2, 2] = c;
		Matrix4x4 my, mz;
		mgRotMatrixY(out my, rot.y);
		mgRotMatrixZ(out mz, rot.z);
		// Unity applies the rightmost factor to a point first, so the X rotation happens before Y
		// and then Z.
		m = mz * my * mx;
	}

	// w を 1 として行列をかける
	public static void mgApplyMatrixW1(out Vector3 d, Matrix4x4 m, Vector3 v)
	{
		// MultiplyPoint3x4 uses only the upper 3×4 part, so there is no perspective divide.
		d = m.MultiplyPoint3x4(v);
	}

	public static void mgApplyMatrixW1(out Vector4 d, Matrix4x4 m, Vector4 v)
	{
		Vector3 p = m.MultiplyPoint3x4((Vector3)v);
		// The output w is always 1, whatever the input w was.
		d = new Vector4(p.x, p.y, p.z, 1f);
	}

	public static void mgApplyMatrixN_W1(ref Vector3[] d, Matrix4x4 m, Vector3[] v, int num)
	{
		// Both d and v need at least num elements, or an IndexOutOfRangeException is thrown.
		for (int i = 0; i < num; i++) {
			d[i] = m.MultiplyPoint3x4(v[i]);
		}
	}
}
