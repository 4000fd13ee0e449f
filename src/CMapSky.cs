using UnityEngine;

// The sky of a map: loaded from the map's sky pack, stepped each frame and drawn behind the map
// with the time band's colours, sun and moon.
public class CMapSky : CppClass
{
	public bool			visible;

	private FileBytePtr	pack;
	private int			type;
	private bool		loaded;
	private float		time;

	// background drawn last
	public Matrix4x4	pose;
	public sceVu0FVECTOR	bg_color;
	public sceVu0FVECTOR	bg_color2;
	public Vector3		eye;
	public Vector3		sun_pos;
	public Vector3		moon_pos;
	public int			time_band;
	public Color		light_color;

	public void LoadPack(FileBytePtr spack, int sky_type)
	{
		pack	= spack;
		type	= sky_type;
		loaded	= false;
		time	= 0f;
	}

	// false while the pack is still loading
	public bool LoadUpdate()
	{
		loaded = (bool)pack;
		return loaded;
	}

	public void OnLoaded()
	{
		visible = true;
	}

	public void StepSky(float step)
	{
		time += step;
	}

	public void DrawSkyBack(Matrix4x4 m, sceVu0FVECTOR col, sceVu0FVECTOR col2)
	{
		pose		= m;
		bg_color	= col;
		bg_color2	= col2;
	}

	public void DrawSky(Vector3 pos_eye, Vector3 sun, Vector3 moon, int band, float[] sky_alpha, float[] sun_rate, Color col)
	{
		eye			= pos_eye;
		sun_pos		= sun;
		moon_pos	= moon;
		time_band	= band;
		light_color	= col;
	}
}
