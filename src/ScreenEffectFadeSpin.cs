// Screen effect that lays the screen image over itself turned by an angle (radians) about its centre, at alpha.
using UnityEngine;

public class ScreenEffectFadeSpin : ImageEffectObject
{
	public float alpha;
	private float angle;
	private Material mat = new Material("Shader \"Hidden/ScreenEffectFadeSpin\" {" +
								"Properties { _MainTex (\"Base\", 2D) = \"white\" {} _Color (\"Main Color\", Color) = (1,1,1,1) }" +
								"SubShader { Pass { " +
								" Blend SrcAlpha OneMinusSrcAlpha" +
								" ZTest Always ZWrite Off Cull Off Lighting Off Fog { Mode Off } " +
								" SetTexture [_MainTex] { constantColor [_Color] combine texture * constant } } } }");

	public void SetAngle(float angle)
	{
		this.angle = angle;
	}

	public override void RenderImage(RenderTexture src, RenderTexture dst)
	{
		// The corners are the centre plus a rotated half-size offset. At angle 0, c is 0.5 and s
		// is 0, so the quad covers (0,0) to (1,1), the full screen. At π/2, c is 0 and s is 0.5,
		// so texture corner (0,0) lands at (1,0), a quarter turn.
		float c = Mathf.Cos(angle) * 0.5f;
		float s = Mathf.Sin(angle) * 0.5f;

		// The unturned copy goes down first, and the turned quad is blended over it with alpha
		// taken from the material colour.
		Graphics.Blit(src, dst);
		// The active target is saved and restored so that later rendering isn't left pointing at
		// dst.
		RenderTexture bak = RenderTexture.active;
		RenderTexture.active = dst;
		mat.mainTexture = src;
		mat.color = new Color(1f, 1f, 1f, alpha);
		GL.PushMatrix();
		GL.LoadOrtho();
		mat.SetPass(0);
		GL.Begin(GL.QUADS);
		// 画面中心(0.5,0.5)を軸に四隅を回す
		GL.TexCoord2(0f, 0f);	GL.Vertex3(0.5f - c + s, 0.5f - s - c, 0f);
		GL.TexCoord2(1f, 0f);	GL.Vertex3(0.5f + c + s, 0.5f + s - c, 0f);
		GL.TexCoord2(1f, 1f);	GL.Vertex3(0.5f + c - s, 0.5f + s + c, 0f);
		GL.TexCoord2(0f, 1f);	GL.Vertex3(0.5f - c - s, 0.5f - s + c, 0f);
		GL.End();
		GL.PopMatrix();
		RenderTexture.active = bak;
	}

	public override void Release()
	{
		base.Release();
		// The material built in the field initialiser is destroyed together with the effect.
		Object.Destroy(mat);
	}
}
