// Screen effect that draws the screen image stretched: sub pixels are cut from each edge, so the image grows, at alpha.
using UnityEngine;

public class ScreenEffectStreatch : ImageEffectObject
{
	public float alpha;
	public float sub;
	private Material mat = new Material(Shader.Find("Unlit/Transparent"));

	public override void RenderImage(RenderTexture src, RenderTexture dst)
	{
		float w = mglib.mgGetDrawManager().GetScreenWidth();
		float h = mglib.mgGetDrawManager().GetScreenHeight();
		Vector2 scale = new Vector2((w - sub * 2f) / w, (h - sub * 2f) / h);
		mat.color = new Color(1f, 1f, 1f, alpha);
		mat.SetTextureScale("_MainTex", scale);
		mat.SetTextureOffset("_MainTex", new Vector2((1f - scale.x) * 0.5f, (1f - scale.y) * 0.5f));
		Graphics.Blit(src, dst, mat);
	}

	public override void Release()
	{
		base.Release();
		Object.Destroy(mat);
	}
}
