// タッチのRayが当たったオブジェクトの情報（UICamera.GetRayHitInfで取る）
// The objects the touch rays hit this frame, as UICamera.GetRayHitInf hands them out to the list
// panels: the NGUI stand-in's touch (its lastHit while held).
using UnityEngine;

public class RayHitInfo : RayHitObjectInfo
{
	private const int HIT_OBJECT_MAX = 8;

	private static RayHitInfo instance;

	public static RayHitInfo Get()
	{
		if (instance == null) {
			instance = new RayHitInfo();
			instance.InitRayHitObject(HIT_OBJECT_MAX);
		}
		return instance;
	}
}

// UICameraが持つRayHit情報
public static class UICameraRayHitInfo
{
	extension(UICamera)
	{
		public static RayHitInfo GetRayHitInf()
		{
			RayHitInfo info = RayHitInfo.Get();
			info.ResetRayHitObject();
			if (UICamera.lastHit.collider != null) {
				info.SetRayHitObject(UICamera.currentTouchID, UICamera.lastHit.collider.gameObject, UICamera.lastHit.point);
			}
			return info;
		}
	}
}
