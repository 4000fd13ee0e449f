/// <summary>
/// Sprite base whose step counter gates visibility and a one-time projection of the world position
/// to clamped, normalized screen coordinates.
/// </summary>
public class DQ_SPRITE_BASE : CppClass
{
	private const int INVISIBLE_COUNT = 1;

	public sceVu0FVECTOR wpos;

	public sceVu0FVECTOR pos;

	public int step;

	public bool isVisible()
	{
		// First call returns false and sets step to 1; later calls return true.
		return step++ >= 1;
	}

	public void updateScreenPos(float yofs)
	{
		// Runs only while step is exactly 1, between the first and second isVisible calls.
		if (step != 1)
		{
			return;
		}
		UnityEngine.Vector3 v = Conversion.DQ8ToUnityPos(wpos);
		pos = Utility.WorldToScreenPointForDownResolution(v);
		pos.x = pos.x / (float)ConstDef.GetScreenWidth();
		if (pos.x < 0.08f)
		{
			pos.x = 0.08f;
		}
		if (pos.x > 0.92f)
		{
			pos.x = 0.92f;
		}
		pos.y = pos.y / (float)ConstDef.GetScreenHeight();
		pos.y += yofs / 256f;
		if (pos.y < 0.28f)
		{
			pos.y = 0.28f;
		}
		if (pos.y > 0.72f)
		{
			pos.y = 0.72f;
		}
		pos.z = 0f;
		pos.w = 1f;
	}
}
