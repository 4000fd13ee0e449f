// Touch area of one alchemy candidate: tells whether a screen point falls inside its box while it is enabled.
using UnityEngine;

public class AlchemyPotCandidateCollision : MonoBehaviour
{
	public bool Enable = true;

	public bool IsPress(Vector2 pos)
	{
		if (!Enable)
		{
			return false;
		}
		BoxCollider box = GetComponent<BoxCollider>();
		if (box == null)
		{
			return false;
		}
		Vector3 scale = transform.lossyScale;
		Vector3 center = transform.position + Vector3.Scale(box.center, scale);
		float halfW = box.size.x * scale.x * 0.5f;
		float halfH = box.size.y * scale.y * 0.5f;
		return Mathf.Abs(pos.x - center.x) <= halfW && Mathf.Abs(pos.y - center.y) <= halfH;
	}
}
