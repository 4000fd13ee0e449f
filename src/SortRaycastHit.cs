using UnityEngine;

// A ray hit kept with its distance from the ray start, to sort the hits front to back.
public class SortRaycastHit : System.IComparable<SortRaycastHit>
{
	public RaycastHit	hit;
	public float		dist;

	public SortRaycastHit(RaycastHit hit_, float dist_)
	{
		hit = hit_;
		dist = dist_;
	}

	public int CompareTo(SortRaycastHit other)
	{
		return dist.CompareTo(other.dist);
	}
}
