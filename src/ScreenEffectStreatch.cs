// Screen effect that lays the screen image over itself stretched: sub pixels are cut from each edge, so the image grows, at alpha.
using UnityEngine;

public class ScreenEffectStreatch : ImageEffectObject
{
	public float alpha;
	public float sub;
	private Material mat = new Material("Shader \"Hidden/ScreenEffectStreatch\" {" +
								"Properties { _MainTex (\"Base\", 2D) = \"white\" {} _Color (\"Main Color\", Color) = (1,1,1,1) }" +
								"SubShader { Pass { " +
								" Blend SrcAlpha OneMinusSrcAlpha" +
								" ZTest Always ZWrite Off Cull Off Lighting Off Fog { Mode Off } " +
								" SetTexture [_MainTex] { constantColor [_Color] combine texture * constant } } } }");

	/// <summary>
	/// sub is measured in screen pixels. Dividing by the screen size turns it into a UV inset: sub
	/// 16 on a 640-wide screen gives su 0.025, so texture 0.025 to 0.975 is spread across the full
	/// width, about 5% larger.
	/// </summary>
	public override void RenderImage(RenderTexture src, RenderTexture dst)
	{
		// 切り取る幅(UV)
		float su = sub / mglib.mgGetDrawManager().GetScreenWidth();
		float sv = sub / mglib.mgGetDrawManager().GetScreenHeight();

		// A plain copy goes down first, and the stretched quad is alpha-blended over it.
		Graphics.Blit(src, dst);
		RenderTexture bak = RenderTexture.active;
		RenderTexture.active = dst;
		mat.mainTexture = src;
		mat.color = new Color(1f, 1f, 1f, alpha);
		GL.PushMatrix();
		GL.LoadOrtho();
		mat.SetPass(0);
		GL.Begin(GL.QUADS);
		// The UVs are inset while the vertices span the whole screen, so the image grows about its
		// centre. With sub 0 the overlay matches the screen exactly.
		GL.TexCoord2(su, sv);			GL.Vertex3(0f, 0f, 0f);
		GL.TexCoord2(1f - su, sv);		GL.Vertex3(1f, 0f, 0f);
		GL.TexCoord2(1f - su, 1f - sv);	GL.Vertex3(1f, 1f, 0f);
		GL.TexCoord2(su, 1f - sv);		GL.Vertex3(0f, 1f, 0f);
		GL.End();
		GL.PopMatrix();
		RenderTexture.active = bak;
	}

	public override void Release()
	{
		base.Release();
		// The material created with the effect is destroyed here.
		Object.Destroy(mat);
	}
}
