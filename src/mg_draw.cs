using UnityEngine;

// Drawing helpers of the mg layer.
public static class mg_draw
{
	// 画角 fov（度）を縦横比 rate の画面に合わせて変える
	public static float FovChangeDeg(float fov, float rate)
	{
		return 2f * Mathf.Atan(Mathf.Tan(fov * 0.5f * Mathf.Deg2Rad) * rate) * Mathf.Rad2Deg;
	}
}
