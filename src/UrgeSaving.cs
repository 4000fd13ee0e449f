/*
 * Draws a language-specific save reminder texture over a camera once enough real time has passed
 * since the last checkpoint. Init must run first to build the material, because Reload writes the
 * texture into it. Load fetches the texture only once, while Reload always replaces it. Draw
 * renders only after both have run and BEGIN_DISP_ELAPSE_TIME seconds have passed since the time
 * given to SetCheckPointTime.
 */
using UnityEngine;

public static class UrgeSaving
{
	/// <summary>
	/// 120 * 60 = 7200 seconds, or two hours, measured against Time.realtimeSinceStartup.
	/// </summary>
	public static float BEGIN_DISP_ELAPSE_TIME = 120 * 60;
	/// <summary>
	/// Stays zero until set, so the reminder can appear 7200 seconds after startup.
	/// </summary>
	private static float _checkPointTime = 0.0f;
	private static bool _inited;
	private static bool _loaded;
	private static Material _material;

	public static void SetCheckPointTime(float time)
	{
		_checkPointTime = time;
	}

	public static void Init()
	{
		if (_inited)
			return;

		string v =
			"Shader \"UrgeSaving\" {" +			// 推奨セーブ表示のシェーダ定義
			"\tProperties { _MainTex (\"Base (RGB)\", 2D) = \"white\" {} }" +
			"\tSubShader {" +
			"\t\tTags {\"Queue\"=\"Overlay\" \"IgnoreProjector\"=\"True\" \"RenderType\"=\"Overlay\"}" +
			"\t\tLOD 100" +
			"\t\tZTest Always ZWrite Off Cull Off Fog { Mode Off } " +
			"\t\tBlend SrcAlpha OneMinusSrcAlpha " +
			"\t\tPass {" +
			"\t\t\tLighting Off" +
			"\t\t\tSetTexture [_MainTex] { combine texture }" +
			"\t\t}" +
			"\t}" +
			"}"
			;

		_material = new Material(v);
		Debug.Assert(_material.mainTexture == null);
		_inited = true;
		_loaded = false;
	}

	public static void Load()
	{
		if (_loaded)
			return;

		Reload();
	}

	public static void Reload()
	{
		string path;
		switch (lang_func.GetLanguageCode())
		{
			case eDQ_LANG_CODE.LANG_USA:
				path = "RecommendSave_eng";
				break;
			case eDQ_LANG_CODE.LANG_FRA:
				path = "RecommendSave_fre";
				break;
			case eDQ_LANG_CODE.LANG_KAN:
				path = "RecommendSave_kan";
				break;
			case eDQ_LANG_CODE.LANG_HAN:
				path = "RecommendSave_han";
				break;
			case eDQ_LANG_CODE.LANG_KOR:
				path = "RecommendSave_kor";
				break;
			default:
				path = "RecommendSave";
				break;
		}

		// Releases the previous texture before loading the new one, so two localized textures are
		// not held at once.
		if (_material.mainTexture != null)
		{
			Resources.UnloadAsset(_material.mainTexture);
			_material.mainTexture = null;
		}

		_material.mainTexture = (Texture)Resources.Load(path);
		_loaded = true;
	}

	public static void Draw(Camera camera)
	{
		if (camera == null)
			return;
		if (IsRender() == false)
			return;

		// Uses the smaller of the two scales so the texture keeps its aspect and fits. For
		// example, on 1080x1920 the scales are 1.6875 and 2.0, so 1.6875 is used.
		float scale_x = Screen.width / ConstDef.BaseScreenWidth;
		float scale_y = Screen.height / ConstDef.BaseScreenHeight;

		float w = _material.mainTexture.width * Mathf.Min(scale_x, scale_y);
		float h = _material.mainTexture.height * Mathf.Min(scale_x, scale_y);

		GL.PushMatrix ();
		GL.Viewport( new Rect(camera.rect.xMin * ConstDef.GetFixedScreenWidth(), camera.rect.yMin * ConstDef.GetFixedScreenHeight(),
		                      camera.rect.width * ConstDef.GetFixedScreenWidth(), camera.rect.height * ConstDef.GetFixedScreenHeight()) );
		
		GL.LoadPixelMatrix ();
		// The centre is half the scaled size plus a margin of 24 by 26 pixels from the camera
		// rect's minimum corner, so the quad's own minimum corner sits at that margin.
		float px = camera.rect.xMin * ConstDef.GetScreenWidth() + w / 2.0f + 24.0f;
		float py = camera.rect.yMin * ConstDef.GetScreenHeight() + h / 2.0f+ 26.0f;
		_material.SetPass( 0 );
		GL.Begin(GL.QUADS);	
		GL.TexCoord2(0, 0);
		GL.Vertex3(px - w / 2.0f, py - h / 2.0f, 0.0f);
		GL.TexCoord2(1, 0);
		GL.Vertex3(px + w / 2.0f, py - h / 2.0f, 0.0f);
		GL.TexCoord2(1, 1);
		GL.Vertex3(px + w / 2.0f, py + h / 2.0f, 0.0f);
		GL.TexCoord2(0, 1);
		GL.Vertex3(px - w / 2.0f, py + h / 2.0f, 0.0f);
		GL.End();
		GL.PopMatrix ();
	}

	private static bool IsRender()
	{
		if (!_inited)
			return false;
		if (!_loaded)
			return false;

		// realtimeSinceStartup is unaffected by time scale, so the wait keeps counting while the
		// game is paused.
		if (Time.realtimeSinceStartup < (_checkPointTime + BEGIN_DISP_ELAPSE_TIME))
			return false;

		return true;
	}
}
