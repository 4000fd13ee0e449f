// Lighting state of the mg draw manager: directional lights, ambient and environment colour, and the colours handed to Unity materials.
using UnityEngine;

public class mgLightInfo : CppClass
{
	/// <summary>
	/// Fixed slot count. The array forms of SetDirLight and GetDirLight copy at most this many
	/// entries, bounded as well by the passed array's length.
	/// </summary>
	public const int DIRLIGHT_NUM = 4;

	// Unity のマテリアルに渡す色
	public class UnityLightColor
	{
		public Color	ambient;
		public Color	env_col;
		/// <summary>
		/// GetUnityLightColor always sets this to white.
		/// </summary>
		public Color	loff_col;		// ライトを使わない部分

		public void SetAlpha(float a)
		{
			// Only alpha changes; the RGB of all three colours stays as it was.
			ambient.a	= a;
			env_col.a	= a;
			loff_col.a	= a;
		}
	}

	DirLight[]	dirlight	= new DirLight[DIRLIGHT_NUM];
	Color		ambient;
	Color		env_col;

	public void Init()
	{
		InitLightInfo();
	}

	public void InitLightInfo()
	{
		for (int i = 0; i < DIRLIGHT_NUM; i++) {
			dirlight[i].Init();
		}
		ambient	= Color.white;
		env_col	= Color.white;
	}

	public void CopyFrom(mgLightInfo src)
	{
		if (src == null) {
			return;
		}
		for (int i = 0; i < DIRLIGHT_NUM; i++) {
			dirlight[i] = src.dirlight[i];
		}
		ambient	= src.ambient;
		env_col	= src.env_col;
	}

	public void SetAmbient(Color col)
	{
		ambient = col;
	}

	public void SetAmbient(Vector4 col)
	{
		// Maps x, y, z, w to r, g, b, a.
		ambient = new Color(col.x, col.y, col.z, col.w);
	}

	public Color GetAmbient()
	{
		return ambient;
	}

	public void SetEnvColor(Color col)
	{
		env_col = col;
	}

	public void SetDirLight(DirLight[] light)
	{
		// A shorter array leaves the remaining slots unchanged. Entries past DIRLIGHT_NUM are
		// ignored.
		for (int i = 0; i < DIRLIGHT_NUM && i < light.Length; i++) {
			dirlight[i] = light[i];
		}
	}

	public void SetDirLight(int no, DirLight light)
	{
		// no must be 0 to 3.
		dirlight[no] = light;
	}

	public void GetDirLight(ref DirLight[] light)
	{
		for (int i = 0; i < DIRLIGHT_NUM && i < light.Length; i++) {
			light[i] = dirlight[i];
		}
	}

	public void GetDirLight(int no, out DirLight light)
	{
		light = dirlight[no];
	}

	public UnityLightColor GetUnityLightColor()
	{
		// A new object on each call, and Color is a struct. Changes made on the result, such as
		// SetAlpha, do not reach this object's ambient or env_col.
		UnityLightColor col = new UnityLightColor();
		col.ambient		= ambient;
		col.env_col		= env_col;
		col.loff_col	= Color.white;
		return col;
	}
}
