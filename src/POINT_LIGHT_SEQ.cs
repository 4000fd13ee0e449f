/*
 * Holds one point light's animation settings, and its color starts at 128 in every channel.
 */
using UnityEngine;

public class POINT_LIGHT_SEQ : CppClass {
	public bool flag;
	public sbyte anim_type;
	public sbyte anim_flag;
	public sbyte ctrl_flag;
	public Vector3 pos;
	public int delay;
	public float rate;
	public float step_rate;
	public float r0_dist;	
	public SP_RGBA_f color = new SP_RGBA_f(128, 128, 128, 128);

}
