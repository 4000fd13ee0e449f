// A camera of the original: its position, the point it looks at and its roll.
using UnityEngine;

public class CCamera : mgCCamera
{
	protected Vector3	m_pos;
	protected Vector3	m_ref;
	protected float		m_roll;

	public Vector3 GetPos()				{ return m_pos; }
	public override Vector3 GetPosition()	{ return m_pos; }
	public Vector3 GetRef()				{ return m_ref; }

	public virtual void SetPos(Vector3 pos)	{ m_pos = pos; }
	public virtual void SetRef(Vector3 pos)	{ m_ref = pos; }

	public void SetRoll(float roll)		{ m_roll = roll; }

	// the camera's matrix: looking from the position at the reference point, turned by the roll
	public void GetPose(out Matrix4x4 m)
	{
		Vector3 dir = m_ref - m_pos;
		Quaternion rot = dir == Vector3.zero ? Quaternion.identity : Quaternion.LookRotation(dir);
		rot = rot * Quaternion.Euler(0f, 0f, m_roll * Mathf.Rad2Deg);
		m = Matrix4x4.TRS(m_pos, rot, Vector3.one);
	}
}
