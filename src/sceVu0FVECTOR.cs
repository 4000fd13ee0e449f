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

	/// <summary>
	/// Indexes 0, 1 and 2 map to x, y and z; any other index, including negative or out-of-range
	/// ones, reads or writes w, so a bad index never throws.
	/// </summary>
	public float this[int i]
	{
		get {
			switch (i) {
			case 0:		return x;
			case 1:		return y;
			case 2:		return z;
			default:	return w;
			}
		}
		set {
			switch (i) {
			case 0:		x = value;	break;
			case 1:		y = value;	break;
			case 2:		z = value;	break;
			default:	w = value;	break;
			}
		}
	}

	public static sceVu0FVECTOR operator -(sceVu0FVECTOR a, sceVu0FVECTOR b)
	{
		sceVu0FVECTOR r;
		r.x = a.x - b.x;	r.y = a.y - b.y;	r.z = a.z - b.z;	r.w = a.w - b.w;
		return r;
	}

	/// <summary>
	/// The implicit conversion from Vector3 sets w to 0, so a Vector3 round-tripped through this
	/// struct keeps x, y and z exactly.
	/// </summary>
	public static implicit operator sceVu0FVECTOR(Vector3 v)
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

	/// <summary>
	/// The implicit conversion to Vector3 drops w, so a Vector4 or Color converted in and back out
	/// loses its fourth component.
	/// </summary>
	public static implicit operator Vector3(sceVu0FVECTOR v)
	{
		return new Vector3(v.x, v.y, v.z);
	}
}
