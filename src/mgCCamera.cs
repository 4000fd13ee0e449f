using UnityEngine;

// Base of the cameras: where the camera stands.
public class mgCCamera : CppClass
{
	protected Vector3 Position;

	public virtual Vector3 GetPosition()
	{
		return Position;
	}
}
