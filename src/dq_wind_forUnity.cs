/*
 * Static vector helpers for map geometry: the foot of a perpendicular from a point to a line, the
 * perpendicular distance, scaling a polygon about its centroid, building a four-corner strip
 * around a segment, and point-in-triangle tests.
 */
using UnityEngine;

// Token: 0x02000497 RID: 1175
public static class dq_wind_forUnity
{
	// Token: 0x060032C3 RID: 12995 RVA: 0x0014D820 File Offset: 0x0014BA20
	public static void tkPerpendicularFoot(out Vector3 out_v, Vector3 a, Vector3 b, Vector3 p)
	{
		Vector3 segment = b - a;
		Vector3 toPoint = p - a;
		Vector3 segmentDir = segment.normalized;
		Vector3 pointDir = toPoint.normalized;
		// The cosine of the angle at a, times the length of p - a, is the signed distance along
		// the line. Example: a=(0,0,0), b=(2,0,0), p=(1,1,0) gives cos=1/√2, projLength=1,
		// out_v=(1,0,0).
		float cos = Vector3.Dot(pointDir, segmentDir);
		float projLength = toPoint.magnitude * cos;
		Vector3 offset = segmentDir * projLength;
		out_v = a + offset;
	}

	// Token: 0x060032C4 RID: 12996 RVA: 0x0014D8A4 File Offset: 0x0014BAA4
	public static float tkPerpendicularLength(Vector3 a, Vector3 b, Vector3 p)
	{
		Vector3 segment = b - a;
		Vector3 toPoint = p - a;
		Vector3 segmentDir = segment.normalized;
		Vector3 pointDir = toPoint.normalized;
		float cos = Vector3.Dot(pointDir, segmentDir);
		// Rounding can push cos*cos slightly above 1; the clamp keeps Sqrt from getting a negative
		// value. With the example above, sinSq=0.5 and the result is √2·√0.5=1.
		float sinSq = 1f - cos * cos;
		if (sinSq < 0f)
		{
			sinSq = 0f;
		}
		return toPoint.magnitude * Mathf.Sqrt(sinSq);
	}

	// Token: 0x060032C5 RID: 12997 RVA: 0x0014D914 File Offset: 0x0014BB14
	public static void tkTriangleScale(Vector3[] out_v, Vector3[] ver, int n, float s)
	{
		Vector3 center = Vector3.zero;
		for (int i = 0; i < n; i++)
		{
			center += ver[i];
		}
		// Centroid of the first n vertices; both arrays need at least n entries. With s=1 the
		// vertices come back unchanged, and with s=0.5 each moves halfway toward the centroid.
		center *= 1f / n;
		for (int j = 0; j < n; j++)
		{
			Vector3 offset = ver[j] - center;
			offset *= s;
			out_v[j] = center + offset;
		}
	}

	// Token: 0x060032C6 RID: 12998 RVA: 0x0014D9D4 File Offset: 0x0014BBD4
	public static void tkCreateSquareFromSegment(Vector3[] out_v, Vector3[] pos, float w)
	{
		Vector3 dir = pos[1] - pos[0];
		// Crossing with up gives a horizontal side vector. Example: pos (0,0,0)→(0,0,2), w=2 gives
		// side (-1,0,0) and corners (-1,0,0), (-1,0,2), (1,0,2), (1,0,0), in order around the
		// rectangle.
		Vector3 side = Vector3.Cross(dir, Vector3.up).normalized;
		float halfWidth = w / 2f;
		Vector3 offset = side * halfWidth;
		out_v[0] = pos[0] + offset;
		out_v[1] = out_v[0] + dir;
		offset = side * (-halfWidth);
		out_v[2] = pos[1] + offset;
		offset = dir * -1f;
		out_v[3] = out_v[2] + offset;
	}

	// Token: 0x060032C7 RID: 12999 RVA: 0x0014DA8C File Offset: 0x0014BC8C
	public static bool tkInTriangleY(Vector3 p, Vector3[] tri)
	{
		Vector3[] rel = new Vector3[3];
		Vector3[] cross = new Vector3[3];
		rel[0] = tri[0] - p;
		rel[1] = tri[1] - p;
		rel[2] = tri[2] - p;
		cross[0] = Vector3.Cross(rel[0], rel[1]);
		cross[1] = Vector3.Cross(rel[1], rel[2]);
		cross[2] = Vector3.Cross(rel[2], rel[0]);
		// The y parts are the signed areas of the sub-triangles in the XZ plane. All having one
		// sign means inside for either winding, and a point on an edge gives 0, which counts as
		// inside.
		return (cross[0].y >= 0f && cross[1].y >= 0f && cross[2].y >= 0f) || (cross[0].y <= 0f && cross[1].y <= 0f && cross[2].y <= 0f);
	}

	// Token: 0x060032C8 RID: 13000 RVA: 0x0014DBA8 File Offset: 0x0014BDA8
	public static bool tkInTriangle(Vector3 p, Vector3[] tri, Vector3 n)
	{
		Vector3[] rel = new Vector3[3];
		Vector3[] cross = new Vector3[3];
		float[] dots = new float[3];
		rel[0] = tri[0] - p;
		rel[1] = tri[1] - p;
		rel[2] = tri[2] - p;
		cross[0] = Vector3.Cross(rel[0], rel[1]);
		cross[1] = Vector3.Cross(rel[1], rel[2]);
		cross[2] = Vector3.Cross(rel[2], rel[0]);
		// Dotting with n instead of taking y lets this test work on tilted triangles. With
		// n=(0,1,0) it matches tkInTriangleY.
		dots[0] = Vector3.Dot(cross[0], n);
		dots[1] = Vector3.Dot(cross[1], n);
		dots[2] = Vector3.Dot(cross[2], n);
		return (dots[0] >= 0f && dots[1] >= 0f && dots[2] >= 0f) || (dots[0] <= 0f && dots[1] <= 0f && dots[2] <= 0f);
	}
}
