// Axis-aligned box of the mg library: min and max corners.
using UnityEngine;

public struct mgVu0FBOX
{
	public Vector3	min;
	public Vector3	max;

	public void Set(Vector3 min, Vector3 max)
	{
		this.min = min;
		this.max = max;
	}
}
