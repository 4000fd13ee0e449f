// The C library calls of the port (rand, mem*, str*, qsort) and the change between the original's
// coordinates (y down, radians, 1 unit = 1cm) and Unity's (y up, degrees, 1 unit = 1m).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class Conversion
{
	public const float R2D = 180.0f / (float)Math.PI;
	public const float D2R = (float)Math.PI / 180.0f;
	public const float UNITY_SCALE = 0.01f;		// 原作の1単位 = Unityの0.01

	public const int RAND_MAX = 0x7fff;
	private static System.Random random = new System.Random();

	// 0 .. RAND_MAX
	public static int rand()
	{
		// Next treats its bound as exclusive, so passing RAND_MAX + 1 makes 0x7fff itself a
		// possible result.
		return random.Next(RAND_MAX + 1);
	}

	public static int abs(int v)
	{
		return v < 0 ? -v : v;
	}

	public static float sinf(float v)
	{
		return (float)Math.Sin(v);
	}

	public static float cosf(float v)
	{
		return (float)Math.Cos(v);
	}

	// ---- coordinates
	public static Vector3 DQ8ToUnityPos(Vector3 pos)
	{
		// Scales by 0.01 and mirrors y, so (100, 50, -200) becomes (1, -0.5, -2); ToDQ8Pos undoes
		// this.
		return new Vector3(pos.x * UNITY_SCALE, -pos.y * UNITY_SCALE, pos.z * UNITY_SCALE);
	}

	public static Vector3 ToDQ8Pos(Vector3 pos)
	{
		return new Vector3(pos.x / UNITY_SCALE, -pos.y / UNITY_SCALE, pos.z / UNITY_SCALE);
	}

	public static float ToDQ8PosY(float y)
	{
		return -y / UNITY_SCALE;
	}

	public static Vector3 DQ8ToUnityDir(Vector3 dir)
	{
		return new Vector3(dir.x, -dir.y, dir.z);
	}

	public static Vector3 ToDQ8Dir(Vector3 dir)
	{
		return new Vector3(dir.x, -dir.y, dir.z);
	}

	// radians (y down) -> rotation; mirroring y turns the x and z rotations round
	public static Quaternion DQ8ToUnityRot(Vector3 rot)
	{
		// For example, (π/2, 0, 0) gives Euler (-90, 0, 0), and ToDQ8Rot maps it back.
		return Quaternion.Euler(-rot.x * R2D, rot.y * R2D, -rot.z * R2D);
	}

	public static Vector3 ToDQ8Rot(Vector3 euler)
	{
		return new Vector3(-euler.x * D2R, euler.y * D2R, -euler.z * D2R);
	}

	public static Bounds DQ8ToUnityBox(mgVu0FBOX box)
	{
		Vector3 a = DQ8ToUnityPos(box.min);
		Vector3 b = DQ8ToUnityPos(box.max);
		// Mirroring y makes the converted min.y larger than max.y, so the size uses absolute
		// differences and the centre is the midpoint. For example, min (0,0,0) and max
		// (200,100,400) give centre (1,-0.5,2) and size (2,1,4).
		Vector3 size = new Vector3(Math.Abs(b.x - a.x), Math.Abs(b.y - a.y), Math.Abs(b.z - a.z));
		return new Bounds((a + b) * 0.5f, size);
	}

	// ---- memory
	public static void memcpy(BytePtr dst, BytePtr src, int size)
	{
		// Array.Copy throws if either range runs past the end of its array, and overlapping ranges
		// copy as if through a temporary buffer.
		Array.Copy(src.bytes, src.pos, dst.bytes, dst.pos, size);
	}

	// copies every field of src into dst
	public static void memcpy<T>(T dst, T src) where T : class
	{
		// Walks from T up through its base types, taking each level's own fields once. Fields
		// declared by a subclass of T are not copied, and reference fields end up pointing at the
		// same objects as src.
		for (Type t = typeof(T); t != null; t = t.BaseType) {
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
				f.SetValue(dst, f.GetValue(src));
			}
		}
	}

	public static void memset<T>(T[] dst, T value)
	{
		for (int i = 0; i < dst.Length; i++) dst[i] = value;
	}

	public static void memset(sbyte[] dst, int value)
	{
		// The cast keeps only the low 8 bits, so 255 stores -1.
		for (int i = 0; i < dst.Length; i++) dst[i] = (sbyte)value;
	}

	public static void ZeroClear<T>(T[] dst)
	{
		Array.Clear(dst, 0, dst.Length);
	}

	// ---- sort
	public static void qsort<T>(T[] a, int start, int num)
	{
		// Array.Sort is not stable, so equal elements may change places.
		Array.Sort(a, start, num);
	}

	public static void qsort<T>(T[] a, int num, Comparison<T> cmp)
	{
		// Only the first num elements are sorted; the rest of the array stays as it is.
		Array.Sort(a, 0, num, Comparer<T>.Create(cmp));
	}

	// ---- strings
	public static int strcmp(string a, string b)
	{
		// Ordinal comparison goes by UTF-16 code units, with no culture rules.
		return string.CompareOrdinal(a, b);
	}

	public static int strncmp(string a, string b, int n)
	{
		return string.CompareOrdinal(a, 0, b, 0, n);
	}

	public static void strcpy(out string dst, string src)
	{
		dst = src;
	}

	public static void strncpy(out string dst, string src, int n)
	{
		// Keeps at most n characters and adds no padding; a src shorter than n is kept whole.
		dst = src.Length > n ? src.Substring(0, n) : src;
	}
}
