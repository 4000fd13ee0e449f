// Screen effect that draws the screen image turned by an angle (radians) about its centre, at alpha.
using UnityEngine;

public class ScreenEffectFadeSpin : ImageEffectObject
{
	public float alpha;
	private float angle;
	private Material mat = new Material(Shader.Find("Unlit/Transparent"));

	public void SetAngle(float angle)
	{
		this.angle = angle;
	}

	public override void RenderImage(RenderTexture src, RenderTexture dst)
	{
		mat.color = new Color(1f, 1f, 1f, alpha);
		mat.SetFloat("_Angle", angle);
		Graphics.Blit(src, dst, mat);
	}

	public override void Release()
	{
		base.Release();
		Object.Destroy(mat);
	}
}
