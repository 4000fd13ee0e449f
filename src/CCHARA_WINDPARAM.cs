using UnityEngine;

// Wind that sways the characters of the scene: its strength and direction.
public class CCHARA_WINDPARAM : CppClass
{
	public float	amp;
	public Vector3	dir;

	// no wind
	public void DefaultParam()
	{
		amp = 0f;
		dir = Vector3.zero;
	}
}
