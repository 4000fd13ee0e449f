/*
 * Camera component that, after its camera renders, covers the viewport with a flat quad in the
 * static Color whenever the static Visible is set. Because Visible and Color are static, every
 * instance shares one fade state. Awake builds the material from inline shader text that uses
 * alpha blending and an always-passing depth test.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class ScreenEffectFadeColor : MonoBehaviour
{
	public static bool LoadingIconFlag=true;
	public static bool Visible;
	public static Color Color;

	private Material material;

	void Awake()
	{
		material = new Material("Shader \"Hidden/ColorFade\" {" +
								"Properties { _Color (\"Main Color\", Color) = (1,1,1,1) }" +
								"SubShader { Pass { " +
								" Blend SrcAlpha OneMinusSrcAlpha" +
								" ZTest Always ZWrite Off Cull Off Lighting Off Fog { Mode Off } " +
								" Color[_Color]} } }");
	}

	// Use this for initialization
	void Start () 
	{
	}
	
	void OnPostRender()
	{
		if (Visible)
		{
			GL.PushMatrix();
			Rect rect=Utility.useScreenRect;
			// Limits the quad to the letterboxed area that Utility.CalcUseScreenRect last
			// computed.
			GL.Viewport( rect);
			material.color = Color;
			material.SetPass(0);
			GL.LoadOrtho();

			//描画モードをクワッドに変更(ゲームのカメラが描いた部分を覆い隠す)
			GL.Begin(GL.QUADS);
			
				// LoadOrtho maps 0..1 onto the viewport, so these four corners cover the whole of
				// it.
				GL.Vertex3(0, 1, 0);
				GL.Vertex3(1, 1, 0);
				GL.Vertex3(1, 0, 0);
				GL.Vertex3(0, 0, 0);
			
			GL.End();
			GL.PopMatrix();
		}
	}

	//ローディングアイコンの表示状態を返すメソッド
	public static bool IsLoadingIconDisplay()
	{
		if(LoadingIconFlag==false) return false;
		// The icon counts as shown only when the fade is nearly opaque: alpha 1.0 passes, while
		// 0.99 does not.
		if(Color.a <= 0.99f) return false;
		return true;
	}
}
