/*
 * Holds what every map function point shares: a name, a kind, an on flag, and a private position,
 * rotation and scale reached through the accessors. Iam and Interface report the class id 10010,
 * and subclasses can override them. Initialize resets the defaults, and CopyFrom copies all six
 * fields from another point.
 */
using System;
using UnityEngine;

// Base of the map function points: name, kind, on flag and the point's position, rotation and scale.
public class CFuncPointBase : CppClass
{
	public string	name;
	public FP_TYPE	type;
	public bool		on_flg;
	Vector3			pos;
	Vector3			rot;
	Vector3			scale;

	public virtual Int32 Iam()
	{
		return(10010);
	}
	public virtual bool Interface(Int32 cid)
	{
		return(cid==10010);
	}
	public virtual void Initialize()
	{
		name=string.Empty;
		type=FP_TYPE.NOT;
		on_flg=true;
		pos=rot=Vector3.zero;
		scale=Vector3.one;
	}
	public virtual void CopyFrom(object _src)
	{
		// The cast throws InvalidCastException when the source is not a CFuncPointBase.
		CFuncPointBase src=(CFuncPointBase)_src;
		name=src.name;
		type=src.type;
		on_flg=src.on_flg;
		pos=src.pos;
		rot=src.rot;
		scale=src.scale;
	}

	public Vector3 GetPosition()	{ return pos; }
	public Vector3 GetRotation()	{ return rot; }
	public Vector3 GetScale()		{ return scale; }
	public void SetPosition(Vector3 p)	{ pos=p; }
	public void SetRotation(float x, float y, float z)	{ rot.Set(x,y,z); }
	public void SetScale(float x, float y, float z)		{ scale.Set(x,y,z); }
}
