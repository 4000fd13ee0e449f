/*
 * Init resets the look position and time, and sets the matrix to all zeros rather than identity.
 */
using UnityEngine;

public class CObjAnimeEnv : CppClass
{
	public Vector3 look_pos;
	public float time;
	public Matrix4x4 imat;

	public void Init()
	{
		this.look_pos = Vector3.zero;
		this.time = 0f;
		this.imat = Matrix4x4.zero;
	}
}
