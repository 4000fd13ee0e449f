/*
 * Holds one directional light as a direction and a color; a NaN in dir.x marks it unset, while
 * Lerp and ColorScale blend or dim it in place.
 */
using UnityEngine;

public struct DirLight
{
	public Vector3 dir;
	public Color color;

	public DirLight( Vector3 d, Color c )
        {
            dir = d;
            color = c;
        }

	public void Init()
	{
		dir = Vector3.zero;
		color = Color.clear;
	}

	public bool isNaN{ get{ return float.IsNaN( dir.x ); } }
	public void NaN(){ dir.x = float.NaN; }

	public void Lerp(ref DirLight a, ref DirLight b, float t)
	{
		dir = Vector3.Lerp( a.dir, b.dir, t );
		color = Color.Lerp( a.color, b.color, t );
	}

	public void ColorScale( float s )
	{
		color.r *= s;
		color.g *= s;
		color.b *= s;
	}
}
