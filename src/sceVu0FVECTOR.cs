// Four-float VU0 vector of the console library (x, y, z, w), convertible from Unity vectors and colours.
using UnityEngine;

public struct sceVu0FVECTOR
{
	public float x;
	public float y;
	public float z;
	public float w;

	public void ZeroClear()
	{
		x = 0f;
		y = 0f;
		z = 0f;
		w = 0f;
	}

	public static explicit operator sceVu0FVECTOR(Vector3 v)
	{
		sceVu0FVECTOR r;
		r.x = v.x;	r.y = v.y;	r.z = v.z;	r.w = 0f;
		return r;
	}

	public static explicit operator sceVu0FVECTOR(Vector4 v)
	{
		sceVu0FVECTOR r;
		r.x = v.x;	r.y = v.y;	r.z = v.z;	r.w = v.w;
		return r;
	}

	public static explicit operator sceVu0FVECTOR(Color c)
	{
		sceVu0FVECTOR r;
		r.x = c.r;	r.y = c.g;	r.z = c.b;	r.w = c.a;
		return r;
	}

	public static implicit operator Vector3(sceVu0FVECTOR v)
	{
		return new Vector3(v.x, v.y, v.z);
	}
}
